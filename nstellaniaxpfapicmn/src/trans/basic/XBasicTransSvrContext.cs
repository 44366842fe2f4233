namespace ns.tellania.xpfapi.cmn.trans.basic
{
    /// <summary>
    /// 保存服务端基本传输上下文
    /// 在基本传输中的验签和解签都需要创建的服务端上下文
    /// </summary>
    public class XBasicTransSvrContext
    {
        /// <summary>
        /// 原始的请求头部
        /// </summary>
        public XBasicTransHeader OrgHeader { get; set; }

        /// <summary>
        /// 经过解密后的请求头部
        /// </summary>
        public XBasicTransHeaderInfo DecodedInfo { get; set; }

        /// <summary>
        /// 原始的通讯XKey值
        /// </summary>
        public byte[] KArr { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public XBasicTransSvrContext() { }

        /// <summary>
        /// 构造方法，全构造
        /// </summary>
        /// <param name="orgHeader">原始的上下文</param>
        /// <param name="decodedInfo">解密后的Info对象</param>
        /// <param name="kArr">通讯密钥</param>
        public XBasicTransSvrContext(
            XBasicTransHeader orgHeader,
            XBasicTransHeaderInfo decodedInfo,
            byte[] kArr) {

            // OrgHeader keeps the header as it was received, so its signatures can still be
            // checked against the original strings.
            this.OrgHeader = orgHeader;

            // DecodedInfo holds the decrypted form of OrgHeader.Info, so the two should describe
            // the same request.
            this.DecodedInfo = decodedInfo;

            // The array reference is stored as it is, so changes to the caller's array show up in
            // this context.
            this.KArr = kArr;
        }
    }
}
