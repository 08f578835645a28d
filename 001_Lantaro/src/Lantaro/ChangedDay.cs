/*
 * Passes a day-change message's string argument to the handler's ChangedDay method.
 */
using PRIBEVAN;

namespace Lantaro
{
	public class ChangedDay : AbstractCustomMessage<IChangedDay, string>
	{
		protected override void ExecuteInterfaceMethod(IChangedDay handler, MessageData<string> eventData)
		{
			handler.ChangedDay(eventData.Arg1);
		}
	}
}
