/*
 * Named string constants for built-in users and registration kinds, most paired with a GUID-format
 * GId constant.
 */
namespace ns.garsator.@global.def
{
    /// <summary>
    /// These are const, so callers compile the values in and must be rebuilt if any value changes.
    /// </summary>
    public class UserDef
    {
        /// <summary>
        /// Has no matching name constant, unlike the pairs that follow.
        /// </summary>
        public const string UserTopestOwnerGId = "909c0099-0cab-4c95-9e55-8668e5a90dab";

        /// <summary>
        /// Same text as OrgDef.TopestOrg, so a bare string cannot tell a root user from the root
        /// organization.
        /// </summary>
        public const string UserRoot = "root";

        public const string UserRootGId = "a99ebf78-4819-4e3f-85ac-e2522fa8cc1f";

        public const string UserSuper = "super";
        public const string UserSuperGId = "84a4fd20-59ef-4311-b3ad-514fd45451f2";
        public const string UserAdmin = "admin";
        public const string UserAdminGId = "0149eebc-4f16-4ed8-8538-5001105a6aac";

        public const string UserAdministrator = "administrator";
        public const string UserAdministratorGId = "46682318-75f0-44a1-8537-15787c04bff9";

        public const string UserRegist = "regist";
        public const string UserRegistGId = "6c32e8a5-6184-43a8-9e00-c987cfe6dea2";

        public const string NoRegist = "noregist";
        public const string NoRegistGId = "8ed4395e-b17b-4c36-b5dd-33b0c1d56032";

        public const string SmsRegist = "smsregist";
        public const string SmsRegistGId = "dd7eb346-b53d-47ee-b800-fe647d406c63";

        public const string XDevCodeRegist = "xdevcoderegist";
        public const string XDevCodeRegistGId = "af1c96a5-23e2-4145-ab89-a3d1c04aae8d";

        public const string WeiXinRegist = "weixinregist";
        public const string WeiXinRegistGId = "24a23ab6-697a-4b5f-9fc6-0fafd5fd6c61";

        /// <summary>
        /// Mixed case, unlike the other lowercase names, so case-sensitive comparisons must match
        /// it exactly.
        /// </summary>
        public const string XDevDefaultOwner = "XDevDefaultOwner";
        public const string XDevDefaultOwnerGId = "fd87249d-f5d0-46d6-bc98-8216d0523bb1";
    }
}
