using Newtonsoft.Json;

namespace ns.tellania.cmn
{
    /// <summary>
    /// 消息基类
    /// </summary>
    public abstract class NtfMsg : GarsatorItem
    {
        /// <summary>
        /// 获取消息主题
        /// </summary>
        /// <returns></returns>
        public virtual string GenerateTopic()
        {
            // The topic is the full type name, so renaming or moving a subclass changes its topic.
            return this.GetType().ToString();
        }

    }
}
