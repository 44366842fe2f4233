/*
 * Shows one device's properties and lets the user change them. The constructor binds the page to
 * the device view model, subscribes to the device's update events and the shared avatar event, and
 * sends a batch of info queries when the Bluetooth link is already working. Each update handler
 * moves onto the main thread before touching controls. Tap handlers check the link, the device's
 * support flag and the loaded config before opening a settings page or sending a request.
 * DetachAllEvent must run before the page is closed so the device and the shared context stop
 * calling into it.
 */
using Acr.UserDialogs;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.wave;
using ns.lib.common;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.emotor;
using ns.protocol.xdev.sabw.sif;
using ns.protocol.xdev.sabw.whlmv;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Stormlion.ImageCropper;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.DevMod;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Pages.DevShare;
using garsator.app.elsalin.Pages.Property.AutoLock;
using garsator.app.elsalin.Pages.Property.MKey;
using garsator.app.elsalin.Pages.Property.Nfc;
using garsator.app.elsalin.Pages.Property.OSK;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel;
using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.ViewModel.Property;
using static Stormlion.ImageCropper.ImageCropper;

namespace garsator.app.elsalin.Pages.Property
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaBwPropertyPage : ContentPage
    {
        /// <summary>
        /// Resolved from DependencyService in the constructor; DeleteFile and HandleCropAvator log
        /// their exceptions through it.
        /// </summary>
        protected IMyLog Logger;
        /// <summary>
        /// Serves as the binding context, and its DevInfo supplies every device event and request
        /// this page uses.
        /// </summary>
        protected DevViewModel DevVm;
        /// <summary>
        /// Assigned in the constructor, but the avatar lookups below go through
        /// DataContext.Instance.DevInfoMng rather than this field.
        /// </summary>
        protected XDevManage DevInfoMng;
        protected List<Action_T_Wave<XRawWave>> CustomerActRawWaveList;
        protected List<Action_T_Wave<SequareWave>> CustomerActSequareWaveList;
        protected bool GettingCustomerWave;

        public SaBwPropertyPage(DevViewModel devVm, XDevManage devInfoMng)
        {
            // Must run before FindByName. Until it has run there is no named element, so
            // avatorButton would be null and setting its Source would throw.
            InitializeComponent();
            {
                // If the XAML has no element named imgAvator, the `as` cast gives null and the
                // Source assignments below throw.
                var avatorButton = this.FindByName("imgAvator") as ImageButton;
                Logger = DependencyService.Get<IMyLog>();

                DevVm = devVm;
                DevInfoMng = devInfoMng;
                this.BindingContext = DevVm;
                // These subscriptions keep the page reachable from DevInfo. DetachAllEvent removes
                // each one, and it is called only from the back button.
                DevVm.DevInfo.BleNetworkStateEvent += HandleBleNetworkStateChangeEvent;
                DevVm.DevInfo.VbrtInfoUpdateEvent += HandleVbrtUpdateEvent;
                DevVm.DevInfo.WhlMvInfoUpdateEvent += HandleWhlMvUpdateEvent;
                DevVm.DevInfo.SifInfoUpdateEvent += HandleSifInfoUpdateEvent;
                DevVm.DevInfo.LockEmotorCdnInfoUpdateEvent += HandleLockEmotorCdnInfoUpdateEvent;
                DevVm.DevInfo.DevOwnerInfoUpdateEvent += HandleOwnerInfoUpdateEvent;

                // The tone-volume event exists only on devices that implement
                // IWorkStateToneVolMod. DetachAllEvent repeats the same type test to unsubscribe.
                if(DevVm.DevInfo is IWorkStateToneVolMod)
                {
                    ((IWorkStateToneVolMod)DevVm.DevInfo).WorkStateToneVolUpdateEvent += HandleWorkStateToneVolUpdateEvent;
                }

                // If the link is not yet working, no query is sent here.
                // HandleBleNetworkStateChangeEvent sends the batch once the state becomes Work.
                if (XDevBleNetworkState.Work == DevVm.DevInfo.BleNetworkState)
                {
                    SendGetInfoReq();
                }
                // Fills the controls from whatever DevVm already holds, before any reply arrives.
                // The wheel-move slider is filled only when its update event fires.
                UpdateVbrtSliderWndFromDevVm(DevVm);
                UpdateOverspdVolWndFromDevVm(DevVm);

                // Subscribing before the stored avatar is read means an update raised after this
                // point still reaches the button.
                ViewModelContext.Instance.DeviceAvatorUpdateEvent += HandleAvatorUpdateEvent;
                {
                    byte[] avatorDataArr = null;
                    // If the lookup fails, the button keeps the source set in the XAML.
                    if(DataContext.Instance.DevInfoMng.GetDeviceAvator(DevVm.GId, ref avatorDataArr).IsSuccess())
                    {
                        // A null result is treated as empty, so both cases show the bundled
                        // default icon.
                        avatorDataArr = avatorDataArr ?? new byte[0];
                        if (avatorDataArr.Length == 0)
                        {
                            avatorButton.Source = "app_icon_142.png";
                        }
                        else
                        {
                            // The factory creates a new MemoryStream over the same array each time
                            // the image is loaded, so every load reads from position zero.
                            avatorButton.Source = ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(avatorDataArr);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must mirror the constructor's subscriptions. A handler added there but not removed here
        /// would keep firing on a popped page.
        /// </summary>
        protected void DetachAllEvent()
        {
            DevVm.DevInfo.BleNetworkStateEvent -= HandleBleNetworkStateChangeEvent;
            DevVm.DevInfo.VbrtInfoUpdateEvent -= HandleVbrtUpdateEvent;
            DevVm.DevInfo.WhlMvInfoUpdateEvent -= HandleWhlMvUpdateEvent;
            DevVm.DevInfo.SifInfoUpdateEvent -= HandleSifInfoUpdateEvent;
            DevVm.DevInfo.LockEmotorCdnInfoUpdateEvent -= HandleLockEmotorCdnInfoUpdateEvent;
            DevVm.DevInfo.DevOwnerInfoUpdateEvent -= HandleOwnerInfoUpdateEvent;
            if (DevVm.DevInfo is IWorkStateToneVolMod)
            {
                ((IWorkStateToneVolMod)DevVm.DevInfo).WorkStateToneVolUpdateEvent -= HandleWorkStateToneVolUpdateEvent;
            }
            ViewModelContext.Instance.DeviceAvatorUpdateEvent -= HandleAvatorUpdateEvent;
        }

        /// <summary>
        /// The event is raised for any device, so updates whose GId differs from this page's
        /// (compared case-insensitively) are dropped. The work runs on the main thread because it
        /// sets the button's Source.
        /// </summary>
        protected void HandleAvatorUpdateEvent(object sender, AvatorEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var avatorButton = this.FindByName("imgAvator") as ImageButton;
                if (!DevVm.GId.Equals(e.GId, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                var dataArr = e.AvatorData ?? new byte[0];
                if (dataArr.Length == 0)
                {
                    avatorButton.Source = "app_icon_142.png";
                }
                else
                {
                    avatorButton.Source = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(dataArr);
                    });
                }
            });

        }

        /// <summary>
        /// Every change into Work resends the whole query batch, so a reconnect refreshes all the
        /// values shown.
        /// </summary>
        protected void HandleBleNetworkStateChangeEvent(object sender, DevBleNetworkStateEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (XDevBleNetworkState.Work == e.State)
                {
                    SendGetInfoReq();
                }
            });

        }

        /// <summary>
        /// The event argument is not read; the slider is refreshed from DevVm, which holds the
        /// device's stored info.
        /// </summary>
        protected void HandleVbrtUpdateEvent(object sender, DevGIdTStruEventArgs<ns.protocol.xdev.sabw.vbrt.DevSaBwVbrtInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateVbrtSliderWndFromDevVm(DevVm);
            });
        }

        protected void HandleWhlMvUpdateEvent(object sender, DevGIdTStruEventArgs<DevSaBwWhlMvInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateWhlMvSliderWndFromDevVm(DevVm);
            });
        }

        protected void HandleSifInfoUpdateEvent(object sender, DevGIdTStruEventArgs<DevSaBwSifInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateOverspdVolWndFromDevVm(DevVm);
            });
        }

        /// <summary>
        /// While no lock condition has been received, the switch stays disabled, so the user cannot
        /// toggle it without a known starting state.
        /// </summary>
        protected void HandleLockEmotorCdnInfoUpdateEvent(object sender, DevGIdTStruEventArgs<DevLockEmotorCdnInfo> e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var swLockEmotor = this.FindByName("swLockEmotor") as Switch;
                if (!DevVm.DevInfo.DevLockEmotorCdnInfo.HasValue)
                {
                    swLockEmotor.IsEnabled = false;
                }
                else
                {
                    // Only CurrCdn 2 shows as locked; any other value shows as unlocked. Setting
                    // IsToggled here also raises onLockEmotorSwToggled, which sends nothing when
                    // the switch matches the device's condition.
                    if ((byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove == DevVm.DevInfo.DevLockEmotorCdnInfo.Value.CurrCdn)
                    {
                        swLockEmotor.IsEnabled = true;
                        swLockEmotor.IsToggled = true;
                    }
                    else
                    {
                        swLockEmotor.IsEnabled = true;
                        swLockEmotor.IsToggled = false;
                    }
                }
            });
        }

        /// <summary>
        /// Runs both when the user flips the switch and when code sets IsToggled, including from
        /// HandleLockEmotorCdnInfoUpdateEvent.
        /// </summary>
        protected void onLockEmotorSwToggled(object sender, ToggledEventArgs e)
        {
            var swLockEmotor = this.FindByName("swLockEmotor") as Switch;
            // The switch set from the device's reply, or put back below, already shows the
            // device's condition: nothing is sent back.
            var cdn = DevVm.DevInfo.DevLockEmotorCdnInfo;
            // For example, a stored CurrCdn of 2 with e.Value true compares equal and returns.
            // With no stored condition this check is skipped, and a request is sent if the link
            // works.
            if (cdn.HasValue && ((byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove == cdn.Value.CurrCdn) == e.Value)
            {
                return;
            }
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast("设备蓝牙未连接");
                // Putting the switch back to its earlier state raises Toggled again, which the
                // check above ends, so no request goes out.
                swLockEmotor.IsToggled = !e.Value;
                return;
            }

            // On maps to VbrtAlmOrWhlMove and off to Forbiden. After a successful send, the switch
            // keeps the user's value until HandleLockEmotorCdnInfoUpdateEvent sets it from the
            // stored condition.
            var rslt = DevVm.DevInfo.SendSetLockEmotorCdnReq((e.Value ? (byte)DevLockEmotorCdnDef.VbrtAlmOrWhlMove : (byte)DevLockEmotorCdnDef.Forbiden));
            if (!rslt.IsSuccess())
            {
                UiUtil.Toast(string.Format("发送消息失败:{0}", rslt.No));
                // Puts the switch back after a failed send; the error number from rslt.No appears
                // in the toast.
                swLockEmotor.IsToggled = !e.Value;
                return;
            }
        }

        protected void HandleWorkStateToneVolUpdateEvent(object sender, DevGIdTStruEventArgs<DevSaBwWorkStateToneVol> e)
        {
        }

        /// <summary>
        /// Builds ten fixed-format requests and concatenates them into one buffer, so a single
        /// SendToBleConnector call carries them all, in the order listed.
        /// </summary>
        protected void SendGetInfoReq()
        {
            var cmdArr1 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetVbrtInfoReq, DevU8SeqUtil.Seq);
            var cmdArr2 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetWhlMvInfoReq, DevU8SeqUtil.Seq);
            var cmdArr3 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetSifInfoReq, DevU8SeqUtil.Seq);
            var cmdArr4 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetWorkStateVolReq, DevU8SeqUtil.Seq);
            var cmdArr5 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetOwnerInfoReq, DevU8SeqUtil.Seq);
            var cmdArr6 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetLockEmotorCdnReq, DevU8SeqUtil.Seq);
            var cmdArr7 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetMKeyCfgReq, DevU8SeqUtil.Seq);
            var cmdArr8 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetOSKCfgReq, DevU8SeqUtil.Seq);
            var cmdArr9 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetNfcCfgReq, DevU8SeqUtil.Seq);
            var cmdArr10 = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetAutoLockCfgReq, DevU8SeqUtil.Seq);
            // The buffer length is the exact sum of the ten parts, so the copies below leave no
            // gaps and no unused bytes.
            byte[] cmdArr = new byte[cmdArr1.Length + cmdArr2.Length + cmdArr3.Length + cmdArr4.Length + cmdArr5.Length
                + cmdArr6.Length + cmdArr7.Length + cmdArr8.Length + cmdArr9.Length + cmdArr10.Length];

            // Running write position: after each copy it advances by that part's length, so after
            // the last copy it equals cmdArr.Length.
            var offset_tmp = 0;
            Array.Copy(cmdArr1, cmdArr, cmdArr1.Length);
            offset_tmp += cmdArr1.Length;
            Array.Copy(cmdArr2, 0, cmdArr, offset_tmp, cmdArr2.Length);
            offset_tmp += cmdArr2.Length;
            Array.Copy(cmdArr3, 0, cmdArr, offset_tmp, cmdArr3.Length);
            offset_tmp += cmdArr3.Length;
            Array.Copy(cmdArr4, 0, cmdArr, offset_tmp, cmdArr4.Length);
            offset_tmp += cmdArr4.Length;
            Array.Copy(cmdArr5, 0, cmdArr, offset_tmp, cmdArr5.Length);
            offset_tmp += cmdArr5.Length;
            Array.Copy(cmdArr6, 0, cmdArr, offset_tmp, cmdArr6.Length);
            offset_tmp += cmdArr6.Length;
            Array.Copy(cmdArr7, 0, cmdArr, offset_tmp, cmdArr7.Length);
            offset_tmp += cmdArr7.Length;
            Array.Copy(cmdArr8, 0, cmdArr, offset_tmp, cmdArr8.Length);
            offset_tmp += cmdArr8.Length;
            Array.Copy(cmdArr9, 0, cmdArr, offset_tmp, cmdArr9.Length);
            offset_tmp += cmdArr9.Length;
            Array.Copy(cmdArr10, 0, cmdArr, offset_tmp, cmdArr10.Length);
            offset_tmp += cmdArr10.Length;

            // If the batch fails to send, the toast is shown and the boot-time request below is
            // skipped.
            if (!DevVm.DevInfo.SendToBleConnector(cmdArr).IsSuccess())
            {
                UiUtil.Toast("获取信息失败");
                return;
            }

            // Sent on its own through the BootTime helper; the null-conditional skips it for
            // devices whose BootTime is null.
            DevVm.DevInfo.BootTime?.SendGetBootTimeReq(DevU8SeqUtil.Seq);
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // Unsubscribes before the modal is popped, so no device event reaches the page once it
            // is gone.
            DetachAllEvent();
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returns true for a null or empty path and for a file that does not exist. It returns
        /// false only when the delete throws, after logging and showing a toast.
        /// </summary>
        protected bool DeleteFile(string path)
        {
            if(string.IsNullOrEmpty(path))
            {
                return true;
            }
            try
            {
                if(File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
                UiUtil.Toast(XResource.DelCacheFailed);
                return false;
            }
        }

        /// <summary>
        /// Compresses the cropped image to 250 by 250 into a sibling file, reads the result into
        /// bytes, deletes the temporary file and stores the bytes as this device's avatar under its
        /// GId.
        /// </summary>
        protected void HandleCropAvator(string imageFile)
        {
            if (string.IsNullOrEmpty(imageFile))
            {
                return;
            }
            try
            {
                // The last dot in the whole path is used. "/a/b/img.jpg" gives
                // "/a/b/img_compress.png", and "/data/a.b/img" gives "/data/a_compress.png". A
                // path with no dot makes Substring throw, which the catch handles.
                int dot_pos = imageFile.LastIndexOf('.');
                var compressImgFile = imageFile.Substring(0, dot_pos) + "_compress.png";
                var imgStream = DependencyService.Get<IImageUtil>().CompressImage(imageFile, 250, 250, compressImgFile);
                // The buffer is sized from the stream's Length and filled by a single Read call
                // after rewinding to the start.
                byte[] bytes = new byte[imgStream.Length];
                imgStream.Seek(0, SeekOrigin.Begin);
                imgStream.Read(bytes, 0, bytes.Length);
                imgStream.Close();
                DeleteFile(compressImgFile);
                DataContext.Instance.DevInfoMng.AddOrUpdateDeviceAvator(DevVm.GId, bytes);
            }
            catch (Exception ex)
            {
                // On any failure the cropped input file is deleted and the exception is logged; no
                // avatar is stored.
                File.Delete(imageFile);
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns at once on iOS. Elsewhere it checks permissions, lets the user pick or take a
        /// photo, crops it, and passes the result to HandleCropAvator.
        /// </summary>
        protected async void onSlAvatorTapped(object sender, EventArgs e)
        {
            if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Photos, camera and storage permissions are checked in that order. Each one is
            // requested through PermissionUtils if not already granted. Any refusal shows a
            // three-second toast and stops here.
            PermissionStatus status = PermissionStatus.Unknown;
            status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
            if (PermissionStatus.Granted != status) status = await PermissionUtils.CheckPermissions(new PhotosPermission(), XResource.PlsGrantAppPhotoPermission);
            if (PermissionStatus.Granted != status)
            {
                UiUtil.Toast(XResource.PlsGrantAppPhotoPermission, TimeSpan.FromSeconds(3));
                return;
            }

            PermissionStatus cameraStatus = PermissionStatus.Unknown;
            cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (PermissionStatus.Granted != cameraStatus) cameraStatus = await PermissionUtils.CheckPermissions(new CameraPermission(), XResource.PlsGrantAppCameraPermission);
            if (PermissionStatus.Granted != cameraStatus)
            {
                UiUtil.Toast(XResource.PlsGrantAppCameraPermission, TimeSpan.FromSeconds(3));
                return;
            }

            PermissionStatus storageStatus = PermissionStatus.Unknown;
            storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            if (PermissionStatus.Granted != storageStatus) storageStatus = await PermissionUtils.CheckPermissions(new StoragePermission(), XResource.PlsGrantAppStoragePermission);
            if (PermissionStatus.Granted != storageStatus)
            {
                UiUtil.Toast(XResource.PlsGrantAppStoragePermission, TimeSpan.FromSeconds(3));
                return;
            }
            // Cancel or any other choice matches neither option, so mf stays null and the method
            // returns.
            var rslt = await DisplayActionSheet("", XResource.Cancel, "", XResource.PickPhoto, XResource.TakePhoto);
            MediaFile mf = null;
            if (XResource.PickPhoto == rslt)
            {
                mf = await CrossMedia.Current.PickPhotoAsync();
            }
            else if (XResource.TakePhoto == rslt)
            {
                var stOpt = new StoreCameraMediaOptions();
                mf = await CrossMedia.Current.TakePhotoAsync(stOpt);
            }
            if (null == mf)
            {
                return;
            }
            var inputFile = mf.Path;

            // The cropper's Success callback is posted to the main thread before HandleCropAvator
            // runs.
            var imageCropperWrapper = DependencyService.Get<IImageCropperWrapper>();
            var icp = new ImageCropper
            {
                Success = (string imageFile) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HandleCropAvator(imageFile);
                    });
                },
                Faiure = (type) =>
                {
                    Console.WriteLine("Error capturando la imagen o haciendo crop.");
                },
            };
            imageCropperWrapper.ShowFromFile(icp, inputFile);
        }

        /// <summary>
        /// Opens a prompt limited to 20 characters. Cancel does nothing, empty text is rejected
        /// with a toast, and otherwise the new name is sent through DataContext, with a toast if
        /// that fails.
        /// </summary>
        protected void onSlNameTapped(object sender, EventArgs e)
        {
            var prompt = new PromptConfig();
            prompt.SetCancelText(XResource.Cancel);
            prompt.SetOkText(XResource.Modify);
            prompt.SetMessage(XResource.Rename);
            prompt.SetMaxLength(20);
            prompt.SetInputMode(InputType.Name);
            prompt.SetAction(async (rslt) =>
            {
                if (rslt.Ok)
                {
                    if (string.IsNullOrEmpty(rslt.Text))
                    {
                        UiUtil.Toast(XResource.NameCannotEmpty);
                        return;
                    }

                    var err = await DataContext.Instance.ChangeDeviceName(DevVm.DevInfo.GId, rslt.Text);
                    if (!err.IsSuccess())
                    {
                        // The null-coalescing guards against a missing resource string.
                        UiUtil.Toast(XResource.Failed ?? "");
                    }
                }
            });
            Acr.UserDialogs.UserDialogs.Instance.Prompt(prompt);
        }

        /// <summary>
        /// Opens the share-management page for this device as a modal page.
        /// </summary>
        protected async void onSlQrcodeTapped(object sender, EventArgs e)
        {
            await this.Navigation.PushModalAsync(new DevShareMngPage(this.DevVm));
        }

        /// <summary>
        /// Sends the reset only while the link is working. The success toast reports that the
        /// request was issued; SendResetReq's result is not checked.
        /// </summary>
        protected void onSlResetTapped(object sender, EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady);
                return;
            }
            DevVm.DevInfo.SendResetReq();
            UiUtil.Toast(XResource.SendCmdSuccess);
        }

        /// <summary>
        /// Three gates, in order: working link, support flag, loaded config. Each failing gate
        /// shows its own toast.
        /// </summary>
        protected void onSlMKeyCfgTapped(object sender, EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady);
                return;
            }
            if(!DevVm.SupportMKeyCfg)
            {
                UiUtil.Toast("该设备不支持钥匙骑行配置");
                return;
            }

            var mkeyCfgMod = DevVm.DevInfo as IMKeyCfgMod;
            if(!mkeyCfgMod.MKeyCfg.HasValue)
            {
                UiUtil.Toast("信息未加载");
                return;
            }

            // MKeyCfg is a nullable value, so Value hands the view model a copy of the config as
            // it stands now.
            var mkeyCfgVm = new MKeyCfgViewModel(DevVm, mkeyCfgMod.MKeyCfg.Value);
            this.Navigation.PushModalAsync(new MKeyCfgPage(mkeyCfgVm));
        }

        /// <summary>
        /// Same three gates as the MKey entry, using the OSK support flag and OSKMod's config.
        /// </summary>
        protected void onOSKCfgTapped(object sender, EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady);
                return;
            }
            if (!DevVm.SupportOSK)
            {
                UiUtil.Toast("该设备不支持启停按钮");
                return;
            }

            var oskCfg = DevVm.DevInfo.OSKMod.Cfg;
            if (!oskCfg.HasValue)
            {
                UiUtil.Toast("信息未加载");
                return;
            }

            var oskCfgVm = new OSKCfgViewModel(DevVm, oskCfg.Value);
            this.Navigation.PushModalAsync(new OSKSetPage(oskCfgVm));
        }
        /// <summary>
        /// Same three gates, using the NFC support flag and NfcMod's config.
        /// </summary>
        protected void onNFCCfgTapped(object sender, EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady);
                return;
            }
            if (!DevVm.SupportNFC)
            {
                UiUtil.Toast("该设备不支持NFC");
                return;
            }

            var nfcCfg = DevVm.DevInfo.NfcMod.Cfg;
            if (!nfcCfg.HasValue)
            {
                UiUtil.Toast("信息未加载");
                return;
            }

            var nfcCfgVm = new NfcCfgViewModel(DevVm, nfcCfg.Value);
            this.Navigation.PushModalAsync(new NfcSetPage(nfcCfgVm));
        }

        /// <summary>
        /// Same three gates, using the auto-lock support flag and AutoLockMod's config.
        /// </summary>
        protected void onAutoLockCfgTapped(object sender, EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady);
                return;
            }
            if (!DevVm.SupportAutoLock)
            {
                UiUtil.Toast("该设备不支持自动落锁");
                return;
            }

            var cfg = DevVm.DevInfo.AutoLockMod.Cfg;
            if (!cfg.HasValue)
            {
                UiUtil.Toast("信息未加载");
                return;
            }

            var cfgVm = new AutoLockViewModel(DevVm, cfg.Value);
            this.Navigation.PushModalAsync(new AutoLockCfgPage(cfgVm));
        }
    }
}
