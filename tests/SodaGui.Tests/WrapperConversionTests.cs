using SodaCoreWrapper;
using Xunit;

namespace SodaGui.Tests
{
    public class WrapperConversionTests
    {
        [Theory]
        [InlineData(-1, TimeUnitType.UNSPECIFIED)]
        [InlineData(1, TimeUnitType.YEAR)]
        [InlineData(3, TimeUnitType.DAY)]
        [InlineData(6, TimeUnitType.SECOND)]
        [InlineData(20, TimeUnitType.WEEK)]
        [InlineData(12, TimeUnitType.UNSPECIFIED)]
        public void ToTimeUnitType_MapsEngineIds(int engineId, TimeUnitType expected)
        {
            Assert.Equal(expected, Module1.ToTimeUnitType(engineId));
        }

        [Fact]
        public void ToFileOutputFormatID_TsvOnlyForTsv()
        {
            Assert.Equal(sodacore.FileOutputFormatIDs.TSV, Module1.ToFileOutputFormatID(OutputFileFormat.TSV));
            Assert.Equal(sodacore.FileOutputFormatIDs.CSV, Module1.ToFileOutputFormatID(OutputFileFormat.CSV));
            Assert.Equal(sodacore.FileOutputFormatIDs.CSV, Module1.ToFileOutputFormatID(OutputFileFormat.Default));
        }
    }
}
