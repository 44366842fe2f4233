/*
 * Contract for the work-state tone volume: a Support flag, a nullable current value, a load
 * timestamp WorkStateToneVolLoadTms, and an update event carrying GId and value.
 */
using ns.protocol.xdev.sabw;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod
{
    /// <summary>
    /// 工作状态提示音音量
    /// </summary>
    public interface IWorkStateToneVolMod
    {
        Boolean Support { get; }

        long WorkStateToneVolLoadTms { get; }

        DevSaBwWorkStateToneVol? WorkStateToneVol { get; }

        event EventHandler<DevGIdTStruEventArgs<DevSaBwWorkStateToneVol>> WorkStateToneVolUpdateEvent;
    }
}
