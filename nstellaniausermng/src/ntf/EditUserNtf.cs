/*
 * Notification message naming an edited user by GId and OGId, with an Idx value set through the
 * constructor.
 */
using ns.tellania.cmn;

namespace ns.tellania.usermng.ntf
{
	public class EditUserNtf : NtfMsg
	{
		public string GId { get; set; }
		public string OGId { get; set; }
		public ulong Idx { get; set; }

		public EditUserNtf()
		{
		}

		public EditUserNtf(string gid, string ogid, ulong idx)
		{
			GId = gid;
			OGId = ogid;
			Idx = idx;
		}
	}
}
