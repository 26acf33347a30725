/*
 * First page of the training wizard, where the user picks a CSV or TSV file by dialog or by drag
 * and drop. Next is enabled only while the chosen path exists on disk. OnNext passes that path to
 * GoNextEvent; this page never reads the file itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードの学習データファイル選択ページのビューモデル
    /// </summary>
    internal class TrainingFileSelectViewModel : TrainingWizardPageViewModelBase
    {
        private string learningDataPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingFileSelectViewModel() : base(TrainingWizardPhase.InputFile)
        {
            FileSelectCmd = new SimpleCommand(OnFileSelect);
            DropCmd = new SimpleCommand(OnDrop);
            // File.Exists is false for null, so Next stays disabled until a file is chosen. The
            // disk is checked again each time CanExecute is queried.
            NextCmd = new SimpleCommand(OnNext, p => File.Exists(LearningDataPath));
            CloseCmd = new SimpleCommand(p => CallCloseEvent());
        }

        /// <summary>学習データファイルのパス</summary>
        public string LearningDataPath
        {
            get => learningDataPath;
            set
            {
                SetProperty(ref learningDataPath, value);
                // LearningDataFileName is derived from the path, so its change is raised together
                // with the path's.
                NotifyPropertyChanged(nameof(LearningDataFileName));
            }
        }

        public string LearningDataFileName => string.IsNullOrEmpty(LearningDataPath) ? string.Empty : FileUtility.GetFileName(LearningDataPath);

        public ICommand FileSelectCmd { get; private set; }
        public ICommand DropCmd { get; private set; }
        public ICommand NextCmd { get; private set; }

        /// <summary>次へ (学習データファイルのパス)</summary>
        public event Action<string> GoNextEvent;

        private void OnFileSelect(object parameter)
        {
            var dlg = new OpenFileDialog() { Filter = Resources.IDS_ProjectTop_CSVTSVFilter };
            if (dlg.ShowDialog() == true)
            {
                LearningDataPath = dlg.FileName;
            }
        }

        private void OnDrop(object parameter)
        {
            // Only the first dropped path is considered. A parameter that is not a string array
            // gives null.
            var path = (parameter as string[])?.FirstOrDefault();
            // The extension is compared in lower case, so "DATA.CSV" is accepted. Any other drop
            // leaves the current path unchanged.
            var ext = Path.GetExtension(path ?? string.Empty).ToLowerInvariant();
            if (ext == ".csv" || ext == ".tsv")
            {
                LearningDataPath = path;
            }
        }

        private void OnNext(object parameter)
        {
            LogSendManager.TrackEvent("TrainingFileSelectNext");
            GoNextEvent?.Invoke(LearningDataPath);
        }
    }
}
