/*
 * Exposes a nullable DevSaBwMKeyCfg and raises MKeyCfgUpdateEvent carrying the GId and config.
 */
using ns.protocol.xdev.sabw.mkey;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod
{
    /// <summary>
    /// 机械钥匙
    /// </summary>
    public interface IMKeyCfgMod
    {
        DevSaBwMKeyCfg? MKeyCfg { get; }

        event EventHandler<DevGIdTStruEventArgs<DevSaBwMKeyCfg>> MKeyCfgUpdateEvent;
    }
}
