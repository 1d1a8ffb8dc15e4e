/*
 * Describes the generated LPDU structure by holding one Variable per field, such as payload
 * length, receive update, slot and receive status, commit enable and data. The length-manipulation
 * builder reads PayloadLength's identifier to address an LPDU's length. Unlike
 * dsftcomDataElementManipulationControl, these setters only store the reference and never call
 * AddField, so assigning a property does not pass the variable to the Structure base.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class HALdsftcomLPDU : Structure
    {
        #region Constructor(s)

        public HALdsftcomLPDU(string identifier, int order)
            : base(identifier, order)
        {
        }

        #endregion

        #region Variables
        private Variable m_payload_length;
        private Variable m_rx_update;
        private Variable m_rx_slot_status;
        private Variable m_commit_enable;
        private Variable m_data;
        private Variable m_rx_status;
        
        public Variable PayloadLength
        {
            get { return m_payload_length; }
            set { m_payload_length = value; }
        }
        public Variable RxUpdate
        {
            get { return m_rx_update; }
            set { m_rx_update = value; }
        }
        public Variable RxSlotStatus
        {
            get { return m_rx_slot_status; }
            set { m_rx_slot_status = value; }
        }
        public Variable CommitEnable
        {
            get { return m_commit_enable; }
            set { m_commit_enable = value; }
        }
        public Variable Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
        public Variable RxStatus
        {
            get { return m_rx_status; }
            set { m_rx_status = value; }
        }

        #endregion
    }
}
