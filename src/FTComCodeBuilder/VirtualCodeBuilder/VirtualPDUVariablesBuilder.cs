using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using TorneTec.Hbc.Data;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.VirtualFTComCode;
    /// <summary>
    /// This class holds methods that create the FTCom Frame cache Variables
    /// </summary>
    internal static class VirtualPDUVariablesBuilder
    {
        /// <summary>
        /// The sized PDU buffer will be accessed using the offset arithmetic in pointer
        /// method
        /// </summary>
        /// <param name="function"></param>
        static internal void AssignToFunctionA64bitTempVariable(Function function)
        {
        }

        /// <summary>
        /// Method returns the unique identifier part of the PDUs of HIL API
        /// </summary>
        /// <param name="HILPDU">the HIL PDU</param>
        /// <param name="FibexPlusMode">Fibex plus mode or not</param>
        /// <param name="direction">The direction type - 0 - Rx , 1 - Tx</param>
        /// <param name="accessorObj">data accessor instance</param>
        /// <returns>the PDU part of the HIL API name for Rx or Tx occurrengs as a string</returns>
        internal static String GetPDUIdentifierPostfix(IObjectBase HILPDU, bool FibexPlusMode, int direction, BDASAccessors accessorObj)
        {
            // Example: slot 12, base cycle 0, repetition 4 gives "12_0_4"; in FIBEX plus mode the
            // short name is prefixed, as in "Name_12_0_4", and then the channel postfix for the
            // direction is appended.
            String FIBEXPDU_topleveltag;
            
            IObjectBase KMatrixPDU;
            String basecycle, cyclerepetition, slotid;

            // An LPDU reads slot and cycle data from the LPDU K-Matrix data, anything else from
            // the frame data; First() throws if no related K-Matrix object exists.
            if (accessorObj.BusCfgLPDUIfc.CanHandleEntity(HILPDU))
            {
                KMatrixPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(HILPDU).First();
                basecycle = accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(KMatrixPDU).ToString();
                cyclerepetition = accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(KMatrixPDU).ToString();
                slotid = accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(KMatrixPDU).ToString();
            }
            else
            {
                KMatrixPDU = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILPDU).First();
                basecycle = accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(KMatrixPDU).ToString();
                cyclerepetition = accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(KMatrixPDU).ToString();
                slotid = accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(KMatrixPDU).ToString();
            }
            
            
            
            if (FibexPlusMode)
            {
                FIBEXPDU_topleveltag = accessorObj.KMatrixShortNameAccessor.GetValue(KMatrixPDU).ToString() + "_" +
                                        slotid + "_" +
                                        basecycle + "_" +
                                        cyclerepetition;
            }
            else
            {
                FIBEXPDU_topleveltag = slotid + "_" +
                                        basecycle + "_" +
                                        cyclerepetition;
            }

            FIBEXPDU_topleveltag += CommonDMChecker.GetFlexRayChannelPostfix(HILPDU, direction);

            return FIBEXPDU_topleveltag;
        }

        /// <summary>
        /// Method creates IPDU cache variable and adds it to virtualCode's VariableContainer
        /// </summary>
        /// <param name="virtualCode">reference to virtual code</param>
        /// <param name="HILFrame">HILFrame Object</param>
        /// <param name="msgVariable">Message variable representing signal connceted to given HIL PDU</param>
        /// <param name="fibexPlusMode">Fibexplus flag</param>
        /// <param name="accessorObj">data accessor instance</param>
        internal static IList<FrameVariable> CreateIPDUCacheVariable(
                                VirtualFTComCode virtualCode,
                                IObjectBase     HILFrame,
                                MessageVariable msgVariable,
                                bool fibexPlusMode,
                                BDASAccessors accessorObj)
        {
            IList<FrameVariable> ret = new List<FrameVariable>();

            // First() throws InvalidOperationException if the HIL frame has no ECU frame.
            IObjectBase ECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            IList<IObjectBase> CRCDescriptions = DataStructureAnalyzer.GetE2EProtectionDescription(ECUFrame, accessorObj);

            FrameVariable rxIPDUCacheVariable;
            FrameVariable txIPDUCacheVariable;
            FrameVariable bothIPDUCacheVariable;

            // A frame that is sent, received and also received internally gets two caches, one per
            // direction, linked as twins.
            if (FrameRelatedChecker.IsFrameAnInputAndConnectedWithTask(HILFrame, accessorObj) &&
                FrameRelatedChecker.IsFrameAnOutputAndConnectedWithTask(HILFrame, accessorObj) &&
                FrameRelatedChecker.IsFrameInternalReceived(HILFrame, virtualCode.BusCfgData, accessorObj))
            {
                // The TX cache is created before the RX cache, so the TX variable is first in the
                // returned list.
                txIPDUCacheVariable = CreateIPDUDirectedCacheVariable(virtualCode, HILFrame, msgVariable, fibexPlusMode, true, accessorObj);
                rxIPDUCacheVariable = CreateIPDUDirectedCacheVariable(virtualCode, HILFrame, msgVariable, fibexPlusMode, false, accessorObj);

                // Manages CRC Descriptions
                if (CRCDescriptions.Count > 0)
                {
                    //check the direction of CRC functionality
                    if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(HILFrame) != null)
                    {
                        // The nullable flag is compared with true, so an unset value leaves the
                        // CRC signal group count unchanged.
                        if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(HILFrame) == true)
                        {
                            rxIPDUCacheVariable.NumCRCSignalGroups = Convert.ToUInt32(CRCDescriptions.Count);
                        }
                    }
                    if (accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(HILFrame) != null)
                    {
                        if (accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(HILFrame) == true)
                        {
                            txIPDUCacheVariable.NumCRCSignalGroups = Convert.ToUInt32(CRCDescriptions.Count);
                        }
                    }
                }

                // The TX cache is marked BOTH; CreateLPDUCacheVariable later treats BOTH like
                // SEND.
                txIPDUCacheVariable.GlobalDirection = EDirection.BOTH;
                // The RX cache always points at the TX cache. The TX cache keeps an existing twin
                // link and uses the second-channel slot only when that link points elsewhere and
                // the slot is still empty.
                rxIPDUCacheVariable.TwinFrame = txIPDUCacheVariable;
                if (txIPDUCacheVariable.TwinFrame == null)
                    txIPDUCacheVariable.TwinFrame = rxIPDUCacheVariable;
                else
                    if (txIPDUCacheVariable.TwinFrame != rxIPDUCacheVariable)
                        if (txIPDUCacheVariable.SecondChannelTwinFrame == null)
                            txIPDUCacheVariable.SecondChannelTwinFrame = rxIPDUCacheVariable;

                //put the twin PDU to the end of the twins' list 
                ret.Add(txIPDUCacheVariable);
                ret.Add(rxIPDUCacheVariable);
            }
            else
            {
                // Without the internal-reception case, a frame can still get a TX cache, an RX
                // cache, or both, each independently.
                if (FrameRelatedChecker.IsFrameAnOutputAndConnectedWithTask(HILFrame, accessorObj))
                {
                    bothIPDUCacheVariable = CreateIPDUDirectedCacheVariable(virtualCode, HILFrame, msgVariable, fibexPlusMode, true, accessorObj);

                    // Manages CRC Descriptions
                    if (CRCDescriptions.Count > 0)
                    {
                        //check the direction of CRC functionality
                        if (accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(HILFrame) != null)
                        {
                            if (accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled.GetValue(HILFrame) == true)
                            {
                                bothIPDUCacheVariable.NumCRCSignalGroups = Convert.ToUInt32(CRCDescriptions.Count);
                            }
                        }
                    }

                    ret.Add(bothIPDUCacheVariable);
                }
                if (FrameRelatedChecker.IsFrameAnInputAndConnectedWithTask(HILFrame, accessorObj))
                {
                    bothIPDUCacheVariable = CreateIPDUDirectedCacheVariable(virtualCode, HILFrame, msgVariable, fibexPlusMode, false, accessorObj);

                    if (CRCDescriptions.Count > 0)
                    {
                        if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(HILFrame) != null)
                        {
                            if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(HILFrame) != null)
                            {
                                if (accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled.GetValue(HILFrame) == true)
                                {
                                    bothIPDUCacheVariable.NumCRCSignalGroups = Convert.ToUInt32(CRCDescriptions.Count);
                                }
                            }
                        }
                    }
                    ret.Add(bothIPDUCacheVariable);
                }
            }

            return ret;

        }

        /// <summary>
        /// Method creates the raw data access variables of an IPDU cache variable.
        /// </summary>
        /// <param name="virtualCode">reference to virtual code</param>
        /// <param name="frameCacheVariable">IPDU cache variable the raw data access belongs to</param>
        /// <param name="fibexPlusMode">Fibexplus flag</param>
        /// <param name="IsOutputPDU">determines if the TX or RX raw data access is created</param>
        /// <param name="accessorObj">data accessor instance</param>
        internal static void CreateIPDUTRCRawDataAccess(
                                VirtualFTComCode virtualCode,
                                FrameVariable frameCacheVariable,
                                bool fibexPlusMode,
                                bool IsOutputPDU,
                                BDASAccessors accessorObj)
        {
            // The direction flag becomes 1 for TX and 0 for RX, which selects the channel postfix.
            String idpostfix = GetPDUIdentifierPostfix(frameCacheVariable.RelatedFrame, fibexPlusMode, Convert.ToInt32(IsOutputPDU), accessorObj);
            
            Variable rawData;
            Variable rawDataSwitch;
            Variable rawDataEnable;

            String translatedCacheName;

            if (IsOutputPDU)
            {
                // TX PDU
                translatedCacheName = "dsftcom_tx_frame_cache_" + idpostfix;

                // Raw Data
                rawData = new Variable((DataType)virtualCode.m_HALElements["UInt8"], translatedCacheName + "_raw_data" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), 1);
                // All raw access variables are volatile pointers, one UInt8 pointer to the data
                // plus UInt32 pointers for control.
                rawData.IsPointer = true;
                rawData.IsVolatile = true;
                // Adding to the container throws if the same cache gets its raw data access
                // created twice, because the key already exists.
                virtualCode.VariablesContainer.Add(rawData.Identifier, rawData);
                frameCacheVariable.RelatedTrcTXFrameCache = rawData;

                // Source Switch
                rawDataSwitch = new Variable((DataType)virtualCode.m_HALElements["UInt32"], translatedCacheName + "_raw_data_src_switch" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), 1);
                rawDataSwitch.IsPointer = true;
                rawDataSwitch.IsVolatile = true;
                virtualCode.VariablesContainer.Add(rawDataSwitch.Identifier, rawDataSwitch);
                frameCacheVariable.RelatedTrcTXFrameSwitch = rawDataSwitch;

                // Enable Flag
                rawDataEnable = new Variable((DataType)virtualCode.m_HALElements["UInt32"], translatedCacheName + "_raw_data_enable" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), 1);
                rawDataEnable.IsPointer = true;
                rawDataEnable.IsVolatile = true;
                virtualCode.VariablesContainer.Add(rawDataEnable.Identifier, rawDataEnable);
                frameCacheVariable.RelatedTrcTXFrameRawDataEnable = rawDataEnable;
            }
            else
            {
                // RX PDU
                translatedCacheName = "dsftcom_rx_frame_cache_" + idpostfix;

                // Raw Data
                rawData = new Variable((DataType)virtualCode.m_HALElements["UInt8"], translatedCacheName + "_raw_data" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), 1);
                rawData.IsPointer = true;
                rawData.IsVolatile = true;
                virtualCode.VariablesContainer.Add(rawData.Identifier, rawData);
                frameCacheVariable.RelatedTrcRXFrameCache = rawData;

                // Status Switch
                rawDataSwitch = new Variable((DataType)virtualCode.m_HALElements["UInt32"], translatedCacheName + "_raw_data_status" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), 1);
                rawDataSwitch.IsPointer = true;
                rawDataSwitch.IsVolatile = true;
                virtualCode.VariablesContainer.Add(rawDataSwitch.Identifier, rawDataSwitch);
                frameCacheVariable.RelatedTrcRXFrameStatus = rawDataSwitch;
            }

        }

        /// <summary>
        /// base method for creating IPDU cache variables
        /// </summary>
        /// <param name="virtualCode">reference to virtual code</param>
        /// <param name="HILFrame">HILFrame Object</param>
        /// <param name="msgVariable">Message variable representing signal connceted to given HIL PDU</param>
        /// <param name="fibexPlusMode">Fibexplus flag</param>
        /// <param name="IsOutputPDU">determines if the FrameCache should point to the 
        /// output or input bus</param>
        /// <param name="accessorObj">data accessor instance</param>
        private static FrameVariable CreateIPDUDirectedCacheVariable(
                                    VirtualFTComCode virtualCode,
                                    IObjectBase     HILFrame,
                                    MessageVariable msgVariable,
                                    bool            fibexPlusMode,
                                    bool            IsOutputPDU,
                                    BDASAccessors accessorObj)
        {
            FrameVariable frameCacheVariable = null;
            // Example: postfix "12_0_4" for output gives "FrameCache_12_0_4_out", followed by the
            // config id postfix.
            String id = "FrameCache_" +
                        VirtualPDUVariablesBuilder.GetPDUIdentifierPostfix(HILFrame, fibexPlusMode, Convert.ToInt32(IsOutputPDU), accessorObj);
                      
            if (IsOutputPDU)
            {
                id += "_out";
            }
            else
            {
                id += "_in";
            }

            id += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // Identifiers are unique keys: an existing cache is reused, so the control variable is
            // created only once per cache.
            if (!virtualCode.VariablesContainer.ContainsKey(id))
            {
                frameCacheVariable = new FrameVariable((HALdsftcomFrame)virtualCode.HALElements["dsftcomFrame"],
                                                        id, 2, HILFrame, accessorObj);
                
                if (IsOutputPDU)
                {
                    frameCacheVariable.GlobalDirection = EDirection.SEND;
                }
                else
                {
                    frameCacheVariable.GlobalDirection = EDirection.RECEIVE;
                }

                virtualCode.VariablesContainer.Add(frameCacheVariable.Identifier, frameCacheVariable);

                // The control variable is created only after the cache has been added to the
                // container.
                VirtualCtrlVariablesBuilder.CreateCtrlVariable(virtualCode, frameCacheVariable, accessorObj);
            }
            else
            {
                frameCacheVariable = (FrameVariable)virtualCode.VariablesContainer[id];
            }

            // A message is added at most once per cache; a null message only creates or fetches
            // the cache.
            if (msgVariable != null && !frameCacheVariable.MessageVariables.Contains(msgVariable))
            {
                // A BOTH-direction message is not added to a receive cache itself; only the twin
                // whose HIL signal is in this frame is added, or nothing if no twin matches.
                if (frameCacheVariable.GlobalDirection == EDirection.RECEIVE && msgVariable.Direction == EDirection.BOTH)
                {
                    MessageVariable twin = msgVariable.TwinMessage;
                    MessageVariable secondChannelTwin = msgVariable.SecondChannelTwinMessage;
                    IObjectBase relSignal;

                    // because msgVariable is Both Variable, we need to see which of its twin messages should go the current frame cache
                    // this we can only do by checking the corresponded HIL signal in HIL Frame, which 'msgVariable' relates itself to.
                    
                    foreach (IObjectBase hilsigInst in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILFrame))
                    {
                        // First() throws if a signal instance has no parent signal.
                        relSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(hilsigInst).First();
                        
                        // first test if relSignal is the hil signal related to twin message (CSM mode)
                        if( twin!=null && twin.RelatedHILSignal.Equals( relSignal ) )
                        {
                            frameCacheVariable.MessageVariables.Add(twin);
                            break;
                        }
                        // second test if relSignal is the hil signal related to second channel twin message (CSMP mode)
                        if (secondChannelTwin != null && secondChannelTwin.RelatedHILSignal.Equals(relSignal))
                        {
                            frameCacheVariable.MessageVariables.Add(secondChannelTwin);
                            break;
                        }
                    }
                }
                else
                {
                    // no, it's none of the above, add message to the message vars list
                    frameCacheVariable.MessageVariables.Add(msgVariable);
                }
            }
            return frameCacheVariable;
        }

        /// <summary>
        /// Method creates the LPDU cache variable related to the given IPDU cache variable
        /// </summary>
        /// <param name="virtualCode">reference to virtual code</param>
        /// <param name="HILLPDU">HIL LPDU Object</param>
        /// <param name="IPDUVariable">IPDU cache variable the LPDU refers to</param>
        /// <param name="accessorObj">data accessor instance</param>
        /// <returns>list of the created LPDU cache variables</returns>
        internal static IList<LPDUVariable> CreateLPDUCacheVariable(
                                        VirtualFTComCode virtualCode,
                                        IObjectBase HILLPDU,
                                        FrameVariable IPDUVariable,
                                        BDASAccessors accessorObj)
        {
            IList<LPDUVariable> ret = new List<LPDUVariable>();

            LPDUVariable newVariable;

            // test if LPDU has reference to a IPDU.
            if (IPDUVariable != null)
            {                
                // BOTH counts as output, so the TX cache of a twin pair gets an outgoing LPDU
                // cache.
                bool IsOutputPDU = IPDUVariable.GlobalDirection == EDirection.SEND || IPDUVariable.GlobalDirection == EDirection.BOTH;
                newVariable = CreateLPDUDirectedCacheVariable(virtualCode, HILLPDU, IPDUVariable, IsOutputPDU, accessorObj);
                if( newVariable != null )
                    ret.Add(newVariable);
            }

            return ret;
        }


        /// <summary>
        /// base method for creating LPDU cache variables
        /// </summary>
        /// <param name="virtualCode">reference to virtual code</param>
        /// <param name="HILLPDU">HIL LPDU Object</param>
        /// <param name="frameVariable">IPDU cache variable the LPDU refers to</param>
        /// <param name="IsOutputPDU">determines if the LPDU cache should point to the 
        /// output or input bus</param>
        /// <param name="accessorObj">data accessor instance</param>
        /// <returns>the LPDU cache variable or null if the LPDU is not connected to a port</returns>
        internal static LPDUVariable CreateLPDUDirectedCacheVariable(
                                                VirtualFTComCode virtualCode,
                                                IObjectBase HILLPDU,
                                                FrameVariable frameVariable,
                                                bool IsOutputPDU,
                                                BDASAccessors accessorObj)
        {
            LPDUVariable newVariable = null;

            if (frameVariable != null && (HILLPDU != null))
            {
                String id;
                if (IsOutputPDU)
                {
                    // Returns null when the LPDU has no port in the required direction; callers
                    // must handle that.
                    if (! accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgOutPort.Children(HILLPDU).Any())
                    {
                        return null;
                    }
                    // LPDU names never use FIBEX plus mode, and the direction is fixed at 1 for
                    // output and 0 for input.
                    id = "LPDUCache_" +
                         GetPDUIdentifierPostfix(HILLPDU, false, 1, accessorObj) +
                         "_out";
                }
                else
                {
                    if (!accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgInPort.Children(HILLPDU).Any())
                    {
                        return null;
                    }
                    id = "LPDUCache_" +
                         GetPDUIdentifierPostfix(HILLPDU, false, 0, accessorObj) +
                         "_in";
                }
                id += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

                if (!virtualCode.VariablesContainer.ContainsKey(id))
                {

                    newVariable = new LPDUVariable((HALdsftcomLPDU)virtualCode.HALElements["dsftcomLPDU"], id, 2, HILLPDU, accessorObj);
                    
                    if (IsOutputPDU)
                    {
                        newVariable.GlobalDirection = EDirection.SEND;
                    }
                    else
                    {
                        newVariable.GlobalDirection = EDirection.RECEIVE;
                    }

                    virtualCode.VariablesContainer.Add(newVariable.Identifier, newVariable);
                    VirtualCtrlVariablesBuilder.CreateCtrlVariable(virtualCode, newVariable, accessorObj);
                }
                else
                {
                    newVariable = (LPDUVariable)virtualCode.VariablesContainer[id];
                }

                // The link is kept in both directions, with each side's list checked so repeated
                // calls add no duplicates.
                if (!newVariable.IPDUVariables.Contains(frameVariable))
                {
                    newVariable.IPDUVariables.Add(frameVariable);
                    if (!frameVariable.LPDUVariables.Contains(newVariable))
                        frameVariable.LPDUVariables.Add(newVariable);
                }

            }

            return newVariable;
        }
        
    }
}
