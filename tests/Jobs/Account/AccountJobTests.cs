using System.IO;
using Xunit;

namespace elsalin.Tests.Jobs.Account
{
    // Each job from the start, on the text screen, as a user does it.
    [Collection("Account")]
    public class AccountJobTests
    {
        // refuse leaves the app and the policy comes again; accept stores the time and it does not;
        // the policy opens from the login and register pages
        [Fact]
        public void PrivacyPolicy()
        {
            string prefs;
            using (var p = new Phone())
            {
                prefs = p.Prefs;
                p.See("== PrivatePolicyPage");
                p.Do("tap 拒绝");
                p.See("the app left the screen");
            }
            using (var p = new Phone(prefs))
            {
                p.AcceptPolicy();
            }
            using (var p = new Phone(prefs))
            {
                p.See("== LoginPage (modal 1)");
                p.Do("tap 畅行者");
                Assert.DoesNotContain("拒绝", p.See("btnRight Button: 返回"));
                p.Do("tap 返回", "tap 注册账号", "tap 丰骑仕");
                p.See("== PrivatePolicyPage (modal 3)");
            }
        }

        // 返回继续浏览 leaves; an empty field, an unregistered number and a wrong password get the
        // page's messages; success remembers number and password, syncs and closes the page
        [Fact]
        public void LogIn()
        {
            string no = Phone.NewNo();
            using var p = new Phone();
            p.AcceptPolicy();
            p.Do("tap 返回继续浏览");
            p.See("controlView ControlView");
            p.Do("tap 我", "tap 点击登录");
            p.See("== LoginPage");
            p.Do("tap 登录");
            p.See("账户不能为空");
            p.Login(no, "pw1234");
            p.See("手机号码未注册");
            p.Do("answer 确定");
            p.See("meView MeView");
            p.Do("tap 点击登录");
            p.See("== LoginPage");
            p.Register(no, "pw1234");
            p.Login(no, "bad");
            p.See("密码错误");
            p.Do("answer 确定", "tap CheckBox#1");
            p.Login(no, "pw1234");
            p.See("同步数据成功");
            p.See("Label: 86 " + no);
            Assert.Contains($"\\\"User\\\":\\\"{no}\\\",\\\"Pwd\\\":\\\"pw1234\\\",\\\"SavePwd\\\":1", File.ReadAllText(p.Prefs));
        }

        // a wrong code is refused, the right one registers and the new password logs in; the same
        // number again is sent back to login
        [Fact]
        public void Register()
        {
            string no = Phone.NewNo();
            using var p = new Phone();
            p.AcceptPolicy();
            p.Do("tap 注册账号");
            p.See("== NoRegistPage");
            p.Do($"type 请输入您的手机号码 {no}", "type 请输入密码 pw1234", "type 再输一次密码 pw1234", "tap CheckBox#1");
            p.GetCode();
            p.See("验证码已发送");
            string code = TestEnv.Server.LastSmsCode("86 " + no);
            p.Do($"type 输入验证码 {(code == "000000" ? "111111" : "000000")}", "tap 注册");
            p.See("注册失败");
            p.Do("answer 确定", $"type 输入验证码 {code}", "tap 注册");
            p.See("注册成功，去登录");
            p.See("== LoginPage");
            p.Do("tap 注册账号");
            p.See("== NoRegistPage");
            p.Do($"type 请输入您的手机号码 {no}", "type 请输入密码 x", "type 再输一次密码 x", "tap CheckBox#1");
            p.GetCode();
            p.See("号码已注册");
            p.Do("answer 去登录界面");
            p.See("== LoginPage");
            p.Login(no, "pw1234");
            p.See("同步数据成功");
        }

