/*
 * Keeps items in a list ordered from highest to lowest Priority, so the front is always the next
 * item out. Enqueue keeps that order by insertion, while the items constructor sorts once with
 * SortByPriority. Dequeue and Peek read index 0 and return null when the queue is empty.
 */
namespace PRIBEVAN.Sorting
{
    using System;
    using System.Collections.Generic;
    public class PriorityQueue<T> where T : class, IPriority
    {
        private SortByPriority<T> _prioritySort;
        
        private List<T> _container;

        public PriorityQueue()
        {
            _prioritySort = new SortByPriority<T>();
            _container    = new List<T>();
        }

        /// <summary>
        /// Capacities below 1 are raised to 1; the capacity only presizes the list.
        /// </summary>
        public PriorityQueue(int capacity)
        {
            if (capacity < 1)
            {
                capacity = 1;
            }
            
            _prioritySort = new SortByPriority<T>();
            _container    = new List<T>(capacity);
        }

        /// <summary>
        /// List.Sort is unstable, so items of equal priority may not keep their input order.
        /// </summary>
        public PriorityQueue(IEnumerable<T> items) : this()
        {
            _container.AddRange(items);
            _container.Sort(_prioritySort);
        }

        /// <summary>
        /// Inserts before the first item of strictly lower priority, so equal priorities stay first
        /// in, first out. Example: priorities [5,3,3] plus 4 gives [5,4,3,3]; adding another 3
        /// appends it at the end.
        /// </summary>
        public void Enqueue(T item)
        {
            int i = 0;
            int count = Count;
            
            for (i = 0; i < count; i++)
            {
                if (item.Priority > _container[i].Priority)
                {
                    break;
                }
            }
            
            _container.Insert(i, item);
        }
        
        /// <summary>
        /// Removing index 0 shifts every remaining item down one slot.
        /// </summary>
        public T Dequeue()
        {
            if (_container.Count == 0)
            {
                return null;
            }
            
            var item = _container[0];
            _container.RemoveAt(0);

            return item;
        }
        
        public void Clear()
        {
            _container.Clear();
        }

        public T Peek()
        {
            if (_container.Count == 0)
            {
                return null;
            }
            
            return _container[0];
        }

        public int Count => _container.Count;

        public T[] ToArray()
        {
            return _container.ToArray();
        }

        public List<T> ToList()
        {
            var list = new List<T>();
            list.AddRange(_container);
            return list;
        }

        public bool IsEmpty()
        {
            return _container.IsNullOrEmpty();
        }

        public bool Contains(T item)
        {
            return _container.Contains(item);
        }

        public int IndexOf(T item)
        {
            return _container.IndexOf(item);
        }

        public static bool IsNullOrEmpty(PriorityQueue<T> queue)
        {
            if (queue == null)
            {
                return true;
            }

            return queue.IsEmpty();
        }
    }
}
