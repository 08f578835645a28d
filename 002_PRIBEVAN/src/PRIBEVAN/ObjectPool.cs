/*
 * Reuses objects through a free list and a used list. Get takes the last free object, or creates
 * one when none are free, then initialises it and tracks it as used. Free and FreeAll release
 * objects back to the free list.
 */
using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
	public class ObjectPool<T> where T : class, IPooled, new()
	{
		private bool _preallocated;

		private List<T> _free = new List<T>();
		private List<T> _used = new List<T>();

		public ObjectPool(int size = 1)
		{
			PreAllocate(size);
		}

		public int ActiveCount { get { return _used.Count; } }
		public int InactiveCount { get { return _free.Count; } }

		private void PreAllocate(int preAllocationSize = 1)
		{
			if (_preallocated)
			{
				throw new InvalidOperationException("Object pool was preallocated twice. This should only be called once, immediately after instantiating the pool");
			}

			// Sizes below 1 are raised to 1, so the pool starts with at least one free object.
			if (preAllocationSize < 1)
			{
				preAllocationSize = 1;
			}

			for (int i = 0; i < preAllocationSize; i++)
			{
				_free.Add(new T());
			}

			_preallocated = true;
		}

		public T Get()
		{
			T freeObject = null;
			// An empty free list grows the pool by one new object.
			if (_free.Count == 0)
			{
				freeObject = new T();
			}
			else
			{
				// Taking the last element avoids shifting the list on removal.
				freeObject = _free[_free.Count - 1];
				_free.RemoveAt(_free.Count - 1);
			}

			_used.Add(freeObject);
			freeObject.OnInitialise();
			freeObject.Initialised = true;
			return freeObject;
		}

		public void Free(T toFreeObject)
		{
			toFreeObject.Release();
			toFreeObject.Initialised = false;
			_free.Add(toFreeObject);
			_used.Remove(toFreeObject);
		}

		public void FreeAll()
		{
			for (int i = 0; i < _used.Count; i++)
			{
				_used[i].Release();
				T freeObject = _used[i];
				freeObject.Initialised = false;
				_free.Add(_used[i]);
			}
			// Clearing after the loop keeps indices valid while iterating.
			_used.Clear();
		}
	}
}
