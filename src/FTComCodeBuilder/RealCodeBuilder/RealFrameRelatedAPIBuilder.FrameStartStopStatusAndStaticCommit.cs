/*
 * Emits C source lines, through the addCodeLine delegate, for the bodies of frame-related API
 * functions: starting and stopping cyclic transmission, reading transmit and receive status,
 * reading the receive update counter and committing a static transmit frame. Each generator takes
 * the frame cache variable attached to the FrameRelatedAPI and builds statements on its struct
 * fields, whose names come from the HALdsftcomFrame data type. The generated functions share that
 * struct as state: the start body sets Enable to 1 and the stop body sets it to 0. The commit body
 * sets Commit to 1, which the start body tests when choosing between EventSwitchCode and the
 * caller's switch code. Indentation is passed by value and raised and lowered around each brace,
 * so every emitted block is balanced and trailing statements land at the level the generator was
 * given.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.ClusterConfiguration;
using TorneTec.Hbc.Ecuc;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using DataCollection = System.Collections.Generic.List<string>;
using torneTec.DataAccessInterface;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    static partial class RealFrameRelatedAPIBuilder
    {
        /// <summary>
        /// Generates the body of the cyclic transmit start function. Without a SwitchCode parameter
        /// it only sets Enable to 1. With one, it emits a guard so that a frame already enabled
        /// with the same switch code is left alone. It then checks the code against the cyclic
        /// multiplexer switch names and updates the switch code fields, the Enable flag and both
        /// cycle values.
        /// </summary>
        private static void GenerateFrameRelatedDynCycTxStart(IKMatrixData kMatrixData, AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation,BDASAccessors accessorObj)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            // The Status local is looked up by name, and every generated path of this method
            // writes it and returns it, so the function must declare a local named Status.
            Variable _statusVariable; function.LocalVariablesCollection.TryGetValue("Status", out _statusVariable);

            IObjectBase _busCfgFrame = _frameVariable.RelatedFrame;
            // Takes the first ECUFrameRef child of the frame, which is used only to find the
            // triggering type below; First() throws if the frame has none.
            IObjectBase _busCfgPDURef = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(_busCfgFrame).First();

            // Get related CC names
            ArrayList _CCNames = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, _busCfgFrame, _frameVariable,
                                                                            torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EFrameDirection.TX, accessorObj);
            // Get TXFrameCommitManipulationControlVariable to setup the TXCommitSwitch
            ManipulationControlVariable _txFrameCtrVariable = _frameVariable.RelatedTXFrameCommitManipulationControlVariable;
            // A switch code parameter with no cyclic mux switch names leaves nothing the code
            // could match. The generated function then reports DSFTCOM_COMMIT_INVALID_SWITCH_CODE
            // and returns before any frame field is written.
            if (function.ParametersCollection.ContainsKey("SwitchCode") && _CCNames.Count == 0)
            {
                _strLine = _statusVariable.Identifier + " = " + "DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                addCodeLine(_strLine, indentation);
                _strLine = "return " + _statusVariable.Identifier + ";";
                addCodeLine(_strLine, indentation);
                return;
            }
            // Success is the default status; only the else branch of the switch code check below
            // overwrites it.
            _strLine = _statusVariable.Identifier + " = " + "DSFTCOM_ENABLE_SUCCESSFUL;";
            addCodeLine(_strLine, indentation);

            if (function.ParametersCollection.ContainsKey("SwitchCode"))
            {
                _strLine = "if ( ";
                // The post-increment emits 'if ( ' at the current level and indents the condition
                // lines; the post-decrement on the second condition restores the level for the
                // opening brace.
                addCodeLine(_strLine, indentation++);

                // In the generated code the body runs only when the frame is disabled or the
                // requested switch code differs from the stored one; otherwise the function
                // returns success without changing any field.
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Enable.Identifier + " == 0 ||";
                addCodeLine(_strLine, indentation);
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).SwitchCode.Identifier + " " + "!= " + function.ParametersCollection["SwitchCode"].Identifier + " )";
                addCodeLine(_strLine, indentation--);

                addCodeLine("{", indentation++);
                _strLine = "if ( ";
                addCodeLine(_strLine, indentation++);
                // Joins the names into one disjunction, one per line, closing the last with the
                // parenthesis. For names A and B the lines read 'SwitchCode == A ||' and
                // 'SwitchCode == B )', with the parameter's identifier in place of SwitchCode.
                for (int k = 0; k < _CCNames.Count; k++)
                {
                    _strLine = function.ParametersCollection["SwitchCode"].Identifier + " == " + _CCNames[k];
                    if (k < _CCNames.Count - 1)
                        _strLine += " ||";
                    else
                        _strLine += " )";
                    addCodeLine(_strLine, indentation);
                }
                // Undoes the extra indent given to the condition lines so the brace lines up with
                // its if.
                indentation--;
                addCodeLine("{", indentation++);
                EFrameTriggeringType _transmissionMode = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, _busCfgPDURef, _frameVariable, EFrameDirection.TX, accessorObj);
                // For Absolute, Relative, Unknown and Interleaved triggering, and for Dynamic or
                // Static when the matrix has transmission modes, the switch code applied depends
                // on a pending commit; for any other type the parameter is written directly.
                if (_transmissionMode == EFrameTriggeringType.Absolute || _transmissionMode == EFrameTriggeringType.Relative ||
                    _transmissionMode == EFrameTriggeringType.Unknown || _transmissionMode == EFrameTriggeringType.Interleaved ||
                    ((_transmissionMode == EFrameTriggeringType.Dynamic || _transmissionMode == EFrameTriggeringType.Static) && FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj)))
                {
                    // With a TX commit manipulation control variable, the pending commit only
                    // takes effect while that variable's source switch is 0.
                    if (_txFrameCtrVariable != null)
                    {
                        _strLine = "if ( " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Commit.Identifier + " == 1 &&";
                        addCodeLine(_strLine, indentation);
                        _strLine = RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(_txFrameCtrVariable, ".") + " == 0 )";
                        addCodeLine(_strLine, indentation);
                    }
                    else
                    {
                        _strLine = "if ( " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Commit.Identifier + " == 1 ) ";
                        addCodeLine(_strLine, indentation);
                    }
                    addCodeLine("{", indentation++);
                    // A committed frame keeps its event switch code; the requested code is still
                    // stored in CyclicSwitchCode further down.
                    _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).SwitchCode.Identifier + " = " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).EventSwitchCode.Identifier + ";";
                    addCodeLine(_strLine, indentation);
                    addCodeLine("}", indentation = indentation - 1);

                    _strLine = "else";
                    addCodeLine(_strLine, indentation);
                    addCodeLine("{", indentation++);
                    _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).SwitchCode.Identifier + " = " + function.ParametersCollection["SwitchCode"].Identifier + ";";
                    addCodeLine(_strLine, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                }
                else
                {
                    _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).SwitchCode.Identifier + " = " + function.ParametersCollection["SwitchCode"].Identifier + ";";
                    addCodeLine(_strLine, indentation);
                }
                // Same condition as above, so CyclicSwitchCode is written exactly when the
                // commit-dependent branch was emitted.
                if (_transmissionMode == EFrameTriggeringType.Absolute || _transmissionMode == EFrameTriggeringType.Relative ||
    _transmissionMode == EFrameTriggeringType.Unknown || _transmissionMode == EFrameTriggeringType.Interleaved ||
    ((_transmissionMode == EFrameTriggeringType.Dynamic || _transmissionMode == EFrameTriggeringType.Static) && FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj)))
                {
                    _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).CyclicSwitchCode.Identifier + " = " + function.ParametersCollection["SwitchCode"].Identifier + ";";
                    addCodeLine(_strLine, indentation);
                }
                // Enabling also sets CycleLoValue and CycleHiValue to 0, so each accepted start
                // begins with both cycle values at zero.
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Enable.Identifier + " = " + "1;";
                addCodeLine(_strLine, indentation);
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).CycleLoValue.Identifier + " = " + "0;";
                addCodeLine(_strLine, indentation);
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).CycleHiValue.Identifier + " = " + "0;";
                addCodeLine(_strLine, indentation);


                addCodeLine("}", indentation = indentation - 1);
                // Reached in the generated code when the switch code matches none of the names;
                // the frame is left as it was and the status becomes
                // DSFTCOM_ENABLE_INVALID_SWITCH_CODE.
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);
                _strLine = _statusVariable.Identifier + " = " + "DSFTCOM_ENABLE_INVALID_SWITCH_CODE;";
                addCodeLine(_strLine, indentation);
                addCodeLine("}", indentation = indentation - 1);

                addCodeLine("}", indentation = indentation - 1);
            }
            else
            {
                // Without a switch code the frame is enabled unconditionally and its switch code
                // fields are not touched.
                _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Enable.Identifier + " = " + "1;";
                addCodeLine(_strLine, indentation);
            }

            _strLine = "return " + _statusVariable.Identifier + ";";
            addCodeLine(_strLine, indentation);
        }

        /// <summary>
        /// SWRS_FTComRS_FTComAPI_00003
        /// </summary>
        private static void GenerateFrameRelatedDynCycTxStop(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            // Clearing Enable undoes the start body's Enable = 1; switch code and cycle fields
            // stay as they are, and no status or return line is emitted.
            _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Enable.Identifier + " = " + "0;";
            addCodeLine(_strLine, indentation);
        }

        /// <summary>
        /// Generates a status query for a dynamic transmit frame with two variants chosen by the C
        /// preprocessor. With _DS2510 defined it reports only whether the controller's transmit
        /// buffer is empty. Otherwise it starts from the frame's TxStatus field and turns
        /// DSFTCOM_DYN_FRAME_WAITING_FOR_TX into DSFTCOM_DYN_FRAME_SENT once the buffer is empty.
        /// </summary>
        private static void GenerateFrameRelatedDynEventTxFrameStatus(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            IObjectBase _busCfgFrame = _frameVariable.RelatedFrame;
            // Walks from the frame to its CC buffer and from the buffer to its communication
            // controller, taking the first related object each time; First() throws if either
            // relation is empty.
            IObjectBase _busCfgCCBuffer = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(_busCfgFrame).First();
            IObjectBase _busCfgTDMAController = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(_busCfgCCBuffer).First();
            // The controller's short name selects the matching CC variable, whose identifier is
            // passed with the buffer number to the buffer check macro.
            string _ccName = _frameVariable.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(_busCfgTDMAController)].Identifier;
            string _bufferNumber = accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(_busCfgCCBuffer).Value.ToString();
            Variable _statusVariable; function.LocalVariablesCollection.TryGetValue("Status", out _statusVariable);

            // Preprocessor lines are emitted at the given level and the body of each branch one
            // level deeper.
            addCodeLine("#ifdef _DS2510", indentation);

            // prepare DSFTCOM_DYN_FRAME_BUFFER_FULL for the T0 mode
            indentation++;
            // In this variant the status starts as full and only becomes empty when the macro
            // reports an empty transmit buffer.
            _strLine = _statusVariable.Identifier + " = DSFTCOM_DYN_FRAME_BUFFER_FULL;";
            addCodeLine(_strLine, indentation);

            _strLine = "if ( DSFRAL_CHECK_TX_BUFFER_EMPTY( " + _ccName + ", " + _bufferNumber + " ) ) ";
            addCodeLine(_strLine, indentation);
            addCodeLine("{", indentation++);
            _strLine = _statusVariable.Identifier + " = DSFTCOM_DYN_FRAME_BUFFER_EMPTY;";
            addCodeLine(_strLine, indentation);
            addCodeLine("}", indentation = indentation - 1);
            indentation--;
            addCodeLine("#else", indentation);
            indentation++;

            // The status defaults to the stored TxStatus. Only the waiting state is checked again
            // against the transmit buffer, so any other state is returned unchanged.
            _strLine = _statusVariable.Identifier + " = " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).TxStatus.Identifier + ";";
            addCodeLine(_strLine, indentation);
            _strLine = "if ( " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).TxStatus.Identifier + " == DSFTCOM_DYN_FRAME_WAITING_FOR_TX )";
            addCodeLine(_strLine, indentation);
            addCodeLine("{", indentation++);
            _strLine = "if ( DSFRAL_CHECK_TX_BUFFER_EMPTY( " + _ccName + ", " + _bufferNumber + " ) ) ";
            addCodeLine(_strLine, indentation);
            addCodeLine("{", indentation++);
            _strLine = _statusVariable.Identifier + " = DSFTCOM_DYN_FRAME_SENT;";
            addCodeLine(_strLine, indentation);
            addCodeLine("}", indentation = indentation - 1);
            addCodeLine("}", indentation = indentation - 1);
            indentation--;
            addCodeLine("#endif", indentation);
            _strLine = "return " + _statusVariable.Identifier + ";";
            addCodeLine(_strLine, indentation);
        }

        /// <summary>
        /// SWRS_FTComRS_FTComAPI_00005
        /// </summary>
        private static void GenerateFrameRelatedRxFrameStatusGet(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            Variable _statusVariable; function.LocalVariablesCollection.TryGetValue("Status", out _statusVariable);
            // Returns the FrameRXStatus_reg member of the RxStatus field rather than the whole
            // field.
            _strLine = _statusVariable.Identifier + " = " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).RxStatus.Identifier + ".FrameRXStatus_reg;";
            addCodeLine(_strLine, indentation);
            _strLine = "return " + _statusVariable.Identifier + ";";
            addCodeLine(_strLine, indentation);
        }

        /// <summary>
        /// SWRS_FTComRS_FTComAPI_00006
        /// </summary>
        private static void GenerateFrameRelatedRXFrameUpdateCounterGet(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            // The counter is returned directly, so this generator needs no Status local and does
            // not look one up.
            _strLine = "return " + _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).RxCounter.Identifier + ";";
            addCodeLine(_strLine, indentation);
        }

        /// <summary>
        /// SWRS_FTComRS_FTComAPI_00010
        /// </summary>
        private static void GenerateFrameRelatedStaticTxFrameCommit(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string _strLine;
            FrameVariable _frameVariable = function.RelatedFrameCacheVariable;
            // Sets the Commit flag that the cyclic start body tests when deciding whether a
            // restarted frame keeps its EventSwitchCode; no status or return line is emitted.
            _strLine = _frameVariable.Identifier + "." + ((HALdsftcomFrame)_frameVariable.DataType).Commit.Identifier + " = " + "1;";
            addCodeLine(_strLine, indentation);
        }
    }
}
