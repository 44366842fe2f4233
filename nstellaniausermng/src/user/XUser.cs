/*
 * User view returned by the lookup services, combining the user record's fields with optional
 * phone and WeChat links; unlike UserInfo, it has no password field. The constructor sets Name to
 * "Any", so a new instance, or one read from JSON with no "name" key, keeps that name. State is
 * not preset, so it starts at 0.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using ns.tellania.cmn;


namespace ns.tellania.usermng.user
{
	public class XUser : GarsatorItem
	{
		public XUser()
		{
			Name = "Any";
		}

		///<summary>用户全局ID</summary>
		[JsonProperty("gId")]
		public string GId { get; set; }

		///<summary>数据源的全局 Id</summary>
		[JsonProperty("oGId")]
		public string OGId { get; set; }

		///<summary>用户名</summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		///<summary>用户状态</summary>
		[JsonProperty("state")]
		public byte State { get; set; }

		///<summary>用户注册来源</summary>
		[JsonProperty("from")]
		public string From { get; set; }

		///<summary>用户创建时间</summary>
		[JsonProperty("addTime")]
		public long AddTime { get; set; }

		///<summary>最近修改时间</summary>
		[JsonProperty("lastModify")]
		public long LastModify { get; set; }

		///<summary>手机号码关联</summary>
		[JsonProperty("noLink")]
		public UserNoLinkInfo NoLink { get; set; }

		///<summary>微信关联</summary>
		[JsonProperty("wxLink")]
		public UserWxLinkInfo WxLink { get; set; }
	}
}
