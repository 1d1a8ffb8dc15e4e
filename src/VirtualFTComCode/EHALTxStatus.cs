namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for HAL Frame's Tx Status.
    /// </summary>
    public enum EHALTxStatus
    {
        /// <summary>
        /// The frame was not yet commited
        /// </summary>
        DSFTCOM_DYN_FRAME_NOT_COMMITED,

        /// <summary>
        /// The frame is waiting for copy to the CC buffer
        /// </summary>
        DSFTCOM_DYN_FRAME_WAITING_FOR_COPY_TO_BUFFER,

        /// <summary>
        /// The frame is waiting for transmission
        /// </summary>
        DSFTCOM_DYN_FRAME_WAITING_FOR_TX,

        /// <summary>
        /// The frame is sent in sending slot not corresponding to the frame identifier
        /// </summary>
        DSFTCOM_DYN_FRAME_SENT_NOT_IN_TIME,

        /// <summary>
        /// The frame is transmitted in time
        /// </summary>
        DSFTCOM_DYN_FRAME_SENT_IN_TIME,

        /// <summary>
        /// The frame has not been sent because the frame identifier of dynamic segment was not reached
        /// </summary>
        DSFTCOM_DYN_FRAME_NOT_BEEN_SENT
        
    }
}
