/*
 * Request to bind an email address to the user identified by GId; it has no validation method.
 */
using ns.tellania.cmn;


namespace ns.tellania.usermng.req
{
	public class BindEmailReq : GarsatorItem
	{
		public string GId { get; set; }
		public string Email { get; set; }

		public BindEmailReq()
		{
		}

		public BindEmailReq(string gid, string email)
		{
			GId = gid;
			Email = email;
		}
	}
}
