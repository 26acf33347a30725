/*
 * Shared bindable holder for the select-and-delete setting. GetInstance creates one instance on
 * its first call and returns that same instance afterwards, so callers of GetInstance share the
 * same IsSelectAndDelete value. The setter raises a change notification on every assignment, even
 * when the value is unchanged.
 */
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Common
{
    public class ObservableSettingManager : BindableBase
    {
        // インスタンスを唯一持つ::
        private static ObservableSettingManager mgr = null;
        // プロパティ::
        bool isSelectAndDelete;


        //　初回参照時に唯一のインスタンスを生成::
        public static ObservableSettingManager GetInstance()
        {
            if (mgr == null)
            {
                mgr = new ObservableSettingManager();
            }
            return mgr;
        }

        // IsSelectAndDelete IsSelectAndDeleteを制御するプロパティ
        public bool IsSelectAndDelete
        {
            get { return isSelectAndDelete; }
            set
            {
                isSelectAndDelete = value;
                NotifyPropertyChanged("IsSelectAndDelete");
            }
        }

        public ObservableSettingManager() { }
    }
}
