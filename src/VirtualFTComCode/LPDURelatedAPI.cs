using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// The Virtual dsftcom control API class
    /// </summary>
    internal class LPDURelatedAPI : Function
    {
        /// <summary>
        /// Ctrl variable related to this LPDU API
        /// </summary>
        LPDUVariable m_RelatedLPDUCacheVariable;
        
        /// <summary>
        /// An class internal enum to store different forms of API
        /// </summary>
        ELPDURelatedAPIType m_APIFunctionType;

        /// <summary>
        /// Default Construtor
        /// </summary>
        /// <param name="type">function return type</param>
        /// <param name="identifier">function identifier</param>
        /// <param name="order">declaration order</param>
        /// <param name="APIFunctionType">API type</param>
        public LPDURelatedAPI(DataType type, String identifier, int order,
                                ELPDURelatedAPIType APIFunctionType)
            :
            base( type, identifier, order )
        {
            // The related LPDU cache variable is not given here; it stays null until
            // RelatedLPDUCacheVariable is set.
            this.m_APIFunctionType = APIFunctionType;
        }

        /// <summary>
        /// The Enumerator of this control API type
        /// </summary>
        public ELPDURelatedAPIType APIFunctionType
        {
            get { return this.m_APIFunctionType; }
        }

        /// <summary>
        /// Ctrl variable related to this LPDU API
        /// </summary>
        public LPDUVariable RelatedLPDUCacheVariable
        {
            get { return this.m_RelatedLPDUCacheVariable; }
            set { this.m_RelatedLPDUCacheVariable = value; }
        }
    }
}
