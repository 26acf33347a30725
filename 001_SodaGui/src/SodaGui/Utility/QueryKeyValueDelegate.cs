namespace SodaGui.Utility
{
    public delegate string QueryKeyValueDelegate(string key);
}
