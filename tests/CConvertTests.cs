using System;
using IXRIRIO.Trovis3730_TV4;
using Xunit;
using static IXRIRIO.Tests.CHost;

namespace IXRIRIO.Tests
{
    public class CConvertTests
    {
        [Fact]
        public void IconMappingHitGivesTheMappedTextAndIcon()
        {
            var result = CConvert.ConvertValueExIconDiagToProcessed(items("1", "%d", "5", "0", "2", "0", "Off", "0", "1", "On", "3"), info());

            Assert.Equal("On", result.text);
            Assert.Equal(3, result.iconIndex);
        }

        [Fact]
        public void IconMappingMissGivesTheFormattedValueWithoutIcon()
        {
            var result = CConvert.ConvertValueExIconDiagToProcessed(items("2", "%5.1f", "6", "0", "1", "1", "On", "3"), info());

            Assert.Equal(" 12.0", result.text);
            Assert.Equal(-1, result.iconIndex);
        }

        [Fact]
        public void RawDirectionTakesTheMappingUnscaledAndZeroScaleGivesNull()
        {
            Assert.Equal("1", CConvert.ConvertValueExIconDiagToRaw(items("On", "%d", "2", "0", "2", "0", "Off", "0", "1", "On", "0"), info()));
            Assert.Equal("3.5", CConvert.ConvertValueExIconDiagToRaw(items("7", "%d", "2", "0", "2", "0", "Off", "0", "1", "On", "0"), info()));
            Assert.Null(CConvert.ConvertValueExIconDiagToRaw(items("4", "%d", "0", "0", "0"), info()));
        }

        [Fact]
        public void LimitsClampTheProcessedValueButNotTheInverse()
        {
            Assert.Equal("100.0", CConvert.ConvertValueWithLimitsToProcessed(items("50", "%5.1f", "2", "0", "100", "10"), info()));
            Assert.Equal("  0.0", CConvert.ConvertValueWithLimitsToProcessed(items("-50", "%5.1f", "2", "0", "100", "10"), info()));
            Assert.Equal("50", CConvert.ConvertValueWithLimitsToRaw(items("110", "%5.1f", "2", "0", "100", "10"), info()));
            Assert.Null(CConvert.ConvertValueWithLimitsToRaw(items("110", "%5.1f", "0", "0", "100", "10"), info()));
        }

        [Fact]
        public void DeviceFailureValueIsRoundedDown()
        {
            Assert.Equal("4.0", CConvert.ConvertValueHideDeviceFailureToProcessed(items("4.9", "%.1f"), info()));
        }

        [Fact]
        public void XRangeConvertsPercentToAbsoluteAndBack()
        {
            Assert.Equal(" 15.0", CConvert.ConvertXRangeToProcessed(items("50", "0", "30", "60"), info()));
            Assert.Equal(" 30.0", CConvert.ConvertXRangeToProcessed(items("50", "1", "30", "60"), info()));
            Assert.Equal(" 50.0", CConvert.ConvertXRangeToRaw(items("15", "0", "30", "60"), info()));
            Assert.Equal("100000000.0", CConvert.ConvertXRangeToRaw(items("15", "0", "0", "60"), info()));
        }

        [Fact]
        public void VersionDowngradeAcross150And144WritesTheConvertedValuesBack()
        {
            // 401531000 is firmware 153, 2041 the short code of 201400001, firmware 140
            var data = items("401531000", "2041", "4", "10", "400", "200", "3", "2000", "500", "0", "2", "4", "2");

            Assert.True(CConvert.ConvertVersion(data, info(), none()));

            Assert.Equal(new[] { "401531000", "2041", "0", "20", "300", "99", "3", "1000", "500", "0", "2", "1", "2" }, data.ConvertAll(item => item.Value));
        }

        [Fact]
        public void VersionDowngradeOfATriggerWithNoOldFormThrowsAndLeavesTheItems()
        {
            var data = items("401531000", "2041", "3", "10", "400", "200", "3", "2000", "500", "0", "1", "4");

            Assert.Throws<NotSupportedException>(() => CConvert.ConvertVersion(data, info(), none()));

            Assert.Equal(new[] { "401531000", "2041", "3", "10", "400", "200", "3", "2000", "500", "0", "1", "4" }, data.ConvertAll(item => item.Value));
        }
    }
}
