using System;
using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// FTCom Free API
    /// </summary>
    internal class FTComFreeAPI : Function
    {
        /// <summary>
        /// FTCom Frame caches which are related to this API
        /// </summary>
        IList<FrameVariable> m_RelatedFrameCache;

        /// <summary>
        /// Default Construtor
        /// </summary>
        /// <param name="type">function return type</param>
        /// <param name="identifier">function identifier</param>
        /// <param name="order">declaration order</param>
        public FTComFreeAPI(DataType type, String identifier, int order)
            :
            base( type, identifier, order )
        {
            // The list starts empty and only grows; AddRelatedFrameCache does not check for
            // duplicates.
            m_RelatedFrameCache = new List<FrameVariable>();
        }

        /// <summary>
        /// Add new Related Frame Cache Variable
        /// </summary>
        /// <param name="frameVariable">FTCom Frame Varibable</param>
        public void AddRelatedFrameCache(FrameVariable frameVariable)
        {
            m_RelatedFrameCache.Add(frameVariable);
        }

        /// <summary>
        /// Gets related FTCom frame cache variables
        /// </summary>
        public IList<FrameVariable> RelatedFrameCache
        {
            get{ return this.m_RelatedFrameCache; }
        }
    }
}
