/*
 * Emits the C source text of frame-related FTCOM API function bodies, one line at a time, through
 * the AddCodeLine delegate. GenerateFrameRelatedAPIBody is the entry point: it picks a generator
 * from the API type and passes on the K-matrix data, the frame cache variable and the BDAS
 * accessors. Every generator follows one indentation rule: an opening brace is written at the
 * current level and the level is raised for the body, then lowered again before the matching
 * closing brace. Two helpers adjust a start bit position in place, using the cluster's bit
 * counting policy and the element's endianness. Another helper writes a guarded call to the
 * frame-invalid error hook.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using System;
using System.Collections;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// Class contains methods to build codes for frame related FTCOM APIs
    /// </summary>
    internal static partial class RealFrameRelatedAPIBuilder
    {
        #region Generate related API function's bodies
        /// <summary>
        /// Generates related API function's body based on function type.
        /// </summary>
        /// <param name="virtualCode">Data structure that contains all information about API functions to be generated.</param>
        /// <param name="function">API function that its type is frame related.</param>
        /// <param name="addCodeLine">A delegate that calls to add a generated code line into code file directly.</param>
        /// <param name="indentation">Code indentation.</param>
        /// <param name="fibexPlusMode">indicates if fibex plus mode is used</param>
        /// <param name="accessorObj">Encapsulates access to BDAS</param>
        internal static void GenerateFrameRelatedAPIBody(IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
            FrameRelatedAPI function, int indentation, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            // No default case exists, so an API type that matches none of the cases below produces
            // no body at all and no error is raised.
            switch (function.APIFunctionType)
            {
                
                case EFrameRelatedAPIType.TXFrameSwCodeSet:
                    GenerateFrameRelatedSwCodeSet(kMatrixData, addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.DynCycTxStart:
                    GenerateFrameRelatedDynCycTxStart(kMatrixData, addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.DynCycTxStop:
                    GenerateFrameRelatedDynCycTxStop(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.DynEventTxFrameStatus:
                    GenerateFrameRelatedDynEventTxFrameStatus(addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.RXFrameStatusGet:
                    GenerateFrameRelatedRxFrameStatusGet(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.RXFrameUpdateCounterGet:
                    GenerateFrameRelatedRXFrameUpdateCounterGet(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.DynEventTxFrameCommit:
                    // Stays null if the frame cache has no control variable of the tx-enable type,
                    // and that null is passed on to the commit generator unchanged.
                    GlobalVariable txEnableVariable = null;
                    FrameVariable frameCache = function.RelatedFrameCacheVariable;
                    // The loop does not stop at the first match, so if several control variables
                    // have the tx-enable type, the last one in the collection is used.
                    foreach (GlobalVariable globalVariable in frameCache.ControlVariables)
                    {
                        if (globalVariable.VariableType == EVariableType.dsftcom_et_tx_enable)
                        {
                            txEnableVariable = globalVariable;
                        }
                    }

                    // This case resolves the tx-enable control variable itself before delegating,
                    // unlike the other cases, which pass only the API object.
                    GenerateFrameRelatedDynEventTxFrameCommit(kMatrixData, addCodeLine, function, txEnableVariable,
                        indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.InternalPackFrame:
                    GenerateFrameRelatedInternalPackFrame(kMatrixData, virtualCode, addCodeLine, function, indentation, fibexPlusMode, accessorObj);
                    break;

                case EFrameRelatedAPIType.InternalMsgsStatusUpdate:
                    GenerateFrameRelatedSignalStatusUpdate(addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.InternalMsgsRXStatusUpdate:
                    GenerateFrameRelatedSignalRXStatusUpdate(kMatrixData, addCodeLine, function, indentation, accessorObj);
                    break;

                // For static transmission frames   
                case EFrameRelatedAPIType.StaticTxFrameCommit:
                    // Unlike the dynamic-segment commit above, this generator takes no K-matrix
                    // data, accessor or tx-enable variable.
                    GenerateFrameRelatedStaticTxFrameCommit(addCodeLine, function, indentation);
                    break;

                // For CRC signal group related APIs
                case EFrameRelatedAPIType.CRCSignalGroupInit:
                    // This is the only CRC generator that is given the BDAS accessor; the enable,
                    // disable, config and status generators work from the API object alone.
                    RealCRCRelatedBuilder.GenerateFrameRelatedCRCSignalGroupInit(addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.TXCRCEnable:
                    RealCRCRelatedBuilder.GenerateFrameRelatedTXCRCEnable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.TXCRCDisable:
                    RealCRCRelatedBuilder.GenerateFrameRelatedTXCRCDisable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.TXCRCConfig:
                    RealCRCRelatedBuilder.GenerateFrameRelatedTXCRCConfig(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.RXCRCEnable:
                    RealCRCRelatedBuilder.GenerateFrameRelatedRXCRCEnable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.RXCRCDisable:
                    RealCRCRelatedBuilder.GenerateFrameRelatedRXCRCDisable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.RXCRCConfig:
                    RealCRCRelatedBuilder.GenerateFrameRelatedRXCRCConfig(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.RXCRCStatusGet:
                    RealCRCRelatedBuilder.GenerateFrameRelatedRXCRCStatusGet(addCodeLine, function, indentation);
                    break;
                    
                    // For Commit control
                case EFrameRelatedAPIType.FrameSWEnable:
                    RealCommitControlRelatedBuilder.GenerateTXFrameRelatedFrameSWEnable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.FrameSWDisable:
                    RealCommitControlRelatedBuilder.GenerateTXFrameRelatedFrameSWDisable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.SlotSWEnable:
                    RealCommitControlRelatedBuilder.GenerateTXFrameRelatedSlotSWEnable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.SlotSWDisable:
                    RealCommitControlRelatedBuilder.GenerateTXFrameRelatedSlotSWDisable(addCodeLine, function, indentation);
                    break;

                case EFrameRelatedAPIType.SignalUpdateBitSet:
                    // This case and InternalPackFrame are the only ones here that pass on both the
                    // virtual code model and the fibex plus flag.
                    GenerateAllSignalsUpdateBitSet(kMatrixData, virtualCode, addCodeLine, function, indentation, fibexPlusMode, accessorObj);
                    break;

                // Raw Access
                case EFrameRelatedAPIType.FrameRawDataSet:
                    // Set and get for raw frame data both call TX-named generators, with no
                    // separate receive variant.
                    RealRawAccessRelatedBuilder.GenerateTXFrameRawDataSet(addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.FrameRawDataGet:
                    RealRawAccessRelatedBuilder.GenerateTXFrameRawDataGet(addCodeLine, function, indentation, accessorObj);
                    break;

                // IPDU cyclic time manipulation
                case EFrameRelatedAPIType.InternalCheckAndChangeCyclicTiming:
                    // Only this IPDU timing generator needs the K-matrix data; the update-bit and
                    // transmission-mode generators that follow work from the API object, and only
                    // transmission mode also takes the accessor.
                    GenerateInternalCheckAndChangeCyclicTiming(kMatrixData, addCodeLine, function, indentation, accessorObj);
                    break;
                case EFrameRelatedAPIType.AutomaticIPDUUpdateBitEnable:
                    GenerateAutomaticIPDUUpdateBitEnable(addCodeLine, function, indentation);
                    break;
                case EFrameRelatedAPIType.AutomaticIPDUUpdateBitDisable:
                    GenerateAutomaticIPDUUpdateBitDisable(addCodeLine, function, indentation);
                    break;
                case EFrameRelatedAPIType.IPDUUpdateBitSet:
                    GenerateIPDUUpdateBitSet(addCodeLine, function, indentation);
                    break;
                case EFrameRelatedAPIType.TransmissionModeSet:
                    GenerateTransmissionModeSet(addCodeLine, function, indentation, accessorObj);
                    break;
                case EFrameRelatedAPIType.IPDUUpdateBitClear:
                    GenerateIPDUUpdateBitClear(addCodeLine, function, indentation);
                    break;
                case EFrameRelatedAPIType.IPDUUpdateBitGet:
                    GenerateIPDUUpdateBitGet(addCodeLine, function, indentation);
                    break;

                // For frame length manipulation
                case EFrameRelatedAPIType.FrameLengthChange:
                    // Frame length change takes the BDAS accessor, while frame length get does
                    // not.
                    RealFrameLengthManipulationAPIBuilder.GenerateFrameLengthChangeFunction(addCodeLine, function, indentation, accessorObj);
                    break;

                case EFrameRelatedAPIType.FrameLengthGet:
                    RealFrameLengthManipulationAPIBuilder.GenerateFrameLengthGetFunction(addCodeLine, function, indentation);
                    break;
            }
        }
        #endregion

        #region Generate set swicth code related API function's bodies
        /// <summary>
        /// This method generates switch code.
        /// </summary>
        /// <param name="addCodeLine">A delegate called to add a generated code line to the output.</param>
        /// <param name="function">Data structure that contains information about the API.</param>
        /// <param name="controlVariableCommit">commit control variable.</param>
        /// <param name="indentation">Code indentation.</param>
        /// <param name="FrameCache">Frame cache variable.</param>
        internal static void SetSwitchCode(AddCodeLine addCodeLine, FrameRelatedAPI function,
            ManipulationControlVariable controlVariableCommit, int indentation, FrameVariable FrameCache)
        {
            // Writes one switch-code assignment into the frame cache; with a commit control
            // variable the assignment is wrapped so that it runs only while the source switch of
            // that variable is 0. For example, with a control variable the output is "if (
            // <switch> == 0 )", "{", "<cache>.<SwitchCode> = <param>;", "}". Without one, only the
            // assignment line is written at the given indentation.
            string setSwitchCodeLine = "";

            if (controlVariableCommit != null)
            {
                setSwitchCodeLine = "if ( " + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(controlVariableCommit, ".") + " == 0 )";
                addCodeLine(setSwitchCodeLine, indentation);
                // The post-increment writes the brace at the current level and indents the body
                // one level deeper; the pre-decrement below brings the closing brace back to the
                // level of the "if".
                addCodeLine("{", indentation++);
            }

            // The frame cache's data type must be HALdsftcomFrame and the API must have a
            // "SwitchCode" parameter, because both identifiers are read to build the assignment.
            setSwitchCodeLine = FrameCache.Identifier + "." + (FrameCache.DataType as HALdsftcomFrame).SwitchCode.Identifier
                + " = " + function.ParametersCollection["SwitchCode"].Identifier + ";";
            addCodeLine(setSwitchCodeLine, indentation);

            if (controlVariableCommit != null)
            {
                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Generates the body of the API that sets the switch code of a transmission frame.
        /// </summary>
        /// <param name="kMatrixData">kmatrix data interface</param>
        /// <param name="addCodeLine">A delegate called to add a generated code line to the output.</param>
        /// <param name="function">Data structure that contains information about the API.</param>
        /// <param name="indentation">Code indentation.</param>
        /// <param name="accessorObj">Encapsulates access to BDAS</param>
        private static void GenerateFrameRelatedSwCodeSet(IKMatrixData kMatrixData, AddCodeLine addCodeLine, FrameRelatedAPI function,
            int indentation, BDASAccessors accessorObj)
        {
            // The generated body depends on a local variable named "Status"; its identifier is
            // used in every status assignment and return line emitted below.
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string generatedLine;
            Variable statusVariable;
            function.LocalVariablesCollection.TryGetValue("Status", out statusVariable);
            IObjectBase relatedFrame = frameCache.RelatedFrame;
            // Collects the cyclic multiplexer switch codes defined for this frame in the transmit
            // direction; this list decides both whether the API can work at all and which codes
            // the generated range check accepts.
            ArrayList cyclicMuxSwitches = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, relatedFrame, frameCache, EFrameDirection.Tx, accessorObj);

            // When the API takes a switch code but the frame has no cyclic multiplexer switches,
            // the generated body only sets the status to DSFTCOM_COMMIT_INVALID_SWITCH_CODE and
            // returns it. No code for a switch update is written.
            if (function.ParametersCollection.ContainsKey("SwitchCode") && cyclicMuxSwitches.Count == 0)
            {
                generatedLine = statusVariable.Identifier + " = DSFTCOM_COMMIT_INVALID_SWITCH_CODE;";
                addCodeLine(generatedLine, indentation);
                generatedLine = "return " + statusVariable.Identifier + ";";
                addCodeLine(generatedLine, indentation);
                return;
            }

            // Success is the default status; the generated code overwrites it only when the
            // requested switch code is rejected.
            generatedLine = statusVariable.Identifier + " = DSFTCOM_ENABLE_SUCCESSFUL;";
            addCodeLine(generatedLine, indentation);

            // If the API has no SwitchCode parameter, nothing is emitted between this success
            // assignment and the return, so the function always reports success.
            if (function.ParametersCollection.ContainsKey("SwitchCode"))
            {
                HALdsftcomFrame frameDataType = frameCache.DataType as HALdsftcomFrame;
                string switchCodeParameter = function.ParametersCollection["SwitchCode"].Identifier;

                // The outer test leaves the cache untouched when the requested code equals the
                // stored one, and in that case the status stays successful.
                generatedLine = "if ( " + frameCache.Identifier + "." + frameDataType.SwitchCode.Identifier + " != " + switchCodeParameter + " )";
                addCodeLine(generatedLine, indentation);
                addCodeLine("{", indentation++);

                // Builds a multi-line condition with one comparison per cyclic switch code, joined
                // by "||", and the last comparison closes the parenthesis. For codes 1 and 3 it
                // emits "if ( ", "<param> == 1 ||", "<param> == 3 )". Null entries in the list are
                // skipped.
                generatedLine = "if ( ";
                // The post-increment puts the comparison lines one level deeper than the "if ("
                // line that opens the condition.
                addCodeLine(generatedLine, indentation++);
                for (int index = 0; index < cyclicMuxSwitches.Count; index++)
                {
                    if (cyclicMuxSwitches[index] != null)
                    {
                        generatedLine = switchCodeParameter + " == " + cyclicMuxSwitches[index];
                        if (index < cyclicMuxSwitches.Count - 1)
                        {
                            generatedLine += " ||";
                        }
                        else
                        {
                            generatedLine += " )";
                        }
                        addCodeLine(generatedLine, indentation);
                    }
                }
                // Returns to the level of the "if (" line, so the opening brace of the accepted
                // branch lines up with it.
                indentation--;

                addCodeLine("{", indentation++);
                // An accepted code is written to both the SwitchCode and the CyclicSwitchCode
                // fields of the frame cache, so both hold the same value after the call.
                generatedLine = frameCache.Identifier + "." + frameDataType.SwitchCode.Identifier + " = " + switchCodeParameter + ";";
                addCodeLine(generatedLine, indentation);
                generatedLine = frameCache.Identifier + "." + frameDataType.CyclicSwitchCode.Identifier + " = " + switchCodeParameter + ";";
                addCodeLine(generatedLine, indentation);
                addCodeLine("}", --indentation);
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);
                // A code that is not among the frame's cyclic switch codes leaves both cache
                // fields unchanged and only sets the status to DSFTCOM_ENABLE_INVALID_SWITCH_CODE.
                generatedLine = statusVariable.Identifier + " = DSFTCOM_ENABLE_INVALID_SWITCH_CODE;";
                addCodeLine(generatedLine, indentation);
                addCodeLine("}", --indentation);
                // Closes the outer "differs from stored code" block opened above, which brings
                // indentation back to the level the return line expects.
                addCodeLine("}", --indentation);
            }

            generatedLine = "return " + statusVariable.Identifier + ";";
            addCodeLine(generatedLine, indentation);
        }
        #endregion

        #region Calibration bit start position correction
        /// <summary>
        /// This method corrects the start bit position of the calibration bit entity.
        /// </summary>
        /// <param name="kMatrixData">kmatrix data interface</param>
        /// <param name="positionToBeCorrected">The start bit position of the related signal.</param>
        /// <param name="elementLength">Length of the element.</param>
        /// <param name="endianes">Endianess of the element.</param>
        /// <param name="accessorObj">Encapsulates access to BDAS</param>
        internal static void CorrectStartBitPosition(IKMatrixData kMatrixData, ref uint positionToBeCorrected, uint elementLength, EEndianessType endianes, BDASAccessors accessorObj)
        {
            // The bit counting policy is read from the first top node of the cluster entities, and
            // the correction check below uses the first root node, so both collections must
            // contain at least one node.
            EBitCountingPolicyType bitPolicy = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(kMatrixData.Entities.Cluster.TopNodes.First()).Value;
            // When no correction is required, big-endian positions are kept and little-endian
            // positions are only converted with ConvertSawtoothVSMonotone, with no adjustment for
            // element length. The early return means the cluster policy is not used in this case.
            if (!DataStructureAnalyzer.ShallStartBitPositionBeCorrected(kMatrixData.Entities.Root.TopNodes.First(), accessorObj))
            {
                switch (endianes)
                {
                    case EEndianessType.EEndianessTypeBigEndian:
                        break;
                    case EEndianessType.EEndianessTypeLittleEndian:
                        positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected);
                        break;
                }
                return;
            }

            // In the correction case, the position is converted and then moved back by
            // elementLength - 1 only for little-endian with sawtooth counting or big-endian with
            // monotone counting; the other two combinations are left unchanged. For example, with
            // length 8 the result is Convert(p) - 7.
            switch (bitPolicy)
            {
                case EBitCountingPolicyType.Sawtooth:
                    switch (endianes)
                    {
                        case EEndianessType.EEndianessTypeBigEndian:
                            break;
                        case EEndianessType.EEndianessTypeLittleEndian:
                            // The arithmetic is unsigned, so the converted position must be at
                            // least elementLength - 1 for the subtraction to give a meaningful bit
                            // index.
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;
                            break;
                    }
                    break;
                // Monotone counting mirrors the sawtooth case: here big-endian needs the length
                // shift and little-endian is kept as given.
                case EBitCountingPolicyType.Monotone:
                    switch(endianes)
                    {
                        case EEndianessType.EEndianessTypeBigEndian:
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;
                            break;
                        case EEndianessType.EEndianessTypeLittleEndian:
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region PDU start bit position correction
        /// <summary>
        /// This method corrects the start bit position of a PDU element.
        /// </summary>
        /// <param name="kMatrixData">kmatrix data interface</param>
        /// <param name="positionToBeCorrected">The start bit position of the related signal.</param>
        /// <param name="elementLength">Length of the element.</param>
        /// <param name="endianes">Endianess of the element.</param>
        /// <param name="accessorObj">Encapsulates access to BDAS</param>
        internal static void CorrectPDUStartBitPosition(IKMatrixData kMatrixData, ref uint positionToBeCorrected,
            uint elementLength, EEndianessType endianes, BDASAccessors accessorObj)
        {
            // Same layout as CorrectStartBitPosition, but the early branch is taken when the
            // AUTOSAR PDU start bit position is used (a true result), while the calibration
            // version takes its early branch when its check returns false.
            EBitCountingPolicyType bitPolicyCluster = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(kMatrixData.Entities.Cluster.TopNodes.First()).Value;
            // When the AUTOSAR PDU start bit position applies, only little-endian positions are
            // converted, with no length adjustment, and big-endian positions pass through
            // unchanged.
            if (DataStructureAnalyzer.ShallAutosarPDUStartBitPositionUsed(kMatrixData.Entities.Root.TopNodes.First(), accessorObj))
            {
                switch (endianes)
                {
                    case EEndianessType.EEndianessTypeBigEndian:
                        break;
                    case EEndianessType.EEndianessTypeLittleEndian:
                        positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected);
                        break;
                }
                return;
            }

            // Otherwise the cluster policy decides whether the length shift applies. With sawtooth
            // counting and little-endian, or monotone counting and big-endian, a position p with
            // length 16 becomes Convert(p) - 15; all other combinations leave p unchanged.
            switch (bitPolicyCluster)
            {
                case EBitCountingPolicyType.Sawtooth:
                    switch (endianes)
                    {
                        case EEndianessType.EEndianessTypeBigEndian:
                            break;
                        case EEndianessType.EEndianessTypeLittleEndian:
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;
                            break;
                    }
                    break;
                case EBitCountingPolicyType.Monotone:
                    switch (endianes)
                    {
                        case EEndianessType.EEndianessTypeBigEndian:
                            // The subtraction is unsigned, so the converted position must be at
                            // least elementLength - 1 here too.
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;
                            break;
                        case EEndianessType.EEndianessTypeLittleEndian:
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region Error Hook related
        /// <summary>
        /// Generate invalidity error hook call checker to invoke the Error hook related function [DSFRAL_EH_FRAME_INVALID].
        /// </summary>
        /// <param name="virtualCode">virtual code obj</param>
        /// <param name="addCodeLine">Add code delegete</param>
        /// <param name="pController">controller identifier</param>
        /// <param name="nBuffer">Buffer number identifier</param>
        /// <param name="nVCE">VCE identifier</param>
        /// <param name="nBViol">BViol identifier</param>
        /// <param name="nContentError">content error identifier</param>
        /// <param name="nSyntaxError">syntax error identifier</param>
        /// <param name="indentation">Indentation</param>
        internal static void GenerateCallEHFrameInvalid(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, string pController, string nBuffer,
            string nVCE, string nBViol, string nContentError, string nSyntaxError, int indentation)
        {
            string generatedLine;
            // The error hook is looked up by the key DSFRAL_EH_FRAME_INVALID in the HAL elements
            // of the virtual code and cast to Define, so that element must exist and be a Define.
            Define callDefineEHFrameInvalidity = (Define)virtualCode.HALElements["DSFRAL_EH_FRAME_INVALID"];


            // The emitted condition calls the hook only when the VCE flag is clear and at least
            // one of the syntax error, content error or BViol flags is set. For example: "if (
            // !vce && (syn || cont || bviol ))".
            generatedLine = "if ( !" + nVCE + " && (" + nSyntaxError + " || " + nContentError + " || " + nBViol + " ))";
            addCodeLine(generatedLine, indentation);
            addCodeLine("{", indentation++);
            // Only the controller and buffer identifiers are passed to the hook call; the flag
            // identifiers are used in the condition alone. The call is written one level inside
            // the braces.
            callDefineEHFrameInvalidity.GenerateCall(addCodeLine, indentation, pController, nBuffer);
            addCodeLine("}", --indentation);
        }
        #endregion
    }
}
