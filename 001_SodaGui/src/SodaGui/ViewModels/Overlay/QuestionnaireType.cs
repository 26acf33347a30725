namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// List of questionnaire type.
    /// </summary>
    public enum QuestionnaireType
    {
        /// <summary>
        /// The questionnaire is "What kind of career was your main occupation?".
        /// </summary>
        TYPE_A,

        /// <summary>
        /// The questionnaire is "What is the domain of your main occupation?".
        /// </summary>
        TYPE_B
    }

}
