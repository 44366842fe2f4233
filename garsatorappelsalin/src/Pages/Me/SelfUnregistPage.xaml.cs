/*
 * Lets the signed-in user delete their own account from a modal page. After the user confirms, it
 * checks the session token and loads the user's device data. It then removes the user's link to
 * each owned or shared device, and only then asks the server to unregister the account. On success
 * it clears the local login and device caches and reloads device state from an empty result. It
 * closes the page after a final prompt. Any failed step shows a toast with the server error code
 * and stops there.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages.Me
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfUnregistPage : ContentPage
    {
        public SelfUnregistPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes this page by popping it off the modal stack, so the page must have been pushed
        /// modally.
        /// </summary>
        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// The steps run strictly in order and every failure returns early. If one fails partway,
        /// devices already unlinked stay unlinked while the account still exists.
        /// </summary>
        protected async void onBtnUnregistAccountClicked(object sender, EventArgs e)
        {
            try
            {
                // A false result means the user cancelled. Nothing is sent, and the finally block
                // still hides the loading indicator.
                if( !await Util.UiUtil.WaitConfirmAsync("请确认是否注销账号", "注销", "取消") )
                {
                    return;
                }

                Util.UiUtil.ShowLoading("校验身份...");
                // The token is verified before any destructive call. An invalid session therefore
                // stops the flow before data is touched.
                ns.tellania.cmn.actionResult.XActionResult verifyResult = await Data.DataContext.Instance.NetHostSite.UserApiSvrProxy.VerifySelfTokenAsync();
                if( !verifyResult.IsSuccess())
                {
                    Util.UiUtil.Toast("校验登录信息失败，请重新登录");
                    return;
                }

                Util.UiUtil.ShowLoading("获取信息...");
                string userGId = Data.DataContext.Instance.GetXUserGId();
                ns.tellania.cmn.actionResult.XActionResult<ns.tellania.xdevdata.res.LoadDevDataRes> loadResult = 
                    await Data.DataContext.Instance.NetHostSite.XDevDataSvc.LoadUserDevAsync(userGId);
                if( !loadResult.IsSuccess() )
                {
                    Util.UiUtil.Toast(String.Format("获取设备信息失败, 错误码:{0}", loadResult.C));
                    return;
                }

                Util.UiUtil.ShowLoading("清理数据1...");
                if ( loadResult.M != null )
                {
                    // The dictionary is used as a set, so each device is unlinked once. For
                    // example, owned A and B plus shared B give the keys A and B.
                    Dictionary<string, string> devGIdRemoveSet = new Dictionary<string, string>();
                    // A null list is treated as empty, so a missing list adds no devices.
                    foreach (ns.tellania.xdevdata.ass.UserDevice userDev in loadResult.M.UserDevList ?? new List<ns.tellania.xdevdata.ass.UserDevice>())
                    {
                        if( !devGIdRemoveSet.ContainsKey(userDev.DevGId) )
                        {
                            devGIdRemoveSet.Add(userDev.DevGId, userDev.DevGId);
                        }
                    }
                    foreach (ns.tellania.xdevdata.devshare.DevShare userDev in loadResult.M.DevShareList ?? new List<ns.tellania.xdevdata.devshare.DevShare>())
                    {
                        if (!devGIdRemoveSet.ContainsKey(userDev.DevGId))
                        {
                            devGIdRemoveSet.Add(userDev.DevGId, userDev.DevGId);
                        }
                    }

                    // Requests go one at a time, and the first error ends the loop.
                    foreach( string devGId in devGIdRemoveSet.Keys )
                    {
                        ns.tellania.xdevdata.req.UserDevGIdReq req = new ns.tellania.xdevdata.req.UserDevGIdReq(userGId, devGId);
                        ns.tellania.cmn.actionResult.XActionResult delResult = await Data.DataContext.Instance.NetHostSite.XDevDataSvc.UserDelRelationShipWithDevAsync(req);
                        if( !delResult.IsSuccess() )
                        {
                            Util.UiUtil.Toast(String.Format("删除关联设备失败，错误码:{0}", delResult.C));
                            return;
                        }
                    }
                }

                Util.UiUtil.ShowLoading("清理数据2...");
                // The account is unregistered only after every device link is gone.
                ns.tellania.cmn.actionResult.XActionResult unregistResult = await Data.DataContext.Instance.NetHostSite.UserApiSvrProxy.SelfUnregistAsync();
                if ( !unregistResult.IsSuccess() )
                {
                    Util.UiUtil.Toast(String.Format("删除用户数据失败，错误码:{0}", unregistResult.C));
                    return;
                }

                //clean cache data
                Data.DataContext.Instance.AuthInfoCache.ClearAll();
                Data.DataContext.Instance.DevInfoMng.DevFIdCache.Clean();

                // All three lists are set to null, so the device manager is reloaded from a result
                // that holds no devices of the deleted account.
                var emptyLRes = new ns.tellania.xdevdata.res.LoadDevDataRes();
                {
                    emptyLRes.UserDevList = null;
                    emptyLRes.DevList = null;
                    emptyLRes.DevShareList = null;
                }

                Data.DataContext.Instance.DevInfoMng.XDevDataReload(emptyLRes);


                // The pop inside this callback is not awaited.
                await Util.UiUtil.WaitConfirmAsync("注销用户成功", "确定", () => {
                    Navigation.PopModalAsync();
                });

            } catch( Exception )
            {
                Util.UiUtil.Toast("发生异常");
            }
            finally
            {
                // This runs on every path, including cancel, early returns and exceptions.
                Util.UiUtil.HideLoading();
            }
        }
    }
}
