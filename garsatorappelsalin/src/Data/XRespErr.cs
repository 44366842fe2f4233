namespace garsator.app.elsalin.Data
{
    /// <summary>
    /// Error numbers the app puts into responses, the server's among them.
    /// </summary>
    public enum XRespErr
    {
        INNER_EXCEPTION = -999,
        INNER_ILLEGAL_PARAM = -998,
        // 号码未注册 (the user server's UserNotExist)
        USERAPI_SERVER_NO_NOT_EXISTS = -31192,
    }
}
