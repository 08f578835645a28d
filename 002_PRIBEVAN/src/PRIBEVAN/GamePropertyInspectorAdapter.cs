/*
 * Serializable inspector adapter that adds nothing to its abstract base.
 */
using System;

using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Storage;

using Newtonsoft.Json;


namespace PRIBEVAN
{
    [Serializable]
    public class GamePropertyInspectorAdapter : AbstractGamePropertyInspectorAdapter
    {
    }
}
