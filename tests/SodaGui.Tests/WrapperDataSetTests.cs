using System;
using System.IO;
using System.Linq;
using System.Text;
using SodaCoreWrapper;
using Xunit;

namespace SodaGui.Tests
{
    public class WrapperDataSetTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-tests-" + Guid.NewGuid().ToString("N"));
        private readonly SodaClassFactoryWrapper factory = new SodaClassFactoryWrapper();
        private readonly DataAnalyzerProjectWrapper project;

        public WrapperDataSetTests()
        {
            Directory.CreateDirectory(dir);
            project = (DataAnalyzerProjectWrapper)factory.CreateObject(typeof(DataAnalyzerProjectWrapper));
        }

        public void Dispose()
        {
            project.Dispose();
            factory.Dispose();
            Directory.Delete(dir, true);
        }

        private PathStringWrapper Write(string name, string text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return PathStringWrapper.FromString(path);
        }

        [Fact]
        public void GetColumnListFromDataFile_ReadsNamesTypesAndStatistics()
        {
            var path = Write("train.csv",
                "id,age,price,city,date,buy\n" +
                "1,30,1.5,Tokyo,2024/01/01,yes\n" +
                "2,40,2.5,Osaka,2024/01/02,no\n" +
                "3,,3.5,Tokyo,2024/01/03,yes\n" +
                "4,50,4.5,\"Kyoto, Japan\",2024/01/04,yes\n");

            var list = project.GetColumnListFromDataFile(path);

            Assert.Equal(new[] { "id", "age", "price", "city", "date", "buy" },
                list.ToList().Select(c => c.GetColumnName().GetStr()).ToArray());
            Assert.Equal(new[]
            {
                ColumnWrapper.ColumnTypeID.INTEGER, ColumnWrapper.ColumnTypeID.INTEGER, ColumnWrapper.ColumnTypeID.REAL,
                ColumnWrapper.ColumnTypeID.STRING, ColumnWrapper.ColumnTypeID.DATETIME, ColumnWrapper.ColumnTypeID.STRING,
            }, list.ToList().Select(c => c.GetColumnType()).ToArray());

            var age = list.GetAt(1).GetStatistics();
            Assert.Equal(4, age.GetTotalNum());
            Assert.Equal(1, age.GetMissingNum());
            Assert.Equal(3, age.GetUniqueNum());
            Assert.Equal(30, age.GetMinValue());
            Assert.Equal(50, age.GetMaxValue());
            Assert.Equal(40, age.GetMean());
            Assert.Equal(40, age.GetMedian());

            var city = list.GetAt(3).GetStatistics().GetValCntMap();
            Assert.Equal(new[] { "Tokyo", "Kyoto, Japan", "Osaka" }, city.GetKeyList().ToStringList().ToArray());
            Assert.Equal(2, city.GetValue(CoreStringWrapper.FromString("Tokyo")));

            var date = list.GetAt(4).GetStatistics();
            Assert.Equal(TimeUnitType.DAY, date.GetAppropriateTimeUnit());
            Assert.Equal(new DateTimeOffset(2024, 1, 4, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(), date.GetMaxDateByUnixTime());

            Assert.True(list.GetAt(0).QueryAttrValue(ColumAttributeFlags.IntegerUnique));
            Assert.Equal((int)LeanabilityFlags.kClassify, list.GetAt(5).GetLearnabilityTypes());
        }

        [Fact]
        public void DiscriminateColumns_SetsAsideIdAndConstantColumns()
        {
            var path = Write("d.tsv", "id\tconst\tx\n1\ta\t5\n2\ta\t6\n3\ta\t5\n");
            var list = project.GetColumnListFromDataFile(path);

            project.DiscriminateColumns(list, null, out var target, out var selected, out var excluded);

            Assert.Null(target);
            Assert.Equal(new[] { "x" }, selected.ToList().Select(c => c.GetColumnName().GetStr()).ToArray());
            Assert.Equal(new[] { "id", "const" }, excluded.ToList().Select(c => c.GetColumnName().GetStr()).ToArray());
        }

        [Fact]
        public void CalculateStatistics_FindsTargetValueAndCorrelation()
        {
            var path = Write("s.csv", "x,noise,y\n1,5,no\n2,3,no\n3,4,yes\n4,3,yes\n5,5,yes\n");
            var columns = project.GetColumnListFromDataFile(path);
            using (var ctx = project.CreateCalcStatContext())
            {
                ctx.SetModelType((int)LearnModelType.kType_Classify);
                ctx.SetCalcConfig(columns, project.CreateLearningConfig((int)CVFoldConstants.NoCV, columns));
                ctx.SetDataSetPath(path);
                ctx.SetTargetColumnInfo(CoreStringWrapper.FromString("y"), null);
                var task = ctx.CalculateStatisticsAsync(null);
                Assert.Equal(IAsyncTaskProxy.WaitResult.WaitComplete, task.WaitFor(10000));
                var stat = task.GetStatistics();

                Assert.Equal("y", stat.GetTargetColumn().GetColumnName().GetStr());
                Assert.Equal("yes", stat.GetTargetValue().GetStr());
                var x = stat.GetColumnList().GetByName(CoreStringWrapper.FromString("x")).GetStatistics();
                Assert.InRange(x.GetCoRCoef(), 0.8, 1.0);
                Assert.Equal(1, stat.GetDataSetConcatInfo().GetTableCount());
            }
        }

        [Fact]
        public void GetColumnListFromDataFile_MissingFileIsFileNotExist()
        {
            var ex = Assert.Throws<SodaCoreException>(() =>
                project.GetColumnListFromDataFile(PathStringWrapper.FromString(Path.Combine(dir, "none.csv"))));
            Assert.Equal(ErrorDef.SODA_RET_FILE_NOT_EXIST, ex.ErrorCode);
        }

        [Fact]
        public void GetColumnListFromDataFile_EmptyFileIsNoValidData()
        {
            var ex = Assert.Throws<SodaCoreException>(() => project.GetColumnListFromDataFile(Write("empty.csv", "")));
            Assert.Equal(ErrorDef.SODA_RET_ERROR_NO_VALID_DATA, ex.ErrorCode);
        }

        [Fact]
        public void GetColumnListFromDataFile_DuplicateHeaderNamesTheColumn()
        {
            var ex = Assert.Throws<SodaCoreException>(() => project.GetColumnListFromDataFile(Write("dup.csv", "a,b,a\n1,2,3\n")));
            Assert.Equal(ErrorDef.SODA_RET_ERROR_CSV_DUPLICATE_COLUMN_NAME, ex.ErrorCode);
            Assert.Equal("a", ex.GetErrorInfo().GetInfoDic()[ErrorInfoKeys.COL_NAME].GetString());
        }
    }
}
