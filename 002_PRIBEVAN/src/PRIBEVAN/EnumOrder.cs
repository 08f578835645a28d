/*
 * Orders enum entries either alphabetically by name or by their numeric value.
 */
namespace PRIBEVAN
{
    public enum EnumOrder
    {
        Alphabetical,
        ByValue
    }
}
