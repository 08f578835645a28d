namespace DialogueModel.TextFiles
{
    /// <summary>
    /// One text of a rule offered for translation: its key, the text, the most characters the UI
    /// has room for, and the rule file it belongs to.
    /// </summary>
    public class LocaliseableText
    {
        public string Key { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public int MaxLength { get; set; }

        /// <summary>
        /// The key is the rule name followed by the field, e.g. "SwordTitle"; GameRules puts the
        /// rule file in front when it exports the texts.
        /// </summary>
        public static LocaliseableText Create(string field, string ruleName, string text, int maxLength, System.Type ruleType = null)
        {
            return new LocaliseableText
            {
                Key = ruleName + field,
                Type = ruleType == null ? null : ruleType.Name,
                Text = text,
                MaxLength = maxLength
            };
        }
    }
}
