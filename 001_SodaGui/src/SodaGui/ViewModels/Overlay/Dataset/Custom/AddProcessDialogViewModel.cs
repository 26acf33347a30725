/*
 * Presents the available process plugins as a grouped, selectable list and reports the chosen one
 * to whoever opened the dialog. The constructor wires the commands and stores the plugin manager.
 * Load must run next: it builds the groups, picks an initial selection and computes the scroll
 * offset that OnListViewLoaded applies once the view exists. Selection changes keep exactly one
 * item flagged through IsSelect. Next hands SelectedProcessItem to the nextevent callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using SodaCoreWrapper;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Commands;

using System.Diagnostics;
using SodaGui.Models;
using System.IO;

using System.Windows.Controls;
using SodaGui.ViewModels.Bases;
using SodaGui.Utility;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class AddProcessDialogViewModel : SharedPropertyBase
    {
        #region Command
        public ICommand NextCmd { get; private set; }
        public ICommand CloseCmd { get; private set; }
        public ICommand ProcessSelectChangeCmd { get; private set; }
        public ICommand ListViewLoadedCmd { get; private set; }
        public ICommand InAppHelpClick { get; private set; }

        public ICommand ManualCmd { get; private set; }
        #endregion

        #region Model
        public ProcessPluginInfoMgrWrapper ProcessPluginInfoMgrWrapper { get; private set; }
        #endregion

        #region ViewModels
        public ObservableCollection<CustomItemGroup> ProcessGroupItemList { get; private set; }
        #endregion

        #region Variable
        /// <summary>
        /// When false, Load leaves the "horizontal_join" plugin out of the list; it is set once in
        /// the constructor and defaults to true.
        /// </summary>
        public bool IsEnableDataJoin { get; private set; }

        /// <summary>
        /// Vertical offset for the list's ScrollViewer. It stays 0 unless Load found the requested
        /// default item.
        /// </summary>
        public double InitialScrollPoint { get; private set; }
        #endregion

        #region Property
        private CustomProcessItem selectedProcessItem;
        public CustomProcessItem SelectedProcessItem
        {
            get { return selectedProcessItem; }
            set
            {
                this.SetProperty(ref selectedProcessItem, value, "SelectedProcessItem");
            }
        }
        #endregion

        #region Event delegate
        /// <summary>
        /// Set by the code that opens the dialog; OnNext invokes it only when an item is selected,
        /// and nothing happens if it was never set.
        /// </summary>
        public Action<CustomProcessItem> nextevent = null;
        #endregion

        #region Constructor
        public AddProcessDialogViewModel(ProcessPluginInfoMgrWrapper pluginInfoWrap, bool isEnableDataJoin = true)
        {
            this.NextCmd = new SimpleCommand(this.OnNext);

            ProcessPluginInfoMgrWrapper = pluginInfoWrap;

            ProcessGroupItemList = new ObservableCollection<CustomItemGroup>();
            CloseCmd = new SimpleCommand(this.OnClose);

            ProcessSelectChangeCmd = new SimpleCommand(this.OnProcessSelectChange);

            IsEnableDataJoin = isEnableDataJoin;

            this.ListViewLoadedCmd = new SimpleCommand(this.OnListViewLoaded);

            this.ManualCmd = new SimpleCommand(this.OnManualClick);
            this.InAppHelpClick = new SimpleCommand(this.OnInAppHelpClick);
        }
        #endregion

        #region Method
        /// <summary>
        /// Builds the groups and the initial selection from the plugin manager's list. An empty
        /// name, or a name that matches no item, selects the first item of the first group instead.
        /// </summary>
        public void Load(string defaultProcessItemName = "")
        {
            try
            {
                ProcessPluginInfoListWrapper procPluginInfoList = ProcessPluginInfoMgrWrapper.GetPluginInfoList();

                int count = procPluginInfoList.GetCount();

                ObservableCollection<CustomProcessItem> procItem = new ObservableCollection<CustomProcessItem>();

                for (int i = 0; i < count; i++)
                {
                    CustomProcessItem customProcessItem = new CustomProcessItem();

                    ProcessPluginInfoWrapper procPluginInfo = procPluginInfoList.GetAt(i);

                    CoreStringWrapper title = procPluginInfo.GetPluginTitle();
                    CoreStringWrapper desc = procPluginInfo.GetPluginDesc();
                    CoreStringWrapper coreRegisterName = procPluginInfo.GetPluginName();
                    CoreStringWrapper cateName = procPluginInfo.GetCategoryTitle();

                    CoreStringWrapper cateGroup = procPluginInfo.GetCategoryName();

                    customProcessItem.Title = title.GetStr();
                    customProcessItem.Description = desc.GetStr();
                    // Kept as the wrapper rather than a string because the filters below and the
                    // default-name match read it again.
                    customProcessItem.CoreRegisterName = coreRegisterName;
                    customProcessItem.CustomCategoryTitle = cateName.GetStr();
                    customProcessItem.CustomCategoryName = cateGroup.GetStr();

                    // A plugin without a reference URI leaves ManualPath unset, so OnManualClick
                    // then falls into its error message.
                    CoreStringWrapper referenceUri = procPluginInfo.GetReferenceURI();
                    if (referenceUri != null)
                    {
                        customProcessItem.ManualPath = referenceUri.GetStr();
                    }

                    // The item is built before these filters run, so skipped plugins are simply
                    // dropped.
                    if (IsEnableDataJoin == false && customProcessItem.CoreRegisterName.GetStr().Equals("horizontal_join") == true)
                    {
                        continue;
                    }

                    // This plugin is excluded in every case, whatever IsEnableDataJoin is.
                    if (customProcessItem.CoreRegisterName.GetStr().Equals("file_timeseries_change_format") == true)
                    {
                        continue;
                    }

                    procItem.Add(customProcessItem);
                }

                // Groups are keyed by CustomCategoryName in first-seen order, so item order within
                // a group follows the plugin list. A group is only created together with its first
                // item, so no group is ever empty.
                foreach (CustomProcessItem processItem in procItem)
                {
                    CustomItemGroup exsistGroup = ProcessGroupItemList.FirstOrDefault(group => group.GroupName.Equals(processItem.CustomCategoryName));

                    if (exsistGroup != null)
                    {
                        exsistGroup.ProcessItemList.Add(processItem);
                    }
                    else
                    {
                        CustomItemGroup customItemGroup = new CustomItemGroup();
                        customItemGroup.GroupName = processItem.CustomCategoryName;

                        customItemGroup.ProcessItemList.Add(processItem);

                        this.ProcessGroupItemList.Add(customItemGroup);
                    }
                }

                if (this.ProcessGroupItemList.Any())
                {
                    if (!string.IsNullOrEmpty(defaultProcessItemName))
                    {
                        CustomProcessItem select = null;
                        int indexShowGroup = 0;
                        int indexShowProc = 0;
                        // Finds the group index and the item index within that group for the first
                        // item whose register name matches; both loops stop at the first hit.
                        foreach(CustomItemGroup cig in this.ProcessGroupItemList)
                        {
                            indexShowProc = 0;

                            foreach(CustomProcessItem cp in cig.ProcessItemList)
                            {
                                if (cp.CoreRegisterName.ToString().Equals(defaultProcessItemName))
                                {
                                    select = cp;
                                    break;
                                }

                                indexShowProc++;
                            }

                            if (select != null)
                            {
                                break;
                            }

                            indexShowGroup++;
                        }

                        if (select != null)
                        {
                            // Each earlier group adds 37 plus 56 per item, then the target group
                            // adds 37 plus 56 per item before the match. For example, if the two
                            // earlier groups hold 3 and 1 items and the match is the third item of
                            // the third group, the result is (37+168)+(37+56)+37+112 = 447.
                            double sum = 0;

                            for(int i = 0; i < indexShowGroup; i++)
                            {
                                sum += 37 + 56 * this.ProcessGroupItemList[i].ProcessItemList.Count;
                            }

                            sum += 37 + (indexShowProc * 56);

                            this.InitialScrollPoint = sum;
                            this.SelectedProcessItem = select;
                            this.SelectedProcessItem.IsSelect = true;
                        }
                        else
                        {
                            // Every group holds at least one item, so this first item is not null
                            // whenever any group exists.
                            var firstProcItem = this.ProcessGroupItemList.FirstOrDefault<CustomItemGroup>().ProcessItemList.FirstOrDefault<CustomProcessItem>();

                            this.SelectedProcessItem = firstProcItem;
                            firstProcItem.IsSelect = true;
                        }
                    }
                    else
                    {
                        var firstProcItem = this.ProcessGroupItemList.FirstOrDefault<CustomItemGroup>().ProcessItemList.FirstOrDefault<CustomProcessItem>();

                        this.SelectedProcessItem = firstProcItem;
                        firstProcItem.IsSelect = true;
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure, a message box appears whose OK handler closes the overlay. The
                // error text is also logged, and whatever groups were already built stay in place.
                string errorMessage = Properties.Resources.IDS_CommonError;

                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errorMessage,
                    (state, param) =>
                    {
                        OverlayOnOverlayViewModel.Instance.CloseOverlay();
                    },
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                    true,
                    true);

                Logger.Error(string.Format("[Error] AddProcessDialogViewModel Load Error='{0}'", e.Message));
            }
            finally
            {
                // Runs whether or not loading succeeded, so the in-app help is always refreshed
                // with the "false" flag.
                InAppHelpPresenter.ShowInAppHelp(this, false);
            }
        }
        
        /// <summary>
        /// Clears every item's flag first, so at most one item is marked. If the parameter is not a
        /// CustomProcessItem, every item ends up unmarked while SelectedProcessItem keeps its
        /// previous value.
        /// </summary>
        private void OnProcessSelectChange(object parameter)
        {
            LogSendManager.TrackEvent("ProcessSelectChange");


            foreach (CustomItemGroup item in this.ProcessGroupItemList)
            {
                foreach(CustomProcessItem procItem in item.ProcessItemList)
                {
                    procItem.IsSelect = false;
                }
            }

            var temp = parameter as CustomProcessItem;

            if (temp != null)
            {
                this.SelectedProcessItem = (CustomProcessItem)parameter;
                temp.IsSelect = true;
            }
        }

        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("Close"); 

            OverlayOnOverlayViewModel.Instance.CloseOverlay();

        }

        /// <summary>
        /// With no selection the press is logged, but nothing is passed on.
        /// </summary>
        private void OnNext(object parameter)
        {
            LogSendManager.TrackEvent("Next"); 

            if (this.SelectedProcessItem != null)
            {
                this.nextevent?.Invoke(this.SelectedProcessItem);
            }
        }

        /// <summary>
        /// The manual is opened by combining the tutorial document folder with the item's
        /// ManualPath and starting it through the shell. A missing path or a failed start is
        /// caught, and the user sees the file-open-failed message instead.
        /// </summary>
        private void OnManualClick(object parameter)
        {
            try
            {
                LogSendManager.TrackEvent("ProcessManualClick"); 

                Process.Start(Path.Combine(FileUtility.GetTutorialDocPath(), SelectedProcessItem.ManualPath));
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Properties.Resources.IDS_ErrorMsg_FileOpenFailed, null,
                    MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                    true,
                    true);
            }
        }

        /// <summary>
        /// Expects the view's ScrollViewer as the command parameter and applies the offset computed
        /// in Load. Load therefore has to run before the list view finishes loading, or the offset
        /// is still 0.
        /// </summary>
        private void OnListViewLoaded(object parameter)
        {
            ScrollViewer sv = parameter as ScrollViewer;

            sv.ScrollToVerticalOffset(this.InitialScrollPoint);
        }

        /// <summary>
        /// Opens the in-app help at the current cursor position, unlike the call at the end of
        /// Load, which passes no position.
        /// </summary>
        private void OnInAppHelpClick(object parameter)
        {
            Point p = CursorUtility.GetCursorPos();
            InAppHelpPresenter.ShowInAppHelp(this, true, p);
        }
        #endregion
    }
}
