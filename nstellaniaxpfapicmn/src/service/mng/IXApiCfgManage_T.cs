using ns.tellania.xpfapi.cmn.config;

namespace ns.tellania.xpfapi.cmn.service.mng
{
    /// <summary>
    /// GarsatorConfig管理对象
    /// 注意：所有的配置都具备自主的状态，所以如果有更新的操作，需要自己考虑数据拷贝的问题
    /// </summary>
    /// <typeparam name="TConfig">配置项</typeparam>
    public interface IXApiCfgManage_T<TConfig>
        where TConfig  : ns.tellania.xpfapi.cmn.config.XApiConfigItemBase,new()
    {
        /// <summary>
        /// 更新Api配置文件
        /// </summary>
        void UpdateApiConfig();


        /// <summary>
        /// 获取当前配置文件
        /// </summary>
        /// <param name="path">API访问地址路径</param>
        TConfig GetApiConfig(string path);
    }
}
