/*
 * A basic game event, observable through IBasicEvent, with no behaviour of its own.
 */
using PRIBEVAN.Events;
using Model;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class BasicEvent : ObserveableGameEvent<IBasicEvent>, IBasicEvent
    {
    }
}
