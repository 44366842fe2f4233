namespace garsator.app.elsalin.Data
{
    /// <summary>
    /// Error numbers of the app's own data layer.
    /// </summary>
    public enum Err
    {
        COMMON_TASK_EXCEPTION = -999,
        COMMON_PARAM_INVALID = -998,
        ELSALIN_DEV_NOT_EXISTS = -44158,
        ELSALIN_DEV_NOT_SUPPORT = -44157,
        // 当前版本不支持该设备型号
        ELSALIN_NONSUPPORT_DEVICE = -44156,
    }
}
