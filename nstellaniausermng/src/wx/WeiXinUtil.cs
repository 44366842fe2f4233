/*
 * Static format checks for WeChat values: a login code must be non-empty, while open ids and union
 * ids must also contain no space character.
 */
using System;

namespace ns.tellania.usermng.wx
{
	///<summary>
	/// 微信工具
	///</summary>
	public class WeiXinUtil
	{

		public static bool IsLegalLoginCode(string code)
		{
			return !string.IsNullOrEmpty(code);
		}

		public static bool IsLegalOpenId(string openId)
		{
			if(openId == null || openId.IndexOf(' ') >= 0)
			{
				return false;
			}
			return !string.IsNullOrEmpty(openId);
		}

		public static bool IsLegalUnionId(string unionId)
		{
			if(unionId == null || unionId.IndexOf(' ') >= 0)
			{
				return false;
			}
			return !string.IsNullOrEmpty(unionId);
		}
	}
}
