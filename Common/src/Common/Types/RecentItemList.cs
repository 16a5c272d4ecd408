using System;
using System.Collections.Generic;

namespace Common.Types
{
    /// <summary>
    /// A most-recent-first list kept in the user settings, so it serializes as XML through Items.
    /// </summary>
    [Serializable()]
    public class RecentItemList<T>
    {
        private List<T> items = new List<T>();

        public List<T> Items
        {
            get { return items; }
            set { items = value; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }
    }
}
