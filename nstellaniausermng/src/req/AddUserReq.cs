/*
 * Request to add a user from an OGId, an auth string and a name. IsLegal requires OGId to pass
 * IsLegalGuid and Auth to be non-empty, and leaves Name unchecked.
 */
using ns.tellania.cmn;

namespace ns.tellania.usermng.req
{
	public class AddUserReq : GarsatorItem
	{
		public string OGId { get; set; }
		public string Auth { get; set; }
		public string Name { get; set; }

		public AddUserReq()
		{
		}

		public AddUserReq(string ogid, string auth, string name)
		{
			OGId = ogid;
			Auth = auth;
			Name = name;
		}

		public static bool IsLegal(AddUserReq req)
		{
			if(req == null)
			{
				return false;
			}
			if(!IsLegalGuid(req.OGId))
			{
				return false;
			}
			if(string.IsNullOrEmpty(req.Auth))
			{
				return false;
			}
			return true;
		}
	}
}
