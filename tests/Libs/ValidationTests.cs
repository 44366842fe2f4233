/*
 * Checks three static validators; LoadConfig and LoadFromJsonFile fill static rules, so each must
 * run before the checks after it.
 */
using System.Collections.Generic;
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
            // The rules the service ships with (CN: 86, 11 digits starting with 1).
            PhoneNoValidation.LoadConfig("ns.lib.validation.config/phoneno.validation.config.json");
            // Both the plus sign and the 00 form introduce the country code; one space and then 11
            // digits starting with 1 pass.
            Assert.True(PhoneNoValidation.IsLegalInCrSpaceNo("+86 13800138000"));
            Assert.True(PhoneNoValidation.IsLegalInCrSpaceNo("0086 18800138000"));
            // Each rejected number breaks one rule: a leading 2, ten digits, a letter, a second
            // space, or a country code that is not configured.
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 28800138000"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 1380013800"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86 1380013800a"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+86  13800138000"));
            Assert.False(PhoneNoValidation.IsLegalInCrSpaceNo("+1 13800138000"));
        }

        [Fact]
        public void FromNeedsConfiguredHeadAndItsItems()
        {
            // The heads the service ships with: "App" with the item "elsalin".
            XDevDataFromVerify.LoadFromJsonFile("ns.tellania.xdevdata.config/xdev.from.verify.json");
            // A head is legal when any item after it is configured for it, whatever else the list
            // holds; an unconfigured head or an empty string is not.
            Assert.True(XDevDataFromVerify.IsLegal("App,elsalin;"));
            Assert.True(XDevDataFromVerify.IsLegal("App,other,elsalin;"));
            Assert.False(XDevDataFromVerify.IsLegal("App,other;"));
            Assert.False(XDevDataFromVerify.IsLegal("Pwd,elsalin;"));
            Assert.False(XDevDataFromVerify.IsLegal(""));
        }

        [Fact]
        public void ActionResultSucceedsOnlyWithNonNegativeCode()
        {
            // Success turns on the sign of the c field alone, and TryParse reports malformed JSON
            // by returning false.
            Assert.True(XActionResult.Parse("{\"c\":0,\"d\":\"\"}").IsSuccess());
            Assert.False(XActionResult.Parse("{\"c\":-31191,\"d\":\"\"}").IsSuccess());
            Assert.False(XActionResult.TryParse("{bad", out _));
        }
    }
}
