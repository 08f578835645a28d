namespace Lantaro.MyChild
{
    /// <summary>
    /// A variant dialogue whose lines are chosen by conditions and evaluators.
    /// </summary>
    public interface IContextualDialogue : IVariantDialogue
    {
    }
}
