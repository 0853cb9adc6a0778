using System.Linq;
using IXRIRIO.Trovis3730_TV4;
using Xunit;
using static IXRIRIO.Tests.CHost;

namespace IXRIRIO.Tests
{
    public class CKPIIndexTests
    {
        // weights: only the last travel step, P1 1000, P2 6000, Kvs 100, NR 80, density 1.293, specs complete
        private static string[] airInput(string a_strP1, string a_strNR = "80")
        {
            return Enumerable.Repeat("0", 12).Concat(new[] { "1", a_strP1, "6000", "100", a_strNR, "1.293", "1", "7", "7" }).ToArray();
        }

        [Fact]
        public void AirConsumptionIsCalculated()
        {
            var data = items(airInput("1000"));

            Assert.True(CKPIIndex.calculateAirConsumption(data, info(), none()));

            Assert.Equal(0.6435932008394072, data[19].doubleValue, 12);
            Assert.Equal(0.003985150552704303, data[20].doubleValue, 12);
        }

        [Theory]
        [InlineData("0", "80")]
        [InlineData("1000", "2800.001")]
        public void AirConsumptionWithAMissingOrOutOfRangeInputGivesTheErrorText(string a_strP1, string a_strNR)
        {
            var data = items(airInput(a_strP1, a_strNR));

            CKPIIndex.calculateAirConsumption(data, info(), none());

            Assert.Equal("Fehler, siehe Tooltip", data[19].Value);
            Assert.Equal("Fehler, siehe Tooltip", data[20].Value);
        }

        [Fact]
        public void ServiceUserLevelKeepsTheFieldsAsTheyWere()
        {
            var data = items(airInput("1000"));

            CKPIIndex.calculateAirConsumption(data, info(2), none());

            Assert.Equal("7", data[19].Value);
            Assert.Equal("7", data[20].Value);
        }

        [Fact]
        public void ElectricEnergyConsumptionScalesWithThePositioningSpeed()
        {
            var data = items("3600", "", "1");

            CKPIIndex.calculateElectricEnergyConsumption(data, info(), none());

            Assert.Equal(99.6e-6, data[1].doubleValue, 15);
        }

        [Fact]
        public void EnergySavingPotentialUsesTheLastPointOfTheCharacteristic()
        {
            // last non-zero point 16: x end 0.775, square law, linear ratio: (1 - 0.775^2) * 100
            var data = items(new[] { "1", "0", "10", "5", "6", "0", "0", "", "1" }
                .Concat(Enumerable.Repeat("1", 17)).Concat(Enumerable.Repeat("0", 5)).ToArray());

            CKPIIndex.calculateEnergySavingPotential(data, info(), none());

            Assert.Equal(39.9375, data[7].doubleValue, 9);
        }

        [Fact]
        public void ThrottleCapacityOfALinearCharacteristic()
        {
            // 0.001 * 3600/3600 * 2 bar in Pa
            var data = items("0", "3600", "2", "1", "0", "1", "1", "1", "1.4", "0", "", "1");

            CKPIIndex.calculateThrottleCapacity(data, info(), none());

            Assert.Equal(200, data[10].doubleValue, 9);
        }
    }
}
