using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// プロパティ変更通知の基底クラス
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 値が変わったときだけフィールドを更新し、変更を通知する
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="storage">フィールド</param>
        /// <param name="value">新しい値</param>
        /// <param name="propertyName">プロパティ名（省略時は呼び出し元の名前）</param>
        /// <returns>値が変わった場合はtrue</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            this.NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// プロパティの変更を通知する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// View に ViewModel を結びつける
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="viewModel">ViewModel（DataContext になる）</param>
        protected void Bind(FrameworkElement view, object viewModel)
        {
            if (view == null) { return; }
            view.DataContext = viewModel;
        }
    }
}
