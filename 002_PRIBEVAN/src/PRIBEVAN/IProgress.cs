/*
 * Reads progress as a float; the controller can also set it from a float, a GameProperty or
 * another controller.
 */
namespace PRIBEVAN
{
    public interface IProgress
    {
        float GetProgress();
    }

    public interface IProgressController : IProgress
    {
        void SetProgress( float value );

        void SetProgress( GameProperty floatProperty );

        void SetProgress( IProgressController progression );
    }
}
