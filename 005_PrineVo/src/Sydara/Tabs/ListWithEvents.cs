/*
 * Wraps a private List<T>. Each changing call first changes the inner list and then raises
 * CollectionModified, so handlers see the list already updated. Read calls pass straight through
 * without an event. If the inner call throws, for example on an index out of range, no event is
 * raised. AddRange and RemoveRange stay silent when nothing changes, but Clear always raises
 * Cleared, even on an empty list. Subclasses can override OnCollectionModified to act before or
 * instead of the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydara.Tabs
{
    /// <summary>What changed in a ListWithEvents, and which items: Count items from StartIndex.</summary>
    public class ListModificationEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the values as given; nothing checks that they fit the list.
        /// </summary>
        public ListModificationEventArgs(ListModification modification, int startIndex, int count)
        {
            Modification = modification;
            StartIndex = startIndex;
            Count = count;
        }

        public ListModification Modification { get; }

        public int StartIndex { get; }

        public int Count { get; }
    }

    /// <summary>
    /// List that raises CollectionModified after every change: ItemAdded / RangeAdded with the new
    /// items' position, ItemModified for a replaced item, ItemRemoved / RangeRemoved with the
    /// position the items had, Cleared (with the old count) after Clear.
    /// </summary>
    public class ListWithEvents<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> items = new List<T>();

        public event EventHandler<ListModificationEventArgs> CollectionModified;

        public T this[int index]
        {
            get => items[index];
            set
            {
                // Raises ItemModified even when the new value equals the old one.
                items[index] = value;
                OnCollectionModified(ListModification.ItemModified, index, 1);
            }
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            items.Add(item);
            // After the add, the new item sits at Count - 1; adding to a list of 3 reports
            // StartIndex 3, Count 1.
            OnCollectionModified(ListModification.ItemAdded, items.Count - 1, 1);
        }

        public void AddRange(IEnumerable<T> collection)
        {
            int start = items.Count;
            // A null collection counts as empty, so it adds nothing and raises no event.
            items.AddRange(collection ?? Array.Empty<T>());
            int added = items.Count - start;
            if (added > 0) OnCollectionModified(ListModification.RangeAdded, start, added);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            // The items from index onwards have moved up by one when handlers run.
            OnCollectionModified(ListModification.ItemAdded, index, 1);
        }

        public bool Remove(T item)
        {
            int index = items.IndexOf(item);
            // Only the first equal item is removed, and it is reported through RemoveAt as
            // ItemRemoved. A miss returns false without an event.
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            // StartIndex is the position the item had; the items after it are now one lower.
            OnCollectionModified(ListModification.ItemRemoved, index, 1);
        }

        public void RemoveRange(int index, int count)
        {
            items.RemoveRange(index, count);
            if (count > 0) OnCollectionModified(ListModification.RangeRemoved, index, count);
        }

        public void Clear()
        {
            // The count is taken before clearing, because afterwards it is 0.
            int count = items.Count;
            items.Clear();
            OnCollectionModified(ListModification.Cleared, 0, count);
        }

        public bool Contains(T item) => items.Contains(item);

        public int IndexOf(T item) => items.IndexOf(item);

        public int FindIndex(Predicate<T> match) => items.FindIndex(match);

        public T Find(Predicate<T> match) => items.Find(match);

        public T[] ToArray() => items.ToArray();

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        protected virtual void OnCollectionModified(ListModification modification, int startIndex, int count)
        {
            // No event is raised when there are no handlers; each raise creates new event args.
            CollectionModified?.Invoke(this, new ListModificationEventArgs(modification, startIndex, count));
        }
    }
}
