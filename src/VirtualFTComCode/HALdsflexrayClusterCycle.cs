/*
 * Declares types for the generated code's model: a structure with no members beyond its base, a
 * variable that links back to a data-manipulation API, and a structure whose constant value is
 * registered as a field when assigned.
 */
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    #region HAL Datatype

    internal class HALdsflexrayClusterCycle : Structure
    {
        public HALdsflexrayClusterCycle(string identifier, int order)
            : base(identifier, order) { }
    }

    #endregion 

    #region Atomic Manipulation Support

    internal class ManipulationDataVariable : Variable
    {
        /// <summary>
        /// Null until assigned through RelatedManipulationAPIFunction, since the constructor does
        /// not set it.
        /// </summary>
        private DataManipulationAPI m_RelatedManipulationAPIFunction;
        public ManipulationDataVariable(DataType type, string identifier, int order)
            : base(type, identifier, order) { }

        internal DataManipulationAPI RelatedManipulationAPIFunction
        {
            get { return m_RelatedManipulationAPIFunction; }
            set { m_RelatedManipulationAPIFunction = value; }
        }
    }

    internal class dsftcomTMSelectorManipulationData : Structure
    {
        private Variable constant_value;

        public dsftcomTMSelectorManipulationData(string identifier, int order)
            : base(identifier, order) { }

        internal Variable ConstantValue
        {
            get { return constant_value; }
            // Each assignment both stores the variable and passes it to AddField, so assigning
            // more than once calls AddField again for every value.
            set
            {
                constant_value = value;
                AddField(value);
            }
        }
    }

    #endregion

}
