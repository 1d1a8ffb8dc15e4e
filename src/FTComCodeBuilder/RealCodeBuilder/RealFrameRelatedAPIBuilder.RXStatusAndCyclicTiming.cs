/*
 * Emits C-style source lines through an AddCodeLine callback for two parts of a frame's generated
 * API: the receive-status update and the cyclic timing check. For the receive update, the frame
 * cache variable and the bus configuration relations are walked to find each signal instance. The
 * message variable that matches each instance gets a line setting its RXUpdate flag and, when one
 * exists, a line incrementing its counter. Signals in static multiplexed sub-frames are instead
 * wrapped in a generated switch on the frame's switch code, with one case per sub-frame. The
 * timing part emits a function body that clears a result local, hands the actual check to one of
 * two generators and returns the result; a helper emits code that advances the cycle high and low
 * values by a repetition time.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    using System;
    using System.Globalization;
    using System.Linq;
    using TorneTec.Hbc.Data;
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

    /// <summary>
    /// Static class, used to build the real frame related API code.
    /// </summary>
    static partial class RealFrameRelatedAPIBuilder
    {
        /// <summary>
        /// Generates the frame related API code
        /// update the corresponding rx status vairable.
        /// </summary>
        /// <param name="addCodeLine">the destination coder</param>
        /// <param name="indentation">the indentation in the source code</param>
        private static void GenerateFrameRelatedSignalRXStatusUpdate(
             torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData kMatrixData,
             AddCodeLine addCodeLine,
             FrameRelatedAPI function,
             int indentation,
             BDASAccessors accessorObj)
        {
            string lineString;
            FrameVariable RelatedFrameCacheVariable = function.RelatedFrameCacheVariable;

            Variable param_Status;
            function.ParametersCollection.TryGetValue("MsgStatus", out param_Status);

            TorneTec.Hbc.Data.IObjectBase ECUFrame = RelatedFrameCacheVariable.RelatedFrame;
            // The matrix counterpart of the ECU frame is the first ECUFrameRef child; First throws
            // InvalidOperationException if there is none. It is used only later, for the
            // triggering type and the multiplexer lookup.
            TorneTec.Hbc.Data.IObjectBase kFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(ECUFrame).First();
            // Each bus signal instance of the ECU frame is visited once here. Only instances
            // outside any sub-frame or inside a dynamic sub-frame get an unconditional update,
            // because their presence does not depend on the received switch code.
            foreach (TorneTec.Hbc.Data.IObjectBase busSignalInstance in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(ECUFrame))
            {
                TorneTec.Hbc.Data.IObjectBase kSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(busSignalInstance).First();

                bool includeSignalInstance = false;

                // An instance with no parent sub-frame lies in the plain, non-multiplexed part of
                // the frame, so it is always included.
                if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kSignalInstance).Count() == 0)
                {
                    includeSignalInstance = true;
                }
                else
                {
                    TorneTec.Hbc.Data.IObjectBase subFrame = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kSignalInstance).First();
                    // SubPDUType is nullable, and reading Value on a sub-frame without a type
                    // throws InvalidOperationException. Static sub-frames are left out here and
                    // handled by the switch generated further down.
                    ESubPDUType? SubPDUType = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(subFrame);
                    if (SubPDUType.Value == ESubPDUType.DYNAMIC)
                    {
                        //dynamic Signalinstance
                        includeSignalInstance = true;
                    }
                }

                if (includeSignalInstance)
                {
                    // The owning signal is compared with each message's RelatedHILSignal by
                    // reference identity, not by name.
                    TorneTec.Hbc.Data.IObjectBase kSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(busSignalInstance).First();
                    MessageVariable currMessage = null;
                    // Only the first message bound to the signal is used, because the break after
                    // a match ends the search. If no message matches, currMessage stays null and
                    // nothing is emitted for this signal.
                    foreach (MessageVariable message in RelatedFrameCacheVariable.MessageVariables)
                    {
                        if (ReferenceEquals(message.RelatedHILSignal, kSignal))
                        {

                            if (message.Direction == EDirection.RECEIVE || message.Direction == EDirection.BOTH)
                            {

                                // A BOTH message keeps its receive-side state in its twin, so both
                                // generated lines address the twin's identifier instead of the
                                // message's own.
                                if (message.Direction == EDirection.BOTH)
                                    currMessage = message.TwinMessage;
                                else
                                    currMessage = message;

                                lineString = currMessage.Identifier + "." + ((MessageType)currMessage.DataType).RXUpdate.Identifier + " = 1;";
                                addCodeLine(lineString, indentation);
                            }
                            else
                            {
                                // Clearing currMessage keeps a send-only message from getting the
                                // counter increment below.
                                currMessage = null;
                            }

                            break;
                        }

                    }

                    // The counter member of the message type is optional; when it is null, only
                    // the RXUpdate line is generated.
                    if (currMessage != null && ((MessageType)currMessage.DataType).Counter != null)
                    {
                        lineString = currMessage.Identifier + "." + ((MessageType)currMessage.DataType).Counter.Identifier + " += 1;";
                        addCodeLine(lineString, indentation);
                    }

                }
            }

            {
                // The triggering type decides whether a multiplexer switch is generated at all.
                // Any type not listed in the cases falls to default, so nothing is added after the
                // first loop.
                EFrameTriggeringType triggeringType = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, kFrame, RelatedFrameCacheVariable, EFrameDirection.SEND, accessorObj);
                switch (triggeringType)
                {
                    case EFrameTriggeringType.FrameStatic:
                    case EFrameTriggeringType.PeriodicMultiplexerFrame:
                    case EFrameTriggeringType.EventSignalMultiplexerFrame:
                    case EFrameTriggeringType.DynamicPartSizeMultiplexerFrame:
                    case EFrameTriggeringType.DynamicPartSize1Multiplexed:
                    case EFrameTriggeringType.DynamicPartCountMultiplexerFrame:
                    case EFrameTriggeringType.DynamicPartCount1Multiplexed:
                    case EFrameTriggeringType.DynamicPartSizeMultiplexerFrameWithPredecessor:
                    case EFrameTriggeringType.DynamicPartSize1MultiplexedWithPredecessor:
                        // Even for a multiplexer triggering type, the switch is emitted only when
                        // the matrix frame really has a multiplexer child, and only its first
                        // multiplexer is used.
                        if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(kFrame).Count() > 0)
                        {

                            TorneTec.Hbc.Data.IObjectBase kMultiplexer = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(kFrame).First();

                            // The generated switch reads the frame cache's SwitchCode member, so
                            // at run time only the signals of the sub-frame actually received get
                            // their flags set.
                            lineString = "switch(" + RelatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)RelatedFrameCacheVariable.DataType).SwitchCode.Identifier + ")";

                            addCodeLine(lineString, indentation);

                            // start switch block
                            addCodeLine("{", indentation++);

                            // Dynamic sub-frames are skipped here because the first loop already
                            // updates their signals unconditionally.
                            foreach (IObjectBase kSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMultiplexer))
                            {
                                // we are only looking for static frames, dynamic ones are still the same
                                if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(kSubFrame).Value != ESubPDUType.DYNAMIC)
                                {

                                    // caseCount is a per-sub-frame marker: 0 means no label has
                                    // been written yet, 1 means the case is open, and 2 means its
                                    // break has been written. A sub-frame none of whose instances
                                    // are found in the ECU frame produces no case at all.
                                    uint caseCount = 0;

                                    // The sub-frame relations are cast to the abstract frame
                                    // relations interface to reach its signal instance children.
                                    foreach (IObjectBase kSignalInstance in ((torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixAbstractFrameRelations)accessorObj.KMatrixSubFrameIfc.Relations).IsParentOfKMatrixSignalInstance.Children(kSubFrame))
                                    {


                                        // we are only looking for valid signal instances, only use those that are part of our helper real DB signal instances
                                        TorneTec.Hbc.Data.IObjectBase busSignalInstance = null;

                                        // A linear search over the ECU frame's bus signal
                                        // instances looks for the one whose ECU reference is this
                                        // exact sub-frame instance. An instance without a
                                        // counterpart leaves busSignalInstance null and is
                                        // skipped.
                                        foreach (TorneTec.Hbc.Data.IObjectBase instance in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(ECUFrame))
                                        {
                                            if (ReferenceEquals(accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(instance).First(), kSignalInstance))
                                            {
                                                busSignalInstance = instance;
                                                break;
                                            }
                                        }

                                        if (busSignalInstance != null)
                                        {
                                            // The label is written on the first matching instance
                                            // only, so an empty sub-frame leaves no dangling
                                            // label.
                                            if (caseCount == 0)
                                            {
                                                // The sub-frame's switch code becomes the label, so
                                                // a switch code of 3 yields "case (3):". Reading
                                                // Value throws InvalidOperationException if the
                                                // switch code is unset.
                                                string caseID = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(kSubFrame).Value.ToString();
                                                lineString = "case (" + caseID + "):";
                                                addCodeLine(lineString, indentation++);
                                                caseCount = 1;
                                            }
                                            // we found a signal instance in our DB that belongs to our frame, do the same thing as with any other signal
                                            TorneTec.Hbc.Data.IObjectBase kSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(busSignalInstance).First();

                                            // From here on, the per-signal update follows the
                                            // first loop: first reference match, the twin for
                                            // BOTH, and no lines for send-only messages.
                                            MessageVariable currMessage = null;
                                            foreach (MessageVariable message in RelatedFrameCacheVariable.MessageVariables)
                                            {
                                                if (ReferenceEquals(message.RelatedHILSignal, kSignal))
                                                {
                                                    // RX or both?
                                                    if (message.Direction == EDirection.RECEIVE || message.Direction == EDirection.BOTH)
                                                    {
                                                        //if both is set, use the reverse direction message for RXUpdate
                                                        if (message.Direction == EDirection.BOTH)
                                                            currMessage = message.TwinMessage;
                                                        else
                                                            currMessage = message;

                                                        lineString = currMessage.Identifier + "." + ((MessageType)currMessage.DataType).RXUpdate.Identifier + " = 1;";
                                                        addCodeLine(lineString, indentation);
                                                    }
                                                    else
                                                    {
                                                        currMessage = null;
                                                    }

                                                    break;
                                                }

                                            }

                                            // As above, the counter increment is emitted only for
                                            // a receiving message whose type has a counter.
                                            if (currMessage != null && ((MessageType)currMessage.DataType).Counter != null)
                                            {
                                                lineString = currMessage.Identifier + "." + ((MessageType)currMessage.DataType).Counter.Identifier + " += 1;";
                                                addCodeLine(lineString, indentation);
                                            }
                                        }
                                    }

                                    // The pre-decrement puts break back at the level of the case
                                    // label, undoing the increment made when the label was
                                    // written.
                                    if (caseCount == 1)
                                    {  // end case
                                        addCodeLine("break;", --indentation);
                                        caseCount = 2;
                                    }
                                }

                            }

                            // end switch block
                            addCodeLine("}", --indentation);
                        }

                        // This break ends the C# case in this generator; it is not part of the
                        // generated code.
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Generates the frame related API func_frame_check_and_change_cyclic_timing
        /// </summary>
        private static void GenerateInternalCheckAndChangeCyclicTiming(
            torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData kMatrixData,
            AddCodeLine addCodeLine,
            FrameRelatedAPI function,
            int indentation,
            BDASAccessors accessorObj)
        {
            string lineString;
            FrameVariable IPDUCache = function.RelatedFrameCacheVariable;

            // The result local is read with the indexer, so the function must define TimingMatch.
            // The three parameters below are looked up by their generated names, and the success
            // of each lookup is not checked.
            Variable local_Result = function.LocalVariablesCollection["TimingMatch"];

            Variable param_Timing;
            function.ParametersCollection.TryGetValue("curr_cycle_lo_value", out param_Timing);
            Variable param_TimingOffset;
            function.ParametersCollection.TryGetValue("curr_cycle_hi_value", out param_TimingOffset);
            Variable param_ModeType;
            function.ParametersCollection.TryGetValue("transmission_mode", out param_ModeType);



            // The result starts at 0 in the generated code and stays 0 unless the delegated check
            // code assigns it.
            lineString = local_Result.Identifier;
            lineString += " = 0;";
            addCodeLine(lineString, indentation);

            addCodeLine("", indentation);

            // When the matrix has transmission modes, the transmission_mode parameter is passed on
            // as well; otherwise the _WoT variant is called without it.
            if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
            {
                GenerateDynamicCyclicCountersCheck(kMatrixData, IPDUCache, local_Result, param_Timing, param_TimingOffset, param_ModeType, addCodeLine, indentation, accessorObj);
            }
            else
            {
                GenerateDynamicCyclicCountersCheck_WoT(kMatrixData, IPDUCache, local_Result, param_Timing, param_TimingOffset, addCodeLine, indentation, accessorObj);
            }

            addCodeLine("", indentation);
            // The generated function ends by returning the result local, after the check code
            // emitted above.
            lineString = "return ";
            lineString += local_Result.Identifier;
            lineString += ";";
            addCodeLine(lineString, indentation);

        }

        /// <summary>
        /// Function used to generate the TM specific cyclic counter code per signal instance.
        /// </summary>
        /// <param name="gdCycle">gdCycle in ms</param>
        private static void GenerateTMSpecificDynamicCyclicCountersPart(FrameVariable IPDUCache,
                                                                    Variable CycleLo, Variable CycleHi,
                                                                    AddCodeLine addCodeLine, int indentation,
                                                                    TorneTec.Hbc.Data.IObjectBase ECUFrame, uint UserDefinedTM, double gdCycle,
                                                                    BDASAccessors accessorObj)
        {

            string lineString;
            // The en-US culture is passed as the format provider to the conversion below.
            IFormatProvider provider = CultureInfo.GetCultureInfo("en-US");

            // The repeating time is returned in seconds and multiplied by 1000 so that it is in
            // ms, the same unit as gdCycle.
            double tmpRepeatingCycle = FrameRelatedChecker.GetFrameRepeatingTimeRange(UserDefinedTM, ECUFrame, accessorObj) * 1000; //[ms]
            // The offset is a number of bus cycles. For example, a 20 ms repetition with a gdCycle
            // of 5 ms gives 20 / 5 = 4 cycles. Convert.ToUInt32 rounds a fractional
            // quotient to the nearest integer instead of truncating it.
            uint timingOffset = Convert.ToUInt32(tmpRepeatingCycle / gdCycle, provider);

            //Cycle_Hi_Value = Cycle_Hi+((Cycle_Lo+TimingOffset)/64);
            lineString = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " = ";

            // The post-increment writes the assignment target at the current level and its
            // right-hand side one level deeper. The indentation-- on the next call passes that
            // deeper level and then restores it.
            addCodeLine(lineString, indentation++);

            // The generated expression casts Cycle_Lo to Float64 before dividing and truncates
            // with (UInt32), which gives the integer quotient for non-negative values. For
            // Cycle_Lo 62 and an offset of 4, (62 + 4) / 64 = 1.03, which truncates to 1, so
            // Cycle_Hi advances by one. The 64 matches the 64 values of the FlexRay cycle counter.
            lineString = CycleHi.Identifier + " + (UInt32)( ( (Float64)" + CycleLo.Identifier + " + " + timingOffset + " ) / 64 );";

            addCodeLine(lineString, indentation--);

            //Cycle_Lo_Value = (Cycle_Lo+TimingOffset)%64;
            lineString = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " = ";

            // The low value is the remainder of the same sum. With Cycle_Lo 62 and an offset of 4,
            // (62 + 4) % 64 gives 2, so the high and low values together count the cycles that
            // pass the wrap.
            addCodeLine(lineString, indentation++);

            lineString = "( " + CycleLo + " + " + timingOffset + " ) % 64;";

            addCodeLine(lineString, indentation--);

        }

    }
}
