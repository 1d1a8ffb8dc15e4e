/*
 * Models one function of the generated C code: its return type, name-keyed dictionaries of
 * parameters, locals and globals, and an inline flag. It renders its prototype, with parameters
 * sorted by CodeElementsComparer, and its call statements. Lines are handed out either as string
 * lists or through the AddCodeLine delegate. CompareTo orders functions by their order value, so
 * sorted collections list them in that order.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class Function : DeclaredElement, IComparable
    {
        #region Constructor(s)

        public Function(DataType type, string identifier, int order)
            : base(identifier, order)
        {
            this.m_DataType = type;
            this.m_ParametersCollection = new Dictionary<string, Variable>();
            this.m_LocalVariablesCollection = new Dictionary<string, Variable>();
            this.m_GlobalVariablesCollection = new Dictionary<string, Variable>();
        }

        #endregion

        #region protected Variables
        protected DataType m_DataType;
        protected IDictionary<string, Variable> m_ParametersCollection;
        protected IDictionary<string, Variable> m_LocalVariablesCollection;
        protected IDictionary<string, Variable> m_GlobalVariablesCollection;
        protected bool m_IsInline;
        #endregion

        #region Public Methods
        /// <summary>
        /// Comma placement depends on the number of declared parameters, not on the arguments: a
        /// comma follows each argument whose position differs from that count. With two parameters
        /// and arguments a and b on function f, the result is "f( a,  b );". A null argument array
        /// gives "f( );".
        /// </summary>
        public string GetCallString(params string[] paramlist)
        {
            string tempStr;
            int count = 0;
            tempStr = m_Identifier + "(";
            if (paramlist != null)
            {
                foreach (string param in paramlist)
                {
                    count++;
                    tempStr = tempStr + " " + param.ToString();
                    if (count != m_ParametersCollection.Count)
                    {
                        tempStr += ", ";
                    }
                }
            }
            tempStr += " );";
            return tempStr;
        }

        public void GenerateCall(AddCodeLine addCodeLine, int indentation, params string[] paramlist)
        {
            addCodeLine.Invoke(GetCallString(paramlist), indentation);
        }

        /// <summary>
        /// Parameters are written in comparer order, with a comma after each until the countdown
        /// reaches the last one. No parameters gives "void", so an int function g becomes "int g(
        /// void )", and the inline flag prefixes "static inline ".
        /// </summary>
        private string GetDeclarationString()
        {
            string methodDeclaraion = "";
            string inlineKeyWord = "";
            if (m_IsInline)
            {
                inlineKeyWord = "static inline ";
            }
            int count = this.m_ParametersCollection.Count;
            if (count == 0)
            {
                methodDeclaraion = "void";
            }
            foreach (Variable param in new IterSort(m_ParametersCollection.Values, new CodeElementsComparer()))
            {
                methodDeclaraion += param.GetDeclarationString();
                if (count > 1)
                {
                    methodDeclaraion += ", ";
                }
                count--;
            }
            return inlineKeyWord + m_DataType.Identifier + " " + m_Identifier + "( " + methodDeclaraion + " )";
        }

        /// <summary>
        /// Emits the prototype whether or not the function is inline.
        /// </summary>
        public override IList<string> GenerateDeclaration(int indentation)
        {
            IList<string> codeLines = new List<string>();
            codeLines.Add(AlignCodeLine(GetDeclarationString() + ";", indentation));
            return codeLines;
        }

        /// <summary>
        /// Inline functions yield an empty list here, so no prototype for them goes into the header
        /// output.
        /// </summary>
        public IList<string> GenerateHeaderDeclaration(int indentation) {
        IList<string> codeLines = new List<string>();
        if (!m_IsInline) {
            codeLines.Add(AlignCodeLine(GetDeclarationString() + ";", indentation));
        }
        return codeLines;
      }


        #endregion

        #region Property Setter/Getter
        
        public DataType DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }
        public IDictionary<string, Variable> LocalVariablesCollection
        {
            get { return m_LocalVariablesCollection; }
            set { m_LocalVariablesCollection = value; }
        }
        public IDictionary<string, Variable> GlobalVariablesCollection
        {
            get { return m_GlobalVariablesCollection; }
            set { m_GlobalVariablesCollection = value; }
        }
        public IDictionary<string, Variable> ParametersCollection
        {
            get { return m_ParametersCollection; }
            set { m_ParametersCollection = value; }
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Because obj is cast, a non-Function argument throws InvalidCastException, and null
        /// throws NullReferenceException on the field access.
        /// </summary>
        public int CompareTo(object obj)
        {
            Function CAPICast = (Function)obj;
            if (this.m_Order > CAPICast.m_Order)
            {
                return 1;
            }
            else if (this.m_Order < CAPICast.m_Order)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        public bool IsInline {
            get {
                return m_IsInline;
            }
            set {
                m_IsInline = value;
            }
        }
    }
}
