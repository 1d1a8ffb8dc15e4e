/*
 * Yields the items of a wrapped enumerable in sorted order. Each GetEnumerator call builds an
 * IterSortEnumerator, which sorts the base enumerator's items list once, in its constructor, using
 * the given comparer or the default ordering when none was passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.Comparer
{
    internal class IterSort : IterIsolate, IEnumerable
    {
        private IComparer comparer;

        public IterSort(IEnumerable enumerable) : base(enumerable) { }

        public IterSort(IEnumerable enumerable, IComparer comparer) : base(enumerable)
        { 
            this.comparer = comparer;
        }
        
        /// <summary>
        /// Hides the base method. Because the class lists IEnumerable again, foreach and
        /// IEnumerable calls map here, but calls through an IterIsolate reference still reach the
        /// base version.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return new IterSortEnumerator(this.enumerable.GetEnumerator(), comparer);
        }
        internal class IterSortEnumerator : IterIsolate.IterIsolateEnumerator, IEnumerator
        {
            internal IterSortEnumerator(IEnumerator enumerator, IComparer comparer)
                : base(enumerator)
            {
                if (comparer != null)
                {
                    items.Sort(comparer);
                }
                else
                {
                    items.Sort();
                }
            }
        }
    }
}
