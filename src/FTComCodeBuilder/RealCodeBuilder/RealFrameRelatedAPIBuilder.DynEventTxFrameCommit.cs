/*
 * Emits the body of a generated transmit-commit function for a dynamic event frame, one line of
 * C-like text at a time through the addCodeLine callback. It first resolves the frame's
 * communication-controller buffer and its multiplexer switch lists from the bus configuration. It
 * then picks one of two shapes. When a SwitchCode parameter exists but no event switch values were
 * found, the only commit route is through the cyclic switch values, guarded by the frame's
 * transmission-mode selector. Otherwise it emits an optional buffer-empty check and an enable
 * check, then marks the frame for commit and sets the returned status.
 */
#region Using directives

using System;
using System.Collections;
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.MessageManager.Interfaces;

using torneTec.DataAccessInterface;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

#endregion

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static partial class RealFrameRelatedAPIBuilder
    {
        #region Private Methods

        /// <summary>
        /// The indentation argument is a by-value copy, so every ++ and -- below only shapes the
        /// generated text, and each emitted opening brace is matched by a closing brace at the same
        /// level. The function's local variable "Status" is dereferenced on every path, so it must
        /// already be registered.
        /// </summary>
        private static void GenerateFrameRelatedDynEventTxFrameCommit(IKMatrixData kMatrixData, AddCodeLine addCodeLine, FrameRelatedAPI function,
                                                                      Variable EtTxEnable, int indentation, BDASAccessors accessorObj)
        {
            // The frame cache variable supplies the identifiers of the generated frame structure,
            // its related CC variables and its manipulation variables.
            FrameVariable framObj = function.RelatedFrameCacheVariable;
            string text;
            Variable statusVariable;
            // TryGetValue leaves statusVariable null when no "Status" entry exists.
            function.LocalVariablesCollection.TryGetValue("Status", out statusVariable);

            IObjectBase relatedFrame = framObj.RelatedFrame;
            // Each relation lookup takes First(), so the frame must have an ECU frame and a CC
            // buffer, and the buffer must have a communication controller, or First() throws
            // before any line is emitted.
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedFrame).First();
            IObjectBase cCBuffer =
                accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(relatedFrame).First();
            IObjectBase relatedCC =
                accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(cCBuffer).First();
            // The CC variable is keyed by the controller's short name and supplies the buffer
            // argument for the generated buffer-empty check.
            string bufferVariableIdentifier =
                framObj.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(relatedCC)].Identifier;
            // Value is read from the buffer-number field, so a buffer number must be configured.
            string bufferNumber = (accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(cCBuffer).Value).ToString();
            ArrayList eventMuxSwitches = null;
            ArrayList cyclicMuxSwitches = null;
            ManipulationDataVariable sourcedataVariable = null;
            // Name of the generated local that holds the effective transmission mode in the
            // cyclic-only path.
            string txSelector = "transmissionMode";
            // Used by SetSwitchCode in every branch that commits with a switch code.
            ManipulationControlVariable framemanipulationControlVariable = framObj.RelatedTXFrameCommitManipulationControlVariable;

            // Only with transmission modes are cyclic switches collected and the UInt32 local
            // declared. Otherwise cyclicMuxSwitches stays null, and that null later excludes every
            // cyclic branch.
            if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
            {
                eventMuxSwitches = FrameRelatedChecker.GetEventMuxSwitches(kMatrixData, relatedFrame, framObj, false, EFrameDirection.Tx, accessorObj);
                cyclicMuxSwitches = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, relatedFrame, framObj, EFrameDirection.Tx, accessorObj);
                text = "UInt32 " + txSelector + ";";
                addCodeLine(text, indentation);
            }
            else
                eventMuxSwitches = FrameRelatedChecker.GetEventMuxSwitches_WoT(kMatrixData, relatedFrame, framObj, false, EFrameDirection.Tx, accessorObj);
            // A SwitchCode parameter with no event switch values means an event commit can never
            // match, so the generated function can only commit through cyclic switch values or
            // report an invalid switch code.
            if ((function.ParametersCollection.ContainsKey("SwitchCode")) && (eventMuxSwitches.Count == 0))
            {
                if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj) && (cyclicMuxSwitches != null))
                { 
                    if (cyclicMuxSwitches.Count > 0)
                    {
                        // With a TM-selector manipulation variable, the generated code copies the
                        // frame's selector into the local and overrides it with the manipulation
                        // constant when the source switch equals 1. It then tests the result
                        // against 99.
                        if (framObj.RelatedTXPDUTMSelectorManipulationControlVariable != null)
                        {
                            ManipulationControlVariable tmSelectorManipulationControlVariable = framObj.RelatedTXPDUTMSelectorManipulationControlVariable;
                            sourcedataVariable = framObj.RelatedTXPDUTMSelectorManipulationDataVariable;
                            text = txSelector + " = " + framObj.Identifier + "." +
                                    ((HALdsftcomFrame)framObj.DataType).TransmissionModeSelector.Identifier + ";";
                            addCodeLine(text, indentation);
                                


                            // The source-switch test is emitted first so that the following
                            // comparison sees the overridden mode.
                            text = "if( "
                                    + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(tmSelectorManipulationControlVariable, ".") + " == 1 )";
                            addCodeLine(text, indentation);
                            addCodeLine("{", indentation++);
                            text = txSelector + " = "
                                    + RealDataManipulationLayerBuilder.GetConstantTMSelectorIdentifier(sourcedataVariable, ".") + ";";
                            addCodeLine(text, indentation);
                            addCodeLine("}", --indentation);
                            // This line has no opening brace of its own. The brace is shared with
                            // the plain-selector branch below.
                            text = "if( "+ txSelector;
                            text += " == 99)" ;
                            addCodeLine(text, indentation);
                        }
                        else
                        {
                            // Without manipulation, the frame's own selector field is compared to
                            // 99 directly.
                            text = "if( " + framObj.Identifier + "." +
                                    ((HALdsftcomFrame)framObj.DataType).TransmissionModeSelector.Identifier;
                            text += " == 99)";
                            addCodeLine(text, indentation);
                        }
                        // The if keyword is emitted alone, and each alternative goes on its own
                        // line one level deeper. For cyclic values {3, 7} the lines are "if ( ",
                        // "SwitchCode == 3 ||" and "SwitchCode == 7 )", using the parameter's
                        // identifier.
                        addCodeLine("{", indentation++);
                        text = "if ( ";
                        addCodeLine(text, indentation++);
                        // This branch is only reached with a count above 0, so the last pass
                        // always closes the parenthesis.
                        for (int i = 0; i < cyclicMuxSwitches.Count; i++)
                        {
                            text = function.ParametersCollection["SwitchCode"].Identifier + " == " + cyclicMuxSwitches[i];
                            if (i < cyclicMuxSwitches.Count - 1)
                                text += " ||";
                            else
                                text += " )";
                            addCodeLine(text, indentation);
                        }
                        // Restores the if's own level before the body brace so the braces line up
                        // with "if ( ".
                        indentation--;
                        addCodeLine("{", indentation++);
                        // Emits the switch-code handling before the commit flag is raised.
                        SetSwitchCode(addCodeLine, function, framemanipulationControlVariable, indentation, framObj);
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).Commit.Identifier + " = 1;";
                        addCodeLine(text, indentation);
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_BUFFER;";
                        addCodeLine(text, indentation);
                        // In this path the event switch code is always recorded, unlike the event
                        // path, which checks the triggering type.
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).EventSwitchCode.Identifier + " = " +
                                function.ParametersCollection["SwitchCode"].Identifier + ";";
                        addCodeLine(text, indentation);
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_SUCCESSFUL;";
                        addCodeLine(text, indentation);
                        addCodeLine("}", --indentation);


                        // A switch code that is not in the cyclic list gives an
                        // invalid-switch-code status.
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                        addCodeLine(text, indentation);
                        addCodeLine("}", --indentation);
                        // Closes the selector block. The else that follows covers a selector that
                        // did not compare equal to 99.
                        addCodeLine("}", --indentation);
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                        addCodeLine(text, indentation);
                        addCodeLine("}", --indentation);
                        // The return is emitted unconditionally, so every generated path returns
                        // the status.
                        text = "return " + statusVariable.Identifier + ";";
                        addCodeLine(text, indentation);
                    }
                    else
                    {
                        // Transmission modes exist but no cyclic values were found, so any call is
                        // rejected.
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                        addCodeLine(text, indentation);
                        text = "return " + statusVariable.Identifier + ";";
                        addCodeLine(text, indentation);
                    }
                }
                else
                {
                    // Without transmission modes cyclicMuxSwitches is null, so a SwitchCode caller
                    // can never match any value.
                    text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                    addCodeLine(text, indentation);
                    text = "return " + statusVariable.Identifier + ";";
                    addCodeLine(text, indentation);
                }
            }
            else
            {
                // Status starts as successful, and the checks below can only downgrade it.
                text = statusVariable.Identifier + " = DSFTCOM_COMMIT_SUCCESSFUL;";
                addCodeLine(text, indentation);

                // The buffer check runs only when the generated function's BufferCheckEnable
                // argument equals 1 at run time.
                text = "if ( " + function.ParametersCollection["BufferCheckEnable"].Identifier + " == 1 )";
                addCodeLine(text, indentation);
                addCodeLine("{", indentation++);
                // A non-empty TX buffer turns the status into buffer-full, which blocks the commit
                // block below.
                text = "if ( !DSFRAL_CHECK_TX_BUFFER_EMPTY( " + bufferVariableIdentifier + ", " + bufferNumber;
                text += " ) )";
                addCodeLine(text, indentation);
                addCodeLine("{", indentation++);
                text = statusVariable.Identifier + " = DSFTCOM_COMMIT_BUFFER_FULL;";
                addCodeLine(text, indentation);
                addCodeLine("}", --indentation);
                addCodeLine("}", --indentation);
                // Commit requires both a still-successful status and the ET transmit enable
                // variable set to 1.
                text = "if ( " + statusVariable.Identifier + " == DSFTCOM_COMMIT_SUCCESSFUL && " + EtTxEnable.Identifier + " == 1 )";
                addCodeLine(text, indentation);
                addCodeLine("{", indentation++);
                // Because the branch above takes every SwitchCode case with zero event values,
                // this list has at least one entry here, so the loop always closes the
                // parenthesis.
                if (function.ParametersCollection.ContainsKey("SwitchCode"))
                {
                    text = "if ( ";
                    addCodeLine(text, indentation++);
                    // Same layout as the cyclic list. For event values {1, 2} it emits "SwitchCode
                    // == 1 ||" and "SwitchCode == 2 )".
                    for (int i = 0; i < eventMuxSwitches.Count; i++)
                    {
                        text = function.ParametersCollection["SwitchCode"].Identifier + " == " + eventMuxSwitches[i];
                        if (i < eventMuxSwitches.Count - 1)
                            text += " ||";
                        else
                            text += " )";
                        addCodeLine(text, indentation);
                    }
                    indentation--;
                    addCodeLine("{", indentation++);
                    // From here on the commit lines match the cyclic path, except for the
                    // conditional switch-code store.
                    SetSwitchCode(addCodeLine, function, framemanipulationControlVariable, indentation, framObj);

                    // The triggering type comes from the ECU frame, not the bus frame. Only the
                    // four dynamic-event and mixed types store the switch code in the frame.
                    EFrameTriggeringType frametriggeringType = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, relatedECUFrame, framObj, EFrameDirection.Tx, accessorObj);
                    if (frametriggeringType == EFrameTriggeringType.DYNEVENTMP || frametriggeringType == EFrameTriggeringType.DYNEVENTSP || frametriggeringType == EFrameTriggeringType.MIXEDSP || frametriggeringType == EFrameTriggeringType.MIXEDMP)
                    {
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).EventSwitchCode.Identifier + " = " +
                            function.ParametersCollection["SwitchCode"].Identifier + ";";
                        addCodeLine(text, indentation);
                    }
                    text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).Commit.Identifier + " = 1;";
                    addCodeLine(text, indentation);
                    text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_BUFFER;";
                    addCodeLine(text, indentation);
                    text = statusVariable.Identifier + " = DSFTCOM_COMMIT_SUCCESSFUL;";
                    addCodeLine(text, indentation);
                    addCodeLine("}", --indentation);

                    // The else-if is emitted only when cyclic values were collected, and it gives
                    // a frame whose transmission mode compares equal to 99 a second route to
                    // commit.
                    if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj) && (cyclicMuxSwitches != null))
                    {
                        if (framObj.RelatedTXPDUTMSelectorManipulationControlVariable != null)
                        {
                            ManipulationControlVariable tmSelectorManipulationControlVariable = framObj.RelatedTXPDUTMSelectorManipulationControlVariable;
                            sourcedataVariable = framObj.RelatedTXPDUTMSelectorManipulationDataVariable;

                            // This is the manipulation-aware form written inline. It is true when
                            // the frame selector is 99 and the source switch is 0, or when the
                            // source switch is 1 and the manipulation constant is 99, so the
                            // declared local is not needed.
                            text = "else if ( ";
                            addCodeLine(text, indentation);
                            text = "( "
                               + framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TransmissionModeSelector.Identifier
                               + " == 99 &&";
                            addCodeLine(text, indentation);
                            text = RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(tmSelectorManipulationControlVariable, ".") + " == 0) ||";
                            addCodeLine(text, indentation);
                            text = "(" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(tmSelectorManipulationControlVariable, ".") + " == 1  &&";
                            addCodeLine(text, indentation);
                            text = RealDataManipulationLayerBuilder.GetConstantTMSelectorIdentifier(sourcedataVariable, ".") + " == 99))";
                            addCodeLine(text, indentation);
                        }
                        else
                        {
                            // Without manipulation, only the frame's selector field is compared to
                            // 99.
                            text = "else if ( ";
                            text += framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TransmissionModeSelector.Identifier + " == 99)";
                            addCodeLine(text, indentation);
                        }
                        addCodeLine("{", indentation++);
                        text = "if ( ";
                        addCodeLine(text, indentation++);
                        // The event values are followed by the cyclic ones in one condition. With
                        // event values {1, 2} and cyclic values {5}, the lines are "== 1 ||", "==
                        // 2 ||" and "== 5 )". With no cyclic values, the last event entry closes
                        // the parenthesis instead.
                        for (int i = 0; i < eventMuxSwitches.Count; i++)
                        {
                            text = function.ParametersCollection["SwitchCode"].Identifier + " == " + eventMuxSwitches[i];
                            if (i < eventMuxSwitches.Count - 1)
                                text += " ||";
                            else if (cyclicMuxSwitches.Count == 0)
                                text += " )";
                            else
                                text += " ||";
                            addCodeLine(text, indentation);
                        }
                        // Adds nothing when the cyclic list is empty. The closing parenthesis was
                        // already written above.
                        for (int i = 0; i < cyclicMuxSwitches.Count; i++)
                        {
                            text = function.ParametersCollection["SwitchCode"].Identifier + " == " + cyclicMuxSwitches[i];
                            if (i < cyclicMuxSwitches.Count - 1)
                                text += " ||";
                            else
                                text += " )";
                            addCodeLine(text, indentation);
                        }
                        // Unlike the event-only path, this commit always records the switch code,
                        // whatever the triggering type.
                        indentation--;
                        addCodeLine("{", indentation++);
                        SetSwitchCode(addCodeLine, function, framemanipulationControlVariable, indentation, framObj);
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).Commit.Identifier + " = 1;";
                        addCodeLine(text, indentation);
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_BUFFER;";
                        addCodeLine(text, indentation);
                        text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).EventSwitchCode.Identifier + " = " +
                                function.ParametersCollection["SwitchCode"].Identifier + ";";
                        addCodeLine(text, indentation);
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_SUCCESSFUL;";
                        addCodeLine(text, indentation);
                        addCodeLine("}", --indentation);
                        // Inside the transmission-mode branch, a value in neither list is
                        // rejected.
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);
                        text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                        addCodeLine(text, indentation);
                        addCodeLine("}", --indentation);
                        addCodeLine("}", --indentation);
                    }

                    // This final else attaches to whichever block came last, the event block or
                    // the else-if, so a switch code no branch accepts yields an
                    // invalid-switch-code status.
                    addCodeLine("else", indentation);
                    addCodeLine("{", indentation++);

                    text = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                    addCodeLine(text, indentation);
                    addCodeLine("}", --indentation);
                }
                else
                {
                    // Without a SwitchCode parameter, the commit is unconditional once the buffer
                    // and enable checks pass.
                    text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).Commit.Identifier + " = 1;";
                    addCodeLine(text, indentation);
                    text = framObj.Identifier + "." + ((HALdsftcomFrame)framObj.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_BUFFER;";
                    addCodeLine(text, indentation);
                    text = statusVariable.Identifier + " = DSFTCOM_COMMIT_SUCCESSFUL;";
                    addCodeLine(text, indentation);

                }
                // Closes the enable-check block. When that check fails, the status keeps its
                // earlier value, successful or buffer-full, and is returned unchanged.
                addCodeLine("}", --indentation);
                text = "return " + statusVariable.Identifier + ";";
                addCodeLine(text, indentation);
            }
        }
        #endregion
    }
}
