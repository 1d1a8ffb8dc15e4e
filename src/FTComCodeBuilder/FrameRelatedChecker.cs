/*
 * Answers questions about FlexRay frames, LPDUs and signal instances for the code generator, and
 * emits a few lines of generated receive-status code. It walks relations between bus-configuration
 * objects and their K-matrix (ECU) counterparts through the BDASAccessors passed into every
 * method. Most checks first map a bus-configuration object to its ECU object with ECUFrameRef,
 * ECUSignalRef or ECUSignalInstanceRef. They then read content type, triggering type,
 * transmission-mode timings or multiplexer subframes on the K-matrix side. Triggering-type lookup
 * has three layers: mode-specific timings, per-channel frame attributes, and finally the LPDU's
 * dynamic flag; the switch-code lists build on the per-channel layer plus a port-based simulation
 * test. The class has no fields, and many lookups call First(), which throws
 * InvalidOperationException when an expected relation is empty.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// Static helper with no fields, so every result depends only on the arguments and on the
    /// helpers it calls, such as CommonDMChecker, GlobalParameters, SignalDataTypeChecker and
    /// DataStructureAnalyzer.
    /// </summary>
    internal static class FrameRelatedChecker
    {

        #region [Frame's Checker Methods]

        /// <summary>
        /// Tells whether a bus-config signal instance sits in an XCP DAQ frame, by checking the
        /// content type of every bus-config frame the instance is a child of.
        /// </summary>
        internal static bool SignalInstanceIsXCPSignal(IObjectBase hilSignalInstance, BDASAccessors accessorObj)
        {
            IEnumerable<IObjectBase> hilFrameCollection = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(hilSignalInstance);
            foreach (IObjectBase hilFrame in hilFrameCollection)
            {
                // A frame counts as XCP when its K-matrix content type is either DAQ
                // transmission-only or DAQ reception-only. GetHILFrameType may run twice per
                // frame, and each call resolves the ECU frame again.
                if (GetHILFrameType(hilFrame, accessorObj) == EFrameContentType.XcpDaqTransmissionOnly || GetHILFrameType(hilFrame, accessorObj) == EFrameContentType.XcpDaqReceptionOnly)
                {
                    return true;
                }
            }

            // Reached when the signal instance has no parent frame, or when none of its parent
            // frames carries XCP DAQ content.
            return false;
        }

        /// <summary>
        /// Maps a bus-config frame to its K-matrix frame and returns that frame's content type;
        /// GetFrameContentType further down does the same lookup.
        /// </summary>
        internal static EFrameContentType GetHILFrameType(IObjectBase hilFrame, BDASAccessors accessorObj)
        {
            // First() throws when the bus-config frame has no ECU frame reference, so only frames
            // mapped to the K-matrix may be passed.
            IObjectBase kMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(hilFrame).First();
            return accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(kMatrixFrame).Value;
        }

        /// <summary>
        /// Two hops lead from the signal instance to its ECU signal: first to the parent bus-config
        /// signal, then through that signal's ECU reference. Each hop throws if the relation is
        /// empty.
        /// </summary>
        internal static IObjectBase GetEcuSignal(IObjectBase hilSignalInstance, BDASAccessors bdasAccessors)
        {
            IObjectBase busCfgSignalObj = bdasAccessors.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal
                                                    .Children(hilSignalInstance).First();
            return bdasAccessors.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
        }

        /// <summary>
        /// Checks if a signal instance is not a XCP- signal and isn't send from more than one ecu. Is used for APIs w/ the ecu extension,
        /// because we don't need the ecu extension for Rx- notify and SigUpdateBit APIs.
        /// </summary>
        /// <param name="hilSignalInstance"></param>
        /// <param name="bdasAccessors"></param>
        /// <returns></returns>
        internal static bool IsSendedFromMoreThanOneEcuAndIsNotXCP(IObjectBase hilSignalInstance, BDASAccessors bdasAccessors)
        {
            // XCP signal instances are rejected first, so they always yield false and the sender
            // count below is never computed for them.
            if (SignalInstanceIsXCPSignal(hilSignalInstance, bdasAccessors))
                return false;

            IObjectBase ecuSignal = GetEcuSignal(hilSignalInstance, bdasAccessors);
            IObjectBase busCfgFrame = bdasAccessors.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame
                                                   .Children(hilSignalInstance).First();
            // The sender lookup is limited to the FlexRay channel of the instance's first parent
            // frame, and the boolean flag is passed through to CommonDMChecker unchanged. Example:
            // an ECU signal sent by two ECUs on that channel gives a count of 2 and the method
            // returns true; one sender gives false.
            int ecuSignalSenderCount = CommonDMChecker.GetSendingEcusOfKmatrixSignal(ecuSignal, true, CommonDMChecker.GetFlexRayChannelNameOf(busCfgFrame)).Count();

            if (ecuSignalSenderCount > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Tells whether the signal instance belongs to a network-management frame, judged on the
        /// K-matrix frame that owns its ECU signal instance.
        /// </summary>
        internal static bool IsNM(IObjectBase hilSignalInstance, BDASAccessors bdasAccessors)
        {
            IObjectBase ecuSignalInstance = bdasAccessors.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef
                                                         .Children(hilSignalInstance).First();
            IObjectBase kMatrixFrame = bdasAccessors.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixFrame
                                                    .Children(ecuSignalInstance).First();
            // Both relation hops above use First(), so a signal instance without an ECU
            // counterpart or K-matrix parent frame throws instead of returning false.
            return bdasAccessors.KMatrixFrameIfc.Data.FrameContentType.GetValue(kMatrixFrame).Value == EFrameContentType.NM;
        }

        /// <summary>
        /// Returns the ECU whose name extends the signal API, or null when the signal gets no such
        /// ECU.
        /// </summary>
        internal static IObjectBase GetECUForSignalAPIExtension(IObjectBase hilSignalInstance, BDASAccessors bdasAccessors)
        {
            IObjectBase sendingECU = null;
            IObjectBase ecuSignalInstance = bdasAccessors.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef
                                                         .Children(hilSignalInstance).First();
            IObjectBase busCfgFrame = bdasAccessors.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame
                                                   .Children(hilSignalInstance).First();

            // The first sending ECU of the ECU signal instance on the parent frame's channel is
            // looked up before the checks below. FirstOrDefault leaves null when no sender is
            // found.
            sendingECU = CommonDMChecker.GetSendingEcuOfKmatrixSignalInstance(ecuSignalInstance, true, CommonDMChecker.GetFlexRayChannelNameOf(busCfgFrame)).FirstOrDefault();

            // The ECU is handed out only for non-XCP signals with several senders, or for signals
            // in NM frames. Example: a non-XCP signal with one sender in a non-NM frame returns
            // null even though sendingECU was found; an NM signal with no sender also returns
            // null.
            if (IsSendedFromMoreThanOneEcuAndIsNotXCP(hilSignalInstance, bdasAccessors)
                || IsNM(hilSignalInstance, bdasAccessors))
            {
                if (sendingECU != null)
                    return sendingECU;
            }
            return null;
        }

        /// <summary>
        /// Finds the sending ECU of a bus-config signal instance, preferring the configuration's
        /// own out port over the K-matrix sender list.
        /// </summary>
        internal static IObjectBase GetSendingECUFromConfigSigInst(IObjectBase configSignalInstance, BDASAccessors accessorObj)
        {
            IEnumerable<IObjectBase> busCfgOutPorts = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(configSignalInstance);

            // A signal instance under a bus-config out port takes its ECU from the configuration:
            // the first out port, then its first K-matrix out port, then that port's parent ECU.
            // The inner First() calls throw if either link is missing.
            if (busCfgOutPorts.Count() > 0)
            {
                IObjectBase kMatrixOutPort = accessorObj.BusCfgOutPortIfc.Relations.IsParentOfKMatrixOutPort.Children(busCfgOutPorts.First()).First();
                IObjectBase sendingECU = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(kMatrixOutPort).First();

                return sendingECU;
            }
            else
            {

                // Without an out port the sender comes from the K-matrix side: the first ECU
                // sending the ECU signal instance on the channel of the parent bus-config frame,
                // or null when no ECU sends it there.
                IObjectBase ecuSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef
                                                         .Children(configSignalInstance).First();
                IObjectBase busCfgFrame = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(configSignalInstance).First();
                IEnumerable<IObjectBase> sendingECUs = CommonDMChecker.GetSendingEcuOfKmatrixSignalInstance(ecuSignalInstance, true, CommonDMChecker.GetFlexRayChannelNameOf(busCfgFrame));

                if (sendingECUs.Count() > 0)
                    return sendingECUs.First();
                else
                    return null;


            }
        }

        #region InternalReceive



        /// <summary>
        /// Derives the identifier part used by frame-related APIs from the frame variable's
        /// Identifier.
        /// </summary>
        internal static string GetIdforFrameRelatedAPI(FrameVariable frameCache)
        {
            string idSubstring = frameCache.Identifier;

            // An identifier longer than 11 characters loses its first 11; a shorter one or one of
            // exactly 11 is returned whole. Example: a 15-character identifier yields its last 4
            // characters.
            if (frameCache.Identifier.Length > 11)
            {
                int start = 11;
                idSubstring = frameCache.Identifier.Substring(start, frameCache.Identifier.Length - start);
            }

            return idSubstring;
        }

        // does the frame contain a signal with an updatebit?
        internal static bool PduHasSignalsWithUpdateBit(IObjectBase HilFrame, BDASAccessors accessorObj)
        {
            bool result = false;

            // Scans the frame's bus-config signal instances and stops at the first one
            // SignalDataTypeChecker reports as having an update bit. A frame without signal
            // instances gives false.
            IEnumerable<IObjectBase> sigInstanceIter = accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HilFrame);

            foreach (IObjectBase sigInst in sigInstanceIter)
            {
                if (SignalDataTypeChecker.HasSignalInstanceAnUpdateBit(sigInst, accessorObj))
                {
                    result = true;
                    break;
                }
            }

            return result;

        }

        /// <summary>
        /// Tells whether some communication controller both sends with TXMembership and receives
        /// with RXMembership, which makes the transfer internal to one controller.
        /// </summary>
        internal static bool IsInternalReception(IBusCfgData lbusCfgData, int RXMembership, int TXMembership)
        {
            bool lisInternalReception = false;

            IList<IObjectBase> controllerReceivingSet = new List<IObjectBase>();
            IList<IObjectBase> controllerSendingSet = new List<IObjectBase>();

            // Every top-level communication controller is classified by the membership ids
            // GlobalParameters returns for it. One controller may land in both sets, and the two
            // sets are only compared below.
            var controllers = lbusCfgData.Entities.CommunicationController.TopNodes;
            var ccMembershipDictionary = GlobalParameters.ControllerMembershipDictionary;

            foreach (var controller in controllers)
            {
                IList<int> cCMembership = GlobalParameters.FastGetMembershipIdsByController(controller);

                if (cCMembership.Contains(RXMembership))
                    controllerReceivingSet.Add(controller);

                if (cCMembership.Contains(TXMembership))
                    controllerSendingSet.Add(controller);

            }

            // The result is true when any sending controller is also in the receiving set.
            // Example: a controller with memberships 3 and 7, RXMembership 3 and TXMembership 7,
            // is in both sets, so the result is true. If no controller holds both ids the result
            // stays false, and so does a configuration without controllers.
            foreach (var controllerSendingSetElement in controllerSendingSet)
            {
                if (controllerReceivingSet.Contains(controllerSendingSetElement))
                    lisInternalReception = true;
            }
            return lisInternalReception;
        }


        #endregion

        /// <summary>
        /// Tells whether the bus-config frame reaches a communication task through any of its out
        /// ports or, failing that, any of its in ports.
        /// </summary>
        internal static bool IsFrameAssignedToTask(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            // Output side first: any out port that belongs to at least one communication task
            // marks the frame as assigned. The loop goes on after a hit but can never reset res to
            // false.
            IEnumerable<IObjectBase> busCfgOutPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(HILFrame);
            foreach (IObjectBase busCfgOutPort in busCfgOutPorts)
            {
                IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgOutPortIfc.Relations
                                                                         .IsChildOfBusCfgCommunicationTask.Children(busCfgOutPort);
                if (communicationTasks.Count() > 0)
                    res = true;
            }

            // In ports are searched only when no out port had a task, so a frame with a
            // task-connected out port never reads its in ports.
            if (!res)
            {
                IEnumerable<IObjectBase> busCfgInPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame);
                foreach (IObjectBase busCfgInPort in busCfgInPorts)
                {
                    IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgInPortIfc.Relations
                                                                             .IsChildOfBusCfgCommunicationTask.Children(busCfgInPort);
                    if (communicationTasks.Count() > 0)
                        res = true;
                }
            }

            return res;
        }


        /// <summary>
        /// True when at least one of the frame's bus-config in ports belongs to a communication
        /// task; the scan stops at the first such port, and a frame without in ports gives false.
        /// </summary>
        internal static bool IsFrameAnInputAndConnectedWithTask(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            IEnumerable<IObjectBase> busCfgInPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame);
            foreach (IObjectBase busCfgInPort in busCfgInPorts)
            {
                IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgInPortIfc.Relations
                                                                         .IsChildOfBusCfgCommunicationTask.Children(busCfgInPort);
                if (communicationTasks.Count() > 0)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Same test as IsFrameAnInputAndConnectedWithTask, but the in ports are read through the
        /// bus-config LPDU relation, so the argument must be a bus-config LPDU despite the
        /// parameter name.
        /// </summary>
        internal static bool IsLPDUAnInputAndConnectedWithTask(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            IEnumerable<IObjectBase> busCfgInPorts = accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame);
            foreach (IObjectBase busCfgInPort in busCfgInPorts)
            {
                IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgInPortIfc.Relations
                                                                         .IsChildOfBusCfgCommunicationTask.Children(busCfgInPort);
                if (communicationTasks.Count() > 0)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// True when at least one of the frame's bus-config out ports belongs to a communication
        /// task; the input-side counterpart is IsFrameAnInputAndConnectedWithTask.
        /// </summary>
        internal static bool IsFrameAnOutputAndConnectedWithTask(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            IEnumerable<IObjectBase> busCfgOutPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(HILFrame);
            foreach (IObjectBase busCfgOutPort in busCfgOutPorts)
            {
                IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgOutPortIfc.Relations
                                                                         .IsChildOfBusCfgCommunicationTask.Children(busCfgOutPort);
                if (communicationTasks.Count() > 0)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Output-side check for a bus-config LPDU: its out ports come through the LPDU relation
        /// and must belong to at least one communication task.
        /// </summary>
        internal static bool IsLPDUAnOutputAndConnectedWithTask(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            IEnumerable<IObjectBase> busCfgOutPorts = accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgOutPort.Children(HILFrame);
            foreach (IObjectBase busCfgOutPort in busCfgOutPorts)
            {
                IEnumerable<IObjectBase> communicationTasks = accessorObj.BusCfgOutPortIfc.Relations
                                                                         .IsChildOfBusCfgCommunicationTask.Children(busCfgOutPort);
                if (communicationTasks.Count() > 0)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }






        /// <summary>
        /// returns a list of all ecuframetimings of an ecu frame
        /// </summary>
        /// <param name="ecuFrame"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        public static IList<IObjectBase> GetEcuFrameTimingList(IObjectBase ecuFrame, BDASAccessors accessorObj)
        {
            // A new list is built on each call, so callers receive their own collection.
            IList<IObjectBase> result = new List<IObjectBase>();

            // Collects the timings of every transmission-mode declaration under the K-matrix
            // frame, in relation order. A frame without declarations or timings yields an empty
            // list, never null.
            IEnumerable<IObjectBase> lTransmissionModeList = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixTransmissionModeDeclaration.Children(ecuFrame);

            if (lTransmissionModeList != null)
            {
                foreach (IObjectBase transmissionMode in lTransmissionModeList)
                {
                    IEnumerable<IObjectBase> ecuFrameTimings = accessorObj.KMatrixTransmissionModeDeclarationIfc.Relations.IsParentOfKMatrixTransmissionModeTiming.Children(transmissionMode);

                    if (ecuFrameTimings != null && ecuFrameTimings.Count() > 0)
                    {
                        foreach (IObjectBase ecuFrameTiming in ecuFrameTimings)
                        {
                            result.Add(ecuFrameTiming);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the FrameTriggeringType via TM and ecuFrame
        /// </summary>
        /// <param name="ecuFrame"></param>
        /// <param name="TransmissionModeToConsider"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        public static EFrameTriggeringType GetTMSpecificECUFrameTriggeringType(IObjectBase ecuFrame, uint TransmissionModeToConsider, BDASAccessors accessorObj)
        {
            // DoNotSet is what the specific-mode branch returns when no timing carries the
            // requested mode.
            EFrameTriggeringType result = EFrameTriggeringType.DoNotSet;

            // The timings come from every declaration of the ECU frame, so a mode number may
            // appear more than once. In both branches below a later timing overrides an earlier
            // one.
            IEnumerable<IObjectBase> ecuFrameTimings = GetEcuFrameTimingList(ecuFrame, accessorObj);


            if (TransmissionModeToConsider == 99) // TransmmissionMode default
            {
                EFrameTriggeringType fallBackValue = EFrameTriggeringType.DoNotSet;
                EFrameTriggeringType coldStartChoice = EFrameTriggeringType.DoNotSet;//for StartupFrames
                EFrameTriggeringType preferenceChoice = EFrameTriggeringType.DoNotSet;

                // Each timing with mode 1 overwrites preferenceChoice and each timing with any
                // other mode overwrites coldStartChoice, so the last timing of each kind wins.
                // GetValueOrDefault turns a missing triggering type into the enum's default value.
                foreach (IObjectBase ecuFrameTiming in ecuFrameTimings)
                {
                    uint lTransmissionMode = accessorObj.KMatrixTransmissionModeTimingIfc.Data.TransmissionMode.GetValue(ecuFrameTiming).Value;

                    // take if TM = 1
                    if (lTransmissionMode == 1)
                        preferenceChoice = accessorObj.KMatrixTransmissionModeTimingIfc.Data.FrameTriggeringType.GetValue((ecuFrameTiming)).GetValueOrDefault();
                    // TM != 1
                    else
                        coldStartChoice = accessorObj.KMatrixTransmissionModeTimingIfc.Data.FrameTriggeringType.GetValue((ecuFrameTiming)).GetValueOrDefault();
                }


                // preferred one set?
                if (preferenceChoice != EFrameTriggeringType.DoNotSet)
                    fallBackValue = preferenceChoice;
                else
                    fallBackValue = coldStartChoice;

                // The chosen value collapses to two outcomes: the three listed startup or static
                // kinds become NotDynamic, and everything else becomes Dynamic, including DoNotSet
                // when the frame has no timings. Example: TM0 = StartupFrame and TM1 = Dynamic
                // pick Dynamic; only TM0 = StartupFrame gives NotDynamic.
                switch (fallBackValue)
                {
                    case EFrameTriggeringType.StartupFrame:
                    case EFrameTriggeringType.StaticExample:
                    case EFrameTriggeringType.StartupFrameMultipLeoExample:
                        result = EFrameTriggeringType.NotDynamic;
                        break;
                    default:
                        result = EFrameTriggeringType.Dynamic;
                        break;
                }
            }
            else
            {
                // For any other mode number the raw triggering type of the last matching timing is
                // returned without the Dynamic/NotDynamic collapse; no match leaves DoNotSet.
                foreach (IObjectBase ecuFrameTiming in ecuFrameTimings)
                {
                    uint lTransmissionMode = accessorObj.KMatrixTransmissionModeTimingIfc.Data.TransmissionMode.GetValue(ecuFrameTiming).Value;
                    if (lTransmissionMode == TransmissionModeToConsider)
                        result = accessorObj.KMatrixTransmissionModeTimingIfc.Data.FrameTriggeringType.GetValue((ecuFrameTiming)).GetValueOrDefault();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the FrameTriggeringType
        /// </summary>
        /// <param name="kMatrixData"></param>
        /// <param name="FrameElement"></param>
        /// <param name="frameCacheVariable"></param>
        /// <param name="FrameDirection"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        internal static EFrameTriggeringType GetFrameTriggeringType(IKMatrixData kMatrixData, IObjectBase FrameElement, FrameVariable frameCacheVariable, EFrameDirection FrameDirection, BDASAccessors accessorObj)
        {
            // DoNotSet marks that no path has yet produced a type and triggers the LPDU fallback
            // further down.
            EFrameTriggeringType result = EFrameTriggeringType.DoNotSet;

            // With transmission modes present, multiplexed frames still use the per-channel frame
            // attribute, while plain frames try mode 1 first and then mode 0.
            if (HasTransmissionModes(kMatrixData, accessorObj))
            {
                if (HasFrameAMultiplexer(FrameElement, accessorObj))
                {
                    result = GetFrameTriggeringType_WoT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, accessorObj);
                }
                else
                {
                    // GetTMSpecificFrameTriggeringType checks HasTransmissionModes again, which is
                    // true here, so this call reaches GetTMSpecificFrameTriggeringType_WT with
                    // mode 1.
                    result = GetTMSpecificFrameTriggeringType(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, 1, accessorObj);

                    // has no TM1, so TM0 is used
                    if (result == EFrameTriggeringType.DoNotSet)
                        result = GetTMSpecificFrameTriggeringType(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, 0, accessorObj);

                    
                }
            }
            else
            {
                // A K-matrix without any transmission-mode declaration always reads the
                // per-channel frame attribute.
                result = GetFrameTriggeringType_WoT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, accessorObj);
            }
            // Last resort when no path produced a value: the Dynamic or NotDynamic decision comes
            // from the LPDU's IsDynamicFlexRayFrame flag. K-matrix frames and subframes are used
            // as they are and bus-config frames are first mapped to their ECU frame. Any other
            // element leaves DoNotSet as the result.
            if (result == EFrameTriggeringType.DoNotSet)
            {
                IObjectBase lECUFrame = null;

                if (accessorObj.KMatrixSubFrameIfc.CanHandleEntity(FrameElement))
                    lECUFrame = FrameElement;
                else if (accessorObj.KMatrixFrameIfc.CanHandleEntity(FrameElement))
                    lECUFrame = FrameElement;
                else if (accessorObj.BusCfgFrameIfc.CanHandleEntity(FrameElement))
                    lECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameElement).First();

                if (lECUFrame != null)
                {
                    // The flag sits on the first K-matrix LPDU that owns the ECU frame; First()
                    // throws when the frame has no LPDU.
                    IObjectBase lFrameACE = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(lECUFrame).First();
                    bool lDynamicLPDU = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(lFrameACE).Value;

                    if (lDynamicLPDU)
                        result = EFrameTriggeringType.Dynamic;
                    else
                        result = EFrameTriggeringType.NotDynamic;
                }
            }


            return result;
        }


        /// <summary>
        /// Gets the specific FrameTriggeringType
        /// </summary>
        /// <param name="kMatrixData"></param>
        /// <param name="FrameElement"></param>
        /// <param name="frameCacheVariable"></param>
        /// <param name="FrameDirection"></param>
        /// <param name="TransmissionModeToConsider"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        internal static EFrameTriggeringType GetTMSpecificFrameTriggeringType(IKMatrixData kMatrixData, IObjectBase FrameElement, FrameVariable frameCacheVariable, EFrameDirection FrameDirection, uint TransmissionModeToConsider, BDASAccessors accessorObj)
        {
            EFrameTriggeringType result;

            // Dispatches on whether the K-matrix declares transmission modes; without any, the
            // requested mode is ignored and the per-channel attribute is read.
            if (HasTransmissionModes(kMatrixData, accessorObj))
            {
                result = GetTMSpecificFrameTriggeringType_WT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, TransmissionModeToConsider, accessorObj);
            }
            // K Mat without TM
            else
            {
                result = GetFrameTriggeringType_WoT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, accessorObj);
            }

            return result;
        }


        /// <summary>
        /// Gets the specific FrameTriggeringType with transmission mode
        /// </summary>
        /// <param name="kMatrixData"></param>
        /// <param name="FrameElement"></param>
        /// <param name="frameCacheVariable"></param>
        /// <param name="FrameDirection"></param>
        /// <param name="TransmissionModeToConsider"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        internal static EFrameTriggeringType GetTMSpecificFrameTriggeringType_WT(IKMatrixData kMatrixData, IObjectBase FrameElement, FrameVariable frameCacheVariable, EFrameDirection FrameDirection, uint TransmissionModeToConsider, BDASAccessors accessorObj)
        {
            EFrameTriggeringType result;

            // Multiplexed frames and subframes ignore the requested mode and read the per-channel
            // attribute through GetFrameTriggeringType_WoT. HasFrameAMultiplexer is false for a
            // subframe, which is why the subframe needs its own branch.
            if (HasFrameAMultiplexer(FrameElement, accessorObj))
            {
                result = GetFrameTriggeringType_WoT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, accessorObj);
            }
            else if (accessorObj.KMatrixSubFrameIfc.CanHandleEntity(FrameElement)) // KMatrixSubFrame
            {
                result = GetFrameTriggeringType_WoT(kMatrixData, FrameElement, frameCacheVariable, FrameDirection, accessorObj);
            }
            else
            {
                IObjectBase lECUFrame;

                if (accessorObj.KMatrixFrameIfc.CanHandleEntity(FrameElement))
                {
                    // KMatrixframe
                    lECUFrame = FrameElement;

                    // A mode of 99 takes the default-mode choice in
                    // GetTMSpecificECUFrameTriggeringType; any other number picks the timing with
                    // exactly that mode, or gives DoNotSet.
                    result = GetTMSpecificECUFrameTriggeringType(lECUFrame, TransmissionModeToConsider, accessorObj);
                }
                else if (accessorObj.BusCfgFrameIfc.CanHandleEntity(FrameElement))
                {
                    // BusCfgFrame
                    lECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameElement).First();

                    result = GetTMSpecificECUFrameTriggeringType(lECUFrame, TransmissionModeToConsider, accessorObj);
                }
                else
                {
                    // Any element that is neither a multiplexed frame, a subframe, a K-matrix
                    // frame nor a bus-config frame is rejected with an ArgumentException.
                    throw new ArgumentException();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the repetition time of a K-matrix frame or subframe for the given transmission
        /// mode, taken from its cyclic controlled timing when one is configured.
        /// </summary>
        public static double GetFrameRepeatingTimeRange(uint UserDefinedTransmissionMode, IObjectBase ecuFrame, BDASAccessors accessorObj)
        {
            // The en-US culture is used for the number conversion of CycleRepetition in the
            // fallback below.
            IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

            double repetitionTimeRange = 0;

            IObjectBase ecuFrameTransmissionModeDeclaration = null;

            // wothtm
            if (accessorObj.KMatrixFrameIfc.CanHandleEntity(ecuFrame))
            {
                // Only the first transmission-mode declaration of the frame or subframe is
                // searched. An element of any other kind leaves the declaration null and goes
                // straight to the fallback.
                ecuFrameTransmissionModeDeclaration = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixTransmissionModeDeclaration.Children(ecuFrame).First();
            }
            // wt
            else if (accessorObj.KMatrixSubFrameIfc.CanHandleEntity(ecuFrame))
            {
                ecuFrameTransmissionModeDeclaration = accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixTransmissionModeDeclaration.Children(ecuFrame).First();
            }


            if (ecuFrameTransmissionModeDeclaration != null)
            {
                IEnumerable<IObjectBase> ecuFrameTransmissionModeTimingIter = accessorObj.KMatrixTransmissionModeDeclarationIfc.Relations.IsParentOfKMatrixTransmissionModeTiming.Children(ecuFrameTransmissionModeDeclaration);

                // The search ends at the first timing whose mode equals
                // UserDefinedTransmissionMode and whose first cyclic controlled timing has a
                // non-null repeating time range. Matching timings without a cyclic part or value
                // are passed over.
                foreach (IObjectBase ecuFrameTransmissionModeTimingElement in ecuFrameTransmissionModeTimingIter)
                {
                    uint ecuFrameTransmissionMode = accessorObj.KMatrixTransmissionModeTimingIfc.Data.TransmissionMode.GetValue(ecuFrameTransmissionModeTimingElement).Value;

                    if (ecuFrameTransmissionMode == UserDefinedTransmissionMode)
                    {
                        // cyclic
                        if (accessorObj.KMatrixTransmissionModeTimingIfc.Relations.IsParentOfKMatrixCyclicControlledTiming.Children(ecuFrameTransmissionModeTimingElement).Count() > 0)
                        {
                            IObjectBase ecuFrameTransmissionModeCyclicTiming = accessorObj.KMatrixTransmissionModeTimingIfc.Relations.IsParentOfKMatrixCyclicControlledTiming.Children(ecuFrameTransmissionModeTimingElement).First();

                            if (accessorObj.KMatrixCyclicControlledTimingIfc.Data.RepeatingTimeRangeValue.GetValue(ecuFrameTransmissionModeCyclicTiming) != null)
                            {
                                repetitionTimeRange = accessorObj.KMatrixCyclicControlledTimingIfc.Data.RepeatingTimeRangeValue.GetValue(ecuFrameTransmissionModeCyclicTiming).Value;
                                break;
                            }
                        }
                    }
                }
            }

            // A zero value, whether no timing matched or the configured value was zero, triggers
            // the fallback: the cluster cycle in seconds (GdCycle / 1000000) times the frame's
            // cycle repetition, in seconds like the timing's value. Example: a GdCycle of 5000
            // and a repetition of 4 give 0.005 * 4 = 0.02.
            if (repetitionTimeRange == 0)
            {
                // calculate
                IObjectBase ecuCluster = accessorObj.BusCfgClusterIfc.TopNodes.First();
                // Only the first top-level cluster of the bus configuration is used; First()
                // throws when there is none.
                double gdCycle = accessorObj.BusCfgClusterIfc.Data.GdCycle.GetValue(ecuCluster).Value / 1000000;
                // CycleRepetition is always read through the K-matrix frame interface from the
                // element that was passed in.
                repetitionTimeRange = gdCycle * Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(ecuFrame).Value, culture);
            }

            return repetitionTimeRange;
        }
        #endregion



        #region WithoutTransmissionModeMethods
        /// <summary>
        /// Gets the specific FrameTriggeringType without transmission mode
        /// </summary>
        /// <param name="kMatrixData"></param>
        /// <param name="FrameElement"></param>
        /// <param name="frameCacheVariable"></param>
        /// <param name="FrameDirection"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        internal static EFrameTriggeringType GetFrameTriggeringType_WoT(IKMatrixData kMatrixData, IObjectBase FrameElement, FrameVariable frameCacheVariable, EFrameDirection FrameDirection, BDASAccessors accessorObj)
        {
            // Reads the per-channel triggering type of a frame or subframe, ignoring any
            // transmission modes.
            EFrameTriggeringType result;
            IObjectBase lECUFrame;

            // The element is resolved to an ECU-side frame: subframes and K-matrix frames are used
            // directly and bus-config frames go through ECUFrameRef. Anything else throws an
            // ArgumentException.
            if (accessorObj.KMatrixSubFrameIfc.CanHandleEntity(FrameElement))
                lECUFrame = FrameElement;
            else if (accessorObj.KMatrixFrameIfc.CanHandleEntity(FrameElement))
                lECUFrame = FrameElement;
            else if (accessorObj.BusCfgFrameIfc.CanHandleEntity(FrameElement))
                lECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameElement).First();
            else
                throw new ArgumentException();

            // The channel is taken from the frame variable's related frame, not from FrameElement.
            // For a subframe, the channel of the cached enclosing frame therefore decides which
            // attribute is read.
            IObjectBase lKMatrixFrame = frameCacheVariable.RelatedFrame;

            string lParameterName = GetFrameTriggeringTypeParameterName_WoT(lKMatrixFrame, FrameDirection);

            // Channel B reads FrameTriggeringTypeCh2 and every other channel reads
            // FrameTriggeringType; the attribute's Value is taken without a null check.
            if (lParameterName.Equals("FrameTriggeringType"))
            {
                result = accessorObj.KMatrixFrameIfc.Data.FrameTriggeringType.GetValue(lECUFrame).Value;
            }
            else
            {
                result = accessorObj.KMatrixFrameIfc.Data.FrameTriggeringTypeCh2.GetValue(lECUFrame).Value;
            }

            // On reception without transmission modes the combined startup values are reduced to
            // their non-startup counterparts. Example: StartupandNStartup read for a received
            // frame becomes NStartup. The same value for a transmitted frame, or in a K-matrix
            // with modes, is kept.
            if (!HasTransmissionModes(kMatrixData, accessorObj) && FrameDirection == EFrameDirection.Receive)
            {
                switch (result)
                {
                    case EFrameTriggeringType.StartupandNStartup:
                        result = EFrameTriggeringType.NStartup;
                        break;
                    case EFrameTriggeringType.StartupAndNStartupConfiguredForTransmission:
                        result = EFrameTriggeringType.NStartupConfiguredForTransmission;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses the attribute name from the channel postfix of HILFrame. The direction is
        /// converted to 0 for Transmit and 1 for any other direction before it goes to
        /// GetFlexRayChannelPostfix. Only the postfix "_chB" selects the Ch2 name, and callers
        /// compare the returned string literally.
        /// </summary>
        private static string GetFrameTriggeringTypeParameterName_WoT(IObjectBase HILFrame, EFrameDirection FrameDirection)
        {
            string lChannel = CommonDMChecker.GetFlexRayChannelPostfix(HILFrame, Convert.ToInt32(FrameDirection != EFrameDirection.Transmit));

            string lParameterName = "FrameTriggeringType";

            if (lChannel.Equals("_chB"))
                lParameterName = "FrameTriggeringTypeCh2";

            return lParameterName;
        }

        /// <summary>
        /// Same channel test as GetFrameTriggeringTypeParameterName_WoT, but it returns the name of
        /// the repeating-time-range attribute for channel A or B.
        /// </summary>
        internal static string GetFrameRepeatingTimeRangeParameterName_WoT(IObjectBase HILFrame, EFrameDirection FrameDirection)
        {
            string lChannel = CommonDMChecker.GetFlexRayChannelPostfix(HILFrame, Convert.ToInt32(FrameDirection != EFrameDirection.Transmit));

            string lParameterName = "RepeatingTimeRange";

            if (lChannel.Equals("_chB"))
                lParameterName = "RepeatingTimeRangeCh2";

            return lParameterName;
        }

        /// <summary>
        /// Collects the sorted switch codes of the multiplexer subframes of a bus-config frame that
        /// carry event traffic in simulation. A frame without a multiplexer returns an empty list.
        /// </summary>
        internal static ArrayList GetEventMuxSwitches_WoT(IKMatrixData kMatrixData, IObjectBase HILFrame, FrameVariable frameCacheVariable, bool TRCMode, EFrameDirection frameDirection, BDASAccessors accessorObj)
        {
            ArrayList result = new ArrayList();

            IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            // The parameter name is derived from the bus-config frame and matters only outside TRC
            // mode, where the raw attribute is read.
            string lParameterName = GetFrameTriggeringTypeParameterName_WoT(HILFrame, frameDirection);

            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).Count() > 0)
            {
                IObjectBase kMatrixFrameMultiplexer = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).First();

                EFrameTriggeringType triggeringType;
                // In TRC mode the frame type goes through GetFrameTriggeringType_WoT, so the
                // receive-side startup reduction applies. Otherwise the raw per-channel attribute
                // of the K-matrix frame is read.
                if (TRCMode)
                {
                    triggeringType = GetFrameTriggeringType_WoT(kMatrixData, ecuFrame, frameCacheVariable, frameDirection, accessorObj);
                }
                else
                {
                    if (lParameterName.Equals("FrameTriggeringType"))
                    {
                        triggeringType = accessorObj.KMatrixFrameIfc.Data.FrameTriggeringType.GetValue(ecuFrame).Value;
                    }
                    else
                    {
                        triggeringType = accessorObj.KMatrixFrameIfc.Data.FrameTriggeringTypeCh2.GetValue(ecuFrame).Value;
                    }
                }

                // Frames of a kind configured for transmission take only subframes whose own type
                // is one of the four plain kinds listed below. Frames of plain NStartup or Dynamic
                // kind take every qualifying subframe without checking its type, and any other
                // frame kind adds nothing.
                if (triggeringType == EFrameTriggeringType.NStartupConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.DynamicConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrameConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrameMultipLeoExample)
                {
                    IEnumerable<IObjectBase> automaticSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase automaticSubFrame in automaticSubFrames)
                    {
                        // Subframes of SubPDUType Automatic are skipped. A subframe also counts
                        // only when one of its ECU signal instances is mapped to a task-connected
                        // port of HILFrame in the frame's direction.
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(automaticSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, automaticSubFrame, frameDirection, accessorObj))
                            {
                                EFrameTriggeringType triggeringSubType;
                                if (TRCMode)
                                {
                                    triggeringSubType = GetFrameTriggeringType_WoT(kMatrixData, automaticSubFrame, frameCacheVariable, frameDirection, accessorObj);
                                }
                                else
                                {

                                    if (lParameterName.Equals("FrameTriggeringType"))
                                    {
                                        triggeringSubType = accessorObj.KMatrixSubFrameIfc.Data.FrameTriggeringType.GetValue(automaticSubFrame).Value;
                                    }
                                    else
                                    {
                                        triggeringSubType = accessorObj.KMatrixSubFrameIfc.Data.FrameTriggeringTypeCh2.GetValue(automaticSubFrame).Value;
                                    }
                                }
                                if (triggeringSubType == EFrameTriggeringType.Dynamic ||
                                    triggeringSubType == EFrameTriggeringType.NotDynamic ||
                                    triggeringSubType == EFrameTriggeringType.StartupFrameMultipLeoIgnored ||
                                    triggeringSubType == EFrameTriggeringType.NStartup)
                                {
                                    // Unlike the other switch-code lists, the code's Value is
                                    // taken without a null check.
                                    result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame).Value);
                                }
                            }
                    }
                }
                else if (triggeringType == EFrameTriggeringType.NStartup ||
                         triggeringType == EFrameTriggeringType.Dynamic)
                {
                    IEnumerable<IObjectBase> automaticSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase automaticSubFrame in automaticSubFrames)
                    {
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(automaticSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, automaticSubFrame, frameDirection, accessorObj))
                            {
                                result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame).Value);
                            }
                    }
                }
                // ArrayList.Sort uses the default comparer of the boxed codes, which orders them
                // ascending when all share one numeric type.
                result.Sort();
            }
            return result;
        }

        /// <summary>
        /// Maps a bus-config frame to its K-matrix frame and returns its content type; First()
        /// throws for an unmapped frame.
        /// </summary>
        internal static EFrameContentType GetFrameContentType(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            EFrameContentType result;

            IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();

            result = accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(ecuFrame).Value;

            return result;
        }

        internal static bool IsXCPFrame(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool lXCPFrame = false;

            // The content type is resolved up to twice; either XCP DAQ direction marks the frame
            // as XCP.
            if (GetFrameContentType(HILFrame, accessorObj) == EFrameContentType.XcpDaqTransmissionOnly
                || GetFrameContentType(HILFrame, accessorObj) == EFrameContentType.XcpDaqReceptionOnly)
            {
                lXCPFrame = true;
            }

            return lXCPFrame;
        }

        /// <summary>
        /// Checks if atleast 1 pdu is configured for updatebit
        /// </summary>
        /// <param name="HILFrame"></param>
        /// <param name="accessorObj"></param>
        /// <returns></returns>
        internal static bool HasPDUAnUpdateBit(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            // Tells whether the ECU frame behind the bus-config frame has an update-bit position
            // in any of its absolutely scheduled timings.
            bool res = false;

            IObjectBase ecuframe = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();

            IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

            // Only absolutely scheduled timings of the ECU frame are inspected, and a timing
            // without a position keeps -1.
            IEnumerable<IObjectBase> cyclicTimings = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(ecuframe);
            foreach (IObjectBase cyclicTming in cyclicTimings)
            {
                int pDUUpdateBitPosition = -1;
                if (accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUUpdateBitPosition.GetValue(cyclicTming) != null)
                {
                    pDUUpdateBitPosition = Convert.ToInt32(accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUUpdateBitPosition.GetValue(cyclicTming).Value, culture);
                }
                // Any position of zero or more counts, so an update bit at bit 0 is found; the
                // first one ends the scan.
                if (pDUUpdateBitPosition > -1)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Tells whether XCP is set up at run time on the cluster and the LPDU's frame receives XCP
        /// DAQ data.
        /// </summary>
        internal static bool IsLPDUXCPRuntimeConfiguredAndIsUsedForXCP(IObjectBase HILCluster, IObjectBase HILLPDU, BDASAccessors accessorObj)
        {
            bool lXCPRuntimeConfigured = false;

            IObjectBase ecuLPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(HILLPDU).First();
            // The first K-matrix frame under the LPDU's ECU counterpart supplies the content type;
            // it is held in the variable named kMatrixLPDU.
            IObjectBase kMatrixLPDU = accessorObj.KMatrixLPDUIfc.Relations.IsParentOfKMatrixFrame.Children(ecuLPDU).First();
            EFrameContentType frameContentType = accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(kMatrixLPDU).Value;

            string kMatrixMasterNodeIV = accessorObj.BusCfgClusterIfc.Data.XCPMasterNodeId.GetValue(HILCluster);

            // True only when the cluster's XCP master node id is not null and the frame is XCP DAQ
            // reception-only. Transmission-only XCP frames give false.
            if (kMatrixMasterNodeIV != null && (frameContentType == EFrameContentType.XcpDaqReceptionOnly))
                lXCPRuntimeConfigured = true;

            return lXCPRuntimeConfigured;
        }

        /// <summary>
        /// Accepts a bus-config frame, mapped to its ECU frame, or a K-matrix frame. Any other
        /// element, including a subframe, yields false.
        /// </summary>
        internal static bool HasFrameAMultiplexer(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            bool res = false;

            IObjectBase lECUFrame = null;

            if (accessorObj.BusCfgFrameIfc.CanHandleEntity(HILFrame))
            {
                lECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            }
            else if (accessorObj.KMatrixFrameIfc.CanHandleEntity(HILFrame))
            {
                lECUFrame = HILFrame;
            }

            if (lECUFrame != null && accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(lECUFrame).Count() > 0)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Collects the sorted switch codes of multiplexer subframes that carry cyclic or startup
        /// traffic in simulation; a frame without a multiplexer returns an empty list.
        /// </summary>
        internal static ArrayList GetCyclicMuxSwitches(IKMatrixData kMatrixData, IObjectBase HILFrame, FrameVariable frameCacheVariable, EFrameDirection frameDirection, BDASAccessors accessorObj)
        {
            ArrayList result = new ArrayList();

            IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).Count() > 0)
            {
                // The frame type always comes from GetFrameTriggeringType_WoT with the
                // receive-side reduction, as in TRC mode of GetEventMuxSwitches_WoT.
                EFrameTriggeringType triggeringType = GetFrameTriggeringType_WoT(kMatrixData, ecuFrame, frameCacheVariable, frameDirection, accessorObj);
                IObjectBase kMatrixFrameMultiplexer = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).First();

                // Frames configured for transmission take only subframes of the four listed
                // startup or non-startup kinds. Frames of plain NStartup or StartupandNStartup
                // kind take every qualifying subframe whose switch code is not null.
                if (triggeringType == EFrameTriggeringType.NStartupConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrameMultipLeoExample ||
                    triggeringType == EFrameTriggeringType.StartupAndNStartupConfiguredForTransmission)
                {
                    IEnumerable<IObjectBase> automaticSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase automaticSubFrame in automaticSubFrames)
                    {
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(automaticSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, automaticSubFrame, frameDirection, accessorObj))
                            {
                                EFrameTriggeringType triggeringSubType = GetFrameTriggeringType_WoT(kMatrixData, automaticSubFrame, frameCacheVariable, frameDirection, accessorObj);
                                if (triggeringSubType == EFrameTriggeringType.StartupandNStartup ||
                                    triggeringSubType == EFrameTriggeringType.StartupFrame ||
                                    triggeringSubType == EFrameTriggeringType.StartupFrameMultipLeoIgnored ||
                                    triggeringSubType == EFrameTriggeringType.NStartup)
                                {
                                    // The subframe's code is added only when the value read passes
                                    // an int type test.
                                    if (accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame) is int)
                                        result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame).Value);
                                }
                            }
                    }
                }
                else if (triggeringType == EFrameTriggeringType.NStartup ||
                         triggeringType == EFrameTriggeringType.StartupandNStartup)
                {
                    IEnumerable<IObjectBase> automaticSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase automaticSubFrame in automaticSubFrames)
                    {
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(automaticSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, automaticSubFrame, frameDirection, accessorObj))
                            {
                                if (accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame) != null)
                                {
                                    result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(automaticSubFrame).Value);
                                }
                            }
                    }
                }

                // This block is a separate if, but its three frame kinds overlap neither group
                // above, so at most one block adds codes. Unlike those groups it does not skip
                // Automatic subframes.
                if (triggeringType == EFrameTriggeringType.StaticExample ||
                    triggeringType == EFrameTriggeringType.StartupFrameConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrame)
                {
                    IEnumerable<IObjectBase> startupSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase startupSubFrame in startupSubFrames)
                    {
                        if (IsECUsubPDUInSimulation(HILFrame, startupSubFrame, frameDirection, accessorObj))
                        {
                            EFrameTriggeringType triggeringSubType = GetFrameTriggeringType_WoT(kMatrixData, startupSubFrame, frameCacheVariable, frameDirection, accessorObj);
                            if (triggeringSubType == EFrameTriggeringType.StartupFrame ||
                                triggeringSubType == EFrameTriggeringType.StaticExample ||
                                triggeringSubType == EFrameTriggeringType.StartupFrameConfiguredForTransmission)
                            {
                                if (accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(startupSubFrame) != null)
                                    result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(startupSubFrame).Value);
                            }
                        }
                    }
                }
                // The sort gives an ascending list for any combination of the three blocks, since
                // only one of them runs.
                result.Sort();
            }
            return result;
        }

        /// <summary>
        /// Event-side counterpart of GetCyclicMuxSwitches. The frame type always goes through
        /// GetFrameTriggeringType_WoT, NotDynamic and StartupFrameMultipLeoIgnored frames also
        /// qualify, and null switch codes are skipped.
        /// </summary>
        internal static ArrayList GetEventMuxSwitches(IKMatrixData kMatrixData, IObjectBase HILFrame, FrameVariable frameCacheVariable, bool TRCMode, EFrameDirection frameDirection, BDASAccessors accessorObj)
        {
            ArrayList result = new ArrayList();

            IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).Count() > 0)
            {
                IObjectBase kMatrixFrameMultiplexer = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).First();

                EFrameTriggeringType triggeringType = GetFrameTriggeringType_WoT(kMatrixData, ecuFrame, frameCacheVariable, frameDirection, accessorObj);

                // Frames configured for transmission filter their subframes by subframe type; the
                // plain frame kinds in the else branch accept every qualifying subframe.
                if (triggeringType == EFrameTriggeringType.NStartupConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.DynamicConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrameConfiguredForTransmission ||
                    triggeringType == EFrameTriggeringType.StartupFrameMultipLeoExample)
                {
                    IEnumerable<IObjectBase> eventSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase eventSubFrame in eventSubFrames)
                    {
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(eventSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, eventSubFrame, frameDirection, accessorObj))
                            {
                                EFrameTriggeringType triggeringSubType = GetFrameTriggeringType_WoT(kMatrixData, eventSubFrame, frameCacheVariable, frameDirection, accessorObj);
                                if (triggeringSubType == EFrameTriggeringType.Dynamic ||
                                    triggeringSubType == EFrameTriggeringType.NStartup ||
                                    triggeringSubType == EFrameTriggeringType.NotDynamic ||
                                    triggeringSubType == EFrameTriggeringType.StartupFrameMultipLeoIgnored)
                                {
                                    if (accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(eventSubFrame) != null)
                                        result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(eventSubFrame).Value);
                                }
                            }
                    }
                }
                else if (triggeringType == EFrameTriggeringType.NStartup ||
                         triggeringType == EFrameTriggeringType.Dynamic ||
                         triggeringType == EFrameTriggeringType.NotDynamic ||
                         triggeringType == EFrameTriggeringType.StartupFrameMultipLeoIgnored)
                {
                    IEnumerable<IObjectBase> eventSubFrames = accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixFrameMultiplexer);
                    foreach (IObjectBase eventSubFrame in eventSubFrames)
                    {
                        if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(eventSubFrame).Value != ESubPDUType.Automatic)
                            if (IsECUsubPDUInSimulation(HILFrame, eventSubFrame, frameDirection, accessorObj))
                            {
                                if (accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(eventSubFrame) != null)
                                {
                                    result.Add((object)accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(eventSubFrame).Value);
                                }
                            }
                    }
                }
                result.Sort();
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Returns the mode of the bus-config frame's default transmission-mode timing, or 1 when
        /// none applies.
        /// </summary>
        public static uint DefaultTransmissionMode(IKMatrixData lkMatrixData, IObjectBase busCfgFrame, BDASAccessors accessorObj)
        {
            // The check comes from DataStructureAnalyzer, not from HasTransmissionModes of this
            // class.
            if (DataStructureAnalyzer.HasTransmissionModes(lkMatrixData, accessorObj))
            {
                IEnumerable<IObjectBase> busCfgFrameTimings = accessorObj.BusCfgFrameIfc.Relations.DefaultTransmissionModeTiming.Children(busCfgFrame);

                if (busCfgFrameTimings != null && busCfgFrameTimings.Count() > 0)
                {
                    // The mode of the first default timing is returned. Without modes or a default
                    // timing the method returns 1. Example: a default timing with mode 2 gives 2.
                    IObjectBase busCfgFrameTiming = accessorObj.BusCfgFrameIfc.Relations.DefaultTransmissionModeTiming.Children(busCfgFrame).First();
                    uint TM = accessorObj.KMatrixTransmissionModeTimingIfc.Data.TransmissionMode.GetValue(busCfgFrameTiming).Value;
                    return Convert.ToUInt32(TM);
                }
            }
            return 1;
        }

        internal static int[] GetDefaultSwitchCodes(FrameVariable frameCache, BDASAccessors accessorObj)
        {
            // The switch-code defaults live on the bus-config frame held by the frame variable.
            IObjectBase configFrame = frameCache.RelatedFrame;

            // Element 0 holds the channel 1 code and element 1 the channel 2 code; a code that is
            // not set stays -1, which the callers read as "no default".
            int[] switchCode = { -1, -1 };
            // Channel 1 prefers the cyclic default and falls back to the event default, and
            // channel 2 does the reverse. Example: cyclic 4 and event 9 give {4, 9}, only cyclic 4
            // gives {4, 4}, and neither gives {-1, -1}.
            if (accessorObj.BusCfgFrameIfc.Data.DefaultCyclicSwitchCode.GetValue(configFrame).HasValue)
            {
                uint switchCodeCH1 = accessorObj.BusCfgFrameIfc.Data.DefaultCyclicSwitchCode.GetValue(configFrame).Value;
                switchCode[0] = (int)switchCodeCH1;
            }
            else if (accessorObj.BusCfgFrameIfc.Data.DefaultEventSwitchCode.GetValue(configFrame).HasValue)
            {
                uint switchCodeCH1 = accessorObj.BusCfgFrameIfc.Data.DefaultEventSwitchCode.GetValue(configFrame).Value;
                switchCode[0] = (int)switchCodeCH1;
            }
            if (accessorObj.BusCfgFrameIfc.Data.DefaultEventSwitchCode.GetValue(configFrame).HasValue)
            {
                uint switchCodeCH2 = accessorObj.BusCfgFrameIfc.Data.DefaultEventSwitchCode.GetValue(configFrame).Value;
                switchCode[1] = (int)switchCodeCH2;
            }
            else if (accessorObj.BusCfgFrameIfc.Data.DefaultCyclicSwitchCode.GetValue(configFrame).HasValue)
            {
                uint switchCodeCH2 = accessorObj.BusCfgFrameIfc.Data.DefaultCyclicSwitchCode.GetValue(configFrame).Value;
                switchCode[1] = (int)switchCodeCH2;
            }
            return switchCode;
        }

        #region private methods
        /// <summary>
        /// Tells whether a multiplexer subframe is simulated for this bus-config frame, meaning at
        /// least one of its ECU signal instances is mapped to a signal instance on one of the
        /// frame's task-connected ports.
        /// </summary>
        private static bool IsECUsubPDUInSimulation(IObjectBase HILFrame, IObjectBase subPDU, EFrameDirection frameDirection, BDASAccessors accessorObj)
        {
            IEnumerable<IObjectBase> simulatedECUsignalInstances = accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(subPDU);

            // Returns true at the first port signal instance whose ECU signal instance belongs to
            // the subframe. First() throws for a port signal instance without an ECU reference.
            foreach (IObjectBase busCfgPort in GetPorts(HILFrame, frameDirection, accessorObj))
            {
                IEnumerable<IObjectBase> signalInstances = accessorObj.BusCfgAbstractPortIfc.Relations
                                                                      .IsParentOfBusCfgSignalInstance.Children(busCfgPort);
                foreach (IObjectBase signalInstance in signalInstances)
                {
                    IObjectBase ecuSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations
                                                               .ECUSignalInstanceRef.Children(signalInstance).First();
                    if (simulatedECUsignalInstances.Contains(ecuSignalInstance))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the bus-config ports of the PDU that belong to a communication task, on the side
        /// given by the direction.
        /// </summary>
        private static IList<IObjectBase> GetPorts(IObjectBase hilPDU, EFrameDirection frameDirection, BDASAccessors accessorObj)
        {
            IList<IObjectBase> resultList = new List<IObjectBase>();

            IEnumerable<IObjectBase> abstractPorts;
            // For transmitted frames the output ports are searched and for received frames the
            // input ports, the side of the frame's own direction.
            if (frameDirection != EFrameDirection.Receive)
            {
                abstractPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(hilPDU);
            }
            else
            {
                abstractPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(hilPDU);
            }
            foreach (IObjectBase port in abstractPorts)
            {
                // Ports outside every communication task are dropped, and the list keeps the
                // relation order.
                if (accessorObj.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(port).Count() > 0)
                    resultList.Add(port);
            }

            return resultList;
        }

        /// <summary>
        /// Tells whether a transmitted bus-config frame is also received on a controller that sends
        /// it, excluding LPDUs used for XCP run-time reception.
        /// </summary>
        internal static bool IsFrameInternalReceived(IObjectBase HILFrame, IBusCfgData lbusCfgData, BDASAccessors accessorObj)
        {
            bool lisInternalReception = false;
            IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

            IEnumerable<IObjectBase> busCfgOutPorts = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(HILFrame);
            // Only the first out port is considered, and it must belong to a communication task;
            // otherwise the frame is never reported as internally received.
            if (busCfgOutPorts.Count() > 0 && accessorObj.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(busCfgOutPorts.First()).Count() > 0)
            {
                // The first out port's CCMembership id is the TX side passed to
                // IsInternalReception.
                int lTXMembership = Convert.ToInt32(accessorObj.BusCfgAbstractPortIfc.Data.CCMembership.GetValue(busCfgOutPorts.First()).Value);

                //check if RX are coupled with the cluster, not the cluster with the frame
                foreach (IObjectBase busCfgInPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame))
                {
                    if (accessorObj.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(busCfgInPort).Count() > 0)
                    {
                        // Each task-connected in port supplies an RX membership id. The loop ends
                        // with true at the first port whose id shares a controller with the TX id,
                        // unless the frame's first LPDU is XCP reception-only with a master node
                        // set.
                        int lRXMembership = Convert.ToInt32(accessorObj.BusCfgAbstractPortIfc.Data.CCMembership.GetValue(busCfgInPort).Value, culture);
                        // The cluster and LPDU are fetched again for each in port; First() throws
                        // if there is no cluster or the frame has no LPDU.
                        IObjectBase ccCluster = lbusCfgData.Entities.Cluster.TopNodes.First();
                        IObjectBase LPDU = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(HILFrame).First();
                        if (IsInternalReception(lbusCfgData, lRXMembership, lTXMembership) && !IsLPDUXCPRuntimeConfiguredAndIsUsedForXCP(ccCluster, LPDU, accessorObj))
                        {
                            lisInternalReception = true;
                            break;
                        }
                    }
                }
            }

            return lisInternalReception;
        }

        internal static bool IsLPDUInternalReceived(IObjectBase HILLPDU, IBusCfgData busCfgData, BDASAccessors accessorObj)
        {
            bool lisInternalReception = false;

            // The LPDU counts as internally received when any of its bus-config frames is; an LPDU
            // without frames gives false.
            foreach (IObjectBase HILFrame in accessorObj.BusCfgLPDUIfc.Relations.IsParentOfBusCfgFrame.Children(HILLPDU))
            {
                if (IsFrameInternalReceived(HILFrame, busCfgData, accessorObj))
                {
                    lisInternalReception = true;
                    break;
                }
            }

            return lisInternalReception;
        }

        /// <summary>
        /// Tells whether the K-matrix declares at least one transmission-mode declaration at top
        /// level.
        /// </summary>
        internal static bool HasTransmissionModes(IKMatrixData kMatrixData, BDASAccessors accessorObj)
        {
            IKMatrixTransmissionModeDeclaration lTransmissionModeData = kMatrixData.Entities.TransmissionModeDeclaration;
            bool result = lTransmissionModeData.TopNodes.Any();
            return result;
        }
        #endregion


        /// <summary>
        /// Writes the opening of a generated status check for a frame's receive buffer. A filled
        /// slot without boundary violation, content error or syntax error sets the status register
        /// to the VCE_OK value.
        /// </summary>
        internal static void CheckBufferFull(AddCodeLine addCodeLine, FrameVariable frameCache, string nRXFrameStatusBit, string nRXFrameStatusReg, ref int indentation)
        {
            // Each status-bit name comes from the RX status data type of the frame variable's data
            // type, reached through casts via object; the casts throw InvalidCastException when
            // the types differ.
            string conditionLine = "if( " + nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomFrame)(object)frameCache.DataType).RxStatus.DataType)).EmptySlot.Identifier + " && ";
            addCodeLine(conditionLine, indentation);


            conditionLine = "!( " + nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomFrame)(object)frameCache.DataType).RxStatus.DataType)).Bviol.Identifier + " || ";
            addCodeLine(conditionLine, indentation);

            conditionLine = nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomFrame)(object)frameCache.DataType).RxStatus.DataType)).ContentError.Identifier + " || ";
            addCodeLine(conditionLine, indentation);

            conditionLine = nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomFrame)(object)frameCache.DataType).RxStatus.DataType)).SyntaxError.Identifier + " ))";
            addCodeLine(conditionLine, indentation);
            // Post-increment writes the brace at the current level and indents the assignment one
            // level deeper.
            addCodeLine("{", indentation++);

            // Concatenating the enum value inserts its member name into the generated code.
            conditionLine = nRXFrameStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
            addCodeLine(conditionLine, indentation);
            // Pre-decrement restores the level for the closing brace and the else.
            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            // The else block is left open, one level deeper; the caller must emit its body and
            // closing brace and undo the increment.
            addCodeLine("{", indentation++);
        }

        /// <summary>
        /// LPDU counterpart of CheckBufferFull: the status-bit names come from the LPDU variable's
        /// data type, and the else block is again left open for the caller.
        /// </summary>
        internal static void CheckBufferFullLPDU(AddCodeLine addCodeLine, LPDUVariable frameCache, string nRXFrameStatusBit, string nRXFrameStatusReg, ref int indentation)
        {
            string conditionLine = "if( " + nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomLPDU)(object)frameCache.DataType).RxStatus.DataType)).EmptySlot.Identifier + " && ";
            addCodeLine(conditionLine, indentation);


            conditionLine = "!( " + nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomLPDU)(object)frameCache.DataType).RxStatus.DataType)).Bviol.Identifier + " || ";
            addCodeLine(conditionLine, indentation);

            conditionLine = nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomLPDU)(object)frameCache.DataType).RxStatus.DataType)).ContentError.Identifier + " || ";
            addCodeLine(conditionLine, indentation);

            conditionLine = nRXFrameStatusBit + "." + ((HALdsflexrayFrameRXStatus)(object)(((HALdsftcomLPDU)(object)frameCache.DataType).RxStatus.DataType)).SyntaxError.Identifier + " ))";
            addCodeLine(conditionLine, indentation);
            addCodeLine("{", indentation++);

            conditionLine = nRXFrameStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
            addCodeLine(conditionLine, indentation);
            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);
        }

        /// <summary>
        /// Builds the generated name of the frame counter variable for an LPDU or frame variable.
        /// </summary>
        internal static string GetNFrameCounterIdentifier(Variable PDUCache, VirtualFTComCode.VirtualFTComCode virtualCode)
        {
            StringBuilder sb = new StringBuilder("dsftcom_nframe_counter");

            IObjectBase relatedPDU = null;

            // LPDU variables contribute their related LPDU and frame variables their related
            // frame. Any other variable leaves relatedPDU null and gets no channel postfix.
            if (PDUCache is LPDUVariable)
                relatedPDU = ((LPDUVariable)PDUCache).RelatedLPDU;
            else if (PDUCache is FrameVariable)
                relatedPDU = ((FrameVariable)PDUCache).RelatedFrame;


            // handle idendifiers
            if (relatedPDU != null && CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData))
            {
                // A channel postfix is added only when the K-matrix uses more than one channel:
                // "_chAB" for a PDU in common buffer mode, otherwise "_ch" followed by the PDU's
                // channel name.
                if (CommonDMChecker.GetCommonBufferModeFrom(relatedPDU))
                {
                    sb.Append("_chAB");
                }
                else
                {
                    sb.Append("_ch" + CommonDMChecker.GetFlexRayChannelNameOf(relatedPDU));
                }
            }

            // The configuration-id postfix is always appended last. Example: a frame on a
            // single-channel K-matrix gives "dsftcom_nframe_counter" followed only by that
            // postfix.
            sb.Append(CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData));

            return sb.ToString();
        }
    }
}
