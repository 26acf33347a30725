/*
 * Creates engine objects by wrapper type. The constructor makes the native class factory around a
 * new ClassFactory. CreateObject compares the requested type with a fixed set of wrapper types,
 * asks the factory for the object by class name and wraps the pointer. It throws for any other
 * type.
 */
using System;

namespace SodaCoreWrapper
{
    /// <summary>エンジンのオブジェクトを作るクラスファクトリです。</summary>
    public class SodaClassFactoryWrapper : SodaIFWrapper
    {
        public unsafe SodaClassFactoryWrapper()
            : base(sodacore.Native.New<sodacore.SodaClassFactory_i>(new sodacore.Engine.ClassFactory()))
        {
        }

        /// <summary>ラッパーの型に対応するエンジンオブジェクトを作り、そのラッパーを返します。</summary>
        public unsafe object CreateObject(Type type)
        {
            var f = IF<sodacore.SodaClassFactory_i>();
            // Type equality is exact, so a subclass of a listed wrapper does not match.
            if (type == typeof(CoreStringWrapper))
            {
                sodacore.CoreString_i* p;
                // Check throws on a negative result, so p is wrapped only after success. The
                // branches below follow the same pattern.
                SodaError.Check(f->CreateObject("CoreString", &p));
                return new CoreStringWrapper(p);
            }
            if (type == typeof(PathStringWrapper))
            {
                sodacore.PathString_i* p;
                SodaError.Check(f->CreateObject("PathString", &p));
                return new PathStringWrapper(p);
            }
            // Both project types yield a DataAnalyzerProjectAsyncWrapper, created from the async
            // interface.
            if (type == typeof(DataAnalyzerProjectWrapper) || type == typeof(DataAnalyzerProjectAsyncWrapper))
            {
                sodacore.DataAnalyzerProjectAsync_i* p;
                SodaError.Check(f->CreateObject("DataAnalyzerProject", &p));
                return new DataAnalyzerProjectAsyncWrapper(p);
            }
            if (type == typeof(ColumnListWrapper))
            {
                sodacore.ColumnList_i* p;
                SodaError.Check(f->CreateObject("ColumnList", &p));
                return new ColumnListWrapper(p);
            }
            if (type == typeof(RowScannerWrapper))
            {
                sodacore.RowScanner_i* p;
                SodaError.Check(f->CreateObject("RowScanner", &p));
                return new RowScannerWrapper(p);
            }
            // Both listener types yield an AsyncNotificationSinkWrapper, built from the
            // SodaUnknown_i pointer.
            if (type == typeof(NotificationListenerWrapper) || type == typeof(AsyncNotificationSinkWrapper))
            {
                sodacore.SodaUnknown_i* p;
                SodaError.Check(f->CreateObject("NotificationListener", &p));
                return new AsyncNotificationSinkWrapper(p);
            }
            if (type == typeof(LibraryInfoWrapper))
            {
                sodacore.LibraryInfo_i* p;
                SodaError.Check(f->CreateObject("LibraryInfo", &p));
                return new LibraryInfoWrapper(p);
            }
            if (type == typeof(ModelPackageWrapper))
            {
                // ModelPackageWrapper is made by its own CreateInstance, without going through
                // this factory.
                return ModelPackageWrapper.CreateInstance();
            }
            // Any other type, or null, ends here. For example, null gives the message "Class not
            // found: " with nothing after it.
            throw new SodaCoreException((int)SodaResult.SODA_E_CLASSNOTFOUND, "Class not found: " + type?.Name);
        }
    }
}
