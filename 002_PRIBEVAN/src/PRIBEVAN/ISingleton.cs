namespace PRIBEVAN
{
    /// <summary>
    /// Marks a class that has a single shared instance (see Singleton and UnmanagedSingleton).
    /// </summary>
    public interface ISingleton
    {
    }
}
