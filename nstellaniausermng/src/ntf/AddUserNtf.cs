/*
 * Notification message carrying the users that were added; the single-user constructor wraps its
 * argument in a one-element list.
 */
using System.Collections.Generic;

using ns.tellania.cmn;
using ns.tellania.usermng.user;

namespace ns.tellania.usermng.ntf
{
	public class AddUserNtf : NtfMsg
	{
		public List<XUser> Users {get; set;}

		public AddUserNtf()
		{
		}

		public AddUserNtf(XUser user)
		{
			Users = new List<XUser>(){user};
		}

		public AddUserNtf(List<XUser> users)
		{
			Users = users;
		}
	}
}
