using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Describes a range has been exited
    /// </summary>
    public struct ExitedRange : IMessagePacketData
    {
        /// <summary>
        /// The exiting object.
        /// </summary>
        public GameObject ExitingObject;
        
        /// <summary>
        /// The range that was exited.
        /// </summary>
        public RangeHandler Range;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.ExitedRange"/> struct.
        /// </summary>
        /// <param name="exitingObject">The exiting object.</param>
        /// <param name="range">The range.</param>
        public ExitedRange(GameObject exitingObject, RangeHandler range)
        {
            // The exiting object and the range are references. Copies of the packet share them,
            // though the struct itself is copied.
            ExitingObject = exitingObject;
            Range = range;
        }
    }
}
