/*
 * Exception type for misuse on the managed side, such as calling into a wrapper after it was
 * disposed.
 */
using System;

namespace SodaCoreWrapper
{
    /// <summary>ラッパー側の誤り (解放済みのオブジェクトを使った等) を表します。エンジンの失敗は SodaCoreException です。</summary>
    public class SodaWrapperException : Exception
    {
        public SodaWrapperException(string message)
            : base(message)
        {
        }
    }
}
