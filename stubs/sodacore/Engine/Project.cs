// Stand-in for the native SodaCore engine: the analyzer project, entry point of data, learning, evaluation and prediction.
// Partial: each area adds its operations in its own file.
namespace sodacore.Engine
{
    public partial class Project
    {
    }
}
