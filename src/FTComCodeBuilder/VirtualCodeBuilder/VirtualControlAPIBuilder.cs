/*
 * Builds the control and status API entries of the virtual FTCom code model and hooks them to the
 * variables that use them. Each of the four start/stop builders takes one of two paths. Given a
 * frame variable, it creates a start and a stop API whose names carry that frame's channel postfix
 * and appends both to the frame's ControlVariables. Given null, it creates global APIs: one pair,
 * or, when more than one channel is used, a chA/chB/chAB triple for start and another for stop,
 * each triple cross-linked by ConnectRelatedControlVariables. TXECUStartStop names its APIs after
 * the sending ECU found by GetParentECU, and RXGetNullCounter creates the null frame counter
 * status APIs per channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.KMatrix;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.ConfigurationInterface;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    /// <summary>
    /// This class contains the builder methods of the control API functions.
    /// </summary>
    internal static class VirtualControlAPIBuilder
    {
        /// <summary>
        /// Create the TX cyclic Start/Stop control for all frames
        /// </summary>
        /// <param name="virtualCode">the virtual code object</param>
        /// <param name="frameVariable">the frame variable object</param>
        internal static void TXCyclicAllStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameVariable)
        {
            // A non-null frame variable selects the per-frame path, where the new APIs are
            // attached to that frame. Null selects the global path, where the APIs are only
            // registered in virtualCode.
            if (frameVariable != null)
            {
                Variable varControl;
                // The related frame decides the channel postfix. TX builders pass 1 as the second
                // argument of GetFlexRayChannelPostfix and RX builders pass 0.
                IObjectBase relatedFrame = frameVariable.RelatedFrame;
                // The API name and its enable variable name get the same postfix, so the start API
                // created here and the stop API below both refer to one enable variable per
                // channel postfix.
                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_start_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EFTComControlAPIType.CycTxStart, "dsftcom_cyc_tx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EVariableType.dsftcom_cyc_tx_enable);
                // The start API is appended before the stop API, so ControlVariables holds them in
                // that order.
                frameVariable.ControlVariables.Add(varControl);

                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_stop_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EFTComControlAPIType.CycTxStop, "dsftcom_cyc_tx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EVariableType.dsftcom_cyc_tx_enable);
                frameVariable.ControlVariables.Add(varControl);
            }
            else
            {
                // With more than one channel in use, a separate global API is made for channel A,
                // channel B and both channels together; otherwise one unsuffixed pair is enough.
                if (CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData))
                {
                    // The cast to GlobalVariable requires CreateFTComControlAPI to return a
                    // GlobalVariable on this global path; any other type would throw
                    // InvalidCastException here.
                    GlobalVariable varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_start_all_chA", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_tx_enable_chA", EVariableType.dsftcom_cyc_tx_enable);
                    GlobalVariable varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_start_all_chB", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_tx_enable_chB", EVariableType.dsftcom_cyc_tx_enable);
                    GlobalVariable varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_start_all_chAB", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_tx_enable_chAB", EVariableType.dsftcom_cyc_tx_enable);
                    // Links the three start APIs to each other before the locals are reused for
                    // the stop APIs.
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);

                    // Reassigning the locals does not touch the start triple, which is already
                    // linked. The stop triple is linked only within itself and not to the start
                    // APIs.
                    varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_stop_all_chA", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_tx_enable_chA", EVariableType.dsftcom_cyc_tx_enable);
                    varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_stop_all_chB", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_tx_enable_chB", EVariableType.dsftcom_cyc_tx_enable);
                    varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_stop_all_chAB", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_tx_enable_chAB", EVariableType.dsftcom_cyc_tx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);
                }
                else
                {
                    // Return values are dropped here because a global API with no channel siblings
                    // needs no linking.
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_start_all", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_tx_enable", EVariableType.dsftcom_cyc_tx_enable);
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_tx_stop_all", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_tx_enable", EVariableType.dsftcom_cyc_tx_enable);
                }
            }
        }

        /// <summary>
        /// Create the RX cyclic Start/Stop control for all frames
        /// </summary>
        /// <param name="virtualCode">the virtual code object</param>
        /// <param name="frameVariable">the frame variable object</param>
        internal static void RXCyclicAllStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameVariable)
        {
            // Same structure as TXCyclicAllStartStop, but the names and variable types are the RX
            // ones and the postfix is taken with 0 instead of 1.
            if (frameVariable != null)
            {
                Variable varControl;
                IObjectBase relatedFrame = frameVariable.RelatedFrame;
                // The postfix is computed once per name. The start API name and its enable
                // variable name therefore share it, for example "dsftcom_cyc_rx_start_all" and
                // "dsftcom_cyc_rx_enable" followed by the same suffix.
                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_start_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EFTComControlAPIType.CycTxStart, "dsftcom_cyc_rx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EVariableType.dsftcom_cyc_rx_enable);
                frameVariable.ControlVariables.Add(varControl);

                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_stop_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EFTComControlAPIType.CycTxStop, "dsftcom_cyc_rx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EVariableType.dsftcom_cyc_rx_enable);
                frameVariable.ControlVariables.Add(varControl);
            }
            else
            {
                // Channel-split global APIs are built when more than one channel is used, as in
                // the TX builder.
                if (CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData))
                {
                    GlobalVariable varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_start_all_chA", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_rx_enable_chA", EVariableType.dsftcom_cyc_rx_enable);
                    GlobalVariable varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_start_all_chB", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_rx_enable_chB", EVariableType.dsftcom_cyc_rx_enable);
                    GlobalVariable varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_start_all_chAB", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_rx_enable_chAB", EVariableType.dsftcom_cyc_rx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);

                    varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_stop_all_chA", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_rx_enable_chA", EVariableType.dsftcom_cyc_rx_enable);
                    varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_stop_all_chB", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_rx_enable_chB", EVariableType.dsftcom_cyc_rx_enable);
                    varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_stop_all_chAB", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_rx_enable_chAB", EVariableType.dsftcom_cyc_rx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);
                }
                else
                {
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_start_all", EFTComControlAPIType.CycTxStart, "dsftcom_cyc_rx_enable", EVariableType.dsftcom_cyc_rx_enable);
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_cyc_rx_stop_all", EFTComControlAPIType.CycTxStop, "dsftcom_cyc_rx_enable", EVariableType.dsftcom_cyc_rx_enable);
                }
            }
        }

        /// <summary>
        /// Create the TX Event triggered Start/Stop control for all frames
        /// </summary>
        /// <param name="virtualCode">the virtual code object</param>
        /// <param name="frameVariable">the frame variable object</param>
        internal static void TXEtAllStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameVariable)
        {
            // Event-triggered TX variant of the cyclic builder, using the "dyn_et" names, the
            // DynEventTx API types and the et_tx_enable variable type.
            if (frameVariable != null)
            {
                Variable varControl;
                IObjectBase relatedFrame = frameVariable.RelatedFrame;
                // As in the cyclic TX builder, the postfix is taken with 1 for both the API name
                // and its enable variable.
                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_start_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EFTComControlAPIType.DynEventTxStart, "dsftcom_dyn_et_tx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EVariableType.dsftcom_et_tx_enable);
                frameVariable.ControlVariables.Add(varControl);

                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_stop_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EFTComControlAPIType.DynEventTxStop, "dsftcom_dyn_et_tx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 1), EVariableType.dsftcom_et_tx_enable);
                frameVariable.ControlVariables.Add(varControl);
            }
            else
            {
                // Chooses between the three channel-specific triples and a single global
                // start/stop pair.
                if (CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData))
                {
                    GlobalVariable varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_start_all_chA", EFTComControlAPIType.DynEventTxStart, "dsftcom_dyn_et_tx_enable_chA", EVariableType.dsftcom_et_tx_enable);
                    GlobalVariable varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_start_all_chB", EFTComControlAPIType.DynEventTxStart, "dsftcom_dyn_et_tx_enable_chB", EVariableType.dsftcom_et_tx_enable);
                    GlobalVariable varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_start_all_chAB", EFTComControlAPIType.DynEventTxStart, "dsftcom_dyn_et_tx_enable_chAB", EVariableType.dsftcom_et_tx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);

                    varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_stop_all_chA", EFTComControlAPIType.DynEventTxStop, "dsftcom_dyn_et_tx_enable_chA", EVariableType.dsftcom_et_tx_enable);
                    varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_stop_all_chB", EFTComControlAPIType.DynEventTxStop, "dsftcom_dyn_et_tx_enable_chB", EVariableType.dsftcom_et_tx_enable);
                    varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_stop_all_chAB", EFTComControlAPIType.DynEventTxStop, "dsftcom_dyn_et_tx_enable_chAB", EVariableType.dsftcom_et_tx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);
                }
                else
                {
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_start_all", EFTComControlAPIType.DynEventTxStart, "dsftcom_dyn_et_tx_enable", EVariableType.dsftcom_et_tx_enable);
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_tx_stop_all", EFTComControlAPIType.DynEventTxStop, "dsftcom_dyn_et_tx_enable", EVariableType.dsftcom_et_tx_enable);
                }
            }
        }

        /// <summary>
        /// Create the RX Event triggered Start/Stop control for all frames
        /// </summary>
        /// <param name="virtualCode">the virtual code object</param>
        /// <param name="frameVariable">the frame variable object</param>
        internal static void RXEtAllStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameVariable)
        {
            // Event-triggered RX variant, with postfix argument 0 and the DynEventRx API types.
            if (frameVariable != null)
            {
                Variable varControl;
                IObjectBase relatedFrame = frameVariable.RelatedFrame;
                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_start_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EFTComControlAPIType.DynEventRxStart, "dsftcom_dyn_et_rx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EVariableType.dsftcom_et_rx_enable);
                frameVariable.ControlVariables.Add(varControl);

                varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_stop_all" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EFTComControlAPIType.DynEventRxStop, "dsftcom_dyn_et_rx_enable" + CommonDMChecker.GetFlexRayChannelPostfix(relatedFrame, 0), EVariableType.dsftcom_et_rx_enable);
                frameVariable.ControlVariables.Add(varControl);
            }
            else
            {
                // The explicit comparison with true behaves the same as the plain boolean test in
                // the other builders.
                if (CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData) == true)
                {
                    GlobalVariable varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_start_all_chA", EFTComControlAPIType.DynEventRxStart, "dsftcom_dyn_et_rx_enable_chA", EVariableType.dsftcom_et_rx_enable);
                    GlobalVariable varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_start_all_chB", EFTComControlAPIType.DynEventRxStart, "dsftcom_dyn_et_rx_enable_chB", EVariableType.dsftcom_et_rx_enable);
                    GlobalVariable varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_start_all_chAB", EFTComControlAPIType.DynEventRxStart, "dsftcom_dyn_et_rx_enable_chAB", EVariableType.dsftcom_et_rx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);

                    varGlobalCtrlACh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_stop_all_chA", EFTComControlAPIType.DynEventRxStop, "dsftcom_dyn_et_rx_enable_chA", EVariableType.dsftcom_et_rx_enable);
                    varGlobalCtrlBCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_stop_all_chB", EFTComControlAPIType.DynEventRxStop, "dsftcom_dyn_et_rx_enable_chB", EVariableType.dsftcom_et_rx_enable);
                    varGlobalCtrlABCh = (GlobalVariable)VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_stop_all_chAB", EFTComControlAPIType.DynEventRxStop, "dsftcom_dyn_et_rx_enable_chAB", EVariableType.dsftcom_et_rx_enable);
                    ConnectRelatedControlVariables(varGlobalCtrlACh, varGlobalCtrlBCh, varGlobalCtrlABCh);
                }
                else
                {
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_start_all", EFTComControlAPIType.DynEventRxStart, "dsftcom_dyn_et_rx_enable", EVariableType.dsftcom_et_rx_enable);
                    VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_dyn_et_rx_stop_all", EFTComControlAPIType.DynEventRxStop, "dsftcom_dyn_et_rx_enable", EVariableType.dsftcom_et_rx_enable);
                }
            }
        }

        /// <summary>
        /// Connect the realted control variables to each other, which are on the two channels
        /// </summary>
        /// <param name="ChACtrlVariable">the control variable for channel A</param>
        /// <param name="ChBCtrlVariable">the control variable for channel B</param>
        /// <param name="ChABCtrlVariable">the control variable for channel AB</param>
        private static void ConnectRelatedControlVariables(GlobalVariable ChACtrlVariable, GlobalVariable ChBCtrlVariable, GlobalVariable ChABCtrlVariable)
        {
            // Each of the three variables gets the other two as related variables, giving six
            // links in total. For a start triple, chA lists chB and chAB, chB lists chA and chAB,
            // and chAB lists chA and chB. Adds are not checked for duplicates, so calling this
            // twice on the same triple would list each partner twice.
            ChACtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChBCtrlVariable);
            ChACtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChABCtrlVariable);

            ChBCtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChACtrlVariable);
            ChBCtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChABCtrlVariable);

            ChABCtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChACtrlVariable);
            ChABCtrlVariable.RelatedVariableOnTheSecondChannel.Add(ChBCtrlVariable);
        }

        /// <summary>
        /// Create the ECU start/stop function for normal ECUs
        /// </summary>
        /// <param name="virtualCode">the virtual code object</param>
        /// <param name="frameVariable">the variable object of frame or HardwareButton</param>
        /// <param name="ECUShortName">the short name of related ECU</param>
        internal static void TXECUStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameVariable, string ECUShortName, BDASAccessors accessorObj)
        {
            //If it is a real frame
            if (frameVariable != null)
            {
                // The ECUShortName argument is overwritten on this path, so the caller's value
                // only matters when frameVariable is null.
                ECUShortName = GetParentECU(frameVariable.RelatedFrame, accessorObj);
                // GetParentECU returns an empty string when it finds no sending ECU. In that case
                // the frame gets no ECU control APIs and nothing is created.
                if (ECUShortName.Length > 0)
                {
                    // For an ECU named "Gw" this yields the API "dsftcom_ecu_tx_stop_Gw" with
                    // enable variable "dsftcom_Gw_tx_enable". Unlike the other builders, stop is
                    // appended to ControlVariables before start.
                    Variable varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_ecu_tx_stop_" + ECUShortName, EFTComControlAPIType.ECUTxStop, "dsftcom_" + ECUShortName + "_tx_enable", EVariableType.dsftcom_ECU_tx_enable);
                    frameVariable.ControlVariables.Add(varControl);

                    varControl = VirtualAPIBuilder.CreateFTComControlAPI(virtualCode, "dsftcom_ecu_tx_start_" + ECUShortName, EFTComControlAPIType.ECUTxStart, "dsftcom_" + ECUShortName + "_tx_enable", EVariableType.dsftcom_ECU_tx_enable);
                    frameVariable.ControlVariables.Add(varControl);
                }
            }
            else
            {
                // Without a frame, empty APIs are created from the caller's short name and get no
                // enable variable. A null name concatenates as empty, giving
                // "dsftcom_ecu_tx_start_".
                VirtualAPIBuilder.CreateEmptyAPI(virtualCode, "dsftcom_ecu_tx_start_" + ECUShortName, EFTComControlAPIType.ECUTxStart);
                VirtualAPIBuilder.CreateEmptyAPI(virtualCode, "dsftcom_ecu_tx_stop_" + ECUShortName, EFTComControlAPIType.ECUTxStop);
            }
        }

        /// <summary>
        /// Creates the null frame counter get APIs, one per channel or a single one, and attaches
        /// them to PDUVariable's StatusVariables when it is a FrameVariable or an LPDUVariable. The
        /// APIs are created even when PDUVariable is null or of neither type.
        /// </summary>
        internal static void RXGetNullCounter(VirtualFTComCode.VirtualFTComCode virtualCode, Variable PDUVariable)
        {
            // With more than one channel in use, counters are created for chA, chB and chAB, and
            // all three are attached to the same PDU variable.
            if (CommonDMChecker.MoreThanOneChannelIsUsed(virtualCode.KMatrixData))
            {
                Variable varStatus1 = VirtualAPIBuilder.CreateFTComStatusAPI(virtualCode, "dsftcom_nframe_count_get_chA", EFTComStatusAPIType.GetNullCounter, "dsftcom_nframe_counter_chA", EVariableType.dsftcom_null_frame_counter);
                Variable varStatus2 = VirtualAPIBuilder.CreateFTComStatusAPI(virtualCode, "dsftcom_nframe_count_get_chB", EFTComStatusAPIType.GetNullCounter, "dsftcom_nframe_counter_chB", EVariableType.dsftcom_null_frame_counter);
                Variable varStatus3 = VirtualAPIBuilder.CreateFTComStatusAPI(virtualCode, "dsftcom_nframe_count_get_chAB", EFTComStatusAPIType.GetNullCounter, "dsftcom_nframe_counter_chAB", EVariableType.dsftcom_null_frame_counter);

                // A null PDUVariable leaves the three status APIs registered in virtualCode but
                // attached to nothing.
                if (PDUVariable != null)
                {
                    // The type checks are independent ifs, so an object that passed both would
                    // receive the status APIs in both collections.
                    if (PDUVariable is FrameVariable)
                    {
                        ((FrameVariable)PDUVariable).StatusVariables.Add(varStatus1);
                        ((FrameVariable)PDUVariable).StatusVariables.Add(varStatus2);
                        ((FrameVariable)PDUVariable).StatusVariables.Add(varStatus3);
                    }

                    // The type is qualified through the VirtualFTComCode namespace, because the
                    // same identifier is also used for the class of the virtualCode parameter.
                    if (PDUVariable is VirtualFTComCode.LPDUVariable)
                    {
                        ((VirtualFTComCode.LPDUVariable)PDUVariable).StatusVariables.Add(varStatus1);
                        ((VirtualFTComCode.LPDUVariable)PDUVariable).StatusVariables.Add(varStatus2);
                        ((VirtualFTComCode.LPDUVariable)PDUVariable).StatusVariables.Add(varStatus3);
                    }
                }
            }
            else
            {
                // Single-channel case: one unsuffixed counter API attached in the same way as the
                // three above.
                Variable varStatus = VirtualAPIBuilder.CreateFTComStatusAPI(virtualCode, "dsftcom_nframe_count_get", EFTComStatusAPIType.GetNullCounter, "dsftcom_nframe_counter", EVariableType.dsftcom_null_frame_counter);

                if (PDUVariable != null)
                {
                    if (PDUVariable is FrameVariable)
                    {
                        ((FrameVariable)PDUVariable).StatusVariables.Add(varStatus);
                    }

                    if (PDUVariable is VirtualFTComCode.LPDUVariable)
                    {
                        ((VirtualFTComCode.LPDUVariable)PDUVariable).StatusVariables.Add(varStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Get the parent component short name
        /// </summary>
        /// <param name="HILFrame">the HIL frame object</param>
        /// <returns>the short name of the parentcomponent</returns>
        private static string GetParentECU(IObjectBase HILFrame, BDASAccessors accessorObj)
        {
            // The empty string is returned when no ECU is found, and TXECUStartStop checks for
            // exactly that.
            string retVal = "";
            IObjectBase port, ecu, senderECU;
            // First() throws InvalidOperationException when the frame has no ECUFrameRef child.
            // This call runs before the sender search, so the child is required even if a sender
            // is found below.
            IObjectBase signalInstance = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(HILFrame).First();
            // Child signal instances of the frame are checked first. Their sending ECU takes
            // precedence over the out-port lookup further down.
            IEnumerable<IObjectBase> childSignalInstanceList = accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILFrame);
            // Count() enumerates the sequence once, and the foreach below enumerates it again.
            if (childSignalInstanceList.Count() > 0)
            {
                foreach (IObjectBase childInstance in childSignalInstanceList)
                {
                    // Search for the first sender ecu ref and return its short name
                    senderECU = FrameRelatedChecker.GetSendingECUFromConfigSigInst(childInstance, accessorObj);
                    // The first child instance in enumeration order that resolves to a sending ECU
                    // decides the result. Instances without a sender are skipped.
                    if (senderECU != null)
                    {
                        // The short name value is converted with ToString, so whatever object the
                        // accessor stores becomes the ECU name used in the API names.
                        retVal = accessorObj.KMatrixShortNameAccessor.GetValue(senderECU).ToString();
                        return retVal;
                    }
                }
            }

            // Fallback when no child signal instance gives a sender: the out port that is the
            // parent of the ECUFrameRef child leads to the ECU.
            if (accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(signalInstance).Count() > 0)
            {
                port = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(signalInstance).First();
                // First() throws if the port has no parent ECU, so an out port found here must
                // belong to an ECU.
                ecu = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(port).First();

                retVal = accessorObj.KMatrixShortNameAccessor.GetValue(ecu).ToString();
            }
            // Holds the out-port ECU's short name, or the empty string when the ECUFrameRef child
            // has no out port.
            return retVal;
        }
    }
}
