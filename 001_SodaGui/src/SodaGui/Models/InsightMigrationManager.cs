using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Utility;

namespace SodaGui.Models
{
    /// <summary>
    /// Insightの移行処理マネージャークラス
    /// 
    /// 【処理概要】
    /// - insight.jsonをSummary, Univariate, Multivariate単位に分割してjsonファイルに保存する
    /// - insight.xmlにMigrationタグを追加し、「Ver_4.1.0.0」タグに移行結果を格納する
    /// - 複数のinsight.xmlに対して並列に実行する
    /// </summary>
    public class InsightMigrationManager
    {
        /// <summary>
        /// insight.xml、バージョンを保存しているノード名
        /// </summary>
        const string XmlVersionNodeName = "AppVersion";

        /// <summary>
        /// insight.xml、処理を行ったかを保存しているノード名
        /// </summary>
        const string XmlMigrationNodeName = "Migration";

        /// <summary>
        /// insight.xml、バージョンを文字列化する際のフォーマット
        /// </summary>
        const string VersionNodeFormat = "Ver_{0}";

        /// <summary>
        /// 分割を行うバージョン
        /// </summary>
        const string InsightSplitVersion = "4.1.0.0";

        /// <summary>
        /// Filename分析ファイルに存在している、Summaryセクション定義内容
        /// </summary>
        const string SummaryRootNodeName = "summary_insights";

        /// <summary>
        /// Filename分析ファイルに存在している、Univariateセクション定義内容
        /// </summary>
        const string UnivariateRootNodeName = "univariate_insights";

        /// <summary>
        /// Filename分析ファイルに存在している、Singleセクション定義内容
        /// </summary>
        const string SingleColumnsNodeName = "single_columns";

        /// <summary>
        /// Filename分析ファイルに存在している、Multivariateセクション定義内容
        /// </summary>
        const string MultivariateRootNodeName = "multivariate_insights";

        /// <summary>
        /// Filename分析ファイルに存在している、ペアプロット定義内容
        /// </summary>
        const string PairPlotNodeName = "pair_plot";

        /// <summary>
        /// Filename分析ファイルに存在している、MIスコアヒートマップ定義内容
        /// </summary>
        const string MiHeatmapNodeName = "mi_score_heatmap";

        /// <summary>
        /// Filename分析ファイルに存在している、相関係数定義内容
        /// </summary>
        const string CorScoreNodeName = "corr_coef";

        /// <summary>
        /// 分割ファイルのページ番号保存定義内容
        /// </summary>
        const string CTNodeName = "ct";

        /// <summary>
        /// 移行処理を実施
        /// </summary>
        public void Execute()
        {
            // 複数ファイルで移行処理が発生するので、並列に処理を行う
            Directory.GetFiles(FileUtility.GetDataInsightDirectoryPath(), "insight.xml", SearchOption.AllDirectories).AsParallel().ForAll(Migrate);
        }

        /// <summary>
        /// 指定したinsight.xmlに対して移行処理を実行
        /// </summary>
        public void Execute(string xmlPath)
        {
            // Runs the same check-and-split on one folder synchronously; errors are logged inside
            // Migrate, not thrown to the caller.
            Migrate(xmlPath);
        }

