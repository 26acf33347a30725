// Stand-in for the native SodaCore engine: the model package (zip) interface.
using System;
using sodacore.Engine;

namespace sodacore
{
    public unsafe partial struct ModelPackage_i
    {
        private IntPtr self;
        private ModelPackage O => (ModelPackage)Native.Target(self);

        public static ModelPackage_i* Create() => Native.New<ModelPackage_i>(new ModelPackage());

        public int Open(string path, bool write)
        {
            var o = O;
            return Run(() => o.Open(path, write));
        }

        public int AddItem(string dir, string source)
        {
            var o = O;
            return Run(() => o.AddItem(dir, source));
        }

        public int AddLearningModelDependencies(LearningModel_i* model, string dir, ErrorInfo_i** errors)
        {
            try
            {
                *errors = Native.New<ErrorInfo_i>(O.AddLearningModelDependencies((LearningModel)Native.Target(model), dir));
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *errors = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int GetZipEntries(CoreStringList_i** entries)
        {
            try
            {
                *entries = Native.New<CoreStringList_i>(O.Entries());
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                *entries = null;
                return ErrorInfo.Fail(e);
            }
        }

        public int ExtractAll(string dir)
        {
            var o = O;
            return Run(() => o.ExtractAll(dir));
        }

        public int Close(bool commit)
        {
            var o = O;
            return Run(() => o.Close(commit));
        }

        private static int Run(Action a)
        {
            try
            {
                a();
                return ResultCodes.S_OK;
            }
            catch (Exception e)
            {
                return ErrorInfo.Fail(e);
            }
        }
    }
}
