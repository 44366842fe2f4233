/*
 * Request to change a user's password, carrying the user id, old and new password hashes, the
 * source and a timestamp. IsLegal accepts it only when UserGId passes IsLegalGuid, both passwords
 * are non-empty, and From passes UserFromVerify.IsLegal.
 */
using System;
using System.Linq;

using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.usermng.req
{
	public class ChangePwdReq : GarsatorItem
	{
		#region 属性
		///<summary>用户的全局唯一Id</summary>
		[Newtonsoft.Json.JsonProperty("userGId")]
		public string UserGId { get; set; }
		///<summary>用于确认的密码MD5编码(原密码)</summary>
		[Newtonsoft.Json.JsonProperty("oldPwd")]
		public string OldPwd { get; set; }
		///<summary>用于确认的密码MD5编码(新密码)</summary>
		[Newtonsoft.Json.JsonProperty("newPwd")]
		public string NewPwd { get; set; }
		///<summary>注册的来源</summary>
		[Newtonsoft.Json.JsonProperty("from")]
		public string From { get; set; }
		///<summary>认证时的时间戳(1970以来的微秒)</summary>
		[Newtonsoft.Json.JsonProperty("tms")]
		public long Tms { get; set; }
		#endregion 属性

		#region 两构造函数
		public ChangePwdReq(){}
		public ChangePwdReq(string userGId, string oldPwd, string newPwd, string from, Int64  tms)
		{
			UserGId = userGId;
			OldPwd = oldPwd;
			NewPwd = newPwd;
			From = from;
			Tms = tms;
		}
		#endregion 两构造函数

		#region 对外暴露的服务
		public static bool IsLegal(ChangePwdReq authInfo)
		{
			if(authInfo == null)
			{
				return false;
			}
			if(!IsLegalGuid(authInfo.UserGId))
			{
				return false;
			}
			if(string.IsNullOrEmpty(authInfo.OldPwd) || string.IsNullOrEmpty(authInfo.NewPwd))
			{
				return false;
			}
			// From is checked against the same configured source rules as registration, so a
			// source whose head has no config entry makes the request fail.
			if(!UserFromVerify.IsLegal(authInfo.From))
			{
				return false;
			}
			return true;
		}
		#endregion 对外暴露的服务
	}
}
