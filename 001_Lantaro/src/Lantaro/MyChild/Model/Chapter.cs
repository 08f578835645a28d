/*
 * Holds one chapter's data as a rule loaded from JSON: its order, title key, inclusive day range,
 * and string lists of macros, pictures, choices and questions. The lists are filled either by
 * Create, which copies every supplied sequence into a new list, or by deserialisation. After
 * deserialisation, OnInitialise replaces any list still null with an empty one. Includes tests a
 * day against the range. GetTextsForLocalising turns the choice and question lists into
 * localiseable entries keyed by list name and index.
 */
using System;
using System.Collections.Generic;
using DialogueModel.TextFiles;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Most properties have private setters, so apart from Create only the JSON serializer (through
    /// JsonProperty) and OnInitialise assign them; Order alone is publicly writable.
    /// </summary>
    [DataModel(0, DataModelMode.Default, null, new Type[] { })]
    public class Chapter : AbstractRule, ILocaliseable
    {
        public const string ChapterLocalisationkey = "Chapter";

        // --------------------------------------------------------------------------
        //  Properties
        // --------------------------------------------------------------------------

        [JsonProperty]
        public int Order { get; set; }

        // Serialized under the JSON name TitleKey, so data files use that key while code reads
        // LocalisationKey.
        [JsonProperty("TitleKey")]
        public string LocalisationKey { get; private set; }

        // StartDay and EndDay are both inclusive bounds; for example StartDay 3 and EndDay 5
        // covers days 3, 4 and 5.
        [JsonProperty]
        public int StartDay { get; private set; }

        [JsonProperty]
        public int EndDay { get; private set; }

        [JsonProperty]
        public List<string> StartMacros { get; private set; }

        [JsonProperty]
        public List<string> EndMacros { get; private set; }

        [JsonProperty]
        public List<string> Pictures { get; private set; }

        [JsonProperty]
        public List<string> UserChoices { get; private set; }

        [JsonProperty]
        public List<string> PositiveUserChoices { get; private set; }

        [JsonProperty]
        public List<string> NegativeUserChoices { get; private set; }

        [JsonProperty]
        public List<string> UserQuestions { get; private set; }

        [JsonProperty]
        public List<string> UserQuestionsMaxAnswerRange { get; private set; }

        [JsonProperty]
        public List<string> UserQuestionsMinAnswerRange { get; private set; }

        // --------------------------------------------------------------------------
        //  Methods - Public
        // --------------------------------------------------------------------------

        public static Chapter Create(string name, int order, string titleLocationKey, int startDay, int endDay,
            IEnumerable<string> pictureResourcePaths, IEnumerable<string> startMacros, IEnumerable<string> endMacros,
            IEnumerable<string> userChoices, IEnumerable<string> positiveUserChoices, IEnumerable<string> negativeUserChoices,
            IEnumerable<string> userQuestions, IEnumerable<string> userQuestionsMaxAnswerRange, IEnumerable<string> userQuestionsMinAnswerRange)
        {
            // Each sequence is copied into a fresh list, so later changes to the caller's
            // collections don't reach the chapter; a null argument makes the List constructor
            // throw ArgumentNullException.
            return new Chapter()
            {
                Name = name,
                Order = order,
                LocalisationKey = titleLocationKey,
                StartDay = startDay,
                EndDay = endDay,
                StartMacros = new List<string>(startMacros),
                EndMacros = new List<string>(endMacros),
                Pictures = new List<string>(pictureResourcePaths),
                UserChoices = new List<string>(userChoices),
                PositiveUserChoices = new List<string>(positiveUserChoices),
                NegativeUserChoices = new List<string>(negativeUserChoices),
                UserQuestions = new List<string>(userQuestions),
                UserQuestionsMaxAnswerRange = new List<string>(userQuestionsMaxAnswerRange),
                UserQuestionsMinAnswerRange = new List<string>(userQuestionsMinAnswerRange)
            };
        }

        // Returns whether the given day lies within this chapter
        public bool Includes(int day)
        {
            // If StartDay is greater than EndDay, no day satisfies both tests; for example
            // StartDay 5 and EndDay 3 gives false for every day.
            return StartDay <= day && day <= EndDay;
        }

        // Every list must be non-null before this runs, which Create or OnInitialise ensures;
        // otherwise Count throws. Keys are the list name plus a zero-based index, so the second
        // negative choice becomes NegativeUserChoices_1. Each entry is paired with the chapter's
        // Name and its text. UserChoices, the macros and the pictures are left out, and empty
        // lists add nothing.
        public List<LocaliseableText> GetTextsForLocalising()
        {
            List<LocaliseableText> texts = new List<LocaliseableText>();

            for (int i = 0; i < PositiveUserChoices.Count; i++)
            {
                texts.Add(LocaliseableText.Create("PositiveUserChoices_" + i, Name, PositiveUserChoices[i], 56));
            }

            for (int i = 0; i < NegativeUserChoices.Count; i++)
            {
                texts.Add(LocaliseableText.Create("NegativeUserChoices_" + i, Name, NegativeUserChoices[i], 56));
            }

            for (int i = 0; i < UserQuestions.Count; i++)
            {
                texts.Add(LocaliseableText.Create("UserQuestions_" + i, Name, UserQuestions[i], 56));
            }

            for (int i = 0; i < UserQuestionsMaxAnswerRange.Count; i++)
            {
                texts.Add(LocaliseableText.Create("UserQuestionsMaxAnswerRange_" + i, Name, UserQuestionsMaxAnswerRange[i], 56));
            }

            for (int i = 0; i < UserQuestionsMinAnswerRange.Count; i++)
            {
                texts.Add(LocaliseableText.Create("UserQuestionsMinAnswerRange_" + i, Name, UserQuestionsMinAnswerRange[i], 56));
            }

            return texts;
        }

        // --------------------------------------------------------------------------
        //  Methods - Protected
        // --------------------------------------------------------------------------

        // Makes sure no list is left null
        protected override void OnInitialise()
        {
            // Base initialisation runs first. Each list is then defaulted on its own, so a JSON
            // entry may omit any of them and later code can still iterate every list without null
            // checks.
            base.OnInitialise();

            if (StartMacros == null)
            {
                StartMacros = new List<string>();
            }

            if (EndMacros == null)
            {
                EndMacros = new List<string>();
            }

            if (Pictures == null)
            {
                Pictures = new List<string>();
            }

            if (UserChoices == null)
            {
                UserChoices = new List<string>();
            }

            if (PositiveUserChoices == null)
            {
                PositiveUserChoices = new List<string>();
            }

            if (NegativeUserChoices == null)
            {
                NegativeUserChoices = new List<string>();
            }

            if (UserQuestions == null)
            {
                UserQuestions = new List<string>();
            }

            if (UserQuestionsMaxAnswerRange == null)
            {
                UserQuestionsMaxAnswerRange = new List<string>();
            }

            if (UserQuestionsMinAnswerRange == null)
            {
                UserQuestionsMinAnswerRange = new List<string>();
            }
        }

        protected override void OnProcess()
        {
            base.OnProcess();
        }
    }
}
