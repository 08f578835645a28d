namespace PRIBEVAN.Storage
{
    /// <summary>
    /// A named entry of a rule collection. The collections rename it to its key and run its
    /// processing steps after loading.
    /// </summary>
    public interface IStorage : INamed, IProcess
    {
    }
}
