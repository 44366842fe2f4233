/*
 * Holds a saved user name, password and SavePwd byte; the parameterless constructor leaves both
 * strings null and sets SavePwd to 1.
 */
namespace garsator.app.elsalin.Data.Auth
{
    public class LocalUserPwdSet
    {
        public LocalUserPwdSet()
        {
            User = null;
            Pwd = null;
            SavePwd = 1;
        }
        public LocalUserPwdSet(string user, string pwd, byte savePwd)
        {
            User = user;
            Pwd = pwd;
            SavePwd = savePwd;
        }

        public string User { get; set; }
        public string Pwd { get; set; }
        public byte SavePwd { get; set; }
    }
}
