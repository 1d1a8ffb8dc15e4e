/*
 * Builds the per-task FTCom API objects in the virtual code container from the bus configuration
 * model. TaskAPI is the entry point: for one frame variable it walks the frame's in ports
 * (receive) or out ports (send) and gets or creates, through CreateFTComTaskAPI, the FTComTaskAPI
 * of each port's first communication task. It then attaches the task chain counter reset variable,
 * frame caches, local variables and signal instances, checking each collection before adding. For
 * receive frames it asks IsTaskResponsibleForFrameCacheCopy, which classifies every task against
 * the frame with GetFrameVSTaskDirection and picks one task by smallest RX value and offset. State
 * lives only in the shared VirtualFTComCode container and the frame variable, so calls for further
 * frames add to the same API objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using FlexProducer = torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    /// <summary>
    /// Generate FTCom task related code.
    /// </summary>
    static class VirtualTaskBuilder
    {
        #region Add to TaskAPI

        /// <summary>
        /// Provides information about the task direction and related external and internal
        /// receptions dependent on a specific frame.
        /// </summary>
        /// <param name="task">The task the direction and membership is required for.</param>
        /// <param name="HILFrame">The frame the direction and membership is required for.</param>
        /// <param name="membershipList">the membershipList containing the membership numbers
        /// of transmitted priority lists.</param>
        /// <param name="virtualCode">The virtual code container organizing all major information.</param>
        /// <param name="accessorObj">To access the model data.</param>
        /// <returns>The Direction.</returns>
        private static EFrameVSTaskDirection GetFrameVSTaskDirection(IObjectBase task,
            IObjectBase HILFrame, out IList<int> membershipList,
            VirtualFTComCode.VirtualFTComCode virtualCode, BDASAccessors accessorObj)
        {
            // Stays NOT_CONNECTED when the task has no in or out port on HILFrame, because then
            // none of the three flags below is ever set.
            EFrameVSTaskDirection direction = EFrameVSTaskDirection.NOT_CONNECTED;
            // The send flag records that one of the task's out ports carries the frame. The
            // received flag and isExternalReception are both set from the task's in ports, and
            // together the three flags pick the direction at the end.
            bool isFrameSendToFlexRayCommunicationTask = false;
            bool isFrameReceivedFromFlexRayCommunicationTask = false;
            bool isExternalReception = false;
            bool isSendListMembershipDetermined = false;
            // Membership number of the first out port of the frame that belongs to any
            // communication task, not necessarily this task; in-port memberships are compared
            // against it.
            int sendListMembershipNumber = 0;
            int receiveListMembership = 0;
            CultureInfo culture = CultureInfo.GetCultureInfo("en-US");
            
            // Collects the distinct CCMembership values of the ports linking this task to
            // HILFrame, out ports first. IsTaskResponsibleForFrameCacheCopy compares these lists
            // between tasks.
            membershipList = new List<int>();

            // Walks up to the LPDUs that HILFrame is a child of and back down to their children,
            // so that only the HILFrame entry itself is evaluated below.
            foreach (IObjectBase FrameLPDU in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(HILFrame))
            {
                // First() throws on an empty sequence, so the model must link the task to an ECU
                // and that ECU to a cluster.
                IObjectBase ECU = accessorObj.BusCfgAbstractTaskIfc.Relations.IsChildOfBusCfgECU.Children(task).First();
                IObjectBase Cluster = accessorObj.BusCfgEcuIfc.Relations.IsChildOfBusCfgCluster.Children(ECU).First();
                // The XCP runtime check is made per LPDU and cluster. When it is true, any in port
                // of the task marks the frame as received without the membership comparison.
                bool isLPDUXCPRuntimeConfiguredAndIsUsedForXCP = FrameRelatedChecker.IsLPDUXCPRuntimeConfiguredAndIsUsedForXCP(
                    Cluster, FrameLPDU, accessorObj);

                foreach (IObjectBase LPDU in accessorObj.BusCfgLPDUIfc.Relations.IsParentOfBusCfgFrame.Children(FrameLPDU))
                {
                    // Each child of FrameLPDU is compared with HILFrame by reference; only that
                    // match has its ports scanned.
                    if (LPDU == HILFrame)
                    {
                        // Out ports are scanned before in ports so that sendListMembershipNumber
                        // is already known when the in ports are compared with it.
                        foreach (IObjectBase outPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(LPDU))
                        {
                            IEnumerable<IObjectBase> tasks = accessorObj.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(outPort);
                            if (tasks.Count() > 0)
                            {
                                // Only the first out port with any communication task fixes the
                                // send membership, even when that task is another one; later ports
                                // never overwrite it.
                                if (!isSendListMembershipDetermined)
                                {
                                    isSendListMembershipDetermined = true;
                                    int intValue = Convert.ToInt32(accessorObj.BusCfgAbstractPortIfc.Data.CCMembership.GetValue(outPort).Value);
                                    sendListMembershipNumber = intValue;
                                }

                                // When this task owns the out port, its membership joins the list
                                // once and the scan of further out ports stops. At most one send
                                // membership per frame entry is therefore recorded.
                                if (tasks.Contains(task))
                                {
                                    int membership = Convert.ToInt32(accessorObj.BusCfgAbstractPortIfc.Data.CCMembership.GetValue(outPort).Value);
                                    if (!membershipList.Contains(membership))
                                    {
                                        membershipList.Add(membership);
                                    }

                                    isFrameSendToFlexRayCommunicationTask = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Children that are not HILFrame are skipped; the in-port scan applies only to
                    // HILFrame itself.
                    if (LPDU != HILFrame)
                    {
                        continue;
                    }

                    foreach (IObjectBase inPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(LPDU))
                    {
                        IEnumerable<IObjectBase> tasks = accessorObj.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort);
                        if (tasks.Count() > 0 && tasks.Contains(task))
                        {
                            // receiveListMembership holds the value of the latest matching in
                            // port, and that value is the one passed to IsInternalReception.
                            receiveListMembership = Convert.ToInt32(accessorObj.BusCfgAbstractPortIfc.Data.CCMembership.GetValue(inPort).Value);
                            if (!membershipList.Contains(receiveListMembership))
                            {
                                membershipList.Add(receiveListMembership);
                            }

                            // With XCP runtime in use, the frame counts as received from the
                            // communication task, whatever the membership numbers are.
                            if (isLPDUXCPRuntimeConfiguredAndIsUsedForXCP)
                            {
                                isFrameReceivedFromFlexRayCommunicationTask = true;
                            }
                            else
                            {
                                // Without any out port carrying the frame, the reception counts as
                                // received directly. With one,
                                // FrameRelatedChecker.IsInternalReception decides between the two
                                // flags from the bus data and the two membership numbers.
                                if (isSendListMembershipDetermined)
                                {
                                    // A true result sets isExternalReception and a false result
                                    // sets the received flag. Across several in ports, both flags
                                    // can end up true.
                                    if (FrameRelatedChecker.IsInternalReception(
                                        virtualCode.BusCfgData, receiveListMembership, sendListMembershipNumber))
                                    {
                                        isExternalReception = true;
                                    }
                                    else
                                    {
                                        isFrameReceivedFromFlexRayCommunicationTask = true;
                                    }
                                }
                                else
                                {
                                    isFrameReceivedFromFlexRayCommunicationTask = true;
                                }
                            }
                        }
                        // The in-port scan stops early only once both the received flag and
                        // isExternalReception are set, since flags only turn true and no further
                        // port can change the direction.
                        if (isFrameReceivedFromFlexRayCommunicationTask)
                        {
                            if (isExternalReception)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            
            //apply the described behaviour
            if (isFrameSendToFlexRayCommunicationTask)
            {
                // The send flag adds the TX part, the received flag adds EXTERNAL and
                // isExternalReception adds INTERNAL. Example: the task has an out port and one in
                // port, and IsInternalReception returns true; only the send flag and
                // isExternalReception are set, giving TX_RX_INTERNAL.
                if (isFrameReceivedFromFlexRayCommunicationTask)
                {
                   if (isExternalReception)
                   {
                       direction = EFrameVSTaskDirection.TX_RX_INTERNAL_EXTERNAL;
                   }
                   else
                   {
                       direction = EFrameVSTaskDirection.TX_RX_EXTERNAL;
                   }
                }
                else
                {
                    if (isExternalReception)
                    {
                        direction = EFrameVSTaskDirection.TX_RX_INTERNAL;
                    }
                    else
                    {
                        direction = EFrameVSTaskDirection.TX;
                    }
                }
            }
            else
            {
                // Without an out port of the task, the same two flags choose among the RX
                // directions. With neither flag set, the frame stays NOT_CONNECTED.
                if (isFrameReceivedFromFlexRayCommunicationTask)
                {
                    if (isExternalReception)
                    {
                       direction = EFrameVSTaskDirection.RX_INTERNAL_EXTERNAL;
                    }
                    else
                    {
                        direction = EFrameVSTaskDirection.RX_EXTERNAL;
                    }
                }
                else
                {
                    if (isExternalReception)
                    {
                        direction = EFrameVSTaskDirection.RX_INTERNAL;
                    }
                    else
                    {
                        direction = EFrameVSTaskDirection.NOT_CONNECTED;
                    }
                }
            }

            return direction;
        }

        /// <summary>
        /// Create the FTCom task in the virtual code container.
        /// </summary>
        /// <param name="m_VirtualCode">The virtual code container.</param>
        /// <param name="FTComTask">The FTCom task to create.</param>
        /// <param name="accessorObj">For access of the HYDRA model data.</param>
        /// <returns>The created FTCom task.</returns>
        internal static FTComTaskAPI CreateFTComTaskAPI(
            VirtualFTComCode.VirtualFTComCode m_VirtualCode,
            IObjectBase FTComTask, BDASAccessors accessorObj)
        {
            // name of the API
            string apiName = accessorObj.BusCfgCommunicationTaskIfc.Data.CCode.GetValue(FTComTask);
            FTComTaskAPI obj = null;

            // APIs are shared across frames, one FTComTaskAPI per CCode name. Later calls for the
            // same communication task return the existing object, with the collections filled by
            // earlier TaskAPI calls.
            if (!m_VirtualCode.m_APIContainer.ContainsKey(apiName))
            {
                // A new API gets the void HAL type and keeps the communication task as its related
                // task, which IsTaskResponsibleForFrameCacheCopy reads back.
                obj = new FTComTaskAPI((DataType)m_VirtualCode.m_HALElements["void"], apiName, 0, FTComTask);
                DataType returnType = (DataType)m_VirtualCode.HALElements["UInt32"];
                // The entry is stored under the API's Identifier but looked up by apiName, so
                // reuse happens only when those two strings match.
                m_VirtualCode.m_APIContainer.Add(obj.Identifier, obj);
            }
            else
            {
                // The cast assumes that any API stored under this name is an FTComTaskAPI.
                obj = (FTComTaskAPI)m_VirtualCode.m_APIContainer[apiName];
            }

            // Runs for new and reused APIs alike, so it is called on every CreateFTComTaskAPI
            // call.
            VirtualCtrlVariablesBuilder.CreateClusterCounterVariable(m_VirtualCode, obj);

            return obj;
        }

        /// <summary>
        /// Check if a task is responsible for a frame cache copy (from buffer to cache or the
        /// other way around).
        /// Caution: It is assumed that each task can update all send or receive Frame Caches.
        /// </summary>
        /// <param name="FTComTaskAPI">The FTCom task API</param>
        /// <param name="frameCache">The frame cache.</param>
        /// <param name="copyFromBuffer">If true: copy from buffer to Frame Cache.</param>
        /// <param name="virtualCode">The virtual code container organizing all major information.</param>
        /// <param name="accessorObj">To access the model data.</param>
        /// <returns>True or false.</returns>
        private static bool IsTaskResponsibleForFrameCacheCopy(FTComTaskAPI FTComTaskAPI,
            FrameVariable frameCache, bool copyFromBuffer,
            VirtualFTComCode.VirtualFTComCode virtualCode, BDASAccessors accessorObj)
        {
            // Once true, later matching frame entries cannot reset it; the result is true if this
            // task is selected for any entry.
            bool isTaskResponsibleForFrameCacheCopy = false;
            IObjectBase relatedFrame = frameCache.RelatedFrame;
            IObjectBase task = FTComTaskAPI.relatedTask;
            IObjectBase LPDU;
            // RXFound is declared outside the loops and never reset, so a receive task found for
            // one frame entry still counts for later ones.
            bool RXFound = false;
            IEnumerable<IObjectBase> tasks;
            // task_found also persists: NOT_CONNECTED has no case in the switch and leaves the
            // previous value, which is initially false.
            bool task_found = false;
            EFrameVSTaskDirection direction;
            IList<int> membershipList1;
            IObjectBase appFrame;
            IObjectBase comTaskSender;
            uint minimumRxBCtoCompare;
            uint temp_rx_bc;
            IList<int> membershipList2;
            bool membershipNumberFound;

            // Same walk up to the LPDUs and back down as in GetFrameVSTaskDirection, limited to
            // the frame cache's own frame.
            foreach (IObjectBase fLPDU in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(relatedFrame))
            {
                foreach (IObjectBase lpdu in accessorObj.BusCfgLPDUIfc.Relations.IsParentOfBusCfgFrame.Children(fLPDU))
                {
                    LPDU = lpdu;
                    if (relatedFrame == LPDU)
                    {
                        // The first ECU frame reference of the frame is passed to every RX value
                        // lookup below; First() throws if the frame has none.
                        appFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(LPDU).First();
                        direction = GetFrameVSTaskDirection(task, LPDU, out membershipList1, virtualCode, accessorObj);
                        // task_found is true for the four directions that contain EXTERNAL
                        // (RX_EXTERNAL, RX_INTERNAL_EXTERNAL, TX_RX_EXTERNAL,
                        // TX_RX_INTERNAL_EXTERNAL). It is false for RX_INTERNAL, TX and
                        // TX_RX_INTERNAL.
                        switch (direction)
                        {
                            case EFrameVSTaskDirection.RX_EXTERNAL: task_found = true; break;
                            case EFrameVSTaskDirection.RX_INTERNAL: task_found = false; break;
                            case EFrameVSTaskDirection.RX_INTERNAL_EXTERNAL: task_found = true; break;
                            case EFrameVSTaskDirection.TX: task_found = false; break;
                            case EFrameVSTaskDirection.TX_RX_EXTERNAL: task_found = true; break;
                            case EFrameVSTaskDirection.TX_RX_INTERNAL: task_found = false; break;
                            case EFrameVSTaskDirection.TX_RX_INTERNAL_EXTERNAL: task_found = true; break;
                        }

                        // Buffer copies (copyFromBuffer true) are decided only for tasks with
                        // task_found true, and internal copies only for tasks with task_found
                        // false. In any other combination this frame entry leaves the result
                        // unchanged.
                        if ((task_found == true && copyFromBuffer == true) || (task_found == false && copyFromBuffer == false))
                        {
                            // Every communication task of the frame is a candidate; the loop
                            // selects a single comTaskSender, and only that task is responsible.
                            tasks = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(LPDU);
                            comTaskSender = null;
                            // A candidate replaces the sender only with a strictly smaller value
                            // than the current minimum, which starts at 64. Equal values are
                            // settled by TimingAnalyzer.GetTaskWithSmallestOffset.
                            minimumRxBCtoCompare = 64;
                            foreach (IObjectBase comTask in tasks)
                            {
                                membershipNumberFound = false;
                                // Each candidate is classified the same way as the current task,
                                // which also gives its own membership list.
                                direction = GetFrameVSTaskDirection(comTask, LPDU, out membershipList2, virtualCode, accessorObj);
                                if (task_found == true)
                                {
                                    // Buffer copy: only candidates that share at least one
                                    // membership number with the current task are considered.
                                    foreach (int membership1 in membershipList2)
                                    {
                                        if (membershipList1.Contains(membership1))
                                        { 
                                            membershipNumberFound = true; 
                                            break; 
                                        }
                                    }

                                    if (membershipNumberFound == true)
                                    {
                                        // Of those, only candidates in the same four EXTERNAL
                                        // directions compete on their RX value. Example:
                                        // candidates with values 5 and 3 leave the value-3 task as
                                        // sender.
                                        if (direction == EFrameVSTaskDirection.RX_EXTERNAL ||
                                            direction == EFrameVSTaskDirection.RX_INTERNAL_EXTERNAL ||
                                            direction == EFrameVSTaskDirection.TX_RX_INTERNAL_EXTERNAL ||
                                            direction == EFrameVSTaskDirection.TX_RX_EXTERNAL)
                                        {
                                            // The RX value is looked up for the ECU frame
                                            // reference together with the candidate task.
                                            temp_rx_bc = TimingAnalyzer.GetRXBCToCompare(appFrame, comTask, accessorObj);
                                            if (temp_rx_bc < minimumRxBCtoCompare)
                                            {
                                                minimumRxBCtoCompare = temp_rx_bc;
                                                comTaskSender = comTask;
                                            }
                                            else if (temp_rx_bc == minimumRxBCtoCompare)
                                            {
                                                comTaskSender = TimingAnalyzer.GetTaskWithSmallestOffset(comTask, comTaskSender, accessorObj);
                                            }
                                        }
                                    }
                                }

                                // Internal copy: membership numbers are not compared. Every
                                // candidate with any receive part takes part; TX and NOT_CONNECTED
                                // candidates do not.
                                if (task_found == false)
                                {
                                    if (direction == EFrameVSTaskDirection.RX_INTERNAL ||
                                        direction == EFrameVSTaskDirection.RX_EXTERNAL ||
                                        direction == EFrameVSTaskDirection.RX_INTERNAL_EXTERNAL ||
                                        direction == EFrameVSTaskDirection.TX_RX_EXTERNAL ||
                                        direction == EFrameVSTaskDirection.TX_RX_INTERNAL ||
                                        direction == EFrameVSTaskDirection.TX_RX_INTERNAL_EXTERNAL)
                                    {
                                        // Before RXFound is set, candidates with RX_INTERNAL or
                                        // TX_RX_INTERNAL compete by smallest value.
                                        if (RXFound == false)
                                        {
                                            if (direction == EFrameVSTaskDirection.RX_INTERNAL ||
                                                direction == EFrameVSTaskDirection.TX_RX_INTERNAL)
                                            {
                                                temp_rx_bc = TimingAnalyzer.GetRXBCToCompare(appFrame, comTask, accessorObj);
                                                if (temp_rx_bc < minimumRxBCtoCompare)
                                                {
                                                    minimumRxBCtoCompare = temp_rx_bc;
                                                    comTaskSender = comTask;
                                                }
                                                else if (temp_rx_bc == minimumRxBCtoCompare)
                                                {
                                                    comTaskSender = TimingAnalyzer.GetTaskWithSmallestOffset(comTask, comTaskSender, accessorObj);
                                                }
                                            }
                                            else
                                            {
                                                // The first candidate with any other receive
                                                // direction takes precedence over all internal-only
                                                // ones. It becomes the sender, and its value
                                                // replaces the minimum even when larger. Example
                                                // with candidates in the order A RX_INTERNAL 3, B
                                                // RX_EXTERNAL 5, C TX_RX_EXTERNAL 4: A is taken
                                                // first, B then resets the minimum to 5, and C wins
                                                // with 4.
                                                RXFound = true;
                                                comTaskSender = comTask;
                                                minimumRxBCtoCompare = TimingAnalyzer.GetRXBCToCompare(appFrame, comTask, accessorObj);
                                            }
                                        }
                                        else
                                        {
                                            // After RXFound is set, internal-only candidates are
                                            // ignored and the remaining ones compete by smallest
                                            // value.
                                            if (direction == EFrameVSTaskDirection.RX_INTERNAL || direction == EFrameVSTaskDirection.TX_RX_INTERNAL)
                                            {
                                                /* in this case the related task has to call the frame cache copy.
                                                 * An other receive task found already.
                                                 * */
                                            }
                                            else
                                            {
                                                temp_rx_bc = TimingAnalyzer.GetRXBCToCompare(appFrame, comTask, accessorObj);
                                                if (temp_rx_bc < minimumRxBCtoCompare)
                                                {
                                                    minimumRxBCtoCompare = temp_rx_bc;
                                                    comTaskSender = comTask;
                                                }
                                                else if (temp_rx_bc == minimumRxBCtoCompare)
                                                {
                                                    comTaskSender = TimingAnalyzer.GetTaskWithSmallestOffset(comTask, comTaskSender, accessorObj);
                                                }
                                            }                               
                                        }
                                    }
                                    else
                                    {
                                        /* tx only -> not responsible */
                                    }
                                }
                            }
                            
                            // the task is responsible if it is the selected one:
                            if (task == comTaskSender)
                            {
                                // Compares object references. When no candidate qualifies,
                                // comTaskSender stays null, so no task is responsible for this
                                // entry.
                                isTaskResponsibleForFrameCacheCopy = true;
                            }
                        }
                    }
                }
            }

            return isTaskResponsibleForFrameCacheCopy;
        }

        /// <summary>
        /// Determines if an application task has an offset vector AND an entry or exit code.
        /// </summary>
        /// <param name="applTask">The application task.</param>
        /// <param name="accessorObj">To access the model data.</param>
        /// <returns>True or false.</returns>
        private static bool ApplTaskHasOffsetVectorAndEntryOrExitCode(IObjectBase applTask, BDASAccessors accessorObj)
        {
            // A null offset vector and an empty one both count as no offset vector.
            IList<uint> offsetVector = accessorObj.BusCfgApplicationTaskIfc.Data.OffsetsVector.GetValue(applTask);
            // Both conditions are required: a non-empty offset vector and at least one
            // communication task under the application task.
            if (offsetVector != null && offsetVector.Count > 0
                && accessorObj.BusCfgApplicationTaskIfc.Relations.IsParentOfBusCfgCommunicationTask.Children(applTask).Count() > 0)
            {
                // implicit entry or exit code
               return true;
            }

            return false;
        }

        /// <summary>
        /// Create task chain counter reset code per Application Task.
        /// </summary>
        /// <param name="m_VirtualCode">The virtual code container.</param>
        /// <param name="FTComTask">The Application Task with FTCom for which the RESET CNT
        /// should be created.</param>
        /// <param name="accessorObj">To access the model data.</param>
        /// <returns>The FTCom control variable for the reset of a task chain counter.</returns>
        private static Variable GenerateTASKCHAIN_CNT_RESET(
            VirtualFTComCode.VirtualFTComCode m_VirtualCode,
            IObjectBase FTComTask, BDASAccessors accessorObj)
        {
            // Stays null when the communication task has no parent application task, or when that
            // task lacks offsets or communication tasks.
            Variable ctrlVar = null;

            if (accessorObj.BusCfgCommunicationTaskIfc.Relations.IsChildOfBusCfgApplicationTask.Children(FTComTask).Count() > 0)
            {
                // Only the first parent application task is used.
                IObjectBase applTask = accessorObj.BusCfgCommunicationTaskIfc.Relations.IsChildOfBusCfgApplicationTask.Children(FTComTask).First();

                if (ApplTaskHasOffsetVectorAndEntryOrExitCode(applTask, accessorObj))
                {
                    // Both names are built from the application task's short name, so all
                    // communication tasks of one application task share one reset API and one
                    // counter variable.
                    string apiName = "DSFTCOM_TASKCHAIN_CNT_RESET_" + accessorObj.BusCfgShortNameAccessor.GetValue(applTask);
                    string ctrlName = "dsftcom_taskchain_counter_" + accessorObj.BusCfgShortNameAccessor.GetValue(applTask);

                    // determine if the required control variable has been created yet = the required API has been created yet
                    if (!m_VirtualCode.APIContainer.ContainsKey(apiName))
                    {
                        // Creates the control API named apiName with the MACROTaskChainCntReset
                        // type and returns its control variable named ctrlName.
                        ctrlVar = VirtualAPIBuilder.CreateFTComControlAPI(m_VirtualCode, apiName, EFTComControlAPIType.MACROTaskChainCntReset, ctrlName, EVariableType.dsftcom_taskchain_counter);
                    }
                    else
                    {
                        // The cast assumes that an API under this name is an FTComControlAPI. Its
                        // stored variable is returned, so every caller gets the same object.
                        FTComControlAPI API = (FTComControlAPI)m_VirtualCode.APIContainer[apiName];
                        ctrlVar = API.RelatedFTComControlVariable;
                    }
                }
            }
            return ctrlVar;
        }

        /// <summary>
        /// Finds a task chain counter value for a given task, frame, and direction. (-1 if none found).
        /// </summary>
        /// <param name="FTComTask">The current FTCom task.</param>
        /// <param name="HILFrame">The related HIL frame.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="accessorObj">To access the model data.</param>
        /// <returns>The found value or -1.</returns>
        private static uint FindRelatedTaskChainCounterValue(
            IObjectBase FTComTask, IObjectBase HILFrame,
            EDirection direction, BDASAccessors accessorObj)
        {
            int ret = -1; // none found
            IEnumerable<IObjectBase> allRelatedPorts = null;
            // Send looks at out ports and receive at in ports. Callers in this class pass only
            // SEND or RECEIVE, so allRelatedPorts is set before the loop.
            if (direction == EDirection.SEND)
            {
                allRelatedPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(HILFrame);
            }
            if (direction == EDirection.RECEIVE)
            {
                allRelatedPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame);
            }
            foreach (IObjectBase port in allRelatedPorts)
            {
                // The first port whose communication tasks include FTComTask supplies the value;
                // later ports are not read.
                if (accessorObj.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(port).Contains(FTComTask))
                {
                    // The stored value is cast to int here and back to uint on return.
                    ret = (int)accessorObj.BusCfgAbstractPortIfc.Data.TaskChainCounterValue.GetValue(port).Value;
                    break;
                }
            }

            // When no port links the task to the frame, the result is 100.
            if (ret == -1)
            {
                ret = 100; // self defined;
            }

            return (uint)ret;
        }

        /// <summary>
        /// generates task specific API and internal variables of the API.
        /// </summary>
        /// <param name="m_VirtualCode">The virtual code container.</param>
        /// <param name="frameVariable">The frame variable to create the reference to.</param>
        /// <param name="fibexPlusMode">Indicates whether FIBEX PLUS is enabled.</param>
        /// <param name="accessorObj">To access the model data.</param>
        internal static void TaskAPI(VirtualFTComCode.VirtualFTComCode m_VirtualCode, FrameVariable frameVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
             // Rx:
            if (frameVariable.GlobalDirection == EDirection.RECEIVE)
            {
                // The receive branch runs only for GlobalDirection RECEIVE; BOTH frames take only
                // the send branch below.
                foreach (IObjectBase inPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(frameVariable.RelatedFrame))
                {
                    // In ports without a communication task are skipped; otherwise only the port's
                    // first task gets an API.
                    if (accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort).Count() > 0)
                    {
                        IObjectBase comTask = accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort).First();
                        // create the FTCom task API for this spefici Comtask
                        FTComTaskAPI FTComTaskAPI = CreateFTComTaskAPI(m_VirtualCode, comTask, accessorObj);

                        // Null unless the task's application task has offsets and communication
                        // tasks; in that case every task of that application task receives the
                        // same variable.
                        Variable variableTaskChainCntReset = GenerateTASKCHAIN_CNT_RESET(m_VirtualCode, comTask, accessorObj);

                        // needed for DGCRD00004296:
                        if (variableTaskChainCntReset != null)
                        {
                            // The Contains check keeps ControlVariables and
                            // RelatedTaskChainCounterValue in step. The identifier key is added
                            // once, with the value found for the first task that reached it.
                            if (!frameVariable.ControlVariables.Contains(variableTaskChainCntReset))
                            {
                                frameVariable.ControlVariables.Add(variableTaskChainCntReset);

                                // and also create a reference to the related value
                                frameVariable.RelatedTaskChainCounterValue.Add(variableTaskChainCntReset.Identifier,
                                    FindRelatedTaskChainCounterValue(
                                    comTask, frameVariable.RelatedFrame, EDirection.RECEIVE, accessorObj));
                            }

                            // Set on every pass, so the API always points at the shared counter
                            // reset variable.
                            FTComTaskAPI.RelatedTaskChainCounter = variableTaskChainCntReset;
                        }

                        // Add the related frame caches to task-specific FTCom tsk API (import receive)
                        // if it has not already been created before:
                        if (!FTComTaskAPI.RelatedInFrameCache.Contains(frameVariable))
                        {
                            // RelatedInFrameCache and the two flag lists CopyBufferToFrameCache
                            // and CopyInternalFrameCache grow together here, one entry each per
                            // frame cache, so their indexes stay aligned.
                            FTComTaskAPI.RelatedInFrameCache.Add(frameVariable);

                            // determine if the related task is responsible for displacemnet of the Buffer to Frame Cache copy
                            if (IsTaskResponsibleForFrameCacheCopy(FTComTaskAPI, frameVariable, true, m_VirtualCode, accessorObj)) 
                            {
                                // The pCtrl pointer and nBuffer locals are added the first time
                                // either copy is assigned to this task. The ContainsKey checks
                                // keep them single across frames.
                                FTComTaskAPI.CopyBufferToFrameCache.Add(true);
                                // only add if it has not been created so far:
                                if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("pCtrl"))
                                {
                                    // required only if the function is created, add mandatory local variables for handling data
                                    Variable pCtrl = new Variable((DataType)m_VirtualCode.HALElements["dsflexrayCtrl"], "pCtrl", 0);
                                    pCtrl.IsPointer = true;
                                    FTComTaskAPI.LocalVariablesCollection.Add(pCtrl.Identifier, pCtrl);
                                }
                                if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("nBuffer"))
                                {
                                    Variable nBuffer = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "nBuffer", 0);
                                    FTComTaskAPI.LocalVariablesCollection.Add(nBuffer.Identifier, nBuffer);
                                }
                            }
                            else
                            {
                                // A false entry still keeps this list aligned with
                                // RelatedInFrameCache.
                                FTComTaskAPI.CopyBufferToFrameCache.Add(false);
                            }

                            // determine if current task is responsible for displacemnet of the Internal Frame Cache to Frame Cache copy
                            if (IsTaskResponsibleForFrameCacheCopy(FTComTaskAPI, frameVariable, false, m_VirtualCode, accessorObj))
                            {
                                // The same check with copyFromBuffer false selects the task for
                                // the internal frame cache copy, which may be a different task
                                // than the one chosen for the buffer copy.
                                FTComTaskAPI.CopyInternalFrameCache.Add(true);
                                // only add if it has not been created so far:
                                if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("pCtrl"))
                                {
                                    // required only if the function is created, add mandatory local variables for handling data
                                    Variable pCtrl = new Variable((DataType)m_VirtualCode.HALElements["dsflexrayCtrl"], "pCtrl", 0);
                                    pCtrl.IsPointer = true;
                                    FTComTaskAPI.LocalVariablesCollection.Add(pCtrl.Identifier, pCtrl);
                                }
                                if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("nBuffer"))
                                {
                                    Variable nBuffer = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "nBuffer", 0);
                                    FTComTaskAPI.LocalVariablesCollection.Add(nBuffer.Identifier, nBuffer);
                                }
                            }
                            else
                            {
                                // A false entry keeps the index alignment with
                                // RelatedInFrameCache.
                                FTComTaskAPI.CopyInternalFrameCache.Add(false);
                            }
                        }


                        // if a 64 bit swap is required, it uses a temporary variable - to be declared
                        if (SignalDataTypeChecker.CheckIf64bitSignalExistsFrameCaches(FTComTaskAPI.RelatedInFrameCache))
                        {
                            // Checks every in frame cache collected so far for this API, not only
                            // the current frame.
                            VirtualPDUVariablesBuilder.AssignToFunctionA64bitTempVariable(FTComTaskAPI);
                        }

                        // curr_cycle_lo_value is declared once per API for every receiving task.
                        if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("curr_cycle_lo_value"))
                        {
                            DataType type = (DataType)m_VirtualCode.HALElements["UInt32"];
                            Variable cycle = new Variable(type, "curr_cycle_lo_value", 0);
                            FTComTaskAPI.LocalVariablesCollection.Add(cycle.Identifier, cycle);     
                        }

                        // add related InSignalInstances if they have not been added so far:
                        foreach (IObjectBase signalInstance in accessorObj.BusCfgInPortIfc.Relations.IsParentOfBusCfgSignalInstance.Children(inPort))
                        {
                            // Signal instances of this in port are added without duplicates, so
                            // several frames sharing an instance list it once.
                            if (!FTComTaskAPI.RelatedInSignalInstance.Contains(signalInstance))
                            {
                                FTComTaskAPI.RelatedInSignalInstance.Add(signalInstance);
                            }
                        }
                    }
                }
            }

            // Tx or Both:
            if (frameVariable.GlobalDirection == EDirection.BOTH ||
               frameVariable.GlobalDirection == EDirection.SEND)
            {
                // The send branch handles SEND and BOTH frames, once for each out port with a
                // communication task.
                foreach (IObjectBase outPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameVariable.RelatedFrame))
                {
                    if (accessorObj.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(outPort).Count() > 0)
                    {
                        IObjectBase comTask = accessorObj.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(outPort).First();
                        // create the FTCom task API for this spefici Comtask (export send: create the API only if we send something)
                        FTComTaskAPI FTComTaskAPI = CreateFTComTaskAPI(m_VirtualCode, comTask, accessorObj);

                        // Same counter reset handling as the receive branch, except that the
                        // counter value is looked up on out ports.
                        Variable variableTaskChainCntReset = GenerateTASKCHAIN_CNT_RESET(m_VirtualCode, comTask, accessorObj);

                        // needed for DGCRD00004296:
                        if (variableTaskChainCntReset != null)
                        {
                            if (!frameVariable.ControlVariables.Contains(variableTaskChainCntReset))
                            {
                                frameVariable.ControlVariables.Add(variableTaskChainCntReset);

                                // and also create a reference to the related value
                                frameVariable.RelatedTaskChainCounterValue.Add(variableTaskChainCntReset.Identifier,
                                    FindRelatedTaskChainCounterValue(
                                    comTask, frameVariable.RelatedFrame, EDirection.SEND, accessorObj));
                            }

                            FTComTaskAPI.RelatedTaskChainCounter = variableTaskChainCntReset;
                        }

                        // Add the related frame caches to task-specific FTCom tsk API (export send)
                        if (!FTComTaskAPI.RelatedOutFrameCache.Contains(frameVariable))
                        {
                            // Send frames only record the out frame cache; no copy responsibility
                            // flags are kept for them.
                            FTComTaskAPI.RelatedOutFrameCache.Add(frameVariable);
                        }

                        // if a 64 bit swap is required, it uses a temporary variable
                        if (SignalDataTypeChecker.CheckIf64bitSignalExistsFrameCaches(frameVariable))
                        {
                            // Unlike the receive branch, only this frame is checked; each send
                            // frame with a 64-bit signal triggers the assignment for this API.
                            VirtualPDUVariablesBuilder.AssignToFunctionA64bitTempVariable(FTComTaskAPI);
                        }

                        if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("curr_cycle_lo_value"))
                        {
                            DataType type = (DataType)m_VirtualCode.HALElements["UInt32"];
                            Variable cycle = new Variable(type, "curr_cycle_lo_value", 0);
                            FTComTaskAPI.LocalVariablesCollection.Add(cycle.Identifier, cycle);
                        }

                        // In FIBEX PLUS mode every sending task gets the high cycle value;
                        // otherwise only tasks sending frames with a long-slot triggering type, or
                        // frames whose due time the task body checks (RealTaskAPIBuilder), do.
                        if (fibexPlusMode)
                        {
                            // add current cylce high for FIBEX PLUS mode
                            if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("curr_cycle_hi_value"))
                            {
                                // In this mode the variable is added once per API, for every
                                // sending task.
                                DataType type = (DataType)m_VirtualCode.HALElements["UInt32"];
                                Variable cycle = new Variable(type, "curr_cycle_hi_value", 0);
                                FTComTaskAPI.LocalVariablesCollection.Add(cycle.Identifier, cycle);
                            }
                        }
                        else
                        {
                            // otherwise add current cycle high only for tx frames with L,LL or LLL repetition
                            // or with a cyclic due time (the types the task body reads it for)
                            if (!FTComTaskAPI.LocalVariablesCollection.ContainsKey("curr_cycle_hi_value"))
                            {
                                // The triggering type is queried only while the API lacks the high
                                // cycle variable. Once any frame has added it, later frames skip
                                // the query.
                                FlexProducer.EFrameTriggeringType type = FrameRelatedChecker.GetFrameTriggeringType_WoT(
                                    m_VirtualCode.KMatrixData, frameVariable.RelatedFrame, frameVariable, FlexProducer.EFrameDirection.TX, accessorObj);
                                // Any other triggering type leaves the API without
                                // curr_cycle_hi_value for this frame, but a later frame of a
                                // listed type can still add it.
                                if (type == FlexProducer.EFrameTriggeringType.CYCLIC || type == FlexProducer.EFrameTriggeringType.MULTIPLEXED ||
                                    type == FlexProducer.EFrameTriggeringType.CYCLIC_EVENT || type == FlexProducer.EFrameTriggeringType.CYCLIC_MULTIPLEXED ||
                                    type == FlexProducer.EFrameTriggeringType.LongSlot ||
                                    type == FlexProducer.EFrameTriggeringType.LongSlotEven ||
                                    type == FlexProducer.EFrameTriggeringType.LongSlotEvenProcessed ||
                                    type == FlexProducer.EFrameTriggeringType.LongSlotOddProcessed)
                                {
                                    DataType type2 = (DataType)m_VirtualCode.HALElements["UInt32"];
                                    Variable cycle = new Variable(type2, "curr_cycle_hi_value", 0);
                                    FTComTaskAPI.LocalVariablesCollection.Add(cycle.Identifier, cycle);
                                }
                            }
                        }

                        // add related OutSignalInstances:
                        foreach (IObjectBase signalInstance in accessorObj.BusCfgOutPortIfc.Relations.IsParentOfBusCfgSignalInstance.Children(outPort))
                        {
                            // Out signal instances are added without duplicates, as in the receive
                            // branch.
                            if (!FTComTaskAPI.RelatedOutSignalInstance.Contains(signalInstance))
                            {
                                FTComTaskAPI.RelatedOutSignalInstance.Add(signalInstance);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
