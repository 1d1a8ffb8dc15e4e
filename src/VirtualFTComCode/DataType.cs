/*
 * Abstract base for generated C types. It adds a length, shows itself by identifier, and orders
 * types by their declaration order number.
 */
using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal abstract class DataType : DeclaredElement, IComparable
    {
        protected int m_Length;

        public int Length { get { return this.m_Length; } set { this.m_Length = value; } }

        public override string ToString()
        {
            return this.m_Identifier;
        }

        /// <summary>
        /// A higher order number sorts later and equal numbers compare as 0. obj must be a
        /// DataType, or the cast throws.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            DataType compareType = (DataType)obj;
            
            if(this.m_Order > compareType.m_Order)
            {
                return 1;
            } else if (this.m_Order < compareType.m_Order )
            {
                return -1;
            }
            return 0;
        }

        public DataType (string identifier, int order):base(identifier, order)
        {
           
        }
    }
}
