/*
 * Emits, through the addCodeLine callback, generated code that checks whether a transmit frame's
 * stored cycle position has been reached and, if so, schedules its next transmission. The frame
 * cache's stored high/low cycle pair is compared with the current CycleHi/CycleLo. Dynamic FlexRay
 * frames get an extra enable test, and their enable value can first be passed through a
 * manipulation API call. Inside the emitted block, the next due cycle is computed either per
 * multiplexed subframe switch code or per transmission mode 0 and 1, the latter handled by
 * GenerateTMSpecificDynamicCyclicCountersPart. The block ends by setting TimingMatch to 1, and the
 * method finishes at the indentation it was given.
 */
using System;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using System.Resources;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static partial class RealFrameRelatedAPIBuilder
    {
        /// <summary>
        /// This method generates the dynamic cyclic counters check and apropriate assignment code.
        /// This function covers following requirements. 
        /// ECU_FR_MM_M7_DynamicCounters_0001 
        /// ECU_FR_MM_M7_DynamicCounters_0002
        /// </summary>
        /// <param name="kMatrixData">The reference to the KMatrix Data.</param>
        /// <param name="IPDUCache">The IPDU variable that holds the reference to the related frame.</param>
        /// <param name="TimingMatch">The Timing variable to set to 1 if the timing is OK.</param>
        /// <param name="CycleLo">The cycle variable that holds the information about the current cycle number.</param>
        /// <param name="CycleHi">The cycle variable that holds the information about the current repetition number.</param>
        /// <param name="TransmissionMode">The cycle variable that holds the information about current transmission mode.</param>
        /// <param name="addCodeLine">The method for adding new code line.</param>
        /// <param name="indentation">The initial indentation level.</param>
        /// <param name="accessorObj">ModelAccessors for BDAS.</param>
        private static void GenerateDynamicCyclicCountersCheck(
            IKMatrixData kMatrixData,
            FrameVariable IPDUCache,
            Variable TimingMatch,
            Variable CycleLo,
            Variable CycleHi,
            Variable TransmissionMode,
            AddCodeLine addCodeLine,
            int indentation,BDASAccessors accessorObj)
        {
            // Fixed en-US culture for the Convert calls below, so numeric conversions don't depend
            // on the machine's culture settings.
            IFormatProvider ifp = System.Globalization.CultureInfo.GetCultureInfo("en-US");

            IObjectBase ecuFrame = IPDUCache.RelatedFrame;
            IObjectBase pdu = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(ecuFrame).First();
            // Takes the first cluster top node, whose GdCycle later sets the basic cycle length;
            // First() throws if there are no top nodes.
            IObjectBase cluster = accessorObj.BusCfgClusterIfc.TopNodes.First();
            string tempCode;

            bool canBeIPDU = false;

            // Same relation query as for pdu: the frame referenced by the ECU frame. It is the
            // object used for the LPDU lookup, the multiplexer and the transmission-mode
            // triggering types.
            IObjectBase kMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(ecuFrame).First();
            IObjectBase kMatrixLPDU = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(kMatrixFrame).First();

            // The IsDynamicFlexRayFrame flag of the LPDU decides whether an IPDUEnable local is
            // declared and whether the emitted condition also tests it.
            canBeIPDU = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDU).Value;

            // IPDUEnable is only a descriptor used to print its declaration and identifier into
            // the generated code; nothing is emitted for it unless canBeIPDU is true.
            BasicDataType intType = new BasicDataType("UInt32", 32);
            Variable IPDUEnable = new Variable(intType, "IPDUEnable", 0);

            if (canBeIPDU == true)
            {
                addCodeLine(IPDUEnable.GetDeclarationString() + ";", indentation);

                // Copies the frame cache's Enable field into the local, so the emitted condition
                // tests the local rather than the cache field.
                tempCode = IPDUEnable + " = " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).Enable.Identifier + ";";
                addCodeLine(tempCode, indentation);

                // Only when a TX frame-enable manipulation control variable exists is the
                // manipulation function call emitted; the data variable is read from the cache
                // without its own null check.
                if (IPDUCache.RelatedTXFrameEnableManipulationControlVariable != null)
                {
                    ManipulationControlVariable manipulationControlVariableFrameRef = IPDUCache.RelatedTXFrameEnableManipulationControlVariable;
                    ManipulationDataVariable manipulationDataVariable = IPDUCache.RelatedTXFrameEnableManipulationDataVariable;
                    DataManipulationAPI maniAPI = manipulationDataVariable.RelatedManipulationAPIFunction;

                    string parameter1 = "&" + manipulationControlVariableFrameRef.Identifier;
                    string parameter2 = "&" + IPDUEnable.Identifier;
                    // Passes the addresses of the control variable and of the local IPDUEnable.
                    // The call is emitted after the assignment and before the if, so its effect on
                    // IPDUEnable is what the condition tests.
                    maniAPI.GenerateCall(addCodeLine, indentation, parameter1, parameter2);
                }
            }

            // The emitted test is true when the stored (CycleHi, CycleLo) pair is at or before the
            // current pair, compared high part first. Stored (3,10) against current (3,12) passes,
            // while stored (4,0) against current (3,63) fails.
            tempCode = "if ( ( " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier
             + " < " + CycleHi.Identifier + " ||";

            addCodeLine(tempCode, indentation);
            // Continuation lines of the condition are indented three levels deeper; post-increment
            // passes the current level to addCodeLine before changing it.
            indentation = indentation + 3;

            tempCode = " ( " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier
                 + " == " + CycleHi.Identifier + " &&";
            addCodeLine(tempCode, indentation++);


            // For a dynamic frame the closing parentheses leave the expression open for the "&&
            // IPDUEnable == 1" term; otherwise the condition closes here.
            if (canBeIPDU)
            {
                tempCode = " " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier
                    + " <= " + CycleLo.Identifier + " ) ) &&";
                addCodeLine(tempCode, indentation--);

                tempCode = IPDUEnable.Identifier + " == 1 ) ";
                addCodeLine(tempCode, indentation);
            }
            else
            {
                tempCode = " " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier
                    + " <= " + CycleLo.Identifier + " ) ) )";
                addCodeLine(tempCode, indentation--);
            }

            // Undoes the +3; the ++/-- pairs above cancel, so indentation is back at the starting
            // level for the opening brace.
            indentation = indentation - 3;

            addCodeLine("{", indentation++);

            //set the new timings for the frame
            //first of all store the basic cycle
            double basicCycle = accessorObj.BusCfgClusterIfc.Data.GdCycle.GetValue(cluster).Value / 1000.0;

            // Multiplexed frames get per-subframe timing keyed by the emitted switch code; other
            // frames get per-transmission-mode timing.
            if (FrameRelatedChecker.HasFrameAMultiplexer(ecuFrame, accessorObj) == true)
            {
                IObjectBase omFrame = kMatrixFrame;

                EFrameTriggeringType ftt = FrameRelatedChecker.GetFrameTriggeringType(
                    kMatrixData, omFrame, IPDUCache, EFrameDirection.Tx, accessorObj);

                // Only the four static multiplexer triggering types with a multiplexer child emit
                // the switch. In any other case the block contains only the TimingMatch
                // assignment.
                if ((ftt == EFrameTriggeringType.Static_PeriodicIfMux
                     || ftt == EFrameTriggeringType.Static_PeriodicInMuxCycle
                     || ftt == EFrameTriggeringType.Static_SingleShotIfMux
                     || ftt == EFrameTriggeringType.Static_SingleShotInMuxCycle)
                    && accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(omFrame).Count() > 0)
                {
                    IObjectBase frameMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(omFrame).First();
                    string switchVarName = "nData";

                    uint muxLength = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(frameMux).Value, ifp);

                    string theMuxSwitchName = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).SwitchCode.Identifier;
                    string muxType = string.Empty;

                    // Width of the emitted switch variable follows the multiplexer length: 17 to
                    // 32 gives UInt32, 9 to 16 gives UInt16, 8 or less gives UInt8. A length of
                    // 12, for example, gives UInt16.
                    if (muxLength > 16)
                    {
                        muxType = "UInt32";
                    }
                    else if (muxLength > 8)
                    {
                        muxType = "UInt16";
                    }
                    else
                    {
                        muxType = "UInt8";
                    }

                    tempCode = muxType + " " + switchVarName + ";";
                    addCodeLine(tempCode, indentation);

                    tempCode = switchVarName + " = (" + muxType + ")" + theMuxSwitchName + ";";
                    addCodeLine(tempCode, indentation);

                    // When manipulation is configured with a constant switch code, the emitted
                    // code replaces nData with that constant, but only while the source switch
                    // equals 1 and the constant frame enable is non-zero.
                    if (IPDUCache.RelatedTXFrameEnableManipulationControlVariable != null
                        && ((dsftcomFrameEnableManipulationData)IPDUCache.RelatedTXFrameEnableManipulationDataVariable.DataType).ConstantSwitchCode != null)
                    {
                        tempCode = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(
                        IPDUCache.RelatedTXFrameEnableManipulationControlVariable, ".") + " == 1" + " &&";
                        addCodeLine(tempCode, indentation++);

                        tempCode = RealDataManipulationLayerBuilder.GetConstantFrameEnableIdentifier(
                            IPDUCache.RelatedTXFrameEnableManipulationDataVariable, ".") + " != 0" + ")";
                        addCodeLine(tempCode, indentation--);

                        addCodeLine("{", indentation++);

                        tempCode = switchVarName + " = (" + muxType + ")" + RealDataManipulationLayerBuilder.GetConstantFrameEnableMuxSwitchIdentifier(
                            IPDUCache.RelatedTXFrameEnableManipulationDataVariable, ".") + ";";
                        addCodeLine(tempCode, indentation);

                        // Assigning indentation - 1 both closes the emitted if block and restores
                        // the level used before it.
                        addCodeLine("}", indentation = indentation - 1);
                    }


                    tempCode = "switch(" + switchVarName + ")";
                    addCodeLine(tempCode, indentation);
                    addCodeLine("{", indentation++);

                    // One case label is emitted per subframe that passes the filters below;
                    // subframes without a case leave the stored cycle values unchanged in the
                    // generated switch.
                    foreach (IObjectBase omSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(frameMux))
                    {
                        // ignore the static frames
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(omSubFrame).Value == ESubPDUType.Static)
                            continue;

                        // get the current frameTriggering
                        EFrameTriggeringType subFrameTriggeringType = FrameRelatedChecker.GetFrameTriggeringType(
                            kMatrixData, omSubFrame, IPDUCache, EFrameDirection.Tx, accessorObj);
                        // Only these four dynamic triggering types reschedule the frame; static
                        // subframes were already skipped above.
                        if (subFrameTriggeringType == EFrameTriggeringType.Dynamic_Cyclic
                            || subFrameTriggeringType == EFrameTriggeringType.Dynamic_Cyclic_Immediate
                            || subFrameTriggeringType == EFrameTriggeringType.Dynamic_Cyclic_SingleShot
                            || subFrameTriggeringType == EFrameTriggeringType.Dynamic_SingleShot_Immediate)
                        {
                            // subFrame has to be send cyclic

                            int subFrameCode = Convert.ToInt32(accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(omSubFrame).Value);
                            tempCode = "case (" + subFrameCode.ToString() + "):";
                            addCodeLine(tempCode, indentation++);


                            //set new repetition
                            double repetition;
                            // The parameter name reported for the TX direction selects whether
                            // channel 1's RepeatingTimeRange or the Ch2 value is read.
                            string repetitionCh = FrameRelatedChecker.GetFrameRepeatingTimeRangeParameterName_WoT(
                            ecuFrame, EFrameDirection.Tx);
                            if (repetitionCh.Equals("RepeatingTimeRange"))
                                repetition = (accessorObj.KMatrixSubFrameIfc.Data.RepeatingTimeRange.GetValue(omSubFrame).Value * 1000.0);
                            else
                                repetition = (accessorObj.KMatrixSubFrameIfc.Data.RepeatingTimeRangeCh2.GetValue(omSubFrame).Value * 1000.0);

                            // Number of basic cycles until the next send. With GdCycle 5000,
                            // basicCycle is 5.0. A RepeatingTimeRange of 0.02 gives a repetition
                            // of 20.0, so tickOffset is 4. Convert.ToUInt32 rounds to the nearest
                            // integer and throws on negative input.
                            uint tickOffset = Convert.ToUInt32(repetition / basicCycle, ifp);

                            tempCode = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " = ";
                            addCodeLine(tempCode, indentation++);

                            // The emitted assignments advance the stored position by tickOffset,
                            // with the low counter wrapping at 64 and carrying into the high
                            // counter. For CycleLo 62 and tickOffset 4, the high value becomes
                            // CycleHi + 1 and the low value (62+4)%64 = 2.
                            tempCode = CycleHi.Identifier +
                                "+ (UInt32)( ( (Float64)" + CycleLo.Identifier + "+ " + tickOffset + ") / 64 );";
                            addCodeLine(tempCode, indentation--);


                            tempCode = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " = ";
                            addCodeLine(tempCode, indentation++);

                            tempCode = "( " + CycleLo + " + " + tickOffset + " ) % 64;";
                            addCodeLine(tempCode, indentation--);

                            tempCode = "break;";
                            // The post-decrement after break returns to the case-label level for
                            // the next subframe.
                            addCodeLine(tempCode, indentation--);
                        }
                    }

                    addCodeLine("}", indentation = indentation - 1);
                }
            }
            else
            {
                // Placeholder only; it is overwritten for each transmission mode before being
                // tested.
                EFrameTriggeringType ftt = EFrameTriggeringType.Static_Cyclic;

                tempCode = "switch(" + TransmissionMode.Identifier + ")";
                addCodeLine(tempCode, indentation);
                addCodeLine("{", indentation++);

                //TRANSMISSION_MODE_O1
                tempCode = "case 0 :";
                addCodeLine(tempCode, indentation++);

                ftt = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(
                    kMatrixData, kMatrixFrame, IPDUCache, EFrameDirection.Tx, 0, accessorObj);

                if (ftt == EFrameTriggeringType.Dynamic_Cyclic
                     || ftt == EFrameTriggeringType.Dynamic_Cyclic_Immediate
                     || ftt == EFrameTriggeringType.Dynamic_Cyclic_SingleShot
                     || ftt == EFrameTriggeringType.Dynamic_SingleShot_Immediate)
                {
                    // indentation is passed by value, so the helper's own level changes do not
                    // affect the break emitted next.
                    GenerateTMSpecificDynamicCyclicCountersPart(IPDUCache, CycleLo, CycleHi,
                    addCodeLine, indentation, kMatrixFrame, 0, basicCycle, accessorObj);
                }

                // A break is emitted for each mode even when no timing code was generated, giving
                // an empty case.
                tempCode = "break;";
                addCodeLine(tempCode, indentation--);

                //TRANSMISSION_MODE_O2
                tempCode = "case 1 :";
                addCodeLine(tempCode, indentation++);

                ftt = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(
                    kMatrixData, kMatrixFrame, IPDUCache, EFrameDirection.Tx, 1, accessorObj);

                if (ftt == EFrameTriggeringType.Dynamic_Cyclic
                     || ftt == EFrameTriggeringType.Dynamic_Cyclic_Immediate
                     || ftt == EFrameTriggeringType.Dynamic_Cyclic_SingleShot
                     || ftt == EFrameTriggeringType.Dynamic_SingleShot_Immediate)
                {
                    GenerateTMSpecificDynamicCyclicCountersPart(IPDUCache, CycleLo, CycleHi,
                    addCodeLine, indentation, kMatrixFrame, 1, basicCycle, accessorObj);
                }

                tempCode = "break;";
                addCodeLine(tempCode, indentation--);

                // Closes the transmission-mode switch. Afterwards indentation is one level inside
                // the outer block, the same level the multiplexer branch leaves.
                addCodeLine("}", indentation--);
            }
            addCodeLine("", indentation);

            // Emitted inside the outer if block for every branch, so the generated code sets
            // TimingMatch only when the cycle check passes.
            tempCode = TimingMatch.Identifier + " = " + "1;";
            addCodeLine(tempCode, indentation);

            // Returns to the starting indentation and closes the block opened after the cycle
            // condition.
            addCodeLine("}", indentation = indentation - 1);

        }
    }
}
