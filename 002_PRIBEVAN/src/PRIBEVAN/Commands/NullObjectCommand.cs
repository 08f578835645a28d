/*
 * A command that always reports it can run and does nothing; its constructor argument is ignored.
 */
namespace PRIBEVAN.Commands
{
  public class NullObjectCommand : AbstractCommand
  {
    public NullObjectCommand(object target) : base(null) { }

    protected override bool CanRun()
    {
      return true;
    }

    protected override void RunInternal()
    {

    }
  }
}
