using ns.tellania.cmn;
using ns.tellania.cmn.service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ns.tellania.cmn.actionResult;
using ns.lib.common;
using System.IO;

namespace ns.tellania.cmn.service
{
    /// <summary>
    /// 服务配置结构
    /// </summary>
    public class ServerConfig
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// 服务入口列表
        /// </summary>
        public List<SvcEndpoint> ServiceEndpoints { get; set; }

        /// <summary>
        /// 注册设备
        /// </summary>
        public SvcEndpoint RegistService { get; set; }

        /// <summary>
        /// 依赖服务
        /// </summary>
        public List<DepSvc> DependencyServices { get; set; }

        /// <summary>
        /// 尝试从配置文件读取配置结构
        /// </summary>
        /// <param name="file"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public static bool TryReadFromFile(string file, ref ServerConfig config)
        {
            try
            {
                using (StreamReader file_reader = new StreamReader(file))
                {
                    JsonTextReader reader = new JsonTextReader(file_reader);
                    JsonSerializer serializer = new JsonSerializer();
                    config = serializer.Deserialize<ServerConfig>(reader);

                }
            }
            catch (Exception) { return false; }

            return true;
        }

        /// <summary>
        /// 获取服务节点
        /// </summary>
        /// <param name="svcName"></param>
        /// <returns></returns>
        public SvcEndpoint GetSvcEndpoint(string svcName, string type = null)
        {
            if (this.ServiceEndpoints == null)
                return null;

            foreach (var item in this.ServiceEndpoints)
            {
                if (item == null)
                    continue;
                if (svcName == item.Name)
                {
                    if (string.IsNullOrEmpty(type))
                    {
                        return item;
                    }
                    else if (type == item.Type)
                    {
                        return item;
                    }
                }
            }

            return null;
        }
    }

}
