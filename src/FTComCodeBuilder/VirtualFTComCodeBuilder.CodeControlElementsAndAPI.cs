/*
 * Fills the shared virtual code model (m_VirtualCode) with configuration macros and with the API
 * elements generated for each frame and LPDU cache variable. CreateCodeControlElements adds two
 * macros, each named with the given postfix and set to 0. CreateFTComCodeAPI walks the cache
 * variables once. For each frame it asks the accessor whether the frame is an input and/or an
 * output connected with a task, then hands the receive-side or send-side variable to the static
 * builder classes, gated by per-frame configuration flags. For each LPDU it adds pack,
 * commit-check and null-counter elements and links transmit LPDUs to matching receive LPDUs as
 * twins, while slot enable/disable elements for hardware-disableable frames wait until the walk
 * ends because they depend on how many frames landed in each channel group.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.DataAccessInterface;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    internal partial class VirtualFTComCodeBuilder
    {
        #region  method

        /// <summary>
        /// Calls the methods to build diffrent part of virtual code model.
        /// </summary>
        /// <param name="Postfix">static/dynamic</param>
        private void CreateCodeControlElements(String Postfix)
        {
            // Each macro starts at value 0 and is stored under its own identifier, so the postfix
            // is what keeps the static and dynamic variants apart as separate container entries.
            VirtualFTComCode.Define DataIntegrityDefineElement = new VirtualFTComCode.Define("DATA_INTEGRITY_CHECK" + Postfix, 0);
            m_VirtualCode.ConfigMacrosContainer.Add(DataIntegrityDefineElement.Identifier, DataIntegrityDefineElement);

            // Built the same way as the integrity macro, with the same postfix and starting value.
            VirtualFTComCode.Define DataConistencyDefineElement = new VirtualFTComCode.Define("DATA_CONSISTENCY_CHECK" + Postfix, 0);
            m_VirtualCode.ConfigMacrosContainer.Add(DataConistencyDefineElement.Identifier, DataConistencyDefineElement);
        }

        /// <summary>
        /// Calls the methods to build diffrent function API's
        /// </summary>
        /// <param name="PDUCacheVariables"></param>
        private void CreateFTComCodeAPI(IList<VirtualFTComCode.Variable> PDUCacheVariables)
        {
            // These three lists collect transmit frames that can be disabled in hardware, grouped
            // by the channel postfix reported for them. They are only read after the main loop, so
            // every frame is handled with the final group sizes.
            IList<VirtualFTComCode.FrameVariable> Channel_A_FrmVariables = new List<VirtualFTComCode.FrameVariable>();
            IList<VirtualFTComCode.FrameVariable> Channel_B_FrmVariables = new List<VirtualFTComCode.FrameVariable>();
            IList<VirtualFTComCode.FrameVariable> Channel_AB_FrmVariables = new List<VirtualFTComCode.FrameVariable>();

            #region variable list iterate
            // Each variable is tested as both a FrameVariable and an LPDUVariable; a variable of
            // neither kind adds nothing to the model.
            foreach (VirtualFTComCode.Variable VirtualVariable in PDUCacheVariables)
            {
                #region Frame
                if (VirtualVariable is VirtualFTComCode.FrameVariable)
                {
                    VirtualFTComCode.FrameVariable VirtualFrameVariable = VirtualVariable as VirtualFTComCode.FrameVariable;
                    IObjectBase RelatedFrame = VirtualFrameVariable.RelatedFrame;

                    // Direction comes from the accessor, not from the variable. A frame can be
                    // both an output and an input connected with a task, and then both the send
                    // and receive sections below run for it.
                    Boolean outputFrame =
                        FrameRelatedChecker.IsFrameAnOutputAndConnectedWithTask(RelatedFrame, m_accessorObj);

                    Boolean inputFrame =
                        FrameRelatedChecker.IsFrameAnInputAndConnectedWithTask(RelatedFrame, m_accessorObj);

                    if (inputFrame)
                    {
                        VirtualFTComCode.FrameVariable RXVirtualFrameVariable = VirtualFrameVariable;
                        // For a frame whose global direction is BOTH, the receive elements are
                        // built on its twin frame variable instead of the listed one, so transmit
                        // and receive code land on separate variables. For RECEIVE the listed
                        // variable is used as it is.
                        if (RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH ||
                            RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.RECEIVE)
                        {
                            if (RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH)
                            {
                                RXVirtualFrameVariable = RXVirtualFrameVariable.TwinFrame;
                            }

                            // The flag is only tested for having a value, not for being true, so a
                            // stored false still produces the CRC enable, disable and config
                            // elements and the CRC variables.
                            Boolean? valueInFlag = m_accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled[RelatedFrame];
                            if (valueInFlag.HasValue)
                            {
                                VirtualFrameRelatedAPIBuilder.FrameCRCEnable(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualFrameRelatedAPIBuilder.FrameCRCDisable(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualFrameRelatedAPIBuilder.FrameCRCConfig(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualCRCRelatedBuilder.CreateFrameRelatedCRCVariables(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode);
                                // Signal-group init is added only when the receive variable counts
                                // at least one CRC signal group; on this side it comes after
                                // enable, disable and config.
                                if (RXVirtualFrameVariable.NumCRCSignalGroups > 0)
                                {
                                    VirtualFrameRelatedAPIBuilder.FrameCRCSignalGroupInit(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }
                                if (inputFrame)
                                {
                                    VirtualFrameRelatedAPIBuilder.FrameCRCStatusGet(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }
                            }

                            #region XCP Mode
                            // XCP elements need both XCP mode on the builder and the checker
                            // classing the frame as an XCP frame.
                            if (m_XCPMode && FrameRelatedChecker.IsXCPFrame(RelatedFrame, m_accessorObj))
                            {
                                // The triggering type is queried twice for the receive direction,
                                // once with 1u and once with 0u; the second result is kept as the
                                // mirror type.
                                EFrameTriggeringType rxType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, RelatedFrame, RXVirtualFrameVariable, EFrameDirection.Receive, 1u, this.m_accessorObj);
                                EFrameTriggeringType rxMirrorType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, RelatedFrame, RXVirtualFrameVariable, EFrameDirection.Receive, 0u, this.m_accessorObj);

                                VirtualXCPRelatedAPIBuilder.RXCallbackAPI(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode);
                                // The buffer-uncommit element is added only when neither query
                                // reports Dynamic or DynamicDouble. If either is dynamic, only the
                                // receive callback is generated.
                                if (rxType != EFrameTriggeringType.Dynamic && rxType != EFrameTriggeringType.DynamicDouble
                                    && rxMirrorType != EFrameTriggeringType.Dynamic && rxMirrorType != EFrameTriggeringType.DynamicDouble)
                                {
                                    VirtualXCPRelatedAPIBuilder.TXBuferUncommitAPI(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode);
                                }
                            }
                            #endregion
                        }

                    }
                    // The transmit-side CRC and XCP elements use the listed variable directly and
                    // never its twin.
                    if (outputFrame)
                    {
                        if (VirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH ||
                            VirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.SEND)
                        {
                            // As on the receive side, a TX CRC flag with any value, including
                            // false, enables this block. Here signal-group init is added before
                            // enable, disable and config, the reverse of the receive order.
                            Boolean? valueT = m_accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled[RelatedFrame];
                            if (valueT.HasValue)
                            {
                                if (VirtualFrameVariable.NumCRCSignalGroups > 0)
                                {
                                    VirtualFrameRelatedAPIBuilder.FrameCRCSignalGroupInit(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }
                                VirtualFrameRelatedAPIBuilder.FrameCRCEnable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualFrameRelatedAPIBuilder.FrameCRCDisable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualFrameRelatedAPIBuilder.FrameCRCConfig(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualCRCRelatedBuilder.CreateFrameRelatedCRCVariables(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode);
                                // The CRC status getter goes on the transmit variable only when
                                // the frame is also an input, so a pure output frame gets no
                                // status getter from this block.
                                if (inputFrame)
                                {
                                    VirtualFrameRelatedAPIBuilder.FrameCRCStatusGet(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }
                            }
                            #region XCP Mode
                            if (m_XCPMode && FrameRelatedChecker.IsXCPFrame(RelatedFrame, m_accessorObj))
                            {
                                // Same pair of triggering-type queries as the receive branch, now
                                // for the transmit direction.
                                EFrameTriggeringType txType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, RelatedFrame, VirtualFrameVariable, EFrameDirection.Transmit, 1u, this.m_accessorObj);
                                EFrameTriggeringType txMirrorType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(m_VirtualCode.KMatrixData, RelatedFrame, VirtualFrameVariable, EFrameDirection.Transmit, 0u, this.m_accessorObj);
                                VirtualXCPRelatedAPIBuilder.TXCallbackAPI(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode);
                                // Same dynamic exclusion as on the receive side, applied to the
                                // transmit and transmit-mirror types.
                                if (txType != EFrameTriggeringType.Dynamic && txType != EFrameTriggeringType.DynamicDouble
                                    && txMirrorType != EFrameTriggeringType.Dynamic && txMirrorType != EFrameTriggeringType.DynamicDouble)
                                {
                                    VirtualXCPRelatedAPIBuilder.TXBuferUncommitAPI(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode);
                                }
                            }
                            #endregion
                        }

                    }
                    // This second check of the output condition builds the general transmit API,
                    // after the CRC and XCP elements for the same frame have been added.
                    if (outputFrame)
                    {
                        if (VirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH ||
                            VirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.SEND)
                        {
                            // The transmit API is always built with 1u. When the matrix data
                            // reports transmission modes, a 0u variant and a variant without
                            // timing are added too; that check takes only the matrix data and
                            // accessor, so the answer is the same for every frame.
                            CreateTXFrameFTComCodeAPI(VirtualFrameVariable, 1u);

                            if (FrameRelatedChecker.HasTransmissionModes(this.m_VirtualCode.KMatrixData, this.m_accessorObj))
                            {
                                CreateTXFrameFTComCodeAPI(VirtualFrameVariable, 0u);

                                //No-timinged API
                                CreateTXFrameWithNoTimingFTComCodeAPI(VirtualFrameVariable);
                            }

                            // Unlike the CRC flags, this flag and the ones below are read through
                            // Value, so they gate on being true rather than merely present.
                            Boolean? valueT = m_accessorObj.BusCfgFrameIfc.Data.IsSWDisableable[RelatedFrame];
                            if (valueT.Value)
                            {
                                VirtualFrameRelatedAPIBuilder.TXFrameSWCommitEnable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                VirtualFrameRelatedAPIBuilder.TXFrameSWCommitDisable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                            }

                            Boolean? valueT2 = m_accessorObj.BusCfgFrameIfc.Data.IsHWDisableable[RelatedFrame];
                            if (valueT2.Value)
                            {
                                // A hardware-disableable frame is sorted by the postfix for
                                // channel index 1. The three known postfixes are queued for the
                                // channel-aware loops after the main loop; any other postfix gets
                                // its slot enable/disable built at once with an empty channel
                                // suffix.
                                String Postfix = CommonDMChecker.GetFlexRayChannelPostfix(VirtualFrameVariable.RelatedFrame, 1);
                                    switch (Postfix)
                                    {
                                        case "_chA":
                                            Channel_A_FrmVariables.Add(VirtualFrameVariable);
                                            break;
                                        case "_chB":
                                            Channel_B_FrmVariables.Add(VirtualFrameVariable);
                                            break;
                                        case "_chAB":
                                            Channel_AB_FrmVariables.Add(VirtualFrameVariable);
                                            break;
                                        default:
                                            VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode,String.Empty, this.m_accessorObj);
                                            VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, String.Empty,this.m_accessorObj);
                                            break;
                                    }
                            }

                            // The raw-data setter and the payload-length change element are each
                            // controlled by their own per-frame flag.
                            Boolean? valueT3 = m_accessorObj.BusCfgFrameIfc.Data.TXRawDataSLGeneration[RelatedFrame];
                            if (valueT3.Value)
                            {
                                VirtualFrameRelatedAPIBuilder.TXFrameRawDataSet(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                            }
                            Boolean? valueT4 = m_accessorObj.BusCfgFrameIfc.Data.IsTXPayloadLengthManipulable[RelatedFrame];
                            if (valueT4.Value)
                            {
                                VirtualFrameRelatedAPIBuilder.TXFrameLengthChangeAPI(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                            }

                            // The commit API and the update-bit setter are only considered in PDU
                            // mode; outside it neither is generated whatever the flags say.
                            if (this.m_PDUMode)
                            {
                                Boolean? valueT5 = m_accessorObj.BusCfgFrameIfc.Data.CommitAPIFunctionGeneration[RelatedFrame];
                                if (valueT5.Value)
                                {
                                    VirtualFrameRelatedAPIBuilder.TXCreateStaticCommitAPI(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }

                                // The update-bit setter depends on the checker finding signals
                                // with an update bit, independent of the commit-function flag.
                                if (FrameRelatedChecker.PduHasSignalsWithUpdateBit(RelatedFrame,this.m_accessorObj))
                                {
                                    VirtualFrameRelatedAPIBuilder.TXFrameSignalUpdateBitSet(this.m_VirtualCode, VirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                                }
                            }
                        }
                    }
                    #region RX CAPI

                    // The receive API repeats the twin selection of the receive CRC block, so for
                    // a BOTH frame the RX API is built on the twin.
                    if (inputFrame)
                    {
                        VirtualFTComCode.FrameVariable RXVirtualFrameVariable = VirtualFrameVariable;
                        if (RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH ||
                            RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.RECEIVE)
                        {
                            if (RXVirtualFrameVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH)
                            {
                                RXVirtualFrameVariable = RXVirtualFrameVariable.TwinFrame;
                            }
                            // The original listed variable is passed alongside the receive
                            // variable, so the builders see both halves of a BOTH frame.
                            CreateRXFrameFTComCodeAPI(RXVirtualFrameVariable, VirtualFrameVariable);

                            // always create no timinged RX API.
                            CreateRXFrameWithNoTimingFTComCodeAPI(RXVirtualFrameVariable, VirtualFrameVariable);

                            // The raw-data getter and length getter are flag-gated, while the
                            // status getter and update-counter getter are added for every receive
                            // frame that reaches this point.
                            Boolean? valueT = m_accessorObj.BusCfgFrameIfc.Data.RXRawDataSLGeneration[RelatedFrame];
                            if (valueT.Value)
                            {
                                VirtualFrameRelatedAPIBuilder.RXFrameRawDataGet(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                            }
                            Boolean? valueT2 = m_accessorObj.BusCfgFrameIfc.Data.IsRXPayloadLengthManipulable[RelatedFrame];
                            if (valueT2.Value)
                            {
                                VirtualFrameRelatedAPIBuilder.RXFrameLengthGetAPI(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                            }
                            VirtualFrameRelatedAPIBuilder.RXFrameStatusGetAPI(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);

                            VirtualFrameRelatedAPIBuilder.RXFrameUpdateCounterGetAPI(this.m_VirtualCode, RXVirtualFrameVariable, this.m_PDUMode, this.m_accessorObj);
                        }
                    }

                    #endregion
                }
                #endregion

                #region LPDU
                // The LPDU must have at least one ECU LPDU child, since First throws on an empty
                // sequence; only that first child is read for matrix data.
                if (VirtualVariable is VirtualFTComCode.LPDUVariable)
                {
                    VirtualFTComCode.LPDUVariable VirtualLPDUVariable = VirtualVariable as VirtualFTComCode.LPDUVariable;
                    IObjectBase RelatedLPDU = VirtualLPDUVariable.RelatedLPDU;
                    IObjectBase RelatedECULPDU = m_accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(RelatedLPDU).First();
                    // The dynamic-frame flag is used only to hold back the null-counter getter
                    // below.
                    Boolean lpdudynamic = m_accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame[RelatedECULPDU].Value;


                    // Output LPDUs get a pack element and a commit-condition check.
                    if (FrameRelatedChecker.IsLPDUAnOutputAndConnectedWithTask(RelatedLPDU, m_accessorObj))
                    {
                        VirtualLPDURelatedAPIBuilder.TXLPDUPack(this.m_VirtualCode, VirtualLPDUVariable, this.m_PDUMode, this.m_accessorObj);
                        VirtualLPDURelatedAPIBuilder.TXLPDUCommitConditionCheck(this.m_VirtualCode, VirtualLPDUVariable, this.m_PDUMode, this.m_accessorObj);

                    }
                    // Input LPDUs get a null-counter getter only when they are not marked as being
                    // in a dynamic FlexRay frame.
                    if (FrameRelatedChecker.IsLPDUAnInputAndConnectedWithTask(RelatedLPDU, m_accessorObj) && !lpdudynamic)
                    {
                        VirtualControlAPIBuilder.RXGetNullCounter(this.m_VirtualCode, VirtualLPDUVariable);
                    }

                    #region Create RX Twin LPDU variable
                    // Twin linking applies to an LPDU that is both an output and an input
                    // connected with a task, is received internally, and is not itself marked
                    // RECEIVE. It is promoted to BOTH before its receive partners are searched
                    // for.
                    if (FrameRelatedChecker.IsLPDUAnOutputAndConnectedWithTask(RelatedLPDU, m_accessorObj) &&
                        FrameRelatedChecker.IsLPDUAnInputAndConnectedWithTask(RelatedLPDU, m_accessorObj) &&
                        FrameRelatedChecker.IsLPDUInternalReceived(RelatedLPDU, this.m_busCfgData, this.m_accessorObj) &&
                        VirtualLPDUVariable.GlobalDirection != VirtualFTComCode.EDirection.RECEIVE)
                    {
                        VirtualLPDUVariable.GlobalDirection = VirtualFTComCode.EDirection.BOTH;
                        // The search runs over the whole variables container, not only the list
                        // passed in, and looks at every other LPDU variable whose direction is
                        // RECEIVE.
                        foreach (VirtualFTComCode.Variable item in m_VirtualCode.VariablesContainer.Values)
                        {
                            if (item is VirtualFTComCode.LPDUVariable)
                            {
                                VirtualFTComCode.LPDUVariable RXVirtualLPDUvariable = item as VirtualFTComCode.LPDUVariable;
                                if (!RXVirtualLPDUvariable.Equals(VirtualLPDUVariable))
                                {
                                    if (RXVirtualLPDUvariable.GlobalDirection == VirtualFTComCode.EDirection.RECEIVE)
                                    {
                                        IObjectBase RXRelatedLPDU = RXVirtualLPDUvariable.RelatedLPDU;
                                        // Slot id, base cycle and cycle repetition are read from
                                        // the first ECU LPDU child on each side.
                                        IObjectBase RXRelatedECULPDU = m_accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(RXRelatedLPDU).First();
                                        Int32 TXSlotId = m_accessorObj.KMatrixLPDUIfc.Data.SlotId[RelatedECULPDU].Value;
                                        Int32 RXSlotId = m_accessorObj.KMatrixLPDUIfc.Data.SlotId[RXRelatedECULPDU].Value;
                                        Int32 TXBaseCycle = m_accessorObj.KMatrixLPDUIfc.Data.BaseCycle[RelatedECULPDU].Value;
                                        Int32 RXBaseCycle = m_accessorObj.KMatrixLPDUIfc.Data.BaseCycle[RXRelatedECULPDU].Value;
                                        Int32 TXCycleRepetition = m_accessorObj.KMatrixLPDUIfc.Data.CycleRepetition[RelatedECULPDU].Value;
                                        Int32 RXCycleRepetition = m_accessorObj.KMatrixLPDUIfc.Data.CycleRepetition[RXRelatedECULPDU].Value;

                                        // A candidate must refer to the same LPDU object, or the
                                        // transmit LPDU must be in common buffer mode, and must
                                        // then match on all three timing values. For example TX
                                        // slot 12, base cycle 0, repetition 4 pairs only with an
                                        // RX LPDU of slot 12, base cycle 0, repetition 4.
                                        if (RXRelatedLPDU.Equals(RelatedLPDU) || CommonDMChecker.GetCommonBufferModeFrom(RelatedLPDU))
                                        {
                                            if (TXSlotId.Equals(RXSlotId) && TXBaseCycle.Equals(RXBaseCycle) && TXCycleRepetition.Equals(RXCycleRepetition))
                                            {
                                                // The first matching receive variable becomes
                                                // TwinLPDU and a second, distinct one becomes
                                                // SecondChannelTwinLPDU; later matches leave both
                                                // links unchanged. Every match, those later ones
                                                // included, still has its own TwinLPDU pointed back
                                                // at this transmit variable.
                                                if (VirtualLPDUVariable.TwinLPDU == null)
                                                {
                                                    VirtualLPDUVariable.TwinLPDU = RXVirtualLPDUvariable;
                                                }
                                                else if (VirtualLPDUVariable.TwinLPDU != RXVirtualLPDUvariable
                                                    && VirtualLPDUVariable.SecondChannelTwinLPDU == null)
                                                {
                                                    VirtualLPDUVariable.SecondChannelTwinLPDU = RXVirtualLPDUvariable;
                                                }
                                                RXVirtualLPDUvariable.TwinLPDU = VirtualLPDUVariable;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

            // Create Enable/Disable operation after all frames created..
            foreach (VirtualFTComCode.FrameVariable Frm in Channel_A_FrmVariables)
            {
                // Channel A frames always get _chA slot enable/disable. They also get _chAB
                // variants when at least one AB frame was queued; with A=2, B=0, AB=1, each A
                // frame gets both _chA and _chAB elements.
                VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chA", this.m_accessorObj);
                VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chA", this.m_accessorObj);

                if (Channel_AB_FrmVariables.Count > 0)
                {
                    VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
                }

            }
            foreach (VirtualFTComCode.FrameVariable Frm in Channel_B_FrmVariables)
            {
                // Channel B frames follow the same rule as channel A, with _chB always and _chAB
                // only when the AB list is non-empty.
                VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chB", this.m_accessorObj);
                VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chB", this.m_accessorObj);

                if (Channel_AB_FrmVariables.Count > 0)
                {
                    VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
                }
            }
            // Each AB frame always gets _chAB elements, plus _chA or _chB variants only when that
            // single-channel list is non-empty. With A=2, B=0, AB=1, the AB frame gets _chA and
            // _chAB but no _chB.
            foreach (VirtualFTComCode.FrameVariable Frm in Channel_AB_FrmVariables)
            {
                // For channel A
                if (Channel_A_FrmVariables.Count > 0)
                {
                    VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chA", this.m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chA", this.m_accessorObj);
                }
                // For channel B
                if (Channel_B_FrmVariables.Count > 0)
                {
                    VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chB", this.m_accessorObj);
                    VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chB", this.m_accessorObj);
                }
                // For channel AB
                VirtualFrameRelatedAPIBuilder.TXSlotSWEnable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
                // The _chAB pair is built for every AB frame, even when both single-channel lists
                // are empty.
                VirtualFrameRelatedAPIBuilder.TXSlotSWDisable(this.m_VirtualCode, Frm, this.m_PDUMode, "_chAB", this.m_accessorObj);
            }
        }
        #endregion

    }
}
