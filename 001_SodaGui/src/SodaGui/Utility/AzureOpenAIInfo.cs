using Newtonsoft.Json;

namespace SodaGui.Utility
{
    /// <summary>
    /// mk-insight で LLM を使う場合の Azure OpenAI の接続情報(このアプリケーションでは LLM を使わないため常に null で出力されます)
    /// </summary>
    [JsonObject]
    public class AzureOpenAIInfo
    {
    }
}
