namespace garsator.app.elsalin.Lang {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class XResource {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal XResource() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garsator.app.elsalin.Lang.XResource", typeof(XResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string _1AddDevByScanThisQrCode {
            get {
                return ResourceManager.GetString("_1AddDevByScanThisQrCode", resourceCulture);
            }
        }

        public static string _2ScanThisCodeAquireDevControlRights {
            get {
                return ResourceManager.GetString("_2ScanThisCodeAquireDevControlRights", resourceCulture);
            }
        }

        public static string _success {
            get {
                return ResourceManager.GetString("_success", resourceCulture);
            }
        }

        public static string AddDevFirstStepDesc {
            get {
                return ResourceManager.GetString("AddDevFirstStepDesc", resourceCulture);
            }
        }

        public static string AddDevice {
            get {
                return ResourceManager.GetString("AddDevice", resourceCulture);
            }
        }

        public static string AddDevSecondStepDesc {
            get {
                return ResourceManager.GetString("AddDevSecondStepDesc", resourceCulture);
            }
        }

        public static string AddDevThirdStepDesc {
            get {
                return ResourceManager.GetString("AddDevThirdStepDesc", resourceCulture);
            }
        }

        public static string AdjVbrtSens {
            get {
                return ResourceManager.GetString("AdjVbrtSens", resourceCulture);
            }
        }

        public static string AdjVbrtSensLvl {
            get {
                return ResourceManager.GetString("AdjVbrtSensLvl", resourceCulture);
            }
        }

        public static string AlreadyCurrentOpDevice {
            get {
                return ResourceManager.GetString("AlreadyCurrentOpDevice", resourceCulture);
            }
        }

        public static string AppModel {
            get {
                return ResourceManager.GetString("AppModel", resourceCulture);
            }
        }

        public static string AppNotHasLocPerAbort {
            get {
                return ResourceManager.GetString("AppNotHasLocPerAbort", resourceCulture);
            }
        }

        public static string Arm {
            get {
                return ResourceManager.GetString("Arm", resourceCulture);
            }
        }

        public static string ArmMode {
            get {
                return ResourceManager.GetString("ArmMode", resourceCulture);
            }
        }

