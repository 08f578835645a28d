/*
 * Registers a game property globally when run, first calling Process on it at construction if it
 * is not yet set.
 */
namespace PRIBEVAN.Commands
{
  public class AddGamePropertyCommand : AbstractCommand
  {
    private GameProperty _property;

    public AddGamePropertyCommand(GameProperty property) : base(null)
    {
      _property = property;
      if (!property.IsSet())
      {
        property.Process();
      }
    }

    protected override void RunInternal()
    {
      GlobalProperties.Add(_property);
    }
  }
}
