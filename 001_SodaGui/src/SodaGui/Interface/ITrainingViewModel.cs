/*
 * Lets a view model receive the Training object it works with.
 */
using SodaGui.Models;

namespace SodaGui.Interface
{
    public interface ITrainingViewModel
    {
        void SetTraining(Training tm);
    }
}
