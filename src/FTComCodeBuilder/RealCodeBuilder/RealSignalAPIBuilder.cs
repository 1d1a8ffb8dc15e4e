/*
 * Emits the C bodies of message-related API functions into a virtual code model, one line at a
 * time through the AddCodeLine delegate at a caller-supplied indentation level.
 * GenerateSignalRelatedAPIBody is the entry point: it switches on the function's APIFunctionType
 * and hands the same virtualCode, delegate, function and indentation to one generator. Most
 * generators work on the function's RelatedMessageVariable, open with an integrity check from
 * RealChecksBuilder, then write field assignments and a return of a status or field. The physical
 * send and receive variants find the signal's coded-to-physical conversion type by following
 * BDASAccessors relations from the HIL signal to the bus configuration signal to its K-matrix
 * coding. The two message reset generators ignore the function's message and walk every message
 * variable in the container in CodeElementsComparer order. The class keeps no state; all shared
 * constants come from virtualCode.HALElements.
 */
using System;
using System.Globalization;
using System.Linq;

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

using DataAccessLib = TorneTec.Hbc.Data;
using BusDataAccess = torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// Builder for real signal API
    /// </summary>
    internal static class RealSignalAPIBuilder
    {
        /// <summary>
        /// Writes the body of a coded send function: integrity check, copy of the caller's coded
        /// value from pData into the message, status set to OK, and a return of OK. No conversion
        /// is applied, because the value is already in coded form.
        /// </summary>
        internal static void GenerateCodedMessageSendAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation)
        {
            string codeLine;


            // The send target is the function's own message variable; unlike the receive
            // generators, a BOTH-direction message is not swapped for its twin.
            MessageVariable msgVariable = function.RelatedMessageVariable;
            // HALElements is keyed by the C macro name, and the value is cast to Define so its
            // Identifier can be emitted.
            Define okConstant = (Define)virtualCode.HALElements["DSFTCOM_OK"];

            string msgValIdentifier;
            // If the message type has a TXSL value field, the coded value goes there; otherwise it
            // goes into the plain Value field. For example, a message "Msg" whose type has
            // TXSLValue "TxslVal" produces the target "Msg.TxslVal".
            if (((MessageType)msgVariable.DataType).TXSLValue != null)
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLValue.Identifier;
            }
            else
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;
            }

            #region integrity check code

            // The integrity check is emitted before any assignment, so every check line comes
            // first in the generated body.
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            #endregion integrity check code

            #region messgae and coded signal value assignment

            // An empty line separates the check block from the assignment block in the generated
            // source.
            addCodeLine("", indentation);

            // Messages that are not 64-bit are copied with a plain dereference of pData.
            if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
            {
                codeLine = msgValIdentifier
                    + " = *" + function.ParametersCollection["pData"]
                    + ";";
                addCodeLine(codeLine, indentation);
            }
            else
            {
                // 64-bit messages are copied as one 64-bit word by casting both sides through
                // UInt64 pointers instead of assigning the typed value directly.
                codeLine = "*(UInt64*)" + msgValIdentifier
                    + " = *(UInt64*)" + function.ParametersCollection["pData"].Identifier
                    + ";";
                addCodeLine(codeLine, indentation);
            }

            #endregion messgae and coded signal value assignment

            #region status, txsl, counter,updatebit

            // After the value is written, the message status becomes the OK constant, which is
            // what the receive side checks later.
            addCodeLine(msgVariable.Identifier + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier + " = " + okConstant.Identifier + ";",
                indentation);

            addCodeLine("", indentation);

            // When the message type tracks whether the physical TXSL value was updated, a coded
            // send clears that flag to 0, while the physical send sets it to 1.
            if (((MessageType)msgVariable.DataType).TXSLPhysValueUpdated != null)
            {
                codeLine = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLPhysValueUpdated.Identifier + " = 0;";
                addCodeLine(codeLine, indentation);
            }


            // The generated function always ends by returning OK; no failure path is emitted in
            // this body apart from whatever the integrity check adds.
            addCodeLine("return " + okConstant + ";", indentation);


            #endregion status, txsl, counter,updatebit

            
        }

        /// <summary>
        /// Writes the body of a physical send function. The caller's physical value goes into the
        /// TXSL physical field (or Value), and the generated code depends on the signal's
        /// coded-to-physical conversion type and, for table conversions, on the configured physical
        /// data type conversion layer.
        /// </summary>
        internal static void GeneratePhysicalMessageSendAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string codeLine;


            MessageVariable msgVariable = function.RelatedMessageVariable;
            Define okConstant = (Define)virtualCode.HALElements["DSFTCOM_OK"];
            

            string msgValIdentifier, msgValDataType;

            // The conversion layer is read from the first top node of the bus configuration
            // entities; LINQ First throws InvalidOperationException if there are no top nodes.
            EPhysicalDataTypeConversionLayer thePhysicalDTConversionLayer = DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First<TorneTec.Hbc.Data.IObjectBase>(),
                accessorObj);

            // The physical target is TXSLPhysValue when present, else Value. Its data type string
            // is kept so the generated assignment can cast pData to it.
            if (((MessageType)msgVariable.DataType).TXSLPhysValue != null)
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLPhysValue.Identifier;
                msgValDataType = ((MessageType)msgVariable.DataType).TXSLPhysValue.DataType.ToString();
            }
            else
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;
                msgValDataType = ((MessageType)msgVariable.DataType).Value.DataType.ToString();
            }

            // The coding lookup goes HIL signal, then the bus configuration signal linked through
            // ECUSignalRef, then the K-matrix coding child. Each First throws if a relation has no
            // child.
            DataAccessLib.IObjectBase relatedMessageVariableKMSignalObj = msgVariable.RelatedHILSignal;
            // Only the first related bus configuration signal is used, even when the relation
            // holds several.
            DataAccessLib.IObjectBase relatedMessageVariableBCSObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(relatedMessageVariableKMSignalObj).First();
            // The first K-matrix coding child of that bus configuration signal supplies the
            // conversion type.
            DataAccessLib.IObjectBase relatedMessageVariableKMCodingObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(relatedMessageVariableBCSObj).First();

            // The raw value is read first as an object so that a missing conversion type can be
            // detected before the enum cast.
            var conversionType = accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(relatedMessageVariableKMCodingObj);

            // A coding with no conversion type stops generation with
            // IncompletedCodeGenerationException before any line of this body is emitted.
            if (conversionType == null)
            {
                throw new IncompletedCodeGenerationException();
            }

            // The same property is read again and cast to ECodedToPhysConversionType now that it
            // is known to be non-null.
            ECodedToPhysConversionType messageConversionType = (ECodedToPhysConversionType)accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(relatedMessageVariableKMCodingObj);
            #region conversion code

            // Unlike the coded send, the integrity check here is emitted only after the coding
            // lookup has succeeded.
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            addCodeLine("", indentation);

            // Linear and ARXML conversions share one branch, Table has its own, and any other
            // conversion type throws IncompletedCodeGenerationException after the integrity check
            // lines are already written.
            switch (messageConversionType)
            {
                // For Linear and ARXML the physical value is stored as is, cast to the target
                // field's data type.
                case ECodedToPhysConversionType.Linear:
                case ECodedToPhysConversionType.ARXML:
                    {
                        // For a non-64-bit message, the generated line is a cast assignment, e.g.
                        // "Msg.TxslPhys = (float) (*pData);" when the field's data type prints as
                        // float.
                        if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
                        {
                            codeLine = msgValIdentifier
                                + " = (" + msgValDataType + ") "
                                + "(*" + function.ParametersCollection["pData"].Identifier + ");";
                        }
                        else
                        {
                            // For a 64-bit message, the address of the target field is
                            // reinterpreted as UInt64 so the 8 bytes are copied bit for bit
                            // without a numeric conversion.
                            codeLine = "*(UInt64*)&" + msgValIdentifier
                                + " = *(UInt64*)" + function.ParametersCollection["pData"].Identifier + ";";
                        }
                        addCodeLine(codeLine, indentation);
                    }
                    break;

                // Table conversions depend on where the configuration says physical data type
                // conversion happens.
                case ECodedToPhysConversionType.Table:
                    {

                        // When the layer is Core, the physical value is stored with a plain cast,
                        // exactly as in the Linear branch.
                        if (Enum.Equals(thePhysicalDTConversionLayer, EPhysicalDataTypeConversionLayer.Core))
                        {
                            codeLine = msgValIdentifier
                                + " = (" + msgValDataType + ") "
                                + "(*" + function.ParametersCollection["pData"].Identifier + ");";
                        }
                        else
                        {
                            // In every other layer the dereferenced pData and the message's Value
                            // field are passed on, so the physical-to-coded conversion writes its
                            // result into Value rather than into the TXSL field.
                            string pDataValData = "*" + function.ParametersCollection["pData"].Identifier;
                            string msgPDataIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;

                            // The helper returns one complete line of C that converts the physical
                            // value back to its coded form.
                            codeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalToCodedConversionCode(msgVariable, pDataValData, msgPDataIdentifier, accessorObj);
                        }
                        addCodeLine(codeLine, indentation);
                    }
                    break;
                default:
                    throw new IncompletedCodeGenerationException();
            }

            #endregion conversion code

            #region status, txsl, counter,updatebit

            // The status is set to OK after the value has been stored, in both the cast and the
            // conversion branches.
            addCodeLine(msgVariable.Identifier + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier + " = " + okConstant.Identifier + ";",
                indentation);

            

            // The flag is set to 1 here, which marks that a physical TXSL value was supplied; the
            // coded send clears the same flag.
            if (((MessageType)msgVariable.DataType).TXSLPhysValueUpdated != null)
            {
                codeLine = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLPhysValueUpdated.Identifier + " = 1;";
                addCodeLine(codeLine, indentation);
            }


            // As in the coded send, the body always returns the OK constant.
            addCodeLine("return " + okConstant + ";", indentation);

            #endregion status, txsl, counter,updatebit
        }

        /// <summary>
        /// Writes the body of a coded receive function. Status checks and the copy into pData are
        /// done only when the status is OK, CRC not OK or not received, and the function returns
        /// the message's current status.
        /// </summary>
        internal static void GenerateCodedMessageReceiveAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation)
        {
            string codeLine;


            MessageVariable msgVariable = function.RelatedMessageVariable;
            // The source field name is built from the original message variable before a possible
            // twin swap, so the value is always read from this variable's Value field.
            string dataValueIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;
            // For a BOTH-direction message, the status, the integrity check and the 64-bit test
            // use the twin message variable, while the copied value still comes from
            // dataValueIdentifier.
            if (msgVariable.Direction == EDirection.BOTH) msgVariable = msgVariable.TwinMessage;
            Define okConstant = (Define)virtualCode.HALElements["DSFTCOM_OK"];

            // These two constants, together with OK, are the statuses that still let the stored
            // value be copied out.
            Define errorConstantMessageNotReceived = (Define)virtualCode.HALElements["DSFTCOM_MSG_NOT_RECEIVED"];
            Define errorConstantMessageCRCNOK = (Define)virtualCode.HALElements["DSFTCOM_MSG_CRC_NOK"];

            #region integrity check code

            // The integrity check is emitted for the possibly swapped message variable.
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            #endregion integrity check code

            #region message and coded signal value assignment

            addCodeLine("", indentation);

            // The condition spans three generated lines; the first opens the if and ends with "||"
            // so the next line continues it.
            codeLine = "if ( "
                + msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + okConstant.Identifier + " ||";
            // Post-increment emits this line at the current level and indents the two continuation
            // lines one level deeper.
            addCodeLine(codeLine, indentation++);

            codeLine = msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + errorConstantMessageCRCNOK.Identifier + " ||";
            addCodeLine(codeLine, indentation);

            codeLine = msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + errorConstantMessageNotReceived.Identifier + " )";
            // Post-decrement emits the closing line at the deeper level and then restores the
            // original level. For example, with indentation 1, "if (" is at 1, the two
            // continuations at 2, and "{" back at 1.
            addCodeLine(codeLine, indentation--);

            // The opening brace is at the outer level and the copy line inside is one level
            // deeper.
            addCodeLine("{", indentation++);
            // Non-64-bit values are written through pData with a plain assignment; 64-bit values
            // are copied through UInt64 pointer casts.
            if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
            {
                codeLine = "*" + function.ParametersCollection["pData"]
                    + " = "
                    + dataValueIdentifier
                    + ";";

                addCodeLine(codeLine, indentation);
            }
            else
            {
                codeLine = "*(UInt64*)" + function.ParametersCollection["pData"].Identifier
                    + " = *(UInt64*)" + dataValueIdentifier
                    + ";";

                addCodeLine(codeLine, indentation);
            }
            // Pre-decrement returns to the outer level before the closing brace is written, so "{"
            // and "}" line up.
            addCodeLine("}", --indentation);

            #endregion message and coded signal value assignment

            #region status, txsl, counter,updatebit

            // The separating empty line is emitted with indentation 0 instead of the current
            // level.
            addCodeLine("", 0);

            // The function returns the status field itself, so the caller can tell OK, CRC not OK
            // and not received apart even though the value was copied in all three cases.
            addCodeLine("return "
                + msgVariable.Identifier
                + "." + ((MessageType)msgVariable.DataType).Status.Identifier + ";",
                indentation);

            #endregion status, txsl, counter,updatebit

            
        }

        /// <summary>
        /// Writes the body of a physical receive function. It uses the same three-status guard as
        /// the coded receive, and inside it converts the stored value to the physical type
        /// according to the signal's conversion type and the conversion layer.
        /// </summary>
        internal static void GeneratePhysicalMessageReceiveAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string codeLine;


            MessageVariable msgVariable = function.RelatedMessageVariable;

            // The conversion layer is taken from the first top node, as in the physical send.
            EPhysicalDataTypeConversionLayer thePhysicalDTConversionLayer = DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First<TorneTec.Hbc.Data.IObjectBase>(),
                accessorObj);

            string msgValIdentifier;
            // The source is PhysValue when the message type has one, else Value; it is resolved
            // before any twin swap.
            if (((MessageType)msgVariable.DataType).PhysValue != null)
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).PhysValue.Identifier;
            }
            else
            {
                msgValIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;
            }
            // After this line, the status, the coding lookup, the 64-bit test and the physical
            // data type all come from the twin for BOTH-direction messages.
            if (msgVariable.Direction == EDirection.BOTH) msgVariable = msgVariable.TwinMessage;
            Define okConstant = (Define)virtualCode.HALElements["DSFTCOM_OK"];

            Define errorConstantMessageNotReceived = (Define)virtualCode.HALElements["DSFTCOM_MSG_NOT_RECEIVED"];
            Define errorConstantCRCNOK = (Define)virtualCode.HALElements["DSFTCOM_MSG_CRC_NOK"];

            #region integrity check code

            // The integrity check and the empty line that follows it come before the guarded
            // block.
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            addCodeLine("", indentation);

            #endregion integrity check code

            #region conversion

            // The guard is built with the same indentation steps as in the coded receive: the if
            // line, two deeper continuation lines, then the brace back at the outer level.
            codeLine = "if ( "
                + msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + okConstant.Identifier + " ||";
            addCodeLine(codeLine, indentation++);

            codeLine = msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + errorConstantCRCNOK.Identifier + " ||";

            addCodeLine(codeLine, indentation);

            codeLine = msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier
                + " == " + errorConstantMessageNotReceived.Identifier + " )";
            addCodeLine(codeLine, indentation--);


            // The opening brace is emitted before the coding lookup, so a lookup exception leaves
            // the generated body half written.
            addCodeLine("{", indentation++);

            // The coding object is found through the same HIL signal, ECUSignalRef and
            // IsParentOfKMatrixCoding chain as in the physical send, but for the possibly swapped
            // message variable.
            DataAccessLib.IObjectBase relatedMessageVariableKMSignalObj = msgVariable.RelatedHILSignal;
            DataAccessLib.IObjectBase relatedMessageVariableBCSObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(relatedMessageVariableKMSignalObj).First();
            DataAccessLib.IObjectBase relatedMessageVariableKMCodingObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(relatedMessageVariableBCSObj).First();

            // The conversion type is cast directly without a null check on the value read.
            ECodedToPhysConversionType messageConversionType = (ECodedToPhysConversionType)accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(relatedMessageVariableKMCodingObj);

            // Linear and ARXML share a branch and Table has its own. Other conversion types emit
            // nothing between the braces and do not throw.
            switch (messageConversionType)
            {
                case ECodedToPhysConversionType.Linear:
                case ECodedToPhysConversionType.ARXML:
                    {
                        // For non-64-bit messages, the stored value is cast to the message
                        // variable's physical data type and written through pData.
                        if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
                        {
                            codeLine = "*" + function.ParametersCollection["pData"].Identifier
                                + " = ("
                                + msgVariable.PhysicalDataType.Identifier
                                + ")("
                                + msgValIdentifier
                                + ");";
                        }
                        else
                        {
                            // For 64-bit messages, the source field's address is reinterpreted as
                            // UInt64 and its 8 bytes are copied into pData.
                            codeLine = "*(UInt64*)" + function.ParametersCollection["pData"].Identifier
                                + " = *(UInt64*)&" + msgValIdentifier + ";";

                        }
                        addCodeLine(codeLine, indentation);
                    }
                    break;

                // Table conversions need an actual coded-to-physical computation unless the Core
                // layer already holds physical values.
                case ECodedToPhysConversionType.Table:
                    {
                        // With the Core layer the source is cast and copied just as in the Linear
                        // branch.
                        if (Enum.Equals(thePhysicalDTConversionLayer, EPhysicalDataTypeConversionLayer.Core))
                        {
                            codeLine = "*" + function.ParametersCollection["pData"].Identifier
                                + " = ("
                                + msgVariable.PhysicalDataType.Identifier
                                + ")("
                                + msgValIdentifier
                                + ");";
                        }
                        else
                        {
                            string pDataValData = "*" + function.ParametersCollection["pData"].Identifier;
                            string msgPDataIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;

                            // Otherwise the Value field is converted into pData by the helper; the
                            // argument order is the reverse of the physical send, with source
                            // first and destination second.
                            codeLine = RealSignalDataTypeRelatedBuilder.GetCodedToPhysicalConversionCode(msgVariable, msgPDataIdentifier, pDataValData, accessorObj);
                        }
                        addCodeLine(codeLine, indentation);
                    }
                    break;
            }

            // Pre-decrement closes the guarded block at the level of its opening brace.
            addCodeLine("}", --indentation);

            #endregion conversion

            #region status, txsl, counter,updatebit

            addCodeLine("", 0);

            // The function returns the status field, which may be a non-OK code even after a value
            // was delivered.
            addCodeLine("return "
                + msgVariable.Identifier
                + "." + ((MessageType)msgVariable.DataType).Status.Identifier + ";",
                indentation);

            #endregion status, txsl, counter,updatebit
        }

        /// <summary>
        /// Writes the body of an invalidate function: integrity check, status set to the
        /// invalidated constant, and a return of OK. The stored value is left untouched.
        /// </summary>
        internal static void GenerateMessageInvalidateAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation)
        {


            MessageVariable msgVariable = function.RelatedMessageVariable;
            Define okConstant = (Define)virtualCode.HALElements["DSFTCOM_OK"];

            // Only the status is changed here; later receive calls see this constant.
            Define errorConstantMessageInvalidated = (Define)virtualCode.HALElements["DSFTCOM_MSG_INVALIDATED"];

            #region integrity check code

            // The invalidate target is the function's own message; no twin swap is done here.
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            #endregion integrity check code

            #region  status, txsl, counter,updatebit


            addCodeLine("", indentation);

            // Setting the status to the invalidated constant puts it outside the three statuses
            // that the receive guards accept, so a following receive does not copy the value.
            addCodeLine(msgVariable.Identifier
                + "."
                + ((MessageType)msgVariable.DataType).Status.Identifier + " = " + errorConstantMessageInvalidated.Identifier + ";",
                indentation);

            addCodeLine("", indentation);

            // The invalidate call itself always reports OK.
            addCodeLine("return " + okConstant + ";", indentation);

            #endregion  status, txsl, counter,updatebit

            
        }

        /// <summary>
        /// Writes the body of a function that returns the message's Counter field after the
        /// integrity check.
        /// </summary>
        internal static void GenerateMessageGetUpdateCounerAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation)
        {


            MessageVariable msgVariable = function.RelatedMessageVariable;
            // For a BOTH-direction message, the counter is read from the twin message variable.
            if (msgVariable.Direction == EDirection.BOTH) msgVariable = msgVariable.TwinMessage;

            #region integrity check code

            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            #endregion integrity check code

            #region  status, txsl, counter,updatebit

            addCodeLine("", indentation);

            // The generated function returns the Counter field directly, with no status check.
            addCodeLine("return "
                + msgVariable.Identifier
                + "." + ((MessageType)msgVariable.DataType).Counter.Identifier + ";",
                indentation);

            #endregion  status, txsl, counter,updatebit

            
        }

        /// <summary>
        /// Writes the body of a function that returns the message's UpdateBit field after the
        /// integrity check.
        /// </summary>
        internal static void GenerateMessageGetUpdateBitAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, SignalRelatedAPI function, int indentation)
        {


            MessageVariable msgVariable = function.RelatedMessageVariable;
            // BOTH-direction messages are read from their twin, as in the receive functions.
            if (msgVariable.Direction == EDirection.BOTH) msgVariable = msgVariable.TwinMessage;

            #region integrity check code

            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, msgVariable, indentation);

            #endregion integrity check code

            #region  status, txsl, counter,updatebit

            addCodeLine("", indentation);

            // The UpdateBit field is returned as is; the RX reset is where it is cleared to 0.
            addCodeLine("return "
                + msgVariable.Identifier
                + "." + ((MessageType)msgVariable.DataType).UpdateBit.Identifier + ";",
                indentation);

            #endregion  status, txsl, counter,updatebit

            
        }

        /// <summary>
        /// Writes the reset body for all receive messages, not only the function's own message, in
        /// container order. For each one it emits status, initial value, derived physical value,
        /// update fields and the memory test marker.
        /// </summary>
        internal static void GenerateRXSignalResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
                      SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {

            // Internal, message reset
            string codeLine;

            // Values are formatted with en-US culture so that decimals use '.', e.g. 1.5 is
            // emitted as "1.5" and not "1,5" under a culture with comma decimals.
            IFormatProvider PCFormater = System.Globalization.CultureInfo.GetCultureInfo("en-US");

            // IterSort with CodeElementsComparer makes the order of the emitted reset lines
            // independent of the container's own ordering.
            foreach (Variable currentVariable in (new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer())))
            {
                // Non-message variables in the container are skipped.
                if (currentVariable is MessageVariable)
                {
                    MessageVariable msgVariable = (MessageVariable)currentVariable;
                    DataAccessLib.IObjectBase relatedMessageVariableKMSignalObj = msgVariable.RelatedHILSignal;

                    // reject sender messages(only action on receivers).
                    if (msgVariable.Direction == EDirection.RECEIVE)
                    {
                        // status
                        // not received at the beginning
                        if (((MessageType)msgVariable.DataType).Status != null)
                        {
                            // The status macro name is written as a literal here instead of being
                            // taken from HALElements.
                            codeLine = msgVariable.Identifier
                                + "." + ((MessageType)msgVariable.DataType).Status.Identifier
                                + " = DSFTCOM_MSG_NOT_RECEIVED;";
                            addCodeLine(codeLine, indentation);
                        }

                        // Message
                        string msgValueIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;

                        // A non-64-bit value is written as a culture-formatted string; a 64-bit
                        // value is converted to decimal and goes through the 64-bit assignment
                        // helper.
                        if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
                        {
                            // The coded initial value of the HIL signal, not the default value, is
                            // what the receive message starts with.
                            string busSignalInitValue = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedInitialValue.GetValue(relatedMessageVariableKMSignalObj), PCFormater);
                            codeLine = msgValueIdentifier + " = " + busSignalInitValue + ";";
                            addCodeLine(codeLine, indentation);
                        }
                        else
                        {
                            // Convert.ToDecimal keeps the full value before it is split into
                            // generated 64-bit assignment code by Generate64bitValueAssignment.
                            decimal busSignalInitValue = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedInitialValue.GetValue(relatedMessageVariableKMSignalObj), PCFormater);
                            RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine
                                , new object[] { msgValueIdentifier }, busSignalInitValue, indentation);
                        }

                        // physval
                        if (((MessageType)msgVariable.DataType).PhysValue != null)
                        {
                            // PhysValue is recomputed from the Value field after Value has been
                            // set, so the physical field matches the initial coded value.
                            Variable physValueIdentifier = ((MessageType)msgVariable.DataType).PhysValue;
                            Variable rightValueIdentifier = ((MessageType)msgVariable.DataType).Value;

                            // GetPhysicalConversionCode gets the message variable together with
                            // the source and destination variables and returns one line of C.
                            codeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(msgVariable, rightValueIdentifier, physValueIdentifier, accessorObj);
                            addCodeLine(codeLine, indentation);
                        }

                        // Update
                        if (((MessageType)msgVariable.DataType).RXUpdate != null)
                        {
                            // The RX update field and the update bit both start at 0 after a
                            // reset.
                            codeLine = msgVariable.Identifier
                                    + "." + ((MessageType)msgVariable.DataType).RXUpdate.Identifier
                                    + " = 0; ";
                            addCodeLine(codeLine, indentation);
                        }

                        // updatebit
                        if (((MessageType)msgVariable.DataType).UpdateBit != null)
                        {
                            // This is the field the UpdateBit getter returns.
                            codeLine = msgVariable.Identifier
                                    + "." + ((MessageType)msgVariable.DataType).UpdateBit.Identifier
                                    + " = 0; ";
                            addCodeLine(codeLine, indentation);
                        }

                        // memtest
                        string dataIntegrityCheckMacroIdentifier = "DATA_INTEGRITY_CHECK";
                        // The macro name is "DATA_INTEGRITY_CHECK" with the configuration id
                        // postfix appended, so each configuration has its own guard.
                        dataIntegrityCheckMacroIdentifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
                        Define dataIntegrityCheckMacro = (Define)virtualCode.ConfigMacrosContainer[dataIntegrityCheckMacroIdentifier];

                        // The memory test assignment is wrapped in #ifdef/#endif so it is compiled
                        // only when that configuration's data integrity macro is defined.
                        addCodeLine("#ifdef " + dataIntegrityCheckMacro.Identifier, indentation);
                        // The MemTest field gets the memory test number constant, which the data
                        // integrity check can then compare against.
                        Define memtestValue = (Define)virtualCode.HALElements["DSFTCOM_MEMTESTNUMBER"];
                        addCodeLine(msgVariable.Identifier
                                + "." + ((MessageType)msgVariable.DataType).MemTest.Identifier
                                + " = " + memtestValue.Identifier + ";", indentation);
                        addCodeLine("#endif", indentation);
                    }
                }
            }

        }

        /// <summary>
        /// Writes the reset body for every SEND or BOTH message in container order. It sets status
        /// OK, the coded default value in Value and TXSL value, derived physical fields, cleared
        /// update flags and the memory test marker.
        /// </summary>
        internal static void GenerateTXSignalResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
                      SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {

            // Internal message reset
            string codeLine;

            IFormatProvider PCFormater = System.Globalization.CultureInfo.GetCultureInfo("en-US");

            foreach (Variable currentVariable in (new IterSort(virtualCode.VariablesContainer.Values, new CodeElementsComparer())))
            {
                if (currentVariable is MessageVariable)
                {
                    MessageVariable msgVariable = (MessageVariable)currentVariable;
                    DataAccessLib.IObjectBase relatedMessageVariableKMSignalObj = msgVariable.RelatedHILSignal;

                    // reject receiver messages(only action on senders).
                    if (msgVariable.Direction == EDirection.SEND || msgVariable.Direction == EDirection.BOTH)
                    {

                        // status
                        if (((MessageType)msgVariable.DataType).Status != null)
                        {
                            // Send messages start with status OK rather than not received, since
                            // they already hold a valid default value.
                            codeLine = msgVariable.Identifier
                                + "." + ((MessageType)msgVariable.DataType).Status.Identifier
                                + " = DSFTCOM_OK;";
                            addCodeLine(codeLine, indentation);
                        }

                        // Message
                        string msgValueIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).Value.Identifier;

                        // The coded default value is used here, while the RX reset uses the
                        // initial value.
                        if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
                        {
                            // The en-US formatter fixes '.' as the decimal separator in the
                            // generated literal.
                            string busSignalDefaultValue = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(relatedMessageVariableKMSignalObj), PCFormater);

                            codeLine = msgValueIdentifier + " = " + busSignalDefaultValue + ";";
                            addCodeLine(codeLine, indentation);
                            // When a TXSL field exists, it gets the same default so both coded
                            // copies agree after reset.
                            if (((MessageType)msgVariable.DataType).TXSLValue != null)
                            {
                                string txslValueIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLValue.Identifier;
                                codeLine = txslValueIdentifier + " = " + busSignalDefaultValue + ";";
                                addCodeLine(codeLine, indentation);
                            }
                        }
                        else
                        {
                            // One array is reused for both 64-bit assignments; its single element
                            // is the target identifier.
                            object[] messageVariableBCSENOC = new object[] { msgValueIdentifier };
                            decimal busSignalDefaultValue = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(relatedMessageVariableKMSignalObj), PCFormater);

                            RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine
                                , messageVariableBCSENOC, busSignalDefaultValue, indentation);

                            // The TXSL field gets the same 64-bit default value by swapping the
                            // array's target before the second call.
                            if (((MessageType)msgVariable.DataType).TXSLValue != null)
                            {
                                // Replacing element 0 retargets the second call to the TXSL field.
                                messageVariableBCSENOC[0] = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLValue.Identifier;
                                RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine
                                    , messageVariableBCSENOC, busSignalDefaultValue, indentation);
                            }
                        }

                        // physval
                        if (((MessageType)msgVariable.DataType).PhysValue != null)
                        {
                            // PhysValue is derived from Value after both have been assigned their
                            // defaults.
                            Variable physValueIdentifier = ((MessageType)msgVariable.DataType).PhysValue;
                            Variable rightValueIdentifier = ((MessageType)msgVariable.DataType).Value;

                            codeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(msgVariable, rightValueIdentifier, physValueIdentifier, accessorObj);
                            addCodeLine(codeLine, indentation);
                        }

                        // txslphysval
                        if (((MessageType)msgVariable.DataType).TXSLPhysValue != null)
                        {
                            // TXSLPhysValue is derived from TXSLValue; both are optional and
                            // checked separately.
                            Variable physValueIdentifier = ((MessageType)msgVariable.DataType).TXSLPhysValue;
                            Variable rightValueIdentifier = ((MessageType)msgVariable.DataType).TXSLValue;

                            codeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(msgVariable, rightValueIdentifier, physValueIdentifier, accessorObj);
                            addCodeLine(codeLine, indentation);
                        }

                        //txslphysvalupdated
                        if (((MessageType)msgVariable.DataType).TXSLPhysValueUpdated != null)
                        {
                            // The physical TXSL updated flag is cleared to 0, the same value a
                            // coded send writes.
                            string txslPhysValueUpdatedIdentifier = msgVariable.Identifier + "." + ((MessageType)msgVariable.DataType).TXSLPhysValueUpdated.Identifier;
                            codeLine = txslPhysValueUpdatedIdentifier + " = 0;";
                            addCodeLine(codeLine, indentation);
                        }

                        // Update
                        if (((MessageType)msgVariable.DataType).RXUpdate != null)
                        {
                            // UpdateBit is not reset here; only RXUpdate is cleared for send
                            // messages.
                            codeLine = msgVariable.Identifier
                                + "." + ((MessageType)msgVariable.DataType).RXUpdate.Identifier
                                + " = 0; ";
                            addCodeLine(codeLine, indentation);
                        }
                        // memtest
                        string dataIntegrityCheckMacroIdentifier = "DATA_INTEGRITY_CHECK";
                        // The same per-configuration DATA_INTEGRITY_CHECK macro guards the memory
                        // test marker as in the RX reset.
                        dataIntegrityCheckMacroIdentifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
                        Define dataIntegrityCheckMacro = (Define)virtualCode.ConfigMacrosContainer[dataIntegrityCheckMacroIdentifier];

                        // The #ifdef block contains only the MemTest assignment and closes with
                        // #endif right after it.
                        addCodeLine("#ifdef " + dataIntegrityCheckMacro.Identifier, indentation);
                        Define memtestValue = (Define)virtualCode.HALElements["DSFTCOM_MEMTESTNUMBER"];
                        addCodeLine(msgVariable.Identifier
                            + "." + ((MessageType)msgVariable.DataType).MemTest.Identifier
                            + " = " + memtestValue.Identifier + ";", indentation);
                        addCodeLine("#endif", indentation);
                    }
                }
            }

        }

        /// <summary>
        /// Writes the alive counter reset for the function's own message. It does nothing unless
        /// the message has a related manipulation control variable, and otherwise sets control
        /// flags, status, default values and counter settings from the output port configuration.
        /// </summary>
        internal static void GenerateACSignalResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
                      SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            //Internal AC reset

            MessageVariable msgVariable = function.RelatedMessageVariable;
            // The manipulation data variable is read only inside this block, so messages without a
            // control variable produce no lines.
            if (msgVariable.RelatedManipulationControlVariable != null)
            {
                // Each setter helper below returns one assignment line for a field of the control
                // or data variable, with "." as the member separator.
                ManipulationControlVariable manControlVariable = msgVariable.RelatedManipulationControlVariable;
                ManipulationDataVariable manDataVariable = msgVariable.RelatedManipulationDataVariable;
                DataAccessLib.IObjectBase relatedHILSignalKMSignalObj = msgVariable.RelatedHILSignal;
                IFormatProvider PCFormater = System.Globalization.CultureInfo.GetCultureInfo("en-US");

                // ac
                string codeLine = RealDataManipulationLayerBuilder.SourceSwitchIdentifierSet(manControlVariable, ".", "2");
                // The source switch and its last valid and last non-timer copies are all set to 2,
                // and the three behavior fields to 1, so the current and saved settings match
                // after reset.
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.CountdownIdentifierSet(manControlVariable, ".", "0");
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.ACBehaviorIdentifierSet(manControlVariable, ".", "1");
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.LastValidSourceSwitchIdentifierSet(manControlVariable, ".", "2");
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.LastNonTimerSourceSwitchIdentifierSet(manControlVariable, ".", "2");
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.LastValidACBehaviorIdentifierSet(manControlVariable, ".", "1");
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.LastNonTimerACBehaviorIdentifierSet(manControlVariable, ".", "1");
                addCodeLine(codeLine, indentation);

                // Each status field is optional and set to OK only when the data type defines it.
                if (((dsftcomMessageManipulationData)manDataVariable.DataType).ConstantStatus != null)
                {
                    codeLine = RealDataManipulationLayerBuilder.ConstantStatusIdentifierSet(manDataVariable, ".", "DSFTCOM_OK");
                    addCodeLine(codeLine, indentation);
                }

                if (((dsftcomMessageManipulationData)manDataVariable.DataType).DynamicStatus != null)
                {
                    codeLine = RealDataManipulationLayerBuilder.DynamicStatusIdentifierSet(manDataVariable, ".", "DSFTCOM_OK");
                    addCodeLine(codeLine, indentation);
                }

                // Both the constant and the dynamic value must exist; if either one is missing,
                // neither is assigned.
                if (((dsftcomMessageManipulationData)manDataVariable.DataType).ConstantValue != null &&
                    ((dsftcomMessageManipulationData)manDataVariable.DataType).DynamicValue != null)
                {
                    // Non-64-bit defaults are written as en-US formatted literals into the
                    // constant and dynamic fields.
                    if (!SignalDataTypeChecker.Is64bitMessage(msgVariable))
                    {
                        string busSignalDefaultValue = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(relatedHILSignalKMSignalObj), PCFormater);
                        codeLine = RealDataManipulationLayerBuilder.ConstantValueIdentifierSet(manDataVariable, ".", busSignalDefaultValue);
                        addCodeLine(codeLine, indentation);
                        codeLine = RealDataManipulationLayerBuilder.DynamicValueIdentifierSet(manDataVariable, ".", busSignalDefaultValue);
                        addCodeLine(codeLine, indentation);
                    }
                    else
                    {
                        // For 64-bit messages, both target identifiers go into one array so a
                        // single helper call assigns the same default to each.
                        object[] ConstantValue_DynamicValueFinallyConstant = new object[]{
                        RealDataManipulationLayerBuilder.GetConstantValueIdentifier
                            (manDataVariable, "."),
                        RealDataManipulationLayerBuilder.GetDynamicValueIdentifier
                            (manDataVariable, ".")
                    };

                        decimal busSignalDefaultValue = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(relatedHILSignalKMSignalObj), PCFormater);
                        // The default value is converted to decimal before the 64-bit assignment
                        // code is built.
                        RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine, ConstantValue_DynamicValueFinallyConstant, busSignalDefaultValue, indentation);
                    }
                }

                // ac
                // get alive counter start

                string aliveCounterStartIdentifier = accessorObj.BusCfgOutPortIfc.Data.AliveCounterStart.GetValue(manControlVariable.RelatedHILPort).ToString();
                // Start, stop and increment come from the output port bound to the control
                // variable and are emitted with plain ToString, without the en-US formatter.
                string aliveCounterStopIdentifier = accessorObj.BusCfgOutPortIfc.Data.AliveCounterStop.GetValue(manControlVariable.RelatedHILPort).ToString();
                string aliveCounterIncrementIdentifier = accessorObj.BusCfgOutPortIfc.Data.AliveCounterIncrement.GetValue(manControlVariable.RelatedHILPort).ToString();

                // The counter value, its temporary copy and its start value are all set to the
                // configured start, so counting begins from the start value.
                codeLine = RealDataManipulationLayerBuilder.ACValueIdentifierSet
                    (manDataVariable, ".", aliveCounterStartIdentifier);
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.ACTempValueIdentifierSet
                    (manDataVariable, ".", aliveCounterStartIdentifier);
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.ACStartValueIdentifierSet
                    (manDataVariable, ".", aliveCounterStartIdentifier);
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.ACStopValueIdentifierSet
                    (manDataVariable, ".", aliveCounterStopIdentifier);
                addCodeLine(codeLine, indentation);
                codeLine = RealDataManipulationLayerBuilder.ACIncrementIdentifierSet
                    (manDataVariable, ".", aliveCounterIncrementIdentifier);
                addCodeLine(codeLine, indentation);
                // The offset is reset to 0 regardless of the port configuration.
                codeLine = RealDataManipulationLayerBuilder.ACOffsetIdentifierSet
                    (manDataVariable, ".", "0");
                addCodeLine(codeLine, indentation);
            }

        }

        /// <summary>
        /// Dispatches one API function to the generator for its type, passing accessorObj only to
        /// those that read bus configuration or K-matrix data.
        /// </summary>
        internal static void GenerateSignalRelatedAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
                    SignalRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            // Each case calls exactly one generator, which writes the whole body through
            // addCodeLine.
            switch (function.APIFunctionType)
            {
                case ESignalRelatedAPIType.SendCoded:
                    RealSignalAPIBuilder.GenerateCodedMessageSendAPIBody(virtualCode, addCodeLine, function, indentation);
                    break;
                case ESignalRelatedAPIType.SendPhysical:
                    RealSignalAPIBuilder.GeneratePhysicalMessageSendAPIBody(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;
                case ESignalRelatedAPIType.ReceiveCoded:
                    RealSignalAPIBuilder.GenerateCodedMessageReceiveAPIBody(virtualCode, addCodeLine, function, indentation);
                    break;
                case ESignalRelatedAPIType.ReceivePhysical:
                    RealSignalAPIBuilder.GeneratePhysicalMessageReceiveAPIBody(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;
                case ESignalRelatedAPIType.Invalidate:
                    RealSignalAPIBuilder.GenerateMessageInvalidateAPIBody(virtualCode, addCodeLine, function, indentation);
                    break;
                case ESignalRelatedAPIType.GetUpdateCounter:
                    RealSignalAPIBuilder.GenerateMessageGetUpdateCounerAPIBody(virtualCode, addCodeLine, function, indentation);
                    break;
                    #region GetUpdateBit API
                case ESignalRelatedAPIType.GetUpdateBit:
                    RealSignalAPIBuilder.GenerateMessageGetUpdateBitAPIBody(virtualCode, addCodeLine, function, indentation);
                    break;
                #endregion GetUpdateBit API
                #region internal callback functions
                case ESignalRelatedAPIType.InternalRXMsgReset:
                    RealSignalAPIBuilder.GenerateRXSignalResetAPI(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;
                case ESignalRelatedAPIType.InternalTXMsgReset:
                    RealSignalAPIBuilder.GenerateTXSignalResetAPI(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;
                case ESignalRelatedAPIType.ACReset:
                    RealSignalAPIBuilder.GenerateACSignalResetAPI(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;
                #endregion internal callback functions
                // An API type without a case emits no body lines and raises no error.
                default:
                    break;
            }
        }
    }
}
