/*
 * Generates C source text that moves one signal between a frame cache and its message variable:
 * GenerateSignalUnpack for reception and GenerateSignalPack for transmission. Each walks the
 * bus-configuration and K-matrix relations from a HIL signal instance to its coding and reads the
 * coded length, endianness and bit position. Each then corrects that position with
 * CorrectStartBitPosition, adding a sub-frame offset in fibex-plus mode. It finds the message
 * variable in the frame cache that refers to the same bus-configuration signal and emits the lines
 * through addCodeLine. Indentation is a local counter: each opening brace is passed at the current
 * level and then raised, and each closing brace lowers it first, so every emitted opening brace
 * needs a matching closing one.
 */
#region Using
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
#endregion
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// \brief Class encapsulates methods for building frame related API code
    internal static partial class RealFrameRelatedAPIBuilder
    {        
        /// \brief Generates the code for unpacking a signal from frame
        internal static void GenerateSignalUnpack(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, IObjectBase HILSignalInstance, FTComTaskAPI function, FrameVariable frameCache, int indentation, bool fibexPlusMode, bool signalIsUsedMultipleTimes, BDASAccessors accessorObj)
        {
            // Unpacking builds a nest of guards around one unpack macro call: a new-data check on
            // RXUpdate, an optional CRC branch, a block that scopes the local nData, and an
            // optional invalid-value branch. These are closed in reverse order at the end of the
            // method.
            String sCodeLine;      /**< Variable used in order to build code line (addCodeLine)                */
            // Fixed en-US formatting makes the string-to-number conversions below independent of
            // the thread culture.
            IFormatProvider provider = CultureInfo.GetCultureInfo("en-US");
            // The chain goes from the HIL signal instance to its K-matrix signal instance, then to
            // the bus-configuration signal, the ECU signal and its coding. First() throws when a
            // relation is empty, so the instance must be fully linked.
            IObjectBase managementSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
            IObjectBase managementSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();
            IObjectBase signal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(managementSignal).First();
            IObjectBase matrixCoding = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(signal).First();

            // Endianness picks the LE or BE macro for both the value and the update bit, and it is
            // passed to every position correction.
            EEndianessType signalInstanceEndianess = accessorObj.KMatrixSignaInstancelIfc.Data.Endianess.GetValue(managementSignalInstance).Value;
            
            // The coded bit length decides the width of nData, the sign-extension shift and the
            // length argument of the unpack macro.
            UInt32 signalLength = Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(matrixCoding).Value, provider);
            String signalLengthString = signalLength.ToString();
            // The message stays null unless a frame-cache message variable refers to
            // managementSignal. The emitted lines below dereference it, so a matching variable has
            // to exist.
            MessageVariable message = null;
            string frameDataName;
            string messageDataName = "";
            string messageDataVarName = "";
            string messageDataStatus = "";
            UInt32 startBitPosition;
            bool signalHasUpdateBit = SignalDataTypeChecker.HasSignalInstanceAnUpdateBit(HILSignalInstance, accessorObj);
            UInt32 updateBitPosition = 0;
            
            IObjectBase kMatrixCluster = virtualCode.KMatrixData.Entities.Cluster.TopNodes.First();
            EBitCountingPolicyType bitCounting = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(kMatrixCluster).Value;

            // The update bit is corrected as a one-bit field, with the same endianness as the
            // value.
            if (signalHasUpdateBit)
            {
                updateBitPosition = Convert.ToUInt32( accessorObj.KMatrixSignaInstancelIfc.Data.UpdateBitPosition.GetValue( managementSignalInstance ).ToString(), provider );

                CorrectStartBitPosition(virtualCode.KMatrixData, ref updateBitPosition, 1, signalInstanceEndianess, accessorObj);                
            }

            // The configured position is rewritten in place by CorrectStartBitPosition from the
            // coded length and endianness.
            startBitPosition = Convert.ToUInt32( accessorObj.KMatrixSignaInstancelIfc.Data.BitPosition.GetValue( managementSignalInstance ).Value.ToString(), provider );

            CorrectStartBitPosition(virtualCode.KMatrixData, ref startBitPosition, signalLength, signalInstanceEndianess, accessorObj);

            // In fibex-plus mode, a signal inside a sub-frame is positioned relative to that
            // sub-frame. The sub-frame's own bit position is corrected with the sub-frame's length
            // and endianness, and then added.
            if (fibexPlusMode && accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(managementSignalInstance).Count() > 0)
            {
                IObjectBase matrixSubFrame = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(managementSignalInstance).First();
                UInt32 offsetInCurrentSubFrame = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.BitPosition.GetValue(matrixSubFrame).Value);

                EEndianessType endianess = accessorObj.KMatrixSubFrameIfc.Data.Endianess.GetValue(matrixSubFrame).Value;
                UInt32 length = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.Length.GetValue(matrixSubFrame).Value);

                CorrectStartBitPosition(virtualCode.KMatrixData, ref offsetInCurrentSubFrame, length, endianess, accessorObj);

                // For example, a corrected signal position of 4 in a sub-frame whose corrected
                // offset is 16 gives a frame position of 20.
                startBitPosition += offsetInCurrentSubFrame;

                // The update bit is moved by the same offset, so it stays in the same sub-frame as
                // the value.
                if( signalHasUpdateBit )
                {
                    updateBitPosition += offsetInCurrentSubFrame;
                }
            }

            String startBit = startBitPosition.ToString();

            bool generateSignalValInvalidationCode = false;

            // Invalid-value code is emitted only when the coding enables invalid value
            // correctness. It also needs either a validity port on the bus signal or at least one
            // containing in-port that generates TRC signal status variables.
            if (accessorObj.KMatrixCodingIfc.Data.InvalidValueCorrectness.GetValue(matrixCoding).Value)
            {
                // check for valdity port
                generateSignalValInvalidationCode = accessorObj.BusCfgSignaIfc.Data.ValidityPort.GetValue(managementSignal).Value;

                if (!generateSignalValInvalidationCode)
                {
                    // check for generation of TRCSignalStatus variable
                    foreach (IObjectBase relatedBusCfgInp in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance))
                    {
                        // The loop stops at the first in-port that asks for status variables; with
                        // no in-ports the flag stays false.
                        generateSignalValInvalidationCode = accessorObj.BusCfgInPortIfc.Data.GenerateTRCSignalStatusVariables.GetValue(relatedBusCfgInp).Value;

                        if (generateSignalValInvalidationCode)
                        {
                            break;
                        }
                    }
                }
            }

            // build full names for unpack function
            frameDataName = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).Data.Identifier;

            // Raw status of the frame cache, compared against CRC_NOK when the frame carries a CRC
            // variable.
            messageDataStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RawStatus.Identifier;

            // go through message variables to find matching name
            foreach (MessageVariable messageVar in frameCache.MessageVariables)
            {
                // Matching is by object identity with the bus-configuration signal, not by equal
                // values; the first match wins.
                if (object.ReferenceEquals(messageVar.RelatedHILSignal, managementSignal))
                {
                    message = messageVar;

                    // For a message in both directions, the unpack writes to its twin when one
                    // exists.
                    if( message.Direction == EDirection.BOTH && message.TwinMessage != null )
                    {
                        message = message.TwinMessage;
                    }

                    // build shortened name for further uses for current Signal
                    messageDataVarName = message.Identifier + "." + ((MessageType)message.DataType).Value.Identifier;
                    break;
                }
            }

            // Unlike the position correction above, this sub-frame test does not depend on
            // fibexPlusMode.
            IEnumerable<IObjectBase> kMatrixSubframed = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(managementSignalInstance);
            // When the same signal is used more than once, each copy is unpacked only if the
            // frame's current switch code selects its sub-frame. With switch code 3 the condition
            // becomes "RXUpdate == 1 && switch code == 3".
            if (signalIsUsedMultipleTimes && kMatrixSubframed.Count() > 0)
            {
                IObjectBase kmatrixSubFrame = kMatrixSubframed.First();
                int switchCode = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(kmatrixSubFrame).Value;
                string sSwitchCode = switchCode.ToString();
                string switchCodeIdentifier = ((HALdsftcomFrame)frameCache.DataType).SwitchCode.Identifier;
                sCodeLine = "if ( " + message.Identifier + "." + ((MessageType)message.DataType).RXUpdate.Identifier + " == 1 && " + frameCache.Identifier + "." + switchCodeIdentifier + " == " + sSwitchCode + " )";
             } else
            {
                sCodeLine = "if ( " + message.Identifier + "." + ((MessageType)message.DataType).RXUpdate.Identifier + " == 1 )";
            }
            addCodeLine(sCodeLine, indentation);
            // The brace is written at the outer level and the counter is then raised, so the body
            // is indented one step deeper.
            addCodeLine("{", indentation++);

            // Clearing the flag inside the block means one reception is unpacked only once.
            sCodeLine = message.Identifier + "." + ((MessageType)message.DataType).RXUpdate.Identifier + " = 0;";
            addCodeLine(sCodeLine, indentation);

            Variable crcvar = frameCache.CRCFrameDataVariable;

            // With a CRC variable, a CRC failure sets the message status and skips the unpack. The
            // else block opened here is closed last, after the nData block.
            if (crcvar != null)
            {
                sCodeLine = "if ( " + messageDataStatus + " == " + EHALRawDataStatus.DSFTCOM_RAW_DATA_CRC_NOK + " )";
                addCodeLine(sCodeLine, indentation);
                addCodeLine("{", indentation++);
                sCodeLine = message.Identifier + "." + ((MessageType)message.DataType).Status.Identifier + " = " + EHALMsgStatus.DSFTCOM_MSG_CRC_NOK + ";";
                addCodeLine(sCodeLine, indentation);
                addCodeLine("}", --indentation);
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);
            }
                        
            // The status is set to OK before unpacking; the invalid-value check below can
            // overwrite it with INVALIDATED.
            sCodeLine = message.Identifier + "." + ((MessageType)message.DataType).Status.Identifier + " = DSFTCOM_OK;";
            addCodeLine(sCodeLine, indentation);
            
            UInt32 shiftLength;
            // For an integer message, the shift is the data type width minus the coded length. For
            // example, a 16-bit type with a 12-bit coding gives 4; otherwise no sign extension is
            // emitted.
            if(SignalDataTypeChecker.IsMsgAnIntVariable(message))
            {
                shiftLength = SignalDataTypeChecker.GetSignalDataTypeLength(message) - signalLength;
            }
            else
            {
                shiftLength = 0;
            }
            // From here on, messageDataName is the C name of the local that receives the raw bits.
            messageDataName = "nData";
            
            // This block scopes the nData declaration. It is closed near the end, just inside the
            // RXUpdate block.
            addCodeLine("{", indentation++);

            // The width of nData follows the coded length. Above 32 bits it is UInt64 for a 64-bit
            // message and otherwise Float64. From 17 to 32 bits it is Float32, Int32 or UInt32;
            // from 9 to 16 bits Int16 or UInt16; at 8 bits or fewer Int8 or UInt8. A 12-bit signed
            // signal, for example, gets Int16.
            if (signalLength > 32)
            {
                if (SignalDataTypeChecker.Is64bitMessage(message))
                {
                    sCodeLine = "UInt64 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
                else
                {
                    sCodeLine = "Float64 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
            }
            else if (signalLength > 16)
            {
                if (SignalDataTypeChecker.GetSignalDataTypeDeclaration(message).CompareTo("Float32") == 0)
                {
                    sCodeLine = "Float32 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
                else if (SignalDataTypeChecker.IsMsgAnIntVariable(message))
                {
                    sCodeLine = "Int32 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
                else
                {
                    sCodeLine = "UInt32 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
            }
            else if (signalLength > 8)
            {
                if (SignalDataTypeChecker.IsMsgAnIntVariable(message))
                {
                    sCodeLine = "Int16 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
                else
                {
                    sCodeLine = "UInt16 nData;";
                    addCodeLine(sCodeLine, indentation);
                }
            }
            else if (SignalDataTypeChecker.IsMsgAnIntVariable(message))
            {
                sCodeLine = "Int8 nData;";
                addCodeLine(sCodeLine, indentation);
            }
            else
            {
                sCodeLine = "UInt8 nData;";
                addCodeLine(sCodeLine, indentation);
            }

            // The sign-extended copy is declared in the message's own type, and only when a shift
            // is needed.
            if (shiftLength > 0)
            {
                sCodeLine = SignalDataTypeChecker.GetSignalDataTypeDeclaration(message) + " nIntData;";
                addCodeLine(sCodeLine, indentation);
            }

            // For a 64-bit message with invalid-value checking, a zeroed UInt64 structure and an
            // eight-byte array are declared and initialised here, before the integrity check and
            // the unpack statements.
            if (SignalDataTypeChecker.Is64bitMessage(message))
            {
                if (generateSignalValInvalidationCode)
                {
                    VirtualFTComCode.DataType ull = (VirtualFTComCode.DataType)virtualCode.HALElements["UInt64"];
                    sCodeLine = ull + " n64bitData;";
                    addCodeLine(sCodeLine, indentation);

                    VirtualFTComCode.DataType uc = (VirtualFTComCode.DataType)virtualCode.HALElements["UInt8"];
                    sCodeLine = uc + " rg64bitDataArray[8];";
                    addCodeLine(sCodeLine, indentation);

                    sCodeLine = "n64bitData." + ((Structure)ull).GetField("low").Identifier +  " = (UInt32)0;";
                    addCodeLine(sCodeLine, indentation);

                    sCodeLine = "n64bitData." + ((Structure)ull).GetField("high").Identifier + " = (UInt32)0;";
                    addCodeLine(sCodeLine, indentation);

                    sCodeLine = "DSFRAL_INITCOPY64TOARR8( &n64bitData, rg64bitDataArray );";
                    addCodeLine(sCodeLine, indentation);
                }
            }

            /* Generate SigIntegrity code */
            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, message, indentation);
                        
            if (signalInstanceEndianess == EEndianessType.Little)
            {
                // The call reads signalLength bits starting at the corrected position into nData.
                // With position 20 and length 12 it passes "…, nData, 20, 12".
                sCodeLine = "" +
                "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( " + 
                    frameDataName + ", " +
                    messageDataName + ", " +
                    startBit + ", " +
                    signalLengthString + " );";
            }
            else
            {
                sCodeLine = "" +
                "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHEBE( " + 
                    frameDataName + ", " +
                    messageDataName + ", " +
                    startBit + ", " +
                    signalLengthString + " );";
            }

            addCodeLine(sCodeLine, indentation);

            // The shift left and back right spreads the top coded bit over the upper bits, relying
            // on a signed right shift keeping the sign. A 12-bit 0xFFF in Int16 becomes 0xFFF0 and
            // then -1.
            if (shiftLength > 0)
            {
                // convert variable to signed variable
                sCodeLine = "nIntData = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(message) + " ) nData;";
                addCodeLine(sCodeLine, indentation);

                sCodeLine = "nIntData <<= " + shiftLength + ";";
                addCodeLine(sCodeLine, indentation);

                sCodeLine = "nIntData >>= " + shiftLength + ";";
                addCodeLine(sCodeLine, indentation);
            }

            if (generateSignalValInvalidationCode)
            {
                // generate signal validity code
                object invalidVal = RealSignalDataTypeRelatedBuilder.GetCalculatedCodedInvalidValue(message, accessorObj);
                
                if (!SignalDataTypeChecker.Is64bitMessage(message))
                {
                    if (shiftLength > 0)
                    {
                        sCodeLine = "if ( nIntData == " + invalidVal.ToString().Replace(",", ".").ToString() + " )";
                    }
                    else
                    {
                        sCodeLine = "if ( nData == " + invalidVal.ToString().Replace(",", ".").ToString() + " )";
                    }

                    addCodeLine(sCodeLine, indentation); 
                }
                else
                {
                    // A 64-bit message is compared through Generate64bitValueCheck, with the
                    // invalid value parsed as a Decimal under en-US formatting.
                    RealSignalDataTypeRelatedBuilder.Generate64bitValueCheck(virtualCode, addCodeLine, message, Decimal.Parse(invalidVal.ToString(), NumberStyles.Float, provider), indentation, signalLength);
                }
                
                // A match marks the message INVALIDATED. The else block opened after it holds the
                // store and is closed before the nData block.
                addCodeLine("{", indentation++);

                sCodeLine = message.Identifier + "." + ((MessageType)message.DataType).Status.Identifier + " = DSFTCOM_MSG_INVALIDATED;";
                addCodeLine(sCodeLine, indentation);

                addCodeLine("}", --indentation);
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);
            }

            // A sign-extended value is stored by cast. A 64-bit message value is filled by the
            // COPYnTOARR8 macro that matches the width of nData, and any other message by a plain
            // cast.
            if ( shiftLength > 0 )
            {
                sCodeLine = messageDataVarName + " = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(message) + " )nIntData;";
                addCodeLine(sCodeLine, indentation);
            }
            else
            {
                if (SignalDataTypeChecker.Is64bitMessage(message))
                {
                    if (signalLength > 32)
                    {
                        sCodeLine = "DSFRAL_COPY64TOARR8( &nData, " + messageDataVarName + " );";
                        addCodeLine(sCodeLine, indentation);
                    }
                    else if (signalLength > 16)
                    {
                        sCodeLine = "DSFRAL_COPY32TOARR8( &nData, " + messageDataVarName + " );";
                        addCodeLine(sCodeLine, indentation);
                    }
                    else if (signalLength > 8)
                    {
                        sCodeLine = "DSFRAL_COPY16TOARR8( &nData, " + messageDataVarName + " );";
                        addCodeLine(sCodeLine, indentation);
                    }
                    else
                    {
                        sCodeLine = "DSFRAL_COPY8TOARR8( &nData, " + messageDataVarName + " );";
                        addCodeLine(sCodeLine, indentation);
                    }
                }
                else
                {
                    sCodeLine = messageDataVarName + " = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(message) + " )nData;";
                    addCodeLine(sCodeLine, indentation);
                }
            }

            // The update bit is read after the value is stored, with or without sign
            // extension.
            if (signalHasUpdateBit)
            {
                // The inner block declares a one-byte nData that shadows the outer one. The update
                // bit is read into it with the same endianness macro, and the UpdateBit assignment
                // below refers to this shadowing variable.
                addCodeLine("{", indentation++);

                BasicDataType baseType = new BasicDataType("UInt8", 8);
                Variable variable = new Variable(baseType, "nData", 0);

                sCodeLine = variable.GetDeclarationString() + ";";
                addCodeLine(sCodeLine, indentation);

                if (accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(frameCache.RelatedFrame).HasValue != false)
                {
                    Convert.ToBoolean((bool)accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(frameCache.RelatedFrame));
                }

                String messageFrameInterpreter = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( ";
                if (signalInstanceEndianess == EEndianessType.Big)
                {
                    messageFrameInterpreter = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHEBE( ";
                }

                // The update bit is read as a one-bit field at its corrected position.
                sCodeLine = messageFrameInterpreter + frameDataName + ", " + variable + ", " + updateBitPosition + ", " + 1 + ");";
                addCodeLine(sCodeLine, indentation);

                sCodeLine = message.Identifier + "." + ((MessageType)message.DataType).UpdateBit.Identifier + " = (UInt32) " + messageDataName + ";";
                addCodeLine(sCodeLine, indentation);
                addCodeLine("}", --indentation);
            }
                        
            // Physical conversion code is added only when the configuration root selects the
            // flat-code-file conversion layer and the message type has a physical value.
            if( DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First(), accessorObj) == EPhysicalDataTypeConversionLayer.FlatCodeFile &&
                ((MessageType)message.DataType).PhysValue != null)
            {
                Variable msgValue = ((MessageType)message.DataType).Value;
                Variable physValue = ((MessageType)message.DataType).PhysValue;
                sCodeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(message, msgValue, physValue, accessorObj);
                addCodeLine(sCodeLine, indentation);
            }

            // The closing order mirrors the openings: invalid-value else, nData block, RXUpdate
            // check, then the CRC else.
            if( generateSignalValInvalidationCode )
            {
                addCodeLine("}", --indentation);
            }

            addCodeLine("}", --indentation);
            addCodeLine("}", --indentation);

            if (crcvar != null)
            {
                addCodeLine("}", --indentation);
            }
        }
        /// \brief Generates the code for packing a signal into a frame: the transmit counterpart of GenerateSignalUnpack.
        /// The message value is copied into a local nData as wide as the coded length and written into the frame cache
        /// at the corrected start bit; a message with TxSL fields first takes its value from them.
        internal static void GenerateSignalPack(IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, IObjectBase HILSignalInstance, FrameRelatedAPI function, FrameVariable frameCache, int indentation, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            // Packing emits no RXUpdate, CRC, update-bit or invalid-value code; it uses only the
            // value, its width and its corrected position.
            String sCodeLine;
            IFormatProvider provider = CultureInfo.GetCultureInfo("en-US");
            IObjectBase managementSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
            IObjectBase managementSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();
            IObjectBase signal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(managementSignal).First();
            IObjectBase matrixCoding = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(signal).First();

            EEndianessType signalInstanceEndianess = accessorObj.KMatrixSignaInstancelIfc.Data.Endianess.GetValue(managementSignalInstance).Value;
            UInt32 signalLength = Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(matrixCoding).Value, provider);
            UInt32 startBitPosition = Convert.ToUInt32(accessorObj.KMatrixSignaInstancelIfc.Data.BitPosition.GetValue(managementSignalInstance).Value.ToString(), provider);

            // The same correction as in the unpack, here using the K-matrix data passed in by the
            // caller.
            CorrectStartBitPosition(kMatrixData, ref startBitPosition, signalLength, signalInstanceEndianess, accessorObj);

            // As in the unpack, a position inside a sub-frame is moved by the sub-frame's corrected offset.
            if (fibexPlusMode && accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(managementSignalInstance).Count() > 0)
            {
                IObjectBase matrixSubFrame = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(managementSignalInstance).First();
                UInt32 offsetInCurrentSubFrame = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.BitPosition.GetValue(matrixSubFrame).Value);
                EEndianessType endianess = accessorObj.KMatrixSubFrameIfc.Data.Endianess.GetValue(matrixSubFrame).Value;
                UInt32 length = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.Length.GetValue(matrixSubFrame).Value);

                CorrectStartBitPosition(kMatrixData, ref offsetInCurrentSubFrame, length, endianess, accessorObj);
                startBitPosition += offsetInCurrentSubFrame;
            }

            // The send side of a message that is also received is the message itself; its twin is the receive side.
            MessageVariable message = frameCache.MessageVariables.FirstOrDefault(messageVar => object.ReferenceEquals(messageVar.RelatedHILSignal, managementSignal));
            // Without a matching message, nothing is emitted and no brace is opened, so the
            // caller's indentation is unaffected.
            if (message == null)
            {
                return;
            }

            string frameDataName = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).Data.Identifier;
            string messageDataVarName = message.Identifier + "." + ((MessageType)message.DataType).Value.Identifier;
            string nDataType;

            // The width of nData follows the same rules as in the unpack, so both directions use
            // the same local type for a given coding.
            if (signalLength > 32)
            {
                nDataType = SignalDataTypeChecker.Is64bitMessage(message) ? "UInt64" : "Float64";
            }
            else if (signalLength > 16)
            {
                if (SignalDataTypeChecker.GetSignalDataTypeDeclaration(message).CompareTo("Float32") == 0)
                {
                    nDataType = "Float32";
                }
                else
                {
                    nDataType = SignalDataTypeChecker.IsMsgAnIntVariable(message) ? "Int32" : "UInt32";
                }
            }
            else if (signalLength > 8)
            {
                nDataType = SignalDataTypeChecker.IsMsgAnIntVariable(message) ? "Int16" : "UInt16";
            }
            else
            {
                nDataType = SignalDataTypeChecker.IsMsgAnIntVariable(message) ? "Int8" : "UInt8";
            }

            // This block scopes nData to a single pack.
            addCodeLine("{", indentation++);
            addCodeLine(nDataType + " nData;", indentation);

            RealChecksBuilder.GenerateIntegrityCheck(virtualCode, addCodeLine, message, indentation);

            // indentation is passed by reference, so any level left by the TxSL assignment carries
            // into the lines that follow.
            if (((MessageType)message.DataType).TXSLValue != null)
            {
                GenerateSLValueAssignment(message, addCodeLine, ref indentation, true, accessorObj);
            }

            // A 64-bit message value is an array of eight bytes: its leading bytes are copied into nData, the reverse
            // of the DSFRAL_COPYnTOARR8 copy of the unpack.
            if (SignalDataTypeChecker.Is64bitMessage(message))
            {
                // Only sizeof(nData) bytes are copied, for example four for a UInt32.
                sCodeLine = "memcpy( &nData, " + messageDataVarName + ", sizeof( nData ) );";
            }
            else
            {
                sCodeLine = "nData = ( " + nDataType + " )" + messageDataVarName + ";";
            }
            addCodeLine(sCodeLine, indentation);

            // The call writes signalLength bits of nData at the corrected start bit. With position
            // 20 and length 12 it ends in "nData, 20, 12 );".
            if (signalInstanceEndianess == EEndianessType.Little)
            {
                sCodeLine = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE( ";
            }
            else
            {
                sCodeLine = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHEBE( ";
            }
            sCodeLine += frameDataName + ", nData, " + startBitPosition + ", " + signalLength + " );";
            addCodeLine(sCodeLine, indentation);

            // Closes the block opened before the nData declaration, returning the indentation to
            // the caller's level.
            addCodeLine("}", --indentation);
        }
    }
}
