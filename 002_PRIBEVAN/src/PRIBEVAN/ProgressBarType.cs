/*
 * Whether a progress bar is drawn with an Image or a Slider.
 */
namespace PRIBEVAN
{
    public enum ProgressBarType
    {
        Image,
        Slider
    }
}
