using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.Comparer
{
    /// <summary>
    /// A class wrapping an IEnumerable and that returns an IEnumerator that stores all the items of the given IEnumerator. That is, this IEnumerator
    /// is isolated against changes within the collection that's wrapped by the corresponding IEnumerable.
    /// Use this wrapper when the collection itself might be changed (for example by an <see cref="QuickSortComparer"/>) but the items within the
    /// collection won't be changed during iteration.
    /// </summary>
    internal class IterIsolate : IEnumerable
    {
        /// <summary>
        /// The wrapped source is enumerated afresh on every GetEnumerator call, so each iteration
        /// snapshots whatever the collection holds at that moment.
        /// </summary>
        protected IEnumerable enumerable;

        public IterIsolate(IEnumerable enumerable)
        {
            this.enumerable = enumerable;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new IterIsolateEnumerator(enumerable.GetEnumerator());
        }

        internal class IterIsolateEnumerator : System.Collections.IEnumerator
        {
            protected System.Collections.ArrayList items;
            protected int currentItem;

            internal IterIsolateEnumerator(IEnumerator enumerator)
            {
                // Ok, this is not very clever when recursively initializing, but for our purpose should be all sufficient
                if (enumerator is IterIsolateEnumerator)
                {
                    // Wrapping another isolating enumerator shares its item list instead of
                    // copying it again; both enumerators read the same snapshot.
                    items = ((IterIsolateEnumerator)enumerator).items;
                }
                else
                {
                    // All items are copied up front, so later changes to the source collection do
                    // not affect this iteration; the cost is one full pass and a list the size of
                    // the collection.
                    items = new ArrayList();
                    while (enumerator.MoveNext())
                        items.Add(enumerator.Current);
                    // The source enumerator is fully consumed here and disposed at once, since it
                    // is not needed after the snapshot is taken.
                    if (enumerator is IDisposable)
                        ((IDisposable)enumerator).Dispose();
                }

                // Starts before the first item, as IEnumerator requires; Current is invalid until
                // MoveNext has been called.
                currentItem = -1;
            }

            public void Reset()
            {
                currentItem = -1;
            }

            public bool MoveNext()
            {
                // On an empty snapshot the first call moves the index to 0, which equals Count, so
                // it returns false straight away.
                currentItem++;

                // Once past the end, further calls keep incrementing and the equality no longer
                // holds, so MoveNext returns true again; callers must stop at the first false.
                if (currentItem == items.Count)
                    return false;

                return true;
            }

            public object Current
            {
                get
                {
                    // Reading Current before MoveNext or after the end throws, because the index
                    // is -1 or equals Count.
                    return items[currentItem];
                }
            }
        }
    }
}
