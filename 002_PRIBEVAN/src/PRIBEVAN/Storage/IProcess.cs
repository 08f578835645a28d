/*
 * Three processing steps, pre, main and post, which rules, game events and storage collections
 * implement.
 */
namespace PRIBEVAN.Storage
{
    public interface IProcess
    {
        void PreProcess();

        void Process();

        void PostProcess();
    }
}
