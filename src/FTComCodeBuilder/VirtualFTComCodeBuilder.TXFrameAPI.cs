/*
 * Picks the FTCom triggering type of one transmit frame and adds the generated APIs for that type
 * to the shared virtual code model. The type comes from FrameRelatedChecker. It uses the
 * transmission-mode-specific lookup when the KMatrixData has transmission modes, and the plain
 * lookup otherwise. Each switch case then calls VirtualFrameRelatedAPIBuilder,
 * VirtualControlAPIBuilder, VirtualTaskBuilder and VirtualInitAPIBuilder with the same
 * m_VirtualCode and frame cache variable, so all output lands in one object owned by the builder.
 * In the cases that emit code, m_XCPMode together with the frame's XCP check can suppress the
 * packing-side APIs, and m_PDUMode adds the automatic update and update bit APIs.
 */
using System;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// Class contains the builder algorithm to build the virtual FTCom Code.
    /// </summary>
    partial class VirtualFTComCodeBuilder
    {
        /// <summary>
        /// Creates the all FTCom low level API for given TX frame.
        /// </summary>
        /// <param name="FrameCacheVariable">Specifies the frame variable cache.</param>
        /// <param name="TransmissionMode">Specifies the transmission mode.</param>
        private void CreateTXFrameFTComCodeAPI(VirtualFTComCode.FrameVariable FrameCacheVariable, uint TransmissionMode)
        {
            // Both branches below replace this start value. If a checker returns NoSetup, or any
            // type that has no case in the switch, the default case adds nothing for this frame.
            EFrameTriggeringType fTComFrameType = EFrameTriggeringType.FTCom_NoSetup;
            // HasTransmissionModes gets no frame argument, so its answer is the same for every TX
            // frame built from the same KMatrixData and accessor. Only this branch uses the
            // TransmissionMode parameter.
            if (FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj) == true) // TM as Cluster Property
            {
                // Here the triggering type depends on TransmissionMode as well as on the frame,
                // its cache variable and the TX direction.
                fTComFrameType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType((m_VirtualCode.KMatrixData),
                        FrameCacheVariable.RelatedFrame, FrameCacheVariable, EFrameDirection.TX, TransmissionMode, m_accessorObj);
            }
            else
            {
                // Without cluster transmission modes the TransmissionMode argument is not used at
                // all, and the type depends only on the frame, its cache variable and the TX
                // direction.
                fTComFrameType = FrameRelatedChecker.GetFrameTriggeringType((m_VirtualCode.KMatrixData), 
                    FrameCacheVariable.RelatedFrame, FrameCacheVariable, EFrameDirection.TX, m_accessorObj);
            }

            // Declared outside the switch because all switch sections in C# share one scope. Only
            // the Cyclic_Repetitive_EX and Cyclic_Repetitive_Status_EX cases assign and read it.
            IObjectBase kMatrixFrame;
            // Each case emits a fixed set of APIs into m_VirtualCode. For example, only Status_EX,
            // Status, Repetitive_Status_EX and Cyclic add the per-frame cyclic start and stop
            // APIs. Repetitive_EX, Repetitive and Repetitive_Status are the only cases without
            // TXCyclicAllStartStop.
            switch (fTComFrameType)
            {
                // In this case the commit API is created only in PDU mode, inside the block below,
                // where no XCP check applies. No status API is created, and TXSwCodeSet is added
                // only for multiplexed frames.
                case EFrameTriggeringType.FTCom_Cyclic_Repetitive_EX:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                       // The guard skips packing only when XCP mode is on and the frame is an XCP
                       // frame. With m_XCPMode false, the || short-circuits and IsXCPFrame is
                       // never called.
                       VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
    
                    // The control APIs from here on are emitted whatever the XCP check decided. An
                    // XCP frame in XCP mode therefore still gets start/stop, task and init code,
                    // only without the pack API.
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    // The third argument is null in every case of this switch, so the ECU
                    // start/stop API is built from the frame cache variable and the accessor
                    // alone.
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    // TaskAPI and FTComInitAPI are called in every case that emits code. TaskAPI
                    // also gets the PDU flag and accessor, while FTComInitAPI gets only the code
                    // model and the frame.
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable,m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    // Every non-default case calls TXFrameSetTransmissionMode outside the PDU
                    // block, so the transmission mode setter is built in both PDU and non-PDU
                    // mode.
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // In PDU mode this case adds six APIs: the cyclic timing check, automatic
                    // update disable and enable, update bit set and clear, and commit. Without PDU
                    // mode none of the six exist for the frame.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        // This is the only commit call in this case, so a non-PDU build of a
                        // Cyclic_Repetitive_EX frame has no commit API.
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // First() throws InvalidOperationException when the frame has no ECU frame
                    // reference child, so every frame that reaches this line needs at least one.
                    // If several exist, only the first is checked for a multiplexer.
                    kMatrixFrame = m_accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameCacheVariable.RelatedFrame).First();
                    // Count() walks the whole child sequence. One multiplexer child or many both
                    // make the frame count as multiplexed.
                    if (m_accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(kMatrixFrame).Count() > 0)
                    {
                        //Multiplexed frame Mux Code API
                       VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Unlike the _EX variant, this case creates commit together with pack under the
                // XCP check and emits TXSwCodeSet without a multiplexer lookup. In PDU mode it
                // leaves out the cyclic timing check.
                case EFrameTriggeringType.FTCom_Cyclic_Repetitive:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        // Pack and commit sit under one check, so an XCP frame in XCP mode gets
                        // neither, while every call after the guard is still made.
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // This type gets the all-frames cyclic start/stop API, like the other types
                    // with a cyclic part.
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    // The ECU-level start/stop comes after the all-frames cyclic start/stop, the
                    // same order as in the other cases that emit both.
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    // TXSwCodeSet is called for every frame of this type with no multiplexer
                    // lookup, so the ECU frame reference is never read in this case and First()
                    // cannot throw here.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // TXEtAllStartStop is emitted unconditionally here, after TXSwCodeSet, and
                    // outside both the XCP and PDU checks.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds only the automatic update and update bit APIs. Commit was
                    // already handled above, and no cyclic timing check is created.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Shares its shape with Cyclic_Repetitive_EX: the multiplexer lookup at the end,
                // the cyclic timing check in PDU mode and no status API. Here, though, commit and
                // TXEtAllStartStop depend on cluster transmission modes instead of on PDU mode.
                case EFrameTriggeringType.FTCom_Cyclic_Repetitive_Status_EX:
                    // Repeats the HasTransmissionModes call from the top of the method. The block
                    // below therefore runs exactly when the triggering type came from the
                    // transmission-mode-specific lookup.
                    if (FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj) == true) // TM as Cluster Property
                    {
                        // No XCP response frame support in Virtual FTCom mode
                        if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                        {
                            // With transmission modes, commit is created unless the frame is an
                            // XCP frame in XCP mode. Without transmission modes this case never
                            // creates a commit API, whatever m_PDUMode is.
                            VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        }
                        // TXEtAllStartStop is outside the inner XCP check, so with transmission
                        // modes even an XCP frame in XCP mode gets it.
                        VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    }
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        // The XCP check is evaluated a second time here, apart from the one for
                        // commit. With XCP mode off, IsXCPFrame is not called either time.
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    // Task and init APIs follow the ECU start/stop, as in every case that emits
                    // code.
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds the cyclic timing check and the automatic update and update
                    // bit APIs. Commit is not in this block, so it depends only on the
                    // transmission-mode branch above.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // The same ECU frame reference lookup as in Cyclic_Repetitive_EX, with the
                    // same need for at least one child. TXSwCodeSet follows only when the
                    // referenced K-matrix frame has multiplexer children.
                    kMatrixFrame = m_accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameCacheVariable.RelatedFrame).First();
                    if (m_accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(kMatrixFrame).Count() > 0)
                    {
                        //Multiplexed frame Mux Code API
                        VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                   break;
                // Uses the same transmission-mode block as Cyclic_Repetitive_Status_EX. It also
                // adds the status API next to packing and the per-frame cyclic start and stop
                // APIs, and never emits TXSwCodeSet.
                case EFrameTriggeringType.FTCom_Status_EX:
                    if (FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj) == true) // TM as Cluster Property
                    {
                        // No XCP response frame support in Virtual FTCom mode
                        if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                        {
                            // Commit exists for this type only when the cluster has transmission
                            // modes and the XCP check passes. Without transmission modes,
                            // TXEtAllStartStop is not emitted either.
                            VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        }
                        VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    }
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);                
                        // The status API is paired with pack under the same check, so both are
                        // skipped together for an XCP frame in XCP mode.
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    // The per-frame cyclic start and stop follow the all-frames and ECU-level
                    // start/stop and do not depend on the XCP result.
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStartAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStopAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds the cyclic timing check and the automatic update and update
                    // bit APIs, but no commit.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // TXSwCodeSet is emitted here without a multiplexer lookup, and no status API is
                // created. Commit and TXEtAllStartStop exist only in PDU mode, with no XCP check
                // and no dependence on cluster transmission modes.
                case EFrameTriggeringType.FTCom_Cyclic_EX:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        // Packing is the only call the XCP check can suppress in this case.
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);         
                    }
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    // Unconditional, like in Cyclic_Repetitive, so the ECU frame reference is not
                    // read for this type.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds seven APIs: cyclic timing check, automatic update disable and
                    // enable, update bit set and clear, commit and TXEtAllStartStop.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        // Commit and TXEtAllStartStop are the last two calls of this case. A
                        // non-PDU build of a Cyclic_EX frame therefore has neither.
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    }
                    break;
                // Pack, commit and status share one XCP check. Everything after it is always
                // emitted, including the per-frame cyclic start/stop and TXEtAllStartStop. There
                // is no TXSwCodeSet.
                case EFrameTriggeringType.FTCom_Status:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // Here the per-frame cyclic start and stop come before the all-frames control
                    // APIs, the reverse of the order in Status_EX and Cyclic.
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStartAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStopAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // TXEtAllStartStop is emitted in both PDU and non-PDU mode and for XCP frames
                    // too.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds the cyclic timing check and the automatic update and update
                    // bit APIs. Commit was already created under the XCP check.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Same calls and order as Status, plus TXSwCodeSet right after the transmission
                // mode setter, without a multiplexer lookup.
                case EFrameTriggeringType.FTCom_Repetitive_Status_EX:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        // Pack, commit and status are skipped together for an XCP frame in XCP
                        // mode.
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);         
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // The per-frame cyclic start and stop come first among the control APIs, as in
                    // Status.
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStartAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStopAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // Emitted for every frame of this type, so no ECU frame reference is read.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds the cyclic timing check and the automatic update and update
                    // bit APIs.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Has no all-frames cyclic start/stop and no per-frame cyclic start/stop, and no
                // cyclic timing check even in PDU mode. TXSwCodeSet is emitted unconditionally.
                case EFrameTriggeringType.FTCom_Repetitive_EX:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        // Pack, commit and status sit under one XCP check, so an XCP frame in XCP
                        // mode gets none of the three.
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // TXEtAllStartStop is the first control API in this case and is outside the
                    // XCP check.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // Unconditional, after the transmission mode setter, as in
                    // Repetitive_Status_EX.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds only the automatic update and update bit APIs.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // The empty case label falls through to the next one, so Repetitive and
                // Repetitive_Status frames get identical output.
                case EFrameTriggeringType.FTCom_Repetitive:
                case EFrameTriggeringType.FTCom_Repetitive_Status:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // Same as Repetitive_EX except that no TXSwCodeSet is emitted. There are still
                    // no cyclic control APIs of any kind.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    // The transmission mode setter is the last API in non-PDU mode for these two
                    // types.
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds only the automatic update and update bit APIs, with no cyclic
                    // timing check.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Only pack and status are under the XCP check. Commit is emitted later without
                // it, so an XCP frame in XCP mode still gets a commit API but no pack or status
                // API.
                case EFrameTriggeringType.FTCom_Cyclic:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    // The per-frame cyclic start and stop come after the all-frames and ECU-level
                    // start/stop, as in Status_EX.
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStartAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXCyclicFrameStopAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // Commit is outside the XCP check and the PDU block, so it is created for
                    // every Cyclic frame.
                    VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // The commit API reads the Et enable variable, so the Et start/stop that creates it
                    // belongs to the frame in both modes, as for the other types with a commit API.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    // TXSwCodeSet is emitted without a multiplexer lookup, after commit and
                    // TXEtAllStartStop.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // PDU mode adds the cyclic timing check and the automatic update and update
                    // bit APIs.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Pack, commit and status share one XCP check. The all-frames cyclic and Et
                // start/stop and TXSwCodeSet are always emitted, and there is no per-frame cyclic
                // start/stop.
                case EFrameTriggeringType.FTCom_Repetitive_EX_Status_EX:
                    // No XCP response frame support in Virtual FTCom mode
                    if ((m_XCPMode == false) || (FrameRelatedChecker.IsXCPFrame(FrameCacheVariable.RelatedFrame, m_accessorObj) == false))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    // TXEtAllStartStop comes before TXCyclicAllStartStop here, the same order as
                    // in Status and Repetitive_Status_EX.
                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);
                    VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // Emitted for every frame of this type, right after the transmission mode
                    // setter.
                    VirtualFrameRelatedAPIBuilder.TXSwCodeSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    // Unlike Repetitive_EX and the Repetitive pair, PDU mode here also adds the
                    // cyclic timing check before the automatic update and update bit APIs.
                    if (m_PDUMode == true)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameCheckAndChangeCyclicTiming(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }
                    break;
                // Covers FTCom_NoSetup and any EFrameTriggeringType value without its own case.
                // Nothing is added to m_VirtualCode for the frame, and no exception is raised.
                default:
                    break;
            }
        }
    }
}
