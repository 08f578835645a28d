/*
 * Sets a named boolean global property to a fixed value, refusing with a logged error when no
 * property of that name exists.
 */
using static PRIBEVAN.GlobalProperties;

namespace PRIBEVAN.Commands
{

  public class SetBoolPropertyCommand : AbstractCommand
  {
    [GlobalProperty(typeof(bool))]
    private string _propertyName;

    private bool _value;
    public SetBoolPropertyCommand(string propertyName, bool value) : base(null)
    {
      _propertyName = propertyName;
      _value = value;
    }

    protected override void RunInternal()
    {
      GlobalProperties.Set<bool>(_propertyName, _value);
    }

    /// <summary>
    /// The name check comes before the base checks, so an unknown name is always logged.
    /// </summary>
    protected override bool CanRun()
    {
      if (!GlobalProperties.Contains(_propertyName))
      {
        Log.Error("Can't set property " + _propertyName + " since the name doesn't exist");
        return false;
      }

      return base.CanRun();
    }
  }
}
