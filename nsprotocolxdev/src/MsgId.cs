namespace ns.protocol.xdev
{
    public class MsgId
    {
        /// <summary>
        /// Common message ids below the sabw range (DevSaBwMsgId, 2000+). A response is its
        /// request plus one. 58-61 are fixed by the app's literals; the others are set here.
        /// </summary>
        public enum En : int
        {
            DevNormalLoginReq = 50,
            DevNormalLoginRes = 51,
            DevFastLoginReq = 52,
            DevFastLoginRes = 53,
            DevResetReq = 54,
            DevResetRes = 55,

            /// <summary>
            /// A bare DevU8SeqReq frame; the app ignores it when received.
            /// </summary>
            U8Seq = 56,

            DevGetBasicInfoReq = 58,
            DevGetBasicInfoRes = 59,
            DevGetBootTimeReq = 60,
            DevGetBootTimeRes = 61,

            DevPlayXRawWaveReq = 62,
            DevPlayXRawWaveRes = 63,
        }
    }
}
