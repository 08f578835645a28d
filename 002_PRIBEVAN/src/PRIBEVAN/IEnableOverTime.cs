/*
 * Adds an Enabling coroutine, which takes an onComplete action, to the plain Enable call.
 */
using System;
using System.Collections;

namespace PRIBEVAN
{
    public interface IEnableOverTime : IEnable
    {
        IEnumerator Enabling( Action onComplete );
    }
}
