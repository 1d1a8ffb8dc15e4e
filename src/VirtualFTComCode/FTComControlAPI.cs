using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// The Virtual dsftcom control API class
    /// </summary>
    internal class FTComControlAPI : Function
    {
        /// <summary>
        /// An class internal enum to store different forms of API
        /// </summary>
        EFTComControlAPIType m_APIFunctionType;

        /// <summary>
        /// The dsftcom frame variable to be controlled by this API
        /// </summary>
        Variable m_RelatedFTComControlVariable;

        /// <summary>
        /// Optional entry for the Membership API that relates to this FTCom Control API
        /// </summary>
        MembershipControlAPI m_RelatedMembershipFunction;

        /// <summary>
        /// Default Construtor
        /// </summary>
        /// <param name="type">function return type</param>
        /// <param name="identifier">function identifier</param>
        /// <param name="order">declaration order</param>
        /// <param name="APIFunctionType">Is this Get API or Set API</param>
        /// <param name="relatedFTComControlVariable">The dsftcom frame variable to be controlled by this API</param>        
        public FTComControlAPI(DataType type, String identifier, int order, EFTComControlAPIType APIFunctionType,
                                Variable relatedFTComControlVariable)
            : base(type, identifier, order)
        {
            // Get or Set form of this API; callers read it back through APIFunctionType to decide
            // what code to emit.
            this.m_APIFunctionType = APIFunctionType;

            this.m_RelatedFTComControlVariable = relatedFTComControlVariable;
            
            // No membership API is linked at construction; it is attached later through
            // RelatedMembershipControlFunction and stays null otherwise.
            this.m_RelatedMembershipFunction = null;
        }

        /// <summary>
        /// Related Membership Control API
        /// </summary>
        public MembershipControlAPI RelatedMembershipControlFunction
        {
            get { return this.m_RelatedMembershipFunction; }
            set { this.m_RelatedMembershipFunction = value; }
        }

        /// <summary>
        /// Gets the related FTCom control variable
        /// </summary>
        public Variable RelatedFTComControlVariable
        {
            get { return this.m_RelatedFTComControlVariable; }
        }

        /// <summary>
        /// The Enumerator of this control API type
        /// </summary>
        public EFTComControlAPIType APIFunctionType
        {
            get { return this.m_APIFunctionType; }
        }
    }
}
