/*
 * Emits target-code lines that copy a frame-related status parameter into the frame's receiving
 * messages and into the frame cache's raw status. For each signal instance attached to the cached
 * frame, it looks up the linked signal, finds the first cache message tied to it, and writes a
 * status assignment when that message receives. Four separate if blocks then map message status
 * values to raw data status values. All output goes through the addCodeLine callback.
 */
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
	internal static partial class RealFrameRelatedAPIBuilder{
	
	
		private static void GenerateFrameRelatedSignalStatusUpdate(AddCodeLine addCodeLine, 
			FrameRelatedAPI function, 
			int indentation, BDASAccessors accessorObj)
		{
			string lineOfCode;
			FrameVariable cacheVariable = function.RelatedFrameCacheVariable;
			Variable msgStatusVariable;
			function.ParametersCollection.TryGetValue("MsgStatus", out msgStatusVariable);

			bool foundSignal = false;

            IObjectBase bdaFrameObject = cacheVariable.RelatedFrame;
			foreach (IObjectBase attachedSignal in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(bdaFrameObject))
			{
                // First() throws if a signal instance has no linked signal.
                IObjectBase hilSignalObject = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(attachedSignal).First();
				MessageVariable relevantMessage = null;
				foreach (MessageVariable curMessage in cacheVariable.MessageVariables)
				{
					if (curMessage.RelatedHILSignal == hilSignalObject)
					{
						if (curMessage.Direction == EDirection.RECEIVE || curMessage.Direction == EDirection.BOTH)
						{
							// For a BOTH message the status is written into its twin message, not
							// into the message itself.
							if (curMessage.Direction == EDirection.BOTH)
								relevantMessage = curMessage.TwinMessage;
							else
								relevantMessage = curMessage;
							lineOfCode = "" + relevantMessage.Identifier + "." + ((MessageType)relevantMessage.DataType).Status.Identifier + " = " + msgStatusVariable.Identifier + ";";
							addCodeLine(lineOfCode, indentation);
							foundSignal = true;
							break;
						}
						else relevantMessage = null;
						// Only the first message matching the signal is considered; a send-only
						// match ends the search without output.
						break;
					}
				}
			}

			if (foundSignal)
			{
				// A blank line separates the message assignments from the raw-status blocks and is
				// left out when no assignment was emitted.
				addCodeLine("", indentation);
			}

            string rawStatus = cacheVariable + "." +  ((HALdsftcomFrame)cacheVariable.DataType).RawStatus;

			// Each block compares the status parameter with one message status and assigns the raw
			// data status of the same name.
			lineOfCode = "if ( " + msgStatusVariable + " == " + EHALMsgStatus.DSFTCOM_OK + " )";
			addCodeLine(lineOfCode, indentation);
			// The post-increment places the body one level deeper than its brace. The
			// pre-decrement at the closing brace restores it, so each block leaves the indentation
			// unchanged.
			addCodeLine("{", indentation++);
			lineOfCode = rawStatus + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_OK + ";";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("}", --indentation);

			lineOfCode = "if ( " + msgStatusVariable + " == " + EHALMsgStatus.DSFTCOM_MSG_ACCESS_ERROR + " )";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("{", indentation++);
			lineOfCode = rawStatus + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_ACCESS_ERROR + ";";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("}", --indentation);

			lineOfCode = "if ( " + msgStatusVariable + " == " + EHALMsgStatus.DSFTCOM_MSG_NOT_RECEIVED + " )";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("{", indentation++);
			lineOfCode = rawStatus + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_NOT_RECEIVED + ";";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("}", --indentation);

			lineOfCode = "if ( " + msgStatusVariable + " == " + EHALMsgStatus.DSFTCOM_MSG_CRC_NOK + " )";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("{", indentation++);
			lineOfCode = rawStatus + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_CRC_NOK + ";";
			addCodeLine(lineOfCode, indentation);
			addCodeLine("}", --indentation);
		}
	};
}
