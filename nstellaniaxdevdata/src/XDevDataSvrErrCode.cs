/*
 * Server error codes for the device data service, each an int counting up by one from Start. Start
 * is -43200, so SvcNotOnline is -43199 and XDevFIdNotEqual is -43178.
 */
namespace ns.tellania.xdevdata
{
    public enum XDevDataSvrErrCode
    {
        Start = -43200,
        SvcNotOnline,                   //服务不在线
        PasswordNotMatch,               //密码不匹配
        IdNotMatch,                     //Id不匹配
        DevAppModelNotMatch,            //app模型类型不匹配
        DeviceNotExist,                 //设备不存在
        UserDevNotExists,               //用户设备关系不存在
        OperationNowAllowed,            //不被允许的操作
        DeviceAlreadyExist,             //设备已经存在
        PrivateKeyNull,                 //设备私钥为空
        PublicKeyNull,                  //设备公钥为空
        DevShareNumOverLimitation,      //设备分享数目超限
        UserAssDevOverLimitation,       //用户关联设备超限
        UserConsumedDevShareOverLimitation, //用户消费设备分享超限
        DevShareNotExists,              //设备分享不存在
        DevShareConsumed,               //设备分享已消费
        DevShareExpired,                //设备分享已过期
        OperatorUserNotMatch,           //操作人用户不匹配
        AlreadyAssTheDevice,            //已经关联设备了
        CannotConsumeYourselfDevShare,  //不可消费自己的设备分享
        DevAppModelNameNotExist,        //设备不存在相应的名称
        XDevFIdNotExists,               //设备功能id不存在
        XDevFIdNotEqual,                //设备功能id不匹配
        /// <summary>
        /// End is fixed at -43001 instead of following the last member, so the block spans 200
        /// values; add new codes just before End so that existing values stay the same.
        /// </summary>
        End = Start +199,
    }
}
