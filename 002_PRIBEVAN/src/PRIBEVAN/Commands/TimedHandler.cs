/*
 * A delayed handler whose timer completion only restarts the timer, without calling the base
 * completion step.
 */
namespace PRIBEVAN.Commands
{
  public class TimedHandler : DelayedHandler
  {
    #region Public Members
    public TimedHandler() { }
    #endregion

    #region Protected Members
    protected override void TimerCompleted()
    {
      this.StartTimer();
    }
    #endregion
  }
}
