namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// 資料作成ウィザードの各ページのViewModel基底クラス
    /// </summary>
    public class CreateSlideWizardViewModelBase : WizardViewModelBase
    {
    }
}
