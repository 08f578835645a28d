/*
 * A delayed handler whose timer restarts from the full Delay, and whose stop runs the handler at
 * once.
 */
namespace PRIBEVAN.Commands
{
  public class LoopableClockHandler : DelayedHandler
  {
    #region Public Members
    public LoopableClockHandler() { }

    public override void StartTimer()
    {
      this.RemainingTime = Delay;
      this.IsRunning = true;
    }

    public override void StopTimer()
    {
      base.Run();
    }
    #endregion
  }




}
