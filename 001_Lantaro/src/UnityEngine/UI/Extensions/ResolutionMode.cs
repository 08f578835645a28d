/*
 * Three resolution choices, None, PerSegment or PerLine, with None as zero.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode { None, PerSegment, PerLine }
}
