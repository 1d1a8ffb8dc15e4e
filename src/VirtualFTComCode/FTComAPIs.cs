/*
 * Declares data-holding types of the virtual FTCom code model. FTComInitAPI collects frame
 * variables. FrameRelatedAPI keeps a fixed function type, one settable frame variable, and lists
 * of frame and LPDU variables. BasicDataType is a data type with a given length and no declaration
 * text. The lists are created in the constructors and handed out directly, so callers fill them in
 * place.
 */
using System.Collections.Generic;
using torneTec.Bus.Common.CommonDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.CommonDefinition;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.PduRouter;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkManagement.ECU;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.MessageManager;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkCore;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Virtual FTCom InitAPI Declarations
    /// </summary>
    class FTComInitAPI : Function
    {
        #region declarations

        #region private declarations

        /// <summary>
        /// Filled only through AddRelatedFrameCache or the list returned by RelatedFrameCache, and
        /// never replaced after construction.
        /// </summary>
        private System.Collections.Generic.IList<FrameVariable> m_RelatedFrameCache;

        #endregion private declarations

        #endregion declarations

        #region methods

        #region public methods
        public FTComInitAPI(DataType type, string identifier, int order)
            : base(type, identifier, order)
        {
            // Created here so RelatedFrameCache is never null, even before any frame is added.
            m_RelatedFrameCache = new System.Collections.Generic.List<FrameVariable>();
        }

        #endregion public methods

        public void AddRelatedFrameCache(FrameVariable frameVariable)
        {
            // There is no null or duplicate check, so adding the same frame twice lists it twice.
            m_RelatedFrameCache.Add(frameVariable);
        }

        public System.Collections.Generic.IList<FrameVariable> RelatedFrameCache
        {
            get
            {
                // Returns the same list instance that AddRelatedFrameCache appends to, so
                // additions made through either path are seen by both.
                return m_RelatedFrameCache;
            }
        }
        #endregion methods
    }

    /// <summary>
    /// Virtual Frame API declaraions
    /// </summary>
    class FrameRelatedAPI : Function
    {
        #region declarations

        #region private declarations

        /// <summary>
        /// The single frame variable is independent of the list below; setting one does not update
        /// the other.
        /// </summary>
        private FrameVariable m_RelatedFrameCacheVariable;
        private IList<FrameVariable> m_RelatedFrameCacheVariables;
        private IList<LPDUVariable> m_RelatedLPDUCacheVariables;
        /// <summary>
        /// Set only in the constructor and exposed through a getter-only property, so the type
        /// cannot change after creation.
        /// </summary>
        private EFrameRelatedAPIType m_APIFunctionType;

        #endregion private declarations

        /// <summary>
        /// Initializes a new instance of the FrameRelatedAPI class
        /// </summary>
        public FrameRelatedAPI(DataType type, string identifier, int order, EFrameRelatedAPIType APIFunctionType)
            : base(type, identifier, order)
        {
            m_APIFunctionType = APIFunctionType;
            // Both lists start empty and non-null; their properties return these instances for
            // callers to add to.
            m_RelatedFrameCacheVariables = new List<FrameVariable>();
            m_RelatedLPDUCacheVariables = new List<LPDUVariable>();
        }

        #region property

        /// <summary>
        /// Gets the API function type
        /// </summary>
        public EFrameRelatedAPIType APIFunctionType
        {
            get
            {
                return m_APIFunctionType;
            }
        }

        /// <summary>
        /// Gets or sets the RelatedFrameCacheVariable
        /// </summary>
        public FrameVariable RelatedFrameCacheVariable
        {
            get
            {
                return m_RelatedFrameCacheVariable;
            }
            set
            {
                m_RelatedFrameCacheVariable = value;
            }
        }

        /// <summary>
        /// Gets the RelatedFrameCacheVariable
        /// </summary>
        public IList<FrameVariable> RelatedFrameCacheVariables
        {
            get
            {
                return m_RelatedFrameCacheVariables;
            }
        }

        /// <summary>
        /// Gets the RelatedLPDUCacheVariable
        /// </summary>
        public IList<LPDUVariable> RelatedLPDUCacheVariables
        {
            get
            {
                return m_RelatedLPDUCacheVariables;
            }
        }

        #endregion property

        #endregion declarations
    }

    /// <summary>
    /// BasicDataType
    /// </summary>
    class BasicDataType : DataType
    {
        #region methods

        #region public methods

        /// <summary>
        /// Initializes a new instance of the BasicDataType class
        /// </summary>
        public BasicDataType(string identifier, int length)
            : base(identifier, 0)
        {
            // Passes 0 as the second base constructor argument, then writes the given length
            // straight into m_Length.
            this.m_Length = length;
        }

        /// <summary>
        /// Generates Declaration - temporary solution
        /// </summary>
        public override System.Collections.Generic.IList<string> GenerateDeclaration(int indentation)
        {
            // Returns null instead of declaration lines, so any caller of GenerateDeclaration must
            // handle null for basic types.
            return null;
        }
        #endregion public methods
        #endregion methods
    }
}
