/*
 * Builds the descriptions of the generated frame-level C functions for one frame variable at a
 * time. Each builder checks the frame's GlobalDirection, asks VirtualAPIBuilder.CreateFrameAPI for
 * a FrameRelatedAPI with a return type looked up in the HAL element table and a function-name
 * prefix, and then sets that API's parameters, local variables and inline flag. Most builders then
 * store the API on a Related property of the FrameVariable, which ties the frame to its generated
 * functions. The CRC, commit-control, raw-access and frame-length builders pass their arguments
 * unchanged to their own builder classes. Parameters and locals are added only when their
 * identifier is absent, so a name already present is never added twice.
 */
using System;
using torneTec.FlexRayMM;
using torneTec.FlexRayMM.AbstractGenerator.CoreInterfaces;
using torneTec.FlexRayMM.FlexRayDataModel;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.MessageManager.CoreInterfaces;


namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    /// <summary>
    /// Static builder entry points, one per kind of frame API. All take the virtual code model, the
    /// frame variable, the fibexPlusMode flag and the accessor object, and the two slot builders
    /// also take a channel postfix.
    /// </summary>
    internal static class VirtualFrameRelatedAPIBuilder
    {
        #region FrameRelated API CreateMethods
        
        /// <summary>
        /// For SEND or BOTH frames, creates a non-inline void API with the
        /// dsftcom_sig_update_bit_set_frame_ prefix. It takes a UInt32 updateBitIsOne parameter,
        /// uses a UInt8 nData local, and is stored in RelatedSignalUpdateBitSet. For a RECEIVE
        /// frame nothing is created and the property keeps whatever value it had.
        /// </summary>
        internal static void TXFrameSignalUpdateBitSet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            // A direction other than SEND or BOTH skips the whole builder. Most builders below
            // start with the same test, and the receive-side ones test for RECEIVE instead.
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_sig_update_bit_set_frame_", EFrameRelatedAPIType.SignalUpdateBitSet, frameCacheVariable,1,fibexPlusMode, accessorObj);
                //add parameters                             
                DataType dataType = (DataType)virtualCode.HALElements["UInt32"];
                Variable variable1 = new Variable(dataType, "updateBitIsOne", 0);
                // The collection is keyed by the variable's Identifier. Checking first keeps a
                // parameter that is already on this API and stops a second entry with the same
                // name.
                if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                }
                //add local variables
                //1
                Variable variable2 = new Variable((DataType)virtualCode.HALElements["UInt8"], "nData", 0);
                if (!frameApi.LocalVariablesCollection.ContainsKey(variable2.Identifier))
                {
                    frameApi.LocalVariablesCollection.Add(variable2.Identifier, variable2);
                }
                //the API is not inline
                frameApi.IsInline = false;
                //set related
                frameCacheVariable.RelatedSignalUpdateBitSet = frameApi;
            }
        }
        
        /// <summary>
        /// Passes all four arguments straight to VirtualCRCRelatedBuilder.FrameCRCSignalGroupInit.
        /// No direction test is made here before forwarding.
        /// </summary>
        internal static void FrameCRCSignalGroupInit(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            VirtualCRCRelatedBuilder.FrameCRCSignalGroupInit(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);               
        }
        
        /// <summary>
        /// Builds the dynamic event-triggered TX commit API, which returns dsftcomCommitStatus and
        /// is stored in RelatedTXFrameCommit. The link is assigned before the null test, so a null
        /// result from CreateFrameAPI also replaces the property with null. Example: a send frame
        /// without a multiplexer gets one UInt32 parameter, BufferCheckEnable, and a multiplexed
        /// frame gets two, BufferCheckEnable and SwitchCode.
        /// </summary>
        internal static void TXCreateCommitAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == EDirection.SEND || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["dsftcomCommitStatus"],
                    "dsftcom_dyn_et_tx_commit_", EFrameRelatedAPIType.DynEventTxFrameCommit, frameCacheVariable, 4, fibexPlusMode,accessorObj);
                //set related
                frameCacheVariable.RelatedTXFrameCommit = frameApi;
                //add parameters   
                if (frameApi != null)
                {
                    // This class reads the HAL table through both m_HALElements and HALElements,
                    // always indexed by type name. Here the UInt32 type is fetched once and shared
                    // by both parameters.
                    DataType dataType = (DataType)virtualCode.m_HALElements["UInt32"];
                    Variable variable1 = new Variable(dataType, "BufferCheckEnable", 0);
                    if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                    {
                        frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                    }
                    // SwitchCode is needed only when FrameRelatedChecker finds a multiplexer in
                    // the frame behind this variable. Otherwise the commit takes just
                    // BufferCheckEnable.
                    if (FrameRelatedChecker.HasFrameAMultiplexer(frameCacheVariable.RelatedFrame,accessorObj))
                    {
                        Variable variable2 = new Variable(dataType, "SwitchCode", 0);
                        if (!frameApi.ParametersCollection.ContainsKey(variable2.Identifier))
                        {
                            frameApi.ParametersCollection.Add(variable2.Identifier, variable2);
                        }
                    }
                    // The Status local has the same HAL type as the API's return value,
                    // dsftcomCommitStatus. The name is tested directly because the Variable is
                    // constructed only when it is missing.
                    if (!frameApi.LocalVariablesCollection.ContainsKey("Status"))
                    {
                        DataType LocalDataType = (DataType)virtualCode.HALElements["dsftcomCommitStatus"];
                        Variable variable = new Variable(LocalDataType, "Status", 0);
                        frameApi.LocalVariablesCollection.Add(variable.Identifier, variable);
                    }
                }
            }
        }
        
        /// <summary>
        /// Static-segment counterpart of the commit builder. It creates a void API with no added
        /// parameters or locals and stores it in RelatedTXFrameCommitAPI, which is a different
        /// property from the RelatedTXFrameCommit set by the dynamic builder.
        /// </summary>
        internal static void TXCreateStaticCommitAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == EDirection.SEND || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_stat_tx_commit_", EFrameRelatedAPIType.StaticTxFrameCommit, frameCacheVariable,
                    4, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedTXFrameCommitAPI = frameApi;
            }
        }
      
        /// <summary>
        /// Creates the dynamic TX status getter for send frames. It returns dsftcomDynTxStatus and
        /// holds a Status local of that same type.
        /// </summary>
        internal static void TXFrameStatusAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["dsftcomDynTxStatus"],
                    "dsftcom_dyn_tx_stat_get_", EFrameRelatedAPIType.DynEventTxFrameStatus, frameCacheVariable,4, fibexPlusMode, accessorObj);

                if (!frameApi.LocalVariablesCollection.ContainsKey("Status"))
                {
                    DataType LocalDataType = (DataType)virtualCode.HALElements["dsftcomDynTxStatus"];
                    Variable variable = new Variable(LocalDataType, "Status", 0);
                    frameApi.LocalVariablesCollection.Add(variable.Identifier, variable);
                }
            }
        }
       
        /// <summary>
        /// Receive-side builder that runs for RECEIVE or BOTH frames. It creates the
        /// dsftcom_rx_frame_stat_get_ API returning dsftcomFrameRxStatus, stores it in
        /// RelatedRXFrameStatusGet and gives it a Status local of the return type.
        /// </summary>
        internal static void RXFrameStatusGetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.RECEIVE || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["dsftcomFrameRxStatus"],
                     "dsftcom_rx_frame_stat_get_", EFrameRelatedAPIType.RXFrameStatusGet, frameCacheVariable, 4, fibexPlusMode, accessorObj);
                // The link is set before the local is added. Because the property refers to the
                // same object, the Status local added afterwards is also visible through the frame
                // variable.
                frameCacheVariable.RelatedRXFrameStatusGet = frameApi;
                if (!frameApi.LocalVariablesCollection.ContainsKey("Status"))
                {
                    DataType LocalDataType = (DataType)virtualCode.HALElements["dsftcomFrameRxStatus"];
                    Variable variable = new Variable(LocalDataType, "Status", 0);
                    frameApi.LocalVariablesCollection.Add(variable.Identifier, variable);
                }
            }
        }
      
        /// <summary>
        /// Creates the receive update-counter getter, which returns UInt32 and runs for RECEIVE or
        /// BOTH frames. No parameters or locals are added, and the API is stored in
        /// RelatedRXFrameUpdateCounterGet.
        /// </summary>
        internal static void RXFrameUpdateCounterGetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.RECEIVE || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["UInt32"],
                     "dsftcom_rx_frame_count_get_", EFrameRelatedAPIType.RXFrameUpdateCounterGet, frameCacheVariable,
                     4, fibexPlusMode, accessorObj);
                frameCacheVariable.RelatedRXFrameUpdateCounterGet = frameApi;
            }
        }
     
        /// <summary>
        /// Builds the non-inline switch-code setter, which returns dsftcomEnableStatus. A UInt32
        /// SwitchCode parameter is added only when the related frame has a multiplexer, so a plain
        /// frame gets a setter with no added parameter. The Status local of the return type is
        /// added in both cases.
        /// </summary>
        internal static void TXSwCodeSet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["dsftcomEnableStatus"],
                    "dsftcom_tx_frame_switch_code_set_", EFrameRelatedAPIType.TXFrameSwCodeSet, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                // Everything that configures the setter runs only when CreateFrameAPI returned an
                // API.
                if (frameApi != null)
                {
                    frameApi.IsInline = false;
                    //add parameter listread the frame and check whether the frame has a multiplexer PDU to determine whether add the switchcode
                    if (FrameRelatedChecker.HasFrameAMultiplexer(frameCacheVariable.RelatedFrame,accessorObj))
                    {
                        DataType datatype1 = (DataType)virtualCode.m_HALElements["UInt32"];
                        Variable variable1 = new Variable(datatype1, "SwitchCode", 0);
                        if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                        {
                            frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                        }
                    }
                    //add local variables
                    //1
                    if (!frameApi.LocalVariablesCollection.ContainsKey("Status"))
                    {
                        DataType datatype2 = (DataType)virtualCode.HALElements["dsftcomEnableStatus"];
                        Variable variable2 = new Variable(datatype2, "Status", 0);
                        frameApi.LocalVariablesCollection.Add(variable2.Identifier, variable2);
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the dynamic cyclic TX start API and stores it in RelatedTXFrameEnable. It follows
        /// the same SwitchCode-if-multiplexed rule as the switch-code setter and adds a Status
        /// local of dsftcomEnableStatus, which matches its return type.
        /// </summary>
        internal static void TXCyclicFrameStartAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["dsftcomEnableStatus"],
                    "dsftcom_dyn_cyc_tx_start_", EFrameRelatedAPIType.DynCycTxStart, frameCacheVariable, 4, fibexPlusMode, accessorObj);
                frameCacheVariable.RelatedTXFrameEnable = frameApi;
                //add parameter listread the frame and check whether the frame has a multiplexer PDU to determine whether add the switchcode
                if (frameApi != null && FrameRelatedChecker.HasFrameAMultiplexer(frameCacheVariable.RelatedFrame,accessorObj))
                {
                    DataType datatype1 = (DataType)virtualCode.m_HALElements["UInt32"];
                    Variable variable1 = new Variable(datatype1, "SwitchCode", 0);
                    if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                    {
                        frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                    }
                }
                //add local variables

                if (!frameApi.LocalVariablesCollection.ContainsKey("Status"))
                {
                    DataType datatype2 = (DataType)virtualCode.HALElements["dsftcomEnableStatus"];
                    Variable variable2 = new Variable(datatype2, "Status", 0);
                    frameApi.LocalVariablesCollection.Add(variable2.Identifier, variable2);
                }
            }
        }
       
        /// <summary>
        /// Creates the void dsftcom_dyn_cyc_tx_stop_ API for SEND or BOTH frames. No parameters,
        /// locals or inline flag are set on it here.
        /// </summary>
        internal static void TXCyclicFrameStopAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_dyn_cyc_tx_stop_", EFrameRelatedAPIType.DynCycTxStop, frameCacheVariable, 4, fibexPlusMode, accessorObj);
            }
        }
      
        /// <summary>
        /// Builds the inline internal pack routine for send frames and stores it in
        /// RelatedFramePack. If the checker reports a 64-bit signal among the frame caches, a
        /// 64-bit temporary variable is added to the routine.
        /// </summary>
        internal static void TXFramePack(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_pack_frame_", EFrameRelatedAPIType.InternalPackFrame, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                frameApi.IsInline = true;
                frameCacheVariable.RelatedFramePack = frameApi;
                //add local variables
                #region  //some frameCache variable have 64bit values
                if (SignalDataTypeChecker.CheckIf64bitSignalExistsFrameCaches(frameApi.RelatedFrameCacheVariable))
                {
                    // VirtualPDUVariablesBuilder places the temporary on this API, so the extra
                    // local appears only on pack routines whose frames carry 64-bit values.
                    VirtualPDUVariablesBuilder.AssignToFunctionA64bitTempVariable(frameApi);
                }
                #endregion
            }
        }

        /// <summary>
        /// This builder and RXFrameMsgsRXUpdate below run only for RECEIVE frames, so a BOTH frame
        /// gets neither routine. It creates an inline void status-update routine that takes one
        /// dsftcomMsgStatus parameter, MsgStatus, and stores it in RelatedFrameMsgsStatusUpdate.
        /// </summary>
        internal static void RXFrameMsgsUpdate(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.RECEIVE)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_frame_msgs_status_update_", EFrameRelatedAPIType.InternalMsgsStatusUpdate, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                DataType datatype2 = (DataType)virtualCode.HALElements["dsftcomMsgStatus"];
                Variable variable2 = new Variable(datatype2, "MsgStatus", 0);
                if (!frameApi.ParametersCollection.ContainsKey(variable2.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable2.Identifier, variable2);
                }
                frameApi.IsInline = true;
                frameCacheVariable.RelatedFrameMsgsStatusUpdate = frameApi;
            }
        }
       
        /// <summary>
        /// Creates an inline void RX status-update routine with no added parameters and stores it
        /// in RelatedFrameMsgsRXStatusUpdate. It uses the same RECEIVE-only test as the builder
        /// above.
        /// </summary>
        internal static void RXFrameMsgsRXUpdate(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.RECEIVE)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_frame_msgs_rx_status_update_", EFrameRelatedAPIType.InternalMsgsRXStatusUpdate, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                frameApi.IsInline = true;
                frameCacheVariable.RelatedFrameMsgsRXStatusUpdate = frameApi;
            }
        }
     
        /// <summary>
        /// Forwards to VirtualCRCRelatedBuilder.FrameCRCEnable with the same four arguments. The
        /// disable, config and status-get builders that follow do the same with their matching
        /// methods.
        /// </summary>
        internal static void FrameCRCEnable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCRCRelatedBuilder.FrameCRCEnable(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);          
        }
     
        internal static void FrameCRCDisable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCRCRelatedBuilder.FrameCRCDisable(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);            
        }
       
        internal static void FrameCRCConfig(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCRCRelatedBuilder.FrameCRCConfig(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
      
        internal static void FrameCRCStatusGet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCRCRelatedBuilder.FrameCRCStatusGet(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
      
        /// <summary>
        /// Software commit enable and disable are built entirely by
        /// VirtualCommitControlRelatedBuilder. These two methods only forward their arguments.
        /// </summary>
        internal static void TXFrameSWCommitEnable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCommitControlRelatedBuilder.TXFrameSWCommitEnable(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
       
        internal static void TXFrameSWCommitDisable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualCommitControlRelatedBuilder.TXFrameSWCommitDisable(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
       
        /// <summary>
        /// Slot enable and disable take an extra channelPostfix string. It is passed through
        /// unchanged to VirtualCommitControlRelatedBuilder with the usual arguments.
        /// </summary>
        internal static void TXSlotSWEnable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, string channelPostfix, BDASAccessors accessorObj)
        {
            VirtualCommitControlRelatedBuilder.TXSlotSWEnable(virtualCode,frameCacheVariable, fibexPlusMode, channelPostfix, accessorObj);
        }
       
        internal static void TXSlotSWDisable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, string channelPostfix, BDASAccessors accessorObj)
        {
            VirtualCommitControlRelatedBuilder.TXSlotSWDisable(virtualCode,frameCacheVariable, fibexPlusMode, channelPostfix, accessorObj);
        }
     
        /// <summary>
        /// Raw data set and get APIs come from VirtualRawAccessRelatedBuilder. This method and the
        /// one after it only forward to it.
        /// </summary>
        internal static void TXFrameRawDataSet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualRawAccessRelatedBuilder.TXFrameRawDataSet(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
    
        internal static void RXFrameRawDataGet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualRawAccessRelatedBuilder.RXFrameRawDataGet(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);
        }
        #endregion
        /// <summary>
        /// Frame-length change and get APIs are delegated to
        /// VirtualFrameLengthManipulationAPIBuilder with the arguments unchanged.
        /// </summary>
        internal static void TXFrameLengthChangeAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualFrameLengthManipulationAPIBuilder.TXFrameLengthChangeAPI(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);            
        }

        internal static void RXFrameLengthGetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualFrameLengthManipulationAPIBuilder.RXFrameLengthGetAPI(virtualCode,frameCacheVariable, fibexPlusMode, accessorObj);           
        }
        
        /// <summary>
        /// Builds an inline internal routine returning UInt32 for send frames and stores it in
        /// RelatedCheckAndChangeCyclicTiming. It takes the current cycle as two UInt32 halves plus
        /// a UInt32 transmission mode, and it uses a UInt32 TimingMatch local.
        /// </summary>
        internal static void TXFrameCheckAndChangeCyclicTiming(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND ||
                frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["UInt32"],
                    "dsftcom_IPDU_check_and_change_cyclic_timing_", EFrameRelatedAPIType.InternalCheckAndChangeCyclicTiming, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //add parameters
                //2
                DataType datatype = (DataType)virtualCode.HALElements["UInt32"];
                // The low half comes before the high half: the signature sorts parameters by
                // order (0, 1, 2), as the callers pass low, high and the mode.
                Variable variable1 = new Variable(datatype, "curr_cycle_lo_value", 0);
                if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                }
                // The UInt32 type is fetched again from the same key, so all three parameters
                // share one data type.
                datatype = (DataType)virtualCode.HALElements["UInt32"];
                variable1 = new Variable(datatype, "curr_cycle_hi_value", 1);
                if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                }
                //3
                datatype = (DataType)virtualCode.HALElements["UInt32"];
                Variable variable2 = new Variable(datatype, "transmission_mode", 2);
                if (!frameApi.ParametersCollection.ContainsKey(variable2.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable2.Identifier, variable2);
                }
                //add local variables
                //1
                Variable variable = new Variable((DataType)virtualCode.HALElements["UInt32"], "TimingMatch", 0);
                // TimingMatch is the routine's only added local. Like the parameters, it is added
                // only when its identifier is absent.
                if (!frameApi.LocalVariablesCollection.ContainsKey(variable.Identifier))
                {
                    frameApi.LocalVariablesCollection.Add(variable.Identifier, variable);
                }
                //the API is inline
                frameApi.IsInline = true;
                //set related
                frameCacheVariable.RelatedCheckAndChangeCyclicTiming = frameApi;
            }
        }
        
        /// <summary>
        /// Creates the void automatic update-bit enable API for send frames and stores it in
        /// RelatedAutomaticUpdateBitEnable. No parameters or locals are added.
        /// </summary>
        internal static void TXFrameAutomaticUpdateEnable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_IPDU_automatic_update_bit_enable_", EFrameRelatedAPIType.AutomaticIPDUUpdateBitEnable, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedAutomaticUpdateBitEnable = frameApi;
            }
        }
     
        /// <summary>
        /// Mirror of the enable builder, with its own prefix and enum value, storing the API in
        /// RelatedAutomaticUpdateBitDisable.
        /// </summary>
        internal static void TXFrameAutomaticUpdateDisable(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode,BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_IPDU_automatic_update_bit_disable_", EFrameRelatedAPIType.AutomaticIPDUUpdateBitDisable, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedAutomaticUpdateBitDisable = frameApi;
            }
        }
      
        /// <summary>
        /// Creates the void update-bit set API for send frames and stores it in
        /// RelatedUpdateBitSet. It takes no added parameters, unlike the signal-level variant at
        /// the top, which takes updateBitIsOne.
        /// </summary>
        internal static void TXFrameUpdateBitSet(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                    "dsftcom_IPDU_update_bit_set_", EFrameRelatedAPIType.IPDUUpdateBitSet, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedUpdateBitSet = frameApi;
            }
        }
   
        /// <summary>
        /// Clear counterpart of the update-bit set builder, stored in RelatedUpdateBitClear.
        /// </summary>
        internal static void TXFrameUpdateBitClear(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"],
                   "dsftcom_IPDU_update_bit_clear_", EFrameRelatedAPIType.IPDUUpdateBitClear, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedUpdateBitClear = frameApi;
            }
        }
     
        /// <summary>
        /// Although its name starts with TX, this builder runs for RECEIVE or BOTH frames, using
        /// the receive-side test. It creates the UInt32-returning update-bit getter and stores it
        /// in RelatedUpdateBitGet.
        /// </summary>
        internal static void TXFrameGetUpdateBit(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.RECEIVE || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["UInt32"],
                    "dsftcom_IPDU_update_bit_get_", EFrameRelatedAPIType.IPDUUpdateBitGet, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                //set related
                frameCacheVariable.RelatedUpdateBitGet = frameApi;
            }
        }
     
        /// <summary>
        /// Creates the UInt32-returning transmission-mode setter for send frames and stores it in
        /// RelatedTransmissionModeSetAPI. Its single added parameter, transmissionModeValue, is
        /// flagged as non-pointer and volatile.
        /// </summary>
        internal static void TXFrameSetTransmissionMode(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            // The UInt32 type is looked up before the direction test, so the lookup also runs for
            // receive-only frames that get no setter.
            DataType datatype = (DataType)virtualCode.HALElements["UInt32"];
            if (frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.SEND || frameCacheVariable.GlobalDirection == torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDirection.BOTH)
            {
                //creat API
                FrameRelatedAPI frameApi = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)virtualCode.m_HALElements["UInt32"],
                    "dsftcom_IPDU_transmission_mode_set_", EFrameRelatedAPIType.TransmissionModeSet, frameCacheVariable, 1, fibexPlusMode, accessorObj);
                ////add parameters
                ////1
                Variable variable1 = new Variable(datatype, "transmissionModeValue", 1);
                // The pointer and volatile flags are set before the parameter is added to the
                // collection. If a parameter with this identifier is already present, that
                // existing entry keeps its own flags.
                variable1.IsPointer = false;
                variable1.IsVolatile = true;
                if (!frameApi.ParametersCollection.ContainsKey(variable1.Identifier))
                {
                    frameApi.ParametersCollection.Add(variable1.Identifier, variable1);
                }
                //set related
                frameCacheVariable.RelatedTransmissionModeSetAPI = frameApi;
            }
        }
    }
}
