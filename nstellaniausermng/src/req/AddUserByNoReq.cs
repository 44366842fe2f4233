/*
 * Request to register a user by phone number, carrying a password hash, a registration source and
 * a timestamp. IsLegal rejects the request when it is null, when the number or hash is null or
 * empty, when PhoneNoValidation refuses the number, or when UserFromVerify rejects From.
 */
using System.Linq;

using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.usermng.req
{
	public class AddUserByNoReq : GarsatorItem
	{
		#region 属性
		///<summary>用于注册的手机号码</summary>
		[Newtonsoft.Json.JsonProperty("no")]
		public string No { get; set; }
		///<summary>用于确认的密码MD5编码</summary>
		[Newtonsoft.Json.JsonProperty("md5Pwd")]
		public string Md5Pwd { get; set; }
		///<summary>注册的来源</summary>
		[Newtonsoft.Json.JsonProperty("from")]
		public string From { get; set; }
		///<summary>认证时的时间戳(1970以来的微秒)</summary>
		[Newtonsoft.Json.JsonProperty("tms")]
		public long Tms { get; set; }
		#endregion 属性

		#region 构造函数
		public AddUserByNoReq(){}
		public AddUserByNoReq(string no, string md5Pwd, string from, long tms)
		{
			No = no;
			Md5Pwd = md5Pwd;
			From = from;
			Tms = tms;
		}
		#endregion 构造函数

		#region 对外暴露的服务
		public static bool IsLegal(AddUserByNoReq authInfo)
		{
			if(authInfo == null)
			{
				return false;
			}
			// The emptiness checks run first, so the phone validator never receives a null or
			// empty number.
			if(string.IsNullOrEmpty(authInfo.No) || string.IsNullOrEmpty(authInfo.Md5Pwd))
			{
				return false;
			}
			if(!PhoneNoValidation.IsLegalInCrSpaceNo(authInfo.No))
			{
				return false;
			}
			if(!UserFromVerify.IsLegal(authInfo.From))
			{
				return false;
			}
			return true;
		}
		#endregion 对外暴露的服务
	}
}
