namespace PRIBEVAN
{
    /// <summary>
    /// What the game plugs into dialogue: tag coroutines, macros, game-data replacers and
    /// evaluators. DialogueService starts with an empty set; the game replaces it with its own.
    /// </summary>
    public class DialogueSettings
    {
        public DialogueCoroutineSettings CoroutineSettings { get; private set; }
        public DialogueMacroSettings MacroSettings { get; private set; }
        public DialogueGameDataSettings GameDataSettings { get; private set; }
        public DialogueEvaluatorSettings EvaluatorSettings { get; private set; }

        public DialogueSettings()
        {
            CoroutineSettings = new DialogueCoroutineSettings();
            MacroSettings = new DialogueMacroSettings();
            GameDataSettings = new DialogueGameDataSettings();
            EvaluatorSettings = new DialogueEvaluatorSettings();
        }
    }
}
