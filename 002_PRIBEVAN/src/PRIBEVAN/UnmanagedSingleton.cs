namespace PRIBEVAN
{
	/// <summary>
	/// An implementation of the singleton pattern that is completely unmanaged.
	/// The instance is created and initialised once, on first access, through the
	/// <see cref="IInitialise"/> interface.
	/// </summary>
	public class UnmanagedSingleton<T> : IInitialise where T : class, ISingleton, IInitialise, new()
	{
		private static T _instance;

		public UnmanagedSingleton()
		{
			
		}

		public bool Initialised
		{
			get;
			set;
		}

		public static T Instance
		{
			get
			{
				// The instance is stored before OnInitialise runs, so a nested Instance read
				// inside OnInitialise returns it instead of creating a second one.
				if (_instance != null)
					return _instance;
				_instance = new T();
				_instance.Initialised = true;
				_instance.OnInitialise();
				return _instance;
			}
		}

		public static bool ValidateInstance()
		{
			return _instance != null;
		}

		public virtual void OnInitialise()
		{
		}
	}
}
