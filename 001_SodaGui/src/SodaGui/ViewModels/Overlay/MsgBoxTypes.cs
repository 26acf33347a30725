using System;
using System.Windows;

using SodaGui.Utility;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// MsgBox用の返答用オブジェクト
    /// </summary>
    public delegate void MsgResultDelegate(MsgResultState state, Object param);

    /// <summary>
    /// 表示ボタン状態
    /// </summary>
    public enum MsgButtonStyle
    {
        /// <summary>
        /// OK is the first member, so an unassigned style falls back to a single button.
        /// </summary>
        OK,                 // 中央にOKボタンのみ
        OKCancel            // OKとCancelが最大1対表示
    }

}
