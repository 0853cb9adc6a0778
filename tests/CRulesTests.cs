/*
 * xUnit tests for the Trovis3730 rule functions. Each test builds parameter items from string
 * values with the statically imported CHost helpers and calls one static rule method. It then
 * asserts the returned string, or the values and flags left in the items. Items are addressed by
 * index, so each value's position in the helper call decides which parameter it feeds.
 */
using System;
using IXRIRIO.CoreObjects;
using IXRIRIO.Trovis3730_TV4;
using Xunit;
using static IXRIRIO.Tests.CHost;

namespace IXRIRIO.Tests
{
    public class CRangeTests
    {
        /// <summary>
        /// Each row gives the name of a public static CRange method, the string it must return, and
        /// its input values in order.
        /// </summary>
        [Theory]
        [InlineData("MAX_BLOCKIERSTELLUNG", "100", new[] { "200", "50" })]
        [InlineData("MAX_WSTART", "75", new[] { "110" })]
        [InlineData("MIN_WENDE", "25", new[] { "-30" })]
        [InlineData("MAX_XRangeAnfang", "80", new[] { "120" })]
        [InlineData("MIN_XRangeEnde", "100", new[] { "90" })]
        [InlineData("MAX_XRangeStartPercent", "22.6", new[] { "30", "37", "1", "0", "0" })]
        [InlineData("MIN_XRangeEndPercent", "60", new[] { "50", "37", "0", "0", "0", "60" })]
        [InlineData("MAX_XRangeEnd", "40", new[] { "1", "30", "40", "1", "10" })]
        [InlineData("WRangeStart", "0.0..80", new[] { "0", "100" })]
        [InlineData("WRangeEnd", "14..20.0", new[] { "1", "10" })]
        public void RangeLimit(string a_strMethod, string a_strExpected, string[] a_values)
        {
            // A misspelt method name makes GetMethod return null, so Invoke fails with a
            // NullReferenceException and the row fails rather than being skipped.
            var method = typeof(CRange).GetMethod(a_strMethod);

            // The target is null because the methods are static, and the result is compared by
            // value, so the method must return exactly the expected string.
            Assert.Equal(a_strExpected, method.Invoke(null, new object[] { items(a_values), info() }));
        }

        [Fact]
        public void WRangeStartOfAnUnknownTypeThrows()
        {
            // A leading "2" is expected to be rejected with an ArgumentException instead of
            // yielding a range.
            Assert.Throws<ArgumentException>(() => CRange.WRangeStart(items("2", "100"), info()));
        }
    }

    public class CPostEditSmallFunctionsTests
    {
        [Fact]
        public void CorrectBinaryResetsSeven()
        {
            // With "1" at index 0, the "7" at index 1 must be reset to "0".
            var data = items("1", "7");
            CPostEditSmallFunctions.correctBinary(data, info(), none());
            Assert.Equal("0", data[1].Value);
        }

        [Fact]
        public void FavouredNominalRangeDefaultsTo100ForSize0()
        {
            // A size of "0" at index 0 must set index 1 to "100", whatever it held ("5").
            var data = items("0", "5", "0", "1", "50");
            CPostEditSmallFunctions.setFavouredNominalRangeDefaultValue(data, info(), none());
            Assert.Equal("100", data[1].Value);
        }

        [Fact]
        public void NominalRangeLimitOfSize1IsTheFavouredValue()
        {
            // For size "1", index 1 must become "0" and index 2 must take the "30" held at index
            // 4.
            var data = items("1", "9", "9", "50", "30", "1");
            CPostEditSmallFunctions.setNominalRangeLimitDefaultValue(data, info(), none());
            Assert.Equal(new[] { "0", "30" }, new[] { data[1].Value, data[2].Value });
        }

        [Fact]
        public void CharacteristicHeightOfDiscType255IsTheNominalRange()
        {
            // Disc type "255" at index 4 makes index 0 copy the "40" at index 1.
            var data = items("", "40", "30", "1", "255");
            CPostEditSmallFunctions.setCharacteristicHeight(data, info(), none());
            Assert.Equal("40", data[0].Value);
        }
    }

