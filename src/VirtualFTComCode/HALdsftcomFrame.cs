/*
 * Declares three Structure subclasses that group Variable objects under named properties.
 * HALdsftcomFrame only stores its Variables, and its setters never call AddField, so assigning
 * them adds no fields to the structure. MessageType and dsftcomACMessageManipulationData store the
 * Variable and also call AddField in every setter, so assigning a property registers it too, and
 * the order of assignments is the order in which AddField receives the fields.
 */
#region                New AF

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Frame-level container with one private Variable per member, exposed through get/set
    /// properties that do no checks, so a property that was never assigned returns null.
    /// </summary>
    internal class HALdsftcomFrame : Structure
    {
        /// <summary>
        /// Fields are grouped by blank lines, each is reached only through its property below, and
        /// several property names differ from their field names.
        /// </summary>
        private Variable m_cycle_hi_value;
        private Variable m_cycle_lo_value;
        private Variable m_enable;
        private Variable m_commit;
        private Variable m_switch_code;
        private Variable m_cyclic_switch_code;
        private Variable m_event_switch_code;

        private Variable m_payload_length;
        private Variable m_rx_status;
        private Variable m_tx_status;
        private Variable m_data;
        private Variable m_rx_update;

        /// <summary>
        /// PDU update fields, exposed as PDUUpdate, PDUUpdateIndirect, IgnorePDUUpdateBit and
        /// AutomaticPDUUpdateEnable.
        /// </summary>
        private Variable m_pdu_update;
        private Variable m_pdu_update_indirect;
        private Variable m_ignore_pdu_update_bit;
        private Variable m_automatic_pdu_update_enable;

        private Variable m_old_data;

        private Variable m_crc_enable;
        private Variable m_crc_type;
        private Variable m_crc_status;

        private Variable m_commit_enable;

        private Variable m_slot_enable;

        /// <summary>
        /// Raw mask, data and status, followed by the transmit raw-data fields; the TxTrc fields
        /// have their own properties TxTrcRawDataEnable and TxTrcRawData.
        /// </summary>
        private Variable m_raw_mask;
        private Variable m_raw_data;
        private Variable m_raw_status;

        private Variable m_tx_raw_data_src_switch;
        private Variable m_tx_trc_raw_data_enable;
        private Variable m_tx_trc_raw_data;

        /// <summary>
        /// Two sets of handle, transmit callback and receive callback, told apart by the suffix 2,
        /// plus a single enable field; no code here ties either set to a particular use.
        /// </summary>
        private Variable m_xcp_p2p_handle;
        private Variable m_xcp_tx_callback;
        private Variable m_xcp_rx_callback;
        private Variable m_xcp_p2p_handle2;
        private Variable m_xcp_tx_callback2;
        private Variable m_xcp_rx_callback2;
        private Variable m_xcp_enable;

        private Variable m_uncommit;

        private Variable m_rx_counter;

        /// <summary>
        /// Backs the RxStatus property, while m_rx_status backs RxSlotStatus; keep the two apart
        /// when adding receive status code.
        /// </summary>
        private Variable m_rx_status_ext;

        private Variable m_transmission_mode_selector;
        /// <summary>
        /// Only forwards identifier and order to Structure and creates no Variable, so every
        /// property starts as null until a caller assigns it.
        /// </summary>
        public HALdsftcomFrame(string identifier, int order)
            : base(identifier, order)
        {
        }

        /// <summary>
        /// Plain storage: unlike the setters in MessageType, this one adds nothing to the
        /// structure's fields, and the same holds for every property of this class.
        /// </summary>
        public Variable TransmissionModeSelector
        {
            get
            {
                return m_transmission_mode_selector;
            }
            set
            {
                m_transmission_mode_selector = value;
            }
        }
        /// <summary>
        /// The hi and lo cycle values are two independent Variables, and nothing here combines
        /// them.
        /// </summary>
        public Variable CycleHiValue
        {
            get
            {
                return m_cycle_hi_value;
            }
            set
            {
                m_cycle_hi_value = value;
            }
        }

        public Variable CycleLoValue
        {
            get
            {
                return m_cycle_lo_value;
            }
            set
            {
                m_cycle_lo_value = value;
            }
        }

        public Variable Enable
        {
            get
            {
                return m_enable;
            }
            set
            {
                m_enable = value;
            }
        }

        public Variable Commit
        {
            get
            {
                return m_commit;
            }
            set
            {
                m_commit = value;
            }
        }

        /// <summary>
        /// SwitchCode, CyclicSwitchCode and EventSwitchCode are three separate fields, and setting
        /// one leaves the others untouched.
        /// </summary>
        public Variable SwitchCode
        {
            get
            {
                return m_switch_code;
            }
            set
            {
                m_switch_code = value;
            }
        }

        public Variable PayloadLength
        {
            get
            {
                return m_payload_length;
            }
            set
            {
                m_payload_length = value;
            }
        }

        public Variable TxStatus
        {
            get
            {
                return m_tx_status;
            }
            set
            {
                m_tx_status = value;
            }
        }

        /// <summary>
        /// RxSlotStatus reads m_rx_status; the property named RxStatus near the end of the class
        /// reads m_rx_status_ext instead.
        /// </summary>
        public Variable RxSlotStatus
        {
            get
            {
                return m_rx_status;
            }
            set
            {
                m_rx_status = value;
            }
        }

        /// <summary>
        /// Data and OldData hold separate Variables, and each setter writes only its own field.
        /// </summary>
        public Variable Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
            }
        }

        public Variable CyclicSwitchCode
        {
            get
            {
                return m_cyclic_switch_code;
            }
            set
            {
                m_cyclic_switch_code = value;
            }
        }

        public Variable EventSwitchCode
        {
            get
            {
                return m_event_switch_code;
            }
            set
            {
                m_event_switch_code = value;
            }
        }

        public Variable PDUUpdate
        {
            get
            {
                return m_pdu_update;
            }
            set
            {
                m_pdu_update = value;
            }
        }

        public Variable PDUUpdateIndirect
        {
            get
            {
                return m_pdu_update_indirect;
            }
            set
            {
                m_pdu_update_indirect = value;
            }
        }

        public Variable IgnorePDUUpdateBit
        {
            get
            {
                return m_ignore_pdu_update_bit;
            }
            set
            {
                m_ignore_pdu_update_bit = value;
            }
        }

        /// <summary>
        /// This RxUpdate is a frame member; MessageType has its own RXUpdate property backed by a
        /// separate field.
        /// </summary>
        public Variable RxUpdate
        {
            get
            {
                return m_rx_update;
            }
            set
            {
                m_rx_update = value;
            }
        }

        public Variable AutomaticPDUUpdateEnable
        {
            get
            {
                return m_automatic_pdu_update_enable;
            }
            set
            {
                m_automatic_pdu_update_enable = value;
            }
        }

        public Variable OldData
        {
            get
            {
                return m_old_data;
            }
            set
            {
                m_old_data = value;
            }
        }

        /// <summary>
        /// CrcEnable, CrcType and CrcStatus are independent fields, and no check ties the type to
        /// the enable flag.
        /// </summary>
        public Variable CrcEnable
        {
            get
            {
                return m_crc_enable;
            }
            set
            {
                m_crc_enable = value;
            }
        }

        public Variable CrcType
        {
            get
            {
                return m_crc_type;
            }
            set
            {
                m_crc_type = value;
            }
        }

        public Variable CrcStatus
        {
            get
            {
                return m_crc_status;
            }
            set
            {
                m_crc_status = value;
            }
        }

        /// <summary>
        /// CommitEnable is separate from Commit and Uncommit, and each has its own field.
        /// </summary>
        public Variable CommitEnable
        {
            get
            {
                return m_commit_enable;
            }
            set
            {
                m_commit_enable = value;
            }
        }

        public Variable SlotEnable
        {
            get
            {
                return m_slot_enable;
            }
            set
            {
                m_slot_enable = value;
            }
        }

        public Variable RawMask
        {
            get
            {
                return m_raw_mask;
            }
            set
            {
                m_raw_mask = value;
            }
        }

        public Variable RawData
        {
            get
            {
                return m_raw_data;
            }
            set
            {
                m_raw_data = value;
            }
        }

        public Variable RawStatus
        {
            get
            {
                return m_raw_status;
            }
            set
            {
                m_raw_status = value;
            }
        }

        /// <summary>
        /// Transmit raw-data source switch; like the other Tx raw properties, it only stores the
        /// Variable.
        /// </summary>
        public Variable TxRawDataSrcSwitch
        {
            get
            {
                return m_tx_raw_data_src_switch;
            }
            set
            {
                m_tx_raw_data_src_switch = value;
            }
        }

        public Variable TxTrcRawDataEnable
        {
            get
            {
                return m_tx_trc_raw_data_enable;
            }
            set
            {
                m_tx_trc_raw_data_enable = value;
            }
        }

        public Variable TxTrcRawData
        {
            get
            {
                return m_tx_trc_raw_data;
            }
            set
            {
                m_tx_trc_raw_data = value;
            }
        }

        /// <summary>
        /// First of the two XCP property sets; the unsuffixed properties read the unsuffixed
        /// fields, and the ones ending in 2 read the fields ending in 2.
        /// </summary>
        public Variable XCPp2pHandle
        {
            get
            {
                return m_xcp_p2p_handle;
            }
            set
            {
                m_xcp_p2p_handle = value;
            }
        }
        public Variable XCPTXCallback
        {
            get
            {
                return m_xcp_tx_callback;
            }
            set
            {
                m_xcp_tx_callback = value;
            }
        }
        public Variable XCPRXCallback
        {
            get
            {
                return m_xcp_rx_callback;
            }
            set
            {
                m_xcp_rx_callback = value;
            }
        }
        public Variable XCPp2pHandle2
        {
            get
            {
                return m_xcp_p2p_handle2;
            }
            set
            {
                m_xcp_p2p_handle2 = value;
            }
        }
        public Variable XCPTXCallback2
        {
            get
            {
                return m_xcp_tx_callback2;
            }
            set
            {
                m_xcp_tx_callback2 = value;
            }
        }
        public Variable XCPRXCallback2
        {
            get
            {
                return m_xcp_rx_callback2;
            }
            set
            {
                m_xcp_rx_callback2 = value;
            }
        }
        public Variable XCPEnable
        {
            get
            {
                return m_xcp_enable;
            }
            set
            {
                m_xcp_enable = value;
            }
        }

        public Variable Uncommit
        {
            get
            {
                return m_uncommit;
            }
            set
            {
                m_uncommit = value;
            }
        }

        public Variable RxCounter
        {
            get
            {
                return m_rx_counter;
            }
            set
            {
                m_rx_counter = value;
            }
        }

        /// <summary>
        /// Last property of the frame; as with all the others, setting it leaves the structure's
        /// field list unchanged.
        /// </summary>
        public Variable RxStatus
        {
            get
            {
                return m_rx_status_ext;
            }
            set
            {
                m_rx_status_ext = value;
            }
        }
    }

    /// <summary>
    /// Message-level structure: unlike HALdsftcomFrame, each setter stores the Variable and then
    /// passes it to AddField, so every assignment adds a field, in assignment order.
    /// </summary>
    internal class MessageType : Structure
    {
        private Variable m_Status;
        private Variable m_Value;
        private Variable m_PhysValue;
        private Variable m_TXSLValue;
        private Variable m_TXSLPhysValue;
        private Variable m_TXSLPhysValueUpdated;
        private Variable m_MemTest;
        private Variable m_Counter;
        private Variable m_RxUpdate;
        private Variable m_UpdateBit;

        /// <summary>
        /// Creates no Variables itself; the fields come from the property setters.
        /// </summary>
        public MessageType(string identifier, int order)
            : base(identifier, order)
        {
        }

        /// <summary>
        /// Setting a property twice calls AddField twice, once per value, while the getter returns
        /// only the latest value; what happens to the earlier field is up to AddField.
        /// </summary>
        public Variable UpdateBit
        {
            get
            {
                return m_UpdateBit;
            }
            set
            {
                m_UpdateBit = value;
                this.AddField(m_UpdateBit);
            }
        }

        public Variable MemTest
        {
            get
            {
                return m_MemTest;
            }
            set
            {
                m_MemTest = value;
                this.AddField(m_MemTest);
            }
        }
        public Variable Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
                this.AddField(m_Status);
            }
        }

        /// <summary>
        /// Value and PhysValue are separate fields, and assigning one does not set the other.
        /// </summary>
        public Variable Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
                this.AddField(m_Value);

            }
        }

        public Variable PhysValue
        {
            get
            {
                return m_PhysValue;
            }
            set
            {
                m_PhysValue = value;
                this.AddField(m_PhysValue);
            }
        }

        /// <summary>
        /// The TXSL group is TXSLValue, TXSLPhysValue and TXSLPhysValueUpdated, and each is added
        /// as its own field when set.
        /// </summary>
        public Variable TXSLValue
        {
            get
            {
                return m_TXSLValue;
            }
            set
            {
                m_TXSLValue = value;
                this.AddField(m_TXSLValue);
            }
        }

        public Variable TXSLPhysValue
        {
            get
            {
                return m_TXSLPhysValue;
            }
            set
            {
                m_TXSLPhysValue = value;
                this.AddField(m_TXSLPhysValue);
            }
        }

        public Variable TXSLPhysValueUpdated
        {
            get
            {
                return m_TXSLPhysValueUpdated;
            }
            set
            {
                m_TXSLPhysValueUpdated = value;
                this.AddField(m_TXSLPhysValueUpdated);

            }
        }

        public Variable Counter
        {
            get
            {
                return m_Counter;
            }
            set
            {
                m_Counter = value;
                this.AddField(m_Counter);
            }
        }

        /// <summary>
        /// The property name RXUpdate differs in case from its field m_RxUpdate; callers use
        /// RXUpdate.
        /// </summary>
        public Variable RXUpdate
        {
            get
            {
                return m_RxUpdate;
            }
            set
            {
                m_RxUpdate = value;
                this.AddField(m_RxUpdate);
            }
        }

    }
    /// <summary>
    /// Extends dsftcomMessageManipulationData with six Ac Variables, and each setter stores the
    /// value and calls AddField, the same pattern as MessageType.
    /// </summary>
    internal class dsftcomACMessageManipulationData : dsftcomMessageManipulationData
    {
        private Variable ac_int_value;
        private Variable ac_value;
        private Variable ac_offset;
        private Variable ac_start_value;
        private Variable ac_stop_value;
        private Variable ac_increment;

        /// <summary>
        /// Forwards all four arguments to the base class, and the two DataType parameters are used
        /// only there.
        /// </summary>
        public dsftcomACMessageManipulationData(string identifier, int order, DataType dataType,
                                                                              DataType messageDataType)
            : base(identifier, order, dataType, messageDataType)
        {
        }

        /// <summary>
        /// AcTempValue is backed by the field ac_int_value, not by a field named after the
        /// property.
        /// </summary>
        internal Variable AcTempValue
        {
            get { return ac_int_value; }
            set
            {
                ac_int_value = value;
                this.AddField(value);
            }
        }
        /// <summary>
        /// The setter passes the incoming value to AddField, which is the same object it has just
        /// stored in the field.
        /// </summary>
        internal Variable AcValue
        {
            get { return ac_value; }
            set
            {
                ac_value = value;
                this.AddField(value);
            }
        }
        internal Variable AcOffset
        {
            get { return ac_offset; }
            set
            {
                ac_offset = value;
                this.AddField(value);
            }
        }
        /// <summary>
        /// Start, stop and increment are stored as three independent Variables, and nothing here
        /// checks how they relate.
        /// </summary>
        internal Variable AcStartValue
        {
            get { return ac_start_value; }
            set
            {
                ac_start_value = value;
                this.AddField(value);
            }
        }
        internal Variable AcStopValue
        {
            get { return ac_stop_value; }
            set
            {
                ac_stop_value = value;
                this.AddField(value);
            }
        }
        /// <summary>
        /// Last Ac property; the order in which callers set these six properties is the order in
        /// which AddField receives them.
        /// </summary>
        internal Variable AcIncrement
        {
            get { return ac_increment; }
            set
            {
                ac_increment = value;
                this.AddField(value);
            }
        }
    }
}
#endregion
