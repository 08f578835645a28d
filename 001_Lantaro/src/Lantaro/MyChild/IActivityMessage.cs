/*
 * Message interface whose OnActivityRun handler receives the name of an activity.
 */
namespace Lantaro.MyChild
{
    public interface IActivityMessage : PRIBEVAN.ICustomMessage<string>
    {
        void OnActivityRun( string activityName );
    }
}
