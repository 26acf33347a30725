/*
 * Drives the relation step of a horizontal join. It reads the main data name and one
 * ConbindingDataItem per relation from the join setting wrapper, applies key choices made in the
 * grid back to the wrapper's relations, and then asks the wrapper to prepare the next step.
 * GetCombineSettingList and GetRefleshRelationItemList address relations by their position in
 * RelationList, so grid rows must keep that order. NextPrepareProcess reports failure as false
 * instead of throwing.
 */
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// 分析モードのデータセットの列結合方式の設定画面のModelクラス
    /// </summary>
    public class CustomDataJoinRelationSettingModel
    {
        /// <summary>
        /// メインデータの名前を取得する
        /// </summary>
        /// <param name="joinSettingWrapper"></param>
        public string GetMainDataName(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            // Returns an empty string if reading MainDataName throws.
            string mainName = string.Empty;
            try
            {
                // メインのファイルの名前を出力
                mainName = joinSettingWrapper.MainDataName;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] GetMainDataName Error='{0}'", ex.Message));
            }

            return mainName;
        }

        /// <summary>
        /// Builds one grid row per relation, in RelationList order, and fixes every row to
        /// horizontal joining. Each row shows the right-side key names as display text and has the
        /// left-side keys loaded into its combo, with the currently selected left key as the
        /// initial value.
        /// </summary>
        public List<ConbindingDataItem> GetCombineSettingList(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            List<ConbindingDataItem> combineSettingList = new List<ConbindingDataItem>();

            List<SodaCoreWrapper.PHJSRelation> relationlist = joinSettingWrapper.RelationList;
            int relationlistIdx = 0;
            foreach (SodaCoreWrapper.PHJSRelation relationItem in relationlist)
            {
                ConbindingDataItem item = new ConbindingDataItem();

                // Idx　grid登録画面の列登録順序と合わせるため追加
                item.CustomRelationIndex = relationlistIdx;

                // 1行目のファイル名
                string filename = relationItem.Name;
                item.LearningDataName = filename;

                // 2行目のコンボボックス初期化
                item.ConbindingType = ConbindingDataType.Horizontal;

                // 交差するインデックスを取得
                int leftidx = relationItem.SelectedLeftJoinKeyIndex;
                // Both selected indexes come from the core. The right index becomes the row's
                // selection, and the left index picks the initial combo value.
                int rightidx = relationItem.SelectedRightJoinKeyIndex;

                // 右側の選択インデックスを設定

                item.SelectedCmbIndex = rightidx;

                // 着目要素表示用のリストを構成
                foreach (string writeColname in relationItem.RightJoinKeys)
                {
                    // Each right key name is passed through ConvertLineCodeSpace before being
                    // added for display.
                    item.ColumnNameList.Add(StringExtension.ConvertLineCodeSpace(writeColname));
                }

                // メインデータファイルの番号を登録
                item.FromIndex = relationlistIdx;

                // 左側の結合キーでコンボボックスを初期化
                List<string> leftlist = relationItem.LeftJoinKeys;
                // leftlist[leftidx] must exist, so the core's left index has to lie within
                // LeftJoinKeys.
                item.SyncCmbInit(leftlist, leftlist[leftidx]);

                combineSettingList.Add(item);
                relationlistIdx++;
            }

            return combineSettingList;
        }
        /// <summary>
        /// 列ごとの設定リストを更新して返す
        /// </summary>
        /// <param name="joinSettingWrapper"></param>
        /// <param name="targetConbindingItem"></param>
        /// <param name="relationItemIdx"></param>
        /// <param name="mainIdx"></param>
        /// <param name="relIdx"></param>
        public void GetRefleshRelationItemList(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper, ConbindingDataItem targetConbindingItem, int relationItemIdx, int mainIdx, int relIdx)
        {
            List<SodaCoreWrapper.PHJSRelation> relationlist = joinSettingWrapper.RelationList;

            // An index beyond the end of RelationList leaves both the relation and the row
            // untouched.
            if (relationItemIdx < relationlist.Count)
            {
                SodaCoreWrapper.PHJSRelation relationItem = relationlist[relationItemIdx];
                // Comparing before the assignment tells whether the left key changed. If it did,
                // the row is rebuilt from the relation's current right keys and right index, and
                // relIdx is ignored. If it did not, relIdx is stored in both the relation and the
                // row.
                bool changeMain = (!(relationItem.SelectedLeftJoinKeyIndex == mainIdx));

                // 交差するインデックスを更新
                relationItem.SelectedLeftJoinKeyIndex = mainIdx;

                // mainが変更された場合は、右側の選択を初期化する
                if (changeMain)
                {
                    // 行データの整形
                    targetConbindingItem.SelectedCmbIndex = relationItem.SelectedRightJoinKeyIndex;
                    targetConbindingItem.ColumnNameList.Clear();
                    foreach (string writeColname in relationItem.RightJoinKeys)
                    {
                        targetConbindingItem.ColumnNameList.Add(StringExtension.ConvertLineCodeSpace(writeColname));
                    }

                    // 文字列の表示整形
                    targetConbindingItem.SyncCmbInit();

                }

                    // そうでなければ、その列で選択された列の情報をサービス処理へ転送する
                    else
                {
                    relationItem.SelectedRightJoinKeyIndex = relIdx;
                    targetConbindingItem.SelectedCmbIndex = relIdx;
                }
            }

            return;
        }

        /// <summary>
        /// 次の画面のデータ登録動作を行う
        /// </summary>
        /// <param name="joinSettingWrapper"></param>
        /// <returns></returns>
        public bool NextPrepareProcess(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            bool result = true;

            try
            {
                // 次の画面用の情報を準備
                joinSettingWrapper.InitPage3();
            }

            catch (Exception ex)
            {
                // A null message is replaced by an empty string before logging, and the failure
                // itself is returned as false.
                string exceptionMsg = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] NextPrepareProcess ErrorMessage = '{0}'", exceptionMsg));

                result = false;
            }

            return result;
        }
    }
}
