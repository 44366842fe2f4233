/*
 * Reports through the ref flag whether a phone number is already used, and returns an Error.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	public interface ICheckUser
	{
		Error IsPhoneNoUsed(string no, ref bool used);
	}
}
