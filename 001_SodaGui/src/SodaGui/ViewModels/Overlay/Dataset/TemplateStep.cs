/*
 * Holds one wizard step's title and two step-number images, one for the selected state and one for
 * the unselected state. IsOperation raises change notification, so a bound step indicator can
 * switch between the images.
 */
using SodaGui.ViewModels.Bases;
using System.Windows.Media.Imaging;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class TemplateStep : SharedPropertyBase
    {
        private bool isOperartion;
        public TemplateStep(string title, BitmapImage selectStepImage, BitmapImage noSelectStepImage)
        {
            this.Title = title;
            this.StepNumSelectImage = selectStepImage;
            this.StepNumNoSelectImage = noSelectStepImage;
        }
        public bool IsOperation
        {
            get { return this.isOperartion; }
            set { this.SetProperty(ref this.isOperartion, value); }
        }
        public BitmapImage StepNumSelectImage { get; private set; }
        public BitmapImage StepNumNoSelectImage { get; private set; }

        public string Title { get; private set; }
    }
}
