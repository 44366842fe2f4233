/*
 * Assigns each SaBw message an int id between Start (2000) and End (2500). Casting any int to this
 * enum succeeds, so an id with no name here, such as 2097 or 2450, becomes an unnamed value that
 * Enum.IsDefined rejects rather than raising an error.
 */
namespace ns.protocol.xdev.sabw
{
    public enum DevSaBwMsgId : int
    {
        /// <summary>
        /// Start is not itself a message; it lies one below the first request id, 2001.
        /// </summary>
        Start = 2000,

        /// <summary>
        /// Each response id is its request id plus one: requests are odd and responses even, from
        /// 2001 through 2096.
        /// </summary>
        SendKeyReq = 2001,
        SendKeyRes = 2002,

        SetVbrtSensLvlReq = 2003,
        SetVbrtSensLvlRes = 2004,

        GetDnmcReq = 2005,
        GetDnmcRes = 2006,

        SetBindInfoReq=2007,
        SetBindInfoRes=2008,

        SetEncryptKeyTableReq=2009,
        SetEncryptKeyTableRes=2010,

        GetVbrtInfoReq=2011,
        GetVbrtInfoRes=2012,

        GetSifInfoReq=2013,
        GetSifInfoRes=2014,

        SetOverSpdVolReq = 2015,
        SetOverSpdVolRes = 2016,

        SetSifProtoReq = 2017,
        SetSifProtoRes = 2018,

        GetLockEmotorCdnReq = 2019,
        GetLockEmotorCdnRes = 2020,

        SetLockEmotorCdnReq = 2021,
        SetLockEmotorCdnRes = 2022,

        GetWhlMvInfoReq = 2023,
        GetWhlMvInfoRes = 2024,

        SetWhlMvSensLvlReq = 2025,
        SetWhlMvSensLvlRes = 2026,

        SendSequareFromEMotorLockReq = 2027,
        SendSequareFromEMotorLockRes = 2028,

        GetSensLockCfgReq = 2029,
        GetSensLockCfgRes = 2030,

        SetSensLockCfgReq = 2031,
        SetSensLockCfgRes = 2032,

        PlaySongReq = 2033,
        PlaySongRes = 2034,

        GetOwnerInfoReq = 2035,
        GetOwnerInfoRes = 2036,

        SendKeyWithSensLockCfgReq = 2037,
        SendKeyWithSensLockCfgRes = 2038,
        
        /// <summary>
        /// Three versions of the Dnmc query coexist as pairs: 2005/2006, 2039/2040 and 2049/2050.
        /// Each has a notification id: 2400, 2401 and 2402.
        /// </summary>
        GetDnmc_V2_Req=2039,
        GetDnmc_V2_Res=2040,

        SetHumanToneReq=2041,
        SetHumanToneRes=2042,

        GetHumanToneReq=2043,
        GetHumanToneRes=2044,

        SetSens3CfgReq=2045,
        SetSens3CfgRes=2046,

        GetSens3CfgReq=2047,
        GetSens3CfgRes=2048,

        GetDnmc_V3_Req =2049,
        GetDnmc_V3_Res =2050,

        GetWorkStateVolReq=2051,
        GetWorkStateVolRes=2052,

        SetWorkStateVolReq=2053,
        SetWorkStateVolRes=2054,

        InfoBindResultReq=2055,
        InfoBindResultRes=2056,

        /// <summary>
        /// From here, several features come as a get pair followed by a set pair, four consecutive
        /// ids each: BatEQEst 2057-2060, SLCtrl 2061-2064, UserRCtlKey 2071-2074, and MKey, OSK,
        /// Nfc and AutoLock config 2075-2090.
        /// </summary>
        GetBatEQEstCfgReq=2057,
        GetBatEQEstCfgRes=2058,
        SetBatEQEstCfgReq=2059,
        SetBatEQEstCfgRes=2060,

        GetSLCtrlCfgReq=2061,
        GetSLCtrlCfgRes=2062,
        SetSLCtrlCfgReq=2063,
        SetSLCtrlCfgRes=2064,

        GetBleRemoteDBXInfoReq =2065,
        GetBleRemoteDBXInfoRes = 2066,

        GetFlashIdReq=2067,
        GetFlashIdRes=2068,

        SetBindInfoV2Req=2069,
        /// <summary>
        /// SetBIndInfoV2Res keeps its capital I, so any lookup by name must match that spelling
        /// exactly. Its value, 2070, still follows SetBindInfoV2Req at 2069.
        /// </summary>
        SetBIndInfoV2Res=2070,

        GetUserRCtlKeyReq=2071,
        GetUserRCtlKeyRes=2072,
        SetUserRCtlKeyReq = 2073,
        SetUserRCtlKeyRes = 2074,

        GetMKeyCfgReq=2075,
        GetMKeyCfgRes=2076,
        SetMKeyCfgReq=2077,
        SetMKeyCfgRes=2078,
        GetOSKCfgReq=2079,
        GetOSKCfgRes=2080,
        SetOSKCfgReq=2081,
        SetOSKCfgRes=2082,
        GetNfcCfgReq=2083,
        GetNfcCfgRes=2084,
        SetNfcCfgReq=2085,
        SetNfcCfgRes=2086,
        GetAutoLockCfgReq=2087,
        GetAutoLockCfgRes=2088,
        SetAutoLockCfgReq=2089,
        SetAutoLockCfgRes=2090,

        /// <summary>
        /// BLE pairing; the delete reply carries the summary left after it.
        /// </summary>
        SetBlePairReq=2091,
        SetBlePairRes=2092,
        GetBlePairSummaryReq=2093,
        GetBlePairSummaryRes=2094,
        DelBlePairedReq=2095,
        /// <summary>
        /// The delete response is named DelBlePairedSummaryRes rather than DelBlePairedRes, yet its
        /// id still equals the request id plus one.
        /// </summary>
        DelBlePairedSummaryRes=2096,

        /// <summary>
        /// Notifications have no response ids of their own; they occupy 2400 to 2404.
        /// </summary>
        DnmcNtf = 2400,
        Dnmc_V2_Ntf = 2401,
        Dnmc_V3_Ntf = 2402,

        /// <summary>
        /// Device messages the app receives and ignores.
        /// </summary>
        SaBwCtrlVef = 2403,
        /// <summary>
        /// SaBwWDwLgReq, despite its Req suffix, takes 2404, the last named id; values 2405 to 2499
        /// below End are unnamed.
        /// </summary>
        SaBwWDwLgReq = 2404,


        /// <summary>
        /// End bounds the range; ids from 2097 to 2399 are unnamed.
        /// </summary>
        End = 2500,
    }
}
