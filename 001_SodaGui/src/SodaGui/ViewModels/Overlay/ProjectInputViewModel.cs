/*
 * Edits the name and description of a project in an overlay. The constructor loads the fields from
 * the project. DecisionCmd writes the trimmed values back only when they differ, closes the first
 * overlay layer and raises Decision with the project and a change flag. CancelCmd closes the layer
 * and raises Cancel with the command parameter.
 */
namespace SodaGui.ViewModels.Overlay
{
    using System;
    using System.Windows.Input;
    using SodaGui.Properties;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;
    using SodaGui.ViewModels.Items;

    /// <summary>
    /// プロジェクト（フォルダ）の名前と説明を入力する画面のViewModel
    /// </summary>
    public class ProjectInputViewModel : SharedPropertyBase
    {
        /// <summary>
        /// 編集対象のプロジェクト
        /// </summary>
        private readonly ProjectItem projectItem;

        /// <summary>
        /// タイトル
        /// </summary>
        private string title;

        /// <summary>
        /// 入力中の名前
        /// </summary>
        private string name;

        /// <summary>
        /// 入力中の説明
        /// </summary>
        private string description;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectInputViewModel"/> class.
        /// </summary>
        /// <param name="projectItem">編集対象のプロジェクト</param>
        public ProjectInputViewModel(ProjectItem projectItem)
        {
            this.projectItem = projectItem;
            // The title is the new-project title even when an existing project is passed.
            this.Title = Resources.IDS_ProjectInput_NewTitle;
            // A null project starts with empty fields and is passed as null to Decision.
            this.Name = projectItem?.Name ?? string.Empty;
            this.Description = projectItem?.Description ?? string.Empty;
            // Decide is enabled only when the name has a non-whitespace character; the Name setter
            // refreshes this check.
            this.DecisionCmd = new SimpleCommand(this.OnDecision, p => !string.IsNullOrWhiteSpace(this.Name));
            this.CancelCmd = new SimpleCommand(this.OnCancel);
        }

        /// <summary>
        /// 決定時のイベント（プロジェクト, 内容が変わったか）
        /// </summary>
        public event Action<ProjectItem, bool> Decision;

        /// <summary>
        /// キャンセル時のイベント
        /// </summary>
        public event Action<object> Cancel;

        /// <summary>
        /// 決定コマンド
        /// </summary>
        public ICommand DecisionCmd { get; private set; }

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        /// タイトルのプロパティ
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value); }
        }

        /// <summary>
        /// 名前のプロパティ
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.SetProperty(ref this.name, value);
                (this.DecisionCmd as SimpleCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 説明のプロパティ
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.SetProperty(ref this.description, value); }
        }

        /// <summary>
        /// 入力内容をプロジェクトに反映して閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnDecision(object parameter)
        {
            // Example: a stored name "A" with input " A " trims to "A", so with equal descriptions
            // nothing changes and the flag is false.
            var newName = this.Name.Trim();
            var newDescription = this.Description ?? string.Empty;
            // A null description on the project counts as empty, so null against empty text is not
            // a change. With no project the flag is always false.
            var isContentsChange = this.projectItem != null
                && (newName != this.projectItem.Name || newDescription != (this.projectItem.Description ?? string.Empty));

            if (isContentsChange)
            {
                this.projectItem.Name = newName;
                this.projectItem.Description = newDescription;
            }

            // The overlay closes before Decision fires, so a handler can open another overlay.
            OverlayViewModel.Instance.CloseOverlay();
            this.Decision?.Invoke(this.projectItem, isContentsChange);
        }

        /// <summary>
        /// 入力を破棄して閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnCancel(object parameter)
        {
            // Cancel passes the command parameter through unchanged.
            OverlayViewModel.Instance.CloseOverlay();
            this.Cancel?.Invoke(parameter);
        }
    }
}
