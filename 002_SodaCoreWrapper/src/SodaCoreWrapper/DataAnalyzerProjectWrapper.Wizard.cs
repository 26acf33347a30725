/*
 * Adds three project members: factories for the template-wizard manager and the custom-mode
 * manager, and a loader for saved process content. Each one wraps a native object fetched through
 * the project interface.
 */
namespace SodaCoreWrapper
{
    public partial class DataAnalyzerProjectWrapper
    {
        /// <summary>テンプレートウィザードの管理オブジェクトを作ります。</summary>
        public unsafe TemplateManagerWrapper CreateTemplateWizardManager()
        {
            return new TemplateManagerWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateTemplateWizardManager());
        }

        /// <summary>カスタムモードの管理オブジェクトを作ります。</summary>
        public unsafe CustomModeManagerWrapper CreateCustomModeManager()
        {
            return new CustomModeManagerWrapper(IF<sodacore.DataAnalyzerProject_i>()->CreateCustomModeManager());
        }

        /// <summary>保存した処理コンテンツを読みます。</summary>
        public unsafe ProcessContentWrapper LoadProcessContent(PathStringWrapper path)
        {
            // The engine writes the loaded object here. SodaError.Check throws on a failed load
            // before the pointer is wrapped.
            sodacore.ProcessContent_i* p;
            SodaError.Check(IF<sodacore.DataAnalyzerProject_i>()->LoadProcessContent(path.GetStr(), &p));
            return new ProcessContentWrapper(p);
        }
    }
}
