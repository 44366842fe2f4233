using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.wave
{
    /// <summary>
    /// 动作波形
    /// 
    /// 用于json文件存储和转化
    /// </summary>
    /// <typeparam name="T">单个波形类型</typeparam>
    public class Action_T_Wave<T>
    {
        /// <summary>
        /// 动作
        /// 
        /// 范围一样的动作， 会被分为多个组
        /// </summary>
        [JsonProperty("action")]
        public string Action { get; set; }

        /// <summary>
        /// 语言名字
        /// </summary>
        [JsonProperty("langNameDescDic")]
        public Dictionary<string, ActionWaveNameDesc> LangNameDescDic { get; set; }

        /// <summary>
        /// 具体的波形数据 不必以 动作来区分， 因为已经由上面的name来定义波形了，直接使用语言性的东西
        /// </summary>
        [JsonProperty("wave")]
        public T Wave { get; set; }

    }

    /// <summary>
    /// 实体波形所表达语言名字和描述
    /// </summary>
    public class ActionWaveNameDesc
    {
        /// <summary>
        /// 名字
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ActionWaveNameDesc()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名字</param>
        /// <param name="desc">描述</param>
        public ActionWaveNameDesc(string name , string desc)
        {
            // This only stores references; nothing is checked or copied.
            Name = name;
            Desc = desc;
        }
    }
}
