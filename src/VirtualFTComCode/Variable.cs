/*
 * Models one C variable declaration: its type, storage flags, optional initializer and the
 * preprocessor defines it depends on. GetDeclarationString assembles the text, and
 * GenerateDeclaration wraps it in #ifdef or #if lines when defines were added through
 * AddControlProperty. CompareTo sorts by order number, then by the joined define identifiers.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class Variable : DeclaredElement, IComparable
    {
        protected DataType m_DataType;
        protected bool m_IsPointer;
        protected bool m_IsVolatile;
        protected bool m_IsExtern;
        protected bool m_IsUsedForTRC;
        /// <summary>
        /// Defines are kept in the order added and duplicates are not filtered out; this order
        /// drives both the #if text and the tie-break key.
        /// </summary>
        protected IList<Define> m_ExistenceInCodeOnProperty;// can exist on multiple preprocessor defines
        protected bool m_RequiresInitialization;
        protected string m_InitValue;

        public bool RequiresInitialization { get { return m_RequiresInitialization; } set { m_RequiresInitialization = value; } } 

        public string InitValue {get { return m_InitValue; } set { m_InitValue = value; } }

        /// <summary>
        /// Convert.ToBoolean on the count is true for any nonzero count, so this reports whether at
        /// least one define was added.
        /// </summary>
        public bool DoesExistOnProperty { get { return System.Convert.ToBoolean(m_ExistenceInCodeOnProperty.Count); } }

        public DataType DataType { get { return m_DataType; } }

        public bool IsExtern { get { return m_IsExtern; } set { m_IsExtern = value; } }

        public bool IsUsedForTRC { get { return m_IsUsedForTRC; } set { m_IsUsedForTRC = value; } }

        public bool IsPointer { get { return this.m_IsPointer; } set { this.m_IsPointer = value; } }

        public bool IsVolatile { get { return this.m_IsVolatile; } set { this.m_IsVolatile = value; } }

        /// <summary>
        /// order defaults to 0, and the keyword stays empty, so nothing precedes the type name
        /// unless Keyword is set.
        /// </summary>
        public Variable( DataType type, string identifier, int order = 0):base(identifier, order)
        {
            m_IsPointer = false;
            m_IsVolatile = false;
            m_IsExtern = false;
            m_IsUsedForTRC = false;
            m_ExistenceInCodeOnProperty = new List<Define>();
            m_DataType = type;
            this.m_Keyword = "";
            m_RequiresInitialization = false;
            m_InitValue = "";    
        }
        
        public void AddControlProperty(Define DefineProperty)
        {
            m_ExistenceInCodeOnProperty.Add(DefineProperty);
        }

        public string GetDeclarationString()
        {
            string pointer = "";
            string arraysize = "";
            string volatileSpecifier = "";
            string externSpecifier = "";
            string initValueOutput = "";

            if (this.m_IsPointer)
            {
                pointer = "*";
            }

            if (this.m_IsVolatile)
            {
                volatileSpecifier = "volatile ";
            }

            if (this.m_IsExtern)
            {
                externSpecifier = "extern ";
            }

            // The initializer is appended only when this flag is set, and InitValue is copied
            // verbatim after " = ".
            if (this.m_RequiresInitialization)
            {
                initValueOutput = " = " + this.m_InitValue;
            }

            // The parts come in the order extern, volatile, keyword, type, pointer star, space,
            // name, then initializer, for example "extern volatile T* x = 0". No semicolon is
            // added here.
            string declarationString = externSpecifier + volatileSpecifier + this.m_Keyword + this.m_DataType.Identifier + pointer + " " + this.m_Identifier + arraysize + initValueOutput;
            return declarationString;
        }


        public override IList<string> GenerateDeclaration(int indentation)
        {
            IList<string> declaration = new List<string>();
            if (this.m_ExistenceInCodeOnProperty.Count > 0)
            {
                // One define gives "#ifdef A"; several are joined with " && ", for example
                // "#if defined(A) && defined(B)".
                bool severalDefines = this.m_ExistenceInCodeOnProperty.Count > 1;
                string definedOutputString = severalDefines ? "#if " : "#ifdef ";
                int definedCounter = 0;
                foreach (Define entry in this.m_ExistenceInCodeOnProperty)
                {
                    if (definedCounter != 0)
                    {
                        definedOutputString += " && ";
                    }
                    definedCounter++;
                    definedOutputString += severalDefines ? "defined(" + entry.Identifier + ")" : entry.Identifier;
                }
                declaration.Add(AlignCodeLine(definedOutputString, indentation));
            }
            // The declaration line and the #endif share the indentation of the opening directive.
            declaration.Add (AlignCodeLine (this.GetDeclarationString() + ";", indentation));
            if (this.m_ExistenceInCodeOnProperty.Count > 0)
            {
                declaration.Add(AlignCodeLine("#endif", indentation));
            }
            return declaration;
        }

        /// <summary>
        /// Concatenates the identifiers with no separator, so defines A and B give "AB"; it serves
        /// only as the sort tie-break key.
        /// </summary>
        private string GetExistenceOnProperty()
        {
            string property = "";
            foreach (DeclaredElement element in this.m_ExistenceInCodeOnProperty)
            {
                property += element.Identifier;
            }
            return property;
        }

        public virtual int CompareTo(object obj)
        {
            int retSign = 0;

            if (obj is Variable)
            {
                Variable compare = (Variable)obj;
                if (this.m_Order > compare.m_Order)
                {
                    retSign = 1;
                }
                else if (this.m_Order < compare.m_Order)
                {
                    retSign = -1;
                }
                // On equal order the arguments are swapped, giving descending order by define key.
                // If this key is "A" and the other is "B", the result is positive, so "A" sorts
                // after "B". A variable with no defines has key "" and sorts after one with
                // defines.
                if (retSign == 0)
                {
                    return string.Compare(compare.GetExistenceOnProperty(), this.GetExistenceOnProperty());
                }
                return retSign;
            }
            // Any non-Variable, including null, makes this variable sort first.
            return -1;
        }
    }
}
