using System;
using System.IO;
using System.Linq;
using IXRIRIO.Trovis3730_TV4;
using Xunit;
using static IXRIRIO.Tests.CHost;

namespace IXRIRIO.Tests
{
    public class CKvCharacteristicTests
    {
        /// <summary>
        /// Looks a valve up in the table shipped with the module with a new parameter object.
        /// </summary>
        private static CKvCharacteristicParameter lookUp(double a_fKvs, int a_nValveType)
        {
            CKvCharacteristicParameter parameter = new CKvCharacteristicParameter
            {
                fTravel = 15,
                fTypeDesignation = 3241,
                nNominalRangeUnit = 0,
                fNominalRangeValue = 25,
                fSeatBore = 24,
                nKvsUnit = 0,
                fKvsValue = a_fKvs,
                nDiscType = 1,
                nSoundDecrease = 0,
                nValveType = a_nValveType
            };
            CKvCharacteristicLoader loader = new CKvCharacteristicLoader();
            loader.loadKvCharacteristic(Path.GetDirectoryName(typeof(CKvCharacteristicLoader).Assembly.Location));
            loader.calculateCharacteristicData(parameter);
            return parameter;
        }

        [Fact]
        public void LookupFindsTheFittingRow()
        {
            CKvCharacteristicParameter parameter = lookUp(4, 0);

            Assert.Equal(102, parameter.nKvCharacteristicID);
            Assert.Equal(new[] { 0, 0.1, 0.15, 0.22, 0.33, 0.48, 0.7, 1, 1.45, 2.1, 3, 4 }, parameter.CharacteristicData);
        }

        [Fact]
        public void LookupWithAKvsOfNoRowLeavesTheKvsCode()
        {
            Assert.Equal(-8, lookUp(5, 0).nKvCharacteristicID);
        }

        [Fact]
        public void LookupOfAnotherValveTypeGivesMinus12()
        {
            Assert.Equal(-12, lookUp(4, 1).nKvCharacteristicID);
        }

        [Fact]
        public void DisplayHandsTheOther40ItemsToTheGraphViewOnlyForATypeInRange()
        {
            var inRange = items(Enumerable.Range(0, 40).Select(i => "p" + i).Concat(new[] { "302" }).ToArray());
            var outOfRange = items(Enumerable.Range(0, 40).Select(i => "p" + i).Concat(new[] { "303" }).ToArray());
            StringWriter graph = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(graph);
            try
            {
                Assert.True(CKvCharacteristic.showKVCharacteristic(inRange, info()));
                string[] drawn = graph.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(40, drawn.Length);
                Assert.EndsWith(" p39", drawn[39]);

                graph.GetStringBuilder().Clear();
                Assert.True(CKvCharacteristic.showKVCharacteristic(outOfRange, info()));
                Assert.Equal("", graph.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