    public class CGlobalTests
    {
        /// <summary>
        /// Both bits at once are expected on parameters that become editable and required.
        /// </summary>
        private const TParameterFlags MODIFYABLE_MANDATORY = TParameterFlags.PF_IS_MODIFYABLE | TParameterFlags.PF_IS_MANDATORY;

        [Fact]
        public void UploadWithSafetyAirToOpenEnablesTheActingTimesAndTheDeviationLimit()
        {
            var data = items("3", "0", "1", "1", "40000", "0");
            // Index 2 starts hidden, so the assertion proves the upload turns it visible and
            // modifiable.
            data[2].parameterFlags = TParameterFlags.PF_IS_HIDDEN;

            Assert.True(CGlobal.UpdateAfterUpload(data, info(), none()));

            Assert.Equal(TParameterFlags.PF_IS_MODIFYABLE, data[2].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MODIFYABLE, data[3].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MANDATORY, data[4].parameterFlags);
            Assert.Equal("1", data[5].Value);
        }

        [Fact]
        public void UploadWithoutSafetyAirToOpenHidesTheActingTimesAndResetsTheDeviationLimit()
        {
            // Index 0 holds "1" instead of "3", and the flags set beforehand show which ones the
            // upload clears or hides.
            var data = items("1", "0", "1", "1", "100", "1");
            data[2].parameterFlags = TParameterFlags.PF_IS_MODIFYABLE;
            data[4].parameterFlags = TParameterFlags.PF_IS_MANDATORY;

            CGlobal.UpdateAfterUpload(data, info(), none());

            Assert.Equal(TParameterFlags.PF_IS_HIDDEN, data[2].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_HIDDEN, data[3].parameterFlags);
            Assert.Equal(new[] { "0", "0" }, new[] { data[4].Value, data[5].Value });
            Assert.Equal((TParameterFlags)0, data[4].parameterFlags);
        }

        [Fact]
        public void ValidationWithSafetyAirOffClampsAndEnablesTheSecondaryPressure()
        {
            // The "5" at index 1 is expected to come back as "3", and index 5 loses its mandatory
            // flag.
            var data = items("1", "5", "0", "3", "255", "0", "1", "0", "0", "0", "1", "8", "0");
            data[5].parameterFlags = TParameterFlags.PF_IS_MANDATORY;

            Assert.True(CGlobal.globalValidate(data, info(), none()));

            Assert.Equal("3", data[1].Value);
            Assert.Equal(MODIFYABLE_MANDATORY, data[1].parameterFlags);
            Assert.Equal((TParameterFlags)0, data[5].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_HIDDEN, data[7].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MANDATORY, data[12].parameterFlags);
        }

        [Fact]
        public void ValidationWithSafetyAirOnMakesItMandatoryAndOffWithConfig3ShowsTheActingTimes()
        {
            // The two inputs differ only at index 4 ("1" against "0") and index 6 ("1" against
            // "3"), isolating each rule.
            var airOn = items("1", "2", "0", "3", "1", "0", "1", "0", "0", "0", "0", "8", "0");
            airOn[1].parameterFlags = MODIFYABLE_MANDATORY;
            var config3 = items("1", "2", "0", "3", "0", "0", "3", "0", "0", "0", "0", "8", "0");
            config3[7].parameterFlags = TParameterFlags.PF_IS_HIDDEN;

            CGlobal.globalValidate(airOn, info(), none());
            CGlobal.globalValidate(config3, info(), none());

            Assert.Equal((TParameterFlags)0, airOn[1].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MANDATORY, airOn[5].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MODIFYABLE, config3[7].parameterFlags);
            Assert.Equal(TParameterFlags.PF_IS_MODIFYABLE, config3[8].parameterFlags);
        }
    }

    public class CWriteTests
    {
        [Fact]
        public void WriteIsBlockedForA5AtPosition6AndFlag1()
        {
            // The sixth character of the first value decides the result: '5' with flag "1" blocks
            // the write, '4' lets it through.
            Assert.False(CWrite.PreWriteCompare(items("12345" + "5x", "1"), info(), none()));
            Assert.True(CWrite.PreWriteCompare(items("12345" + "4x", "1"), info(), none()));
        }
    }
}
