/*
 * A loading view with Begin and Finish coroutines and a Progress call that takes a float.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface IloadingView
    {
        IEnumerator Begin();
        IEnumerator Finish();
        void Progress( float progress );
    }
}
