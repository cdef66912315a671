// Stand-in for part of an outside library (Sanford.Collections): a small double-ended queue,
// written from the simulation's calls; only what the state machine stand-in needs.
using System.Collections.Generic;

namespace Sanford.Collections.Generic
{
    public class Deque<T>
    {
        private readonly LinkedList<T> _items = new LinkedList<T>();

        public int Count { get { return _items.Count; } }

        internal void PushFront(T item) { _items.AddFirst(item); }

        internal void PushBack(T item) { _items.AddLast(item); }

        internal T PopFront()
        {
            T item = _items.First.Value;
            _items.RemoveFirst();
            return item;
        }

        internal void Clear() { _items.Clear(); }

        internal IEnumerable<T> Items { get { return _items; } }
    }
}
