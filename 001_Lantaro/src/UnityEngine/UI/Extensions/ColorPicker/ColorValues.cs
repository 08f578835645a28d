/*
 * Seven color channels: R, G, B, A first, then hue, saturation and value.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues { R, G, B, A, Hue, Saturation, Value }
}
