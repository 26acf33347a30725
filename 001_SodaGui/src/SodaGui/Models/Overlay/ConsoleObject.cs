/*
 * Holds one console entry: its text and a LearningState value.
 */
using System;

namespace SodaGui.Models.Overlay
{
    /// <summary>
    /// As a struct, each assignment copies both properties.
    /// </summary>
    public struct ConsoleObject
    {
        public String Text { get; set; }
        public LearningState state { get; set; }
    }
}
