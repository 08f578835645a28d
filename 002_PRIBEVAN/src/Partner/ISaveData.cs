namespace Partner
{
    /// <summary>
    /// Marks a class that holds the saved state of an ISerialisable component.
    /// </summary>
    public interface ISaveData
    {
    }
}
