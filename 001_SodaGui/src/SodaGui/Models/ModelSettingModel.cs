/*
 * Moves models, datasets and data insights between the UI lists and their stored objects. It
 * switches which list item is active, deletes items and projects, loads training objects that lack
 * metadata, and packs or unpacks each kind of object as a package file. Export copies the object's
 * directory into a per-kind temporary folder under the core work path, then reloads and edits that
 * copy and adds its top-level files and any referenced data files to the package. Import checks
 * the package's entry names against the minimal file set a partial export writes, extracts into a
 * timestamp-named folder under the given project, and loads the object from there. A model or
 * insight export can embed a dataset package, and ModelImport passes that package on to
 * DatasetImport. Most public methods catch exceptions and return false, and names of files that
 * could not be packed go into a caller-owned list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaCoreWrapper;
using SodaGui.Properties;

namespace SodaGui.Models
{
    using System.Text;
    using PathString = SodaCoreWrapper.PathStringWrapper;
    using ModelPackage = SodaCoreWrapper.ModelPackageWrapper;

    /// <summary>
    /// Has no fields, so every method works only on its arguments and the objects they reach, and
    /// one instance can serve any number of calls.
    /// </summary>
    public class ModelSettingModel
    {
        /// <summary>
        /// モデル削除(予測モデルリスト)
        /// </summary>
        /// <param name="learnedItemList">学習済みモデルリスト</param>
        /// <param name="mi">削除するモデル</param>
        /// <returns>true:成功 false：失敗</returns>
        public bool RemoveLearnedItem(ObservableCollection<ModelListItem> learnedItemList, ModelListItemBase mi)
        {
            // Stays true when mi is none of the three handled kinds, so such an item is removed
            // from the list without any stored object being deleted.
            var ret = true;

            try
            {
                if (learnedItemList == null || mi == null)
                {
                    // Thrown inside the try so the catch below logs it and the method returns
                    // false instead of propagating the exception.
                    throw new ArgumentNullException();
                }

                // 学習済みリストからモデル削除
                if (mi is TrainingItem)
                {
                    // The backing object is deleted first; the list entry is only touched after
                    // that delete reports success.
                    ret = ((TrainingItem)mi).Training.Delete();
                }
                else if (mi is DatasetItem)
                {
                    ret = ((DatasetItem)mi).Dataset.Delete();
                }
                else if (mi is DataInsightItem)
                {
                    ret = ((DataInsightItem)mi).DataInsight.Delete();
                }

                // A failed Delete returns here, so the item stays in learnedItemList while its
                // object still exists.
                if (!ret)
                {
                    return ret;
                }

                // Removes mi from whichever list entry holds it, and drops that entry too unless
                // it is a folder.
                ListRemoveLearnedItem(learnedItemList, mi);
            }
            catch (Exception e)
            {
                var message = e.Message;
                Logger.Error(string.Format("[Error] RemoveModel Error = {0}", message));
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Makes ti the only active training and links a model-update model to its source. Returns
        /// false when ti is already active (nothing changes), when the arguments are invalid, or
        /// when loading ti's core object fails. isLoadCoreFailed is true only in that last case.
        /// </summary>
        public bool SetActive(List<TrainingItem> modelItemList, TrainingItem ti, out bool isLoadCoreFailed)
        {
            isLoadCoreFailed = false;
            // Only the first active item is compared; if it is ti, the method returns before any
            // flag is touched.
            var activeItem = modelItemList.Where((item) => item.IsActive).ToList().FirstOrDefault();
            if (activeItem != null && activeItem.Equals(ti))
            {
                return false;
            }

            var ret = true;
            try
            {
                if (modelItemList == null || ti == null)
                {
                    throw new ArgumentNullException();
                }
                // An item outside the list is rejected, so the reset below never runs for a
                // training the list does not hold.
                if (modelItemList.IndexOf(ti) < 0)
                {
                    throw new ArgumentException();
                }

                //アクティブなモデルを選択状態にする
                foreach (var item in modelItemList)
                {
                    // Every item loses its active flag, its update markers and its link to an old
                    // training. As a result at most one item ends active, and only the pair set
                    // below is marked as update and source.
                    item.IsUpdateItem = false;
                    item.IsUpdateSourceItem = false;
                    item.Training.ModelUpdateOldTraining = null;
                    item.IsActive = false;
                }

                ti.IsActive = true;
                // For a model-update model, the source is the list item whose training directory
                // has the same last path segment as ti's UpdateSourceModelDirectory. For example,
                // a source directory ending in model_A matches the item whose TrainingPath ends in
                // model_A. If nothing matches, ti stays marked as the update item with no old
                // training linked.
                if (ti.Training.IsModelUpdateModel)
                {
                    ti.IsUpdateItem = true;
                    var item = modelItemList.FirstOrDefault((i) =>
                        FileUtility.GetFileName(i.Training.TrainingPath).Equals(FileUtility.GetFileName(ti.Training.UpdateSourceModelDirectory)));
                    if (item != null)
                    {
                        item.IsUpdateSourceItem = true;
                        ti.Training.ModelUpdateOldTraining = item.Training;
                    }
                }

                // Core objects are loaded only when IsGetFullTrainingData is false; otherwise
                // activation is just the flag changes above. The linked source training is loaded
                // as well, so both sides of an update are available.
                if (!ti.Training.IsGetFullTrainingData)
                {
                    try
                    {
                        ti.Training.LoadCoreObject();
                        if (ti.Training.ModelUpdateOldTraining != null && !ti.Training.ModelUpdateOldTraining.IsGetFullTrainingData)
                        {
                            var result = ti.Training.ModelUpdateOldTraining.LoadCoreObject();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any load failure marks the data as crashed. The exception is the two
                        // error codes that also set memErrFlg in LoadTrainingObject; those leave
                        // IsCrashData false.
                        ti.Training.IsCrashData = true;
                        if (ex is SodaCoreException)
                        {
                            var exCode = ((SodaCoreException)ex).ErrorCode;
                            if (exCode == -2147483518 ||
                                exCode == -2147483519)
                            {
                                ti.Training.IsCrashData = false;
                            }
                        }

                        // 失敗した場合もLoad出来る様にする
                        ti.Training.Save();
                        // The save runs whether or not the data was marked crashed. ti is then
                        // deactivated, and since every other item was cleared above, no item in
                        // the list is active after a failed load.
                        ti.IsActive = false;
                        isLoadCoreFailed = true;
                        ret = false;
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                Logger.Error(string.Format("[Error] SetActive Error = {0}", message));
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Activation for dataset items. Dummy items and the item that is already active are
        /// refused with false; otherwise every item is cleared and dt alone is activated. No core
        /// object is loaded, so isLoadCoreFailed is always false and every other path returns true.
        /// </summary>
        public bool SetDatasetActive(List<DatasetItem> modelItemList, DatasetItem dt, out bool isLoadCoreFailed)
        {
            var ret = true;
            isLoadCoreFailed = false;
            if (dt.IsDummyTrainingItem)
            {
                return false;
            }

            var activeItem = modelItemList.Where((item) => item.IsActive).ToList().FirstOrDefault();
            if (activeItem != null && activeItem.Equals(dt))
            {
                return false;
            }

            //アクティブなモデルを選択状態にする
            foreach (var item in modelItemList)
            {
                // Clearing all items first keeps exactly one dataset active.
                item.IsActive = false;
            }

            dt.IsActive = true;
            return ret;
        }
        /// <summary>
        /// Follows the same rule as SetActive, without update links or core loading. Returns false
        /// when di is already active, or when the null or membership check fails (logged); returns
        /// true after di alone is made active. isLoadCoreFailed is never set to true.
        /// </summary>
        public bool SetDataInsightActive(List<DataInsightItem> modelItemList, DataInsightItem di, out bool isLoadCoreFailed)
        {   
            isLoadCoreFailed = false;
            var activeItem = modelItemList.Where((item) => item.IsActive).ToList().FirstOrDefault();
            if (activeItem != null && activeItem.Equals(di))
            {
                return false;
            }

            var ret = true;
            try
            {
                if (modelItemList == null || di == null)
                {
                    throw new ArgumentNullException();
                }
                if (modelItemList.IndexOf(di) < 0)
                {
                    throw new ArgumentException();
                }

                //アクティブなモデルを選択状態にする
                modelItemList.ForEach((item) =>
                {
                    item.IsActive = false;
                });

                di.IsActive = true;       
            }
            catch (Exception e)
            {
                var message = e.Message;
                Logger.Error(string.Format("[Error] SetActive Error = {0}", message));
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// プロジェクト内のTraniningに対しMetaDataチェック
        /// </summary>
        /// <param name="projectItemList">対象となるプロジェクトのリスト</param>
        /// <param name="noMetadataTrainingList">MetaDataがない学習モデルのリスト</param>
        public void CheckTrainingData(ObservableCollection<ProjectItem> projectItemList, List<Training> noMetadataTrainingList)
        {
            // Appends to the caller's list without clearing it, so calling twice with the same
            // list adds each training without metadata twice. Project items whose Project is null
            // are skipped, and only Training entries of ModelListItems are checked.
            foreach (var pi in projectItemList)
            {
                var pr = pi.Project;
                if (pr == null)
                {
                    continue;
                }

                foreach (var li in pr.ModelListItems)
                {
                    if (li is Training)
                    {
                        var trainingItem = li as Training;

                        // Metadataチェック
                        if (!trainingItem.IsCreateMetaData)
                        {
                            noMetadataTrainingList.Add(trainingItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Training Objectのロード
        /// </summary>
        /// <param name="projectItemList">読み込むモデルが紐づけられているプロジェクトのリスト</param>
        /// <param name="noMetadataTTrainingList">Metadata保存がされていないモデルのリスト</param>
        public void LoadTrainingObject(ObservableCollection<ProjectItem> projectItemList, List<Training> noMetadataTTrainingList)
        {
            // Set when any load throws one of the two checked error codes. It then blocks the
            // cleanup below for every failed training in this run, not only for the one that
            // raised the code.
            bool memErrFlg = false;

            List<Training> loadFailedTrainingList = new List<Training>();
            foreach (var training in noMetadataTTrainingList)
            {
                try
                {
                    // Trainings already marked crashed are skipped, so they are never added to
                    // loadFailedTrainingList or removed from a project again.
                    if (training.IsCrashData)
                    {
                        continue;
                    }

                    // A false return and an exception both count as a failed load; only a
                    // successful load is followed by Save.
                    if (!training.LoadCoreObject())
                    {
                        loadFailedTrainingList.Add(training);
                        continue;
                    }

                    training.Save();
                }
                catch (SodaCoreException ex)
                {
                    var exCode = ex.ErrorCode;
                    if (exCode == -2147483519 || exCode == -2147483518)
                    {
                        // メモリ不足フラグをON
                        memErrFlg = true;
                    }

                    // 読み込みに失敗したオブジェクトはリストに格納する
                    loadFailedTrainingList.Add(training);
                }
                catch
                {
                    // 読み込みに失敗したオブジェクトはリストに格納する
                    loadFailedTrainingList.Add(training);
                }
            }

            // Coreメモリ不足が発生していない場合、起動時にLoad出来なかったオブジェクトの更新
            if (!memErrFlg)
            {
                // Each failed training is marked crashed, saved, and removed from the first
                // project whose ModelListItems contains it.
                foreach (var training in loadFailedTrainingList)
                {
                    training.IsCrashData = true;
                    training.Save();

                    foreach (var pi in projectItemList)
                    {
                        if (pi.Project.ModelListItems.Contains(training))
                        {
                            pi.Project.RemoveTrainingModel(training);
                            // The break stops at the first project, so a training listed in two
                            // projects is removed only from the first one.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the name and description edited on projectItem into project, stamps the update
        /// time with the current time converted for the current culture, and returns the result of
        /// project.Save(). A null argument returns false without saving.
        /// </summary>
        public bool SaveProject(Project project, ProjectItem projectItem)
        {
            if (project == null || projectItem == null)
            {
                return false;
            }

            project.Name = projectItem.Name;
            project.Description = projectItem.Description;
            project.UpdateTime = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            return project.Save();
        }

        /// <summary>
        /// プロジェクトリストからプロジェクト削除
        /// </summary>
        /// <param name="projectItemList">対象プロジェクトリスト</param>
        /// <param name="projectItem">消去対象プロジェクト</param>
        /// <returns>true:成功 false:失敗</returns>
        public bool RemoveProject(ObservableCollection<ProjectItem> projectItemList, ProjectItem projectItem)
        {
            var ret = true;

            if (projectItemList == null || projectItem == null)
            {
                return false;
            }

            // The list changes first: if projectItem is not in the list, nothing is deleted and
            // false is returned. If Delete fails afterwards, the item stays out of the list while
            // the method returns false. A null Project gives true after the list removal alone.
            ret = projectItemList.Remove(projectItem);
            if (!ret)
            {
                return ret;
            }

            if (projectItem.Project != null)
            {
                ret = projectItem.Project.Delete();
                if (!ret)
                {
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Assumes ti is held by one entry only, since the search stops at the first entry whose
        /// ProjectLearnItems contains it. That entry leaves learnedItems only when it is not a
        /// folder, so a folder stays in the list even when emptied.
        /// </summary>
        public void ListRemoveLearnedItem(ObservableCollection<ModelListItem> learnedItems, ModelListItemBase ti)
        {
            // 消す（一つであるという前提）
            ModelListItem targetItem = null;
            foreach (var li in learnedItems)
            {
                if (li.ProjectLearnItems.Contains(ti))
                {
                    li.ProjectLearnItems.Remove(ti);
                    targetItem = li;
                    break;
                }
            }

            if (targetItem != null && !targetItem.IsFolder)
            {
                learnedItems.Remove(targetItem);
            }
        }
        /// <summary>
        /// Packs training tm into a package at savePath. Returns false if tm lacks its
        /// indispensable files or if any step throws. File names that could not be packed are
        /// appended to errorPathList and do not by themselves make the result false.
        /// </summary>
        public bool ModelExport(Training tm, string savePath, List<string> errorPathList, string exportID, bool isAllFileExport)
        {
            var ret = true;
            try
            {
                // Last path segment of the training directory; the working copy uses the same
                // folder name.
                var originalFileName = FileUtility.GetFileName(tm.TrainingPath);

                var classFactory = tm.Core.ClassFactory;
                if (!tm.CheckIndispensableFile())
                {
                    return false;
                }
                // Packing below reads tm.UsingLeaningModel, so the full core object is loaded
                // first when it is not loaded yet.
                if (!tm.IsGetFullTrainingData)
                {
                    tm.LoadCoreObject();
                }

                var model = tm.UsingLeaningModel;
                ErrorInfoWrapper errorList = null;
                // Each export kind uses its own temporary folder name: export_temp,
                // dataset_export_temp or data_insight_export_temp. This matters because a full
                // model export calls DatasetExport while this folder still holds the model copy,
                // and a shared name would let DatasetExport's cleanup delete that copy.
                var workZipFilePath = Path.Combine(FileUtility.GetCoreWorkPath(), "export_temp");
                var workExportModelPath = Path.Combine(workZipFilePath, originalFileName);
                // A folder left over from an earlier run is removed so the copy starts from an
                // empty folder.
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
                //一時フォルダにモデルをコピーして作成
                FileUtility.CopyDirectory(tm.TrainingPath, workExportModelPath, true, Resources.IDS_DataInsight_SummaryFileName);
                // Every edit below goes to this reloaded copy, including the export ID, the
                // favorite flag and rewritten data paths. tm and its own directory are not changed
                // by them.
                var loadTraining = Training.LoadTraining(tm.Project, workExportModelPath);
                loadTraining.Save();

                var exportFilePath = SodaCoreWrapperUtility.ConvertPathStringWrap(savePath);
                SodaCoreWrapperUtility.ConvertPathStringWrap(workExportModelPath);

                //保存先をモデル直下に変更する
                var exportModelPath = SodaCoreWrapperUtility.ConvertPathStringWrap("");

                // For a training built from a dataset, the dataset is exported as a package file
                // inside the working copy, named by IDS_ModelExport_DatasetDirectoryName. The file
                // list below is taken after this, so that package is packed with the model.
                // ModelImport looks for a file of that name to bring the dataset back.
                if (isAllFileExport && tm.IsCreateFromDataset && tm.BaseDataset != null)
                {
                    loadTraining.BaseDataset = tm.BaseDataset;
                    var exportDatasetWorkPath =　Path.Combine(workExportModelPath,Resources.IDS_ModelExport_DatasetDirectoryName);
                    DatasetExport(loadTraining.BaseDataset, exportDatasetWorkPath, errorPathList, exportID, true);
                }

                // The package is opened only after the working copy and any embedded dataset
                // package are complete.
                var zipFile = ModelPackage.CreateInstance();
                zipFile.Open(exportFilePath, true);
                // Only top-level files of the working copy are listed; the loops below pack no
                // subdirectory of it.
                var files = FileUtility.GetFileList(workExportModelPath, SearchOption.TopDirectoryOnly);


                if (isAllFileExport)
                {
                    //モデル結合、モデルUpdateモデルの配置

                    var result = zipFile.AddLearningModelDependencies(model, exportModelPath);
                    // Adds the models this one depends on. Any error info returned is searched for
                    // an ErrorPathList entry whose items each carry an ErrorPath string, and every
                    // such string is appended to errorPathList.
                    if (result != null)
                    {
                        errorList = result.ErrorInfo;
                    }
                    if (errorList != null)
                    {
                        // The keys are built as core string objects because GetForKey takes one.
                        // The presence check below compares plain strings taken from the key list.
                        var errorPathNameString = classFactory.CreateObject(typeof(CoreStringWrapper)) as CoreStringWrapper;
                        errorPathNameString.SetStr("ErrorPathList");

                        var errorPathString = classFactory.CreateObject(typeof(CoreStringWrapper)) as CoreStringWrapper;
                        errorPathString.SetStr("ErrorPath");

                        var errorKeyList = errorList.GetKeyList();
                        // Without an ErrorPathList key, the error info adds nothing to
                        // errorPathList.
                        var isExist = errorKeyList.ToStringList().Contains("ErrorPathList");
                        if (isExist)
                        {
                            var errorPathInfoList = errorList.GetForKey(errorPathNameString).GetErrorInfoList();
                            for (int i = 0; i < errorPathInfoList.GetCount(); i++)
                            {
                                var errorPath = errorPathInfoList.GetAt(i).GetForKey(errorPathString).GetString();
                                errorPathList.Add(errorPath);
                            }
                        }
                    }
                    // Extra data files go under the reference directory, in learn_src and eval_src
                    // subfolders. Each branch below packs a file only if it exists and has a
                    // rooted path, then rewrites the stored path to its place in the package. For
                    // example, a rooted path ending in train.csv becomes
                    // Path.Combine(IDS_ModelExport_RefDirName, "learn_src", "train.csv").
                    var learnExportPathString = Path.Combine(Resources.IDS_ModelExport_RefDirName, "learn_src");
                    var evalExportPathString = Path.Combine(Resources.IDS_ModelExport_RefDirName, "eval_src");
                    var learnExportPath = SodaCoreWrapperUtility.ConvertPathStringWrap(learnExportPathString);
                    var evalExportPath = SodaCoreWrapperUtility.ConvertPathStringWrap(evalExportPathString);
                    // Only the first matching branch runs, in this order: data combine, model
                    // update, cross-validation, specified evaluation file, and otherwise the
                    // original training data path.
                    PathString learningAdditionalDataFile = null;
                    string learningDataFilename = string.Empty;
                    PathString evaluationAdditionalDataFile = null;
                    string evaluationDataFilename = string.Empty;

                    //データ分割しか指定しなかった場合、複数学習データがある場合はdataCombineの値を利用する。
                    //モデル更新かクロスバリデーション時のどちらにも当てはまらない場合はdataCombineの値を利用して処理を行う。

                    if (loadTraining.IsUseDataCombine)
                    {
                        //学習データ、評価データの絶対パスに置き換える。
                        if (FileUtility.ExistsFile(loadTraining.DataCombineSourceFilePath) && Path.IsPathRooted(loadTraining.DataCombineSourceFilePath))
                        {
                            // In data-combine mode only DataCombineSourceFilePath is packed, plus
                            // DataCombineSourceEvalPath when an evaluation file is specified. A
                            // missing or relative file is skipped here without any entry in
                            // errorPathList.
                            learningAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.DataCombineSourceFilePath);
                            zipFile.AddItem(learnExportPath, learningAdditionalDataFile);
                            learningDataFilename = FileUtility.GetFileName(loadTraining.DataCombineSourceFilePath);

                            // LearningData も絶対パスから相対パスに変換
                            loadTraining.DataCombineSourceFilePath = Path.Combine(learnExportPathString, learningDataFilename);
                        }
                        if (loadTraining.IsSpecifiedEvaluationFile &&
                            FileUtility.ExistsFile(loadTraining.DataCombineSourceEvalPath) &&
                            Path.IsPathRooted(loadTraining.DataCombineSourceEvalPath))
                        {
                            evaluationAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.DataCombineSourceEvalPath);
                            zipFile.AddItem(evalExportPath, evaluationAdditionalDataFile);
                            evaluationDataFilename = FileUtility.GetFileName(loadTraining.DataCombineSourceEvalPath);
                            // LearningData も絶対パスから相対パスに変換
                            loadTraining.DataCombineSourceEvalPath = Path.Combine(evalExportPathString, evaluationDataFilename);
                        }
                    }
                    else if (loadTraining.IsModelUpdateModel)
                    {
                        //モデル更新モデルの場合は参照ディレクトリにコピー元のディレクトリをパッキングする
                        var refDir = Path.Combine(loadTraining.TrainingPath, Resources.IDS_ModelExport_RefDirName);

                        // The whole reference directory of a model-update model is packed.
                        // Expected files that are absent are reported by name in errorPathList,
                        // and if the directory itself is missing, both data files are reported.
                        if (FileUtility.ExistsDirectory(refDir))
                        {
                            zipFile.AddItem(exportModelPath, PathString.FromString(refDir));
                            if (!FileUtility.ExistsFile(loadTraining.TrainingDataPath))
                            {
                                // 正しくパッキングができていないので、親データも指定しておく
                                errorPathList.Add(FileUtility.GetFileName(loadTraining.TrainingDataPath));
                            }
                            if (!FileUtility.ExistsFile(loadTraining.EvalutionDataPath))
                            {
                                // 正しくパッキングができていないので、親データも指定しておく
                                errorPathList.Add(FileUtility.GetFileName(loadTraining.EvalutionDataPath));
                            }
                            // With the range-picking evaluation policy, the combined output file
                            // under the model-update export path must also exist; otherwise its
                            // resource name is reported.
                            if (loadTraining.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                            {
                                string exportDirPath = Path.Combine(loadTraining.TrainingPath, FileUtility.GetExportModelUpdateAllPath());
                                string outputPath = Path.Combine(exportDirPath, Resources.IDS_ModelUpdate_AllOutputFileName);
                                if (!FileUtility.ExistsFile(outputPath))
                                {
                                    // 正しくパッキングができていないので、親データも指定しておく
                                    errorPathList.Add(Resources.IDS_ModelUpdate_AllOutputFileName);
                                }
                            }
                        }
                        else
                        {
                            // 正しくパッキングができていないので、親データも指定しておく
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.TrainingDataPath));
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.EvalutionDataPath));
                        }
                    }
                    //クロスバリデーションを指定していた場合は一時ディレクトリに学習データのみ配置する。各ファイルパスを
                    //変更し、複数学習データをエクスポートした場合は、"文件名がSodaで元々利用されていたファイル名と競合していないか"は考慮しない。
                    else if (loadTraining.IsCrossValidation)
                    {
                        //学習データの絶対パスに置き換える。
                        if (FileUtility.ExistsFile(loadTraining.TrainingDataPath) && Path.IsPathRooted(loadTraining.TrainingDataPath))
                        {
                            // For cross-validation only the training data is packed. A missing or
                            // relative path is reported unless the training was created from a
                            // dataset.
                            learningAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.TrainingDataPath);
                            zipFile.AddItem(learnExportPath, learningAdditionalDataFile);
                            learningDataFilename = FileUtility.GetFileName(loadTraining.TrainingDataPath);

                            // LearningData も絶対パスから相対パスに変換
                            loadTraining.TrainingDataPath = Path.Combine(learnExportPathString, learningDataFilename);
                        }
                        //学習データを元データセットから作成した場合は保存できない
                        else if (!loadTraining.IsCreateFromDataset)
                        {
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.TrainingDataPath));
                        }

                    }
                    //評価データを指定していた場合は一時ディレクトリに学習データ、評価データ配置し、
                    //それぞれの絶対パスを変更する。
                    else if (loadTraining.IsSpecifiedEvaluationFile)
                    {
                        //学習データの絶対パスに置き換える。
                        if (FileUtility.ExistsFile(loadTraining.TrainingDataPath) && Path.IsPathRooted(loadTraining.TrainingDataPath))
                        {
                            // Training and evaluation files are handled independently, so one can
                            // be packed while the other is reported.
                            learningAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.TrainingDataPath);
                            zipFile.AddItem(learnExportPath, learningAdditionalDataFile);
                            learningDataFilename = FileUtility.GetFileName(loadTraining.TrainingDataPath);

                            // LearningData も絶対パスから相対パスに変換
                            loadTraining.TrainingDataPath = Path.Combine(learnExportPathString, learningDataFilename);
                        }
                        //学習データを元データセットから作成した場合は保存できない
                        else if (!loadTraining.IsCreateFromDataset)
                        {
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.TrainingDataPath));

                        }

                        //評価データの絶対パスに置き換える。
                        if (FileUtility.ExistsFile(loadTraining.EvalutionDataPath) && Path.IsPathRooted(loadTraining.EvalutionDataPath))
                        {
                            evaluationAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.EvalutionDataPath);
                            zipFile.AddItem(evalExportPath, evaluationAdditionalDataFile);
                            evaluationDataFilename = FileUtility.GetFileName(loadTraining.EvalutionDataPath);

                            // evalutionDataFilename も絶対パスから相対パスに変換
                            loadTraining.EvalutionDataPath = Path.Combine(evalExportPathString, evaluationDataFilename);
                        }
                        //学習データを元データセットから作成した場合は保存できない
                        else if (!loadTraining.IsCreateFromDataset)
                        {
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.EvalutionDataPath));

                        }
                    }
                    else
                    {
                        //学習データのパスを指定しない場合は、学習データのパスをチェックし、絶対パスの場合は、相対パスに変更して収集する
                        if (FileUtility.ExistsFile(loadTraining.OriginalTrainingDataPath) && Path.IsPathRooted(loadTraining.OriginalTrainingDataPath))
                        {
                            // Without any special mode, the original training data path follows
                            // the same existing-and-rooted rule.
                            learningAdditionalDataFile = SodaCoreWrapperUtility.ConvertPathStringWrap(loadTraining.OriginalTrainingDataPath);
                            zipFile.AddItem(learnExportPath, learningAdditionalDataFile);
                            learningDataFilename = FileUtility.GetFileName(loadTraining.OriginalTrainingDataPath);

                            // LearningData も絶対パスから相対パスに変換
                            loadTraining.OriginalTrainingDataPath = Path.Combine(learnExportPathString, learningDataFilename);
                        }
                        //学習データを元データセットから作成した場合は保存できない
                        else if (!loadTraining.IsCreateFromDataset)
                        {
                            errorPathList.Add(FileUtility.GetFileName(loadTraining.OriginalTrainingDataPath));

                        }
                    }

                    //エクスポートした後は、EventIDを更新し、最新のモデル状態にしておく
                    loadTraining.ModelExportID = exportID;
                    // The copy gets the new export ID, cleared export path info and its favorite
                    // flag turned off. It is saved before the loop below adds its files to the
                    // package.
                    loadTraining.ExportModelPathInfoClear();

                    //エクスポートモデルでお気に入りの登録は解除する。
                    loadTraining.IsFavorite = false;

                    loadTraining.Save();

                    // Every top-level file of the copy goes to the same package path, including an
                    // embedded dataset package.
                    foreach (var file in files)
                    {
                        var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                        zipFile.AddItem(exportModelPath, exportPathFile);
                    }
                }
                else
                {
                    //エクスポートした後は、EventIDを更新し、最新のモデル状態にしておく
                    loadTraining.ModelExportID = exportID;
                    loadTraining.ExportModelPathInfoClear();
                    //エクスポートモデルでお気に入りの登録は解除する。
                    loadTraining.IsFavorite = false;
                    loadTraining.Save();

                    // A partial export packs only the six named core files. ModelImport accepts a
                    // package only if it holds LearningModel.dat, model.xml and at least one file
                    // from each of the evaluation and analysis pairs, so this set covers what an
                    // import requires.
                    foreach (var file in files)
                    {
                        string fileName = FileUtility.GetFileName(file);

                        if (fileName.Equals("LearningModel.dat") ||
                            fileName.Equals("EvaluationResult.dat") ||
                            fileName.Equals("CompareEvaluationResult.dat") ||
                            fileName.Equals("AnalysisResult.dat") ||
                            fileName.Equals("CompareAnalysisResult.dat") ||
                            fileName.Equals("model.xml"))
                        {

                            var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                            zipFile.AddItem(exportModelPath, exportPathFile);
                        }
                    }
                }
                // The temporary folder is removed only on success. If an earlier step throws, the
                // folder stays until the next export of this kind deletes it at the start.
                zipFile.Close(true);
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Unpacks a model package into a new folder under emptyPrpject and loads it as tm. If the
        /// package embeds a dataset package, that is imported into emptyDatasetProject as dt.
        /// Returns false when required entries are missing, when loading fails, or when anything
        /// throws; in the throw case tm is set to null.
        /// </summary>
        public bool ModelImport(string importZipPath, Project emptyPrpject, Project emptyDatasetProject, out Training tm, out DataSet dt)
        {
            var ret = true;
            tm = null;
            dt = null;
            try
            {
                var currentTime = DateTime.Now;
                // A millisecond timestamp is the folder name, so imports into the same project get
                // separate folders unless they start in the same millisecond. An existing folder
                // of that name is deleted first.
                var nowFolderNm = currentTime.ToString("yyyyMMdd_HHmmss.fff");


                var unzipDirectoryPath = Path.Combine(emptyPrpject.ProjectPath, nowFolderNm);

                var factory = new SodaClassFactoryWrapper();
                var zipFileIns = (ModelPackage)factory.CreateObject(typeof(ModelPackage));
                var importZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                importZipFilePath.SetStr(importZipPath);
                var unZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                unZipFilePath.SetStr(unzipDirectoryPath);
                if (FileUtility.ExistsDirectory(unzipDirectoryPath))
                {
                    FileUtility.DeleteDirectory(unzipDirectoryPath);
                }

                zipFileIns.Open(importZipFilePath, false);
                var unzipPaths = zipFileIns.GetZipEntries().ToStringList();
                
                // Entry names are matched exactly, so the required files must sit at the package
                // root, which is where both export branches place them.
                var hasLearningModelDat = unzipPaths.Contains("LearningModel.dat");
                var hasEvaluationResultDat = unzipPaths.Contains("EvaluationResult.dat") || unzipPaths.Contains("CompareEvaluationResult.dat");
                var hasAnalysisResultDat = unzipPaths.Contains("AnalysisResult.dat") || unzipPaths.Contains("CompareAnalysisResult.dat");
                var hasModelXMLFile = unzipPaths.Contains("model.xml");

                // A package lacking any required file is closed without being extracted, so no
                // folder is left behind.
                if (hasLearningModelDat && hasEvaluationResultDat && hasAnalysisResultDat && hasModelXMLFile)
                {
                    zipFileIns.ExtractAll(unZipFilePath);
                    zipFileIns.Close(false);
                    
                    var userProjectDirectoryPath = Path.Combine(emptyPrpject.ProjectPath, nowFolderNm);

                    tm = Training.LoadTraining(emptyPrpject, unzipDirectoryPath);
                    if (tm == null)
                    {
                        FileUtility.DeleteDirectory(unzipDirectoryPath);
                        ret = false;
                    }

                    // The embedded dataset package is imported and then deleted, so it does not
                    // stay among the training's files. DatasetImport's result is not checked; dt
                    // is whatever that call produced.
                    var dtZipPath = Path.Combine(tm.TrainingPath, Resources.IDS_ModelExport_DatasetDirectoryName);
                    if (tm.IsCreateFromDataset && FileUtility.ExistsFile(dtZipPath))
                    {
                        DatasetImport(dtZipPath, emptyDatasetProject, out dt);
                        FileUtility.DeleteFile(dtZipPath);
                    }
                }
                else
                {
                    ret = false;
                    zipFileIns.Close(false);
                }
            }
            catch
            {
                ret = false;
                tm = null;
            }

            return ret;
        }

        /// <summary>
        /// Packs dataset dt into a package at savePath, in the same copy, edit and pack order as
        /// ModelExport. ModelExport and DataInsightExport also call it with a path inside their
        /// working copies to embed a base dataset.
        /// </summary>
        public bool DatasetExport(DataSet dt, string savePath, List<string> errorPathList, string exportID, bool isAllFileExport)
        {
            var ret = true;
            try
            {
                var originalFileName = FileUtility.GetFileName(dt.DatasetPath);

                var classFactory = dt.DatasetUtility.ClassFactory;
                if (!dt.CheckIndispensableFile())
                {
                    return false;
                }

                var workZipFilePath = Path.Combine(FileUtility.GetCoreWorkPath(), "dataset_export_temp");
                var workExportModelPath = Path.Combine(workZipFilePath, originalFileName);
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
                //一時フォルダにモデルをコピーして作成
                FileUtility.CopyDirectory(dt.DatasetPath, workExportModelPath, true);
                // The copy is reloaded and saved before any edits, so the edits below never reach
                // dt's own directory.
                var exportDatasetObj = DataSet.LoadDataset(dt.Project, workExportModelPath);
                exportDatasetObj.Save();
                var exportFilePath = SodaCoreWrapperUtility.ConvertPathStringWrap(savePath);
                SodaCoreWrapperUtility.ConvertPathStringWrap(workExportModelPath);

                //保存先をモデル直下に変更する
                var exportModelPath = SodaCoreWrapperUtility.ConvertPathStringWrap("");

                var zipFile = ModelPackage.CreateInstance();
                zipFile.Open(exportFilePath, true);
                var files = FileUtility.GetFileList(workExportModelPath, SearchOption.TopDirectoryOnly);
                if (isAllFileExport)
                {
                    var exportDatasetSourceFilePath = Path.Combine(Resources.IDS_ModelExport_RefDirName, Resources.IDS_DatasetExport_RefDirName);
                    var exportDatasetSourcePath = PathString.FromString(exportDatasetSourceFilePath);
                    List<string> modifiedDatasetPaths = new List<string>();
                    // Each related source file that exists is packed under the dataset reference
                    // directory and its path inside the package is recorded. Missing files are
                    // reported by name in errorPathList.
                    foreach (var filePath in exportDatasetObj.RelationDatasetSourcePathList)
                    {
                        if (FileUtility.ExistsFile(filePath))
                        {
                            var sourceFilePath = PathString.FromString(filePath);
                            zipFile.AddItem(exportDatasetSourcePath, sourceFilePath);
                            var fileName = FileUtility.GetFileName(filePath);
                            modifiedDatasetPaths.Add(Path.Combine(exportDatasetSourceFilePath, fileName));
                        }
                        else
                        {
                            errorPathList.Add(FileUtility.GetFileName(filePath));
                        }
                    }

                    // DatasetSourcePathList is rebuilt from the recorded paths only, so missing
                    // source files drop out of the exported list. For example, three related files
                    // with one missing leave two relative paths.
                    exportDatasetObj.DatasetSourcePathList.Clear();
                    modifiedDatasetPaths.ForEach((path) =>
                    {
                        exportDatasetObj.DatasetSourcePathList.Add(path);
                    });
                    //エクスポートした後は、EventIDを更新し、最新のモデル状態にしておく
                    exportDatasetObj.DatasetExportId = exportID;
                    exportDatasetObj.ExportPathInfoClear();
                    //エクスポートモデルでお気に入りの登録は解除する。
                    exportDatasetObj.IsFavorite = false;
                    exportDatasetObj.Save();

                    foreach (var file in files)
                    {
                        var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                        zipFile.AddItem(exportModelPath, exportPathFile);
                    }
                }
                else
                {
                    //エクスポートした後は、EventIDを更新し、最新のモデル状態にしておく
                    exportDatasetObj.DatasetExportId = exportID;
                    //エクスポートモデルでお気に入りの登録は解除する。
                    exportDatasetObj.IsFavorite = false;
                    exportDatasetObj.ExportPathInfoClear();
                    exportDatasetObj.Save();

                    foreach (var file in files)
                    {
                        string fileName = FileUtility.GetFileName(file);

                        // A partial export packs only dataset.xml and the content file, the same
                        // two entries DatasetImport requires.
                        if (fileName.Equals("dataset.xml") || fileName.Equals(Resources.IDS_Dataset_ContentName))
                        {
                            var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                            zipFile.AddItem(exportModelPath, exportPathFile);
                        }
                    }
                }

                zipFile.Close(true);
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Unpacks a dataset package into a timestamp-named folder under emptyPrpject. It requires
        /// dataset.xml and the content entry at the root, then loads the dataset and its core
        /// object. Exceptions are logged and reported as false with dt null.
        /// </summary>
        public bool DatasetImport(string importZipPath, Project emptyPrpject, out DataSet dt)
        {
            var ret = true;
            dt = null;
            try
            {
                var currentTime = DateTime.Now;
                var nowFolderNm = currentTime.ToString("yyyyMMdd_HHmmss.fff");


                var unzipDirectoryPath = Path.Combine(emptyPrpject.ProjectPath, nowFolderNm);

                var factory = new SodaClassFactoryWrapper();
                var zipFileIns = (ModelPackage)factory.CreateObject(typeof(ModelPackage));
                var importZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                importZipFilePath.SetStr(importZipPath);
                var unZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                unZipFilePath.SetStr(unzipDirectoryPath);
                if (FileUtility.ExistsDirectory(unzipDirectoryPath))
                {
                    FileUtility.DeleteDirectory(unzipDirectoryPath);
                }

                zipFileIns.Open(importZipFilePath, false);
                var unzipPaths = zipFileIns.GetZipEntries().ToStringList();
                var hasDatasetXmlData = unzipPaths.Contains("dataset.xml");
                var hasContent = unzipPaths.Contains(Resources.IDS_Dataset_ContentName);

                if (hasDatasetXmlData && hasContent)
                {
                    zipFileIns.ExtractAll(unZipFilePath);
                    zipFileIns.Close(false);
                    var userProjectDirectoryPath = Path.Combine(emptyPrpject.ProjectPath, nowFolderNm);

                    dt = DataSet.LoadDataset(emptyPrpject, unzipDirectoryPath);
                    // A dataset that loads but whose core object does not returns false at once,
                    // without removing the extracted folder.
                    if (dt != null && !dt.LoadCoreObject())
                    {
                        return false;
                    }

                    // A null load removes the extracted folder again.
                    if (dt == null)
                    {
                        FileUtility.DeleteDirectory(unzipDirectoryPath);
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                    zipFileIns.Close(false);
                }
            }
            catch (Exception e)
            {
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ModelSettingModel - DatasetImport ErrorMessage = '{0}'", message));
                ret = false;
                dt = null;
            }

            return ret;
        }

        /// <summary>
        /// Packs data insight di the way ModelExport packs a training. It embeds a dataset package
        /// when the insight was created from a dataset and a full export is requested.
        /// </summary>
        public bool DataInsightExport(DataInsight di, string zipFilePath, List<string> errorPathList, string exportID, bool isAllFileExport)
        {
            var ret = true;
            try
            {
                var originalFileName = FileUtility.GetFileName(di.TrainingPath);

                var classFactory = di.CoreIns.ClassFactory;
                if (!di.CheckIndispensableFile())
                {
                    return false;
                }

                var workZipFilePath = Path.Combine(FileUtility.GetCoreWorkPath(), "data_insight_export_temp");
                var workExportModelPath = Path.Combine(workZipFilePath, originalFileName);
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
                //一時フォルダにモデルをコピーして作成
                FileUtility.CopyDirectory(di.TrainingPath, workExportModelPath, true);
                var loadDataInsight = DataInsight.LoadTraining(di.Project, workExportModelPath);
                loadDataInsight.Save();

                var exportFilePath = SodaCoreWrapperUtility.ConvertPathStringWrap(zipFilePath);
                SodaCoreWrapperUtility.ConvertPathStringWrap(workExportModelPath);

                //保存先をモデル直下に変更する
                var exportModelPath = SodaCoreWrapperUtility.ConvertPathStringWrap("");


                if (isAllFileExport && di.IsCreateFromDataset && di.BaseDataset != null)
                {
                    loadDataInsight.BaseDataset = di.BaseDataset;
                    var exportDatasetWorkPath = Path.Combine(workExportModelPath, Resources.IDS_ModelExport_DatasetDirectoryName);
                    DatasetExport(loadDataInsight.BaseDataset, exportDatasetWorkPath, errorPathList, exportID, true);
                }

                var zipFile = ModelPackage.CreateInstance();
                zipFile.Open(exportFilePath, true);
                List<string> files = FileUtility.GetFileList(workExportModelPath, SearchOption.TopDirectoryOnly);

                // Unlike ModelExport, the export ID, the cleared path info and the favorite flag
                // are written and saved once before either branch, so full and partial packages
                // both carry them.
                loadDataInsight.ModelExportID = exportID;
                loadDataInsight.ExportModelPathInfoClear();
                loadDataInsight.IsFavorite = false;
                loadDataInsight.Save();

                if (isAllFileExport)
                {
                    foreach (var file in files)
                    {
                        var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                        zipFile.AddItem(exportModelPath, exportPathFile);
                    }
                }
                else
                {
                    foreach (var file in files)
                    {
                        string fileName = FileUtility.GetFileName(file);
                        // A partial export keeps insight.xml, insight.json and the per-index JSON
                        // files. Each pattern is unanchored and needs a digit right before the
                        // suffix, so 0_summary.json or 12_univariate.json both match.
                        var regexPattern = $"{"\\d"}_summary.json";
                        var regexPatternUni = $"{"\\d"}_univariate.json";
                        var regexPatternMulti = $"{"\\d"}_multivariate.json";

                        if (fileName.Equals("insight.xml") ||
                            fileName.Equals("insight.json") ||
                            Regex.IsMatch(fileName, regexPattern) ||
                            Regex.IsMatch(fileName, regexPatternUni) ||
                            Regex.IsMatch(fileName, regexPatternMulti))
                        {

                            var exportPathFile = SodaCoreWrapperUtility.ConvertPathStringWrap(file);
                            zipFile.AddItem(exportModelPath, exportPathFile);
                        }
                    }
                }

                zipFile.Close(true);
                if (FileUtility.ExistsDirectory(workZipFilePath))
                {
                    FileUtility.DeleteDirectory(workZipFilePath);
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Unpacks a data insight package. It needs insight.xml plus either insight.json or all
        /// three kinds of per-index JSON files, and failures are logged and reported as false with
        /// di null.
        /// </summary>
        public bool DataInsightImport(string importZipPath, Project emptyPrpject, out DataInsight di)
        {
            var ret = true;
            di = null;
            try
            {
                var currentTime = DateTime.Now;
                var nowFolderNm = currentTime.ToString("yyyyMMdd_HHmmss.fff");


                var unzipDirectoryPath = Path.Combine(emptyPrpject.ProjectPath, nowFolderNm);

                var factory = new SodaClassFactoryWrapper();
                var zipFileIns = (ModelPackage)factory.CreateObject(typeof(ModelPackage));
                var importZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                importZipFilePath.SetStr(importZipPath);
                var unZipFilePath = (PathString)factory.CreateObject(typeof(PathString));
                unZipFilePath.SetStr(unzipDirectoryPath);
                if (FileUtility.ExistsDirectory(unzipDirectoryPath))
                {
                    FileUtility.DeleteDirectory(unzipDirectoryPath);
                }

                zipFileIns.Open(importZipFilePath, false);
                var unzipPaths = zipFileIns.GetZipEntries().ToStringList();
                var hasJsonFile = unzipPaths.Contains("insight.json");
                // Each of the three patterns must match some entry. For example, summary and
                // univariate files without a multivariate one make this false.
                var hasJsonOldFile =
                    unzipPaths.Any(path => Regex.IsMatch(path, $"{"\\d"}_summary.json"))
                    && unzipPaths.Any(path => Regex.IsMatch(path, $"{"\\d"}_univariate.json"))
                    && unzipPaths.Any(path => Regex.IsMatch(path, $"{"\\d"}_multivariate.json"));
                var hasXmlFile = unzipPaths.Contains("insight.xml");

                if (hasXmlFile && (hasJsonFile || hasJsonOldFile))
                {
                    zipFileIns.ExtractAll(unZipFilePath);
                    zipFileIns.Close(false);
                    // Given the check above, this runs exactly when insight.json is present. If
                    // insight.json is absent, the older file set must have matched and the
                    // condition is false. InsightMigrationManager then runs on the extracted
                    // insight.xml before the object is loaded.
                    if (hasJsonFile || !hasJsonOldFile)
                    {
                        var path = Path.Combine(unzipDirectoryPath, "insight.xml");
                        var manager = new InsightMigrationManager();
                        manager.Execute(path);
                    }
                    // Unlike DatasetImport, no core object is loaded here; only a null result
                    // counts as failure.
                    di = DataInsight.LoadTraining(emptyPrpject, unzipDirectoryPath);
                    if (di == null)
                    {
                        FileUtility.DeleteDirectory(unzipDirectoryPath);
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                    zipFileIns.Close(false);
                }
            }
            catch (Exception e)
            {
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ModelSettingModel - DataInsightImport ErrorMessage = '{0}'",
                    message));
                ret = false;
                di = null;
            }

            return ret;
        }

        /// <summary>
        /// 渡されたモデルリストのお気に入りモデルのみのリストを返却する
        /// </summary>
        /// <param name="targetCollection">対象となるモデルリスト</param>
        /// <returns>お気に入りリスト</returns>
        public List<ModelListItem> GetFavoriteModelListItemCollection(
            ObservableCollection<ModelListItem> targetCollection)
        {
            // Builds a new list on each call and leaves the collection unchanged. Each favorite
            // child of a folder becomes a new non-folder ModelListItem, flagged
            // IsFavoriteOutFolderItem and keeping the folder's Type. Other entries are added as
            // the same instance when any of their children is a favorite.
            var favoriteModelSettingCollection = new List<ModelListItem>();
            try
            {
                foreach (var setting in targetCollection)
                {
                    // フォルダの場合はフォルダ内のお気に入りをお気に入りリストに積む
                    if (setting.IsFolder)
                    {
                        foreach (var ti in setting.ProjectLearnItems)
                        {
                            if (ti.IsFavoriteItem)
                            {
                                var newFavoriteModelItem = new ModelListItem(false, ti, setting.Type);
                                newFavoriteModelItem.IsFavoriteOutFolderItem = true;

                                favoriteModelSettingCollection.Add(newFavoriteModelItem);
                            }
                        }
                    }
                    else
                    {
                        // フォルダでない場合はお気に入りリストにそのアイテムが入っていたらお気に入りにリストに追加する

                        if (setting.ProjectLearnItems.Any(pi => pi.IsFavoriteItem))
                        {
                            favoriteModelSettingCollection.Add(setting);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception, the items gathered so far are still returned.
                Logger.Error(string.Format("[Error] GetFavoriteModelListItemCollection ErrorMessage = {0}",
                    e.Message));
            }

            return favoriteModelSettingCollection;
        }
    }
}