        public static string AutoSensControl {
            get {
                return ResourceManager.GetString("AutoSensControl", resourceCulture);
            }
        }

        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }

        public static string BindEquipment {
            get {
                return ResourceManager.GetString("BindEquipment", resourceCulture);
            }
        }

        public static string BindinfInfoIncorrect {
            get {
                return ResourceManager.GetString("BindinfInfoIncorrect", resourceCulture);
            }
        }

        public static string Binding {
            get {
                return ResourceManager.GetString("Binding", resourceCulture);
            }
        }

        public static string BindingFailed {
            get {
                return ResourceManager.GetString("BindingFailed", resourceCulture);
            }
        }

        public static string BindMode {
            get {
                return ResourceManager.GetString("BindMode", resourceCulture);
            }
        }

        public static string BoundResult {
            get {
                return ResourceManager.GetString("BoundResult", resourceCulture);
            }
        }

        public static string BtNotOn {
            get {
                return ResourceManager.GetString("BtNotOn", resourceCulture);
            }
        }

        public static string BtStartScanFailed {
            get {
                return ResourceManager.GetString("BtStartScanFailed", resourceCulture);
            }
        }

        public static string BtStartScanTimeout {
            get {
                return ResourceManager.GetString("BtStartScanTimeout", resourceCulture);
            }
        }

        public static string BtStopScanFailed {
            get {
                return ResourceManager.GetString("BtStopScanFailed", resourceCulture);
            }
        }

        public static string BtStopScanTimeout {
            get {
                return ResourceManager.GetString("BtStopScanTimeout", resourceCulture);
            }
        }

        public static string BtUnavailable {
            get {
                return ResourceManager.GetString("BtUnavailable", resourceCulture);
            }
        }

        public static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }

        public static string CallMode {
            get {
                return ResourceManager.GetString("CallMode", resourceCulture);
            }
        }

        public static string CameraPermission {
            get {
                return ResourceManager.GetString("CameraPermission", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CharsAbsent {
            get {
                return ResourceManager.GetString("CharsAbsent", resourceCulture);
            }
        }

        public static string CloseConnection {
            get {
                return ResourceManager.GetString("CloseConnection", resourceCulture);
            }
        }

        public static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }

        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }

        public static string ConnecitonNotStart {
            get {
                return ResourceManager.GetString("ConnecitonNotStart", resourceCulture);
            }
        }

        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }

        public static string ConnectFailed {
            get {
                return ResourceManager.GetString("ConnectFailed", resourceCulture);
            }
        }

        public static string ConnectionLost {
            get {
                return ResourceManager.GetString("ConnectionLost", resourceCulture);
            }
        }

        public static string ConnectTimeout {
            get {
                return ResourceManager.GetString("ConnectTimeout", resourceCulture);
            }
        }

        public static string ControlWay {
            get {
                return ResourceManager.GetString("ControlWay", resourceCulture);
            }
        }

        public static string CurrOpDevNotSpecified {
            get {
                return ResourceManager.GetString("CurrOpDevNotSpecified", resourceCulture);
            }
        }

        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        public static string DelCacheFailed {
            get {
                return ResourceManager.GetString("DelCacheFailed", resourceCulture);
            }
        }

        public static string DelDevCanRebindAUSure {
            get {
                return ResourceManager.GetString("DelDevCanRebindAUSure", resourceCulture);
            }
        }

        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        public static string DevceiPartInfoError {
            get {
                return ResourceManager.GetString("DevceiPartInfoError", resourceCulture);
            }
        }

        public static string DeviceDisconnect {
            get {
                return ResourceManager.GetString("DeviceDisconnect", resourceCulture);
            }
        }

        public static string DevicePartInfoMiss {
            get {
                return ResourceManager.GetString("DevicePartInfoMiss", resourceCulture);
            }
        }

        public static string DevicesDiscovered {
            get {
                return ResourceManager.GetString("DevicesDiscovered", resourceCulture);
            }
        }

        public static string DevInfoIncorrect {
            get {
                return ResourceManager.GetString("DevInfoIncorrect", resourceCulture);
            }
        }

        public static string DevNotReady {
            get {
                return ResourceManager.GetString("DevNotReady", resourceCulture);
            }
        }

        public static string Disarm {
            get {
                return ResourceManager.GetString("Disarm", resourceCulture);
            }
        }

        public static string DisarmMode {
            get {
                return ResourceManager.GetString("DisarmMode", resourceCulture);
            }
        }

        public static string EdrConnected {
            get {
                return ResourceManager.GetString("EdrConnected", resourceCulture);
            }
        }

        public static string EdrConnection {
            get {
                return ResourceManager.GetString("EdrConnection", resourceCulture);
            }
        }

        public static string EdrNotConnected {
            get {
                return ResourceManager.GetString("EdrNotConnected", resourceCulture);
            }
        }

        public static string ErrorCode {
            get {
                return ResourceManager.GetString("ErrorCode", resourceCulture);
            }
        }

        public static string ErrorOccure {
            get {
                return ResourceManager.GetString("ErrorOccure", resourceCulture);
            }
        }

        public static string ErrorOccureWhenDecodeDiagram {
            get {
                return ResourceManager.GetString("ErrorOccureWhenDecodeDiagram", resourceCulture);
            }
        }

        public static string ExceptInProcessingCharUpdateEvent {
            get {
                return ResourceManager.GetString("ExceptInProcessingCharUpdateEvent", resourceCulture);
            }
        }

        public static string ExceptInProcessingStateChageEvent {
            get {
                return ResourceManager.GetString("ExceptInProcessingStateChageEvent", resourceCulture);
            }
        }

        public static string ExceptionOccure {
            get {
                return ResourceManager.GetString("ExceptionOccure", resourceCulture);
            }
        }

        public static string ExceptWhenHandleScanResult {
            get {
                return ResourceManager.GetString("ExceptWhenHandleScanResult", resourceCulture);
            }
        }

        public static string ExceptWhenInitDevMngInterface {
            get {
                return ResourceManager.GetString("ExceptWhenInitDevMngInterface", resourceCulture);
            }
        }

        public static string ExceptWhenProcessDiagram {
            get {
                return ResourceManager.GetString("ExceptWhenProcessDiagram", resourceCulture);
            }
        }

        public static string ExceptWhenProcessMessage {
            get {
                return ResourceManager.GetString("ExceptWhenProcessMessage", resourceCulture);
            }
        }

        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }

        public static string ExitAppAfterTwiceClickBackBtn {
            get {
                return ResourceManager.GetString("ExitAppAfterTwiceClickBackBtn", resourceCulture);
            }
        }

        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }

        public static string FailedToGetDeviceInfo {
            get {
                return ResourceManager.GetString("FailedToGetDeviceInfo", resourceCulture);
            }
        }

        public static string FailedToGetDevicePartInfo {
            get {
                return ResourceManager.GetString("FailedToGetDevicePartInfo", resourceCulture);
            }
        }

        public static string FailedToGetRealTimeInfo {
            get {
                return ResourceManager.GetString("FailedToGetRealTimeInfo", resourceCulture);
            }
        }

        public static string FailedWhenParseScanResult {
            get {
                return ResourceManager.GetString("FailedWhenParseScanResult", resourceCulture);
            }
        }

        public static string ForgetPassword {
            get {
                return ResourceManager.GetString("ForgetPassword", resourceCulture);
            }
        }

        public static string GetCharsFailed {
            get {
                return ResourceManager.GetString("GetCharsFailed", resourceCulture);
            }
        }

        public static string GetCharsTimeout {
            get {
                return ResourceManager.GetString("GetCharsTimeout", resourceCulture);
            }
        }

        public static string GetServicesFailed {
            get {
                return ResourceManager.GetString("GetServicesFailed", resourceCulture);
            }
        }

        public static string GetServicesTimeout {
            get {
                return ResourceManager.GetString("GetServicesTimeout", resourceCulture);
            }
        }

        public static string GetSifInfoFailed {
            get {
                return ResourceManager.GetString("GetSifInfoFailed", resourceCulture);
            }
        }

        public static string GetVbrtInfoFailed {
            get {
                return ResourceManager.GetString("GetVbrtInfoFailed", resourceCulture);
            }
        }

        public static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }

        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }

        public static string LearnKeyCode {
            get {
                return ResourceManager.GetString("LearnKeyCode", resourceCulture);
            }
        }

        public static string LearnKeyMode {
            get {
                return ResourceManager.GetString("LearnKeyMode", resourceCulture);
            }
        }

        public static string LoadAvatorFailed {
            get {
                return ResourceManager.GetString("LoadAvatorFailed", resourceCulture);
            }
        }

        public static string LoadConcernDevFailed {
            get {
                return ResourceManager.GetString("LoadConcernDevFailed", resourceCulture);
            }
        }

        public static string LoadDevListFailed {
            get {
                return ResourceManager.GetString("LoadDevListFailed", resourceCulture);
            }
        }

        public static string LoadException {
            get {
                return ResourceManager.GetString("LoadException", resourceCulture);
            }
        }

        public static string LocationPermission {
            get {
                return ResourceManager.GetString("LocationPermission", resourceCulture);
            }
        }

        public static string Logined {
            get {
                return ResourceManager.GetString("Logined", resourceCulture);
            }
        }

        public static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }

        public static string LoginInfoError {
            get {
                return ResourceManager.GetString("LoginInfoError", resourceCulture);
            }
        }

        public static string Logining {
            get {
                return ResourceManager.GetString("Logining", resourceCulture);
            }
        }

        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }

        public static string MKTofMode {
            get {
                return ResourceManager.GetString("MKTofMode", resourceCulture);
            }
        }

        public static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NameCannotEmpty {
            get {
                return ResourceManager.GetString("NameCannotEmpty", resourceCulture);
            }
        }

        public static string NetworkReady {
            get {
                return ResourceManager.GetString("NetworkReady", resourceCulture);
            }
        }

        public static string NickName {
            get {
                return ResourceManager.GetString("NickName", resourceCulture);
            }
        }

        public static string NoControlDevice {
            get {
                return ResourceManager.GetString("NoControlDevice", resourceCulture);
            }
        }

        public static string NoDeviceSelected {
            get {
                return ResourceManager.GetString("NoDeviceSelected", resourceCulture);
            }
        }

        public static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }

        public static string NoVibration {
            get {
                return ResourceManager.GetString("NoVibration", resourceCulture);
            }
        }

        public static string Oks {
            get {
                return ResourceManager.GetString("Oks", resourceCulture);
            }
        }

        public static string OKSMode {
            get {
                return ResourceManager.GetString("OKSMode", resourceCulture);
            }
        }

        public static string Opened {
            get {
                return ResourceManager.GetString("Opened", resourceCulture);
            }
        }

        public static string OpenIndicateFailed {
            get {
                return ResourceManager.GetString("OpenIndicateFailed", resourceCulture);
            }
        }

        public static string OpenIndicateTimeout {
            get {
                return ResourceManager.GetString("OpenIndicateTimeout", resourceCulture);
            }
        }

        public static string OperationMode {
            get {
                return ResourceManager.GetString("OperationMode", resourceCulture);
            }
        }

        public static string OverspeedIndVol {
            get {
                return ResourceManager.GetString("OverspeedIndVol", resourceCulture);
            }
        }

        public static string ParseRecDataError {
            get {
                return ResourceManager.GetString("ParseRecDataError", resourceCulture);
            }
        }

        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        public static string PhotoPermission {
            get {
                return ResourceManager.GetString("PhotoPermission", resourceCulture);
            }
        }

        public static string PickPhoto {
            get {
                return ResourceManager.GetString("PickPhoto", resourceCulture);
            }
        }

        public static string PleaseGrantAppLocationPermission {
            get {
                return ResourceManager.GetString("PleaseGrantAppLocationPermission", resourceCulture);
            }
        }

        public static string PleaseReturnPreviousInterface {
            get {
                return ResourceManager.GetString("PleaseReturnPreviousInterface", resourceCulture);
            }
        }

        public static string PleaseTryRebind {
            get {
                return ResourceManager.GetString("PleaseTryRebind", resourceCulture);
            }
        }

        public static string PlsGrantAppCameraPermission {
            get {
                return ResourceManager.GetString("PlsGrantAppCameraPermission", resourceCulture);
            }
        }

        public static string PlsGrantAppPhotoPermission {
            get {
                return ResourceManager.GetString("PlsGrantAppPhotoPermission", resourceCulture);
            }
        }

        public static string PlsGrantAppStoragePermission {
            get {
                return ResourceManager.GetString("PlsGrantAppStoragePermission", resourceCulture);
            }
        }

        public static string PlsGrantAppVbrtAccessRight {
            get {
                return ResourceManager.GetString("PlsGrantAppVbrtAccessRight", resourceCulture);
            }
        }

        public static string PlsWaitMinute {
            get {
                return ResourceManager.GetString("PlsWaitMinute", resourceCulture);
            }
        }

        public static string ProcessOfBinding {
            get {
                return ResourceManager.GetString("ProcessOfBinding", resourceCulture);
            }
        }

        public static string PutQrCodeIntoRec {
            get {
                return ResourceManager.GetString("PutQrCodeIntoRec", resourceCulture);
            }
        }

        public static string QrCode {
            get {
                return ResourceManager.GetString("QrCode", resourceCulture);
            }
        }

        public static string ReadCharFailed {
            get {
                return ResourceManager.GetString("ReadCharFailed", resourceCulture);
            }
        }

        public static string ReadCharTimeout {
            get {
                return ResourceManager.GetString("ReadCharTimeout", resourceCulture);
            }
        }

        public static string RealtimeShortcut {
            get {
                return ResourceManager.GetString("RealtimeShortcut", resourceCulture);
            }
        }

        public static string RebindPlease {
            get {
                return ResourceManager.GetString("RebindPlease", resourceCulture);
            }
        }

        public static string RefreshDeviceList {
            get {
                return ResourceManager.GetString("RefreshDeviceList", resourceCulture);
            }
        }

        public static string RememberPassword {
            get {
                return ResourceManager.GetString("RememberPassword", resourceCulture);
            }
        }

        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }

        public static string ResetDevice {
            get {
                return ResourceManager.GetString("ResetDevice", resourceCulture);
            }
        }

        public static string RightsApplication {
            get {
                return ResourceManager.GetString("RightsApplication", resourceCulture);
            }
        }

        public static string Runing {
            get {
                return ResourceManager.GetString("Runing", resourceCulture);
            }
        }

        public static string S1100DefaultName {
            get {
                return ResourceManager.GetString("S1100DefaultName", resourceCulture);
            }
        }

        public static string SaveDevice {
            get {
                return ResourceManager.GetString("SaveDevice", resourceCulture);
            }
        }

        public static string SaveFailed {
            get {
                return ResourceManager.GetString("SaveFailed", resourceCulture);
            }
        }


        public static string ScanQrCode {
            get {
                return ResourceManager.GetString("ScanQrCode", resourceCulture);
            }
        }

        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }

        public static string SelectOperation {
            get {
                return ResourceManager.GetString("SelectOperation", resourceCulture);
            }
        }

        public static string SendCmdSuccess {
            get {
                return ResourceManager.GetString("SendCmdSuccess", resourceCulture);
            }
        }

        public static string SendCmFailed {
            get {
                return ResourceManager.GetString("SendCmFailed", resourceCulture);
            }
        }

        public static string ServiceAbsent {
            get {
                return ResourceManager.GetString("ServiceAbsent", resourceCulture);
            }
        }

        public static string SetDeviceName {
            get {
                return ResourceManager.GetString("SetDeviceName", resourceCulture);
            }
        }

        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        public static string ShareCode {
            get {
                return ResourceManager.GetString("ShareCode", resourceCulture);
            }
        }

        public static string Shortcut {
            get {
                return ResourceManager.GetString("Shortcut", resourceCulture);
            }
        }

        public static string SoftwareVersion {
            get {
                return ResourceManager.GetString("SoftwareVersion", resourceCulture);
            }
        }

        public static string SoftwareVersionIncorrect {
            get {
                return ResourceManager.GetString("SoftwareVersionIncorrect", resourceCulture);
            }
        }

        public static string StartConnect {
            get {
                return ResourceManager.GetString("StartConnect", resourceCulture);
            }
        }

        public static string StartConnector {
            get {
                return ResourceManager.GetString("StartConnector", resourceCulture);
            }
        }

        public static string StepError {
            get {
                return ResourceManager.GetString("StepError", resourceCulture);
            }
        }

        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }

        public static string StopConnect {
            get {
                return ResourceManager.GetString("StopConnect", resourceCulture);
            }
        }

        public static string StoragePermission {
            get {
                return ResourceManager.GetString("StoragePermission", resourceCulture);
            }
        }

        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }

        public static string Switch {
            get {
                return ResourceManager.GetString("Switch", resourceCulture);
            }
        }

        public static string SwitchConcertDeviceTo {
            get {
                return ResourceManager.GetString("SwitchConcertDeviceTo", resourceCulture);
            }
        }

        public static string SwitchCurrOpDev {
            get {
                return ResourceManager.GetString("SwitchCurrOpDev", resourceCulture);
            }
        }

        public static string TakePhoto {
            get {
                return ResourceManager.GetString("TakePhoto", resourceCulture);
            }
        }

        public static string Uninitialized {
            get {
                return ResourceManager.GetString("Uninitialized", resourceCulture);
            }
        }

        public static string Unkonwn {
            get {
                return ResourceManager.GetString("Unkonwn", resourceCulture);
            }
        }

        public static string Unload {
            get {
                return ResourceManager.GetString("Unload", resourceCulture);
            }
        }

        public static string UpdateRssiFailed {
            get {
                return ResourceManager.GetString("UpdateRssiFailed", resourceCulture);
            }
        }

        public static string UpdateRssiTimeout {
            get {
                return ResourceManager.GetString("UpdateRssiTimeout", resourceCulture);
            }
        }

        public static string UserAbortOperation {
            get {
                return ResourceManager.GetString("UserAbortOperation", resourceCulture);
            }
        }

        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        public static string VbrtSensLvl {
            get {
                return ResourceManager.GetString("VbrtSensLvl", resourceCulture);
            }
        }

        public static string VibrationPermission {
            get {
                return ResourceManager.GetString("VibrationPermission", resourceCulture);
            }
        }

        public static string WheelStill {
            get {
                return ResourceManager.GetString("WheelStill", resourceCulture);
            }
        }

        public static string WriteCharFailed {
            get {
                return ResourceManager.GetString("WriteCharFailed", resourceCulture);
            }
        }

        public static string WriteCharTimeout {
            get {
                return ResourceManager.GetString("WriteCharTimeout", resourceCulture);
            }
        }

        public static string XDevSimBleConnStateBindingDevice {
            get {
                return ResourceManager.GetString("XDevSimBleConnStateBindingDevice", resourceCulture);
            }
        }

        public static string XDevSimBleConnStateConnectDevice {
            get {
                return ResourceManager.GetString("XDevSimBleConnStateConnectDevice", resourceCulture);
            }
        }

        public static string XDevSimBleConnStateInitNet {
            get {
                return ResourceManager.GetString("XDevSimBleConnStateInitNet", resourceCulture);
            }
        }

        public static string XDevSimBleConnStateInitService {
            get {
                return ResourceManager.GetString("XDevSimBleConnStateInitService", resourceCulture);
            }
        }

        public static string XDevSimBleConnStateSearchDevice {
            get {
                return ResourceManager.GetString("XDevSimBleConnStateSearchDevice", resourceCulture);
            }
        }
    }
}
