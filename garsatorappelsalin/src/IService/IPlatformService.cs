namespace garsator.app.elsalin.IService
{
    /// <summary>
    /// 跨平台服务接口
    /// </summary>
    public interface IPlatformService
    {
        /// <summary>
        /// 手机定位是否开启
        /// </summary>
        /// <returns></returns>
        bool IsGpsEnable();
        /// <summary>
        /// 打开手机定位设置
        /// </summary>
        void OpenGpsSetting();
        /// <summary>
        /// 手机蓝牙是否开启
        /// </summary>
        /// <returns></returns>
        bool IsBluetoothEnable();
        /// <summary>
        /// 打开手机蓝牙设置
        /// </summary>
        void OpenBtSetting();

        /// <summary>
        /// 本应用是否加入电池优化的白名单中
        /// </summary>
        /// <returns></returns>
        bool IsIgnoringBatteryOptimizations();

        /// <summary>
        ///弹出本应用加入电池优化白名单的对话框
        /// </summary>
        void RequestIgnoreBatteryOptimizations();

        /// <summary>
        /// 平台下本地文件资源的基URI
        /// </summary>
        /// <returns></returns>
        string GetLocalFileResourceBaseUrl();

        /// <summary>
        /// BLE（中心设备）的扫描过滤中是否能有service uuid项
        /// </summary>
        bool IsBleScanWithServiceId();

        /// <summary>
        /// Phone identification strings from the platform.
        /// </summary>
        string GetDeviceManufacturer();
        string GetDeviceProduct();

        string GetDeviceBrand();
        
        string GetDeviceModel();
        string GetDeviceSdkVersion();
    }
}
