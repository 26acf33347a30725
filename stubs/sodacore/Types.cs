// Stand-in for the native SodaCore engine (sodacore.dll): plain native types the wrapper names.
namespace sodacore
{
    /// <summary>出力ファイル形式 (エンジン側の ID)。</summary>
    public enum FileOutputFormatIDs
    {
        Unknown = 0,
        CSV = 1,
        TSV = 2
    }

    /// <summary>インタフェーススマートポインタの基底 (SodaIFPtr&lt;T&gt;)。</summary>
    public unsafe struct SodaIFPtrBase
    {
        public void* p;
    }

    /// <summary>インタフェーススマートポインタ SodaIFPtr&lt;T&gt;。</summary>
    public unsafe struct SodaIFPtr<T> where T : unmanaged
    {
        public T* p;
    }
}
