/*
 * Login request carrying a phone number, a password hash and a timestamp. IsLegal accepts it when
 * it is non-null, PhoneNoValidation accepts the number and Pwd is non-empty. Unlike the
 * registration and password requests, it has no From to check.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.usermng.req
{
	public class NoPwdAuthReq : GarsatorItem
	{
		#region 属性
		///<summary>用于登录的手机号码</summary>
		[Newtonsoft.Json.JsonProperty("no")]
		public string No { get; set; }
		///<summary>用于确认的密码MD5编码</summary>
		[Newtonsoft.Json.JsonProperty("pwd")]
		public string Pwd { get; set; }
		///<summary>认证时的时间戳(1970以来的微秒)</summary>
		[Newtonsoft.Json.JsonProperty("tms")]
		public long Tms { get; set; }
		#endregion 属性

		#region 两构造函数
		public NoPwdAuthReq(){}
		public NoPwdAuthReq(string no, string pwd, long tms)
		{
			No = no;
			Pwd = pwd;
			Tms = tms;
		}
		#endregion 两构造函数

		#region 对外暴露的服务
		public static bool IsLegal(NoPwdAuthReq authInfo)
		{
			if(authInfo == null)
			{
				return false;
			}
			if(!PhoneNoValidation.IsLegalInCrSpaceNo(authInfo.No))
			{
				return false;
			}
			if(string.IsNullOrEmpty(authInfo.Pwd))
			{
				return false;
			}
			return true;
		}
		#endregion 对外暴露的服务
	}
}
