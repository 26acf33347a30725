namespace SodaGui.Utility
{
    public interface INamedValueProvider
    {
        string GetValueForKey(string key);
    }
}
