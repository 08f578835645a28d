using PRIBEVAN;

/// <summary>
/// Base for components that exist once. The instance is looked up in the loaded scenes on first
/// access and kept until it is destroyed; Instance is null while no such component exists.
/// </summary>
public class Singleton<T> : ManagedBehaviour, ISingleton where T : ManagedBehaviour, ISingleton
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// True when an instance exists. With logIfMissing a missing instance is logged as an error.
    /// </summary>
    public static bool HasInstance(bool logIfMissing = false)
    {
        if (Instance != null)
        {
            return true;
        }

        Log.ErrorIf("Singleton", logIfMissing, "No instance of " + typeof(T).Name + " exists");
        return false;
    }

    /// <summary>
    /// Whether the instance can be used yet; services answer this from their setup state.
    /// </summary>
    protected virtual bool IsAvailable()
    {
        return true;
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            OnShutdown();
            _instance = null;
        }
    }

    /// <summary>
    /// Called when the instance goes away, to drop state that outlives it.
    /// </summary>
    public virtual void OnShutdown()
    {
    }
}
