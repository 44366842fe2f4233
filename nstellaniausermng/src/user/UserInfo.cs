/*
 * Stored user record, including the password field and a state byte. The constructor sets State
 * before any JSON values are applied, so a record built in code, or read from JSON with no "state"
 * key, reads as Normal.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.user
{
	public class UserInfo
	{
		///<summary>用户全局ID</summary>
		[JsonProperty("gId")]
		public string GId { get; set; }

		///<summary>数据源的全局 Id</summary>
		[JsonProperty("oGId")]
		public string OGId { get; set; }

		///<summary>用户名</summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		///<summary>密码字段</summary>
		[JsonProperty("pwd")]
		public string Pwd { get; set; }

		///<summary>用户状态</summary>
		[JsonProperty("state")]
		public byte State { get; set; }

		///<summary>用户注册来源</summary>
		[JsonProperty("from")]
		public string From { get; set; }

		///<summary>用户创建时间</summary>
		[JsonProperty("addTime")]
		public Int64 AddTime { get; set; }

		///<summary>最近修改时间</summary>
		[JsonProperty("lastModify")]
		public Int64 LastModify { get; set; }

		public UserInfo()
		{
			// State holds the raw byte, so the enum is cast here; UserState.Normal is stored as 1.
			State = (byte)UserState.Normal;
		}
	}
}
