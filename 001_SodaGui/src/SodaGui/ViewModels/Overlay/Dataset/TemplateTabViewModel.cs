/*
 * Backs the template selection tab: it loads template groups from TemplateTabModel, keeps a single
 * template selected across all groups, and hands the chosen template to whoever subscribes to
 * GoTemplateNextEvent. Cancel closes the overlay and clears the dataset log data. Help opens a
 * help document and a tutorial folder.
 */
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Utility;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Bases;
using SodaGui.Properties;
using System.IO;
using System.Diagnostics;
using SodaGui.ViewModels.Commands;

using SodaGui.Models;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class TemplateTabViewModel : SharedPropertyBase
    {
        private TemplateItem selectTemplate;
        private bool isSelectTemplate;

        public TemplateTabViewModel()
        {
            this.TemplateGroupList = new ObservableCollection<TemplateGroup>();
            TemplateSelectCmd = new SimpleCommand(OnTemplateSelect);
            NextCommand = new SimpleCommand(OnNext);
            CancelCommand = new SimpleCommand(OnCancel);
            this.Model = new TemplateTabModel();
            this.IsSelectTemplate = false;
            // Runs here, before any binding reads TemplateGroupList; that property raises no
            // change notification, so replacing the list later would not update a bound view.
            CreateTemplateGroup();
            // This empty item is what OnNext passes on if Next runs before any template has been
            // clicked.
            SelectTemplate = new TemplateItem();
            HelpTemplateCmd = new SimpleCommand(OnHelpTemplate);
        }


        public bool IsSelectTemplate
        {
            get { return this.isSelectTemplate; }
            private set { SetProperty(ref this.isSelectTemplate, value); }
        }
        public ICommand TemplateSelectCmd { get; private set; }
        public ObservableCollection<TemplateGroup> TemplateGroupList { get; private set; }
        public TemplateTabModel Model { get; private set; }
        public TemplateItem SelectTemplate
        {
            get { return this.selectTemplate; }
            private set { SetProperty(ref this.selectTemplate, value); } 
        }
        public Action<TemplateItem> GoTemplateNextEvent { get; set; }
        public ICommand NextCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand HelpTemplateCmd { get; private set; }

        public void CreateTemplateGroup()
        {
            var list = this.Model.GetTemplateList();
            TemplateGroupList = list;
        }

        private void OnTemplateSelect(object parameter)
        {
            // Clears the selection in every group first, so only one template across all groups
            // stays selected.
            foreach (TemplateGroup templateGroup in TemplateGroupList )
            {
                foreach (TemplateItem item in templateGroup.TemplateItemList)
                {
                    item.IsSelect = false;
                }
            }
            TemplateItem targetItem = parameter as TemplateItem;
            if (targetItem != null)
            {
                targetItem.IsSelect = true;
                SelectTemplate = targetItem;
                // Stays true after the first selection; nothing in this class sets it back to
                // false.
                IsSelectTemplate = true;
            }
            LogSendManager.SetLogElement(LogKeyName.TemplateID, targetItem.Name);
            LogSendManager.TrackEvent("TemplateSelect");
        }

        private void OnNext(object parameter)
        {
            // Passes on the current template; nothing happens if no handler is attached.
            GoTemplateNextEvent?.Invoke(SelectTemplate);
        }

        private void OnCancel(object parameter)
        {
            OverlayViewModel.Instance.CloseOverlay();
            LogSendManager.ClearDatasetLogInfo();
        }

        private void OnHelpTemplate(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpTemplate");
            try
            {
                // Builds the help document path from the tutorial doc folder and a resource file
                // name, and the tutorial folder from the tutorial item's subdirectory.
                var helpDocPath = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_TemplateTab_CreateTemplate_HelpURL);
                TutorialItem item = FileUtility.GetTutorialItemsFromTutorialID(Resources.IDS_TemplateTab_CreateTemplate_HelpDirID);
                var tutorialPath = Path.Combine(FileUtility.GetDocPath() , item.Subdir);
                // Process.Start with a file path asks the shell to open the document with its
                // associated application.
                Process.Start(helpDocPath);
                FileUtility.OpenFileDirectory(tutorialPath);
            }
            catch
            {
                // Any failure in locating or opening either path ends here with a single file-open
                // error message.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed, null);
            }
        }
    }
}
