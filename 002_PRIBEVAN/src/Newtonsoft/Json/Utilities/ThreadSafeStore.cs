/*
 * Caches one value per key, built on demand by the creator function. Reads use the current
 * dictionary without locking. On a miss the value is built outside the lock, and then, under the
 * lock, the dictionary is copied with the new entry and the reference is swapped, so a dictionary
 * that readers can see is never modified.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
	internal class ThreadSafeStore<TKey, TValue>
	{
		public ThreadSafeStore(Func<TKey, TValue> creator)
		{
			if (creator == null)
			{
				throw new ArgumentNullException("creator");
			}

			this._creator = creator;
		}

		public TValue Get(TKey key)
		{
			if (this._store == null)
			{
				return this.AddValue(key);
			}

			if (!this._store.TryGetValue(key, out TValue value))
			{
				return this.AddValue(key);
			}

			return value;
		}

		private TValue AddValue(TKey key)
		{
			// The creator can run more than once for a key when threads race; the re-check under
			// the lock keeps the first stored value and discards the later one.
			var value = this._creator(key);
			lock (this._lock)
			{
				if (this._store == null)
				{
					this._store = new Dictionary<TKey, TValue>
					{
						[key] = value
					};
				}
				else
				{
					if (this._store.TryGetValue(key, out TValue tmp))
					{
						return tmp;
					}

					var newDictionary = new Dictionary<TKey, TValue>(this._store)
					{
						[key] = value
					};
					this._store = newDictionary;
				}

				return value;
			}
		}

		private Dictionary<TKey, TValue> _store;
		private readonly Func<TKey, TValue> _creator;
		private readonly object _lock = new object();
	}
}
