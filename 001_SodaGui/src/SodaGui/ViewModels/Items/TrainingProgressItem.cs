/*
 * Progress display item for one training learning state. SetProgressPos maps a percentage to a
 * timer state and to whether the progress bar shows. Below 0 hides the bar with no state, 0 to 99
 * shows progress, and 100 or more shows done. The constructor stores the state and format text,
 * then hides the bar.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using System;

namespace SodaGui.ViewModels.Items
{
    public class TrainingProgressItem : SharedPropertyBase
    {
        private string formatText;
        private int position;
        private LearningState learningState;
        private ImageTimerState state;
        private bool isProgressTrainingItem;
        private bool isFinishTrainingItem;

        /// <summary>フォーマットテキスト</summary>
        public string FormatText
        {
            get => formatText;
            private set => SetProperty(ref formatText, value);
        }

        /// <summary>タイマー状態</summary>
        public ImageTimerState State
        {
            get => state;
            private set => SetProperty(ref state, value);
        }

        /// <summary>プログレスバー項目</summary>
        public bool IsProgressTrainingItem
        {
            get => isProgressTrainingItem;
            private set => SetProperty(ref isProgressTrainingItem, value);
        }

        /// <summary>完了ラベル項目</summary>
        public bool IsFinishTrainingItem
        {
            get => isFinishTrainingItem;
            set => SetProperty(ref isFinishTrainingItem, value);
        }

        /// <summary>Trainingの学習状態</summary>
        /// <param name="state">Trainingの学習状態</param>
        /// <returns>Trainingが引数の学習状態ならtrue</returns>
        public bool IsLearningState(LearningState state) => learningState == state;

        // 進捗率の変更
        public void SetProgressPos(int pos)
        {
            // 変更時の進捗に適切な表示に変更
            if (position == pos)
            {
                // A call that cannot change the displayed band is ignored: the same value, both
                // old and new below 0, or both at or above 100. Example: from 100, a call with 120
                // changes nothing and position stays 100.
                return;
            }
            if (position < 0 && pos < 0)
            {
                return;
            }
            if (position >= 100 && pos >= 100)
            {
                return;
            }

            // Within 0 to 99 every new value is stored. In the negative band and the 100-or-more
            // band, the first value that entered the band is kept.
            position = pos;

            // NOTE:learningStateのPROGRESSING以外で進捗率を使わなくなったのでUnallocated、PendingNewは無い
            // NOTE:ステーションの学習は必ず100が来る前提
            if (position < 0)
            {
                State = ImageTimerState.None;
                IsProgressTrainingItem = false;
            }
            else if (position >= 100)
            {
                // 一時的らしいので文言なしの色が変わるだけにする
                _ = Resources.IDS_ModelSetting_Training_ProgressCompletion;
                IsProgressTrainingItem = true;
                State = ImageTimerState.Done;
            }
            else
            {
                // 文言不要
                _ = string.Format(Resources.IDS_ModelSetting_Training_ProgressState, position);
                IsProgressTrainingItem = true;
                State = ImageTimerState.Progress;
            }
        }

        /// <summary>
        /// Looks up a colour from the static resources by key.
        /// </summary>
        protected object GetStaticColorResource(string key)
        {
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }

        public TrainingProgressItem(LearningState state,string format)
        {
            learningState = state;
            formatText = format;
            // position starts at 0 so that SetProgressPos(-1) below passes the guards, sets State
            // to None and hides the bar.
            position = 0;

            SetProgressPos(-1);
            IsProgressTrainingItem = false;
        }
    }
}
