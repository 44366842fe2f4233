/*
 * Carries the fields written when a phone number is linked to a user and is the argument of
 * INoLinkRec.Add; its JSON keys match those of UserNoLinkInfo.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.data
{
	public class AddNoLinkInfoData
	{
		///<summary>用户全局ID</summary>
		[JsonProperty("userGId")]
		public string UserGId { get; set; }

		///<summary>手机号码</summary>
		[JsonProperty("no")]
		public string No { get; set; }

		///<summary>用户注册来源</summary>
		[JsonProperty("from")]
		public string From { get; set; }

		///<summary>创建时间</summary>
		[JsonProperty("addTime")]
		public Int64 AddTime { get; set; }

		///<summary>最近修改时间</summary>
		[JsonProperty("lastModify")]
		public Int64 LastModify { get; set; }
	}
}
