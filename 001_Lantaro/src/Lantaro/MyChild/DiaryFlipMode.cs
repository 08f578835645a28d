/*
 * Gives the two directions a diary flip can take, Forwards or Backwards.
 */
namespace Lantaro.MyChild
{
    public enum DiaryFlipMode
    {
        Forwards,
        Backwards
    }
}
