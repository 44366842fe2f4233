/*
 * Loads a two-level map from weixin.def.json (commercial subject, then app name, then AppInfo)
 * once per process and answers lookups against it. Instance reads and parses the file under a lock
 * on first access and reuses the result afterwards. IsSupportComercialSubject checks the outer
 * keys, and IsSupportAppName searches the inner keys of every subject. GetAppInfo returns the
 * entry for one subject and app name, or null when either key is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.wx
{
	///<summary>微信传输机制的定制
	/// weixin.def.json的格式如下:
	/// {
	///		subsystem1:{
	///		"v1":{
	///			"appId": "**",
	///			"appSecret": "**"
	///		},
	///		"v2":{
	///			"appId": "**",
	///			"appSecret": "**"
	///		},
	///		... ...
	///	},
	///</summary>
	public class WeiXinDef
	{
		private static readonly object _lock = new object();
		/// <summary>
		/// Stays null if reading the file throws, so the next Instance call tries again.
		/// </summary>
		private static WeiXinDef _instance {get;set;}
		public static WeiXinDef Instance
		{
			get
			{
				if(_instance != null)
				{
					return _instance;
				}
				lock(_lock)
				{
					if(_instance != null)
					{
						return _instance;
					}
					// The relative path is resolved against the process working directory.
					using(var sr = new StreamReader("./wx/weixin.def.json"))
					{
						using (var reader = new JsonTextReader(sr))
						{
							JsonSerializer serializer = new JsonSerializer();
							var comSubItemDic = serializer.Deserialize<Dictionary<string, Dictionary<string,AppInfo>>>(reader);
							_instance = new WeiXinDef(comSubItemDic);
						}
					}
				}
				return _instance;
			}
		}

		protected Dictionary<string, Dictionary<string,AppInfo>> ComSubAppDic = new Dictionary<string, Dictionary<string,AppInfo>>{};

		public WeiXinDef(Dictionary<string, Dictionary<string,AppInfo>> comSubAppDic)
		{
			ComSubAppDic = comSubAppDic;
		}

		/// <summary>
		/// An app name defined under any subject counts as supported, even when it is absent from
		/// the subject a caller later uses with GetAppInfo.
		/// </summary>
		public bool IsSupportAppName(string appName)
		{
			foreach(var appDic in ComSubAppDic.Values)
			{
				var a = appDic.Keys.Where(a => a == appName).Take(1);
				if(a.Any())
				{
					return true;
				}
			}
			return false;
		}

		public bool IsSupportComercialSubject(string comSub)
		{
			var comSubMember = ComSubAppDic.Keys.Where(comKey => comKey == comSub).Take(1);
			return comSubMember.Any();
		}

		public AppInfo GetAppInfo(string comSub, string appName)
		{
			if(!ComSubAppDic.ContainsKey(comSub))
			{
				return null;
			}
			if(!ComSubAppDic[comSub].ContainsKey(appName))
			{
				return null;
			}
			return ComSubAppDic[comSub][appName];
		}

		public bool IsLegalUnionId(string uid)
		{
			return !string.IsNullOrEmpty(uid);
		}

		public bool IsLegalOpenId(string oid)
		{
			return !string.IsNullOrEmpty(oid);
		}
	}
}
