/*
 * Signed-byte result codes: success is 0, dupublicLogin at 1 is the only positive value, and every
 * named error is negative, from -1 to -14. The response Rslt fields share the sbyte type.
 */
using System.Data.Common;

namespace ns.protocol.xdev.sabw
{
    public enum DevSaBwProtoErr : sbyte
    {
        operationIlegal = -14,
        funcDisabled = -13,
        storeReadFailed = -12,
        storeWriteFailed = -11,
        fail=-10,
        encryptFail=-9,
        getInfoFail = -8,
        neverBind=-7,
        infoErr = -6,
        loginSecureKeyNotMatch = -5,
        storageFailed = -4,
        notInBindState=-3,
        notLogin=-2,
        paramInvalid=-1,
        success = 0,
        dupublicLogin=1
    }
}
