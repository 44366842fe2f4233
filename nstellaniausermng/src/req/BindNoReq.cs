/*
 * Request to bind a phone number to the user identified by GId.
 */
using ns.tellania.cmn;

namespace ns.tellania.usermng.req
{
	public class BindNoReq : GarsatorItem
	{
		public string GId { get; set; }
		public string No { get; set; }

		public BindNoReq()
		{
		}

		public BindNoReq(string gid, string no)
		{
			GId = gid;
			No = no;
		}
	}
}
