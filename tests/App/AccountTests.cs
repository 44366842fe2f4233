using System.Threading.Tasks;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.ViewModel.Login;
using garsator.app.elsalin.ViewModel.Regist;
using Xunit;

namespace elsalin.Tests.App
{
    [Collection("App")]
    public class AccountTests
    {
        readonly AppFixture fx;

        public AccountTests(AppFixture fx)
        {
            this.fx = fx;
        }

        // register with the SMS code, log in, sync, change the password and log out, through the
        // app's view models and DataContext against the server stand-in
        [Fact]
        public async Task RegisterLoginSyncModifyPasswordLogout()
        {
            var dc = DataContext.Instance;
            var reg = new NoRegistViewModel { HasAcceptPrivatePolicy = true, No = "13900000002", Pwd = "secret", ConfirmPwd = "secret" };
            Assert.True((await reg.RequestSmsVerifyCode()).IsSuccess());
            reg.VerCode = fx.Svr.LastSmsCode("86 13900000002");
            Assert.True((await reg.NoRegist()).IsSuccess());

            var login = new LoginViewModel(AppFixture.Log) { HasAcceptPrivatePolicy = true, User = "13900000002", Pwd = "bad" };
            Assert.Equal(-31191, (await login.Login()).No);
            login.Pwd = "secret";
            Assert.True((await login.Login()).IsSuccess());
            string gid = dc.GetXUserGId();
            Assert.NotNull(gid);
            Assert.True((await dc.SyncDevData()).IsSuccess());

            Assert.Equal(-31191, (await dc.ModifyPassword(gid, "bad", "newpwd")).No);
            Assert.True((await dc.ModifyPassword(gid, "secret", "newpwd")).IsSuccess());
            Assert.True((await dc.Logout(true)).IsSuccess());
            Assert.Null(dc.GetXUserGId());
            Assert.Equal(-31192, (await dc.SyncDevData()).No);

            login.User = "13900000002";
            login.Pwd = "newpwd";
            Assert.True((await login.Login()).IsSuccess());
        }
    }
}
