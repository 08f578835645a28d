using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using UnityEngine;

namespace PRIBEVAN.Utils
{
	/// <summary>
	/// Values are held through WeakReference, so entries can vanish once collected. Most reads
	/// prune dead entries as a side effect.
	/// </summary>
	public class WeakDictionary<TKey, TValue> : ICollection where TValue : class
	{
		protected Dictionary<TKey, WeakReference> _objectReferences;
		
		public WeakDictionary()
		{
			
		}

		/// <summary>
		/// Used to quickly get a collection of references from the WeakReference
		/// collection.
		/// </summary>
		protected Dictionary<TKey, WeakReference> ObjectReferences
		{
			get
			{
				if (_objectReferences == null)
				{
					_objectReferences = new Dictionary<TKey, WeakReference>();
				}

				return _objectReferences;
			}
		}
		
		/// <summary>
		/// Gets an array of all the keys in the dictionary.
		/// </summary>
		public TKey[] Keys
		{
			get { return ObjectReferences.Keys.ToArray(); }
		}

		/// <summary>
		/// Forces the removal of entries whose values are missing.
		/// </summary>
		public void ForcedClearMissingValues()
		{
			// Removes destroyed Unity objects, then reading Count removes dead entries.
			foreach (var key in Keys)
			{
				UnityEngine.Object obj;
				if (ObjectReferences[key].Target is UnityEngine.Object && !IsAliveSafeNonNullUnityObject(ObjectReferences[key], out obj))
					ObjectReferences.Remove(key);
			}
			var count = Count;
		}

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public int NonNullableUnityObjectCount
		{
			get
			{
				if (ObjectReferences.Count == 0)
					return 0;

				var keys = Keys;
				var keyCount = keys.Length;
				// Keys returns an array copy, so removing entries inside this loop is allowed.
				for (var i = keyCount - 1; i >= 0; --i)
				{
					UnityEngine.Object obj;
                    // Values that are not UnityEngine.Object fail here and are removed, so this
                    // count drops every non-Unity entry.
                    if (!IsAliveSafeNonNullUnityObject(ObjectReferences[keys[i]], out obj))
					{
						ObjectReferences.Remove(keys[i]);
					}
				}
				return ObjectReferences.Count;
			}
		}

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                if (ObjectReferences.Count == 0)
                    return 0;

