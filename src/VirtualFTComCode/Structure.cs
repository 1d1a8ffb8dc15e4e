/*
 * Builds a C struct typedef whose fields are Variables keyed by identifier. AddField registers a
 * field and becomes its parent. GenerateDeclaration writes "typedef struct {", then each field's
 * lines, then "}Name;".
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class Structure : DataType
    {
        public IDictionary<string, Variable> m_Variable;

        public Structure(string identifier, int order) : base(identifier, order)
        {
            this.m_Keyword = "typedef struct ";
            m_Variable = new Dictionary <string, Variable>();
        }

        public override IList<string> GenerateDeclaration(int indentation)
        {
            IList<string> declaration = new List<string>();
            declaration.Add (AlignCodeLine (this.m_Keyword + "{", indentation));
            foreach (Variable entry in m_Variable.Values)
            {
                // Fields sit one level deeper than the opening line, and each keeps its own #ifdef
                // wrapper lines.
                IList<string> lineCollection = entry.GenerateDeclaration(indentation + 1);
                foreach (string codeLine in lineCollection)
                {
                    declaration.Add(codeLine);
                }
            }
            // The closing line is never indented, whatever indentation was passed in.
            declaration.Add(AlignCodeLine("}" + this.m_Identifier + ";", 0));
            return declaration;
        }

        public void AddField(Variable field)
        {
            // A null field, an instance already held, or a second field with the same identifier
            // is ignored without error. Only accepted fields get this structure as their Parent.
            if ((field != null) && !this.m_Variable.Values.Contains (field) && !this.m_Variable.ContainsKey (field.Identifier))
            {
                this.m_Variable.Add(field.Identifier, field);
                field.Parent = this;
            }
        }

        public Variable GetField(string name)
        {
            // Throws KeyNotFoundException for an unknown name.
            Variable entry = this.m_Variable[name];
            return entry;
        }

        public ICollection <Variable> GetFields()
        {
            return this.m_Variable.Values;
        }
    }
}
