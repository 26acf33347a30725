/*
 * Reads the accuracy-advice master list from a JSON file in the application directory. It then
 * works out which of those advices apply to a training result, using the advice output JSON in
 * that training's folder. GetUsedAdviceItem matches the output's advice IDs against the master
 * list from ReadAdviceJson and applies industry-specific text replacements from the localized
 * JSON. It also splits each message into plain text pieces and inserted values. SetUserAdviceData
 * runs on that result afterwards to mark each advice as new or already shown and to attach its
 * stored evaluation. Every method logs exceptions and returns what it had built, or its input,
 * instead of throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SodaGui.Models
{
    /// <summary>
    /// モデル精度向上アドバイスのモデルクラス
    /// </summary>
    public class ModelAccuracyAdviceModel
    {
        /// <summary>
        /// 業種毎のアドバイス国際化JSONファイルのトップキー
        /// </summary>
        private const string LocalizedAdviceJsonKey = "advice_industry_localized";

        /// <summary>
        /// 業種毎のアドバイス国際化JSONファイルのプラットフォームキー
        /// </summary>
        private const string LocalizedDeskTopKey = "desktop";

        /// <summary>
        /// Advice.jsonファイルを読み込む
        /// </summary>
        /// <returns></returns>
        public List<AccuracyAdviceItem> ReadAdviceJson()
        {
            List<AccuracyAdviceItem> adviceItemList = new List<AccuracyAdviceItem>();
            try
            {
                // The list comes back empty when the file is absent, fails to parse, or lacks the
                // advice section. Each key inside that section is an advice ID, and its value maps
                // field keys to strings.
                string adviceJsonPath = Path.Combine(FileUtility.GetApplicationDirectory(), Properties.Resources.IDS_AccuracyAdvice_AdviceJsonFileName);
                if (!FileUtility.ExistsFile(adviceJsonPath))
                {
                    return adviceItemList;
                }

                // JSON読み込み
                using (System.IO.StreamReader adviceFileReader = new System.IO.StreamReader(adviceJsonPath))
                {
                    // JSONファイル内容をDictionary<string, Dictionary<string, Dictionary<string,string>>>型に変換
                    Dictionary<string, Dictionary<string, Dictionary<string, string>>> adviceFileInfo =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(adviceFileReader.ReadToEnd());

                    // アドバイスJSONファイルからアドバイスアイテムのコレクションを作成
                    foreach (KeyValuePair<string, Dictionary<string, string>> adviceInfoKeyValue in adviceFileInfo[Properties.Resources.IDS_AccuracyAdvice_JsonKey_Advice])
                    {
                        string id = adviceInfoKeyValue.Key;
                        string title = string.Empty;
                        string message = string.Empty;
                        string helpName = string.Empty;
                        string helpUrl = string.Empty;
                        string adviceCategoryName = string.Empty;
                        string adviceCategoryPriorityString = string.Empty;
                        string adviceVersion = string.Empty;
                        string image = string.Empty;
                        string buttonName = string.Empty;
                        string buttonLink = string.Empty;
                        string buttonSection = string.Empty;

                        // When a key is absent, TryGetValue sets its out value to null and
                        // overrides the empty-string start values. So a field missing from an
                        // entry reaches the item as null.
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_Title, out title);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_Message, out message);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_HelpName, out helpName);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_HelpURL, out helpUrl);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_AdviceCategoryName, out adviceCategoryName);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_AdviceCategoryPriority, out adviceCategoryPriorityString);

                        int adviceCategoryPriority = -1;
                        // int.TryParse writes 0 when parsing fails, so a missing or non-numeric
                        // priority becomes 0, not the -1 set just before.
                        int.TryParse(adviceCategoryPriorityString, out adviceCategoryPriority);

                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_AdviceVer, out adviceVersion);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_Image, out image);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_ButtonName, out buttonName);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_ButtonLink, out buttonLink);
                        adviceInfoKeyValue.Value.TryGetValue(Properties.Resources.IDS_AccuracyAdvice_JsonKey_ButtonSection, out buttonSection);

                        AccuracyAdviceItem adviceItem = new AccuracyAdviceItem(
                            id,
                            title,
                            message,
                            helpName,
                            helpUrl,
                            adviceCategoryName,
                            adviceCategoryPriority,
                            adviceVersion,
                            image,
                            buttonName,
                            buttonLink,
                            buttonSection,
                            true,
                            AdviceEvaluation.NONE
                            );

                        adviceItemList.Add(adviceItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format(@"[Error] ReadAdviceJson Error='{0}'", ex.Message));
            }
            return adviceItemList;
        }

        /// <summary>
        /// 業種毎のアドバイス国際化JSONファイルを読み込む (Dictionaryの形で)
        /// </summary>
        /// <returns>国際化用Dictionary, ファイルが存在しない場合やエラーが発生した場合、空のDictionaryインスタンスを返す</returns>
        private Dictionary<string, Dictionary<string, string>> ReadIndustryLocalizedAdviceJson()
        {
            // Keyed by advice ID. Each value maps a placeholder name to the text that replaces
            // [[name]] in that advice's message.
            Dictionary<string, Dictionary<string, string>> localizedAdviceDict = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                // 国際化対応JSONファイルのパスを取得
                string localizedAdviceJsonPath = Path.Combine(FileUtility.GetApplicationDirectory(), Properties.Resources.IDS_AccuracyAdvice_LocalizedAdviceJsonFileName);
                // Without this file the empty dictionary is returned, and advice messages keep
                // their [[...]] placeholders unchanged.
                if (!FileUtility.ExistsFile(localizedAdviceJsonPath))
                {
                    return localizedAdviceDict;
                }

                // ファイル読み込み
                string localizedAdviceString = string.Empty;
                using (System.IO.StreamReader adviceFileReader = new System.IO.StreamReader(localizedAdviceJsonPath))
                {
                    localizedAdviceString = adviceFileReader.ReadToEnd();
                }

                // JSONを　Dictionary<string, Dictionary<string, key_value_pairs>> 型に変換
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> deserializedDict =
                    JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>>(localizedAdviceString)[LocalizedAdviceJsonKey];

                // app-id => { target => decorated_text } 型のデータが入るDictionaryを作る
                foreach (var appIdKeyValuePair in deserializedDict)
                {
                    string appId = appIdKeyValuePair.Key;
                    // This lookup throws KeyNotFoundException if an ID has no desktop entry, and
                    // so does the top-level key lookup above. The catch then returns only the IDs
                    // added before the failure.
                    Dictionary<string, string> targetDecoratedLocalizedDict = appIdKeyValuePair.Value[LocalizedDeskTopKey];
                    // Add cannot meet a duplicate here, because the IDs come from keys of a
                    // deserialized dictionary.
                    localizedAdviceDict.Add(appId, targetDecoratedLocalizedDict);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[Error] ReadAdviceJson Error=" + ex.Message);
            }
            return localizedAdviceDict;
        }
        /// <summary>
        /// 利用されるアドバイスをべースになるアドバイスリストより探す
        /// </summary>
        /// <param name="masterAdviceList">べースになるアドバイスリスト</param>
        /// <param name="tm">選択されている学習結果</param>
        /// <param name="seriesName">目的列</param>
        /// <returns>使われたアドバイスのディクショナリー(キーは目的列)</returns>
        public Dictionary<string, List<AccuracyAdviceItem>> GetUsedAdviceItem(List<AccuracyAdviceItem> masterAdviceList, Training tm, string seriesName = null)
        {
            // Maps each series key of the output file to the advice items found for it.
            Dictionary<string, List<AccuracyAdviceItem>> usedAdviceDict = new Dictionary<string, List<AccuracyAdviceItem>>();
            try
            {
                // Loaded once per call and reused for every advice item below.
                var localizedAdviceDict = ReadIndustryLocalizedAdviceJson();

                // 出力ファイルの存在確認
                string outputJsonPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_AccuracyAdvice_OutputJsonFileName);
                // No output file means no advice exists for this training, so an empty dictionary
                // is returned.
                if (!FileUtility.ExistsFile(outputJsonPath))
                {
                    return usedAdviceDict;
                }

                // JSON読み込み
                using (StreamReader outputFileReader = new StreamReader(outputJsonPath))
                {
                    // JSONファイル内容をDictionary<string, Dictionary<string, JToken>>型に変換
                    Dictionary<string, Dictionary<string, JToken>> outputFileInfo =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, JToken>>>(outputFileReader.ReadToEnd());
                    // 処理済みIDコレクション
                    List<string> idList = new List<string>();
                    // idList is shared across series. An advice ID listed under several series
                    // therefore appears only under the first series that handles it successfully.
                    foreach (KeyValuePair<string, Dictionary<string, JToken>> outputKeyValuePair in outputFileInfo)
                    {
                        // もし、指定されたseriesがない場合は
                        if (!string.IsNullOrEmpty(seriesName) && outputKeyValuePair.Key != seriesName)
                        {
                            // With a null or empty seriesName every series is processed. Otherwise
                            // only the matching key is processed, so the result has at most one
                            // entry.
                            continue;
                        }

                        // アドバイスリスト
                        JToken advices = outputKeyValuePair.Value[Properties.Resources.IDS_AccuracyAdvice_contents];

                        // If a series lacks the contents key, the indexing above throws to the
                        // outer catch. That ends the whole scan, keeping only the series already
                        // added.
                        List<AccuracyAdviceItem> newAdviceItemList = new List<AccuracyAdviceItem>();
                        foreach (JToken adviceItem in advices)
                        {
                            // Any exception while handling one advice is swallowed by the empty
                            // catch below. That advice is left out and its ID is not recorded, so
                            // a later series that lists it tries it again.
                            try
                            {
                                string id = adviceItem.SelectToken(Properties.Resources.IDS_AccuracyAdvice_id).ToString();
                                // 既に処理している場合、次の要素へ処理を移動
                                if (idList.Contains(id))
                                {
                                    continue;
                                }

                                // ベースになる項目から一致するアドバイスを探す
                                AccuracyAdviceItem newAdvice = masterAdviceList.FirstOrDefault(ad => ad.ID.Equals(id));
                                if (newAdvice == null)
                                {
                                    // IDs in the output that the master list does not contain are
                                    // skipped and not recorded as processed.
                                    continue;
                                }

                                // Get message
                                string messageFormat = newAdvice.Message;
                                // 業種毎のアドバイスがあった場合はデコレーションを行う
                                if (localizedAdviceDict.ContainsKey(newAdvice.ID))
                                {
                                    foreach (var pair in localizedAdviceDict[newAdvice.ID])
                                    {
                                        // Example: the message "Improve [[target]]" with the pair
                                        // target→"sales" becomes "Improve sales". Placeholders
                                        // with no matching pair stay as written.
                                        messageFormat = messageFormat.Replace("[[" + pair.Key + "]]", pair.Value);
                                    }
                                }

                                // 追加文字列
                                JToken adviceProps = adviceItem.SelectToken(Properties.Resources.IDS_AccuracyAdvice_MessageValues);
                                // 追加文字列があった場合はリストを作成する
                                MatchCollection mc = Regex.Matches(messageFormat, Properties.Resources.IDS_AccuracyAdvice_MessageValues_Format);
                                if (adviceProps != null || mc.Count > 0)
                                {
                                    JToken[] adviceArray = adviceProps.ToArray();
                                    List<string> strList = new List<string>();
                                    foreach (Match item in mc)
                                    {
                                        // Each match's first group is parsed as an index into the
                                        // output's message values, and the values are collected in
                                        // the order the markers appear in the text. If an index is
                                        // past the end of the array, ElementAtOrDefault gives null
                                        // and ToString throws, which drops this advice.
                                        var index = int.Parse(item.Groups[1].ToString()); // {0}　の 0 のみ取得
                                        strList.Add(adviceArray.ElementAtOrDefault(index).ToString());
                                    }

                                    newAdvice.DecorateTextList = strList;

                                    // "{" か "}" によって区切る
                                    List<string> tmpStrList = Regex.Split(messageFormat, Properties.Resources.IDS_AccuracyAdvice_MessageValues_Format, RegexOptions.ExplicitCapture).ToList();
                                    // ExplicitCapture stops Regex.Split from returning the
                                    // pattern's unnamed group, so TextList holds only the text
                                    // around the markers. Example: "Add {0} rows to {1}" with
                                    // values ["50","col"] gives TextList ["Add ", " rows to ", ""]
                                    // and DecorateTextList ["50","col"].
                                    newAdvice.TextList = tmpStrList;
                                }
                                else
                                {
                                    // When the message has no markers and there are no values, it
                                    // is kept whole as a single piece.
                                    newAdvice.TextList = new List<string> { messageFormat };
                                    newAdvice.DecorateTextList = new List<string>(); // 区切らないリスト
                                }

                                // 成功したら　処理済のリストに追加
                                idList.Add(id);

                                // 新規のリストに追加
                                newAdviceItemList.Add(newAdvice);
                            }
                            catch { }
                        }
                        // Added even when the list is empty, so every processed series key appears
                        // in the result. The keys are unique because they come from the
                        // deserialized dictionary.
                        usedAdviceDict.Add(outputKeyValuePair.Key, newAdviceItemList);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format(@"[Error] GetUsedAdviceItem Error='{0}'", ex.Message));
            }
            return usedAdviceDict;
        }

        /// <summary>
        /// Userの情報を反映
        /// </summary>
        /// <param name="usedAdviceDict">usedAdviceDict</param>
        /// <param name="tm">Training</param>
        /// <returns></returns>
        public Dictionary<string, List<AccuracyAdviceItem>> SetUserAdviceData(Dictionary<string, List<AccuracyAdviceItem>> usedAdviceDict, Training tm)
        {
            try
            {
                // 出力ファイルの存在確認
                string outputJsonPath = Path.Combine(tm.TrainingPath, Properties.Resources.IDS_AccuracyAdvice_OutputJsonFileName);
                if (!FileUtility.ExistsFile(outputJsonPath))
                {
                    // The output file is only checked for existence here. When it is absent, the
                    // dictionary is returned untouched.
                    return usedAdviceDict;
                }

                // 一項目づつSettingManagerにデータが有るか確認を行う
                usedAdviceDict.SelectMany(pair => pair.Value).Distinct().ForEachX(adv =>
                {
                    // Distinct keeps an item listed under several keys from being handled twice,
                    // and the method returns the same dictionary instance it was given. An advice
                    // counts as new as long as its ID is absent from
                    // SettingManager.DisplayedHintIdList.
                    adv.IsNewAdvice = !SettingManager.DisplayedHintIdList.Contains(adv.ID);
                    // The stored evaluation value is cast to AdviceEvaluation. An advice with no
                    // entry in the training's EvaluatedAdvDic gets NONE.
                    adv.AdviceEvaluation = tm.EvaluatedAdvDic.ContainsKey(adv.ID) ? (AdviceEvaluation)tm.EvaluatedAdvDic[adv.ID] : AdviceEvaluation.NONE;
                });
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format(@"[Error] GetUsedAdviceItem Error='{0}'", ex.Message));
            }
            return usedAdviceDict;
        }
    }
}
