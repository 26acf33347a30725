/*
 * Lets the user pick one data file, either by dropping it or through an open-file dialog, and then
 * closes the nested overlay and raises DropFile with the path. Both routes converge on Decide,
 * which ignores a null or empty path, so in that case the overlay stays open and no event fires.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// データファイルのドロップ・選択ダイアログ (DataDropInputView) のビューモデル
    /// </summary>
    public class DataDropInputViewModel : SharedPropertyBase
    {
        private string title;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataDropInputViewModel()
        {
            DropCmd = new SimpleCommand(OnDrop);
            FileSelectCmd = new SimpleCommand(OnFileSelect);
            CloseCmd = new SimpleCommand(p => OverlayOnOverlayViewModel.Instance.CloseOverlay());
        }

        /// <summary>タイトル</summary>
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        /// <summary>選ぶファイルの種類</summary>
        public DataselectSelectFileType FileType { get; set; } = DataselectSelectFileType.Default;

        /// <summary>ファイルが決まったときのイベント (パス, データセット作成か)</summary>
        public event Action<string, bool> DropFile;

        public ICommand DropCmd { get; private set; }
        public ICommand FileSelectCmd { get; private set; }
        public ICommand CloseCmd { get; private set; }

        private void OnDrop(object parameter)
        {
            // A drop may deliver a string array, of which only the first entry is used, or a
            // single string. Any other parameter yields null and is ignored.
            var path = (parameter as string[])?.FirstOrDefault() ?? parameter as string;
            Decide(path);
        }

        private void OnFileSelect(object parameter)
        {
            var dlg = new OpenFileDialog() { Filter = Resources.IDS_OFD_CSVTSVFilter };
            if (dlg.ShowDialog() == true)
            {
                Decide(dlg.FileName);
            }
        }

        private void Decide(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // The overlay is closed before the event is raised, so handlers run with it already
            // gone.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
            // The second argument is always false from this view.
            DropFile?.Invoke(path, false);
        }
    }
}