        // an unregistered number gets the page's message; after the reset the old password fails
        // and the new one logs in
        [Fact]
        public void ResetPassword()
        {
            string no = Phone.NewNo();
            using var p = new Phone();
            p.AcceptPolicy();
            p.Register(no, "pw1234");
            p.Do("tap 找回密码");
            p.See("== GetBackPwdByNoSmsVerifyCodePage");
            p.Do($"type 请输入您的手机号码 {Phone.NewNo()}", "type 密码为字母，数字，符号组成 pw5678", "type 请再次输入新密码 pw5678");
            p.GetCode();
            p.See("手机号码未注册");
            p.Do("answer 取消", $"type 请输入您的手机号码 {no}");
            p.GetCode();
            p.See("验证码已发送");
            p.Do($"type 输入验证码 {TestEnv.Server.LastSmsCode("86 " + no)}", "tap 重设密码");
            p.See("重置密码成功");
            p.Do("answer 去登录");
            p.See("== LoginPage");
            p.Login(no, "pw1234");
            p.See("密码错误");
            p.Do("answer 确定");
            p.Login(no, "pw5678");
            p.See("同步数据成功");
        }

        // the name or 未登录; software info; change password (a wrong old one refused, success logs
        // out); delete the account (unlinks the bound device, clears the login)
        [Fact]
        public void MeTab()
        {
            string no = Phone.NewNo();
            using (var p = new Phone())
            {
                p.AcceptPolicy();
                p.Register(no, "pw1234");
                p.Login(no, "pw1234");
                p.See("同步数据成功");
                p.Do("tap 设备", "tap 绑定添加设备", "tap 开始绑定");
                p.See("绑定设备成功");
                p.Do("back", "tap 我", "tap 软件信息");
                Assert.Contains("Label: 1.0.31", p.See("Label: Headless Phone"));
                p.Do("back");
                p.See("Label: 86 " + no);
                p.Do("tap 修改密码");
                p.See("== ModifyPasswordPage");
                p.Do("type 请输入当前密码 bad", "type 密码为字母，数字，符号组成 pw5678", "type 请再次输入新密码 pw5678", "tap 修改密码");
                p.See("[toast] 密码错误");
                p.Do("type 请输入当前密码 pw1234", "tap 修改密码");
                p.See("修改密码成功，请前往登录界面重新登录");
                p.Do("answer 确定");
                p.See("Label: 未登录");
            }
            // on another phone the new password logs in and the sync brings the device
            using (var p = new Phone())
            {
                p.AcceptPolicy();
                p.Login(no, "pw5678");
                p.See("同步数据成功");
                p.Do("tap 设备");
                p.See("lvDevList ListView: 1 items");
                p.Do("tap 我", "tap 注销账号");
                p.See("== SelfUnregistPage");
                p.Do("tap 注销账号");
                p.See("请确认是否注销账号");
                p.Do("answer 注销");
                p.See("注销用户成功");
                p.Do("answer 确定");
                p.See("Label: 未登录");
                p.Do("tap 设备");
                p.See("lvDevList ListView: 0 items");
                p.Do("tap 我", "tap 点击登录");
                p.Login(no, "pw5678");
                p.See("手机号码未注册");
            }
        }

        // a call answered with a re-login code (here the kept token fails the check: -31387)
        // clears the login and opens LoginPage
        [Fact]
        public void ForcedRelogin()
        {
            string no = Phone.NewNo(), prefs;
            using (var p = new Phone())
            {
                prefs = p.Prefs;
                p.AcceptPolicy();
                p.Register(no, "pw1234");
                p.Login(no, "pw1234");
                p.See("同步数据成功");
            }
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("eyJ", "eyK"));
            using (var p = new Phone(prefs))
            {
                p.See("controlView ControlView");
                p.Do("tap 设备", "tap sync_from_cloud.png");
                p.See("登录信息失效，请重新登录");
                p.Do("answer 确定");
                p.See("== LoginPage (modal 1)");
                Assert.Contains("\\\"JwtToken\\\":null", File.ReadAllText(prefs));
            }
        }
    }
}
