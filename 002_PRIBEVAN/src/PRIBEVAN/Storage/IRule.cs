/*
 * A named, processable rule whose RuleType can be read and set.
 */
namespace PRIBEVAN.Storage
{
    public interface IRule : INamed, IProcess
    {
        RuleType RuleType { get; set; }
    }
}
