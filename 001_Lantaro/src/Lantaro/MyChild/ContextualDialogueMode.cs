/*
 * Lists three choices for how contextual dialogue gets selected.
 */
namespace Lantaro.MyChild
{
    public enum ContextualDialogueMode
    {
        Random,
        RandomRepeated,
        MostComplexQuery
    }
}
