using System.Collections.Generic;
using System.IO;
using ns.lib.validation.no;
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata;
using Xunit;

namespace elsalin.Tests.Libs
{
    public class ValidationTests
    {
        [Fact]
        public void PhoneNoNeedsKnownCodeLengthDigitsAndPrefix()
        {
            PhoneNoValidation.LoadConfig(new List<PhoneNoValidationItem>
            {
                new PhoneNoValidationItem { CR = "CN", CRCode = "86", NoMinLen = 11, NoMaxLen = 11, NoPrefixes = new List<string> { "13", "15" } },
            });
            Assert.True(PhoneNoValidation.IsLegalInCrSpaceNo("+86 13800138000"));
            Assert.True(PhoneNoValidation.IsLegalInCrSpaceNo("0086 15800138000"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 12800138000"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 1380013800"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 1380013800a"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86  13800138000"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+1 13800138000"));
        }

        [Fact]
        public void FromNeedsConfiguredHeadAndItsItems()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "[{\"from\":\"Sms\",\"items\":[]},{\"from\":\"Wx\",\"items\":[\"S1\"]}]");
            XDevDataFromVerify.LoadFromJsonFile(file);
            Assert.True(XDevDataFromVerify.IsLegal("Sms"));
            Assert.True(XDevDataFromVerify.IsLegal("Wx,S1,S2;"));
            Assert.False(XDevDataFromVerify.IsLegal("Wx,S2;"));
            Assert.False(XDevDataFromVerify.IsLegal("Pwd,Email;"));
            Assert.False(XDevDataFromVerify.IsLegal(""));
        }

        [Fact]
        public void ActionResultSucceedsOnlyWithNonNegativeCode()
        {
            Assert.True(XActionResult.Parse("{\"c\":0,\"d\":\"\"}").IsSuccess());
            Assert.False(XActionResult.Parse("{\"c\":-31191,\"d\":\"\"}").IsSuccess());
            Assert.False(XActionResult.TryParse("{bad", out _));
        }
    }
}
