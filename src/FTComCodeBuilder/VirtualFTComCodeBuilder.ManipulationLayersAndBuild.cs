/*
 * Adds a manipulation layer to a virtual code model and drives the whole build.
 * BuildVirtualFTComCode creates a fresh VirtualFTComCode and copies the settings and data into it.
 * It derives the PDU and XCP modes, then runs a fixed sequence of creation steps that ends with
 * the signal manipulation layer and then the frame manipulation layer. Both layers scan the
 * variables already in the model's VariablesContainer and read per-port generation flags from the
 * bus configuration through m_accessorObj. They attach the generated control and data variables to
 * each message or frame variable, and they depend on m_VirtualCode and m_PDUMode having been set
 * by BuildVirtualFTComCode first.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// Creates the NET based virtual FTCom Code representation
    /// </summary>
    internal partial class VirtualFTComCodeBuilder
    {
        /// <summary>
        /// For every frame variable in the model, decides from the flags on the frame's child
        /// out-ports and in-ports which manipulation variables it needs. It generates them through
        /// VirtualFrameManipulationBuilder and stores them on the frame variable's Related
        /// properties. Send and both-direction frames go through the TX block and receive-only
        /// frames through the RX block.
        /// </summary>
        private void CreateFrameManipulationLayerElements()
        {
            // Set by the TX branches that generate variables and by RX CRC, but not by RX receive
            // state or RX raw data. It is declared before the frame loop and never cleared, so
            // once a frame sets it, it stays true for every later frame.
            bool needsSignalRTI = false;
            IList<FrameVariable> frameVariables = new List<FrameVariable>();
            // Only FrameVariable entries are collected; other Variable kinds in the container are
            // ignored by this layer.
            foreach (torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.Variable variable in m_VirtualCode.VariablesContainer.Values)
            {
                if (variable is FrameVariable)
                {
                    frameVariables.Add((FrameVariable)variable);
                }
            }

            foreach (var frameVariable in frameVariables)
            {
                // The frame data is the key for every bus configuration lookup below, both for its
                // out-port children and for its in-port children.
                var frameData = frameVariable.RelatedFrame;

                // BOTH counts as sending here. The RX block further down tests for RECEIVE alone,
                // so a BOTH frame never gets RX variables.
                if (frameVariable.GlobalDirection == EDirection.SEND || frameVariable.GlobalDirection == EDirection.BOTH)
                {
                    //CRC
                    bool crcModification = false;
                    // The frame's child out-ports are scanned until the first one that is not
                    // monitored and has GenerateTRCPDUCRCVariables with a value of true. A flag
                    // without a value counts as false. The TX control and update bit scans below
                    // repeat this pattern with their own flag.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameData))
                    {
                        // Monitored out-ports are skipped on the TX side; for CRC they are used
                        // instead as a fallback source in the RX block.
                        if (!m_accessorObj.BusCfgOutPortIfc.Data.IsMonitored.GetValue(childFrameData).Value)
                        {
                            if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).HasValue)
                            {
                                if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).Value)
                                {
                                    crcModification = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The control and data variable are generated as a pair and stored on the TX
                    // CRC properties of the frame variable.
                    if (crcModification)
                    {
                        var crcDataManipulationControlVariablesTX = VirtualFrameManipulationBuilder.GenerateFrameCRCManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedTXFrameCRCManipulationControlVariable = crcDataManipulationControlVariablesTX;

                        var crcDataManipulationDataVariablesTX = VirtualFrameManipulationBuilder.GenerateFrameCRCManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedTXFrameCRCManipulationDataVariable = crcDataManipulationDataVariablesTX;

                        needsSignalRTI = true;
                    }

                    //TX Frame Control
                    bool controlModification = false;
                    // Same scan as for CRC, but on the GenerateTRCPDUTXControlVariables flag.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameData))
                    {
                        if (!m_accessorObj.BusCfgOutPortIfc.Data.IsMonitored.GetValue(childFrameData).Value)
                        {
                            if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUTXControlVariables.GetValue(childFrameData).HasValue)
                            {
                                if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUTXControlVariables.GetValue(childFrameData).Value)
                                {
                                    controlModification = true;
                                    break;
                                }
                            }
                        }
                    }

                    // TX control gates three independent additions: transmission-mode selector
                    // variables, frame enable variables and frame commit variables.
                    if (controlModification)
                    {
                        // The transmission-mode test looks at the K-matrix data as a whole, not at
                        // this frame. The selector pair does not set needsSignalRTI.
                        if (DataStructureAnalyzer.HasTransmissionModes(m_kMatrixData, m_accessorObj) == true)
                        {
                            var tmDataManipulationControlVariable = VirtualFrameManipulationBuilder.GenerateTMSelectorManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXPDUTMSelectorManipulationControlVariable = tmDataManipulationControlVariable;

                            var tmDataManipulationDataVariable = VirtualFrameManipulationBuilder.GenerateTMSelectorManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXPDUTMSelectorManipulationDataVariable = tmDataManipulationDataVariable;
                        }

                        //We have to check here, if the frame needs a Triggering Item
                        var triggeringPrimary = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, frameData, frameVariable, EFrameDirection.TX, 1, m_accessorObj);
                        // Index 1 is used as the primary triggering type and index 0 as the
                        // secondary. Both feed the enable condition below, but only the primary
                        // feeds the commit condition.
                        var triggeringSecondary = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, frameData, frameVariable, EFrameDirection.TX, 0, m_accessorObj);

                        // Enable variables are needed when the frame already has a TX enable
                        // variable, or when either triggering type is one of the four emittable
                        // kinds. Example: RelatedTXFrameEnable is null, the primary is some other
                        // type and the secondary is VariableEmittableFrame, so the enable pair is
                        // generated.
                        if ((frameVariable.RelatedTXFrameEnable != null) || 
                            (triggeringPrimary == EFrameTriggeringType.CyclicExclusiveEmittableFrame ||
                            triggeringPrimary == EFrameTriggeringType.SlottedCyclicExclusiveEmittableFrame ||
                            triggeringPrimary == EFrameTriggeringType.VariableEmittableFrame ||
                            triggeringPrimary == EFrameTriggeringType.RedundantVariableEmittableFrame ||
                            triggeringSecondary == EFrameTriggeringType.CyclicExclusiveEmittableFrame ||
                            triggeringSecondary == EFrameTriggeringType.SlottedCyclicExclusiveEmittableFrame ||
                            triggeringSecondary == EFrameTriggeringType.RedundantVariableEmittableFrame ||
                            triggeringSecondary == EFrameTriggeringType.VariableEmittableFrame))
                        {
                            var frameEnableDataManipulationControlVariable = VirtualFrameManipulationBuilder.GenerateFrameEnableManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXFrameEnableManipulationControlVariable = frameEnableDataManipulationControlVariable;

                            var frameEnableDataManipulationDataVariable = VirtualFrameManipulationBuilder.GenerateFrameEnableManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXFrameEnableManipulationDataVariable = frameEnableDataManipulationDataVariable;

                            needsSignalRTI = true;
                        }

                        // Commit variables are skipped only when the primary type is
                        // CyclicExclusiveEmittableFrame or VariableEmittableFrame and there are no
                        // transmission modes. Example: a primary of VariableEmittableFrame without
                        // transmission modes gives no commit pair. With transmission modes, or
                        // with a primary of SlottedCyclicExclusiveEmittableFrame, the pair is
                        // generated.
                        if ((triggeringPrimary != EFrameTriggeringType.CyclicExclusiveEmittableFrame &&
                             triggeringPrimary != EFrameTriggeringType.VariableEmittableFrame) ||
                             (DataStructureAnalyzer.HasTransmissionModes(m_kMatrixData, m_accessorObj) == true))
                        {
                            var frameCommitDataManipulationControlVariable = VirtualFrameManipulationBuilder.GenerateFrameCommitManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXFrameCommitManipulationControlVariable = frameCommitDataManipulationControlVariable;

                            var frameCommitDataManipulationDataVariable = VirtualFrameManipulationBuilder.GenerateFrameCommitManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXFrameCommitManipulationDataVariable = frameCommitDataManipulationDataVariable;

                            needsSignalRTI = true;
                        }
                    }

                    //Update Bit Modfication
                    bool updateBitModifications = false;
                    // Same unmonitored out-port scan, on the GenerateTRCPDUUpdateBitVariables
                    // flag.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameData))
                    {
                        if (!m_accessorObj.BusCfgOutPortIfc.Data.IsMonitored.GetValue(childFrameData).Value)
                        {
                            if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUUpdateBitVariables.GetValue(childFrameData).HasValue)
                            {
                                if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUUpdateBitVariables.GetValue(childFrameData).Value)
                                {
                                    updateBitModifications = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (updateBitModifications)
                    {
                        // Even with the port flag set, the pair is generated only when
                        // FrameRelatedChecker finds an update bit in the frame's PDU.
                        if (FrameRelatedChecker.HasPDUAnUpdateBit(frameVariable.RelatedFrame, m_accessorObj))
                        {
                            var updateBitDataManipulationControlVariable = VirtualFrameManipulationBuilder.GeneratePDUUpdateBitManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXPDUUpdateBitManipulationControlVariable = updateBitDataManipulationControlVariable;

                            var updateBitDataManipulationDataVariable = VirtualFrameManipulationBuilder.GeneratePDUUpdateBitManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                            frameVariable.RelatedTXPDUUpdateBitManipulationDataVariable = updateBitDataManipulationDataVariable;

                            needsSignalRTI = true;
                        }
                    }

                    //Raw Data
                    bool rawDataSupportNeeded = false;
                    // Unlike the other TX scans, this one does not test IsMonitored. A monitored
                    // out-port with the raw-data flag set therefore also enables TX raw data
                    // access.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameData))
                    {
                        if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDURawDataVariables.GetValue(childFrameData).HasValue)
                        {
                            if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDURawDataVariables.GetValue(childFrameData).Value)
                            {
                                rawDataSupportNeeded = true;
                                break;
                            }
                        }
                    }

                    if (rawDataSupportNeeded)
                    {
                        // The true argument selects the TX form of raw data access; the RX block
                        // passes false for the same call.
                        VirtualPDUVariablesBuilder.CreateIPDUTRCRawDataAccess(m_VirtualCode, frameVariable, m_PDUMode, true, m_accessorObj);
                        needsSignalRTI = true;
                    }
                }

                // Only RECEIVE frames enter here. CRC, receive status and raw data are each
                // decided from the frame's in-ports.
                if (frameVariable.GlobalDirection == EDirection.RECEIVE)
                {
                    //CRC
                    bool crcModification = false;
                    // RX CRC looks at the in-ports first. Only if none of them requests CRC
                    // variables does it fall back to the monitored out-ports, the reverse of the
                    // TX filter.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(frameData))
                    {
                        if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).HasValue)
                        {
                            if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).Value)
                            {
                                crcModification = true;
                                break;
                            }
                        }
                    }

                    if (crcModification == false)
                    {
                        foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameData))
                        {
                            if (m_accessorObj.BusCfgOutPortIfc.Data.IsMonitored.GetValue(childFrameData).Value)
                            {
                                if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).HasValue)
                                {
                                    if (m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCPDUCRCVariables.GetValue(childFrameData).Value)
                                    {
                                        crcModification = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The same generators as on the TX side are used, but the results go to the RX
                    // CRC properties.
                    if (crcModification)
                    {
                        var crcDataManipulationControlVariablesRX = VirtualFrameManipulationBuilder.GenerateFrameCRCManipulationControlVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedRXFrameCRCManipulationControlVariable = crcDataManipulationControlVariablesRX;

                        var crcDataManipulationDataVariablesRX = VirtualFrameManipulationBuilder.GenerateFrameCRCManipulationDataVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedRXFrameCRCManipulationDataVariable = crcDataManipulationDataVariablesRX;

                        needsSignalRTI = true;
                    }

                    //Receive state
                    bool timeoutModification = false;
                    // The receive status flag on any in-port produces a null frame indicator and a
                    // frame error status variable. Neither of them sets needsSignalRTI.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(frameData))
                    {
                        if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDUReceiveStatusVariables.GetValue(childFrameData).HasValue)
                        {
                            if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDUReceiveStatusVariables.GetValue(childFrameData).Value)
                            {
                                timeoutModification = true;
                                break;
                            }
                        }
                    }

                    if (timeoutModification)
                    {
                        var frameTimeOutVariable = VirtualFrameManipulationBuilder.GenerateNullFrameIndicatorVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedRXNullFrameIndicatorVariable = frameTimeOutVariable;

                        var frameErrorVariable = VirtualFrameManipulationBuilder.GenerateRXFrameErrorStatusVariable(m_VirtualCode, frameVariable, m_PDUMode, m_accessorObj);
                        frameVariable.RelatedRXFrameErrorStatusVariable = frameErrorVariable;
                    }

                    //Raw Data Support
                    bool rawDataSupportNeeded = false;
                    // The in-port raw-data scan has no monitored test, and a match does not set
                    // needsSignalRTI.
                    foreach (var childFrameData in m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(frameData))
                    {
                        if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDURawDataVariables.GetValue(childFrameData).HasValue)
                        {
                            if (m_accessorObj.BusCfgInPortIfc.Data.GenerateTRCPDURawDataVariables.GetValue(childFrameData).Value)
                            {
                                rawDataSupportNeeded = true;
                                break;
                            }
                        }
                    }

                    if (rawDataSupportNeeded)
                    {
                        VirtualPDUVariablesBuilder.CreateIPDUTRCRawDataAccess(m_VirtualCode, frameVariable, m_PDUMode, false, m_accessorObj);
                    }
                }
                // This runs inside the frame loop, after both direction blocks.
                // GenerateManipulationResetAPI is therefore called for the current frame whenever
                // this frame or any earlier one set the flag.
                if (needsSignalRTI)
                {
                    VirtualFrameManipulationBuilder.GenerateManipulationResetAPI(m_VirtualCode);
                }
            }
        }

        /// <summary>
        /// For each message variable, finds the first relevant out-port of its HIL signal's
        /// instances that asks for alive-counter, value or validity manipulation. It then attaches
        /// the matching control and data variables, adds TRC access variables for every message
        /// variable, and generates the reset APIs afterwards.
        /// </summary>
        private void CreateSignalManipulationLayerElements()
        {
            // needsSignalRTI tracks plain value or validity manipulation, and needsAliveCounterRTI
            // tracks alive-counter manipulation. Each one selects its own reset API after the
            // loop.
            bool needsSignalRTI = false;
            bool needsAliveCounterRTI = false;

            IList<MessageVariable> signalVariables = new List<MessageVariable>();
            // Only MessageVariable entries take part; other Variable kinds are skipped.
            foreach (torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.Variable variable in m_VirtualCode.VariablesContainer.Values)
            {
                if (variable is MessageVariable)
                {
                    signalVariables.Add((MessageVariable)variable);
                }
            }

            foreach (var signalVariable in signalVariables)
            {
                // Manipulation variables are created only for sending or both-direction signals.
                // The TRC access step after this block runs for every direction.
                if ((signalVariable.Direction == EDirection.SEND) || (signalVariable.Direction == EDirection.BOTH))
                {
                    //Data and Validity
                    var signalData = signalVariable.RelatedHILSignal;
                    bool outPortModification = false;
                    // Walks every signal instance of the HIL signal and every out-port of each
                    // instance. The first port that yields manipulation variables ends both loops,
                    // through the break in the inner loop and the outPortModification check at the
                    // top of the outer one.
                    foreach (var childInstance in m_accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(signalData))
                    {
                        if (outPortModification)
                        {
                            break;
                        }

                        foreach (var childPort in m_accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(childInstance))
                        {
                            // True here means the port is taken into account. It turns false only
                            // when the signal variable has an ECU and that ECU differs from the
                            // port's first ECU reference. Example: a null RelatedECU accepts every
                            // port, while RelatedECU E1 against port ECU E2 skips the port.
                            bool nonRelevantPortInstance = true;

                            // First() throws InvalidOperationException if the port has no ECU
                            // reference. The short-circuit && means it is reached only when
                            // RelatedECU is not null.
                            if ((signalVariable.RelatedECU != null) && (!signalVariable.RelatedECU.Equals(m_accessorObj.BusCfgOutPortIfc.Relations.ECURef.Children(childPort).First())))
                            {
                                nonRelevantPortInstance = false;
                            }

                            if (nonRelevantPortInstance == true)
                            {
                                // Both flags are read before the alive-counter test because both
                                // branches below pass them to their data-variable generator.
                                bool hasValue = m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCSignalValueVariables.GetValue(childPort).Value;
                                bool hasValidity = m_accessorObj.BusCfgOutPortIfc.Data.GenerateTRCSignalValidityVariables.GetValue(childPort).Value;

                                // An alive-counter port takes priority. It gets AC control and
                                // data variables plus an AC reset API for this instance, even when
                                // neither the value flag nor the validity flag is set.
                                if (m_accessorObj.BusCfgOutPortIfc.Data.IsUsedAsAliveCounter.GetValue(childPort).Value)
                                {
                                    //AC-Variables
                                    var acDataManipulationControlVariable = VirtualDataManipulationBuilder.GenerateACMessageManipulationControlVariable(m_VirtualCode, signalVariable, childPort);
                                    signalVariable.RelatedManipulationControlVariable = acDataManipulationControlVariable;

                                    var acDataManipulationDataVariable = VirtualDataManipulationBuilder.GenerateACMessageManipulationDataVariable(m_VirtualCode, signalVariable, hasValue, hasValidity, m_accessorObj);
                                    signalVariable.RelatedManipulationDataVariable = acDataManipulationDataVariable;

                                    VirtualSignalAPIBuilder.CreateACResetAPI(m_VirtualCode, childInstance, signalVariable, m_accessorObj);

                                    outPortModification = true;
                                    needsAliveCounterRTI = true;
                                    break;
                                }
                                else if (hasValue || hasValidity)
                                {
                                    var dataManipulationControlVariable = VirtualDataManipulationBuilder.GenerateMessageManipulationControlVariable(m_VirtualCode, signalVariable);
                                    signalVariable.RelatedManipulationControlVariable = dataManipulationControlVariable;

                                    var dataManipulationDataVariable = VirtualDataManipulationBuilder.GenerateMessageManipulationDataVariable(m_VirtualCode, signalVariable, hasValue, hasValidity, m_accessorObj);
                                    signalVariable.RelatedManipulationDataVariable = dataManipulationDataVariable;

                                    outPortModification = true;
                                    needsSignalRTI = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //TRCAccessVariables
                VirtualDataManipulationBuilder.GenerateTRCAccessVariables(m_VirtualCode, signalVariable, m_accessorObj);
                // Called once per message variable here, and called again after the loop when
                // needsSignalRTI is set.
                VirtualDataManipulationBuilder.GenerateManipulationResetAPI(m_VirtualCode);
            }

            if (needsSignalRTI)
            {
                VirtualDataManipulationBuilder.GenerateManipulationResetAPI(m_VirtualCode);
            }

            if (needsAliveCounterRTI)
            {
                // The alive-counter reset API is generated once, after the loop, if any signal
                // used an alive-counter port.
                VirtualDataManipulationBuilder.GenerateACManipulationResetAPI(m_VirtualCode);
            }
        }

        /// <summary>
        /// Creates a new VirtualFTComCode on every call, keeps it in m_VirtualCode and returns it.
        /// The private Create methods therefore always work on the model of the current call.
        /// </summary>
        public VirtualFTComCode.VirtualFTComCode BuildVirtualFTComCode()
        {
            //get Generator Settings
            m_VirtualCode = new VirtualFTComCode.VirtualFTComCode();
            // The model gets the same settings, bus configuration and K-matrix objects the builder
            // holds, so later steps can read them from either place.
            m_VirtualCode.GeneratorSettings = m_GeneratorSettings;
            m_VirtualCode.BusCfgData = m_busCfgData;
            m_VirtualCode.KMatrixData = m_kMatrixData;

            // check the relevant pdu mode
            var topNode = m_kMatrixData.Entities.Root.TopNodes.First();
            // PDU mode comes from the first top node of the K-matrix data, and First() throws
            // InvalidOperationException if there is none. The result is kept in m_PDUMode, which
            // the frame generators receive as an argument, and also on the model.
            m_PDUMode = DataStructureAnalyzer.CheckPDUMode(topNode, m_accessorObj);
            m_VirtualCode.PDUMode = m_PDUMode;

            // XCP mode
            var topBusCfgClusterNode = m_accessorObj.BusCfgClusterIfc.TopNodes.First();
            // XCP mode is switched on when the first bus configuration cluster node has an XCP
            // master node id. This method only ever sets m_XCPMode to true and never resets it to
            // false.
            if (m_accessorObj.BusCfgClusterIfc.Data.XCPMasterNodeId.GetValue(topBusCfgClusterNode) != null)
            {
                m_XCPMode = true;
            }

            //creates HAL Elements
            CreateHALElements();

            //creates ID related Parts
            CreateCodeControlElements(CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData));

            //create frame related Elements
            CreateFrameRelatedElements();
            
            //create LPDU Parts
            if (m_PDUMode == true) 
            {
                // LPDU related elements are created only in PDU mode.
                CreateLPDURelatedElements();
            }
            
            //create Always needed API
            CreateAlwaysNeededAPI();

            //create buffer specific API
            CreateBufferBasedMembershipAPI();
            
            //create Signal Manipulation Layer Elements
            CreateSignalManipulationLayerElements();

            //create frame Manipulation Layer Elements
            CreateFrameManipulationLayerElements();

            // The two manipulation layers run last, signal before frame, after every other
            // creation step. They only work on the message and frame variables that are already in
            // the model's VariablesContainer at that point.
            return m_VirtualCode;
        }
    }
}
