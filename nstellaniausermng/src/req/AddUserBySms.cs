/*
 * Request pairing a phone number with an auth string; it has no validation method of its own.
 */
using ns.tellania.cmn;

namespace ns.tellania.usermng.req
{
	public class AddUserBySms : GarsatorItem
	{
		public string No { get; set; }
		public string Auth { get; set; }

		public AddUserBySms()
		{
		}

		public AddUserBySms(string no, string auth)
		{
			No = no;
			Auth = auth;
		}	
	}
}
