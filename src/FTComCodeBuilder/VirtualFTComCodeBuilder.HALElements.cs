/*
 * Fills the HAL element table of the virtual FTCom code (m_VirtualCode.HALElements, keyed by each
 * element's Identifier) with everything the generated code refers to. It registers basic data
 * types, value defines, parameterised defines, typedefs, structures with their member variables
 * and cycle-value function declarations. The order of registration matters: most later elements
 * look up "UInt32", "UInt8" or the callback types by identifier in the same table and cast the
 * result to DataType, so those basic types must be added first. Two parts depend on builder state:
 * the LPDU structure exists only when m_PDUMode is set, and the choice of cycle-value functions
 * depends on whether the bus configuration is prepared for multiple busses on one node.
 */
#region Using Directives

using System.Linq;

using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;

#endregion
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// Class to represent the virtual FTCom code that shall be build.
    /// </summary>
    internal partial class VirtualFTComCodeBuilder
    {
        #region Private Methods

        /// <summary>
        /// Method to build the HAL elements
        /// </summary>
        private void CreateHALElements()
        {
            // Each basic data type takes an identifier and a width value. For the integer and
            // float types the width matches the digits in the name, e.g. "Int16" gets 16 and
            // "Float64" gets 64. The element is stored under its own Identifier, so the string
            // passed here becomes the lookup key used throughout the rest of the method.
            BasicDataType basicDataTypeElement = new BasicDataType(@"dsftcomMSStatus", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            // Signed integer types. "UInt8" and "UInt32" from the following blocks are the two
            // types that later structure fields and typedefs look up by name.
            basicDataTypeElement = new BasicDataType("Int8", 8);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("Int16", 16);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("Int32", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("UInt8", 8);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("UInt16", 16);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("UInt32", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("Float32", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("Float64", 64);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            // These four dsftcom-prefixed types are all given the width value 64, whatever their
            // name suggests about their content.
            basicDataTypeElement = new BasicDataType(@"dsftcom_INT64", 64);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);
             
            basicDataTypeElement = new BasicDataType(@"dsftcom_UINT64", 64);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);
            
            basicDataTypeElement = new BasicDataType(@"dsftcom_ASCIISTRING", 64);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType(@"dsftcom_OTHER", 64);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            // Status and callback types all get the width value 32. The four callback types are
            // looked up by name for the XCP callback members of dsftcomFrame, so they must be
            // present before that structure is filled.
            basicDataTypeElement = new BasicDataType(@"rtlib_int_status_t", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType(@"tx_callback_t", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType(@"rx_callback_t", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType(@"tx_callback2_t", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            basicDataTypeElement = new BasicDataType("rx_callback2_t", 32);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            // "void" is the only basic type given the width value 0.
            basicDataTypeElement = new BasicDataType("void", 0);
            this.m_VirtualCode.HALElements.Add(basicDataTypeElement.Identifier, basicDataTypeElement);

            // Value defines: every one in this method is constructed with the second argument 0,
            // and none of them carries parameters.
            Define defineElement = new Define("DSFTCOM_OK", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);

            defineElement = new Define("DSFTCOM_MSG_NOT_RECEIVED", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);

            defineElement = new Define("DSFTCOM_MSG_INVALIDATED", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);

            defineElement = new Define("DSFTCOM_MSG_ACCESS_ERROR", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);

            defineElement = new Define("DSFTCOM_MSG_CRC_NOK", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);

            // Same pattern as the defines above, only written with a separate local and without
            // the this qualifier; the effect on HALElements is identical.
            var memTestDef = new Define("DSFTCOM_MEMTESTNUMBER", 0);
            m_VirtualCode.HALElements.Add(memTestDef.Identifier, memTestDef);

            // Parameterised defines. Their parameter names are appended to ParametersCollection
            // after the element has already been added to HALElements, working on the same object
            // that was just registered.
            defineElement = new Define("DSFRAL_EH_FTCNI_CORRUPTED", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);
            defineElement.ParametersCollection.Add(@"sMessage");

            // Both buffer-related defines take the same two parameters in the same order:
            // pControllerNumber, then nBufferNumber.
            defineElement = new Define("DSFRAL_EH_BUFFER_FULL", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);
            defineElement.ParametersCollection.Add(@"pControllerNumber");
            defineElement.ParametersCollection.Add(@"nBufferNumber");

            defineElement = new Define("DSFRAL_EH_FRAME_INVALID", 0);
            this.m_VirtualCode.HALElements.Add(defineElement.Identifier, defineElement);
            defineElement.ParametersCollection.Add(@"pControllerNumber");
            defineElement.ParametersCollection.Add(@"nBufferNumber");

            // FlexRay controller and cluster-cycle elements use their own HAL classes and need no
            // base type.
            HALdsflexrayCtrl halDsflexrayCtrlElement = new HALdsflexrayCtrl("dsflexrayCtrl", 0);
            this.m_VirtualCode.HALElements.Add(halDsflexrayCtrlElement.Identifier, halDsflexrayCtrlElement);

            HALdsflexrayClusterCycle halDsflexrayClusterCycleElement = new HALdsflexrayClusterCycle("dsflexrayClusterCycle", 0);
            this.m_VirtualCode.HALElements.Add(halDsflexrayClusterCycleElement.Identifier, halDsflexrayClusterCycleElement);

            // These four status elements wrap the already registered "UInt32" type. The dictionary
            // entry is cast to DataType, so the lookup has to return a data type rather than, for
            // example, a Define. The tx status element created here is reused directly as the type
            // of dsftcomFrame.tx_status.
            HALdsftcomDynTxStatus halDsftcomDynTxStatusElement = new HALdsftcomDynTxStatus((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomDynTxStatus", 0);
            this.m_VirtualCode.HALElements.Add(halDsftcomDynTxStatusElement.Identifier, halDsftcomDynTxStatusElement);

            HALdsftcomRawAccessStatus halDsftcomRawAccessStatusElement = new HALdsftcomRawAccessStatus((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomRawAccessStatus", 0);
            this.m_VirtualCode.HALElements.Add(halDsftcomRawAccessStatusElement.Identifier, halDsftcomRawAccessStatusElement);

            HALdsftcomFrameCrcStatus halDsftcomFrameCrcStatusElement = new HALdsftcomFrameCrcStatus((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomFrameCrcStatus", 0);
            this.m_VirtualCode.HALElements.Add(halDsftcomFrameCrcStatusElement.Identifier, halDsftcomFrameCrcStatusElement);

            HALdsftcomMsgStatus halDsftcomMsgStatusElement = new HALdsftcomMsgStatus((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomMsgStatus", 0);
            this.m_VirtualCode.HALElements.Add(halDsftcomMsgStatusElement.Identifier, halDsftcomMsgStatusElement);

            // Plain UInt32 typedefs for commit and enable status.
            Typedef typedefElement = new Typedef((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomCommitStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            typedefElement = new Typedef((DataType)m_VirtualCode.HALElements["UInt32"], "dsftcomEnableStatus", 0);
            m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            // The frame commit enable and disable statuses use dedicated classes. Because they are
            // stored in the Typedef-typed local, those classes are assignable to Typedef.
            typedefElement = new HALdsftcomFrameCommitEnableStatus((DataType)m_VirtualCode.HALElements["UInt32"], "dsftcomFrameCommitEnableStatus", 0);
            m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            typedefElement = new HALdsftcomFrameCommitDisableStatus((DataType)this.m_VirtualCode.HALElements["UInt32"], "dsftcomFrameCommitDisableStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            // Further plain UInt32 status typedefs, for payload-length change, callback
            // registration, callback unregistration and frame reception.
            typedefElement = new Typedef((DataType)this.m_VirtualCode.HALElements["UInt32"], @"dsftcomPayloadLengthChangeStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            typedefElement = new Typedef((DataType)this.m_VirtualCode.HALElements["UInt32"], @"dsftcomCallbackRegisterStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            typedefElement = new Typedef((DataType)this.m_VirtualCode.HALElements["UInt32"], @"dsftcomCallbackUnregisterStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            typedefElement = new Typedef((DataType)this.m_VirtualCode.HALElements["UInt32"], @"dsftcomFrameRxStatus", 0);
            this.m_VirtualCode.HALElements.Add(typedefElement.Identifier, typedefElement);

            // Receive status structure. Each member is a UInt32 variable, and the third
            // constructor argument counts from 0 to 10 in member order. This element is not added
            // to HALElements here. It is reached only as the type of dsftcomFrame.rx_status_ext
            // and, in PDU mode, of dsftcomLPDU.rx_status.
            HALdsflexrayFrameRXStatus halDsflexrayFrameRXStatusElement = new HALdsflexrayFrameRXStatus("dsflexrayFrameRXStatus", 0);
            halDsflexrayFrameRXStatusElement.CCNotSynchronized = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "cc_not_synchronized", 0);
            halDsflexrayFrameRXStatusElement.AccessError = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "access_error", 1);
            halDsflexrayFrameRXStatusElement.Bviol = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "bviol", 2);
            halDsflexrayFrameRXStatusElement.SyntaxError = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "syntax_error", 3);
            halDsflexrayFrameRXStatusElement.ContentError = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "content_error", 4);
            halDsflexrayFrameRXStatusElement.EmptySlot = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "empty_slot", 5);
            halDsflexrayFrameRXStatusElement.CrcNok = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "crc_nok", 6);
            halDsflexrayFrameRXStatusElement.Reserved1 = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "reserved_1", 7);
            halDsflexrayFrameRXStatusElement.Vce = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "vce", 8);
            halDsflexrayFrameRXStatusElement.NullFrameRcv = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "null_frame_rcv", 9);
            halDsflexrayFrameRXStatusElement.Reserved2 = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "reserved_2", 10);

            // The dsftcomFrame structure gathers per-frame state: cycle values, enable/commit
            // flags, switch codes, payload and update flags, CRC settings, raw-data access, XCP
            // handles and callbacks, and receive counters. The third argument of its members runs
            // 0 to 38 in member order.
            HALdsftcomFrame halDsftcomFrameElement = new HALdsftcomFrame("dsftcomFrame", 0);
            halDsftcomFrameElement.CycleHiValue = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "cycle_hi_value", 0);
            halDsftcomFrameElement.CycleLoValue = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "cycle_lo_value", 1);
            halDsftcomFrameElement.Enable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "enable", 2);
            halDsftcomFrameElement.Commit = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "commit", 3);
            halDsftcomFrameElement.SwitchCode = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "switch_code", 4);
            halDsftcomFrameElement.CyclicSwitchCode = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "cyclic_switch_code", 5);
            halDsftcomFrameElement.EventSwitchCode = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "event_switch_code", 6);
            halDsftcomFrameElement.PayloadLength = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "payload_length", 7);
            halDsftcomFrameElement.RxSlotStatus = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "rx_status", 8);
            // tx_status is typed by the dynamic tx status element created above, not by a table
            // lookup.
            halDsftcomFrameElement.TxStatus = new Variable(halDsftcomDynTxStatusElement, "tx_status", 9);
            // data is declared as a UInt8 pointer by setting IsPointer after construction; the
            // same pattern is used for old_data and raw_data.
            halDsftcomFrameElement.Data = new Variable((DataType)this.m_VirtualCode.HALElements["UInt8"], "data", 10);
            halDsftcomFrameElement.Data.IsPointer = true;
            halDsftcomFrameElement.RxUpdate = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "rx_update", 11);
            halDsftcomFrameElement.PDUUpdate = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "pdu_update", 12);
            halDsftcomFrameElement.IgnorePDUUpdateBit = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "ignore_pdu_update_bit", 13);
            halDsftcomFrameElement.AutomaticPDUUpdateEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "automatic_pdu_update_enable", 14);
            halDsftcomFrameElement.OldData = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "old_data", 15);
            halDsftcomFrameElement.OldData.IsPointer = true;
            halDsftcomFrameElement.CrcEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "crc_enable", 16);
            halDsftcomFrameElement.CrcType = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "crc_type", 17);
            halDsftcomFrameElement.CrcStatus = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "crc_status", 18);
            halDsftcomFrameElement.CommitEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "commit_enable", 19);
            halDsftcomFrameElement.SlotEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "slot_enable", 20);
            halDsftcomFrameElement.RawMask = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "raw_mask", 21);
            halDsftcomFrameElement.RawData = new Variable((DataType)this.m_VirtualCode.HALElements["UInt8"], "raw_data", 22);
            halDsftcomFrameElement.RawData.IsPointer = true;
            halDsftcomFrameElement.RawStatus = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "raw_status", 23);
            halDsftcomFrameElement.TxRawDataSrcSwitch = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "tx_raw_data_src_switch", 24);
            halDsftcomFrameElement.TxTrcRawDataEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "tx_trc_raw_data_enable", 25);
            halDsftcomFrameElement.TxTrcRawData = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "tx_trc_raw_data", 26);
            halDsftcomFrameElement.XCPp2pHandle = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "xcp_p2p_handle", 27);
            // The XCP callback members take their types from the four callback basic types
            // registered earlier. A second set of handle and callbacks (indices 30 to 32) mirrors
            // the first set (27 to 29).
            halDsftcomFrameElement.XCPTXCallback = new Variable((DataType)this.m_VirtualCode.HALElements["tx_callback_t"], "xcp_tx_callback", 28);
            halDsftcomFrameElement.XCPRXCallback = new Variable((DataType)this.m_VirtualCode.HALElements["rx_callback_t"], "xcp_rx_callback", 29);
            halDsftcomFrameElement.XCPp2pHandle2 = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "xcp_p2p_handle2", 30);
            halDsftcomFrameElement.XCPTXCallback2 = new Variable((DataType)this.m_VirtualCode.HALElements["tx_callback2_t"], "xcp_tx_callback2", 31);
            halDsftcomFrameElement.XCPRXCallback2 = new Variable((DataType)this.m_VirtualCode.HALElements["rx_callback2_t"], "xcp_rx_callback2", 32);
            halDsftcomFrameElement.XCPEnable = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "xcp_enable", 33);
            halDsftcomFrameElement.Uncommit = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "uncommit", 34);
            halDsftcomFrameElement.RxCounter = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "rx_counter", 35);
            halDsftcomFrameElement.RxStatus = new Variable(halDsflexrayFrameRXStatusElement, "rx_status_ext", 36);
            halDsftcomFrameElement.PDUUpdateIndirect = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "pdu_update_indirect", 37);
            // The frame is registered here, before transmission_mode_selector is assigned on the
            // next line. That member is set on the already stored object and continues the index
            // sequence with 38.
            this.m_VirtualCode.HALElements.Add(halDsftcomFrameElement.Identifier, halDsftcomFrameElement);

            halDsftcomFrameElement.TransmissionModeSelector = new Variable((DataType)this.m_VirtualCode.HALElements["UInt32"], "transmission_mode_selector", 38);

            // Only in PDU mode is a dsftcomLPDU structure built. When m_PDUMode is false,
            // HALElements contains no "dsftcomLPDU" entry at all.
            if (m_PDUMode)
            {
                HALdsftcomLPDU halDsftcomLPDUElement;
                // The LPDU member indices start again at 0 because it is a separate structure. Its
                // rx_status reuses the same receive status structure as the frame.
                halDsftcomLPDUElement = new HALdsftcomLPDU("dsftcomLPDU", 0);
                halDsftcomLPDUElement.PayloadLength = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "payload_length", 0);
                halDsftcomLPDUElement.RxUpdate = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "rx_update", 1);
                halDsftcomLPDUElement.RxSlotStatus = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "rx_slot_status", 2);
                halDsftcomLPDUElement.CommitEnable = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "commit_enable", 3);
                halDsftcomLPDUElement.RxStatus = new Variable(halDsflexrayFrameRXStatusElement, "rx_status", 4);
                halDsftcomLPDUElement.Data = new Variable((DataType)m_VirtualCode.HALElements["UInt8"], "data", 5);
                halDsftcomLPDUElement.Data.IsPointer = true;
                m_VirtualCode.HALElements.Add(halDsftcomLPDUElement.Identifier, halDsftcomLPDUElement);


            }

            // The CRC signal group data structure holds offsets, lengths, a counter initial value,
            // a pointer to an array of data ids, a category and a data-id mode, all based on
            // UInt32. Every member here is created with the third argument 0.
            HALdsftcomCRCSignalGroupsData halDsftcomCRCSignalGroupsDataElement = new HALdsftcomCRCSignalGroupsData("dsftcomCRCSignalGroupData", 0);
            halDsftcomCRCSignalGroupsDataElement.DataOffset = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "data_offset", 0);
            halDsftcomCRCSignalGroupsDataElement.CounterOffset = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "counter_offset", 0);
            halDsftcomCRCSignalGroupsDataElement.CrcOffset = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "crc_offset", 0);
            halDsftcomCRCSignalGroupsDataElement.MaxDeltaCounterInit = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "max_delta_counter_init", 0);
            halDsftcomCRCSignalGroupsDataElement.DataLength = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "data_length", 0);
            halDsftcomCRCSignalGroupsDataElement.DataIdArray = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "data_id_array", 0);
            halDsftcomCRCSignalGroupsDataElement.DataIdArray.IsPointer = true;
            halDsftcomCRCSignalGroupsDataElement.Category = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "category", 0);
            halDsftcomCRCSignalGroupsDataElement.DataIdMode = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "data_id_mode", 0);
            m_VirtualCode.HALElements.Add(halDsftcomCRCSignalGroupsDataElement.Identifier, halDsftcomCRCSignalGroupsDataElement);

            HALdsftcomCRCFrameData halDsftcomCRCFrameDataElement = new HALdsftcomCRCFrameData("dsftcomCRCFrameData", 0);
            halDsftcomCRCFrameDataElement.SlotId = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "slot_id", 0);
            halDsftcomCRCFrameDataElement.BaseCycle = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "base_cycle", 1);
            halDsftcomCRCFrameDataElement.CycleRepetition = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "cycle_repetition", 2);
            halDsftcomCRCFrameDataElement.Data = new Variable((DataType)m_VirtualCode.HALElements["UInt8"], "data", 3);
            halDsftcomCRCFrameDataElement.Data.IsPointer = true;
            halDsftcomCRCFrameDataElement.PayloadLength = new Variable((DataType)m_VirtualCode.HALElements["UInt8"], "payload_length", 4);
            halDsftcomCRCFrameDataElement.ShortName = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "short_name", 5);
            halDsftcomCRCFrameDataElement.UserDefinedId = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "user_defined_id", 6);
            m_VirtualCode.HALElements.Add(halDsftcomCRCFrameDataElement.Identifier, halDsftcomCRCFrameDataElement);

            // Two pointer typedefs over UInt32. They are created by constructing the typedef and
            // then setting IsPointer.
            Typedef pCRCType = new Typedef((DataType)m_VirtualCode.HALElements["UInt32"], "CRCpCsBitPos", 0);
            pCRCType.IsPointer = true;
            m_VirtualCode.HALElements.Add(pCRCType.Identifier, pCRCType);

            Typedef pCsLength = new Typedef(((DataType)m_VirtualCode.HALElements["UInt32"]), "CRCpCsLength", 0);
            pCsLength.IsPointer = true;
            m_VirtualCode.HALElements.Add(pCsLength.Identifier, pCsLength);

            // These two members continue the CRC frame data index sequence (7, 8) on the object
            // registered earlier. crc_signal_groups is declared as a pointer.
            halDsftcomCRCFrameDataElement.NumCRCSignalGroups = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "num_crc_signal_groups", 7);
            halDsftcomCRCFrameDataElement.CRCSignalGroups = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "crc_signal_groups", 8);
            halDsftcomCRCFrameDataElement.CRCSignalGroups.IsPointer = true;

            
            { //usage of DSFRAL functions
                // Chooses the cycle-value functions. The check is run on the first top node of the
                // bus configuration root, using LINQ First, which throws InvalidOperationException
                // if TopNodes is empty.
                if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(m_busCfgData.Entities.Root.TopNodes.First(), m_accessorObj))
                {
                    // A single pClusterCycle variable object is shared as the only parameter of
                    // both the LO and HI cluster-cycle functions.
                    var cycleClusterVar = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "pClusterCycle", 0);

                    // Each function returns UInt32, and it is added to HALElements before its
                    // parameter is appended to ParametersCollection, keyed by the parameter's
                    // identifier.
                    var func = new Function((DataType)m_VirtualCode.HALElements["UInt32"], "DSFRAL_GET_CLUSTER_CYCLE_VALUE_LO", 0);
                    m_VirtualCode.HALElements.Add(func.Identifier, func);
                    func.ParametersCollection.Add(cycleClusterVar.Identifier, cycleClusterVar);
                    func = new Function((DataType)m_VirtualCode.HALElements["UInt32"], "DSFRAL_GET_CLUSTER_CYCLE_VALUE_HI", 0);
                    m_VirtualCode.HALElements.Add(func.Identifier, func);
                    func.ParametersCollection.Add(cycleClusterVar.Identifier, cycleClusterVar);
                }
                else
                {
                    // Without multi-bus preparation, parameterless LO/HI cycle-value functions are
                    // registered instead. So exactly one of the two function pairs exists in
                    // HALElements.
                    var func = new Function((DataType)m_VirtualCode.HALElements["UInt32"], "DSFRAL_GET_CYCLE_VALUE_LO", 0);
                    m_VirtualCode.HALElements.Add(func.Identifier, func);
                    func = new Function((DataType)m_VirtualCode.HALElements["UInt32"], "DSFRAL_GET_CYCLE_VALUE_HI", 0);
                    m_VirtualCode.HALElements.Add(func.Identifier, func);
                }
            }
            {
                // UInt64 is modelled as a structure of two UInt32 members, low (index 0) and high
                // (index 1), added with AddField. Its key "UInt64" differs from the 64-wide basic
                // types dsftcom_INT64 and dsftcom_UINT64 registered at the start of the method.
                var uint64Stru = new Structure(@"UInt64", 0);
                var uint64low = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "low", 0);
                uint64Stru.AddField(uint64low);
                var uint64high = new Variable((DataType)m_VirtualCode.HALElements["UInt32"], "high", 1);
                uint64Stru.AddField(uint64high);
                m_VirtualCode.HALElements.Add(uint64Stru.Identifier, uint64Stru);
            }
        }

        #endregion
    }
}
