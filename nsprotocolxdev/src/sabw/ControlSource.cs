namespace ns.protocol.xdev.sabw
{
    /// <summary>
    /// 設備控制來源
    /// </summary>
    public enum ControlSource : byte
    {
        /// <summary>
        /// 開始
        /// </summary>
        Start = 0,

        /// <summary>
        /// 遙控
        /// (接受事件來自RC鍵盤.)
        /// </summary>
        RemoteControl,

        /// <summary>
        /// 應用程式
        /// (接受事件來自APP.)
        /// </summary>
        App,

        /// <summary>
        /// 3秒觸控感應
        /// (接受事件來自3秒觸控感應.)
        /// </summary>
        Sens3,

        /// <summary>
        /// 結束
        /// </summary>
        End,
    }
}
