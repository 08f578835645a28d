/// <summary>
/// UNKNOW is member zero, so an unset Gender field defaults to it.
/// </summary>
public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE
}
