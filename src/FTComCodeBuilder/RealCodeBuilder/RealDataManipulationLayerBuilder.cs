/*
 * Emits C source lines for the bodies of data manipulation API functions and their reset routines,
 * passing each line to an AddCodeLine callback with an indentation level. The helpers at the top
 * turn a control or data Variable and an access operator ("->" or ".") into a member expression or
 * an assignment statement, taking the member name from the variable's manipulation data type.
 * GenerateManipulationLayerRelatedAPIBody picks a body generator from the API type. Value
 * accessors read the control structure's source switch and copy constant, dynamic or alive counter
 * data out through output pointers, and control functions validate the switch and count down timed
 * switches. The reset generators walk all code variables in sorted order and emit initializers
 * taken from the bus configuration. The multiplex helpers emit switch code range checks and
 * default switch codes for frame commit and frame enable data.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// Stateless collection of string builders; every method writes only through the supplied
    /// AddCodeLine callback, so the same inputs always produce the same generated lines.
    /// </summary>
    static class RealDataManipulationLayerBuilder
    {
        #region Common Functions
        /// <summary>
        /// Builds a member access such as "ctl-&gt;SourceSwitch" from the variable identifier, the
        /// operator and the member name held by the data type. Passing "-&gt;" suits a pointer in
        /// generated function bodies, and "." suits a structure instance in reset code. The cast
        /// requires DataType to be a dsftcomDataElementManipulationControl, or it throws
        /// InvalidCastException.
        /// </summary>
        internal static string GetSourceSwitchIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomDataElementManipulationControl)controlVariable.DataType).SourceSwitch;
        }

        /// <summary>
        /// Turns the member access into a full C statement: for value "0" and operator "." the
        /// result has the form "ctl.SourceSwitch = 0;". All the *Set helpers below follow this same
        /// pattern around their Get counterpart.
        /// </summary>
        internal static string SourceSwitchIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetSourceSwitchIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Countdown member of the same element control structure; the generated control functions
        /// decrement it once per call while a timed source switch is active.
        /// </summary>
        internal static string GetCountdownIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomDataElementManipulationControl)controlVariable.DataType).Countdown;
        }

        internal static string CountdownIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetCountdownIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// The AC behavior members live on dsftcomACMessageManipulationControl rather than on the
        /// element control type, so these helpers are only valid for alive counter control
        /// variables.
        /// </summary>
        internal static string GetACBehaviorIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationControl)controlVariable.DataType).AcBehavior;
        }

        internal static string ACBehaviorIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetACBehaviorIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Holds the last source switch that passed validation; the generated control code copies
        /// it back whenever the current switch is outside the accepted set.
        /// </summary>
        internal static string GetLastValidSourceSwitchIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomDataElementManipulationControl)controlVariable.DataType).LastValidSourceSwitch;
        }

        internal static string LastValidSourceSwitchIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetLastValidSourceSwitchIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Holds the last switch value seen while no timed switch was active; the generated code
        /// restores it when a countdown reaches zero.
        /// </summary>
        internal static string GetLastNonTimerSourceSwitchIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomDataElementManipulationControl)controlVariable.DataType).LastNonTimerSourceSwitch;
        }

        internal static string LastNonTimerSourceSwitchIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetLastNonTimerSourceSwitchIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Alive counter counterparts of the last valid and last non-timer switch members, restored
        /// when the AC behavior is out of range or a timed AC switch expires.
        /// </summary>
        internal static string GetLastValidACBehaviorIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationControl)controlVariable.DataType).LastValidACBehavior;
        }

        internal static string LastValidACBehaviorIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetLastValidACBehaviorIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        internal static string GetLastNonTimerACBehaviorIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationControl)controlVariable.DataType).LastNonTimerACBehavior;
        }

        internal static string LastNonTimerACBehaviorIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetLastNonTimerACBehaviorIdentifier(controlVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Pointer member of the control structure that addresses the manipulation data; reset code
        /// sets it to the data variable's address and API bodies cast it to the data type.
        /// </summary>
        internal static string GetManipulationDataIdentifier(Variable controlVariable, string _operator)
        {
            return controlVariable.Identifier + _operator
                + ((dsftcomDataElementManipulationControl)controlVariable.DataType).ManipulationData;
        }

        internal static string ManipulationDataIdentifierSet(Variable controlVariable, string _operator, string value)
        {
            return GetManipulationDataIdentifier(controlVariable, _operator) + " = " + value + ";";
        }
      

        /// <summary>
        /// The AC data helpers expect a dsftcomACMessageManipulationData type and give the start,
        /// stop, increment, offset, temp and current value members used by the alive counter
        /// arithmetic.
        /// </summary>
        internal static string GetACStartValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcStartValue;
        }

        internal static string ACStartValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACStartValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        internal static string GetACStopValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcStopValue;
        }
        internal static string ACStopValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACStopValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }
        internal static string GetACIncrementIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcIncrement;
        }
        internal static string ACIncrementIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACIncrementIdentifier(dataVariable, _operator) + " = " + value + ";";
        }
        internal static string GetACOffsetIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcOffset;
        }
        internal static string ACOffsetIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACOffsetIdentifier(dataVariable, _operator) + " = " + value + ";";
        }
        internal static string GetACTempValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcTempValue;
        }
        internal static string ACTempValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACTempValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }
        /// <summary>
        /// AcValue is the value handed out for switch 2 and 12, while AcTempValue is the running
        /// counter advanced by the increment after each call.
        /// </summary>
        internal static string GetACValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomACMessageManipulationData)dataVariable.DataType).AcValue;
        }
        internal static string ACValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetACValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Constant and status members of plain message manipulation data; case 1 of the generated
        /// switch reads them.
        /// </summary>
        internal static string GetConstantValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomMessageManipulationData)dataVariable.DataType).ConstantValue;
        }

        internal static string ConstantValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        internal static string GetConstantStatusIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomMessageManipulationData)dataVariable.DataType).ConstantStatus;
        }

        internal static string ConstantStatusIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantStatusIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Dynamic value and status members; case 8 of the generated switch reads them.
        /// </summary>
        internal static string GetDynamicValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomMessageManipulationData)dataVariable.DataType).DynamicValue;
        }

        internal static string DynamicValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetDynamicValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        internal static string GetDynamicStatusIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomMessageManipulationData)dataVariable.DataType).DynamicStatus;
        }

        internal static string DynamicStatusIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetDynamicStatusIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Frame commit data members: the constant commit flag and the multiplexer switch code with
        /// its last valid copy.
        /// </summary>
        internal static string GetConstantFrameCommitIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameCommitManipulationData)dataVariable.DataType).ConstantCommit;
        }

        internal static string ConstantFrameCommitIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameCommitIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Switch code member checked against the allowed event multiplexer switch codes by
        /// GenerateEventMuxSwitchCodeCheck.
        /// </summary>
        internal static string GetConstantFrameCommitMuxSwitchIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameCommitManipulationData)dataVariable.DataType).ConstantSwitchCode;
        }

        internal static string ConstantFrameCommitMuxSwitchIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameCommitMuxSwitchIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Last accepted commit switch code; an out-of-range switch code is replaced by this value
        /// in the generated check.
        /// </summary>
        internal static string GetLastValidConstantFrameCommitMuxSwitchIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameCommitManipulationData)dataVariable.DataType).LastValidConstantSwitchCode;
        }

        internal static string LastValidConstantFrameCommitMuxSwitchIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetLastValidConstantFrameCommitMuxSwitchIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// TM selector data reuses the member name ConstantValue but takes it from
        /// dsftcomTMSelectorManipulationData, so the resolved name can differ from the message data
        /// one.
        /// </summary>
        internal static string GetConstantTMSelectorIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomTMSelectorManipulationData)dataVariable.DataType).ConstantValue;
        }

        internal static string ConstantTMSelectorIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantTMSelectorIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Frame enable data members: the constant enable flag and its own multiplexer switch code
        /// pair, checked against cyclic switch codes.
        /// </summary>
        internal static string GetConstantFrameEnableIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameEnableManipulationData)dataVariable.DataType).ConstantEnable;
        }

        internal static string ConstantFrameEnableIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameEnableIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Same role as the commit switch code but on frame enable data;
        /// GenerateCyclicMuxSwitchCodeCheck validates it.
        /// </summary>
        internal static string GetConstantFrameEnableMuxSwitchIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameEnableManipulationData)dataVariable.DataType).ConstantSwitchCode;
        }

        internal static string ConstantFrameEnableMuxSwitchIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameEnableMuxSwitchIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// Last accepted enable switch code, used as the fallback when the current one is not in
        /// the cyclic set.
        /// </summary>
        internal static string GetLastValidConstantFrameEnableMuxSwitchIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomFrameEnableManipulationData)dataVariable.DataType).LastValidConstantSwitchCode;
        }

        internal static string LastValidConstantFrameEnableMuxSwitchIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetLastValidConstantFrameEnableMuxSwitchIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        /// <summary>
        /// CRC data members: an enable flag and a CRC type, filled from the TX or RX CRC
        /// configuration of the frame.
        /// </summary>
        internal static string GetConstantFrameCRCEnableIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomCRCManipulationData)dataVariable.DataType).ConstantCRCEnable;
        }

        internal static string ConstantFrameCRCEnableIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameCRCEnableIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        internal static string GetConstantFrameCRCTypeIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomCRCManipulationData)dataVariable.DataType).ConstantCRCType;
        }

        internal static string ConstantFrameCRCTypeIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantFrameCRCTypeIdentifier(dataVariable, _operator) + " = " + value + ";";
        }
        
        /// <summary>
        /// PDU update bit data members: an enable flag and a value, both reset to 0.
        /// </summary>
        internal static string GetConstantPDUUpdateBitEnableIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomPDUUpdateBitManipulationData)dataVariable.DataType).ConstantEnable;
        }

        internal static string ConstantPDUUpdateBitEnableIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantPDUUpdateBitEnableIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        internal static string GetConstantPDUUpdateBitValueIdentifier(Variable dataVariable, string _operator)
        {
            return dataVariable.Identifier + _operator
                + ((dsftcomPDUUpdateBitManipulationData)dataVariable.DataType).ConstantValue;
        }

        internal static string ConstantPDUUpdateBitValueIdentifierSet(Variable dataVariable, string _operator, string value)
        {
            return GetConstantPDUUpdateBitValueIdentifier(dataVariable, _operator) + " = " + value + ";";
        }

        #endregion Common Functions

        #region API Generation
        /// <summary>
        /// Entry point that selects a body generator from the API type. The generator appends the
        /// lines to the current function through addCodeLine at the given indentation. The reset
        /// types ignore function and work from virtualCode and accessorObj, which are needed to
        /// look up default values.
        /// </summary>
        internal static void GenerateManipulationLayerRelatedAPIBody(
            VirtualFTComCode.VirtualFTComCode virtualCode,
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation,
            BDASAccessors accessorObj)
        {
            // Several API types share a generator: the three message types use
            // GenerateMessageManipulationAPIBody, and the four AC types use
            // GenerateACMessageManipulationAPIBody. The generator then tailors the body from the
            // parameters that the function actually declares.
            switch (function.APIFunctionType)
            {
                case EDataManipulationAPIType.MessageValueManipulation:
                    GenerateMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.MessageValueAndStatusManipulation:
                    GenerateMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.MessageStatusManipulation:
                    GenerateMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ACMessageValueManipulation:
                    GenerateACMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ACMessageValueAndStatusManipulation:
                    GenerateACMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ACMessageStatusManipulation:
                    GenerateACMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ACMessageManipulation:
                    GenerateACMessageManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.InternalMessageManipulationControl:
                    GenerateInternalMessageManipulationControlAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.InternalACMessageManipulationControl:
                    GenerateInternalACMessageManipulationControlAPIBody(addCodeLine, function, indentation);
                    break;

                // Reset bodies are generated from every variable in the code container rather than
                // from the function's own parameters.
                case EDataManipulationAPIType.InternalMessageManipulationReset:
                    GenerateManipulationLayerResetAPIBody(virtualCode, addCodeLine, indentation, accessorObj);
                    break;

                case EDataManipulationAPIType.InternalACManipulationReset:
                    GenerateACManipulationLayerResetAPIBody(virtualCode, addCodeLine, indentation, accessorObj);
                    break;

                case EDataManipulationAPIType.InternalConstantManipulationControl:
                    GenerateInternalManipulationControlAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ConstantFrameCommitManipulation:
                    GenerateFrameCommitManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ConstantFrameEnableManipulation:
                    GenerateFrameEnableManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.InternalFrameManipulationReset:
                    GenerateInternalFrameManipulationResetAPIBody(virtualCode, addCodeLine, indentation ,accessorObj);
                    break;

                case EDataManipulationAPIType.ConstantFrameCRCManipulation:
                    GenerateFrameCRCManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ConstantPDUUpdateBitManipulation:
                    GeneratePDUUpdateBitManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                case EDataManipulationAPIType.ConstantTMSelectorManipulation:
                    GenerateTMSelectorManipulationAPIBody(addCodeLine, function, indentation);
                    break;

                // An API type with no case here emits no body lines at all.
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// Emits a value or status getter for a non-AC message. It fetches the control pointer,
        /// derives the data pointer, then copies the constant (case 1) or dynamic (case 8) value
        /// and status into the caller's output pointers. Parameters are optional, so the emitted
        /// lines depend on which of pValue, pPhysValue, pStatus and nManipulationResult exist.
        /// </summary>
        private static void GenerateMessageManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;
            // These stay empty when there is no value parameter; they are only used inside value
            // assignments, which are then not emitted.
            string convertString = "";
            string pointerString = "";
            uint dataLength;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];

            // TryGetValue leaves the out variable null when the key is absent; every later use
            // checks for null before emitting a line.
            function.ParametersCollection.TryGetValue("pStatus", out Variable pStatusVariable);
            function.ParametersCollection.TryGetValue("pValue", out Variable pValueVariable);
            function.ParametersCollection.TryGetValue("pPhysValue", out Variable pPhysValueVariable);
            function.LocalVariablesCollection.TryGetValue("nManipulationResult", out Variable resultVariable);

            // A physical value output takes precedence over a raw value output, so only one of
            // them ever receives the manipulated value.
            Variable valueVariable = null;
            if (pPhysValueVariable != null)
            {
                valueVariable = pPhysValueVariable;
            }
            else
            {
                valueVariable = pValueVariable;
            }

            if (valueVariable != null)
            {
                // en-US formatting keeps the length conversion independent of the machine's
                // regional settings.
                IFormatProvider cultureEnUS = CultureInfo.GetCultureInfo("en-US");
                dataLength = Convert.ToUInt32(valueVariable.DataType.Length, cultureEnUS);
                // For a 64-bit type other than Float64 both sides are reinterpreted through UInt64
                // pointers, giving a line of the form "*(UInt64*)pValue =
                // *(UInt64*)pData->ConstantValue;". Any other type, including Float64, yields
                // "*pValue = pData->ConstantValue;".
                if ((valueVariable.DataType.Identifier != "Float64") && (64 == dataLength))
                {
                    convertString = "*(UInt64*)";
                    pointerString = "*(UInt64*)";
                }
                else
                {
                    convertString = "";
                    pointerString = "*";
                }
            }

            // The result is set to 0 first, so a switch value outside the emitted cases returns 0.
            if (resultVariable != null)
            {
                // Initialize result return variable.
                addCodeLine(resultVariable + " = " + 0 + ";", indentation);
            }

            // Calculate pointer to message manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to message manipulation data.

            code = dataVariable.Identifier + " = (" + dataVariable.DataType.Identifier + "*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + ";";
            // The data pointer line dereferences the control pointer, so it must follow the
            // emitted control call.
            addCodeLine(code, indentation);
            
            // Make the switch to to selectively implement the require manipulations
            if ((valueVariable != null) || (pStatusVariable != null))
            {
                // The switch is emitted only when at least one output parameter exists; otherwise
                // the body has nothing to copy.
                code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
                addCodeLine(code, indentation);
                // Post-increment passes the current level for the brace and then indents the
                // following case labels one level deeper.
                addCodeLine(@"{", indentation++);

                // Case labels are indented once more through post-increment, and each case's
                // statements sit one level below its label.
                addCodeLine(@"case 1:", indentation++);
                #region Constant Manipulation

                if (valueVariable != null)
                {
                    addCodeLine(
                        pointerString + valueVariable.Identifier + @" = " + convertString
                        + GetConstantValueIdentifier(dataVariable, "->") + ";",
                        indentation);

                    // A result of 1 marks that a value was copied; status-only getters never
                    // change it from 0.
                    if (resultVariable != null)
                    {
                        addCodeLine(resultVariable + @" = 1;", indentation);
                    }
                }
                // Status is copied whenever pStatus exists, independent of whether a value output
                // exists.
                if (pStatusVariable != null)
                {
                    addCodeLine(
                        @"*" + pStatusVariable.Identifier + @" = "
                        + GetConstantStatusIdentifier(dataVariable, "->") + @";",
                        indentation);
                }
                // Post-decrement writes break at the statement level and then returns to the case
                // label level for the next case.
                addCodeLine(@"break;", indentation--);
                #endregion Constant Manipulation

                // Same shape as case 1 but reading the dynamic value and status members.
                addCodeLine(@"case 8:", indentation++);
                #region Dynamic Manipulation
                if (valueVariable != null)
                {
                    addCodeLine(
                        pointerString + valueVariable.Identifier + @" = " + convertString
                        + GetDynamicValueIdentifier(dataVariable, "->") + ";",
                        indentation);

                    if (resultVariable != null)
                    {
                        addCodeLine(resultVariable + @" = 1;", indentation);
                    }
                }
                if (pStatusVariable != null)
                {
                    addCodeLine(
                        @"*" + pStatusVariable.Identifier + @" = "
                        + GetDynamicStatusIdentifier(dataVariable, "->") + @";",
                        indentation);
                }
                addCodeLine(@"break;", indentation--);
                #endregion Dynamic Manipulation

                // Pre-decrement brings the level back to that of the switch line before writing
                // the closing brace.
                addCodeLine(@"}", --indentation);
            }

            // The return is emitted only when the function declares a result local.
            if (resultVariable != null)
            {
                addCodeLine("return " + resultVariable + ";", indentation);
            }
        }

        /// <summary>
        /// Emits a value or status getter for an alive counter message. Before the switch it
        /// recomputes AcValue from the temp value and offset. It then copies constant, AC or
        /// dynamic data by source switch. Afterwards it advances the temp value by the increment,
        /// so each call yields the next counter value.
        /// </summary>
        private static void GenerateACMessageManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;
            string convertString = "";
            string pointerString = "";
            uint dataLength;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];

            function.ParametersCollection.TryGetValue("pStatus", out Variable pStatusVariable);
            function.ParametersCollection.TryGetValue("pValue", out Variable pValueVariable);
            function.ParametersCollection.TryGetValue("pPhysValue", out Variable pPhysValueVariable);
            function.LocalVariablesCollection.TryGetValue("nManipulationResult", out Variable resultVariable);

            // Same selection as the non-AC body: pPhysValue wins over pValue for constant and
            // dynamic copies.
            Variable valueVariable = null;
            if (pPhysValueVariable != null)
            {
                valueVariable = pPhysValueVariable;
            }
            else
            {
                valueVariable = pValueVariable;
            }

            if (valueVariable != null)
            {
                // Identical length and type test to the non-AC body, selecting UInt64
                // reinterpretation only for 64-bit non-Float64 values.
                IFormatProvider cultureEnUS = CultureInfo.GetCultureInfo("en-US");
                dataLength = Convert.ToUInt32(valueVariable.DataType.Length, cultureEnUS);
                if ((valueVariable.DataType.Identifier != "Float64") && (64 == dataLength))
                {
                    convertString = "*(UInt64*)";
                    pointerString = "*(UInt64*)";
                }
                else
                {
                    convertString = "";
                    pointerString = "*";
                }
            }

            // Calculate pointer to message manipulation control structure. 
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to message manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            // The order matters here as well: the data pointer comes from the control structure
            // that the preceding emitted call fetched.
            addCodeLine(code, indentation);

            // Unlike the non-AC body, the result is initialized after the pointers are set, which
            // does not change the generated return value.
            if (resultVariable != null)
            {
                // Initialize result return variable.
                addCodeLine(resultVariable + " = 0;", indentation);
            }

            /**************************************************************************
             * Calculate alive counter value for AC mode in manual or snapshot/BAW mode
             **************************************************************************/            
            addCodeLine(@"", indentation);
            // The emitted condition is (behavior == 1 && (switch == 2 || switch == 12)) ||
            // behavior == 0; the AC value is recomputed only in those states and otherwise keeps
            // its previous value.
            code = @"if (( 1 == " + GetACBehaviorIdentifier(controlVariable, "->") + @" &&";
            addCodeLine(code, indentation++);
            // Two increments put the continuation lines of the condition two levels in; the
            // matching decrements below restore the original level before the brace.
            indentation++;
            // Recalculate alive counter value 
            // only if AC mode is in manual mode or snapshot(BAW) mode and in freunning
            // and current manipulation source switch is "manipulation data" or "manipulation default"
            code = @"( 2 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" || "
                + "12 == " + GetSourceSwitchIdentifier(controlVariable, @"->")
                + @" )) ||";
            addCodeLine(code, indentation);
            code = @"( 0 == " + GetACBehaviorIdentifier(controlVariable, @"->") + @" ))";
            // Post-decrement writes the last condition line at the deeper level, and the next line
            // removes the second extra level.
            addCodeLine(code, indentation--);
            indentation--;
            // The brace opens at the original level, and its statement is one level deeper.
            addCodeLine(@"{", indentation++);
            // calculate the new temp value for the alive counter with allowance
            code = GetACValueIdentifier(dataVariable, "->") + @" = (( "
                + GetACTempValueIdentifier(dataVariable, "->")
                + @" - " + GetACStartValueIdentifier(dataVariable, "->")
                + @" ) + " + GetACOffsetIdentifier(dataVariable, "->") + @" ) % ( "
                + GetACStopValueIdentifier(dataVariable, "->") + @" - "
                + GetACStartValueIdentifier(dataVariable, "->")
                + @" + 1 ) + " + GetACStartValueIdentifier(dataVariable, "->") + @";";
            // Emitted formula AcValue = ((Temp - Start) + Offset) % (Stop - Start + 1) + Start
            // keeps the result inside Start..Stop. For Start 0, Stop 15, Temp 14 and Offset 3 it
            // gives (14 + 3) % 16 + 0 = 1.
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            // Recalculate alive counter value done.
            
            addCodeLine(@"", indentation);

            /**************************************************************************
             * Manipulate value and status based on the current source switch setting.
             **************************************************************************/
            // Make the switch to to selectively implement the require manipulations
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            addCodeLine(@"case 1:", indentation++);

            // The constant value is copied only when the data type actually has a ConstantValue
            // member; a status-only AC type leaves it null and skips the line.
            if ((valueVariable != null) && (((dsftcomMessageManipulationData)(dataVariable.DataType)).ConstantValue != null))
            {
                code = pointerString + valueVariable.Identifier + @" = " + convertString
                    + GetConstantValueIdentifier(dataVariable, "->") + @";";
                addCodeLine(code, indentation);
                if (resultVariable != null)
                {
                    code = resultVariable + " = 1;";
                    addCodeLine(code, indentation);
                }
            }

            if (pStatusVariable != null)
            {
                code = @"*" + pStatusVariable.Identifier + @" = "
                    + GetConstantStatusIdentifier(dataVariable, @"->") + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            // Cases 2 and 12 hand out the alive counter value and report result 2, so callers can
            // tell it apart from a constant or dynamic copy (result 1).
            addCodeLine(@"case 2:", indentation++);
            // The AC value goes through pValue with a plain dereference, without the UInt64
            // reinterpretation and without using pPhysValue.
            if (pValueVariable != null)
            {
                code = @"*" + pValueVariable.Identifier + @" = "
                    + GetACValueIdentifier(dataVariable, "->") + @";";
                addCodeLine(code, indentation);
                if (resultVariable != null)
                {
                    code = resultVariable + " = 2;";
                    addCodeLine(code, indentation);
                }
            }
            if (pStatusVariable != null)
            {
                code = @"*" + pStatusVariable.Identifier + @" = "
                    + GetConstantStatusIdentifier(dataVariable, @"->") + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            // Case 8 copies the dynamic value only when the DynamicValue member exists, as case 1
            // does for the constant value.
            addCodeLine(@"case 8:", indentation++);

            if ((valueVariable != null) && (((dsftcomMessageManipulationData)(dataVariable.DataType)).DynamicValue != null))
            {
                code = pointerString + valueVariable.Identifier + @" = " + convertString
                    + GetDynamicValueIdentifier(dataVariable, "->") + @";";
                addCodeLine(code, indentation);
                if (resultVariable != null)
                {
                    code = resultVariable + " = 1;";
                    addCodeLine(code, indentation);
                }
            }

            if (pStatusVariable != null)
            {
                code = @"*" + pStatusVariable.Identifier + @" = "
                    + GetDynamicStatusIdentifier(dataVariable, @"->") +
                ";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            // Case 12 copies the same AC value as case 2 but pairs it with the dynamic status
            // instead of the constant status.
            addCodeLine(@"case 12:", indentation++);
            if (pValueVariable != null)
            {
                code = @"*" + pValueVariable.Identifier + @" = "
                    + GetACValueIdentifier(dataVariable, "->") + @";";
                addCodeLine(code, indentation);
                if (resultVariable != null)
                {
                    code = resultVariable + " = 2;";
                    addCodeLine(code, indentation);
                }
            }
            if (pStatusVariable != null)
            {
                code = @"*" + pStatusVariable.Identifier + @" = "
                     + GetDynamicStatusIdentifier(dataVariable, @"->") + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
            // Manipulate value and status done.

            addCodeLine(@"", indentation);

            /**************************************************************************
             * Calculate alive counter value for next call cycle for AC mode
             **************************************************************************/
            // Calculate alive counter value for next call cycle based on the current alive counter
            // behavior and alive counter tempo. This fulfils the feature of AC tempo manipulation.
            code = @"if (( 1 == " + GetACBehaviorIdentifier(controlVariable, @"->") + @" &&";
            // Same guard as the pre-switch recomputation, so the temp counter advances only in the
            // states where AcValue is derived from it.
            addCodeLine(code, indentation++);
            indentation++;
            code = @"( 2 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" || "
                + "12 == " + GetSourceSwitchIdentifier(controlVariable, @"->")
                + @" )) ||";
            addCodeLine(code, indentation);
            code = @"( 0 == " + GetACBehaviorIdentifier(controlVariable, @"->") + @" ))";
            addCodeLine(code, indentation--);
            indentation--;
            addCodeLine(@"{", indentation++);

            // Emitted formula Temp = ((Temp - Start) + Increment) % (Stop - Start + 1) + Start
            // wraps the counter within Start..Stop. For Start 1, Stop 14, Temp 14 and Increment 1
            // it gives (13 + 1) % 14 + 1 = 1.
            code = GetACTempValueIdentifier(dataVariable, "->") + @" = (( "
                + GetACTempValueIdentifier(dataVariable, "->")
                + @" - " + GetACStartValueIdentifier(dataVariable, "->")
                + @" ) + " + GetACIncrementIdentifier(dataVariable, "->") + @" ) % ( "
                + GetACStopValueIdentifier(dataVariable, "->") + @" - "
                + GetACStartValueIdentifier(dataVariable, "->")
                + @" + 1 ) + " + GetACStartValueIdentifier(dataVariable, "->") + @";";

            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);

            // The return comes after the temp advance, so the value returned and copied in this
            // call reflects the temp from the previous call plus the offset.
            if (resultVariable != null)
            {
                code = @"return " + resultVariable + @";";
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// Emits the per-call control routine for a non-AC message. It first forces the source
        /// switch back into the accepted set {0, 1, 8}. It then runs the countdown for switch 8 and
        /// records the last switch values. The value accessors rely on this routine having
        /// normalized the switch.
        /// </summary>
        private static void GenerateInternalMessageManipulationControlAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];


            // The condition spans three lines; the first line is written at the current level and
            // the following two one level deeper.
            code = @"if ( 0 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation++);
            code = @"1 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation);
            code = @"8 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation--);
            addCodeLine(@"{", indentation++);

            // Any switch value other than 0, 1 or 8 is replaced by the last value that passed this
            // check, so a stray write cannot select an unhandled case.
            code = SourceSwitchIdentifierSet(controlVariable, @"->",
                GetLastValidSourceSwitchIdentifier(controlVariable, @"->"));

            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);

            // Switch 8 is the timed value: while it is active the countdown runs, and the last
            // non-timer value is left untouched so it can be restored.
            code = @"if ( 8 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            // When the countdown is already 0, the switch falls back to the value recorded before
            // the timer started. For example, a countdown of 3 gives three further calls at 8, and
            // the fourth call reverts.
            code = @"if ( 0 == " + GetCountdownIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            code = SourceSwitchIdentifierSet(controlVariable, @"->",
                GetLastNonTimerSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            addCodeLine(@"else", indentation);
            addCodeLine(@"{", indentation++);
            // The emitted decrement has the form "ctl->Countdown = ctl->Countdown - 1;", built by
            // feeding the Get expression back into the Set helper.
            code = CountdownIdentifierSet(controlVariable, @"->",
                GetCountdownIdentifier(controlVariable, @"->") + @" - 1");
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            addCodeLine(@"}", --indentation);
            // Outside the timer the current switch is saved as the restore point for the next
            // timed period.
            addCodeLine(@"else", indentation);
            addCodeLine(@"{", indentation++);
            code = LastNonTimerSourceSwitchIdentifierSet(controlVariable, @"->",
                GetSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            
            // Runs last so that the recorded last valid switch is the value after correction and
            // any timer expiry in this call.
            code = LastValidSourceSwitchIdentifierSet(controlVariable, @"->",
                GetSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// Emits the AC variant of the control routine. It validates the AC behavior (0 to 2) and
        /// the source switch ({0, 1, 2, 8, 12}), runs the countdown for the timed switches 8 and
        /// 12, and saves and restores behavior and switch together. Switch 12 additionally forces
        /// behavior 2 while its timer runs.
        /// </summary>
        private static void GenerateInternalACMessageManipulationControlAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];

            // A behavior above 2 is replaced by the last valid behavior; values 0, 1 and 2 are
            // kept as set.
            code = @"if ( 2 < " + GetACBehaviorIdentifier(controlVariable, @"->") + @")";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            code = ACBehaviorIdentifierSet(controlVariable, @"->",
                GetLastValidACBehaviorIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);

            // The accepted switch set here is wider than in the non-AC routine because 2 and 12
            // select the alive counter cases of the AC getter.
            code = @"if ( 0 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation++);
            code = @"1 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation);
            code = @"2 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation);
            code = @"8 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation);
            code = @"12 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation--);
            addCodeLine(@"{", indentation++);
            code = SourceSwitchIdentifierSet(controlVariable, @"->",
                GetLastValidSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            // The last valid AC behavior will not be updated here. The current AC behavior is still valid.
            addCodeLine(@"}", --indentation);

            // Both 8 and 12 are timed; either one counts down and then reverts to the last
            // non-timer switch.
            code = @"if ( 8 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" ||";
            addCodeLine(code, indentation++);
            code = @"12 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation--);
            addCodeLine(@"{", indentation++);
            code = @"if ( 0 == " + GetCountdownIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            // Only an expiring 12 restores the behavior, because only 12 changed it while running.
            code = @"if ( 12 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            code = ACBehaviorIdentifierSet(controlVariable, @"->",
                GetLastNonTimerACBehaviorIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            code = SourceSwitchIdentifierSet(controlVariable, @"->",
                GetLastNonTimerSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            addCodeLine(@"else", indentation);
            addCodeLine(@"{", indentation++);
            // While switch 12 is active the behavior is set to 2 on every call before the
            // countdown is decremented.
            code = @"if ( 12 == " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);
            code = ACBehaviorIdentifierSet(controlVariable, @"->", "2");
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            code = CountdownIdentifierSet(controlVariable, @"->",
                GetCountdownIdentifier(controlVariable, @"->") + @" - 1");
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);
            addCodeLine(@"}", --indentation);
            addCodeLine(@"else", indentation);
            addCodeLine(@"{", indentation++);
            // Outside a timer both the behavior and the switch are saved, so an expiring 12 can
            // restore the pair it replaced.
            code = LastNonTimerACBehaviorIdentifierSet(controlVariable, @"->",
                GetACBehaviorIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            code = LastNonTimerSourceSwitchIdentifierSet(controlVariable, @"->",
                GetSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);

            // Saved after all corrections, matching the order used for the source switch in the
            // non-AC routine.
            code = LastValidACBehaviorIdentifierSet(controlVariable, @"->",
                GetACBehaviorIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
            code = LastValidSourceSwitchIdentifierSet(controlVariable, @"->",
                GetSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// Emits reset statements for non-AC message manipulation. Every sending or bidirectional
        /// message variable that has a control variable gets its control structure zeroed and
        /// linked to its data, and its status, constant and dynamic values set from the configured
        /// coded default. Signal manipulation variables also get their pointer into the data
        /// structure here.
        /// </summary>
        internal static void GenerateManipulationLayerResetAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode,
            AddCodeLine addCodeLine,
            int indentation,
            BDASAccessors accessorObj)
        {
            #region reset all MessageVariable
            string code;
            MessageVariable messageCacheVariable;
            IObjectBase HILSignal;
            bool isACMessageVariable;
            IFormatProvider cultureEnUS;
            ManipulationControlVariable controlVariable;
            ManipulationDataVariable dataVariable;
            // IterSort with CodeElementsComparer gives a fixed order, so the generated reset lines
            // come out in the same order on every run.
            foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
            {
                // A variable can match this test and the signal manipulation test below
                // independently, since they are separate if statements.
                if (variable is MessageVariable)
                {
                    messageCacheVariable = (MessageVariable)variable;
                    HILSignal = messageCacheVariable.RelatedHILSignal;

                    // Do manipulation control reset for send and both direction message variable only.
                    if ((EDirection.SEND == messageCacheVariable.Direction)
                    || (EDirection.BOTH == messageCacheVariable.Direction))
                    {
                        // Messages without a control variable get no reset lines at all.
                        if (messageCacheVariable.RelatedManipulationControlVariable != null)
                        {
                            isACMessageVariable = false;
                            cultureEnUS = CultureInfo.GetCultureInfo("en-US");
                            // default not AC mode
                            controlVariable = messageCacheVariable.RelatedManipulationControlVariable;
                            dataVariable = messageCacheVariable.RelatedManipulationDataVariable;
                            #region initial manipulation control structure
                            // AC controls are skipped here and reset by
                            // GenerateACManipulationLayerResetAPIBody instead.
                            if (controlVariable.DataType is dsftcomACMessageManipulationControl)
                            {
                                isACMessageVariable = true;
                            }
                            // Within this branch isACMessageVariable is false, so each ternary
                            // below writes 0 for the source switch, last valid switch and last
                            // non-timer switch.
                            if (isACMessageVariable == false)
                            {
                                // manipulation control structure
                                #region manipulation control structure initialize 
                                // initial default value for the control structure
                                code = (false == isACMessageVariable)
                                    ? SourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : SourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                code = CountdownIdentifierSet(controlVariable, ".", 0.ToString());
                                addCodeLine(code, indentation);
                                code = (false == isACMessageVariable)
                                    ? LastValidSourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : LastValidSourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                code = (false == isACMessageVariable)
                                    ? LastNonTimerSourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : LastNonTimerSourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                // Links the control structure to its data by address, which the
                                // generated API bodies later read back through the
                                // ManipulationData member.
                                code = ManipulationDataIdentifierSet(controlVariable, ".", "&" + dataVariable.Identifier);
                                addCodeLine(code, indentation);
                                #endregion initial manipulation control structure end
                                #region manipulation control data initializing
                                // manipulation control data
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).ConstantStatus != null)
                                {
                                    // Status members are initialized only when the data type
                                    // declares them; a value-only data type emits no status line.
                                    code = ConstantStatusIdentifierSet(dataVariable, ".", "DSFTCOM_OK");
                                    addCodeLine(code, indentation);
                                }
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).DynamicStatus != null)
                                {
                                    code = DynamicStatusIdentifierSet(dataVariable, ".", "DSFTCOM_OK");
                                    addCodeLine(code, indentation);
                                }
                                // Default values are written only when the data type has a
                                // ConstantValue member.
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).ConstantValue != null)
                                {
                                    // Values that are not 64-bit are emitted as text literals;
                                    // 64-bit values go through Generate64bitValueAssignment below.
                                    if (!SignalDataTypeChecker.Is64bitMessage(messageCacheVariable))
                                    {
                                        // default value defined in ECU description, for signal cache only
                                        String defaultValue = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(HILSignal), cultureEnUS);
                                        // constant value initialization
                                        DataType innerDataType = ((dsftcomMessageManipulationData)(dataVariable.DataType)).MessageDataType;
                                        // First requires each HIL signal to have an ECU signal
                                        // child and that child a coding child; an empty relation
                                        // throws InvalidOperationException. The coded default
                                        // itself is converted with en-US formatting, so a decimal
                                        // point stays a point in the C literal.
                                        IObjectBase busSignal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();
                                        IObjectBase KMatrixSignal = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(busSignal).First();
                                        ECodedToPhysConversionType ct = ECodedToPhysConversionType.NONE;
                                        // A missing conversion type stays NONE, which disables the
                                        // conversion step below.
                                        if (accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignal) != null)
                                            ct = (ECodedToPhysConversionType)accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignal);
                                        // Conversion lines are emitted only when there is an inner
                                        // message data type and the coding converts coded to
                                        // physical values.
                                        bool ConversionType = ((innerDataType != null) && (ct == ECodedToPhysConversionType.CODED_TO_PHY));

                                        // The coded default is first written to both constant and
                                        // dynamic members, and the conversion below then works on
                                        // those members.
                                        code = ConstantValueIdentifierSet(dataVariable, ".", defaultValue);
                                        addCodeLine(code, indentation);
                                        // dynamic value initialization
                                        code = DynamicValueIdentifierSet(dataVariable, ".", defaultValue);
                                        addCodeLine(code, indentation);
                                        //When the signal is phys/coded conversion modes, the DS3XXXColdInit will implement a default conversion as well to make sure its value is consistent for constant/dynamic and phys/coded mode. If the some signal has a rule, the value type has something to do with user's setting in GUI.
                                        if (ConversionType == true)
                                        {
                                            // Source and destination are the same member, so the
                                            // emitted conversion rewrites the coded default in
                                            // place into its physical value for the constant and
                                            // dynamic members alike.
                                            string destinationPointerToSource;
                                            destinationPointerToSource = GetConstantValueIdentifier(dataVariable, ".");
                                            code = RealSignalDataTypeRelatedBuilder.GetCodedToPhysicalConversionCode(
                                                messageCacheVariable,
                                                destinationPointerToSource,
                                                destinationPointerToSource,
                                                accessorObj);
                                            addCodeLine(code, indentation);

                                            destinationPointerToSource = GetDynamicValueIdentifier(dataVariable, ".");
                                            code = RealSignalDataTypeRelatedBuilder.GetCodedToPhysicalConversionCode(
                                                messageCacheVariable,
                                                destinationPointerToSource,
                                                destinationPointerToSource,
                                                accessorObj);
                                            addCodeLine(code, indentation);
                                        }
                                    }
                                    else
                                    {
                                        // Both member names go into one array so the 64-bit helper
                                        // can assign the same decimal default to the constant and
                                        // dynamic members.
                                        object[] pointerToSource = new object[2];
                                        pointerToSource[0] = GetConstantValueIdentifier(dataVariable, ".");
                                        pointerToSource[1] = GetDynamicValueIdentifier(dataVariable, ".");

                                        decimal defaultvalue = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(HILSignal), cultureEnUS);
                                        RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine, pointerToSource, defaultvalue, indentation);
                                    }
                                }
                                #endregion manipulation control data
                            }
                            #endregion
                        }
                    }
                }
                // Emits a line of the form "S = &D.F;", pointing the signal variable at its field
                // inside the related message data structure.
                if (variable is SignalManipulationVariable)
                {
                    SignalManipulationVariable signalCacheVariable = variable as SignalManipulationVariable;
                    code = signalCacheVariable.Identifier + " = &" + signalCacheVariable.RelatedManipulationDataVariable.Identifier + "." + signalCacheVariable.RelatedManipulationDataField.Identifier + ";";
                    addCodeLine(code, indentation);
                }
            }
            #endregion reset all MessageVariable
        }

        /// <summary>
        /// Emits reset statements for alive counter messages, the counterpart of
        /// GenerateManipulationLayerResetAPIBody for AC control types. Besides the common control
        /// and value fields it initializes the behavior members and the alive counter data from the
        /// related HIL port.
        /// </summary>
        internal static void GenerateACManipulationLayerResetAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, 
            AddCodeLine addCodeLine, 
            int indentation,
            BDASAccessors accessorObj)
        {
            string code;
            MessageVariable messageCacheVariable;
            IObjectBase HILSignal;
            bool isACMessageVariable;
            IFormatProvider cultureEnUS;
            ManipulationControlVariable controlVariable;
            ManipulationDataVariable dataVariable;
            foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
            {
                if (variable is MessageVariable)
                {
                    messageCacheVariable = (MessageVariable)variable;
                    HILSignal = messageCacheVariable.RelatedHILSignal;

                    // Do manipulation control reset for send and both direction message variable only.
                    if ((EDirection.SEND == messageCacheVariable.Direction)
                    || (EDirection.BOTH == messageCacheVariable.Direction))
                    {
                        if (messageCacheVariable.RelatedManipulationControlVariable != null)
                        {
                            isACMessageVariable = false;
                            cultureEnUS = CultureInfo.GetCultureInfo("en-US");
                            // default not AC mode
                            controlVariable = messageCacheVariable.RelatedManipulationControlVariable;
                            dataVariable = messageCacheVariable.RelatedManipulationDataVariable;
                            #region initial manipulation control structure
                            if (controlVariable.DataType is dsftcomACMessageManipulationControl)
                            {
                                isACMessageVariable = true;
                            }
                            // Here isACMessageVariable is true, so each ternary below writes 2 for
                            // the source switch, last valid switch and last non-timer switch.
                            if (isACMessageVariable == true)
                            {
                                #region manipulation control structure ac initialize  
                                // initial default value for the control structure
                                code = (false == isACMessageVariable)
                                    ? SourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : SourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                code = CountdownIdentifierSet(controlVariable, ".", 0.ToString());
                                addCodeLine(code, indentation);
                                // Behavior 1 combined with switch 2 satisfies the guard in the
                                // generated AC getter, so the counter runs from the first call.
                                code = ACBehaviorIdentifierSet(controlVariable, ".", 1.ToString());
                                addCodeLine(code, indentation);
                                code = (false == isACMessageVariable)
                                    ? LastValidSourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : LastValidSourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                code = (false == isACMessageVariable)
                                    ? LastNonTimerSourceSwitchIdentifierSet(controlVariable, ".", 0.ToString())
                                    : LastNonTimerSourceSwitchIdentifierSet(controlVariable, ".", 2.ToString());
                                addCodeLine(code, indentation);
                                code = LastValidACBehaviorIdentifierSet(controlVariable, ".", 1.ToString());
                                addCodeLine(code, indentation);
                                code = LastNonTimerACBehaviorIdentifierSet(controlVariable, ".", 1.ToString());
                                addCodeLine(code, indentation);
                                code = ManipulationDataIdentifierSet(controlVariable, ".", "&" + dataVariable.Identifier);
                                addCodeLine(code, indentation);
                                #endregion initial manipulation control structure end
                                #region manipulation control data initializing
                                // manipulation control data
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).ConstantStatus != null)
                                {
                                    code = ConstantStatusIdentifierSet(dataVariable, ".", "DSFTCOM_OK");
                                    addCodeLine(code, indentation);
                                }
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).DynamicStatus != null)
                                {
                                    code = DynamicStatusIdentifierSet(dataVariable, ".", "DSFTCOM_OK");
                                    addCodeLine(code, indentation);
                                }
                                // Unlike the non-AC reset, both constant and dynamic value members
                                // must exist before defaults are written, and no coded-to-physical
                                // conversion is emitted.
                                if (((dsftcomMessageManipulationData)(dataVariable.DataType)).ConstantValue != null
                                    && ((dsftcomMessageManipulationData)(dataVariable.DataType)).DynamicValue != null
                                    )
                                {
                                    if (!SignalDataTypeChecker.Is64bitMessage(messageCacheVariable))
                                    {
                                        // default value defined in ECU description, for signal cache only
                                        String defaultValue = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(HILSignal), cultureEnUS);
                                        // constant value initialization
                                        code = ConstantValueIdentifierSet(dataVariable, ".", defaultValue);
                                        addCodeLine(code, indentation);
                                        // dynamic value initialization
                                        code = DynamicValueIdentifierSet(dataVariable, ".", defaultValue);
                                        addCodeLine(code, indentation);
                                    }
                                    else
                                    {
                                        object[] pointerToSource = new object[2];
                                        pointerToSource[0] = GetConstantValueIdentifier(dataVariable, ".");
                                        pointerToSource[1] = GetDynamicValueIdentifier(dataVariable, ".");

                                        decimal defaultvalue = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(HILSignal), cultureEnUS);
                                        RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine, pointerToSource, defaultvalue, indentation);
                                    }
                                }
                                #endregion manipulation control data
                                // manipulation AC data 
                                #region manipulation AC data initializing
                                // initialize alive counter and status rolling counter data structure
                                // for future tempo setting
                                string aliveCounterStartValue = accessorObj.BusCfgOutPortIfc.Data.AliveCounterStart.GetValue(controlVariable.RelatedHILPort).ToString();
                                // Start, stop and increment come from the output port related to
                                // the control variable and are emitted as their ToString text.
                                string aliveCounterStopValue = accessorObj.BusCfgOutPortIfc.Data.AliveCounterStop.GetValue(controlVariable.RelatedHILPort).ToString();
                                string aliveCounterIncrement = accessorObj.BusCfgOutPortIfc.Data.AliveCounterIncrement.GetValue(controlVariable.RelatedHILPort).ToString();
                                // Value
                                code = ACValueIdentifierSet(dataVariable, ".", aliveCounterStartValue);
                                // The value, temp and start members all begin at the start value,
                                // so the first generated call hands out the start value.
                                addCodeLine(code, indentation);
                                // TempValue
                                code = ACTempValueIdentifierSet(dataVariable, ".", aliveCounterStartValue);
                                addCodeLine(code, indentation);
                                // StartValue
                                code = ACStartValueIdentifierSet(dataVariable, ".", aliveCounterStartValue);
                                addCodeLine(code, indentation);
                                // StopValue
                                code = ACStopValueIdentifierSet(dataVariable, ".", aliveCounterStopValue);
                                addCodeLine(code, indentation);
                                //Rolling Increment
                                code = ACIncrementIdentifierSet(dataVariable, ".", aliveCounterIncrement);
                                addCodeLine(code, indentation);
                                //AC Offset
                                code = ACOffsetIdentifierSet(dataVariable, ".", 0.ToString());
                                // An offset of 0 makes the recomputed AC value equal to the temp
                                // value for any temp within Start..Stop: ((Temp - Start) + 0) %
                                // (Stop - Start + 1) + Start = Temp.
                                addCodeLine(code, indentation);

                                #endregion manipulation AC data
                            }
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits the control routine for constant-only manipulation, which accepts switch values 0
        /// and 1, restores the last valid value otherwise, and then records the current switch.
        /// There is no countdown handling.
        /// </summary>
        internal static void GenerateInternalManipulationControlAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];

            // The two-line condition reads switch != 0 && switch != 1.
            code = @"if ( 0 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" &&";
            addCodeLine(code, indentation++);

            code = @"1 != " + GetSourceSwitchIdentifier(controlVariable, @"->") + @" )";
            addCodeLine(code, indentation--);
            addCodeLine(@"{", indentation++);

            code = SourceSwitchIdentifierSet(controlVariable, @"->",
                GetLastValidSourceSwitchIdentifier(controlVariable, @"->"));

            addCodeLine(code, indentation);
            addCodeLine(@"}", --indentation);

            // Saved after the correction, so the next out-of-range value reverts to the value
            // checked in this call.
            code = LastValidSourceSwitchIdentifierSet(controlVariable, @"->",
                GetSourceSwitchIdentifier(controlVariable, @"->"));
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// Emits the frame commit getter: it fetches control and data pointers and, for switch 1
        /// only, copies the constant commit flag to pValue. Other switch values emit no case and
        /// leave the output untouched.
        /// </summary>
        internal static void GenerateFrameCommitManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];
            
            // pValue is optional; without it case 1 contains only its break.
            function.ParametersCollection.TryGetValue("pValue", out Variable valueVariable);

            // Calculate pointer to frame commit manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to frame commit manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            addCodeLine(code, indentation);

            // Make the switch to selectively implement the requried manipulation.
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            // Only case 1 is generated for frame commit.
            addCodeLine(@"case 1:", indentation++);
            if (valueVariable != null)
            {
                code = @"*" + valueVariable.Identifier + @" = "
                    + GetConstantFrameCommitIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
        }

        /// <summary>
        /// Emits the frame enable getter, with the same structure as the commit getter but reading
        /// the constant enable member.
        /// </summary>
        internal static void GenerateFrameEnableManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];
            
            function.ParametersCollection.TryGetValue("pValue", out Variable valueVariable);

            // Calculate pointer to frame enable manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to frame enable manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            addCodeLine(code, indentation);

            // Make the switch to selectively implement the requried manipulation.
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            addCodeLine(@"case 1:", indentation++);
            if (valueVariable != null)
            {
                code = @"*" + valueVariable.Identifier + @" = "
                    + GetConstantFrameEnableIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
        }

        /// <summary>
        /// Emits the frame CRC getter, which copies the enable flag and the CRC type for switch 1.
        /// </summary>
        internal static void GenerateFrameCRCManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];

            // The type output is written together with the enable output, inside the same check on
            // pEnable.
            function.ParametersCollection.TryGetValue("pType", out Variable typeVariable);
            function.ParametersCollection.TryGetValue("pEnable", out Variable enableVariable);

            // Calculate pointer to frame CRC manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to frame CRC manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            addCodeLine(code, indentation);

            // Make the switch to selectively implement the requried manipulation.
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            addCodeLine(@"case 1:", indentation++);
            if (enableVariable != null)
            {
                code = @"*" + enableVariable.Identifier + @" = "
                    + GetConstantFrameCRCEnableIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);

                code = @"*" + typeVariable.Identifier + @" = "
                    + GetConstantFrameCRCTypeIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
        }
        
        /// <summary>
        /// Emits the PDU update bit getter, which copies the enable flag and value for switch 1.
        /// </summary>
        internal static void GeneratePDUUpdateBitManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];
            
            function.ParametersCollection.TryGetValue("pValue", out Variable valueVariable);
            function.ParametersCollection.TryGetValue("pEnable", out Variable enableVariable);

            // Calculate pointer to PDU update bit manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to PDU update bit manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            addCodeLine(code, indentation);

            // Make the switch to selectively implement the requried manipulation.
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            addCodeLine(@"case 1:", indentation++);
            if (enableVariable != null)
            {
                // The enable output receives the logical negation of the stored flag. After a
                // reset stores 0, the generated code yields !0, which is 1.
                code = @"*" + enableVariable.Identifier + @" = !"
                    + GetConstantPDUUpdateBitEnableIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);

                code = @"*" + valueVariable.Identifier + @" = "
                    + GetConstantPDUUpdateBitValueIdentifier(dataVariable, @"->")
                    + @";";
                addCodeLine(code, indentation);
            }
            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
        }

        /// <summary>
        /// Emits the TM selector getter, which copies the constant selector to pValue for switch 1.
        /// </summary>
        internal static void GenerateTMSelectorManipulationAPIBody(
            AddCodeLine addCodeLine,
            DataManipulationAPI function,
            int indentation)
        {
            string code;

            // Get the current manipulation control and data variables.
            ManipulationControlVariable controlVariable =
                (ManipulationControlVariable)function.ParametersCollection["pManipulationControl"];
            ManipulationDataVariable dataVariable =
                (ManipulationDataVariable)function.LocalVariablesCollection["pManipulationData"];
            
            function.ParametersCollection.TryGetValue("pValue", out Variable valueVariable);

            // Calculate pointer to frame commit manipulation control structure.
            // Insert the getting the manipulation control pointer.
            function.RelatedManipulationControlAPIFunction.GenerateCall(addCodeLine, indentation, controlVariable.Identifier);

            // Insert the pointer to frame commit manipulation data.
            code = dataVariable.Identifier + @" = (" + dataVariable.DataType.Identifier + @"*)"
                + GetManipulationDataIdentifier(controlVariable, "->") + @";";
            addCodeLine(code, indentation);

            // Make the switch to selectively implement the requried manipulation.
            code = @"switch ( " + GetSourceSwitchIdentifier(controlVariable, "->") + " )";
            addCodeLine(code, indentation);
            addCodeLine(@"{", indentation++);

            addCodeLine(@"case 1:", indentation++);

            code = @"*" + valueVariable.Identifier + @" = "
                + GetConstantTMSelectorIdentifier(dataVariable, @"->")
                + @";";
            addCodeLine(code, indentation);

            addCodeLine(@"break;", indentation--);

            addCodeLine(@"}", --indentation);
        }


        /// <summary>
        /// Emits reset statements for every frame variable in sorted order. Each manipulation kind
        /// present on the frame (TM selector, commit, enable, TX CRC, RX CRC, PDU update bit) gets
        /// its control structure zeroed and linked by SetConstantControlVariable, and then its data
        /// defaults set by a kind-specific helper.
        /// </summary>
        internal static void GenerateInternalFrameManipulationResetAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation, BDASAccessors accessorObj)
        {
            #region reset all FrameVariable
            // Uses the same sorted iteration as the message resets, so frame reset output is
            // ordered the same way on each run.
            foreach (Variable variable in new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer()))
            {
                if (variable is FrameVariable)
                {
                    FrameVariable frameCacheVariable = (FrameVariable)variable;

                    // Do manipulation control reset for frame variable in all directions.
                    #region Multiplexing TXPDU TM selection reset

                    if (null != frameCacheVariable.RelatedTXPDUTMSelectorManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedTXPDUTMSelectorManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedTXPDUTMSelectorManipulationDataVariable;

                        // The control structure is always linked first, so the data initializers
                        // below write into a structure already referenced by the control.
                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable, 
                            indentation);
                        // Insert and initialize the manipulation data variables.
                        SetTMSelectorDataVariables(
                            virtualCode.KMatrixData,
                            addCodeLine,
                            frameCacheVariable,
                            dataVariable,
                            indentation,
                            accessorObj);
                    }
                    #endregion
                    #region TxFrameCommit reset
                    // Commit data gets the commit flag 0 and then a default multiplexer switch
                    // code chosen from the event switch codes.
                    if (null != frameCacheVariable.RelatedTXFrameCommitManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedTXFrameCommitManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedTXFrameCommitManipulationDataVariable;

                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        SetCommitDataVariables(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        // Called with commit data, SetConstantFrameMuxSwitchCode follows its
                        // commit branch.
                        SetConstantFrameMuxSwitchCode(
                            virtualCode.KMatrixData,
                            addCodeLine,
                            dataVariable,
                            frameCacheVariable,
                            indentation,
                            accessorObj);
                    }
                    #endregion
                    #region TxFrameEnable reset
                    // Enable data gets an enable flag derived from multiplexing and startup
                    // settings, and then a default cyclic switch code.
                    if (null != frameCacheVariable.RelatedTXFrameEnableManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedTXFrameEnableManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedTXFrameEnableManipulationDataVariable;

                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        // The enable flag depends on the frame's PDU multiplexers and its software
                        // disable settings.
                        SetEnableDataVariables(
                            virtualCode.KMatrixData,
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            frameCacheVariable,
                            indentation,
                            accessorObj);

                        SetConstantFrameMuxSwitchCode(
                            virtualCode.KMatrixData,
                            addCodeLine,
                            dataVariable,
                            frameCacheVariable,
                            indentation,
                            accessorObj);
                    }
                    #endregion
                    #region TxFrameCRC reset
                    // TX and RX CRC use separate control structures and read separate
                    // configuration properties.
                    if (null != frameCacheVariable.RelatedTXFrameCRCManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedTXFrameCRCManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedTXFrameCRCManipulationDataVariable;

                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        SetConstantTXCRCVariables(
                            addCodeLine,
                            dataVariable,
                            frameCacheVariable,
                            indentation,
                            accessorObj);
                    }
                    #endregion
                    #region RxFrameCRC reset
                    if (null != frameCacheVariable.RelatedRXFrameCRCManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedRXFrameCRCManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedRXFrameCRCManipulationDataVariable;

                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        SetConstantRXCRCVariables(
                            addCodeLine,
                            dataVariable,
                            frameCacheVariable,
                            indentation,
                            accessorObj);
                    }
                    #endregion
                    #region TxFramePDUUpdateBit reset
                    // PDU update bit data is reset to constant 0 for both enable and value.
                    if (null != frameCacheVariable.RelatedTXPDUUpdateBitManipulationControlVariable)
                    {
                        ManipulationControlVariable controlVariable =
                            frameCacheVariable.RelatedTXPDUUpdateBitManipulationControlVariable;
                        ManipulationDataVariable dataVariable =
                            frameCacheVariable.RelatedTXPDUUpdateBitManipulationDataVariable;

                        SetConstantControlVariable(
                            addCodeLine,
                            controlVariable,
                            dataVariable,
                            indentation);

                        SetConstantPDUUpdateBitVariables(
                            addCodeLine,
                            dataVariable,
                            frameCacheVariable,
                            indentation);
                    }
                    #endregion
                }
            }
            #endregion
        }
        #endregion API Generation

        #region Consider Multiplexed Messages
        
        /// <summary>
        /// Emits a check that keeps the frame commit switch code within the allowed event
        /// multiplexer switch codes, falling back to the last valid one. With transmission modes
        /// present the set comes from GetEventMuxSwitches, with IsTM99 also adding the cyclic
        /// switch codes; otherwise it comes from GetEventMuxSwitches_WoT.
        /// </summary>
        internal static void GenerateEventMuxSwitchCodeCheck(
            IKMatrixData kMatrixData,
            IObjectBase HILFrame,
            FrameVariable frameCacheVariable,
            AddCodeLine addCodeLine, ManipulationDataVariable ManipulationDataVariable,
            ref int indentation, bool IsTM99,
            BDASAccessors accessorObj)
        {
            string code;
            ArrayList switchCodeValues;
            // The two branches read the switch codes from different configuration views depending
            // on whether transmission modes are defined.
            if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
            {
                switchCodeValues = FrameRelatedChecker.GetEventMuxSwitches(
                    kMatrixData, HILFrame, frameCacheVariable, true, EFrameDirection.TX, accessorObj);
                // For IsTM99 the cyclic switch codes are appended, so the accepted set is the
                // union of event and cyclic codes; duplicates are appended as extra conditions.
                if (IsTM99)
                {
                    ArrayList cyclicMuxSwitches = FrameRelatedChecker.GetCyclicMuxSwitches(
                        kMatrixData, HILFrame, frameCacheVariable, EFrameDirection.TX, accessorObj);
                    if (cyclicMuxSwitches != null && cyclicMuxSwitches.Count > 0)
                        switchCodeValues.AddRange(cyclicMuxSwitches);
                }
                   
            }
            else
            {
                switchCodeValues = FrameRelatedChecker.GetEventMuxSwitches_WoT(
                    kMatrixData, HILFrame, frameCacheVariable, true, EFrameDirection.TX, accessorObj);
            }
            // With no switch codes or no data variable nothing is emitted.
            if (switchCodeValues.Count > 0 && ManipulationDataVariable != null)
            {
                code = @"if ( ";
                addCodeLine(code, indentation++);
                // For the switch codes 3 and 5 the emitted lines read "if ( ", "D.SwitchCode != 3
                // &&" and "D.SwitchCode != 5 )", followed by the fallback block.
                for (int i = 0; i < switchCodeValues.Count; i++)
                {
                    code = GetConstantFrameCommitMuxSwitchIdentifier(ManipulationDataVariable, ".") + @" != " + switchCodeValues[i];
                    if (i < (switchCodeValues.Count - 1))
                    {
                        code += @" &&";
                    }
                    else
                    {
                        code += @" )";
                    }
                    addCodeLine(code, indentation);
                }
                // The condition lines were indented one level past the "if ( " line; this undoes
                // that before the opening brace.
                indentation--;
                addCodeLine(@"{", indentation++);
                // An out-of-set switch code is replaced by the last switch code that passed this
                // check.
                code = ConstantFrameCommitMuxSwitchIdentifierSet(ManipulationDataVariable, ".",
                GetLastValidConstantFrameCommitMuxSwitchIdentifier(ManipulationDataVariable, "."));

                addCodeLine(code, indentation);
                addCodeLine(@"}", --indentation);
                // Placed after the correction, so the stored last valid code is always one from
                // the allowed set.
                code = LastValidConstantFrameCommitMuxSwitchIdentifierSet(ManipulationDataVariable, ".",
                    GetConstantFrameCommitMuxSwitchIdentifier(ManipulationDataVariable, "."));
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// Cyclic counterpart of the event check: it validates the frame enable switch code against
        /// the cyclic multiplexer switch codes, with the same fallback and save steps.
        /// </summary>
        internal static void GenerateCyclicMuxSwitchCodeCheck(IKMatrixData kMatrixData, IObjectBase HILFrame, FrameVariable frameCacheVariable, AddCodeLine addCodeLine, ManipulationDataVariable ManipulationDataVariable, ref int indentation, BDASAccessors accessorObj)
        {
            string code;
            ArrayList switchCodeValues = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, HILFrame, frameCacheVariable, EFrameDirection.TX, accessorObj);
            if (switchCodeValues.Count > 0 && ManipulationDataVariable != null)
            {
                code = @"if ( ";
                addCodeLine(code, indentation++);
                for (int i = 0; i < switchCodeValues.Count; i++)
                {
                    // Null entries are skipped, so they produce no condition line.
                    if (switchCodeValues[i] != null)
                    {
                        code = GetConstantFrameEnableMuxSwitchIdentifier(ManipulationDataVariable, ".") + @" != " + switchCodeValues[i];
                        // A line ends with "&&" only when some later entry is non-null, so the
                        // last non-null entry closes the parenthesis even if null entries follow
                        // it.
                        if (switchCodeValues.Cast<object>().Skip(i + 1).Any(v => v != null))
                        {
                            code += @" &&";
                        }
                        else
                        {
                            code += @" )";
                        }
                        addCodeLine(code, indentation);
                    }
                }
                indentation--;
                addCodeLine(@"{", indentation++);
                code = ConstantFrameEnableMuxSwitchIdentifierSet(ManipulationDataVariable, ".",
                GetLastValidConstantFrameEnableMuxSwitchIdentifier(ManipulationDataVariable, "."));

                addCodeLine(code, indentation);
                addCodeLine(@"}", --indentation);
                code = LastValidConstantFrameEnableMuxSwitchIdentifierSet(ManipulationDataVariable, ".",
                    GetConstantFrameEnableMuxSwitchIdentifier(ManipulationDataVariable, "."));
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// Sets the frame enable constant: 0 when the PDU has multiplexers and its triggering is
        /// not purely static. Otherwise it is 1, unless the frame is software disableable and
        /// configured to start disabled, which gives 0.
        /// </summary>
        private static void SetEnableDataVariables(
            IKMatrixData kMatrixData,
            AddCodeLine addCodeLine,
            ManipulationControlVariable controlVariable,
            ManipulationDataVariable dataVariable,
            FrameVariable frameCache,
            int indentation,
            BDASAccessors accessorObj)
        {
            string code;

            IObjectBase busFrame = frameCache.RelatedFrame;
            // Resolves the PDU from the frame through the ECU frame reference; First throws when
            // that relation has no child.
            IObjectBase HILPDU = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busFrame).First();
            EFrameTriggeringType type = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, HILPDU, frameCache, EFrameDirection.TX, accessorObj);

            #region Check if multiplexing is used   
            // A multiplexed PDU with event-driven triggering starts with enable 0.
            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(HILPDU).Count() > 0 && type != EFrameTriggeringType.ONLY_STATIC)
            {
                code = ConstantFrameEnableIdentifierSet(dataVariable, ".", 0.ToString());
                addCodeLine(code, indentation);
            }
            else
            {
                // Check if TX send is disabled on startup
                string appVal = "1";
                // Both configuration values are unboxed directly to bool, so they must be set for
                // each non-multiplexed frame reaching this branch.
                bool isSWDownbleable = (bool)accessorObj.BusCfgFrameIfc.Data.IsSWDisableable.GetValue(busFrame);
                if (isSWDownbleable)
                {
                    bool isTxEnaled = (bool)accessorObj.BusCfgFrameIfc.Data.InitSLModelStartSWEnable.GetValue(busFrame);
                    if (isTxEnaled)
                        appVal = "1";
                    else appVal = "0";
                }
                code = ConstantFrameEnableIdentifierSet(dataVariable, ".",appVal);
                addCodeLine(code, indentation);
            }
            #endregion
        }

        /// <summary>
        /// Commit data starts with its commit flag at 0.
        /// </summary>
        private static void SetCommitDataVariables(AddCodeLine addCodeLine, ManipulationControlVariable controlVariable, ManipulationDataVariable dataVariable, int indentation)
        {
            string code;
            code = ConstantFrameCommitIdentifierSet(dataVariable, ".", 0.ToString());
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// The TM selector defaults to the frame's default transmission mode as returned by
        /// FrameRelatedChecker.
        /// </summary>
        private static void SetTMSelectorDataVariables(IKMatrixData kMatrixData, AddCodeLine addCodeLine, FrameVariable frameCache, ManipulationDataVariable dataVariable, int indentation, BDASAccessors accessorObj)
        {
            string code;

            IObjectBase busFrame = frameCache.RelatedFrame;

            // default value of multiplexing selector is the defaulttransmissionmode
            uint defaultSelectorValue = FrameRelatedChecker.DefaultTransmissionMode(kMatrixData, busFrame, accessorObj);
            code = ConstantTMSelectorIdentifierSet(dataVariable, ".", defaultSelectorValue.ToString());
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// Shared control reset for all frame manipulations: the source switch and last valid
        /// switch are set to 0, and the data pointer is set to the data variable's address.
        /// </summary>
        private static void SetConstantControlVariable(AddCodeLine addCodeLine, ManipulationControlVariable controlVariable, ManipulationDataVariable dataVariable, int indentation)
        {
            string code = SourceSwitchIdentifierSet(controlVariable, ".", 0.ToString());
            addCodeLine(code, indentation);
            code = LastValidSourceSwitchIdentifierSet(controlVariable, ".", 0.ToString());
            addCodeLine(code, indentation);
            code = ManipulationDataIdentifierSet(controlVariable, ".", "&" + dataVariable.Identifier);
            addCodeLine(code, indentation);
        }

        /// <summary>
        /// Writes the initial multiplexer switch code and its last valid copy for frame enable or
        /// frame commit data. The data type decides which branch runs, and only switch codes known
        /// for the frame are used.
        /// </summary>
        private static void SetConstantFrameMuxSwitchCode(IKMatrixData kMatrixData, AddCodeLine addCodeLine, ManipulationDataVariable dataVariable, FrameVariable frameCache, int indentation, BDASAccessors accessorObj)
        {
            IObjectBase frame = frameCache.RelatedFrame;
            ArrayList switchCodeValues;
            string code;
            // Enable data uses the first entry of the default switch codes whenever the frame has
            // cyclic switch codes.
            if (dataVariable.DataType is dsftcomFrameEnableManipulationData)
            {
                switchCodeValues = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, frame, frameCache, EFrameDirection.TX, accessorObj);
                if (switchCodeValues.Count > 0)
                {
                    int[] defaultSwitchCodes = FrameRelatedChecker.GetDefaultSwitchCodes(frameCache, accessorObj);
                    code = ConstantFrameEnableMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCodes[0].ToString());
                    addCodeLine(code, indentation);
                    code = LastValidConstantFrameEnableMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCodes[0].ToString());
                    addCodeLine(code, indentation);
                }

            }
            // For commit data the candidates are the event switch codes, gathered in the same way
            // as in GenerateEventMuxSwitchCodeCheck.
            if (dataVariable.DataType is dsftcomFrameCommitManipulationData)
            {
                if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
                {
                    switchCodeValues = FrameRelatedChecker.GetEventMuxSwitches(
                    kMatrixData, frame, frameCache, true, EFrameDirection.TX, accessorObj);
                }
                else
                {
                    switchCodeValues = FrameRelatedChecker.GetEventMuxSwitches_WoT(
                    kMatrixData, frame, frameCache, true, EFrameDirection.TX, accessorObj);
                }
                if (switchCodeValues.Count > 0)
                {
                    // Precedence: defaultSwitchCodes[1] if it is not negative, else
                    // defaultSwitchCodes[0] if it is among the candidates, else the smallest
                    // candidate. For candidates {7, 4}, defaults [9, -1] choose 4.
                    int defaultSwitchCode = -1;
                    int[] defaultSwitchCodes = FrameRelatedChecker.GetDefaultSwitchCodes(frameCache, accessorObj);
                    if (defaultSwitchCodes[1] > -1)
                    {
                        defaultSwitchCode = defaultSwitchCodes[1];
                    }
                    else if (switchCodeValues.Contains(defaultSwitchCodes[0]))
                    {
                        defaultSwitchCode = defaultSwitchCodes[0];
                    }
                    else
                    {
                        // ArrayList.Sort sorts in place in ascending order; the cast then requires
                        // the entries to be boxed int values.
                        switchCodeValues.Sort();
                        defaultSwitchCode = (int)switchCodeValues[0];
                    }
                    code = ConstantFrameCommitMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCode.ToString());
                    addCodeLine(code, indentation);
                    code = LastValidConstantFrameCommitMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCode.ToString());
                    addCodeLine(code, indentation);
                }
                else if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj) && switchCodeValues.Count == 0)
                {
                  //in case we have TMs, but without any event, use the ones derived from the cyclic trigger settings
                switchCodeValues = FrameRelatedChecker.GetCyclicMuxSwitches(kMatrixData, frame, frameCache, EFrameDirection.TX, accessorObj);
                // When transmission modes exist but give no event switch codes, the cyclic switch
                // codes become the candidates instead.
                if (switchCodeValues.Count > 0)
                {
                    int defaultSwitchCode = -1;
                    int[] defaultSwitchCodes = FrameRelatedChecker.GetDefaultSwitchCodes(frameCache, accessorObj);
                    // In this fallback a non-negative defaultSwitchCodes[0] is taken directly;
                    // otherwise the smallest cyclic candidate is used after sorting.
                    if (defaultSwitchCodes[0] > -1)
                    {
                        defaultSwitchCode = defaultSwitchCodes[0];
                    }
                    else if (switchCodeValues.Contains(defaultSwitchCodes[0]))
                    {
                        defaultSwitchCode = defaultSwitchCodes[0];
                    }
                    else
                    {
                        switchCodeValues.Sort();
                        defaultSwitchCode = (int)switchCodeValues[0];
                    }
                    code = ConstantFrameCommitMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCode.ToString());
                    addCodeLine(code, indentation);
                    code = LastValidConstantFrameCommitMuxSwitchIdentifierSet(dataVariable, ".", defaultSwitchCode.ToString());
                    addCodeLine(code, indentation);
                }
                }
            }
        }

        /// <summary>
        /// Copies the frame's TX CRC settings into the constant CRC data; a setting that is not
        /// configured emits no assignment for its member.
        /// </summary>
        private static void SetConstantTXCRCVariables(AddCodeLine addCodeLine, ManipulationDataVariable dataVariable, FrameVariable frameCache, int indentation, BDASAccessors accessorObj)
        {
            string code;

            IObjectBase busFrame = frameCache.RelatedFrame;
            // The enable flag becomes 0 or 1 from the configured boolean.
            if (accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(busFrame) != null)
            {
                if (!(bool)accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(busFrame))
                {
                    code = ConstantFrameCRCEnableIdentifierSet(dataVariable, ".", 0.ToString());
                }
                else
                {
                    code = ConstantFrameCRCEnableIdentifierSet(dataVariable, ".", 1.ToString());
                }
                addCodeLine(code, indentation);
            }

            // The algorithm id is emitted from its Value property, so the CRC type member receives
            // the configured id.
            if (accessorObj.BusCfgFrameIfc.Data.TXCRCAlgorithmId.GetValue(busFrame) != null)
            {
                code = ConstantFrameCRCTypeIdentifierSet(dataVariable, ".",
                    accessorObj.BusCfgFrameIfc.Data.TXCRCAlgorithmId.GetValue(busFrame).Value.ToString());
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// Same as the TX variant but reading the RX CRC enable flag and algorithm id.
        /// </summary>
        private static void SetConstantRXCRCVariables(AddCodeLine addCodeLine, ManipulationDataVariable dataVariable, FrameVariable frameCache, int indentation, BDASAccessors accessorObj)
        {
            string code;

            IObjectBase busFrame = frameCache.RelatedFrame;
            if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(busFrame) != null)
            {
                if (!(bool)accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(busFrame))
                {
                    code = ConstantFrameCRCEnableIdentifierSet(dataVariable, ".", 0.ToString());
                }
                else
                {
                    code = ConstantFrameCRCEnableIdentifierSet(dataVariable, ".", 1.ToString());
                }
                addCodeLine(code, indentation);
            }

            if (accessorObj.BusCfgFrameIfc.Data.RXCRCAlgorithmId.GetValue(busFrame) != null)
            {
                code = ConstantFrameCRCTypeIdentifierSet(dataVariable, ".",
                    accessorObj.BusCfgFrameIfc.Data.RXCRCAlgorithmId.GetValue(busFrame).Value.ToString());
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// Both PDU update bit members start at 0; the frame cache parameter is not read.
        /// </summary>
        private static void SetConstantPDUUpdateBitVariables(AddCodeLine addCodeLine, ManipulationDataVariable dataVariable, FrameVariable frameCache, int indentation)
        {
            string code;

            code = ConstantPDUUpdateBitEnableIdentifierSet(dataVariable, ".", 0.ToString());
            addCodeLine(code, indentation);

            code = ConstantPDUUpdateBitValueIdentifierSet(dataVariable, ".", 0.ToString());
            addCodeLine(code, indentation);
        }
        #endregion Consider Multiplexed Messages
    }
}
