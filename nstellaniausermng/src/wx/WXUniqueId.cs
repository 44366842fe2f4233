/*
 * Pairs a commercial subject with a WeChat union id. IsLegal requires the subject to be a
 * top-level key in WeiXinDef's config, and the union id to be non-empty and free of spaces.
 */
using ns.tellania.usermng.wx;

namespace ns.tellania.usermng.wx
{
	public class WXUniqueId
	{
		public WXUniqueId(){}

		public static bool IsLegal(WXUniqueId wxUnId)
		{
			if(wxUnId == null)
			{
				return false;
			}
			if(!WeiXinDef.Instance.IsSupportComercialSubject(wxUnId.ComSub))
			{
				return false;
			}
			if(!WeiXinUtil.IsLegalUnionId(wxUnId.UnionId))
			{
				return false;
			}
			return true;
		}

		public WXUniqueId(string comSub, string unionId)
		{
			ComSub = comSub;
			UnionId = unionId;
		}

		public string ComSub { get; set; }
		public string UnionId { get; set; }
	}
}
