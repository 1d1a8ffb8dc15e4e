using System;
using System.Collections.Generic;
using System.Collections;

namespace torneTec.FlexRayMM.FTComCodeGenerator.Comparer
{
    /// <summary>
    /// Code elements comparer
    /// </summary>
    internal class CodeElementsComparer : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// implemented compare method for creation sorted container
        /// </summary>
        /// <param name="o1">IComparable object 1</param>
        /// <param name="o2">IComparable object 2</param>
        /// <returns>result of the comparison</returns>
        int IComparer.Compare(object o1, object o2)
        {
            // Both arguments must implement IComparable, otherwise the casts throw
            // InvalidCastException; this comparer is meant for sorted containers of code elements.
            int returnValue;
            IComparable obj1 = (IComparable)o1;
            IComparable obj2 = (IComparable)o2;


            returnValue = obj1.CompareTo(obj2);

            // Elements that compare as equal are ordered by their string form, so two distinct
            // elements with the same sort key both stay in the container instead of colliding.
            if (returnValue == 0)
                returnValue = String.Compare(obj1.ToString(), obj2.ToString());

            return returnValue;
        }
        #endregion
    }
}
