/*
 * Emits a C alias of the form "typedef Base Name;" for another DataType. The pointer and
 * array-size settings start as false and 0 and are stored alongside it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class Typedef : DataType, IComparable
    {
        protected DataType m_DataType;
        protected bool m_IsPointer;
        protected uint m_ArraySize;

        public DataType DataType { get { return this.m_DataType; } }

        public bool IsPointer { get { return this.m_IsPointer; } set { this.m_IsPointer = value; } }

        public uint ArraySize { get { return this.m_ArraySize; } set { this.m_ArraySize = value; } }

        public Typedef(DataType type, string identifier, int order):base(identifier, order)
        {
            this.m_DataType = type;
            this.m_IsPointer = false;
            this.m_ArraySize = 0;
            this.m_Keyword = "typedef ";
        }

        public override IList<string> GenerateDeclaration(int indentation)
        {
            IList<string> declaration = new List< string>();
            // The indentation applies to the single line. The base type contributes only its
            // identifier, so a Structure base gives its name, not its body.
            declaration.Add (AlignCodeLine (this.m_Keyword + this.m_DataType.Identifier + " " + this.m_Identifier + ";", indentation));
            return declaration;
        }

        /// <summary>
        /// Typedef lists IComparable again, so this method replaces DataType's order-based
        /// comparison and every typedef compares equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }

    }
}
