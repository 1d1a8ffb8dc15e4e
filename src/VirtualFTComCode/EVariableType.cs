namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// dsftcom local variable enumeration.
    /// </summary>
    internal enum EVariableType
    {
        /// <summary>
        /// dsftcom mannual Slot MS enable state variable.
        /// </summary>
        dsftcom_slot_ms_enable_state,

        /// <summary>
        /// dsftcom MS status variable.
        /// </summary>
        dsftcom_ms_state,

        /// <summary>
        /// dsftcom event TX start stop variable.
        /// </summary>
        dsftcom_ECU_tx_enable,

        /// <summary>
        /// dsftcom cyclic TX start/stop variable.
        /// </summary>
        dsftcom_cyc_tx_enable,

        /// <summary>
        /// dsftcom cyclic RX start/stop variable.
        /// </summary>
        dsftcom_cyc_rx_enable,

        /// <summary>
        /// dsftcom dynamic event TX start/stop variable.
        /// </summary>
        dsftcom_et_tx_enable,

        /// <summary>
        /// dsftcom dynamic event RX start/stop variable.
        /// </summary>
        dsftcom_et_rx_enable,

        /// <summary>
        /// dsftcom NULL frame counter variable.
        /// </summary>
        dsftcom_null_frame_counter,

        /// <summary>
        /// dsftcom taskchain counter variable.
        /// </summary>
        dsftcom_taskchain_counter,

        /// <summary>
        /// flexray controller.
        /// </summary>
        rtiflexrayCtrl

    }
}
