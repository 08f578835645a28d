/*
 * Pairs a name, exposed through INamed, with a float delay as a plain value type.
 */
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using UnityEngine;
using PRIBEVAN;

namespace PRIBEVAN
{
    public struct DelayedEvent : INamed
    {
        public string Name { get { return _name; } set { _name = value; } }
        string _name;
        public float Delay;
    }
}
