/*
 * Request to rename the user identified by GId. IsLegal requires GId to pass IsLegalGuid and Name
 * to be non-empty; the name's length and content are not checked.
 */
using ns.tellania.cmn;

namespace ns.tellania.usermng.req
{
	public class ChangeNameReq : GarsatorItem
	{
		public string GId { get; set; }
		public string Name { get; set; }

		public ChangeNameReq()
		{
		}

		public ChangeNameReq(string gid, string name)
		{
			GId = gid;
			Name = name;
		}

		public static bool IsLegal(ChangeNameReq req)
		{
			if(req == null)
			{
				return false;
			}
			if(!IsLegalGuid(req.GId))
			{
				return false;
			}
			if(string.IsNullOrEmpty(req.Name))
			{
				return false;
			}
			return true;
		}
	}
}
