/*
 * Wraps a single InfluenceManager and forwards influence queries about a Training to it: the
 * maximum impact for a timing and series, the names for the positive and negative directions, and
 * per-feature effectiveness values.
 */
namespace SodaGui.Models
{
    using System.Collections.ObjectModel;

    using log4net;

    using SodaGui.Utility;
    using SodaCoreWrapper;

    public class ModelInfluenceModelBase
    {
        /// <summary>
        /// Created once in the constructor and shared by every call on this instance.
        /// </summary>
        private InfluenceManager influenceManager;

        public ModelInfluenceModelBase()
        {
            this.influenceManager = new InfluenceManager();
        }

        public double GetMaxImpact(Training tm, int timing, string seriesName = "")
        {
            return this.influenceManager.GetMaxImpact(tm, timing, seriesName);
        } 

        /// <summary>
        /// The names are received into locals and then copied to the out parameters; the returned
        /// bool is whatever the manager reports.
        /// </summary>
        public bool GetPositiveNagativeName(Training tm, out string positiveName, out string negativeName)
        {
            string posName = string.Empty;
            string negName = string.Empty;
            var result = this.influenceManager.GetPositiveNagativeName(tm, out posName, out negName);
            positiveName = posName;
            negativeName = negName;

            return result;
        }

        public ObservableCollection<Effectiveness> GetEffectiveness(Training tm, int timing, string seriesName = "")
        {
            // The manager takes seriesName before timing, so the two arguments are reordered here.
            return this.influenceManager.GetEffectiveness(tm, seriesName, timing);
        }

    }
}
