/*
 * Delivers a screen-change message to a target object's IChangedScreen handlers and passes the
 * first argument on as a string. If the first argument is not a valid string, nothing is
 * delivered.
 */
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangedScreen : BaseMessageDispatcher
{
    protected override void DispatchInternal(GameObject target, PRIBEVAN.MessageData eventData, params object[] args)
    {
        if (!ValidateMessageArg(args, 0, typeof(string)))
        {
            return;
        }

        ExecuteEvents.Execute<Lantaro.MyChild.IChangedScreen>(target, eventData,
                    (handler, data) => { 
                        handler.ChangedScreen((string) args[0]);
                    });
    }
}