        /// <summary>
        /// insight.jsonを分割して保存する処理
        /// </summary>
        private void Migrate(string configPath)
        {
            // Every failure in this method is logged and swallowed, so one bad folder does not
            // stop the parallel loop; Migrate keeps no instance state, so concurrent calls share
            // only the constants.
            try
            {
                // バージョンを取得
                var version = Version.Parse(InsightSplitVersion);
                // 移行対象かを確認
                if (IsMigrateTarget(configPath, version))
                {
                    // insight.jsonを読み込む
                    var dir = Path.GetDirectoryName(configPath);
                    var jsonPath = Path.Combine(dir, "insight.json");
                    // A folder with insight.xml but no insight.json is returned from before the
                    // flag is written, so it is checked again on the next run.
                    if (!File.Exists(jsonPath))
                    {
                        return;
                    }

                    var jsonString = string.Empty;
                    using (var streamReader = new StreamReader(jsonPath))
                    {
                        jsonString = streamReader.ReadToEnd();
                    }
                    // Parsed as a loose JToken so each section can be pulled out by path without
                    // binding to InsightModel.
                    var model = JsonConvert.DeserializeObject<JToken>(jsonString);

                    // Summaryを書き出し
                    try
                    {
                        // Each section has its own try, so a failure in one still lets the others
                        // be written.
                        var summaryInsights = model.SelectToken(SummaryRootNodeName);
                        var summaryObject = new JObject();
                        summaryObject.Add(SummaryRootNodeName, summaryInsights);
                        var summarySavePath = Path.Combine(dir, "{0}_summary.json");
                        // The summary is a single page, written as 0_summary.json.
                        Save(summaryObject, string.Format(summarySavePath, 0));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("[Error] SummaryInsight Migrate Error=" + ex.Message);
                    }

                    // Univariateを書き出し
                    try
                    {
                        var univariateSavePath = Path.Combine(dir, "{0}_univariate.json");
                        // Columns are paged ten at a time; each page wraps its slice as
                        // univariate_insights.single_columns, and the index ForEachX passes
                        // becomes both ct and the file number. A missing single_columns path makes
                        // SelectToken return null, so Children throws and the catch below logs it.
                        model.SelectToken("univariate_insights.single_columns").Children().Chunk(10).ForEachX((elem, index) =>
                        {
                            var singleColumnsArray = new JArray(elem);
                            var singleColumnsObject = new JObject();
                            singleColumnsObject.Add(SingleColumnsNodeName, singleColumnsArray);
                            var univariateObject = new JObject();
                            univariateObject.Add(UnivariateRootNodeName, singleColumnsObject);
                            univariateObject.Add(CTNodeName, index);
                            Save(univariateObject, string.Format(univariateSavePath, index));
                        });
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("[Error] ColumnInsight Migrate Error=" + ex.Message);
                    }

                    // Multivariateを書き出
                    try
                    {
                        // pageNum numbers the multivariate pages in write order: the MI heatmap
                        // first if present, then the correlation heatmap, then the pair-plot
                        // pages.
                        var pageNum = 0;
                        var multivariateSavePath = Path.Combine(dir, "{0}_multivariate.json");
                        var miHeatMap = model.SelectToken("multivariate_insights.mi_score_heatmap");
                        if (miHeatMap != null)
                        {
                            var miHeatMapObject = new JObject();
                            miHeatMapObject.Add(MiHeatmapNodeName, miHeatMap);
                            var multivariateObject = new JObject();
                            multivariateObject.Add(MultivariateRootNodeName, miHeatMapObject);
                            multivariateObject.Add(CTNodeName, pageNum);
                            // pageNum++ takes effect after the file name is built, so the next
                            // page gets the following number.
                            Save(multivariateObject, string.Format(multivariateSavePath, pageNum++));
                        }

                        var corrCoefHeatMap = model.SelectToken("multivariate_insights.corr_coef");
                        if (corrCoefHeatMap != null)
                        {
                            var corrCoefObject = new JObject();
                            corrCoefObject.Add(CorScoreNodeName, corrCoefHeatMap);
                            var multivariateObject = new JObject();
                            multivariateObject.Add(MultivariateRootNodeName, corrCoefObject);
                            multivariateObject.Add(CTNodeName, pageNum);
                            Save(multivariateObject, string.Format(multivariateSavePath, pageNum++));
                        }

                        // Pair-plot pages are offset by the pages already written; with both
                        // heatmaps present pageNum is 2, so pair-plot index k is saved as page k +
                        // 2.
                        model.SelectToken("multivariate_insights.pair_plot").Children().Chunk(10).ForEachX((elem, index) =>
                        {
                            var pairPlotArray = new JArray(elem);
                            var pairPlotObject = new JObject();
                            pairPlotObject.Add(PairPlotNodeName, pairPlotArray);
                            var multivariateObject = new JObject();
                            multivariateObject.Add(MultivariateRootNodeName, pairPlotObject);
                            multivariateObject.Add(CTNodeName, index + pageNum);
                            Save(multivariateObject, string.Format(multivariateSavePath, index + pageNum));
                        });
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("[Error] PairInsight Migrate Error=" + ex.Message);
                    }

                    // Runs even when some sections failed, because their errors were caught above;
                    // only an exception before this point, or inside this call, leaves the folder
                    // unflagged.
                    UpdateInsightConfig(configPath, version); // json変換後に結果フラグを立てる
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[Error] Migrate Error=" + ex.Message);
            }
        }

        /// <summary>
        /// 移行処理が必要かを判定する
        /// </summary>
        private bool IsMigrateTarget(string configPath, Version version)
        {
            try
            {
                // Opened read-only with read sharing; any error, including a missing or unparsable
                // AppVersion, is logged and treated as not a target.
                using (var configStram = new FileStream(configPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var settings = new XmlReaderSettings();
                    // Any DTD makes Load throw, and no external resources are resolved.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    var configReader = XmlReader.Create(configStram, settings);
                    var document = new XmlDocument();
                    document.Load(configReader);
                    var element = document.DocumentElement;
                    var isVersionTarget =
                        Version.Parse(
                            element.ChildNodes.OfType<XmlNode>()
                                .FirstOrDefault(node => XmlVersionNodeName.Equals(node.Name))?.InnerText ??
                            string.Empty) < version;

                    var migrationNode =
                        element.ChildNodes.OfType<XmlNode>()
                            .FirstOrDefault(node => XmlMigrationNodeName.Equals(node.Name));

                    var isMigratedMultivariate = false;
                    if (migrationNode == null)
                    { // 空の場合通常処理
                        isMigratedMultivariate = false;
                    }

                    // 結果保存タグが存在した場合、戻り値が変換した可能性があるので、オブジェクトに格納して確認する
                    if (true.ToString().Equals(migrationNode?.InnerText))
                    {
                        isMigratedMultivariate = true;
                    }

                    // Migrate only when the version is older and the completion flag is absent.
                    return isVersionTarget && !isMigratedMultivariate;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[Error] IsMigrateTarget Error=" + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// File.Create replaces any existing page file, so a rerun overwrites earlier output; the
        /// JSON is written unindented on one line, as UTF-8 with a byte-order mark.
        /// </summary>
        private void Save(JToken token, string filePath)
        {
            using (var fileStream = File.Create(filePath))
            using (var streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
            {
                streamWriter.WriteLine(JsonConvert.SerializeObject(token));
                streamWriter.Flush();
                streamWriter.Close();
            }
        }

        /// <summary>
        /// insight.xmlのMigrationタグに、バージョンごとの移行結果を書き出す
        /// </summary>
        private void UpdateInsightConfig(string configPath, Version version, bool result = true)
        {
            // Opened for read and write on a single stream: the document is loaded, changed in
            // memory and written back over the same file.
            using (var configStram = new FileStream(configPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                // MigrationタグにPropertyを追加する
                var settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                var document = new XmlDocument();
                document.Load(XmlReader.Create(configStram, settings));
                var element = document.DocumentElement;

                // Migrationタグがあるか確認、無い場合はタグを作成する
                var migrationTag = element.OfType<XmlElement>().FirstOrDefault(node => XmlMigrationNodeName.Equals(node.Name));
                // An existing Migration element is reused; otherwise a new one is created here and
                // attached below.
                if (migrationTag == null)
                {
                    migrationTag = document.CreateElement(XmlMigrationNodeName);
                }

                // Migrationタグにバージョンを作成し、true or falseを格納
                var migrationResult = document.CreateElement(string.Format(VersionNodeFormat, version));
                migrationResult.InnerText = result.ToString();
                migrationTag.AppendChild(migrationResult);
                // AppendChild on a node already in the document moves it to the end, so an
                // existing Migration element is not duplicated.
                element.AppendChild(migrationTag);

                // 変更をファイルに書き出す
                configStram.SetLength(0);
                // The stream was truncated just before, which also resets its position to zero, so
                // the saved document replaces the old contents instead of following them.
                document.Save(configStram);
            }
        }
    }
}
