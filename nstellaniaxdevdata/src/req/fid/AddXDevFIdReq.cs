/*
 * Defines three fingerprint requests that share a user GID, a device GID and a fingerprint byte
 * list. One adds a fingerprint with a record of action, timestamp and terminal, one checks a
 * binding by fingerprint from a terminal, and one checks a fingerprint alone. Each has a static
 * check that returns false at the first failed rule; the add request checks the most fields and
 * the plain check the fewest. The constructors store arguments without validating them, so
 * validation happens only in those static checks.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.fid;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.req.fid
{
    /// <summary>
    /// 添加设备指纹请求
    /// </summary>
    public class AddXDevFIdReq : GarsatorItem
    {
        /// <summary>
        /// 用户GID
        /// </summary>
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        /// <summary>
        /// 设备GID
        /// </summary>
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// 设备指纹数组
        /// </summary>
        [JsonProperty("fIdArr")]
        public IList<byte> FIdArr { get; set; }


        /// <summary>
        /// 记录动作
        /// </summary>
        [JsonProperty("recordAction")]
        public string RecordAction { get; set; }

        /// <summary>
        /// 记录时间戳
        /// </summary>
        [JsonProperty("recordTms")]
        public long RecordTms { get; set; }

        /// <summary>
        /// 记录终端
        /// </summary>
        [JsonProperty("recordTerminal")]
        public string RecordTerminal { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddXDevFIdReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        /// <param name="fidArr">指纹数组</param>
        /// <param name="recAct">记录动作</param>
        /// <param name="recTms">记录时间戳</param>
        /// <param name="recTerminal">记录终端</param>
        public AddXDevFIdReq(
            string userGId , 
            string devGId , 
            IList<byte> fidArr , 
            string recAct , 
            long recTms ,
            string recTerminal
            )
        {
            // FIdArr keeps the caller's list reference, so later changes to that list show through
            // this request.
            UserGId = userGId;
            DevGId = devGId;
            FIdArr = fidArr;
            RecordAction = recAct;
            RecordTms = recTms;
            RecordTerminal = recTerminal;
        }

        /// <summary>
        /// 添加设备指纹请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(AddXDevFIdReq req)
        {
            if (req is null) return false;

            if (!IsLegalGuid(req.UserGId))
                return false;

            if (!IsLegalGuid(req.DevGId))
                return false;

            // Null is replaced by an empty list so that null and zero length both fail; any count
            // of one or more passes, with no limit on size.
            if ((req.FIdArr ?? new List<byte>()).Count == 0)
                return false;

            // Which action strings count as legal is decided by XDevFIdRecordAction.
            if (!XDevFIdRecordAction.IsLegal(req.RecordAction))
                return false;

            // Only 0, the default for a missing key, is rejected; other values are not
            // range-checked.
            if (req.RecordTms == 0)
                return false;

            // Null and empty terminals both fail; whitespace-only strings pass.
            if (string.IsNullOrEmpty(req.RecordTerminal))
                return false;

            // All six fields passed their checks.
            return true;
        }
    }


    /// <summary>
    /// 检查绑定设备通过指纹请求
    /// </summary>
    public class CheckBindXDevByFIdReq : GarsatorItem
    {
        /// <summary>
        /// 用户GID
        /// </summary>
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        /// <summary>
        /// 设备GID
        /// </summary>
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// 设备指纹数组
        /// </summary>
        [JsonProperty("fIdArr")]
        public IList<byte> FIdArr { get; set; }

        /// <summary>
        /// 终端
        /// </summary>
        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckBindXDevByFIdReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        /// <param name="fIdArr">设备指纹数组</param>
        /// <param name="terminal">终端</param>
        public CheckBindXDevByFIdReq(
            string userGId , 
            string devGId , 
            IList<byte> fIdArr ,
            string terminal
            )
        {
            // Stores the arguments as given; checking happens only in IsLegal.
            UserGId = userGId;
            DevGId = devGId;
            FIdArr = fIdArr;
            Terminal = terminal;
        }

        /// <summary>
        /// 检查绑定设备通过指纹请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(CheckBindXDevByFIdReq req)
        {
            // A null request fails before its fields are read.
            if (req is null) return false;

            // Both GIDs must pass the inherited GID check; either one failing ends the check.
            if (!IsLegalGuid(req.UserGId) || !IsLegalGuid(req.DevGId))
                return false;

            // Same null-or-empty rule for the fingerprint bytes as in the add request.
            if ((req.FIdArr ?? new List<byte>()).Count == 0)
                return false;

            // The terminal is required here, unlike the plain fingerprint check, which has no
            // terminal field.
            if (string.IsNullOrEmpty(req.Terminal))
                return false;

            return true;
        }
    }


    /// <summary>
    /// 检查设备指纹请求
    /// </summary>
    public class CheckXDevFIdReq : GarsatorItem
    {
        /// <summary>
        /// 用户GID
        /// </summary>
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        /// <summary>
        /// 设备GID
        /// </summary>
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// 设备指纹数组
        /// </summary>
        [JsonProperty("fIdArr")]
        public IList<byte> FIdArr { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckXDevFIdReq()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userGId">用户GID</param>
        /// <param name="devGId">设备GID</param>
        /// <param name="fIdArr">设备指纹数组</param>
        public CheckXDevFIdReq(
            string userGId , 
            string devGId , 
            IList<byte> fIdArr
            )
        {
            // Stores the arguments as given, without validation.
            UserGId = userGId;
            DevGId = devGId;
            FIdArr = fIdArr;
        }

        /// <summary>
        /// 检查设备指纹请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLelga(CheckXDevFIdReq req)
        {
            if (req is null) return false;

            if (!IsLegalGuid(req.UserGId))
                return false;

            if (!IsLegalGuid(req.DevGId))
                return false;

            // The plain check stops after the GIDs and the fingerprint bytes: no action, time or
            // terminal is involved.
            if ((req.FIdArr ?? new List<byte>()).Count == 0)
                return false;

            return true;
        }
    }
}
