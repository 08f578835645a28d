/*
 * A hook with a single OnPostProcessScene call.
 */
namespace PRIBEVAN
{
    public interface IPostProcessScene
    {
        void OnPostProcessScene();
    }
}
