/*
 * Creates the virtual API function objects that let generated code enable or disable transmission
 * of a frame, or of its slot, in software. Each method acts only on frames whose global direction
 * is SEND or BOTH. It builds the function through VirtualAPIBuilder.CreateFrameAPI and records it
 * on the FrameVariable. Frame commit functions are stored in a single property per frame. Slot
 * functions are gathered in lists, because names differ by channel postfix and one frame can
 * collect several.
 */
using System;
using System.Linq;

using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
	internal static class VirtualCommitControlRelatedBuilder
	{
		/// <summary>
		/// The return type comes from the dsftcomFrameCommitEnableStatus HAL typedef, which is
		/// looked up before the direction test, so that entry must exist even for receive-only
		/// frames. A UInt32 local named Status is added only when the function has no parameter of
		/// that name, which keeps the generated body from declaring two symbols called Status.
		/// </summary>
		internal static void TXFrameSWCommitEnable( VirtualFTComCode.VirtualFTComCode virtualCode,
													FrameVariable frameCacheVariable, 
													bool           fibexPlusMode, 
													BDASAccessors     accessorObj )
		{
			DataType u32 = (Typedef)virtualCode.HALElements["dsftcomFrameCommitEnableStatus"];

			if ( frameCacheVariable.GlobalDirection == EDirection.SEND ||
				 frameCacheVariable.GlobalDirection == EDirection.BOTH )
			{
				{
					FrameRelatedAPI function = VirtualAPIBuilder.CreateFrameAPI( virtualCode,
																				 u32,
																				 "dsftcom_tx_frame_enable_", 
																				 EFrameRelatedAPIType.FrameSWEnable,
																				 frameCacheVariable, 
																				 1, 
																				 fibexPlusMode,
																				 accessorObj );


					// Replaces any function stored earlier on this frame, so the last call wins.
					frameCacheVariable.RelatedFrameSWEnable = function;

					if ( ! function.ParametersCollection.ContainsKey( "Status" ) )
					{
						Variable par = new Variable( (DataType)( virtualCode.m_HALElements["UInt32"] ), "Status", 0 );
						function.LocalVariablesCollection.Add( par.Identifier, par );
					}
				}
			}
		}

		/// <summary>
		/// Mirror of TXFrameSWCommitEnable using the disable typedef, name prefix and API type. The
		/// same direction rule and the same Status local rule apply.
		/// </summary>
		internal static void TXFrameSWCommitDisable( VirtualFTComCode.VirtualFTComCode virtualCode,
													FrameVariable frameCacheVariable, 
													bool           fibexPlusMode, 
													BDASAccessors     accessorObj )
		{
			DataType u32 = (Typedef)virtualCode.HALElements["dsftcomFrameCommitDisableStatus"];

			if ( frameCacheVariable.GlobalDirection == EDirection.SEND ||
				 frameCacheVariable.GlobalDirection == EDirection.BOTH )
			{
				{
					FrameRelatedAPI function = VirtualAPIBuilder.CreateFrameAPI( virtualCode,
																				 u32,
																				 "dsftcom_tx_frame_disable_", 
																				 EFrameRelatedAPIType.FrameSWDisable,
																				 frameCacheVariable, 
																				 1, 
																				 fibexPlusMode,
																				 accessorObj );


					frameCacheVariable.RelatedFrameSWDisable = function;

					if ( ! function.ParametersCollection.ContainsKey( "Status" ) )
					{
						Variable par = new Variable( (DataType)( virtualCode.m_HALElements["UInt32"] ), "Status", 0 );
						function.LocalVariablesCollection.Add( par.Identifier, par );
					}
				}
			}
		}

		/// <summary>
		/// The API name is the prefix, the frame's slot id and the channel postfix joined together;
		/// slot 12 with postfix _A gives dsftcom_tx_slot_enable_12_A. The ECU frame and slot id are
		/// read before the direction test. Every frame passed in therefore needs an ECUFrameRef
		/// child with a set SlotId, otherwise First() or Value throws.
		/// </summary>
		internal static void TXSlotSWEnable( VirtualFTComCode.VirtualFTComCode virtualCode,
											 FrameVariable frameCacheVariable, 
											 bool           fibexPlusMode, 
											 string         channelPostfix,
											 BDASAccessors     accessorObj )
		{
			FrameRelatedAPI function;

			TorneTec.Hbc.Data.IObjectBase kMatrixFrame = frameCacheVariable.RelatedFrame;
			TorneTec.Hbc.Data.IObjectBase ecuFrame     = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(kMatrixFrame).First();
						
			string slotID = accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(ecuFrame).Value.ToString();

			string APIName;

			if ( frameCacheVariable.GlobalDirection == EDirection.SEND ||
				 frameCacheVariable.GlobalDirection == EDirection.BOTH )
			{
				APIName = "dsftcom_tx_slot_enable_" + slotID;
				APIName = APIName + channelPostfix;

				function = VirtualAPIBuilder.CreateFrameAPI( virtualCode,
														     (DataType)virtualCode.m_HALElements["void"],
															 APIName, 
															 EFrameRelatedAPIType.SlotSWEnable,
															 frameCacheVariable, 
															 1,
															 fibexPlusMode,
															 accessorObj );
			
				// Adds the function only if that object is not already in the list, so the same
				// function object is never listed twice for a frame.
				if ( ! (frameCacheVariable.RelatedSlotSWEnable.Contains( function )) )
				{
					frameCacheVariable.RelatedSlotSWEnable.Add( function );
				}
			}
		}


		/// <summary>
		/// Same naming, lookup order and duplicate check as TXSlotSWEnable, with the disable prefix
		/// and API type.
		/// </summary>
		internal static void TXSlotSWDisable( VirtualFTComCode.VirtualFTComCode virtualCode,
											  FrameVariable frameCacheVariable,
											  bool           fibexPlusMode,
											  string         channelPostfix,
											  BDASAccessors     accessorObj )
		{
			FrameRelatedAPI function;

			TorneTec.Hbc.Data.IObjectBase kMatrixFrame = frameCacheVariable.RelatedFrame;
			TorneTec.Hbc.Data.IObjectBase ecuFrame     = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(kMatrixFrame).First();
						
			string slotID = accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(ecuFrame).Value.ToString();

			string APIName;

			if ( frameCacheVariable.GlobalDirection == EDirection.SEND ||
				 frameCacheVariable.GlobalDirection == EDirection.BOTH )
			{
				APIName = "dsftcom_tx_slot_disable_" + slotID;
				APIName = APIName + channelPostfix;

				function = VirtualAPIBuilder.CreateFrameAPI( virtualCode,
															 (DataType)virtualCode.m_HALElements["void"],
															 APIName, 
															 EFrameRelatedAPIType.SlotSWDisable,
															 frameCacheVariable, 
															 1,
															 fibexPlusMode,
															 accessorObj );
			
				if ( ! (frameCacheVariable.RelatedSlotSWDisable.Contains( function )) )
				{
					frameCacheVariable.RelatedSlotSWDisable.Add( function );
				}
			}
		}
	}
}
