/*
 * A Xamarin.Forms test page that sends "get BLE remote DBX info" requests to one device over BLE.
 * The DevViewModel passed to the constructor is stored, and every button handler reads its
 * DevInfo. Each of the eleven handlers follows the same path: it checks that the device's BLE
 * network state is Work, encodes a request with the device's Seq and a fixed sbyte index (-1, or 0
 * through 9), and sends the bytes to the device's BLE connector.
 */
using ns.protocol.xdev.sabw.req;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BleRemoteDBXInfoTestPage : ContentPage
    {
        /// <summary>
        /// Assigned once in the constructor and never null-checked, so a null view model makes
        /// every handler throw a NullReferenceException on its first click.
        /// </summary>
        protected DevViewModel DevVm;

        public BleRemoteDBXInfoTestPage(DevViewModel devVm)
        {
            // Builds the compiled XAML layout first. Clicks can only arrive after the page is
            // shown, and DevVm is set by then.
            InitializeComponent();
            DevVm = devVm;
        }


        /// <summary>
        /// Requests with index -1, the only handler that does not use an index from 0 to 9.
        /// </summary>
        protected void onGetBleRemoteDBXInfoBtnClicked(object sender, System.EventArgs e)
        {
            // Gate shared by every handler: any state other than Work shows a "not connected"
            // toast and returns before anything is encoded or sent.
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			// ToBin takes the device's current Seq and the index. The (sbyte) cast is needed
			// because the literal is an int.
			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)-1);
            // Fire-and-forget send. This page neither waits for nor reads a reply.
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        /// <summary>
        /// Index 0. The handlers from here to the end differ only in the sbyte index they pass,
        /// which runs from 0 to 9.
        /// </summary>
        protected void onGetBleRemoteDBX_0InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)0);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_1InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)1);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_2InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)2);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_3InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			// Index 3. For example, a click while the state is Work sends ToBin(Seq, 3); any other
			// state sends nothing.
			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)3);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_4InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)4);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_5InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)5);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_6InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			// Index 6.
			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)6);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_7InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)7);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_8InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)8);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }

        protected void onGetBleRemoteDBX_9InfoBtnClicked(object sender, System.EventArgs e)
        {
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
				UiUtil.Toast("未连接");
				return;
			}

			// Index 9, the highest index any handler sends.
			var uiDspCtlReq = DevSaBwGetBleRemoteDBXInfoReq.ToBin(DevVm.DevInfo.Seq, (sbyte)9);
            DevVm.DevInfo.SendToBleConnector(uiDspCtlReq);
        }
    }
}
