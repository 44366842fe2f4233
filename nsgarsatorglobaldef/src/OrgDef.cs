/*
 * Name and GUID-format string constants for the top-level organization.
 */
namespace ns.garsator.@global.def
{

    public class OrgDef
    {

        public const string TopestOrgPGId = "7a1fef2c-5173-4a5d-bf10-828eef30e15d";

        public const string TopestOrg = "root";
        public const string TopestOrgGId = "e0fc0322-adc7-4dfe-b3f3-5b8f3fc9b447";
    }
}
