/*
 * Builds the frame, LPDU and always-present parts of the virtual FTCom code model held in
 * m_VirtualCode. It reads the bus configuration through m_accessorObj and hands each item to the
 * static Virtual*Builder helpers. CreateFrameRelatedElements sorts the configured frames, creates
 * signal and IPDU cache variables for task-assigned frames and passes them to CreateFTComCodeAPI.
 * CreateLPDURelatedElements then finds those frame caches in VariablesContainer, builds LPDU
 * caches above them and links them to task and slot enable/disable APIs already in APIContainer.
 * The two no-timing methods add APIs for a frame only when both of its transmission-mode
 * triggering types are SIMPLE_CONTINOUS, while m_XCPMode and m_PDUMode switch whole groups of APIs
 * on or off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    internal partial class VirtualFTComCodeBuilder
    {
        /// <summary>
        /// Creates the RX Frame API for the Frame with no timings
        /// Such Frames will be there and just need to integrated
        /// </summary>
        /// <param name="FrameCache"></param>
        /// <param name="FrameCacheVariable"></param>
        private void CreateRXFrameWithNoTimingFTComCodeAPI(FrameVariable FrameCache, FrameVariable FrameCacheVariable)
        {
            // Both defaults are only overwritten inside the transmission-mode branch; when the
            // matrix has no transmission modes the method adds nothing to the code model.
            EFrameTriggeringType frameTriggeringTypeRX = EFrameTriggeringType.NO_TIMING;
            EFrameTriggeringType frameTriggeringTypeTX = EFrameTriggeringType.NO_TIMING;

            // The checker calls need the frame as IObjectBase, so RelatedFrame of the cache
            // variable is cast; a value of another type makes the cast throw.
            IObjectBase curFrame = (IObjectBase)FrameCacheVariable.RelatedFrame;

            if (FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj))
            {
                // Both triggering types are read with EFrameDirection.RX and differ only in the
                // last numeric argument, 1 here and 0 below; the RX and TX in the variable names
                // only label these two reads.
                frameTriggeringTypeRX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, curFrame, FrameCacheVariable, EFrameDirection.RX, 1, m_accessorObj);
                frameTriggeringTypeTX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, curFrame, FrameCacheVariable, EFrameDirection.RX, 0, m_accessorObj);

                // Only a frame whose two reads are both SIMPLE_CONTINOUS gets any API; any other
                // pair, for example CYCLIC with SIMPLE_CONTINOUS, leaves the code model unchanged.
                if (frameTriggeringTypeTX == EFrameTriggeringType.SIMPLE_CONTINOUS && frameTriggeringTypeRX == EFrameTriggeringType.SIMPLE_CONTINOUS)
                {
                    // The message update APIs are skipped only when XCP mode is on and the frame
                    // is an XCP frame; the control, task and init APIs below are still added for
                    // such a frame.
                    if (!m_XCPMode
                        || !(FrameRelatedChecker.IsXCPFrame(curFrame, m_accessorObj)))
                    {
                        // These update APIs and the control, task and init calls use FrameCache,
                        // the first parameter, while the cyclic start/stop further down uses
                        // FrameCacheVariable.
                        VirtualFrameRelatedAPIBuilder.RXFrameMsgsUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.RXFrameMsgsRXUpdate(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                    }

                    VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, FrameCache);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCache);

                    // In PDU mode the update-bit read API is added, and the cyclic RX start/stop
                    // is bound to this frame for the triggering types listed in the switch.
                    if (m_PDUMode)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameGetUpdateBit(m_VirtualCode, FrameCache, m_PDUMode, m_accessorObj);

                        // Read with the same arguments as frameTriggeringTypeTX; only CYCLIC,
                        // EVENT_DRIVEN, NO_TIMING and CYCLIC_AND_EVENT_DRIVEN register the cyclic
                        // start/stop, and any other value falls to the empty default.
                        EFrameTriggeringType txTM = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, curFrame, FrameCacheVariable, EFrameDirection.RX, 0, m_accessorObj);

                        switch (txTM)
                        {
                            case EFrameTriggeringType.CYCLIC:
                            case EFrameTriggeringType.EVENT_DRIVEN:
                            case EFrameTriggeringType.NO_TIMING:
                            case EFrameTriggeringType.CYCLIC_AND_EVENT_DRIVEN:
                                VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, FrameCacheVariable);
                                break;
                            default:
                                break;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// TX API generation for the Frame with no timings
        /// All such Frames are to be integrated
        /// </summary>
        /// <param name="FrameCacheVariable"></param>
        private void CreateTXFrameWithNoTimingFTComCodeAPI(FrameVariable FrameCacheVariable)
        {
            // As in the RX variant, nothing is generated unless the matrix has transmission modes
            // and both reads below return SIMPLE_CONTINOUS.
            EFrameTriggeringType frameTriggeringTypeRX = EFrameTriggeringType.NO_TIMING;
            EFrameTriggeringType frameTriggeringTypeTX = EFrameTriggeringType.NO_TIMING;

            IObjectBase curFrame = (IObjectBase)FrameCacheVariable.RelatedFrame;

            if (FrameRelatedChecker.HasTransmissionModes(m_VirtualCode.KMatrixData, m_accessorObj))
            {
                frameTriggeringTypeRX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, curFrame, FrameCacheVariable, EFrameDirection.RX, 1, m_accessorObj);
                frameTriggeringTypeTX = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, curFrame, FrameCacheVariable, EFrameDirection.RX, 0, m_accessorObj);

                if (frameTriggeringTypeTX == EFrameTriggeringType.SIMPLE_CONTINOUS && frameTriggeringTypeRX == EFrameTriggeringType.SIMPLE_CONTINOUS)
                {
                    // An XCP frame in XCP mode gets no pack, commit or status API, but it still
                    // gets the control, task and init APIs that follow.
                    if (!m_XCPMode
                        || !(FrameRelatedChecker.IsXCPFrame(curFrame, m_accessorObj)))
                    {
                        VirtualFrameRelatedAPIBuilder.TXFramePack(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXCreateCommitAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameStatusAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }

                    VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, FrameCacheVariable);
                    // Passing null for the ECU name ties this start/stop to the frame cache;
                    // CreateAlwaysNeededAPI makes the reverse call, with a null frame and an ECU
                    // name.
                    VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, FrameCacheVariable, null, m_accessorObj);
                    VirtualTaskBuilder.TaskAPI(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    VirtualInitAPIBuilder.FTComInitAPI(m_VirtualCode, FrameCacheVariable);

                    // PDU mode adds, for this frame, the automatic-update switches, update-bit set
                    // and clear, and the transmission-mode setter.
                    if (m_PDUMode)
                    {
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateDisable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameAutomaticUpdateEnable(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitSet(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameUpdateBitClear(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                        VirtualFrameRelatedAPIBuilder.TXFrameSetTransmissionMode(m_VirtualCode, FrameCacheVariable, m_PDUMode, m_accessorObj);
                    }

                }
            }
        }

        /// <summary>
        /// Creates the Frame Related DataBase, APIS, etc.
        /// </summary>
        private void CreateFrameRelatedElements()
        {
            MessageVariable relatedVariable;
            IList<FrameVariable> relatedFrameCache;
            // variableManager collects each frame cache variable once, in first-seen order, and is
            // the only collection handed to CreateFTComCodeAPI.
            IList<Variable> variableManager = new List<Variable>();
            IList<IObjectBase> inputFrames = new List<IObjectBase>();
            IList<IObjectBase> outputFrames = new List<IObjectBase>();
            IObjectBase mirrorFrame;

            // The first pass sorts every configured frame into inputFrames, outputFrames or both.
            foreach (IObjectBase curFrame in m_busCfgData.Entities.Frame.TopNodes)
            {
                if (FrameRelatedChecker.IsFrameAnInputAndConnectedWithTask(curFrame, m_accessorObj))
                {
                    if(!inputFrames.Contains(curFrame))
                        inputFrames.Add(curFrame);
                }

                if (CommonDMChecker.GetCommonBufferModeFrom(curFrame))
                {
                    // For a common-buffer frame on channel A, its related HIL frame on the second
                    // channel is recorded as the output instead of the frame itself, and First()
                    // throws if that relation has no child. Example: frame F on A with mirror M
                    // gives outputFrames {M} and, unless F is already there, F goes to inputFrames
                    // below.
                    if (CommonDMChecker.GetFlexRayChannelNameOf(curFrame).Equals("A"))
                    {
                        mirrorFrame = m_accessorObj.BusCfgFrameIfc.Relations.RelatedHILFrameOnTheSecondChannel.Children(curFrame).First();

                        if (!outputFrames.Contains(mirrorFrame))
                            outputFrames.Add(mirrorFrame);
                    }
                    else
                    {
                        if (!outputFrames.Contains(curFrame))
                            outputFrames.Add(curFrame);
                    }
                }

                // Any frame not yet sorted defaults to input, so after each pass of the loop the
                // current frame is in at least one of the two lists.
                if (!outputFrames.Contains(curFrame) &&
                    !inputFrames.Contains(curFrame))
                {
                    inputFrames.Add(curFrame);
                }
            }

            // Only frames from inputFrames are considered: input-connected ones are added first,
            // then output-connected ones. The result follows the order of these two passes, and
            // frames meeting neither check are dropped.
            IList<IObjectBase> inputOutputFrames = new List<IObjectBase>();


            foreach (IObjectBase curFrame in inputFrames)
            {
                if (FrameRelatedChecker.IsFrameAnInputAndConnectedWithTask(curFrame, m_accessorObj)
                    && !inputOutputFrames.Contains(curFrame))
                    inputOutputFrames.Add(curFrame);
            }

            foreach (IObjectBase curFrame in inputFrames)
            {
                if (FrameRelatedChecker.IsFrameAnOutputAndConnectedWithTask(curFrame, m_accessorObj)
                    && !inputOutputFrames.Contains(curFrame))
                    inputOutputFrames.Add(curFrame);

            }

            // Only frames assigned to a task produce cache variables; the other frames in the list
            // are skipped.
            foreach (IObjectBase _curFrame in inputOutputFrames)
            {
                if (FrameRelatedChecker.IsFrameAssignedToTask(_curFrame, m_accessorObj))
                {
                    // CreateIPDUCacheVariable runs once per signal instance, so a frame with three
                    // signals is passed three times, each time with that signal's variable; the
                    // Contains checks keep each returned frame cache only once.
                    foreach (IObjectBase child in m_accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(_curFrame))
                    {
                        relatedVariable = null;

                        // For an XCP frame in XCP mode no signal variable is created, and the
                        // frame cache is built with a null variable instead.
                        if (!m_XCPMode
                            || !(FrameRelatedChecker.IsXCPFrame(_curFrame, m_accessorObj)))
                        {
                             relatedVariable = VirtualSignalVariablesBuilder.CreateSignalInstanceRelatedElements(m_VirtualCode, child, m_accessorObj);
                        }

                        relatedFrameCache = VirtualPDUVariablesBuilder.CreateIPDUCacheVariable(m_VirtualCode, _curFrame, relatedVariable, m_PDUMode, m_accessorObj);
                        foreach (FrameVariable curFrameVariable in relatedFrameCache)
                        {
                            if (!variableManager.Contains(curFrameVariable))
                            {
                                variableManager.Add(curFrameVariable);
                            }
                        }

                    }

                    // A frame without any signal instances still gets its frame cache, built once
                    // with a null variable.
                    if (m_accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(_curFrame).Count() == 0)
                    {
                        relatedFrameCache = VirtualPDUVariablesBuilder.CreateIPDUCacheVariable(m_VirtualCode, _curFrame, null, m_PDUMode, m_accessorObj);
                        foreach (FrameVariable curFrameVariable in relatedFrameCache)
                        {
                            if (!variableManager.Contains(curFrameVariable))
                            {
                                variableManager.Add(curFrameVariable);
                            }
                        }
                    }
                }
            }

            CreateFTComCodeAPI(variableManager);
        }

        /// <summary>
        /// Creates the Membership APIS
        /// </summary>
        private void CreateBufferBasedMembershipAPI()
        {
                // Adds the buffer-based membership start/stop API from the code model and accessor
                // alone; no frame or variable is passed.
                VirtualMembershipAPIBuilder.BufferBasedMsStartStop(m_VirtualCode, m_accessorObj);
        }

        /// <summary>
        /// LPDU Database, APIS
        /// </summary>
        private void CreateLPDURelatedElements()
        {
            IList<Variable> variableManager = new List<Variable>();
            IList<FrameVariable> allFrameCaches = new List<FrameVariable>();

            // Only frame cache variables already in VariablesContainer are used, so if none were
            // added before this call, no LPDU variables are made.
            foreach (Variable curVariable in m_VirtualCode.VariablesContainer.Values)
            {
                if (curVariable is FrameVariable)
                    allFrameCaches.Add((FrameVariable)curVariable);
            }

            IObjectBase curIPDU;
            IList<LPDUVariable> relatedLPDUCache;

            foreach (FrameVariable curFrameCache in allFrameCaches)
            {
                curIPDU = curFrameCache.RelatedFrame;

                // The frame cache's RelatedFrame is taken as the IPDU, and each LPDU related to it
                // through IsChildOfBusCfgLPDU gets cache variables. The Contains check keeps each
                // returned LPDU variable once, even when several frame caches lead to it.
                foreach (IObjectBase curLPDU in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(curIPDU))
                {
                    relatedLPDUCache = VirtualPDUVariablesBuilder.CreateLPDUCacheVariable(m_VirtualCode, curLPDU, curFrameCache, m_accessorObj);

                    foreach (LPDUVariable curLPDUCacheVariable in relatedLPDUCache)
                    {
                        if (!variableManager.Contains(curLPDUCacheVariable))
                        {
                            variableManager.Add(curLPDUCacheVariable);
                        }
                    }
                }
            }

            // Each task API already in APIContainer gets the LPDU variables whose IPDUVariables
            // include one of its out or in frame caches, added once to the matching out or in
            // list. Example: a task with out frame cache F and an LPDU variable L listing F gets L
            // in RelatedOutLPDUCache.
            foreach (Function curFunction in m_VirtualCode.APIContainer.Values)
            {
                if (curFunction is FTComTaskAPI)
                {
                    foreach (FrameVariable curFrame in ((FTComTaskAPI)curFunction).RelatedOutFrameCache)
                    {
                        foreach (LPDUVariable curLPDU in variableManager)
                        {
                            if (curLPDU.IPDUVariables.Contains(curFrame)
                                && !((FTComTaskAPI)curFunction).RelatedOutLPDUCache.Contains(curLPDU))
                            {
                                ((FTComTaskAPI)curFunction).RelatedOutLPDUCache.Add(curLPDU);
                            }
                        }
                    }

                    foreach (FrameVariable curFrame in ((FTComTaskAPI)curFunction).RelatedInFrameCache)
                    {
                        foreach (LPDUVariable curLPDU in variableManager)
                        {
                            if (curLPDU.IPDUVariables.Contains(curFrame)
                                && !((FTComTaskAPI)curFunction).RelatedInLPDUCache.Contains(curLPDU))
                            {
                                ((FTComTaskAPI)curFunction).RelatedInLPDUCache.Add(curLPDU);
                            }
                        }
                    }
                }
            }

            FrameRelatedAPI curFrameRelatedAPI;

            // Each LPDU variable inherits the control variables of all its frame caches, appended
            // without a duplicate check. It is then linked both ways with the slot enable and
            // disable APIs that reference one of those frame caches.
            foreach (LPDUVariable curLPDUCacheVariable in variableManager)
            {
                foreach (FrameVariable curFrameCacheVariable in curLPDUCacheVariable.IPDUVariables)
                {
                    foreach (Variable curConVariable in curFrameCacheVariable.ControlVariables)
                    {
                        curLPDUCacheVariable.ControlVariables.Add(curConVariable);
                    }

                    foreach (Function curFunction in m_VirtualCode.APIContainer.Values)
                    {
                        if (curFunction is FrameRelatedAPI)
                        {
                            curFrameRelatedAPI = (FrameRelatedAPI)curFunction;

                            // The API's frame list is scanned for this frame cache; on a match,
                            // the LPDU variable is added once to the API's
                            // RelatedLPDUCacheVariables.
                            if (curFrameRelatedAPI.APIFunctionType == EFrameRelatedAPIType.SlotSWDisable
                            || curFrameRelatedAPI.APIFunctionType == EFrameRelatedAPIType.SlotSWEnable)
                            {
                                foreach (FrameVariable curFCacheVariable in curFrameRelatedAPI.RelatedFrameCacheVariables)
                                {
                                    if (curFrameCacheVariable == curFCacheVariable
                                        && !curFrameRelatedAPI.RelatedLPDUCacheVariables.Contains(curLPDUCacheVariable))
                                    {
                                        curFrameRelatedAPI.RelatedLPDUCacheVariables.Add(curLPDUCacheVariable);
                                    }
                                }
                            }

                            // This is the reverse link: the API is added once to the LPDU
                            // variable's disable or enable list, chosen by its APIFunctionType.
                            if (curFrameRelatedAPI.APIFunctionType == EFrameRelatedAPIType.SlotSWDisable
                                && curFrameRelatedAPI.RelatedFrameCacheVariables.Contains(curFrameCacheVariable))
                            {
                                if (!curLPDUCacheVariable.RelatedSlotSWDisable.Contains(curFrameRelatedAPI))
                                {
                                    curLPDUCacheVariable.RelatedSlotSWDisable.Add(curFrameRelatedAPI);
                                }
                            }
                            else if (curFrameRelatedAPI.APIFunctionType == EFrameRelatedAPIType.SlotSWEnable
                                && curFrameRelatedAPI.RelatedFrameCacheVariables.Contains(curFrameCacheVariable))
                            {
                                if (!curLPDUCacheVariable.RelatedSlotSWEnable.Contains(curFrameRelatedAPI))
                                {
                                    curLPDUCacheVariable.RelatedSlotSWEnable.Add(curFrameRelatedAPI);
                                }
                            }
                        }
                    }
                }
            }

            // Only the LPDU variables collected here are passed on, not the frame caches.
            CreateFTComCodeAPI(variableManager);
        }

        /// <summary>
        /// Generates Function API, which have to be generated in all cases
        /// </summary>
        private void CreateAlwaysNeededAPI()
        {
            // The null argument means these global start/stop and null-counter APIs are not bound
            // to any frame cache.
            VirtualControlAPIBuilder.TXCyclicAllStartStop(m_VirtualCode, null);
            VirtualControlAPIBuilder.RXCyclicAllStartStop(m_VirtualCode, null);
            VirtualControlAPIBuilder.TXEtAllStartStop(m_VirtualCode, null);
            VirtualControlAPIBuilder.RXEtAllStartStop(m_VirtualCode, null);
            VirtualControlAPIBuilder.RXGetNullCounter(m_VirtualCode, null);

            // Each input and output port gets an ECU start/stop API named by the short name of its
            // ECU. First() throws for a port with no ECU reference, and an ECU reached through
            // several ports is passed once per port.
            foreach (IObjectBase curECUPort in m_busCfgData.Entities.InPort.TopNodes)
            {
                IObjectBase curECURef = m_accessorObj.BusCfgAbstractPortIfc.Relations.ECURef.Children(curECUPort).First();

                VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, null, m_accessorObj.KMatrixShortNameAccessor.GetValue(curECURef), m_accessorObj);
            }

            foreach (IObjectBase curECUPort in m_busCfgData.Entities.OutPort.TopNodes)
            {
                IObjectBase curECURef = m_accessorObj.BusCfgAbstractPortIfc.Relations.ECURef.Children(curECUPort).First();

                VirtualControlAPIBuilder.TXECUStartStop(m_VirtualCode, null, m_accessorObj.KMatrixShortNameAccessor.GetValue(curECURef), m_accessorObj);
            }

            // The XCP callback and uncommit APIs are only added in XCP mode, with m_PDUMode passed
            // through to them.
            if (m_XCPMode)
            {
                VirtualXCPRelatedAPIBuilder.RXCallbackAPI(m_VirtualCode, m_PDUMode);
                VirtualXCPRelatedAPIBuilder.TXCallbackAPI(m_VirtualCode, m_PDUMode);
                VirtualXCPRelatedAPIBuilder.TXBuferUncommitAPI(m_VirtualCode, null, m_PDUMode);
            }

            // Signal reset APIs are made for both the send and the receive direction.
            VirtualSignalAPIBuilder.GenerateSignalResetAPI(m_VirtualCode, VirtualFTComCode.EDirection.SEND);
            VirtualSignalAPIBuilder.GenerateSignalResetAPI(m_VirtualCode, VirtualFTComCode.EDirection.RECEIVE);

            // One task API per configured communication task; CreateLPDURelatedElements only fills
            // the LPDU lists of FTComTaskAPI objects already in APIContainer.
            foreach (IObjectBase curTask in m_busCfgData.Entities.CommunicationTask.TopNodes)
            {
                VirtualTaskBuilder.CreateFTComTaskAPI(m_VirtualCode, curTask, m_accessorObj);
            }
        }
    }
}
