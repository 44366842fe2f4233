namespace ns.tellania.xpfapi.cmn
{
    /// <summary>
    /// Garsator.api的错误码
    /// </summary>
    public enum GarsatorApiCmnErrCode
    {
        /// <summary>
        /// 起始，无含义
        /// </summary>
        Start =  -37200,

        /// <summary>
        /// Api启用设定文件不存在
        /// </summary>
        ApiEnableCfgNotExists = -37199,

        /// <summary>
        /// Api未启用
        /// </summary>
        ApiDisabled = -37198,

        /// <summary>
        /// 时差太大错误
        /// </summary>
        TimeDifferTooManyWithSvr=-37197,

        /// <summary>
        /// 传输签名服务不存在
        /// </summary>
        ApiTransSvcNotOnline = -37196,

        /// <summary>
        /// APi传输配置不存在
        /// </summary>
        ApiTransCfgNotExists = -37195,

        /// <summary>
        /// Api中不包含任何可签名的传输方式（是否忘记添加basic？）
        /// </summary>
        ApiNotContainTransScheme = -37194,

        /// <summary>
        /// Api不支持服务器签名方式
        /// </summary>
        ApiTransSchSvrNotSurpport = -37193,

        /// <summary>
        /// Api不支持代理签名方式
        /// </summary>
        ApiTransSchProxyNotSurpport = -37192,

        /// <summary>
        /// XBasic代理类对象为Null
        /// </summary>
        ProxyTransSvcIsNull = -37191,

        /// <summary>
        /// Basic代理返回上下文对象为null
        /// </summary>
        ProxyTransContextNull = -37190,

        /// <summary>
        /// 请求头验证不合法
        /// </summary>
        TransHeaderIlegal = -37189,

        /// <summary>
        /// 请求头公钥验证不通过
        /// </summary>
        TransHeaderPubKeySumNotMatch = -37188,

        /// <summary>
        /// 请求头签名版本不匹配
        /// </summary>
        TransHeaderInfoSigNotMatch = -37187,

        /// <summary>
        /// 请求体的签名不匹配
        /// </summary>
        TransBodySigNotMatch = -37186,

        /// <summary>
        /// 在验签过程中出现请求头及其请求体已经过期
        /// </summary>
        TransMsgExpired = -37185,

        /// <summary>
        /// 验证交易公共密钥不匹配
        /// </summary>
        TransMsgKNotMath = -37184,

        /// <summary>
        /// Api调用过于频繁
        /// </summary>
        ApiCallTooOften = -37183,

        /// <summary>
        /// 结尾，无含义
        /// </summary>
        End = -37001
    }
}
