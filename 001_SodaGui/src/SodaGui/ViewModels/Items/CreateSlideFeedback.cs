/*
 * Describes a feedback questionnaire read from JSON with Newtonsoft.Json. A feedback holds
 * sections, each section holds questions, and each question carries an answer object. Every mapped
 * property is JsonRequired, so deserialization fails when any of them is missing. The unmapped
 * display flags and section numbers are derived, not read. They stay at their defaults until
 * Update is called on the root, which passes the call to every section and from there to every
 * question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Items
{
    [JsonObject("Feedback")]
    public class CreateSlideFeedback
    {
        [JsonProperty("version")]
        [JsonRequired]
        public string Version { get; set; }

        [JsonProperty("title")]
        [JsonRequired]
        public string Title { get; set; }

        [JsonProperty("note")]
        [JsonRequired]
        public string Note { get; set; }

        [JsonProperty("sections")]
        [JsonRequired]
        public List<CreateSlideFeedbackSection> Sections { get; set; }

        public void Update()
        {
            // Update must run after deserialization and before the display strings are read,
            // because DispSubject depends on the values copied here.
            Sections.ForEach(s => s.Update());
        }
    }

    [JsonObject("sections")]
    public class CreateSlideFeedbackSection
    {

        public bool IsShowSection { get; set; }
        public bool IsShowIntroductionMessage { get; set; }

        [JsonProperty("num")]
        [JsonRequired]
        public int Num { get; set; }

        [JsonProperty("version")]
        [JsonRequired]
        public string Version { get; set; }

        [JsonProperty("introductionMessage")]
        [JsonRequired]
        public string IntroductionMessage { get; set; }

        public string DispIntroductionMessage => $"{Num}. {IntroductionMessage}";

        [JsonProperty("questions")]
        [JsonRequired]
        public List<CreateSlideQuestion> Questions { get; set; }


        public void Update()
        {
            // A section with exactly one question hides its introduction. With zero or two or more
            // questions it shows it, and each question is then numbered as section-question.
            IsShowIntroductionMessage = Questions.Count == 1 ? false : true;
            Questions.ForEach(q =>
            {
                q.SectionNum = Num;
                q.IsShowIntroductionMessage = IsShowIntroductionMessage;
            });

            // A section is hidden when ShowCondition filters out all of its questions, and also
            // when it has no questions at all, since Any returns false on an empty list.
            IsShowSection = Questions.Any(q => q.IsShowQuestion);
        }
    }

    [JsonObject("questions")]
    public class CreateSlideQuestion
    {
        /// <summary>
        /// The whole showConditions string is checked for an exact, case-sensitive match against
        /// the disabled list. A combined or differently cased value is still shown.
        /// </summary>
        public bool IsShowQuestion => !ShowCondition.DisabledConditions.Contains(ShowConditions);
        public bool IsShowIntroductionMessage { get; set; }
        public int SectionNum { get; set; }

        [JsonProperty("num")]
        [JsonRequired]
        public int Num { get; set; }

        [JsonProperty("version")]
        [JsonRequired]
        public string Version { get; set; }

        [JsonProperty("questionnaireSubject")]
        [JsonRequired]
        public string Subject { get; set; }

        public string DispSubject
        {
            get
            {
                // For example, question 3 of section 2 reads "2-3. Subject" when its section shows
                // the introduction, and "2. Subject" when the section holds a single question.
                if (IsShowIntroductionMessage)
                {
                    return $"{SectionNum}-{Num}. {Subject}";
                }
                else
                {
                    return $"{SectionNum}. {Subject}";
                }
            }
        }

        [JsonProperty("negativeLabel")]
        [JsonRequired]
        public string NegativeLabel { get; set; }

        [JsonProperty("neutralLabel")]
        [JsonRequired]
        public string NeutralLabel { get; set; }

        [JsonProperty("positiveLabel")]
        [JsonRequired]
        public string PositiveLabel { get; set; }

        [JsonProperty("freeEntrySubject")]
        [JsonRequired]
        public string FreeEntrySubject { get; set; }

        [JsonProperty("showConditions")]
        [JsonRequired]
        public string ShowConditions { get; set; }

        [JsonProperty("img")]
        [JsonRequired]
        public List<string> ImagePathList { get; set; }

        public List<BitmapImage> ImageList
        {
            get => ImagePathList.Select(path =>
            {
                // The key is the text before the first dot, so "chart.png" maps to the resource
                // key "CreateSlide_Feedback_chart". A new list is built on every read.
                var key = path.Split('.')[0];
                return StaticResourceManager.GetStaticResource(StaticResourceType.Image, $"CreateSlide_Feedback_{key}") as BitmapImage;
            }).ToList();
        }

        public CreateSlideFeedbackAnswer Answer { get; set; } = new CreateSlideFeedbackAnswer();
    }

    public class CreateSlideFeedbackAnswer
    {
        public bool IsPositiveChecked { get; set; }
        public bool IsNeutralChecked { get; set; }
        public bool IsNegativeChecked { get; set; }
        public string Checked
        {
            get
            {
                // The order of precedence is Positive, then Negative, then Neutral, so when
                // several flags are true only the first in that order is reported. When no flag is
                // set the result is "None".
                if (IsPositiveChecked) return "Positive";
                if (IsNegativeChecked) return "Negative";
                if (IsNeutralChecked) return "Neutral";
                return "None";
            }
        }
        public string EntryMessage { get; set; } = string.Empty;
    }
}
