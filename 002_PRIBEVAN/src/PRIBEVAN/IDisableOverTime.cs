/*
 * Adds a Disabling coroutine, which takes an onComplete action, to the plain Disable call.
 */
using System;
using System.Collections;

namespace PRIBEVAN
{
    public interface IDisableOverTime : IDisable
    {
        IEnumerator Disabling( Action onComplete );
    }
}
