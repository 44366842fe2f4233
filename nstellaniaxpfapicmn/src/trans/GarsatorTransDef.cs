namespace ns.tellania.xpfapi.cmn.trans
{
    /// <summary>
    /// 传输与创建定义
    /// </summary>
    public class GarsatorTransDef
    {
        /// <summary>
        /// 传输请求头字段名
        /// </summary>
        public const string TransKeyName = "ls-transform";

        /// <summary>
        /// 基本请求验签方式前缀
        /// </summary>
        public const string TransHeaderPrefixBasic = "Basic";

    }
}
