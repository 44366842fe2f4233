/*
 * Holds one WeChat app's id and secret, as read from the inner values of the weixin.def.json map.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.wx
{
	public class AppInfo
	{
		public string AppId { get; set; }
		public string AppSecret { get; set; }

		public AppInfo()
		{

		}

		public AppInfo(string appId, string appSecret)
		{
			AppId = appId;
			AppSecret = appSecret;
		}
	}

}
