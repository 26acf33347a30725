/*
 * Empty base model for wizard pages, holding no state or behavior.
 */
namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// ウィザードのベース
    /// </summary>
    public class TemplateWizardPageBaseModel
    {
        public TemplateWizardPageBaseModel()
        {
        }
    }
}
