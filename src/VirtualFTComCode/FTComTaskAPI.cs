/*
 * Function object for a generated FTCom task API, tied to one task from the data model. It carries
 * separate outgoing and incoming lists of LPDU caches, frame caches and signal instances, plus two
 * lists of boolean copy flags. Callers fill all of these through the property getters. The only
 * settable member is the task chain counter variable.
 */
using System.Collections.Generic;
using TorneTec.Hbc.Data;


namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
	internal class FTComTaskAPI : Function
	{
		private IObjectBase m_RelatedTask;

		private IList<LPDUVariable>	  m_RelatedOutLPDUCache;
		private IList<FrameVariable>  m_RelatedOutFrameCache;
		private IList<IObjectBase>    m_RelatedOutSignalInstance;
		
		private IList<LPDUVariable>   m_RelatedInLPDUCache;
		private IList<FrameVariable>  m_RelatedInFrameCache;
		private IList<IObjectBase>    m_RelatedInSignalInstance;
		private IList<bool>			  m_CopyBufferToFrameCache;
		private IList<bool>			  m_CopyInternalFrameCache;

		private Variable			  m_RelatedTaskChainCounter;

		/// <summary>
		/// All lists start empty and the getters hand out these same list instances, so callers add
		/// entries directly through them. The task chain counter stays null until it is assigned.
		/// </summary>
		public FTComTaskAPI(DataType type, string identifier, int order, IObjectBase relatedTask)
			: base(type, identifier, order)
		{
			m_RelatedTask			= relatedTask;

			m_RelatedOutFrameCache	= new List<FrameVariable>();
			m_RelatedOutLPDUCache	= new List<LPDUVariable>();
			m_RelatedOutSignalInstance	= new List<IObjectBase>();

			m_RelatedInFrameCache	= new List<FrameVariable>();
			m_RelatedInLPDUCache	= new List<LPDUVariable>();
			m_RelatedInSignalInstance	= new List<IObjectBase>();
			m_CopyBufferToFrameCache = new List<bool>();
			m_CopyInternalFrameCache = new List<bool>();
		}

		public IObjectBase relatedTask
		{
			get
			{
				return m_RelatedTask;
			}
		}

		public IList<FrameVariable> RelatedOutFrameCache
		{
			get
			{
				return m_RelatedOutFrameCache;
			}
		}

		public IList<LPDUVariable> RelatedOutLPDUCache
		{
			get
			{
				return m_RelatedOutLPDUCache;
			}
		}

		public IList<IObjectBase> RelatedOutSignalInstance
		{
			get
			{
				return m_RelatedOutSignalInstance;
			}
		}

		public IList<FrameVariable> RelatedInFrameCache
		{
			get
			{
				return m_RelatedInFrameCache;
			}
		}

		public IList<LPDUVariable> RelatedInLPDUCache
		{
			get
			{
				return m_RelatedInLPDUCache;
			}
		}

		public IList<IObjectBase> RelatedInSignalInstance
		{
			get
			{
				return m_RelatedInSignalInstance;
			}
		}

		public IList<bool> CopyBufferToFrameCache
		{
			get
			{
				return m_CopyBufferToFrameCache;
			}
		}

		public IList<bool> CopyInternalFrameCache
		{
			get
			{
				return m_CopyInternalFrameCache;
			}
		}

		public Variable RelatedTaskChainCounter
		{
			get
			{
				return m_RelatedTaskChainCounter;
			}
			set
			{
				m_RelatedTaskChainCounter = value;	
			}
		}
    }
}
