/*
 * Defines an empty model class in SodaGui.Models, with no members or behaviour.
 */
namespace SodaGui.Models
{
    public class MainModel
    {
    }
}
