/*
 * Generates C source text for per-frame cache APIs, one line at a time through the addCodeLine
 * delegate at a given indentation level. The timing-check generator reads cluster, frame,
 * multiplexer and sub-frame settings through the BDASAccessors object and emits a block that
 * reschedules the frame's next send cycle and sets a match flag. The other generators only read
 * member identifiers from the frame cache's HALdsftcomFrame type and emit bodies that get or set
 * the update bits and the transmission mode selector. Indentation is passed by value, so each
 * generator tracks its own nesting with increments and decrements around each brace it emits.
 */
using System;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System.Globalization;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static partial class RealFrameRelatedAPIBuilder
    {
        /// <summary>
        /// Emits a C block guarded by a comparison of the cache's stored next-send cycle against
        /// the current CycleHi/CycleLo counters. Inside, the block computes the following send
        /// cycle and sets TimingMatch to 1. For dynamic frames the guard also needs the enable flag
        /// to equal 1. The First() calls throw InvalidOperationException if the PDU has no ECU
        /// frame, the frame has no K-matrix LPDU parent, or the cluster has no top node.
        /// </summary>
        private static void GenerateDynamicCyclicCountersCheck_WoT(IKMatrixData kMatrixData, FrameVariable IPDUCache, 
                                                                          Variable TimingMatch, Variable CycleLo, Variable CycleHi, AddCodeLine addCodeLine, int indentation, BDASAccessors accessorObj)
        {
            IFormatProvider format = CultureInfo.GetCultureInfo("en-US");

            IObjectBase relatedFrame = IPDUCache.RelatedFrame;
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedFrame).First();
            IObjectBase clusterObj = accessorObj.BusCfgClusterIfc.TopNodes.First();
            string commentStr;
            bool isDynamicFrame = false;
            // This query resolves the same ECU frame as relatedECUFrame. Its parent K-matrix LPDU
            // is then read only to decide whether the frame is dynamic.
            IObjectBase currentECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedFrame).First();
            IObjectBase currentKMatrixFrame = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(currentECUFrame).First();

            isDynamicFrame = (bool)accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(currentKMatrixFrame);
            BasicDataType type = new BasicDataType("UInt32", 32); 
            // The declaration and the enable copy below are emitted only for dynamic frames,
            // because only the dynamic guard reads this local.
            Variable ipduEnableLocal = new Variable(type, "IPDUEnable", 0);

            if (isDynamicFrame)
            {
                addCodeLine(ipduEnableLocal.GetDeclarationString() + ";", indentation);
                //copy enable info from chi to local to save time.
                commentStr = ipduEnableLocal + " = " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).Enable.Identifier + ";";
                addCodeLine(commentStr, indentation);

                // When a transmit-enable manipulation exists, the generated call receives the
                // addresses of the control variable and the local copy. It can therefore change
                // the local enable value used in the guard without touching the cache field.
                if (IPDUCache.RelatedTXFrameEnableManipulationControlVariable != null)
                {
                    ManipulationControlVariable manipulationControl = IPDUCache.RelatedTXFrameEnableManipulationControlVariable;
                    ManipulationDataVariable manipulationData = IPDUCache.RelatedTXFrameEnableManipulationDataVariable;
                    DataManipulationAPI dataManipulationAPI = manipulationData.RelatedManipulationAPIFunction;

                    string param1 = "&" + manipulationControl.Identifier;
                    string param2 = "&" + ipduEnableLocal.Identifier;

                    dataManipulationAPI.GenerateCall(addCodeLine, indentation, param1, param2);
                }
            }

            // The emitted guard is a lexicographic test (storedHi < CycleHi) || (storedHi ==
            // CycleHi && storedLo <= CycleLo). For example, stored (2, 60) fires at current (2,
            // 60), (2, 63) and (3, 0), but not at (2, 59).
            commentStr = "if ( " + "( " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " < " + CycleHi.Identifier + " ||";
            addCodeLine(commentStr, indentation);
            // The condition continuation lines are indented three or four levels deeper than the
            // if. The postfix and decrement steps, together with the -= 3 further down, bring the
            // indentation back to its starting value before the opening brace.
            indentation += 3;
            commentStr = " ( " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " == " + CycleHi.Identifier + " &&";
            addCodeLine(commentStr, indentation++);
            if (isDynamicFrame)
            { 
                // For dynamic frames this line closes only the cycle comparison and appends &&, so
                // the next emitted line can add the enable test and close the if.
                commentStr = " " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " <= " + CycleLo.Identifier + " ) ) &&";
                addCodeLine(commentStr, indentation--);
                commentStr = ipduEnableLocal.Identifier + " == 1 ) ";
                addCodeLine(commentStr, indentation);
            }
            else//not dynamic frame
            {
                // For other frames this line closes all three open parentheses, so the if has no
                // enable term.
                commentStr = " " + IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " <= " + CycleLo.Identifier + " ) ) )";
                addCodeLine(commentStr, indentation--);
            }

            indentation -= 3;
            addCodeLine("{", indentation++);

            // GdCycle divided by 1000 is the divisor used to turn repeating times into a number of
            // cycles. A GdCycle of 0 makes the later quotients infinite, and Convert.ToUInt32 then
            // throws OverflowException.
            double gdCycle_msec = (double)accessorObj.BusCfgClusterIfc.Data.GdCycle.GetValue(clusterObj).Value / 1000;

            // For TransmissionMode:
            if( ( FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, relatedECUFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCFrmCntPlChg )
                || ( FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, relatedECUFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCMuxPiggyback )
                || ( FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, relatedECUFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCMux )
                || ( FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, relatedECUFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCFrmCntCntDiv ) )
            {
                // The multiplexed path is taken only when the frame's triggering type is one of
                // the four listed above and the frame has a multiplexer. Otherwise control falls
                // through to the single repetition computed from the whole frame.
                if( accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children( relatedECUFrame ).Count() > 0 )
                {
                    IObjectBase currentKMatrixFrameMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children( relatedECUFrame ).First();

                    String nData = "nData";
                    // The multiplexer length sets the width of the emitted nData local. For
                    // example, 12 bits gives UInt16, 8 bits gives UInt8 and 17 bits gives UInt32.
                    Int32 muxLength = accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(currentKMatrixFrameMux).Value;
                    UInt32 muxLengthBits = Convert.ToUInt32( muxLength, format );
                    String framemux = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).SwitchCode.Identifier;
                    String nDataType;

                    if( muxLengthBits > 16 )
                        nDataType = "UInt32";
                    else if( muxLengthBits > 8)
                        nDataType = "UInt16";
                    else
                        nDataType = "UInt8";

                    commentStr = nDataType + " " + nData + ";";
                    addCodeLine( commentStr, indentation );

                    commentStr = nData + " = (" + nDataType + ")" + framemux + ";";
                    addCodeLine( commentStr, indentation );

                    // If the TX enable manipulation defines a constant switch code, the emitted
                    // code replaces nData with that constant. This happens only while the source
                    // switch is 1 and the constant frame enable is nonzero, so the case chosen
                    // below follows the constant instead of the cache's SwitchCode.
                    if( IPDUCache.RelatedTXFrameEnableManipulationControlVariable != null && ((dsftcomFrameEnableManipulationData)IPDUCache.RelatedTXFrameEnableManipulationDataVariable.DataType).ConstantSwitchCode != null )
                    {
                        commentStr = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(IPDUCache.RelatedTXFrameEnableManipulationControlVariable, ".") + " == 1 &&";
                        addCodeLine(commentStr, indentation++);
                        commentStr = RealDataManipulationLayerBuilder.GetConstantFrameEnableIdentifier(IPDUCache.RelatedTXFrameEnableManipulationDataVariable,".") + " != 0)";
                        addCodeLine(commentStr, indentation--);
                        addCodeLine("{", indentation++);
                        commentStr = nData + " = (" + nDataType + ")" + RealDataManipulationLayerBuilder.GetConstantFrameEnableMuxSwitchIdentifier(IPDUCache.RelatedTXFrameEnableManipulationDataVariable,".") + ";";
                        addCodeLine(commentStr, indentation);
                        addCodeLine("}", --indentation);
                    }

                    // The emitted switch gets one case per qualifying sub-frame, labelled with its
                    // switch code. A runtime nData that matches no case leaves both stored cycle
                    // counters unchanged.
                    commentStr = "switch(" + nData + ")";
                    addCodeLine( commentStr, indentation );
                    addCodeLine( "{", indentation++ );

                    foreach( IObjectBase currentSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children( currentKMatrixFrameMux ) )
                    {
                        ESubPDUType subPDUType = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(currentSubFrame).Value;
                        // Sub-frames of type ESPT_SUB_IN never get a case. Other sub-frames get
                        // one only if their triggering type is one of the four checked next.
                        if ( subPDUType != ESubPDUType.ESPT_SUB_IN )
                        {
                        if( FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, currentSubFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CycCntDueToRepTime
                            || FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, currentSubFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCMuxPiggyback
                            || FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, currentSubFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCFrmCntPlChg
                            || FrameRelatedChecker.GetFrameTriggeringType_WoT( kMatrixData, currentSubFrame, IPDUCache, EFrameDirection.TX, accessorObj ) == EFrameTriggeringType.CCFrmCntCntDiv )
                        {
                            Int32 swtichCode = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(currentSubFrame).Value;
                            String switchCodeSymbol = swtichCode.ToString();
                            commentStr = "case (" + switchCodeSymbol + "):";
                            addCodeLine( commentStr, indentation++ );
                            // The channel choice comes from the PDU, not the sub-frame. Any name
                            // other than "RepeatingTimeRange" selects the sub-frame's Ch2 value. A
                            // null repeating time throws when .Value is read.
                            String parameterName = FrameRelatedChecker.GetFrameRepeatingTimeRangeParameterName_WoT( relatedFrame, EFrameDirection.TX );
                            Double repeatingTimeRange;
                            if (parameterName.Equals("RepeatingTimeRange"))
                            {
                                Double? repeatingTime = accessorObj.KMatrixSubFrameIfc.Data.RepeatingTimeRange.GetValue(currentSubFrame);
                                repeatingTimeRange = repeatingTime.Value * 1000;
                            }
                            else
                            {
                                Double? repeatingTimeCh2 = accessorObj.KMatrixSubFrameIfc.Data.RepeatingTimeRangeCh2.GetValue(currentSubFrame);
                                repeatingTimeRange = repeatingTimeCh2.Value * 1000;
                            }
                            // Worked example: a repeating time of 0.02 becomes 20 after the
                            // multiplication. With GdCycle 5000, gdCycle_msec is 5, so
                            // cycleRep_new is 4. Convert.ToUInt32 rounds a fractional quotient to
                            // the nearest integer, with ties going to even.
                            UInt32 cycleRep_new = Convert.ToUInt32((double)repeatingTimeRange / gdCycle_msec, format);

                            commentStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " = ";
                            addCodeLine( commentStr, indentation++ );
                            // The emitted arithmetic treats the low counter as wrapping at 64 and
                            // carries into the high counter. For example, CycleLo 62 with a
                            // repetition of 4 gives high CycleHi + (UInt32)(66.0 / 64) = CycleHi +
                            // 1 and low 66 % 64 = 2.
                            commentStr = CycleHi.Identifier + "+ (UInt32)( ( (Float64)" + CycleLo.Identifier + "+ " + cycleRep_new + ") / 64 );";
                            addCodeLine( commentStr, indentation-- );

                            commentStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " = ";
                            addCodeLine( commentStr, indentation++ );
                            commentStr = "( " + CycleLo + " + " + cycleRep_new + " ) % 64;";
                            addCodeLine( commentStr, indentation-- );
                            // The break is emitted one level inside its case label. The decrement
                            // returns the indentation to the case level for the next sub-frame.
                            commentStr = "break;";
                            addCodeLine( commentStr, indentation-- );
                        }
                        }
                    }

                    // After the switch is closed, the goto skips the whole-frame repetition below.
                    // The multiplexed path therefore schedules only through its per-case
                    // assignments.
                    addCodeLine( "}", --indentation );

                    goto LABEL_GENERAL_FUNCTION;
                }
            }

            //For CycleLo and CycleHi
            Double frameRepeatingTime = -1;
            // If the frame's repeating time for the selected channel is null, frameRepeatingTime
            // keeps the sentinel -1.
            String frametimingParameterName = FrameRelatedChecker.GetFrameRepeatingTimeRangeParameterName_WoT( relatedFrame, EFrameDirection.TX );
            if ( frametimingParameterName.Equals( "RepeatingTimeRange" ) )
            {
                if( accessorObj.KMatrixFrameIfc.Data.RepeatingTimeRange.GetValue(relatedECUFrame) != null )
                { 
                    Double? repeatingTime = accessorObj.KMatrixFrameIfc.Data.RepeatingTimeRange.GetValue(relatedECUFrame);
                    frameRepeatingTime = repeatingTime.Value * 1000;
                }
            }
            else
            {
                if( accessorObj.KMatrixFrameIfc.Data.RepeatingTimeRangeCh2.GetValue(relatedECUFrame) != null )
                { 
                    Double? repeatingTimeCh2 = accessorObj.KMatrixFrameIfc.Data.RepeatingTimeRangeCh2.GetValue(relatedECUFrame);
                    frameRepeatingTime = repeatingTimeCh2.Value * 1000;
                }
            }

            UInt32 cycleRepetition;

            // With no repeating time, the configured CycleRepetition is used as the cycle count
            // directly and throws if it is also null. Otherwise the time is divided by
            // gdCycle_msec, for example 40 / 5 = 8 cycles.
            if( frameRepeatingTime == -1 )
            {
                Int32? cycleReptition = accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedECUFrame);
                cycleRepetition = Convert.ToUInt32( cycleReptition.Value, format );
            }
            else
                cycleRepetition = Convert.ToUInt32( frameRepeatingTime / gdCycle_msec, format );

            // These assignments use the same carry-into-high, modulo-64 arithmetic as the per-case
            // assignments in the multiplexed switch.
            commentStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleHiValue.Identifier + " = ";
            addCodeLine( commentStr, indentation++ );
            commentStr = CycleHi.Identifier + " + (UInt32)( ( (Float64)" + CycleLo.Identifier + " + " + cycleRepetition + " ) / 64 );";
            addCodeLine( commentStr, indentation-- );

            commentStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CycleLoValue.Identifier + " = ";
            addCodeLine( commentStr, indentation++ );
            commentStr = "( " + CycleLo + " + " + cycleRepetition + " ) % 64;";
            addCodeLine( commentStr, indentation-- );
            
        // Both the multiplexed and whole-frame paths meet here. TimingMatch is set inside the
        // guarded block even when the emitted switch matched no case.
        LABEL_GENERAL_FUNCTION:
            addCodeLine( "", indentation );
            commentStr = TimingMatch.Identifier + " = 1;";
            addCodeLine( commentStr, indentation );

            // This closes the block opened after the guard. The indentation returns to the value
            // the caller passed in.
            addCodeLine( "}", --indentation );
        }

        /// <summary>
        /// Emits code that turns on automatic PDU update only if it is currently off. The old-data
        /// snapshot is therefore taken once, on the off-to-on transition, and repeated enable calls
        /// do not overwrite it.
        /// </summary>
        private static void GenerateAutomaticIPDUUpdateBitEnable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;

            String autoBitIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).AutomaticPDUUpdateEnable.Identifier;
            String dataIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).Data.Identifier;
            String payloadIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).PayloadLength.Identifier;
            String oldIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).OldData.Identifier;

            commentStr = "if ( " + autoBitIdentifier + " == 0 )";
            addCodeLine(commentStr, indentation);
            addCodeLine("{", indentation++);

            //AutomaticPDUUpdateEnable = 1
            commentStr = autoBitIdentifier + " = 1;";
            addCodeLine(commentStr, indentation);

            // memcpy copies PayloadLength bytes from Data into OldData, because the destination
            // argument comes first.
            commentStr = "memcpy( " + oldIdentifier + ", " + dataIdentifier + ", " + payloadIdentifier + ");";
            addCodeLine(commentStr, indentation);

            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Emits a single unconditional assignment that clears the automatic-update flag. The
        /// stored old data is left as it was.
        /// </summary>
        private static void GenerateAutomaticIPDUUpdateBitDisable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;


            String autoBitIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).AutomaticPDUUpdateEnable.Identifier;

            commentStr = autoBitIdentifier + " = 0;";
            addCodeLine(commentStr, indentation++);
        }

        /// <summary>
        /// Emits code that raises PDUUpdateIndirect only while automatic update is off. While it is
        /// on, the set request is ignored.
        /// </summary>
        private static void GenerateIPDUUpdateBitSet(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;

            String autoBitIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).AutomaticPDUUpdateEnable.Identifier;
            String pduUpdateIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).PDUUpdateIndirect.Identifier;

            commentStr = "if ( " + autoBitIdentifier + " == 0 )";
            addCodeLine(commentStr, indentation);
            addCodeLine("{", indentation++);

            commentStr = pduUpdateIdentifier + " = 1;";
            addCodeLine(commentStr, indentation);

            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Emits the body of a transmission-mode setter that maps the caller's value onto the
        /// cache's TransmissionModeSelector and returns the selector. When a TX mode-selector
        /// manipulation exists, the mapping runs only while the manipulation's source switch is 0.
        /// Otherwise the body returns the manipulation's constant selector.
        /// </summary>
        private static void GenerateTransmissionModeSet(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation, BDASAccessors accessorObj) 
        { 
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;
            IObjectBase framePDU = IPDU.RelatedFrame;
            IObjectBase frame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(framePDU).First();
            ManipulationControlVariable controlVariable = null;
            ManipulationDataVariable dataVariable = null;

            Variable transmissionModeValue = null;
            // The function must carry a parameter named "transmissionModeValue". If it is absent,
            // TryGetValue leaves the variable null and the Identifier access below throws.
            function.ParametersCollection.TryGetValue("transmissionModeValue", out transmissionModeValue);

            String switchIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).TransmissionModeSelector.Identifier;
            // Multiplexed frames are detected by having at least one multiplexer child of the ECU
            // frame.
            Boolean isMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(frame).Count()>0;

            // The opening if and brace emitted here are matched by the closing brace and else
            // block emitted after the return.
            if (IPDU.RelatedTXPDUTMSelectorManipulationControlVariable != null)
            {
                controlVariable = IPDU.RelatedTXPDUTMSelectorManipulationControlVariable;
                dataVariable = IPDU.RelatedTXPDUTMSelectorManipulationDataVariable;
                commentStr = "if( " + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(controlVariable, ".") + " == 0 )";
                addCodeLine(commentStr, indentation);
                addCodeLine("{", indentation++);
            }

            // Only the values listed in the cases change the selector. Any other value, including
            // 0 on a multiplexed frame, leaves the selector unchanged, and its current value is
            // still returned.
            commentStr = "switch ( " + transmissionModeValue.Identifier + ")";
            addCodeLine(commentStr, indentation);
            addCodeLine("{", indentation++);
            if(!isMux)//非Mux Frame，则第一个选项允许TmSelector置0
            {
                commentStr = @" case 0:";
                addCodeLine(commentStr, indentation++);
                commentStr = switchIdentifier + " = 0;";
                addCodeLine(commentStr, indentation);
                commentStr = @"break;";
                addCodeLine(commentStr, indentation--);
            }

            commentStr = @" case 1:";
            addCodeLine(commentStr, indentation++);
            commentStr = switchIdentifier + " = 1;";
            addCodeLine(commentStr, indentation);
            commentStr = @"break;";
            addCodeLine(commentStr, indentation--);

            commentStr = @" case 99:";
            addCodeLine(commentStr, indentation++);
            commentStr = switchIdentifier + " = 99;";
            addCodeLine(commentStr, indentation);
            commentStr = @"break;";
            addCodeLine(commentStr, indentation--);

            addCodeLine("}", --indentation);
            commentStr = "return( " + switchIdentifier + " );";
            addCodeLine(commentStr, indentation);

            // The else branch returns the manipulation data's constant selector without writing to
            // the cache.
            if (IPDU.RelatedTXPDUTMSelectorManipulationControlVariable != null)
            {
                addCodeLine("}", --indentation);
                addCodeLine("else", indentation++);
                addCodeLine("{", indentation++);
                commentStr = "return( " + RealDataManipulationLayerBuilder.GetConstantTMSelectorIdentifier(dataVariable, ".")  + " );"; 
                addCodeLine(commentStr, indentation);
                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Clear IPDU Update Bit
        /// </summary>
        private static void GenerateIPDUUpdateBitClear(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;

            String autoBitIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).AutomaticPDUUpdateEnable.Identifier;
            String pduUpdateIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).PDUUpdate.Identifier;
            String pduUpdateIndirectIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).PDUUpdateIndirect.Identifier;


            // Both the direct and indirect update flags are cleared, but only while automatic
            // update is off. With automatic update on, the emitted clear has no effect.
            commentStr = "if ( " + autoBitIdentifier + " == 0 )";
            addCodeLine(commentStr, indentation);
            addCodeLine("{", indentation++);

            commentStr = pduUpdateIdentifier + " = 0;";
            addCodeLine(commentStr, indentation);
            commentStr = pduUpdateIndirectIdentifier + " = 0;";
            addCodeLine(commentStr, indentation);

            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// The emitted getter returns PDUUpdate without checking the automatic-update flag. It does
        /// not read PDUUpdateIndirect, the flag that the set generator raises.
        /// </summary>
        private static void GenerateIPDUUpdateBitGet(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String commentStr;

            FrameVariable IPDU = function.RelatedFrameCacheVariable;

            String pduUpdateIdentifier = IPDU.Identifier + "." + ((HALdsftcomFrame)IPDU.DataType).PDUUpdate.Identifier;

            commentStr = "return " + pduUpdateIdentifier + ";";
            addCodeLine(commentStr, indentation);
        }


    }
}
