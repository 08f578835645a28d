namespace PRIBEVAN
{
    /// <summary>
    /// An object kept by an ObjectPool: initialised when taken, released when given back.
    /// </summary>
    public interface IPooled : IInitialise, IRelease
    {
    }
}
