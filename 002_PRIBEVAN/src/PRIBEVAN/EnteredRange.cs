using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Describes a range has been entered
    /// </summary>
    public struct EnteredRange : IMessagePacketData
    {
        /// <summary>
        /// The entering object.
        /// </summary>
        public GameObject EnteringObject;
        
        /// <summary>
        /// The range that is entered.
        /// </summary>
        public RangeHandler Range;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.EnteredRange"/> struct.
        /// </summary>
        /// <param name="enteringObject">The entering object.</param>
        /// <param name="range">The range.</param>
        public EnteredRange(GameObject enteringObject, RangeHandler range)
        {
            // A struct packet is copied by value each time it is dispatched. Its GameObject and
            // RangeHandler fields are references, so every copy points to the same objects.
            EnteringObject = enteringObject;
            Range = range;
        }
    }
}
