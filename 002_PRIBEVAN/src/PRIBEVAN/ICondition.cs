namespace PRIBEVAN
{
    /// <summary>
    /// Marks a condition that can be evaluated.
    /// </summary>
    public interface ICondition
    {
    }
}
