/*
 * Builds and reads zip packages through a native ModelPackage_i. Going by the member summaries, a
 * package is created with CreateInstance and opened for writing or reading. A write package is
 * filled with AddItem and AddLearningModelDependencies, a read package is used with GetZipEntries
 * and ExtractAll, and either kind is then closed. Each step's native status goes through
 * SodaError.Check, so failures throw, and paths are converted with PathStringWrapper.Str.
 */
namespace SodaCoreWrapper
{
    /// <summary>モデル・データセット・インサイトのフォルダを zip にまとめるパッケージです。</summary>
    public class ModelPackageWrapper : SodaIFWrapper
    {
        /// <summary>AddLearningModelDependencies の結果。ErrorInfo は無かったファイルの一覧 (ErrorPathList)、なければ null。</summary>
        public class DependencyResult
        {
            internal DependencyResult(ErrorInfoWrapper errorInfo)
            {
                ErrorInfo = errorInfo;
            }

            /// <summary>
            /// Set once at construction and never changed.
            /// </summary>
            public ErrorInfoWrapper ErrorInfo { get; }
        }

        internal unsafe ModelPackageWrapper(sodacore.ModelPackage_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.ModelPackage_i* Package => IF<sodacore.ModelPackage_i>();

        public static unsafe ModelPackageWrapper CreateInstance()
        {
            // Wraps the native object from ModelPackage_i.Create without checking it for null.
            return new ModelPackageWrapper(sodacore.ModelPackage_i.Create());
        }

        /// <summary>開きます。forWrite なら Close(true) で書き出すパッケージ、そうでなければ読むパッケージ。</summary>
        public unsafe void Open(PathStringWrapper path, bool forWrite)
        {
            SodaError.Check(Package->Open(PathStringWrapper.Str(path), forWrite));
        }

        /// <summary>ファイル (フォルダなら中のファイルすべて) を、パッケージの中の dirInPackage に加えます。</summary>
        public unsafe void AddItem(PathStringWrapper dirInPackage, PathStringWrapper source)
        {
            SodaError.Check(Package->AddItem(PathStringWrapper.Str(dirInPackage), PathStringWrapper.Str(source)));
        }

        /// <summary>モデルが参照するデータファイルを加えます。</summary>
        public unsafe DependencyResult AddLearningModelDependencies(LearningModelWrapper model, PathStringWrapper dirInPackage)
        {
            sodacore.ErrorInfo_i* p;
            // A null model passes a null pointer; otherwise the wrapper's raw pointer is cast to
            // LearningModel_i. The error-info pointer is read only after Check passes.
            SodaError.Check(Package->AddLearningModelDependencies(model == null ? null : (sodacore.LearningModel_i*)model.m_pIF,
                PathStringWrapper.Str(dirInPackage), &p));
            // A null error pointer yields a DependencyResult whose ErrorInfo is null, never a null
            // result.
            return new DependencyResult(p == null ? null : new ErrorInfoWrapper(p));
        }

        public unsafe CoreStringListWrapper GetZipEntries()
        {
            sodacore.CoreStringList_i* p;
            SodaError.Check(Package->GetZipEntries(&p));
            return new CoreStringListWrapper(p);
        }

        public unsafe void ExtractAll(PathStringWrapper dir)
        {
            SodaError.Check(Package->ExtractAll(PathStringWrapper.Str(dir)));
        }

        /// <summary>閉じます。書き込み用で commit なら zip を書きます。</summary>
        public unsafe void Close(bool commit)
        {
            SodaError.Check(Package->Close(commit));
        }
    }
}
