/*
 * Models a C preprocessor macro. A parameterless macro yields a plain #define line built from its
 * identifier and value. Call text such as "F( a , b )" is built for macros with arguments and can
 * be passed to an AddCodeLine callback. Every define compares equal to every other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class Define : DeclaredElement, IComparable 
    {
        public string m_Value;
        public IList<string> m_ParametersCollection;

        public IList<string> ParametersCollection { get { return m_ParametersCollection; } set { this.m_ParametersCollection = value; } }

        public string Value { get { return m_Value; } set { m_Value = value; } }

        public Define(string identifier, int order):base(identifier, order)
        {
            this.m_Keyword = "#define ";
            m_ParametersCollection = new List<string>();
        }

        public string GetDeclarationString(string[] paramlist)
        {
            string declaration = this.m_Keyword + " " + GetCallString(paramlist);
            return declaration;

        }

        public override IList<string> GenerateDeclaration(int indentation)
        {
            IList<string> declarationLines = new List<string>();
            // Only a macro without parameters yields a line: identifier MAX with value 4 gives
            // "#define MAX 4". Once ParametersCollection holds any entry, the returned list is
            // empty.
            if (ParametersCollection.Count == 0)
            {
                declarationLines.Add(AlignCodeLine(this.m_Keyword + this.m_Identifier + " " + this.m_Value, indentation));
                return declarationLines;
            } 
            return declarationLines;
        }

        /// <summary>
        /// Formats a call such as "F( a , b )". A separator is placed between consecutive
        /// entries of paramlist. A null paramlist gives "F( )".
        /// </summary>
        public string GetCallString (params string[] paramlist)
        {
            string call;
            int i = 0;
            call = m_Identifier + "(";
            if (paramlist != null)
            {
                foreach (string param in paramlist)
                {
                    i++;
                    call += " " + param;
                    if (i != paramlist.Length)
                    {
                        call += " ,";
                    }
                }
            }
            call += " )";
            return call;
        }

        public void GenerateCall(AddCodeLine addCodeLine, int indentation, params string[] paramlist)
        {
             // The appended semicolon turns the call text into a statement, and the callback
             // decides where the line goes at the given indentation.
             string call = this.GetCallString(paramlist) + ";";
             addCodeLine (call, indentation);

        }

        /// <summary>
        /// This returns 0 for any argument, so sorting imposes no order among defines.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }

    }

}
