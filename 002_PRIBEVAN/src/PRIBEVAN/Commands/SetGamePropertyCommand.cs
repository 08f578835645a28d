/*
 * Writes a game property into the global store when run, calling Process on it at construction if
 * it is not yet set.
 */
namespace PRIBEVAN.Commands
{
  public class SetGamePropertyCommand : AbstractCommand
  {
    private GameProperty _property;

    public SetGamePropertyCommand(GameProperty property) : base(null)
    {
      _property = property;
      if (!property.IsSet())
      {
        property.Process();
      }
    }

    protected override void RunInternal()
    {
      GlobalProperties.Set(_property);
    }
  }
}
