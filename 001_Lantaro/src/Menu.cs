/*
 * Named panel type that ChangeMenu opens through a MenuManager by object name.
 */
using PRIBEVAN;

public class Menu : AbstractNamedPanel
{
}
