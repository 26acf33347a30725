// Stand-in for the native SodaCore engine: the training data-set statistics a learned model keeps in its file
// (columns with their types and statistics, target, data-set concat info), so that a loaded model gives them back.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sodacore.Engine
{
    [DataContract]
    public class ColumnRecord
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public int Type { get; set; }
        [DataMember] public int InferredType { get; set; }
        [DataMember] public int Candidates { get; set; }
        [DataMember] public uint Usage { get; set; }
        [DataMember] public uint Attributes { get; set; }
        [DataMember] public int Learnability { get; set; }
        [DataMember] public long TotalNum { get; set; }
        [DataMember] public long MissingNum { get; set; }
        [DataMember] public long UniqueNum { get; set; }
        [DataMember] public double MinValue { get; set; }
        [DataMember] public double MaxValue { get; set; }
        [DataMember] public double Mean { get; set; }
        [DataMember] public double Median { get; set; }
        [DataMember] public List<string> Keys { get; set; } = new List<string>();
        [DataMember] public List<long> Counts { get; set; } = new List<long>();
        [DataMember] public double MinDate { get; set; }
        [DataMember] public double MaxDate { get; set; }
        [DataMember] public int TimeUnitId { get; set; }
        [DataMember] public long TimeUnitInterval { get; set; }
        [DataMember] public string DateFormatPattern { get; set; }
        [DataMember] public double TextAverageLength { get; set; }
        [DataMember] public long TextLengthUniqueNum { get; set; }
        [DataMember] public bool HasTextData { get; set; }
        [DataMember] public double CorrelationCoef { get; set; }
        [DataMember] public double CorrelationScore { get; set; }

        public static ColumnRecord Of(Column c)
        {
            var r = new ColumnRecord
            {
                Id = c.Id, Name = c.Name, Type = (int)c.Type, InferredType = (int)c.InferredType, Candidates = c.Candidates,
                Usage = c.Usage, Attributes = c.Attributes, Learnability = c.LearnabilityTypes,
            };
            var s = c.Stats;
            if (s != null)
            {
                r.TotalNum = s.TotalNum; r.MissingNum = s.MissingNum; r.UniqueNum = s.UniqueNum;
                r.MinValue = s.MinValue; r.MaxValue = s.MaxValue; r.Mean = s.Mean; r.Median = s.Median;
                r.Keys = s.ValueCounts.Select(kv => kv.Key).ToList();
                r.Counts = s.ValueCounts.Select(kv => kv.Value).ToList();
                r.MinDate = s.MinDate; r.MaxDate = s.MaxDate; r.TimeUnitId = s.TimeUnitId; r.TimeUnitInterval = s.TimeUnitInterval;
                r.DateFormatPattern = s.DateFormatPattern; r.TextAverageLength = s.TextAverageLength; r.TextLengthUniqueNum = s.TextLengthUniqueNum;
                r.HasTextData = s.HasTextData; r.CorrelationCoef = s.CorrelationCoef; r.CorrelationScore = s.CorrelationScore;
            }
            return r;
        }

        public Column ToColumn()
        {
            var s = new ColumnStats
            {
                TotalNum = TotalNum, MissingNum = MissingNum, UniqueNum = UniqueNum, MinValue = MinValue, MaxValue = MaxValue,
                Mean = Mean, Median = Median, MinDate = MinDate, MaxDate = MaxDate, TimeUnitId = TimeUnitId, TimeUnitInterval = TimeUnitInterval,
                DateFormatPattern = DateFormatPattern ?? string.Empty, TextAverageLength = TextAverageLength, TextLengthUniqueNum = TextLengthUniqueNum,
                HasTextData = HasTextData, CorrelationCoef = CorrelationCoef, CorrelationScore = CorrelationScore,
            };
            for (int i = 0; i < Keys.Count && i < Counts.Count; i++)
            {
                s.ValueCounts.Add(new KeyValuePair<string, long>(Keys[i], Counts[i]));
            }
            return new Column
            {
                Id = Id, Name = Name, Type = (ColumnType)Type, InferredType = (ColumnType)InferredType, Candidates = Candidates,
                Usage = Usage, Attributes = Attributes, LearnabilityTypes = Learnability, Stats = s,
            };
        }
    }

    [DataContract]
    public class RelationRecord
    {
        [DataMember] public int RightTableIndex { get; set; }
        [DataMember] public List<long> LeftKeys { get; set; } = new List<long>();
        [DataMember] public List<long> RightKeys { get; set; } = new List<long>();
        [DataMember] public int RelationType { get; set; }
    }

    [DataContract]
    public class JoinTableRecord
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public List<ColumnRecord> Columns { get; set; } = new List<ColumnRecord>();
    }

    /// <summary>元データの表 (ID と、縦に結合したデータセットの名前とパス)。データの行は持たない。</summary>
    [DataContract]
    public class SourceTableRecord
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public ulong Id { get; set; }
        [DataMember] public List<string> DataNames { get; set; } = new List<string>();
        [DataMember] public List<string> DataPaths { get; set; } = new List<string>();
    }

    /// <summary>学習データの統計の保存形。</summary>
    [DataContract]
    public class StatisticsRecord
    {
        [DataMember] public string DataPath { get; set; }
        [DataMember] public string DataName { get; set; }
        [DataMember] public List<string> Headers { get; set; } = new List<string>();
        [DataMember] public List<ColumnRecord> Columns { get; set; } = new List<ColumnRecord>();
        [DataMember] public List<ColumnRecord> AllColumns { get; set; } = new List<ColumnRecord>();
        [DataMember] public string TargetName { get; set; }
        [DataMember] public string TargetValue { get; set; }
        [DataMember] public int ModelType { get; set; }
        [DataMember] public int TemplateId { get; set; } = -1;
        [DataMember] public List<SourceTableRecord> SourceTables { get; set; } = new List<SourceTableRecord>();
        [DataMember] public List<JoinTableRecord> Tables { get; set; } = new List<JoinTableRecord>();
        [DataMember] public List<RelationRecord> Relations { get; set; } = new List<RelationRecord>();
        [DataMember] public List<string> SourceColumnNames { get; set; } = new List<string>();
        [DataMember] public List<int> SourceColumnTables { get; set; } = new List<int>();

        public static StatisticsRecord Of(DataSetStats s)
        {
            var r = new StatisticsRecord
            {
                DataPath = s.DataSet?.Path, DataName = s.DataSet?.Name,
                Headers = s.DataSet?.Table.ColumnNames.ToList() ?? new List<string>(),
                Columns = s.Columns.Select(ColumnRecord.Of).ToList(),
                AllColumns = s.AllColumns.Select(ColumnRecord.Of).ToList(),
                TargetName = s.Target?.Name, TargetValue = s.TargetValue, ModelType = s.ModelType,
            };
            var ci = s.ConcatInfo;
            if (ci != null)
            {
                r.TemplateId = ci.AppliedGenerationRuleTemplateId;
                r.SourceTables = ci.SourceTables.Select(t => new SourceTableRecord
                {
                    Name = t.Name, Id = t.Id, DataNames = t.DataSets.Select(d => d.Name).ToList(), DataPaths = t.DataSets.Select(d => d.Path).ToList(),
                }).ToList();
                r.Tables = ci.Tables.Select(t => new JoinTableRecord { Name = t.Name, Columns = t.Columns.Select(ColumnRecord.Of).ToList() }).ToList();
                r.Relations = ci.Relations.Select(x => new RelationRecord
                {
                    RightTableIndex = x.RightTableIndex, LeftKeys = x.LeftKeyColumnIndexes.ToList(), RightKeys = x.RightKeyColumnIndexes.ToList(), RelationType = x.RelationType,
                }).ToList();
                r.SourceColumnNames = ci.SourceColumns.Select(c => c.ColumnName).ToList();
                r.SourceColumnTables = ci.SourceColumns.Select(c => c.TableIndex).ToList();
            }
            return r;
        }

        /// <summary>統計を組み立て直す (データの行は持たない)。</summary>
        public DataSetStats ToStatistics(LearningConfig config)
        {
            var all = AllColumns.Select(c => c.ToColumn()).ToList();
            var table = new Table(Headers) { Path = DataPath, Name = DataName ?? string.Empty };
            var s = new DataSetStats { DataSet = new DataSet(table, all), TargetValue = TargetValue ?? string.Empty, ModelType = ModelType, Config = config };
            s.AllColumns.AddRange(all);
            s.Columns.AddRange(Columns.Select(c => c.ToColumn()));
            s.Target = s.Columns.FirstOrDefault(c => c.Name == TargetName);
            var ci = new ConcatInfo { AppliedGenerationRuleTemplateId = TemplateId };
            foreach (var t in SourceTables)
            {
                var st = new SourceTable(t.Name, t.Id);
                for (int i = 0; i < t.DataNames.Count; i++)
                {
                    st.DataSets.Add(new DataSet(new Table(new List<string>()) { Name = t.DataNames[i], Path = t.DataPaths[i] }, new List<Column>()));
                }
                ci.SourceTables.Add(st);
            }
            foreach (var t in Tables)
            {
                var jt = new JoinTable { Name = t.Name };
                jt.Columns.AddRange(t.Columns.Select(c => c.ToColumn()));
                ci.Tables.Add(jt);
            }
            foreach (var x in Relations)
            {
                var tr = new TableRelation { RightTableIndex = x.RightTableIndex, RelationType = x.RelationType };
                tr.LeftKeyColumnIndexes.AddRange(x.LeftKeys);
                tr.RightKeyColumnIndexes.AddRange(x.RightKeys);
                ci.Relations.Add(tr);
            }
            for (int i = 0; i < SourceColumnNames.Count && i < SourceColumnTables.Count; i++)
            {
                ci.SourceColumns.Add(new SourceColumn { ColumnName = SourceColumnNames[i], TableIndex = SourceColumnTables[i] });
            }
            s.ConcatInfo = ci;
            return s;
        }
    }
}
