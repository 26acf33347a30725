// Stand-in for the native SodaCore engine (sodacore.dll): interface pointers.
// Every sodacore.Xxx_i is a pointer-sized struct whose only field is a GCHandle of a managed engine object,
// so "Xxx_i*" reads as it did in C++ and casts between interfaces of one object are safe.
using System;
using System.Runtime.InteropServices;

namespace sodacore
{
    /// <summary>インタフェースの実装クラスを示す (QueryInterface 用)。</summary>
    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class EngineClassAttribute : Attribute
    {
        public EngineClassAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    public static unsafe class Native
    {
        /// <summary>エンジンオブジェクトを指す新しいインタフェースポインタを作る。null なら null。</summary>
        public static T* New<T>(object target) where T : unmanaged
        {
            if (target == null)
            {
                return null;
            }
            var p = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
            *p = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return (T*)p;
        }

        public static object Target(IntPtr self)
        {
            return GCHandle.FromIntPtr(self).Target;
        }

        /// <summary>ポインタが指すエンジンオブジェクト。</summary>
        public static object Target(void* p)
        {
            return p == null ? null : Target(*(IntPtr*)p);
        }

        public static void Release(void* p)
        {
            if (p == null)
            {
                return;
            }
            GCHandle.FromIntPtr(*(IntPtr*)p).Free();
            Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>同じオブジェクトが T を実装していれば、T の新しいポインタを返す。</summary>
        public static T* QueryInterface<T>(void* p) where T : unmanaged
        {
            var target = Target(p);
            var attr = (EngineClassAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(EngineClassAttribute));
            if (target == null || attr == null || !attr.Type.IsInstanceOfType(target))
            {
                return null;
            }
            return New<T>(target);
        }
    }
}
