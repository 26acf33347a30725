/*
 * Lists the showConditions values "llm" and "prediction"; feedback questions with these values are
 * hidden.
 */
using System.Collections.Generic;

namespace SodaGui.ViewModels.Items
{
    public static class ShowCondition
    {
        static readonly string LLM = "llm";
        static readonly string PREDICTION = "prediction";

        public static readonly List<string> DisabledConditions = new List<string>
        {
            LLM,
            PREDICTION
        };
    }
}
