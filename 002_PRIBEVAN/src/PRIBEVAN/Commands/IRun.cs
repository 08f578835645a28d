/*
 * Two run contracts: one takes no arguments, the other a target GameObject.
 */
namespace PRIBEVAN.Commands
{
    public interface IRun
    {
        void Run();
    }

    public interface IRunWithObject
    {
        void Run( UnityEngine.GameObject gameObject );
    }
}
