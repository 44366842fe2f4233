/*
 * Adds work-state text for the S1100: Dnmc update events are mapped through the base work-state
 * table, with missing data treated as state 0. The handler runs on the event's thread, and Dispose
 * unsubscribes before the base cleanup.
 */
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Args;
using ns.protocol.xdev.sabw.dnmc;

namespace garsator.app.elsalin.ViewModel.Dev
{
    /// <summary>
    /// 注意：此类属于UI操作所使用的设备贮存对象，继承或实现各类接口功能的实现亦属于UI范畴，
    /// 实际使用时，应使用XDev类作为存储设备的数据对象。
    /// 此设备储存对象只实现了数据更新，而没有基本的数据处理，包括设备间的比较，是否空置等。
    /// </summary>
    public class S1100ViewModel : DevViewModel
    {
        public S1100ViewModel(XDevS1100 devInfo) : base(devInfo)
        {
            devInfo.DnmcUpdateEvent += UpdateDnmcInfo;
        }

        public void UpdateDnmcInfo(object sender, DevGIdTStruEventArgs<DevSaBwDnmc> e)
        {
            var state = e.Data == null ? (byte)0 : e.Data.Value.WorkState;
            UpdateWorkStateDesc(state);
        }

        public override void Dispose()
        {
            ((DevInfo as XDevS1100)).DnmcUpdateEvent -= UpdateDnmcInfo;
            base.Dispose();
        }
    }
}
