using IXRIRIO.Host;
using IXRIRIO.Trovis3730_TV4;
using Xunit;
using static IXRIRIO.Tests.CHost;

namespace IXRIRIO.Tests
{
    public class CDiagInfoTests
    {
        [Fact]
        public void DPFactorOnTheDigitalPathSumsThePointsAndFlagsFriction()
        {
            // kind of PS2 1: 15, hysteresis 50: 20, set point deviation after 10 days: 20, friction 40 % off: 12
            var data = items("400", "1", "1", "50", "1", "70", "", "", "0", "10", "1000000", "0");

            Assert.True(CDiagInfo.calculateDPFactor(data, info(), none()));

            Assert.Equal("1", data[6].Value);
            Assert.Equal(67, data[7].doubleValue, 9);
        }

        [Fact]
        public void DPFactorIsFixedBelowVersion400AndWithoutDigitalPS2()
        {
            var oldVersion = items("399", "1", "1", "50", "1", "70", "", "", "0", "10", "1000000", "0");
            var analogPS2 = items("400", "0", "1", "50", "1", "70", "", "", "0", "10", "1000000", "0");

            CDiagInfo.calculateDPFactor(oldVersion, info(), none());
            CDiagInfo.calculateDPFactor(analogPS2, info(), none());

            Assert.Equal("0.2", oldVersion[7].Value);
            Assert.Equal("0.3", analogPS2[7].Value);
        }

        [Fact]
        public void ANFactorIsCappedAt100()
        {
            // hysteresis 20: 10, stuck: 50, air pressure error 2: 50
            var data = items("400", "1", "20", "1", "2", "0");

            Assert.True(CDiagInfo.calculateANFactor(data, info(), none()));

            Assert.Equal("100", data[5].Value);
        }

        [Fact]
        public void SizingInfoMarksStartAndEndAgainstTheNominalSizes()
        {
            var data = items("0", "0", "50", "100", "", "", "", "1", "0.2", "0.205", "0");
            ((CTreeItem)data[8]).defaultValue = "0,1";
            ((CTreeItem)data[9]).defaultValue = "0.2";

            Assert.True(CDiagInfo.SizingInfo(data, info(), none()));

            Assert.Equal(new[] { "1", "0", "2" }, new[] { data[4].Value, data[5].Value, data[6].Value });
        }

        [Fact]
        public void SizingInfoWithoutInitialisationMarksOnlyTheEnd()
        {
            var data = items("0", "0", "50", "100", "7", "7", "7", "0", "0.2", "0.205", "0");
            ((CTreeItem)data[8]).defaultValue = "0";
            ((CTreeItem)data[9]).defaultValue = "0";

            CDiagInfo.SizingInfo(data, info(), none());

            Assert.Equal(new[] { "0", "0", "-1" }, new[] { data[4].Value, data[5].Value, data[6].Value });
        }
    }
}
