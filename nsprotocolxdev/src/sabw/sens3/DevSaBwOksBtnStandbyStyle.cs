namespace ns.protocol.xdev.sabw.sens3
{
    /// <summary>
    /// OK鍵待機時的閃爍
    /// </summary>
    public enum DevSaBwOksBtnStandbyStyle : byte
    {
        /// <summary>
        /// 靜默平靜
        /// </summary>
        Quiet,

        /// <summary>
        /// 慢慢閃爍
        /// </summary>
        Flash,

        /// <summary>
        /// 慢慢閃爍且深度慢慢變化
        /// </summary>
        Breath,
    }
}
