/*
 * Holds the new password and modification time passed to IUserRec.UpdatePwd, serialized under the
 * keys "pwd" and "lastModify".
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.data
{
	public class UpdateUserPwdData
	{
		public UpdateUserPwdData(){}
		///<summary>登录密码</summary>
		[JsonProperty("pwd")]
		public string Pwd { get; set; }
		///<summary>最近修改时间</summary>
		[JsonProperty("lastModify")]
		public Int64 LastModify { get; set; }
		public UpdateUserPwdData(string pwd, long lastModify)
		{
			Pwd = pwd;
			LastModify = lastModify;
		}
	}
}
