/*
 * Holds one named influence group for display: its detail rows, a visibility flag, a scale point
 * count, an optional point distribution, a value range flag and a total score. Each settable state
 * property goes through SetProperty with its own name, so bound views are notified when it
 * changes. The constructor fills in display defaults, and detail rows are appended one at a time
 * through AddEffectivenessDetails.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Controls;

namespace SodaGui.Models
{
    using SodaGui.ViewModels.Items;

    using Properties = SodaGui.Properties;

    /// <summary>
    /// SetProperty comes from SharedPropertyBase, and the name string passed to it must match the
    /// property name for bindings to update.
    /// </summary>
    public class MultiEffectiveness : SharedPropertyBase
    {
        private bool isVisible;
        private double scalePointCount;
        private bool isValueRange;
        private ScatterPlot2DPointCollection itemDistributions;
        private double totalScore;

        /// <summary>
        /// Starts visible, with an empty FeatureAndScores list, no distribution, no value range,
        /// and zeros for the scale count and the score.
        /// </summary>
        public MultiEffectiveness(string name)
        {
            this.FeatureAndScores = new ObservableCollection<EffectivenessDetail>();
            this.Name = name;
            // The title is built by inserting the name into a localized format string from the
            // resources.
            this.Title = string.Format(Properties.Resources.IDS_Influence_Effect_Format, name);
            this.IsVisible = true;
            this.ScalePointCount = 0;
            this.ItemDistributions = null;
            this.IsValueRange = false;
            // The backing field is set directly here, unlike the other defaults, so no change
            // notification is raised for the score.
            this.totalScore = 0;
        }

        public string Name { get; private set; }
        public string Title { get; private set; }

        public ObservableCollection<EffectivenessDetail> FeatureAndScores { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public ObservableCollection<EffectivenessDetailItem> FeatureAndScoresItems { get; set; }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                this.SetProperty(ref this.isVisible, value, "IsVisible");
            }
        }

        public double ScalePointCount
        {
            get { return this.scalePointCount; }
            set
            {
                this.SetProperty(ref this.scalePointCount, value, "ScalePointCount");
            }
        }

        public ScatterPlot2DPointCollection ItemDistributions
        {
            get { return this.itemDistributions; }
            set
            {
                this.SetProperty(ref this.itemDistributions, value, "ItemDistributions");
            }
        }

        public bool IsValueRange
        {
            get { return this.isValueRange; }
            set
            {
                this.SetProperty(ref this.isValueRange, value, "IsValueRange");
            }
        }

        public double TotalScore
        {
            get { return this.totalScore; }
            set
            {
                this.SetProperty(ref this.totalScore, value, "TotalScore");
            }
        }

        /// <summary>
        /// Appends to the list created in the constructor. Because that list is observable, bound
        /// views see each added row.
        /// </summary>
        public void AddEffectivenessDetails(EffectivenessDetail efd)
        {
            this.FeatureAndScores.Add(efd);
        }

    }
}
