/*
 * Asynchronously looks up an XUser either by global id or by phone number, each lookup completing
 * with an XActionResult<XUser>.
 */
using System.Threading.Tasks;
using ns.tellania.usermng.wx;
using ns.tellania.usermng.user;
using ns.tellania.cmn.actionResult;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 获取用户
	///</summary>
	public interface IGetUserAsyncSvc
	{
		///<summary>
		/// 用全局唯一Id查询用户信息
		///</summary>
		///<param name="gid">用户id</param>
		Task<XActionResult<XUser>> GetUserByGIdAsync(string gid);
		Task<XActionResult<XUser>> GetUserByNoAsync(string no);
	}
}
