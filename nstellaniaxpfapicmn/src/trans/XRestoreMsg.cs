using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn;
using Newtonsoft.Json;


namespace ns.tellania.xpfapi.cmn.trans
{
    /// <summary>
    /// 恢复请求所接收的Msg
    /// </summary>
    public class XRestoreMsg
    {
        #region public

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("err")]
        public Error Err { get; set; }

        /// <summary>
        /// 正文
        /// 对应的应该在另一个Http Content里
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }

        #endregion

        #region ctor
        /// <summary>
        /// Parameterless constructor lets Newtonsoft.Json build the object before filling "err" and
        /// "content"; both stay null until set.
        /// </summary>
        public XRestoreMsg(){}

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="err">错误信息</param>
        public XRestoreMsg(Error err) {
            // Content is left null, so an error-only message carries no body.
            this.Err = err;
        }

        /// <summary>
        /// 构造方法，使用错误号
        /// </summary>
        /// <param name="errNo">错误号</param>
        public XRestoreMsg(int errNo) {

            // Wraps the bare error number in a new Error; Content stays null.
            this.Err = new Error(errNo);

        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="err">错误信息</param>
        /// <param name="content">内容信息</param>
        public XRestoreMsg(Error err,string content) {

            this.Err = err;

            // Content is stored as given, with no check that it is non-null or valid JSON.
            this.Content = content;
            
        }

        #endregion

    }
}
