/*
 * Describes a macro-style API definition tied to one FTComControl variable. It is a Define that
 * carries an API type and the related variable, both fixed at construction and exposed read-only.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class FTComControlMacroAPI : Define
    {
        //this var defines_api_type
        private EFTComControlAPIType m_APIFunctionType;
        //name of the related FTComControl variables
        private Variable m_RelatedFTComControlVariable;

        public FTComControlMacroAPI(DataType type, string identifier, int order, 
            EFTComControlAPIType APIFunctionType, Variable relatedFTComControlVariable)
            : base(identifier, order)
        {
            m_APIFunctionType = APIFunctionType;
            m_RelatedFTComControlVariable = relatedFTComControlVariable;
        }

        public Variable RelatedFTComControlVariable
        {
            get { return m_RelatedFTComControlVariable; }
        }

        public EFTComControlAPIType APIFunctionType
        {
            get { return m_APIFunctionType; }
        }
    }
}
