/*
 * Kinds of value a property can hold: integer, decimal, text, enum or boolean.
 */
namespace PRIBEVAN
{
    public enum PropertyType
    {
        Integer,
        Decimal,
        Text,
        Enum,
        Boolean
    }
}
