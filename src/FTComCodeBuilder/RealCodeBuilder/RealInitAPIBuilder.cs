/*
 * Emits the C statements of the init, reset and free API bodies of the generated communication
 * layer by passing each line to the AddCodeLine delegate. The three internal builders walk the
 * virtual code's variables in the order set by CodeElementsComparer. They pick out frame, message,
 * LPDU or global variables, look up the matching bus-configuration and KMatrix objects through
 * BDASAccessors, and write assignments, DSFRAL_MALLOC_INIT and DSFRAL_FREE macro calls, and calls
 * of other generated APIs. The setting ResetManipulationLayerAfterBusResynchronization puts the
 * signal and manipulation resets into either the init body (false) or the reset body (true), never
 * both. In fibexPlusMode, private helpers add LPDU sections, and the free body releases the frame,
 * trace, old-data and LPDU buffers that the init body allocates, under the same conditions.
 */
using System;
using System.Globalization;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.Common;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
	/// <summary>
	/// class for Building the real code of APIs 
	/// </summary>
	static class RealInitAPIBuilder
	{
		#region Initialization API generation - Set of Functions

		/// <summary>
		/// Generates the FTComInit API body
		/// </summary>
		/// <param name="virtualCode">The VirtualCode</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTCom_Init_DataModel</param>
		/// <param name="indentation">Indentation to use</param>
		/// <param name="fibexPlusMode">Fibex plus flag to check generation mode</param>
		/// <param name="XCPMode">XCP flag to check the generation mode, whether it is in XCP mode or not</param>
		/// <param name="accessorObj">The BDAS accessors</param>
		/// <param name="generatorSettings">Generator Settings</param>
		internal static void GenerateFTComInitAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComInitAPI function, int indentation, bool fibexPlusMode, bool XCPMode, BDASAccessors accessorObj, FTComCodeGeneratorSettings generatorSettings)
		{

			// Shared text buffer; every emitted statement is built here first and then handed to
			// addCodeLine with the same indentation.
			string GenerateCode;

			// Used only when converting the FillBit value to a bool below, so the result does not
			// depend on the machine's culture.
			IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");
			// Set when the raw-data helper reports that it wrote lines. It is cleared again right
			// after a blank separator line is emitted, so the blank line only follows frames that
			// actually produced raw-data init code.
			bool newLine = false;

			// Frame pass: the values are sorted by CodeElementsComparer rather than taken in
			// container order, so the emitted init statements follow that comparer's ordering.
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				// Message variables in the same container are skipped here and get their own pass
				// after this loop.
				if (variable is FrameVariable)
				{
					FrameVariable variableNew = (FrameVariable)variable;
					IObjectBase relatedCNFrame = variableNew.RelatedFrame;
					// First() throws InvalidOperationException when the ECU frame reference has no
					// child, so every frame variable needs a linked KMatrix frame. That KMatrix
					// frame supplies the payload length, content type and short name below.
					IObjectBase frameKMatrix = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedCNFrame).First();

					// Expression for the trace frame buffer, e.g. identifier "fr1" with data
					// member "data" gives "fr1.data". It is used for the allocation and for the RX
					// cache pointer.
					string trcFrameName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Data.Identifier;

					// Reading .Value throws when the KMatrix payload length is unset. The number
					// is written as a decimal literal, e.g. 32 becomes "32".
					Int32 payloadLen = accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(frameKMatrix).Value;
					string payloadLenString = payloadLen.ToString();

					// notFillByte prefills the trace buffers and fillByte prefills the old-data
					// buffer, so they always get opposite values.
					string fillByte, notFillByte;
					// A null FillBit boxes to null, and Convert.ToBoolean returns false for that.
					// An unset FillBit therefore behaves like false: trace buffers get 0x0 and old
					// data 0xff. FillBit true gives trace 0xff and old data 0x0.
					if (Convert.ToBoolean(accessorObj.BusCfgFrameIfc.Data.FillBit.GetValue(relatedCNFrame), culture))
					{
						notFillByte = "(UInt8)0xff";
						fillByte = "(UInt8)0x0";
					}
					else
					{
						notFillByte = "(UInt8)0x0";
						fillByte = "(UInt8)0xff";
					}

					//Set Payload Length
					GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier + " = " + payloadLenString + ";";
					// The length member must be assigned before the allocation line, because
					// DSFRAL_MALLOC_INIT takes that member, not the literal, as its size; e.g.
					// "fr1.len = 32;".
					addCodeLine(GenerateCode, indentation);

					//Set trcFrame RawDataPointer
					GenerateCode = "DSFRAL_MALLOC_INIT( " + trcFrameName + ", " + variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier + ", " + notFillByte + " ); /* " + accessorObj.KMatrixShortNameAccessor.GetValue(frameKMatrix) + " */";
					// Allocates the trace buffer with payload-length size, prefilled with
					// notFillByte. The trailing C comment carries the KMatrix short name so the
					// generated line can be traced back to its frame.
					addCodeLine(GenerateCode, indentation);

					// Only frames with a TX trace cache get a second buffer. The free body
					// releases TxTrcRawData under the same condition, so the two checks must stay
					// in step.
					if (variableNew.RelatedTrcTXFrameCache != null)
					{
						//Set TrcTXFrameCache Raw Data Location
						string tempRawDataName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TxTrcRawData.Identifier;
						// Same size and fill as the trace frame buffer. The cache variable is then
						// pointed at this separate buffer, not at the trace frame data.
						GenerateCode = "DSFRAL_MALLOC_INIT( " + tempRawDataName + ", " + variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier + ", " + notFillByte + " );";
						addCodeLine(GenerateCode, indentation);
						GenerateCode = variableNew.RelatedTrcTXFrameCache.Identifier + " = " + tempRawDataName + ";";
						addCodeLine(GenerateCode, indentation);
					}

					// The switch variable receives the address of the frame's source member, which
					// starts at 0.
					if (variableNew.RelatedTrcTXFrameSwitch != null)
					{
						//Set TrcTXFrameSwitch Raw Data Source
						string tempRawDataName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TxRawDataSrcSwitch.Identifier;
						// Initial source value 0, written before the pointer assignment that
						// exposes it.
						GenerateCode = tempRawDataName + " = 0;";

						addCodeLine(GenerateCode, indentation);
						GenerateCode = variableNew.RelatedTrcTXFrameSwitch.Identifier + " = &" + tempRawDataName + ";";
						addCodeLine(GenerateCode, indentation);
					}

					// Same pattern as the switch, but the enable member starts at 1.
					if (variableNew.RelatedTrcTXFrameRawDataEnable != null)
					{
						//Set TxTrcFrameRawDataEnable Raw Data Location
						string tempRawDataName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TxTrcRawDataEnable.Identifier;

						GenerateCode = tempRawDataName + " = 1;";
						addCodeLine(GenerateCode, indentation);
						// The pointer is taken to the member just set, so reading through it
						// yields 1 after init.
						GenerateCode = variableNew.RelatedTrcTXFrameRawDataEnable.Identifier + " = &" + tempRawDataName + ";";
						addCodeLine(GenerateCode, indentation);
					}

					// The RX cache is not allocated separately; it aliases the trace frame buffer
					// allocated above.
					if (variableNew.RelatedTrcRXFrameCache != null)
					{
						GenerateCode = variableNew.RelatedTrcRXFrameCache.Identifier + " = " + trcFrameName + ";";
						addCodeLine(GenerateCode, indentation);
					}

					//Initiate the Pointer variable that contains the RX Frame Raw Data Location
					if (variableNew.RelatedTrcRXFrameStatus != null)
					{
						// Stores the address of RawStatus, so readers see the live status member
						// rather than a copy.
						GenerateCode = variableNew.RelatedTrcRXFrameStatus.Identifier + " = &" + variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).RawStatus.Identifier + ";";
						addCodeLine(GenerateCode, indentation);
					}

					// Counter reset applies only when an RX update-counter getter exists for the
					// frame.
					if (variableNew.RelatedRXFrameUpdateCounterGet != null)
					{
						//Set the initial UpdateCounter value to zero (initial call of dsftcom_reset())
						if (variableNew.GlobalDirection == EDirection.BOTH)
						{
							// For a frame sent and received (BOTH), the RX counter lives in the
							// twin frame's data type, so TwinFrame must be non-null in this case.
							GenerateCode = variableNew.TwinFrame.Identifier + "." + ((HALdsftcomFrame)variableNew.TwinFrame.DataType).RxCounter.Identifier + " = 0;";
						}
						else
						{
							GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).RxCounter.Identifier + " = 0;";
						}
						addCodeLine(GenerateCode, indentation);
					}

					// Old-data buffers exist only in fibex-plus mode; the free body releases them
					// under the same flag.
					if (fibexPlusMode)
					{
						string oldDataName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).OldData.Identifier;

						// Frames without message variables use fillByte; frames with messages use
						// 0xAA. The reset helper later memsets old data with the same choice
						// (FillBit true gives 0x0, false 0xff), so init and reset agree.
						if (variableNew.MessageVariables.Count == 0)
						{
                            GenerateCode = "DSFRAL_MALLOC_INIT( " + oldDataName + ", " + variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier + ", " + fillByte + " );";
						}
						else
						{
							GenerateCode = "DSFRAL_MALLOC_INIT( " + oldDataName + ", " + variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier + ", 0xAA );";
						}
						addCodeLine(GenerateCode, indentation);
					}

                    // The helper returns true only when it wrote raw-data init lines; that result
                    // drives the blank line below.
                    if (RealRawAccessRelatedBuilder.GenerateFrameRawDataInit(addCodeLine, indentation, variableNew) == true)
                    {
                        newLine = true;
                    }
					// newLine is cleared immediately after use, so it never carries over into the
					// next frame in this method.
					if (newLine == true)
					{
						addCodeLine("", indentation);
						newLine = false;
					}

					// XCP setup applies only to frames whose KMatrix content type is DAQ or STIM;
					// all other frames emit nothing here.
					if (XCPMode == true)
					{

						// .Value throws when the content type is unset, so XCP mode requires it on
						// every frame that reaches this point.
						EFrameContentType? frameContentType = accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(frameKMatrix);
						if ((frameContentType.Value == EFrameContentType.DAQ) || (accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(frameKMatrix).Value == EFrameContentType.STIM))
						{
							// Receive-only frames clear the RX callback pair; the handle is set to
							// 0xFFFF in both branches.
							if (variableNew.GlobalDirection == EDirection.RECEIVE)
							{
								string XCPp2pHandle = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPp2pHandle.Identifier;
								string XCPCallback = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPRXCallback.Identifier;
								string XCPCallback2 = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPRXCallback2.Identifier;

								GenerateCode = XCPCallback + " = NULL;";
								addCodeLine(GenerateCode, indentation);
								GenerateCode = XCPCallback2 + " = NULL;";
								addCodeLine(GenerateCode, indentation);
								GenerateCode = XCPp2pHandle + " = 0xFFFF;";
								addCodeLine(GenerateCode, indentation);
							}
							else if ((variableNew.GlobalDirection == EDirection.SEND)
									 || (variableNew.GlobalDirection == EDirection.BOTH))
							{
								string XCPp2pHandle = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPp2pHandle.Identifier;
								string XCPCallback = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPTXCallback.Identifier;
								string XCPCallback2 = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPTXCallback2.Identifier;

								GenerateCode = XCPCallback + " = NULL;";
								addCodeLine(GenerateCode, indentation);
								GenerateCode = XCPCallback2 + " = NULL;";
								addCodeLine(GenerateCode, indentation);
								GenerateCode = XCPp2pHandle + " = 0xFFFF;";
								addCodeLine(GenerateCode, indentation);
							}

							// XCPEnable is cleared only for frames that have a twin, independent
							// of the direction branch above.
							if (variableNew.TwinFrame != null)
							{
								string XCPEnable = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).XCPEnable.Identifier;
								GenerateCode = XCPEnable + " = 0;";
								addCodeLine(GenerateCode, indentation);
							}
						}
					}

					//CRC Reset Code
					if (variableNew.NumCRCSignalGroups > 0)
					{
						// Emits a call to the frame's CRC signal-group init API; that API must be
						// set whenever the CRC group count is positive. The null argument list
						// follows how other API calls are emitted in this file.
						variableNew.RelatedCRCSignalGroupInitAPI.GenerateCall(addCodeLine, indentation, null);
					}

				}
			}

			// Message pass: unlike the frame pass, a single blank line is written after all
			// counter resets, and only if at least one was emitted.
			newLine = false;
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (variable is MessageVariable)
				{
					MessageVariable msgVariable = (MessageVariable)variable;

					// Only receiving messages with a Counter member are touched; messages in other
					// directions or without a counter produce no line.
					if (msgVariable.Direction == EDirection.RECEIVE)
					{
						if (((MessageType)msgVariable.DataType).Counter != null)
						{
							// The trailing space after the semicolon is part of the emitted text.
							GenerateCode = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Counter.Identifier + " = 0; ";
							addCodeLine(GenerateCode, indentation);
							newLine = true;
						}
					}
				}
			}
			if (newLine == true)
			{
				addCodeLine("", indentation);
				newLine = false;
			}

			//Arranging the comLayer Init first before doing the fibex plus aplied with fix in rim 7.3.1 P3
			if (fibexPlusMode)
			{
				// LPDU buffers are allocated after all frame and message init lines and before the
				// manipulation resets and the reset call.
				GenerateLPDUFTComInitAPIBody(virtualCode, addCodeLine, function, indentation, accessorObj);
			}

			// With the setting false, the manipulation resets run once at init. With true,
			// GenerateFTComResetAPIBody emits them instead, so exactly one of the two bodies
			// contains them.
			if ((bool) generatorSettings.GetParameter("ResetManipulationLayerAfterBusResynchronization").Value == false)
			{
				//reset dsftcom_RX_msg()
				//reset dsftcom_TX_msg()
				//reset dsftcomMmManipulation()
				//reset dsftcomAcManipulation()
				//reset dsftcomFrameManipulation()
				GenerateSignalAndManipulationLayerReset(virtualCode, addCodeLine, indentation);
			}

			// The reset name carries the configuration postfix; e.g. a postfix "_1" gives
			// "dsftcom_reset_1". Calling it here means the reset body's statements also run as
			// part of init.
			string resetFunctionName = "dsftcom_reset" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
			addCodeLine(resetFunctionName + "();", indentation);


			// The multi-bus check is made on the first top node of the bus configuration root
			// only.
			IObjectBase busCfg = virtualCode.BusCfgData.Entities.Root.TopNodes.First();
			if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(busCfg, accessorObj) == true)
			{
				// Stays null when no global variable of the cluster-cycle type exists. The
				// concatenation then emits an empty first argument, e.g.
				// "DSFRAL_RESET_CLUSTER_CYCLE_REGISTER(, dsftcom_reset_1);".
				string moduleId = null;
				//fix for CERBERUS-27105 - Do not change ID in multi-bus configs
				foreach (Variable variable in function.GlobalVariablesCollection.Values)
				{
					if (variable.DataType is HALdsflexrayClusterCycle)
					{
						moduleId = variable.Identifier;
						break;
					}
				}
				GenerateCode = "DSFRAL_RESET_CLUSTER_CYCLE_REGISTER(" + moduleId + ", " + resetFunctionName + ");";
			}
			else
			{
				// Single-bus form: only the reset function is registered, with no module argument.
				GenerateCode = "DSFRAL_RESET_CYCLE_REGISTER(" + resetFunctionName + ");";
			}

			addCodeLine(GenerateCode, indentation);

		}

		#endregion Initialization API Generation - Set of Functions

		/// <summary>
		/// Generates the FTComReset API body
		/// </summary>
		/// <param name="virtualCode">The VirtualCode</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTCom_Init_DataModel</param>
		/// <param name="indentation">Indentation to use</param>
		/// <param name="fibexPlusMode">Fibex plus flag to check generation mode</param>
		/// <param name="XCPMode">XCP flag to check the generation mode, whether it is in XCP mode or not</param>
		/// <param name="accessorObj">The BDAS accessors</param>
		/// <param name="generatorSettings">Generator Settings</param>
		internal static void GenerateFTComResetAPIBody(IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComResetAPI function, int indentation, bool fibexPlusMode, bool XCPMode, FTComCodeGeneratorSettings generatorSettings, BDASAccessors accessorObj)
		{

			string GenerateCode;
			IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

			function.LocalVariablesCollection.TryGetValue("temp64", out Variable temp64Var);

			// Can be set by the raw-data, CRC and software-enable helpers. The raw-data flag is
			// consumed at once, while the CRC and enable flags wait for the next frame's check or
			// for the check after the loop.
			bool newLine = false;

			// Counterpart of the check in the init body: with the setting true, the manipulation
			// resets lead the reset body.
			if ((bool)generatorSettings.GetParameter("ResetManipulationLayerAfterBusResynchronization").Value == true)
			{
				//reset dsftcom_RX_msg()
				//reset dsftcom_TX_msg()
				//reset dsftcomMmManipulation()
				//reset dsftcomAcManipulation()
				//reset dsftcomFrameManipulation()
				GenerateSignalAndManipulationLayerReset(virtualCode, addCodeLine, indentation);
			}

			// Frame pass in comparer order; message and global variables are handled elsewhere or
			// later.
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (variable is FrameVariable)
				{
					FrameVariable variableNew = (FrameVariable)variable;
					IObjectBase relatedCNFrame = variableNew.RelatedFrame;
					// Same precondition as in init: First() throws if the frame has no linked
					// KMatrix frame.
					IObjectBase frameKMatrix = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedCNFrame).First();

					// The trigger type is computed once, using the RECEIVE direction, and drives
					// both switches and the multiplex commit check below.
					EFrameTriggeringType frameTriggerType = FrameRelatedChecker.GetFrameTriggeringType(virtualCode.KMatrixData, frameKMatrix, variableNew, EFrameDirection.RECEIVE, accessorObj);

					//Setting cycleLo and cycleHi to cycleAll or default value
					{
						// Only SEND and BOTH frames get cycle values reset; receive-only frames
						// skip this block entirely.
						if (variableNew.GlobalDirection == EDirection.SEND
							|| variableNew.GlobalDirection == EDirection.BOTH)
						{
							switch (frameTriggerType)
							{
								case EFrameTriggeringType.STATIC_SINGLE_NUMBERED:
								case EFrameTriggeringType.STATIC_SINGLE_UNNUMBERED:
								case EFrameTriggeringType.STATIC_SINGLE_VIRTUAL:
								case EFrameTriggeringType.STATIC_SINGLE_NUMBERED_DYNAMIC:
									// Concatenating the int 0 emits "0", so the line reads e.g.
									// "fr1.cycleLo = 0;".
									GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).CycleLoValue.Identifier + " = " + 0 + ";";
									addCodeLine(GenerateCode, indentation);
									GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).CycleHiValue.Identifier + " = " + 0 + ";";
									addCodeLine(GenerateCode, indentation);
									// Virtual and numbered-dynamic single frames start disabled
									// (Enable 0).
									if (frameTriggerType == EFrameTriggeringType.STATIC_SINGLE_VIRTUAL
										|| frameTriggerType == EFrameTriggeringType.STATIC_SINGLE_NUMBERED_DYNAMIC)
									{
										GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Enable.Identifier + " = " + 0 + ";";
									}
									else if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(frameKMatrix).Count() > 0) // Multiplexed Static Frame
									{
										GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Enable.Identifier + " = " + 0 + ";";
									}
									else //Unvirtual Static Frames
									{
										// 0x01 is an int, so the emitted text is "= 1;", not the
										// hex literal. Plain static frames therefore start
										// enabled.
										GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Enable.Identifier + " = " + 0x01 + ";";
									}
									addCodeLine(GenerateCode, indentation);

									// A blank line follows only the static single cases; the
									// default case below adds none.
									addCodeLine("", indentation);
									break;

								default:
									// Other trigger types only get their cycle range zeroed, with
									// no Enable assignment.
									GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).CycleLoValue.Identifier + " = " + 0 + ";";
									addCodeLine(GenerateCode, indentation);
									GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).CycleHiValue.Identifier + " = " + 0 + ";";
									addCodeLine(GenerateCode, indentation);
									break;
							}
						}
					}

					// Listed types skip this commit reset. The two multiplex types get their
					// commit cleared further down when a commit API exists; STATIC_SINGLE_NUMBERED
					// and STATIC_SINGLE_VIRTUAL get no commit reset in this method.
					switch (frameTriggerType)
					{
						case EFrameTriggeringType.STATIC_SINGLE_NUMBERED:
						case EFrameTriggeringType.STATIC_MULTIPLEX:
						case EFrameTriggeringType.STATIC_SINGLE_VIRTUAL:
						case EFrameTriggeringType.STATIC_MULTIPLEX_DYNAMIC:
							break;

						default:

							if (variableNew.GlobalDirection == EDirection.SEND
								|| variableNew.GlobalDirection == EDirection.BOTH)
							{
								// 0x00 is concatenated as an int, producing "= 0;".
								GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Commit.Identifier + " = " + 0x00 + ";";
								addCodeLine(GenerateCode, indentation);

								bool isDynFlexFrame = false;
								// First() throws if the KMatrix frame has no LPDU parent, and
								// .Value throws if the dynamic flag is unset.
								IObjectBase kMatrixLPDU = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(frameKMatrix).First();
								isDynFlexFrame = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDU).Value;

								if (isDynFlexFrame == true)
								{
									// Only dynamic FlexRay frames get their TX status set to the
									// not-committed constant.
									GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TxStatus + " = DSFTCOM_DYN_FRAME_NOT_COMMITED;";
									addCodeLine(GenerateCode, indentation);
								}

								addCodeLine("", indentation);
							}
							break;
					}

					// Multiplexed frames clear Commit here rather than in the switch above, and
					// only when a TX commit API exists and the frame sends.
					if (variableNew.RelatedTXFrameCommitAPI != null)
					{
						if (frameTriggerType == EFrameTriggeringType.STATIC_MULTIPLEX
							|| frameTriggerType == EFrameTriggeringType.STATIC_MULTIPLEX_DYNAMIC)
						{
							if (variableNew.GlobalDirection == EDirection.SEND
								|| variableNew.GlobalDirection == EDirection.BOTH)
							{
								GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Commit.Identifier + " = " + 0x00 + ";";
								addCodeLine(GenerateCode, indentation);
							}
						}
					}

					// RX status reset runs only for frames that have an RX status getter.
					if (variableNew.RelatedRXFrameStatusGet != null)
					{
						String MyRxStatus;
						Variable errorStatusVariable;
						Variable nullFrameIndicatorVariable;

						// For BOTH frames, the RX side is held by the twin, so its status member
						// and its error and null-frame variables are used.
						if (variableNew.GlobalDirection == EDirection.BOTH)
						{
							MyRxStatus = variableNew.TwinFrame.Identifier + "." + ((HALdsftcomFrame)variableNew.TwinFrame.DataType).RxStatus.Identifier;
							errorStatusVariable = variableNew.TwinFrame.RelatedRXFrameErrorStatusVariable;
							nullFrameIndicatorVariable = variableNew.TwinFrame.RelatedRXNullFrameIndicatorVariable;
						}
						else
						{
							MyRxStatus = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).RxStatus.Identifier;
							errorStatusVariable = variableNew.RelatedRXFrameErrorStatusVariable;
							nullFrameIndicatorVariable = variableNew.RelatedRXNullFrameIndicatorVariable;
						}

						// ToString yields the enum member's name, and that name is written
						// verbatim into the C line as the value.
						String MyRxStatus_FrameRXStatus_FlagConstant = VirtualFTComCode.EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_NOT_RECEIVED.ToString();
						String MyRxStatus_FrameRXStatus = MyRxStatus + ".FrameRXStatus_reg";

						// The register is reset first so that the two derived variables below are
						// computed from the reset value.
						GenerateCode = MyRxStatus_FrameRXStatus + " = " + MyRxStatus_FrameRXStatus_FlagConstant + ";";
						addCodeLine(GenerateCode, indentation);

						if (errorStatusVariable != null)
						{
							// The error status variable receives the low 16 bits of the register.
							GenerateCode = errorStatusVariable + " = " + MyRxStatus_FrameRXStatus + " & 0x0000ffff;";
							addCodeLine(GenerateCode, indentation);
						}

						if (nullFrameIndicatorVariable != null)
						{
							// The null-frame indicator is the register masked with the
							// DSFTCOM_NULL_FRAME_RECEIVED name and shifted right by 17, so it is
							// recomputed from the reset value.
							GenerateCode = nullFrameIndicatorVariable + " = (( " + MyRxStatus_FrameRXStatus + " & " + VirtualFTComCode.EHALdsftcomRxFrameStatus.DSFTCOM_NULL_FRAME_RECEIVED.ToString() + ") >> 17);";
							addCodeLine(GenerateCode, indentation);
						}

						addCodeLine("", indentation);

					}

					// The helper returns true when it wrote raw-data reset lines; a blank line
					// then follows immediately.
					if (RealRawAccessRelatedBuilder.GenerateFrameRawDataReset(addCodeLine, indentation, variableNew) == true)
					{
						newLine = true;
					}


					if (newLine == true)
					{
						addCodeLine("", indentation);
						newLine = false;
					}

					// The CRC and software-enable helpers may both write lines. Their flag is not
					// flushed here but at the next frame's check or after the loop, so one blank
					// line covers both.
					if (RealCRCRelatedBuilder.GenerateCRCReset(addCodeLine, indentation, variableNew, accessorObj) == true)
					{
						newLine = true;
					}

					if (RealCommitControlRelatedBuilder.GenerateSWFrameEnableReset(addCodeLine, indentation, variableNew, accessorObj) == true)
					{
						newLine = true;
					}

					// Frames with an XCP uncommit hook get the Uncommit member cleared.
					if (variableNew.RelatedXCPFrameUncommit != null)
					{
						GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Uncommit.Identifier + " = " + 0 + ";";
						addCodeLine(GenerateCode, indentation);
					}
				}//end of if(variable is FrameVariable)

			}//end of foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))

			// Flushes a blank line still pending from the CRC or enable helpers of the last frame.
			if (newLine == true)
			{
				addCodeLine("", indentation);
				newLine = false;
			}

			// LPDU and PDU-update resets follow all frame resets and are closed by a blank line.
			if (fibexPlusMode == true)
			{
				GenerateLPDUFTComResetAPIBody(virtualCode, addCodeLine, function, indentation, XCPMode, accessorObj);
				addCodeLine("", indentation);
			}

			// Global pass: known state and enable variables are set to their enabled values and
			// the null-frame counter to 0; any other variable type falls through the switch
			// without output.
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (variable is GlobalVariable)
				{
					GlobalVariable globalVariable = (GlobalVariable)variable;

					switch (globalVariable.VariableType)
					{
						case EVariableType.dsftcom_slot_ms_enable_state:
							// The slot and MS states get symbolic enabled constants; the enable
							// flags below get 1.
							GenerateCode = variable.Identifier + " = DSFTCOM_SLOT_ENABLED;";
							addCodeLine(GenerateCode, indentation);
							break;
						case EVariableType.dsftcom_ms_state:
							GenerateCode = variable.Identifier + " = DSFTCOM_MS_ENABLED;";
							addCodeLine(GenerateCode, indentation);
							break;
						case EVariableType.dsftcom_cyc_rx_enable:
							GenerateCode = variable.Identifier + " = 1;";
							addCodeLine(GenerateCode, indentation);
							break;
                        case EVariableType.dsftcom_cyc_tx_enable:
							GenerateCode = variable.Identifier + " = 1;";
							addCodeLine(GenerateCode, indentation);
							break;
                        case EVariableType.dsftcom_et_rx_enable:
							GenerateCode = variable.Identifier + " = 1;";
							addCodeLine(GenerateCode, indentation);
							break;
                        case EVariableType.dsftcom_et_tx_enable:
							GenerateCode = variable.Identifier + " = 1;";
							addCodeLine(GenerateCode, indentation);
							break;
                        case EVariableType.dsftcom_ECU_tx_enable:
							GenerateCode = variable.Identifier + " = 1;";
							addCodeLine(GenerateCode, indentation);
							break;
						case EVariableType.dsftcom_null_frame_counter:
							GenerateCode = variable.Identifier + " = 0;";
							addCodeLine(GenerateCode, indentation);
							break;
					}
				}
			}

		}

		/// <summary>
		/// Generates the FTComRest functions of manipulation 
		/// parts of the COM-Layer
		/// </summary>
		/// <param name="addCodeLine">The reference of the 
		/// addCodeLine delegate method</param>
		/// <param name="indentation">The amount of indentation</param>
		static private void GenerateSignalAndManipulationLayerReset(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation)
		{
			// reset dsftcom_RX_msg()
			SignalRelatedAPI function = null;
			// Finds the internal RX message reset API. There is no break, so if several match, the
			// last one in container order is called; if none matches, no line is emitted.
			foreach (Function tempFunc in virtualCode.APIContainer.Values)
			{
				if (tempFunc is SignalRelatedAPI)
				{
					if (((SignalRelatedAPI)tempFunc).APIFunctionType == ESignalRelatedAPIType.InternalRXMsgReset)
					{
						function = (SignalRelatedAPI)tempFunc;
					}
				}
			}

			if (function != null)
			{
				// The null argument list matches how the other resets in this method are called.
				function.GenerateCall(addCodeLine, indentation, null);
			}

			// reset dsftcom_TX_msg()
			function = null;
			// The variable was cleared just above, so when no TX reset API exists, nothing is
			// emitted instead of a second RX reset call.
			foreach (Function tempFunc in virtualCode.APIContainer.Values)
			{
				if (tempFunc is SignalRelatedAPI)
				{
					if (((SignalRelatedAPI)tempFunc).APIFunctionType == ESignalRelatedAPIType.InternalTXMsgReset)
					{
						function = (SignalRelatedAPI)tempFunc;
					}
				}
			}

			if (function != null)
			{
				function.GenerateCall(addCodeLine, indentation, null);
			}

			// reset dsftcomMmManipulation()
			{
				// The manipulation searches break at the first match, unlike the message searches,
				// so the first API of each type in container order is called.
				DataManipulationAPI tempFunctionManip = null;
				foreach (Function tempFunc in virtualCode.APIContainer.Values)
				{
					if (tempFunc is DataManipulationAPI)
					{
						if (((DataManipulationAPI)tempFunc).APIFunctionType == EDataManipulationAPIType.InternalMessageManipulationReset)
						{
							tempFunctionManip = (DataManipulationAPI)tempFunc;
							break;
						}
					}
				}

				if (tempFunctionManip != null)
				{
					// Message manipulation reset comes before the AC and frame manipulation
					// resets.
					tempFunctionManip.GenerateCall(addCodeLine, indentation, null);
				}
			}

			// reset dsftcomAcManipulation()
			{
				DataManipulationAPI tempFunctionManip = null;
				foreach (Function tempFunc in virtualCode.APIContainer.Values)
				{
					if (tempFunc is DataManipulationAPI)
					{
						if (((DataManipulationAPI)tempFunc).APIFunctionType == EDataManipulationAPIType.InternalACManipulationReset)
						{
							tempFunctionManip = (DataManipulationAPI)tempFunc;
							break;
						}
					}
				}

				if (tempFunctionManip != null)
				{
					// AC manipulation reset is emitted only if such an API exists in the
					// container.
					tempFunctionManip.GenerateCall(addCodeLine, indentation, null);
				}
			}

			// reset dsftcomFrameManipulation()
			{
				DataManipulationAPI tempFunctionManip = null;
				foreach (Function tempFunc in virtualCode.APIContainer.Values)
				{
					if (tempFunc is DataManipulationAPI)
					{
						if (((DataManipulationAPI)tempFunc).APIFunctionType == EDataManipulationAPIType.InternalFrameManipulationReset)
						{
							tempFunctionManip = (DataManipulationAPI)tempFunc;
							break;
						}
					}
				}

				if (tempFunctionManip != null)
				{
					// Frame manipulation reset is the last of the five resets.
					tempFunctionManip.GenerateCall(addCodeLine, indentation, null);
				}
			}

		}

		/// <summary>
		/// Generates the LPDU specific initialization of a FTCom 
		/// </summary>
		/// <param name="virtualCode">The VirtualCode</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTCom_Init_DataModel</param>
		/// <param name="indentation">Indentation to use</param>
		private static void GenerateLPDUFTComInitAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComInitAPI function, int indentation, BDASAccessors accessorObj)
		{
			string generateCode;

			// Only LPDU variables are handled; frame and message variables in the container are
			// ignored.
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (variable is LPDUVariable)
				{
					LPDUVariable variableNew = (LPDUVariable)variable;
					IObjectBase relatedCNLPDU = variableNew.RelatedLPDU;
					// First() throws when the ECU LPDU reference has no child, so every LPDU
					// variable needs a linked KMatrix LPDU.
					IObjectBase lPDUKMatrix = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(relatedCNLPDU).First();

					string trcLPDUName = variableNew.Identifier + "." + ((HALdsftcomLPDU)variableNew.DataType).Data.Identifier;

					// The LPDU payload length is unsigned, and .Value throws when it is unset.
					UInt32 payloadLen = accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(lPDUKMatrix).Value;
					string payloadLenString = payloadLen.ToString();

					string LPDUfillByte;
					// LPDU buffers are always prefilled with 0x0, whatever the frame FillBit says.
					LPDUfillByte = "(UInt8)0x0";

					//Set Payload Length
					generateCode = variableNew.Identifier + "." + ((HALdsftcomLPDU)variableNew.DataType).PayloadLength.Identifier + " = " + payloadLenString + ";";
					// As for frames, the length member is set before the allocation that uses it
					// as the size.
					addCodeLine(generateCode, indentation);

					//Set trcFrame RawDataPointer
					generateCode = "DSFRAL_MALLOC_INIT( " + trcLPDUName + ", " + variableNew.Identifier + "." + ((HALdsftcomLPDU)variableNew.DataType).PayloadLength.Identifier + ", " + LPDUfillByte + " ); /* " + accessorObj.KMatrixShortNameAccessor.GetValue(lPDUKMatrix) + " */";
					// The short name of the KMatrix LPDU is appended as a C comment on the
					// allocation line.
					addCodeLine(generateCode, indentation);

					// A blank line separates the statements of consecutive LPDUs.
					addCodeLine("", indentation);
				}
			}

		}

		/// <summary>
		/// Generates the LPDU specific un-initialization of a FTCom 
		/// </summary>
		/// <param name="virtualCode">The virtual code</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTComInitAPI</param>
		/// <param name="indentation">The amount of indentation to be used</param>
		/// <param name="accessorObj">The BDAS accessors</param>
		private static void GenerateLPDUFTComFreeAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, 
			AddCodeLine addCodeLine, FTComFreeAPI function, 
			int indentation, BDASAccessors accessorObj)
		{
			// Counterpart of the LPDU init helper: it releases the same data buffer expression
			// that was allocated there.
			string generateCode;

                // Same sorted order and same First() precondition as the LPDU init helper.
                foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
                {
                    if (variable is LPDUVariable)
                    {
                        LPDUVariable variableNew = (LPDUVariable)variable;
                        IObjectBase relatedCNLPDU = variableNew.RelatedLPDU;
                        IObjectBase lPDUKMatrix = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(relatedCNLPDU).First();

                        string trcLPDUName = variableNew.Identifier + "." + ((HALdsftcomLPDU)variableNew.DataType).Data.Identifier;
                        // Only the data buffer is freed; no length or other member is touched.
                        generateCode = "DSFRAL_FREE( " + trcLPDUName + " ); /* " + accessorObj.KMatrixShortNameAccessor.GetValue(lPDUKMatrix) + " */";
                        addCodeLine(generateCode, indentation);
                    }
                }
		}

		/// <summary>
		/// Generates the FTComReset API body
		/// </summary>
		/// <param name="virtualCode">The VirtualCode</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTCom_Reset_DataModel</param>
		/// <param name="indentation">Indentation to use</param>
		/// <param name="XCPMode">XCP flag to check generation</param>
		/// <param name="accessorObj">The BDAS accessors</param>
		private static void GenerateLPDUFTComResetAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComResetAPI function, int indentation, bool XCPMode, BDASAccessors accessorObj)
		{

			string generateCode;
			IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");


			// Set after every frame so that a blank line separates the frame block from the first
			// sending LPDU that follows it.
			bool newLine = false;

			// One pass handles frames and LPDUs together, so their statements interleave in
			// comparer order.
			foreach (Variable vari in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (vari is FrameVariable)
				{
					FrameVariable variableNew = (FrameVariable)vari;

					string generateCodeOldData;
					string generateCodePayLoadLength;
					string generateCodeAutomaticPDUUpdateEnable;
					string generateCodePDUUpdate;
					string generateCodePDUUpdateIndirect;
					string generateCodeIgnorePDUUpdateBit;
					string generateCodeTransmissionModeSelector;

					// Member expressions are built once per frame, e.g. "fr1.oldData", and reused
					// by the statements below.
					generateCodeOldData = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).OldData.Identifier;
					generateCodePayLoadLength = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PayloadLength.Identifier;
					generateCodeAutomaticPDUUpdateEnable = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).AutomaticPDUUpdateEnable.Identifier;
					generateCodePDUUpdate = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PDUUpdate.Identifier;
					generateCodePDUUpdateIndirect = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).PDUUpdateIndirect.Identifier;
					generateCodeIgnorePDUUpdateBit = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).IgnorePDUUpdateBit.Identifier;
					generateCodeTransmissionModeSelector = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TransmissionModeSelector.Identifier;

					IObjectBase relatedCluNetFrame = variableNew.RelatedFrame;

					// Sending frames re-enable automatic PDU update and reset the old data to the
					// same pattern that init used.
					if ((variableNew.GlobalDirection == EDirection.SEND)
						|| (variableNew.GlobalDirection == EDirection.BOTH))
					{
						generateCode = generateCodeAutomaticPDUUpdateEnable + " = 1;";
						addCodeLine(generateCode, indentation);

						if (variableNew.MessageVariables.Count == 0)
						{
							// Here .Value throws InvalidOperationException when FillBit is unset;
							// in the init body, an unset FillBit is read as false.
							Boolean? isFillBit = accessorObj.BusCfgFrameIfc.Data.FillBit.GetValue(relatedCluNetFrame);
							if (Convert.ToBoolean(isFillBit.Value, culture))
							{
								// FillBit true gives 0x0 and false gives 0xff, matching fillByte
								// in the init allocation; frames with messages use 0xAA as in
								// init.
								generateCode = "memset( " + generateCodeOldData + ", 0x0, " + generateCodePayLoadLength + " );";
							}
							else
							{
								generateCode = "memset( " + generateCodeOldData + ", 0xff, " + generateCodePayLoadLength + " );";
							}

						}
						else
						{
							generateCode = "memset( " + generateCodeOldData + ", 0xAA, " + generateCodePayLoadLength + " );";
						}
						addCodeLine(generateCode, indentation);

						// Bug 76833: xcpEthernet.c: code generation breaks with a missing "}"
						// Bug 82306: ASW/FTCOM/FTCOM_Init_API.c: unused variables generated (with XCP)
						if (XCPMode == true && FrameRelatedChecker.IsXCPFrame(variableNew.RelatedFrame, accessorObj))
						{
							// nothing, because of bug 76833
							// do not generate: dsftcom_pack_pdu_data_frNvName();
						}
						else
						{
							// The pack call is emitted only outside the XCP-frame case above, and
							// only when the frame has a pack API.
							if (variableNew.RelatedFramePack != null)
							{
								variableNew.RelatedFramePack.GenerateCall(addCodeLine, indentation, null);
							}
						}
					}

					// Receive frames clear the RX update flag; the left side is taken from the
					// variable and member objects as they stand.
					if (variableNew.GlobalDirection == EDirection.RECEIVE)
					{
						generateCode = variableNew + "." + ((HALdsftcomFrame)variableNew.DataType).RxUpdate;
						generateCode += " = 0;";
						addCodeLine(generateCode, indentation);

						// The ignore flag is written only for PDUs that have an update bit.
						if (FrameRelatedChecker.HasPDUAnUpdateBit(relatedCluNetFrame, accessorObj) == true)
						{
							// Defaults to 1 when the bus configuration leaves IgnoreUpdateBit
							// unset, so only an explicit false emits "= 0;".
							bool ignoreUpdateBit = true;

							if (accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(variableNew.RelatedFrame).HasValue)
							{
								ignoreUpdateBit = Convert.ToBoolean(accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(variableNew.RelatedFrame).Value);
							}

							if (ignoreUpdateBit == false)
							{
								generateCode = generateCodeIgnorePDUUpdateBit + " = 0;";
							}
							else
							{
								generateCode = generateCodeIgnorePDUUpdateBit + " = 1;";
							}
							addCodeLine(generateCode, indentation);
						}
					}

					// These three assignments apply to every frame, whatever its direction.
					generateCode = generateCodePDUUpdate + " = 0;";
					addCodeLine(generateCode, indentation);

					generateCode = generateCodePDUUpdateIndirect + " = 0;";
					addCodeLine(generateCode, indentation);

					// The default transmission mode is written through ToString of the value
					// returned by FrameRelatedChecker.
					generateCode = generateCodeTransmissionModeSelector + " = " + FrameRelatedChecker.DefaultTransmissionMode(virtualCode.KMatrixData, relatedCluNetFrame, accessorObj).ToString() + ";";
					addCodeLine(generateCode, indentation);

					newLine = true;
				}

				if (vari is LPDUVariable)
				{
					LPDUVariable variableNew = (LPDUVariable)vari;
					// Built for every LPDU, but used only in the sending branch.
					string generateCodeCommitEnable = variableNew + "." + ((HALdsftcomLPDU)variableNew.DataType).CommitEnable;

					if (variableNew.GlobalDirection == EDirection.SEND
						|| variableNew.GlobalDirection == EDirection.BOTH)
					{
						// A blank line is emitted once between a run of frames and the next
						// sending LPDU; later LPDUs do not repeat it until another frame sets the
						// flag.
						if (newLine == true)
						{
							addCodeLine("", indentation);
							newLine = false;
						}

						generateCode = generateCodeCommitEnable + " = 1;";
						addCodeLine(generateCode, indentation);
					}
					// For both type of LPDU Frames, the rx update flags of the twins need to be reset
					if (variableNew.GlobalDirection == EDirection.BOTH)
					{
						//Reset the rx related flag inside the rx lpdu variable twin
						generateCode = variableNew.TwinLPDU + "." + ((HALdsftcomLPDU)variableNew.TwinLPDU.DataType).RxUpdate;
						generateCode += " = 0;";
						addCodeLine(generateCode, indentation);
						// The second-channel twin is optional; its RX update flag is cleared only
						// when it exists.
						if (variableNew.SecondChannelTwinLPDU != null)
						{
							//Reset the rx related flag inside the second channel rx lpdu variable twin
							generateCode = variableNew.SecondChannelTwinLPDU + "." + ((HALdsftcomLPDU)variableNew.SecondChannelTwinLPDU.DataType).RxUpdate;
							generateCode += " = 0;";
							addCodeLine(generateCode, indentation);
						}
					}
				}
			}
		}


		/// <summary>
		/// Generates the FTComFree API body
		/// </summary>
		/// <param name="virtualCode">The VirtualCode</param>
		/// <param name="addCodeLine">Returns the reference of the AddCodeLine method</param>
		/// <param name="function">Function access to the FTComInitAPI</param>
		/// <param name="indentation">Indentation to use</param>
		/// <param name="fibexPlusMode">Fibex plus flag to choose what to generate</param>
		/// <param name="XCPMode">XCP flag to choose what to generate</param>
		/// <param name="accessorObj">The BDAS accessors</param>
		internal static void GenerateFTComFreeAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComFreeAPI function,
														int indentation, bool fibexPlusMode, bool XCPMode, BDASAccessors accessorObj)
		{
			string GenerateCode;
			IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

			// Frame pass in the same order as init, freeing what init allocated for each frame.
			foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
			{
				if (variable is FrameVariable)
				{
					FrameVariable variableNew = (FrameVariable)variable;
					IObjectBase relatedCNFrame = variableNew.RelatedFrame;
					// Same First() precondition as in init; the KMatrix frame supplies only the
					// short name here.
					IObjectBase frameKMatrix = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedCNFrame).First();

					string trcFrameName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).Data.Identifier;

					// Releases the trace frame buffer allocated by DSFRAL_MALLOC_INIT in the init
					// body.
					GenerateCode = "DSFRAL_FREE( " + trcFrameName + " ); /* " + accessorObj.KMatrixShortNameAccessor.GetValue(frameKMatrix) + " */";
					addCodeLine(GenerateCode, indentation);

					if (variableNew.RelatedTrcTXFrameCache != null)
					{
						//Set trcTXFrameRawData Location
						string tempRawDataName = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).TxTrcRawData.Identifier;
						// The guard matches the init condition under which TxTrcRawData was
						// allocated.
						GenerateCode = "DSFRAL_FREE( " + tempRawDataName + " );";
						addCodeLine(GenerateCode, indentation);
					}

					if (fibexPlusMode == true)
					{
						// The old-data buffer exists only in fibex-plus mode, mirroring its
						// allocation in init.
						GenerateCode = variableNew.Identifier + "." + ((HALdsftcomFrame)variableNew.DataType).OldData.Identifier;
						GenerateCode = "DSFRAL_FREE( " + GenerateCode + " );";
						addCodeLine(GenerateCode, indentation);
					}

					//CRC Related
					if (variableNew.NumCRCSignalGroups > 0)
					{
						// CRC groups free their data variable when the count is positive; the
						// matching allocation is not in this file.
						GenerateCode = "DSFRAL_FREE( " + variableNew.CRCSignalGroupsDataVariable.Identifier + " );";
						addCodeLine(GenerateCode, indentation);
					}

					// Raw-data free statements are delegated; unlike init and reset, the helper's
					// result is not used for a blank line.
					RealRawAccessRelatedBuilder.GenerateFrameRawDataFree(addCodeLine, indentation, variableNew);
				}
			}// end of foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))

			// LPDU buffers are freed after all frame buffers, and only in fibex-plus mode, where
			// init allocated them.
			if (fibexPlusMode == true)
			{
				GenerateLPDUFTComFreeAPIBody(virtualCode, addCodeLine, function, indentation, accessorObj);
			}

		}//end of GenerateFTComFreeAPIBody

	}
}
