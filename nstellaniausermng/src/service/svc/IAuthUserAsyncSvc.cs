/*
 * Asynchronous authentication from an auth string, completing with an XActionResult<string>.
 */
using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 每个数据请求,都要先经过认证
	///</summary>
	public interface IAuthUserAsyncSvc
	{
		Task<XActionResult<string>> AuthByNoAsync(string auth);
	}
}
