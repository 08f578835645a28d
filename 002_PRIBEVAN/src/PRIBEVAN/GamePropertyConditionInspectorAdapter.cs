/*
 * Serializable inspector adapter that adds a conditional operator field, starting at the enum's
 * zero value.
 */
using System;

using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Storage;

using Newtonsoft.Json;


namespace PRIBEVAN
{
    [Serializable]
    public class GamePropertyConditionInspectorAdapter : AbstractGamePropertyInspectorAdapter
    {
        [SerializeField]
        private ConditionalOperator _operator = default(ConditionalOperator);
    }
}