                var keys = Keys;
                var keyCount = keys.Length;
                for (var i = keyCount - 1; i >= 0; --i)
                {
                    object obj;
                    if (!IsAliveSafe(ObjectReferences[keys[i]], out obj))
                    {
                        ObjectReferences.Remove(keys[i]);
                    }
                }
                return ObjectReferences.Count;
            }
        }
		
		public bool IsSynchronized
		{
			get { return ((ICollection)ObjectReferences).IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return ((ICollection)ObjectReferences).SyncRoot; }
		}

		/// <summary>
		/// Gets the first alive entry.
		/// </summary>
		/// <returns>The first.</returns>
		public TValue First()
		{
			// Values are gathered in reverse key order, so this returns the entry enumerated last.
			var values = GetValuesList<TValue>();
			if (values.Count != 0)
			{
				return (TValue)values[0];
			}
			return null;
		}

		/// <summary>
		/// Removes the matching key entry.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Remove(TKey key)
		{
            if (!ObjectReferences.ContainsKey(key))
			    return;
			ObjectReferences.Remove(key);
		}

		/// <summary>
		/// Returns true if the dictionary contains a key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <returns></returns>
		public bool Contains(TKey key)
		{
			if (!ObjectReferences.ContainsKey(key))
				return false;
			object obj;
			if (IsAliveSafe(ObjectReferences[key], out obj))
				return true;
			else
			{
				ObjectReferences.Remove(key);
				return false;
			}
		}

		/// <summary>
		/// Returns true if the dictionary contains a value.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns></returns>
		public bool Contains(TValue value)
		{
			foreach (var key in Keys)
			{
				var reference = ObjectReferences[key];
				object obj;
				if (IsAliveSafe(reference, out obj))
				{
					if (ReferenceEquals(value, reference.Target))
						return true;
				}
				else
					ObjectReferences.Remove(key);
			}
			return false;
		}

		/// <summary>
		/// Adds a new key and value entry to the collection.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Add(TKey key, TValue value)
		{
			// A duplicate key logs an error and keeps the existing value.
			if (!ObjectReferences.ContainsKey(key))
				ObjectReferences.Add(key, new WeakReference(value));
			else Log.Error("Utils", "WeakDictionary already contained an entry for the key: " + key, value as UnityEngine.Object);
		}

		/// <summary>
		/// Adds or updates an existing or new key and value entry to the collection.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void AddOrUpdate(TKey key, TValue value)
		{
			if (!ObjectReferences.ContainsKey(key))
				ObjectReferences.Add(key, new WeakReference(value));
			else ObjectReferences[key] = new WeakReference(value);
		}
		
		/// <summary>
		/// Tries to get the value at the specified key
		/// </summary>
		/// <param name="key">The key to check</param>
		/// <param name="value">The value stored at the key</param>
		/// <returns>Returns true if the key exists, false otherwise.</returns>
		public bool TryGetValue(TKey key, out TValue value, bool warnIfCollected = true)
		{
			// False covers a missing key, a collected value, and a value stored as null.
			value = GetValue(key, warnIfCollected);
			return (value != null);
		}

		/// <summary>
		/// Gets the alive value at the matching key if it exists.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="key">Key.</param>
		public TValue GetValue(TKey key, bool warnIfCollected = true)
		{
			if (!ObjectReferences.ContainsKey(key))
				return null;
			WeakReference reference = ObjectReferences[key];
			object obj;
			if (IsAliveSafe(reference, out obj))
				return (TValue)reference.Target;
			else
			{
				ObjectReferences.Remove(key);
				return null;
			}
		}

		/// <summary>
		/// Returns the alive values of the collection.
		/// </summary>
		/// <returns>The values.</returns>
		public IEnumerable GetValues()
		{
			return GetValuesList<TValue>();
		}

		/// <summary>
		/// Gets all the values in the collection as list.
		/// </summary>
		/// <returns>The values list.</returns>
		public List<T> GetValuesList<T>() where T : class
		{
			var values = new List<T>();
			
			if (ObjectReferences.Keys.Count == 0)
				return values;
			
			var refs = ObjectReferences.Keys.ToList();
			var keyCount = refs.Count;
			// Walks backwards over a key copy so that dead entries can be removed mid-loop. The
			// values list therefore comes out reversed.
			for (int i = keyCount - 1; i >= 0; --i)
			{
				object obj;
				if (IsAliveSafe(ObjectReferences[refs[i]], out obj))
					values.Add(ObjectReferences[refs[i]].Target as T);
				else
					ObjectReferences.Remove(refs[i]);
			}
			return values;
		}

		#region ICollection implementation

		public void CopyTo(Array array, int index)
		{
			((ICollection)ObjectReferences).CopyTo(array, index);
		}

		#endregion

		#region IEnumerable implementation

		/// <summary>
		/// Yields KeyValuePair&lt;TKey, WeakReference&gt;, dead entries included, not values.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return ObjectReferences.GetEnumerator();
		}
		
		#endregion

		/// <summary>
		/// Safely returns an existing instance of the contained object, otherwise null if it's
		/// been collected (null if it was set to null intentionally).
		/// </summary>
		private bool IsAliveSafe(WeakReference weakRef, out object localStrongRef)
		{
			// Copying Target into a local holds a strong reference, so the object cannot be
			// collected between the check and its use by the caller.
			localStrongRef = weakRef.Target;
			return (localStrongRef != null);
		}

        /// <summary>
        /// If the target's string form is "null" (a destroyed Unity object), it is treated as
        /// collected; otherwise it is resolved as a UnityEngine.Object and compared against null.
        /// </summary>
        private bool IsAliveSafeNonNullUnityObject(WeakReference weakRef, out UnityEngine.Object localStrongRef)
        {
            if (weakRef.Target != null && weakRef.Target.ToString() == "null")
            {
                localStrongRef = null;
                return false;
            }

            // UnityEngine.Object overloads !=, so a destroyed object compares equal to null here.
            localStrongRef = weakRef.Target as UnityEngine.Object;
            return (localStrongRef != null);
        }
	}
}
