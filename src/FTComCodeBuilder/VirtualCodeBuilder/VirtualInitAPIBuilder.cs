/*
 * Registers a frame cache variable with the configuration's init, reset and free API functions,
 * creating each function on first use. Every function name is its base name plus the
 * configuration-id postfix. The APIContainer acts as a get-or-create cache, so each configuration
 * gets one function of each kind. FTComInitAPI calls the two private helpers itself, so a single
 * call wires a frame into all three functions.
 */
using System;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.FlexRayMM.Data.Bus;
using TorneTec.FlexRayMM.Data.Descriptions;
using TorneTec.FlexRayMM.Data.KMatrix;
using TorneTec.Hbc.Services;
using TorneTec.Hbc.MetaModel;
using TorneTec.FlexRayMM.Data.MessageManager;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel;

using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;


namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
	internal static class VirtualInitAPIBuilder
	{
		/// <summary>
		/// Repeated calls reuse the existing function and skip frames already in RelatedFrameCache,
		/// so the frame order follows first registration.
		/// </summary>
		internal static void FTComInitAPI( VirtualFTComCode.VirtualFTComCode m_VirtualCode, 
										   FrameVariable frameVariable )
		{
			FTComInitAPI function;

			string initAPIName = "dsftcom_init";

			initAPIName += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix( m_VirtualCode.BusCfgData );

			if ( ! (m_VirtualCode.APIContainer.ContainsKey( initAPIName ) ) )
			{
				function = new FTComInitAPI((VirtualFTComCode.DataType)m_VirtualCode.m_HALElements["void"], 
											initAPIName, 
											3);
				m_VirtualCode.m_APIContainer.Add( function.Identifier, function );
			}
			else
			{
				function = (FTComInitAPI) m_VirtualCode.m_APIContainer[initAPIName]; 
			}


			// Runs on every invocation, whether the init function was just created or reused.
			VirtualCtrlVariablesBuilder.CreateClusterCounterVariable(m_VirtualCode, function);

			if ( ! (function.RelatedFrameCache.Contains( frameVariable )) )
			{
				function.RelatedFrameCache.Add( frameVariable );
			}

			FTComResetAPI( m_VirtualCode, frameVariable );
			FTComFreeAPI( m_VirtualCode, frameVariable );
		}



		private static  void FTComResetAPI( VirtualFTComCode.VirtualFTComCode m_VirtualCode , 
											FrameVariable frameVariable )
		{
			FTComResetAPI function;

			string resetAPIName = "dsftcom_reset";

			resetAPIName += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix( m_VirtualCode.BusCfgData );

			if ( ! (m_VirtualCode.APIContainer.ContainsKey( resetAPIName ) ) )
			{
				function = new FTComResetAPI((VirtualFTComCode.DataType)m_VirtualCode.m_HALElements["void"], 
											 resetAPIName, 
											 3);
				m_VirtualCode.m_APIContainer.Add( function.Identifier, function );
			}
			else
			{
				function = (FTComResetAPI) m_VirtualCode.m_APIContainer[resetAPIName]; 
			}


			if ( ! (function.RelatedFrameCache.Contains( frameVariable )) )
			{
				function.RelatedFrameCache.Add( frameVariable );
			}

			// Rechecked after each frame is added, because the frame list grows. As soon as any
			// registered frame cache holds a 64-bit signal, the reset function receives the 64-bit
			// temporary variable.
			if (SignalDataTypeChecker.CheckIf64bitSignalExistsFrameCaches(function.RelatedFrameCache))
			{
				VirtualPDUVariablesBuilder.AssignToFunctionA64bitTempVariable(function);
			}
		}


		/// <summary>
		/// Same get-or-create lookup and frame registration as the reset function, without the
		/// 64-bit check.
		/// </summary>
		private static  void FTComFreeAPI(VirtualFTComCode.VirtualFTComCode m_VirtualCode, 
										  FrameVariable frameVariable )
		{
			FTComFreeAPI function;

			string freeAPIName = "dsftcom_free";

			freeAPIName += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix( m_VirtualCode.BusCfgData );

			if ( ! (m_VirtualCode.APIContainer.ContainsKey( freeAPIName ) ) )
			{
				function = new FTComFreeAPI(((VirtualFTComCode.DataType)m_VirtualCode.m_HALElements["void"]), 
											freeAPIName,
											3);
				m_VirtualCode.m_APIContainer.Add( function.Identifier, function );
			}
			else
			{
				function = (FTComFreeAPI) m_VirtualCode.m_APIContainer[freeAPIName]; 
			}


			
			if ( ! (function.RelatedFrameCache.Contains( frameVariable )) )
			{
				function.RelatedFrameCache.Add( frameVariable );
			}

		}

	}
}
