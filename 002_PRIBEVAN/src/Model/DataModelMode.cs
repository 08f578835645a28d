/*
 * Choices passed to the DataModel attribute; the interfaces here all pass DontSave.
 */
namespace Model
{
    public enum DataModelMode
    {
        DontSave,
        Save,
        Default
    }
}
