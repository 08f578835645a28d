/*
 * Exposes a sequence of string labels.
 */
using System.Collections.Generic;

namespace Partner
{
    public interface ILabelled
    {
        IEnumerable<string> Labels { get; }
    }
}
