/*
 * Request to set the password of the user who owns a phone number, carrying a source and a
 * timestamp. IsLegal checks, in order: non-null, the number via PhoneNoValidation, a non-empty
 * Pwd, and the source via UserFromVerify.IsLegal. It returns false at the first failure.
 */
using System.Linq;

using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.usermng.req
{
	public class SetPwdByNoReq : GarsatorItem
	{
		///<summary>用于注册的手机号码</summary>
		[Newtonsoft.Json.JsonProperty("no")]
		public string No { get; set; }
		///<summary>用于确认的密码MD5编码</summary>
		[Newtonsoft.Json.JsonProperty("pwd")]
		public string Pwd { get; set; }
		///<summary>注册的来源</summary>
		[Newtonsoft.Json.JsonProperty("from")]
		public string From { get; set; }
		///<summary>认证时的时间戳(1970以来的微秒)</summary>
		[Newtonsoft.Json.JsonProperty("tms")]
		public long Tms { get; set; }

		public SetPwdByNoReq(){}

		public SetPwdByNoReq(string no, string pwd, string from, long tms)
		{
			No = no;
			Pwd = pwd;
			From = from;
			Tms = tms;
		}

		public static bool IsLegal(SetPwdByNoReq authInfo)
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
			// The source check comes last, so the config file is loaded only after the cheaper
			// checks have passed.
			if(!UserFromVerify.IsLegal(authInfo.From))
			{
				return false;
			}
			return true;
		}
	}
}
