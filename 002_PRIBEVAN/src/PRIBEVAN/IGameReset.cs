/*
 * A pair of reset hooks, PreGameReset and PostGameReset, one for each side of a game reset.
 */
namespace PRIBEVAN
{
    public interface IGameReset
    {
        void PreGameReset();
        void PostGameReset();
    }
}
