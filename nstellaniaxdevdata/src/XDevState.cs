/*
 * Byte device states: Normal 0, Suspend 1, Arrearage 2, Delete 250.
 */
namespace ns.tellania.xdevdata
{
    public enum XDevState: byte
    {
        Normal,     //正常
        Suspend,    //中断
        Arrearage,  //欠费
        Delete = 250
    }
}
