/*
 * A Variable that also refers to two other variables; its declaration text is the same as
 * Variable's, since nothing here overrides it.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class SignalManipulationVariable : Variable
    {
        private Variable m_RelatedManipulationDataVariable;
        private Variable m_RelatedManipulationDataField;

        public Variable RelatedManipulationDataVariable { get { return this.m_RelatedManipulationDataVariable; } set { this.m_RelatedManipulationDataVariable = value; } }

        public Variable RelatedManipulationDataField { get { return this.m_RelatedManipulationDataField; } set { this.m_RelatedManipulationDataField = value; } }

        /// <summary>
        /// Both related variables stay null until they are set through their properties.
        /// </summary>
        public SignalManipulationVariable( DataType type, string identifier, int order):base(type, identifier, order)
        {
          
        }

    }
}
