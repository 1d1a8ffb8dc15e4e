/*
 * Generates the receive-side API for one frame: it works out how the frame is triggered and then
 * runs a fixed sequence of builder calls chosen by that triggering type. The RX triggering type
 * comes from a transmission-mode-specific lookup when the matrix data has transmission modes, and
 * from the plain lookup otherwise. Each recognised type runs four steps in order: the message
 * update builders (unless XCP mode excludes the frame), one or both start-stop control builders,
 * the task API and the init API. In PDU mode each also runs the update-bit builder. Some types
 * then add a further start-stop control chosen from the frame's TX triggering type. Every builder
 * writes into the shared m_VirtualCode and reads the m_PDUMode, m_XCPMode and m_accessorObj
 * fields.
 */
using System;

using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;
using AbstractGenerator.Common.Utilities;


namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    partial class VirtualFTComCodeBuilder
    {
        /// <summary>
        /// FrameCache supplies the related frame and is the argument most builders receive.
        /// FrameCacheVariable goes only to the triggering-type lookups and to the extra start-stop
        /// calls that depend on the TX triggering type.
        /// </summary>
        private void CreateRXFrameFTComCodeAPI(FrameVariable FrameCache, FrameVariable FrameCacheVariable)
        {
            // Both lookup branches below overwrite this value. UNKNOWN therefore survives only if
            // a lookup returns it, and then the switch falls to default and nothing is generated.
            EFrameTriggeringType m_FrameTriggeringType = EFrameTriggeringType.UNKNOWN;
            IObjectBase m_FrameData = FrameCache.RelatedFrame;

            // This flag is computed from the whole matrix data and the accessor, not from this
            // frame alone. It picks the RX lookup here and later decides whether the TD_ST0 and
            // MIXED/EI_ST branches query the TX triggering type.
            Boolean m_hasTM = FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj);
            if (m_hasTM)
            {
                // The RX lookup passes 1 in the argument where the TX lookups further down pass 0.
                m_FrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, m_FrameData, FrameCacheVariable, EFrameDirection.RX, 1, m_accessorObj);
            }
            else
            { 
                m_FrameTriggeringType = FrameRelatedChecker.GetFrameTriggeringType(m_VirtualCode.KMatrixData, m_FrameData, FrameCacheVariable, EFrameDirection.RX, m_accessorObj);
            }

            // Each case group differs only in which start-stop controls it emits and whether it
            // consults the TX triggering type. The message-update, task and init steps appear in
            // every recognised group.
            switch (m_FrameTriggeringType)
            {
                case EFrameTriggeringType.ST:                               //static cyclic
                case EFrameTriggeringType.MU:                               //multiplex cyclic
                    {
                        // The message update builders are skipped only when XCP mode is on and the
                        // frame is an XCP frame; in every other combination they run. The
                        // start-stop, task and init calls below run for XCP frames too.
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj))
                        {
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        // The cyclic types get only the cyclic start-stop control here. The event
                        // start-stop control can be added later, but only in PDU mode.
                        VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);                       

                            // In this branch the TX lookup uses the transmission-mode-specific
                            // variant even when m_hasTM is false. The TD_ST0 and MIXED/EI_ST
                            // branches gate the same lookup on m_hasTM.
                            EFrameTriggeringType m_FrameTriggeringTypeTX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, m_FrameData, FrameCacheVariable, EFrameDirection.TX, 0, m_accessorObj);

                            // For example, a cyclic RX frame whose TX type resolves to OE_ST gets
                            // both the cyclic start-stop control above and the event start-stop
                            // control built from FrameCacheVariable. Any other TX type adds
                            // nothing.
                            switch (m_FrameTriggeringTypeTX)
                            {
                                case EFrameTriggeringType.EI_ST:
                                case EFrameTriggeringType.OE_ST:                  //update internal for signals is stimulated
                                    {
                                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                                    }
                                    break;
                                default: break;
                            }

                        }
                        else
                        {
                            // Outside PDU mode this branch emits the null-counter getter instead
                            // of the update-bit builder. No other case group emits it.
                            VirtualControlAPIBuilder.RXGetNullCounter(m_VirtualCode, FrameCache);
                        }
                    }
                    break;
                // This group makes the same calls as the ST/MU group with two differences: nothing
                // is added outside PDU mode, and the TX lookup runs only when transmission modes
                // exist.
                case EFrameTriggeringType.TD_ST0:                           //time driven event trigger
                    {
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj)) 
                        {
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);

                            // Without transmission modes no TX triggering type is looked up, so
                            // only the update-bit builder runs in PDU mode.
                            if(m_hasTM)
                            { 
                            EFrameTriggeringType m_FrameTriggeringTypeTX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, m_FrameData, FrameCacheVariable, EFrameDirection.TX, 0, m_accessorObj);

                            switch (m_FrameTriggeringTypeTX)
                            {
                                case EFrameTriggeringType.EI_ST:
                                case EFrameTriggeringType.OE_ST:                  //update internal for signals is stimulated
                                    {
                                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                                    }
                                    break;
                                default: break;
                            }
                            }
                        }
                    }
                    break;
                // These types emit both the cyclic and the event start-stop controls for
                // FrameCache every time, and they never consult the TX triggering type.
                case EFrameTriggeringType.NM: //network management                            
                case EFrameTriggeringType.TD_MUXD: //multiplex event trigger combined with static                        
                case EFrameTriggeringType.NMMUXD: //Network management combined with multiplex trigger
                    {
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj)) 
                        {
                           
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCache);
                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }
                    }
                    break;
                // These types emit only the event start-stop control; no cyclic start-stop control
                // is generated for them.
                case EFrameTriggeringType.ND:
                case EFrameTriggeringType.NMD:
                    {
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj)) 
                        {
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }
                    }
                    break;
                // This group makes the same calls as the NM/TD_MUXD/NMMUXD group: both start-stop
                // controls every time and no TX lookup.
                case EFrameTriggeringType.OE_ST: //static OE
                case EFrameTriggeringType.OEEI_ST0: //static cyclic OE+EI (Event triggered) in static segment
                    {
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj)) 
                        {
                           
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCache);
                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }
                    }
                    break;
                // These types always get the event start-stop control. The cyclic start-stop
                // control is added only in PDU mode when transmission modes exist and the TX type
                // is cyclic or static.
                case EFrameTriggeringType.MIXED: //mixed- STATIC (OE+EI)
                case EFrameTriggeringType.EI_ST:
                    {
                        if (!m_XCPMode || !FrameRelatedChecker.IsXCPFrame(m_FrameData, m_accessorObj)) 
                        {
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        }

                        VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCache);
                        VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                        if (m_PDUMode)
                        {
                            //for message ssp update
                            VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                            // For example, an EI_ST RX frame in PDU mode with transmission modes
                            // whose TX type resolves to TD_ST0 also gets the cyclic start-stop
                            // control, built from FrameCacheVariable rather than FrameCache.
                            if(m_hasTM == true)
                            { 
                                EFrameTriggeringType m_FrameTriggeringTypeTX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, m_FrameData, FrameCacheVariable, EFrameDirection.TX, 0, m_accessorObj);

                                // Only the four static or cyclic TX types listed add the cyclic
                                // control. MIXED, EI_ST and any other TX type leave only the event
                                // control from above.
                                switch (m_FrameTriggeringTypeTX)
                                {
                                    case EFrameTriggeringType.ST:
                                    case EFrameTriggeringType.TD_ST0:
                                    case EFrameTriggeringType.OE_ST:
                                    case EFrameTriggeringType.OEEI_ST0:                 //event triggered
                                        {
                                            VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                                        }
                                        break;
                                    default: break;
                                }
                                }
                        }
                    }
                    break;
                // Triggering types not listed above, including UNKNOWN, generate no API for this
                // frame.
                default:
                    break;
            }
        }

    }
}
