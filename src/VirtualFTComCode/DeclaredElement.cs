/*
 * Common root of every generated C element, holding its identifier, keyword text, order number and
 * parent. Subclasses build their C source lines in GenerateDeclaration and indent each line with
 * AlignCodeLine.
 */
using System.Collections;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal abstract class DeclaredElement
    {
        protected string m_Identifier;
        protected string m_Keyword;
        protected int m_Order;
        /// <summary>
        /// Structure.AddField sets this to the structure that owns a field.
        /// </summary>
        protected DeclaredElement m_Parent;

        public string Keyword
        {
            get { return this.m_Keyword; }
            set { this.m_Keyword = value; }
        }

        public string Identifier { get { return this.m_Identifier; } }

        public DeclaredElement Parent { get { return this.m_Parent; } set { this.m_Parent = value; } }

        public abstract IList<string> GenerateDeclaration (int indentation);

        public DeclaredElement (string identifier, int order)
        {
            this.m_Identifier = identifier;
            this.m_Order = order;
        }

        /// <summary>
        /// Prepends one space per indentation level, so "int x;" at indentation 2 becomes "  int
        /// x;".
        /// </summary>
        protected string AlignCodeLine(string codeLine, int indentation)
        {
            string aligned;
            aligned = codeLine.PadLeft(codeLine.Length + indentation, ' ');
            return aligned;
        }

        public override string ToString()
        {
            return this.m_Identifier;
        }
    }
}
