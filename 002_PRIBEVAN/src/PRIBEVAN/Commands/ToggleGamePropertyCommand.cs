/*
 * Flips the global property that has the given property's name when run; only the property's name
 * is used.
 */
namespace PRIBEVAN.Commands
{
  public class ToggleGamePropertyCommand : AbstractCommand
  {
    private GameProperty _property;

    public ToggleGamePropertyCommand(GameProperty property) : base(null)
    {
      _property = property;
    }

    protected override void RunInternal()
    {
      GlobalProperties.Toggle(_property.Name);
    }
  }
}
