/*
 * A Variable that also records its variable kind, fixed at construction, and a list of counterpart
 * variables on the second channel. The list starts empty and is exposed as a mutable IList, so
 * callers fill it directly.
 */
using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class GlobalVariable : Variable
    {
        private readonly EVariableType m_VariableType;
        private IList<GlobalVariable> m_RelatedVariableOnTheSecondChannel;

        public GlobalVariable(DataType type, string identifier, int order, EVariableType variableType)
            : base(type, identifier, order)
        {
            m_VariableType = variableType;
            m_RelatedVariableOnTheSecondChannel = new List<GlobalVariable>();
        }

        public EVariableType VariableType
        {
            get { return m_VariableType; }
        }

        public IList<GlobalVariable> RelatedVariableOnTheSecondChannel
        {
            get { return m_RelatedVariableOnTheSecondChannel; }
        }
    }
}
