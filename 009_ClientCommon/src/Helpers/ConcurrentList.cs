using System.Collections;
using System.Collections.Generic;

namespace Client.Common.Helpers
{
    /// <summary>
    /// List shared between threads. Every call takes the lock; enumeration walks a copy, so the
    /// list may change while it is walked.
    /// </summary>
    public class ConcurrentList<T> : IEnumerable<T>
    {
        private readonly List<T> _itens = new();
        private readonly object _lock = new();

        public int Count
        {
            get { lock (_lock) return _itens.Count; }
        }

        public T this[int index]
        {
            get { lock (_lock) return _itens[index]; }
        }

        public void Add(T item)
        {
            lock (_lock) _itens.Add(item);
        }

        public bool Remove(T item)
        {
            lock (_lock) return _itens.Remove(item);
        }

        public void Sort()
        {
            lock (_lock) _itens.Sort();
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copia;
            lock (_lock) copia = new List<T>(_itens);
            return copia.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
