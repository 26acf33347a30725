namespace SodaGui.Utility
{
    public static class ObjectExtension
    {
        /// <summary>
        /// 指定の型にキャストします。キャストできなければnullを返します(as 演算子と同じ)。
        /// </summary>
        public static T As<T>(this object obj) where T : class
        {
            return obj as T;
        }
    }
}
