using ns.tellania.cmn;
using ns.tellania.xdevdata.ass;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.res
{
    /// <summary>
    /// 绑定设别响应
    /// </summary>
    public class BindDevRes : GarsatorItem
    {
        /// <summary>
        /// 被绑定的设备信息
        /// </summary>
        [JsonProperty("dev")]
        public XDev Dev { get; set; }

        /// <summary>
        /// 用户设备信息
        /// </summary>
        [JsonProperty("userDev")]
        public UserDevice UserDev { get; set; }

        /// <summary>
        /// 设备指纹表
        /// </summary>
        [JsonProperty("dFId")]
        public XDevFId DFId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BindDevRes()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dev">被绑定的设备信息</param>
        /// <param name="userDev">用户设备信息</param>
        /// <param name="dFId">指纹信息</param>
        public BindDevRes(XDev dev, UserDevice userDev , XDevFId dFId)
        {
            // The dFId argument may be passed as null. No argument is checked here.
            Dev = dev;
            UserDev = userDev;
            DFId = dFId;
        }
    }


    /// <summary>
    /// 消费设备共享
    /// </summary>
    public class ConsumeDevShareRes : GarsatorItem
    {
        /// <summary>
        /// 如果是DevGID表述的要消费的设备消费
        /// 
        /// devShare将为null
        /// </summary>
        [JsonProperty("devShare")]
        public DevShare DevShare { get; set; }

        /// <summary>
        /// 被消费的设备
        /// </summary>
        [JsonProperty("dev")]
        public XDev Dev { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ConsumeDevShareRes()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="devShare">消费的共享信息</param>
        /// <param name="dev">被消费的设备</param>
        public ConsumeDevShareRes(DevShare devShare, XDev dev)
        {
            // DevShare is null when the device was consumed by DevGID instead of through a share.
            DevShare = devShare;
            Dev = dev;
        }

    }


    /// <summary>
    /// 加载设备数据响应
    /// </summary>
    public class LoadDevDataRes : GarsatorItem
    {
        /// <summary>
        /// 用户设备列表
        /// </summary>
        [JsonProperty("userDevList")]
        public List<UserDevice> UserDevList { get; set; }

        /// <summary>
        /// 设备共享列表
        /// </summary>
        [JsonProperty("devShareList")]
        public List<DevShare> DevShareList { get; set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        [JsonProperty("devList")]
        public List<XDev> DevList { get; set; }

    }
}
