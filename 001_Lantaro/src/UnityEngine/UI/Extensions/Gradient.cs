/*
 * Sets gradient scope, global or local, and one of four gradient directions.
 */
namespace UnityEngine.UI.Extensions
{
    public enum GradientMode { Global, Local }

    public enum GradientDir { Vertical, Horizontal, DiagonalLeftToRight, DiagonalRightToLeft }
}
