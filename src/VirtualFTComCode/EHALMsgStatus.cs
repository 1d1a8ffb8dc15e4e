namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    // This types are used internally for defines and comparision.
    // users will use this Abstract type for indication.
    /// <summary>
    /// It is an enumeration for possible Messag Status in HAL Functions.
    /// </summary>
    /// <remarks>
    /// These are the status that will come back from the HAL.
    /// </remarks>
    public enum EHALMsgStatus
    {
        /// <summary>
        /// Message Status OK
        /// </summary>
        DSFTCOM_OK,

        /// <summary>
        /// Message status access error
        /// </summary>
        DSFTCOM_MSG_ACCESS_ERROR,
        
        /// <summary>
        /// Message status not received
        /// </summary>
        DSFTCOM_MSG_NOT_RECEIVED,
        
        /// <summary>
        /// Message status is invalidated
        /// </summary>
        DSFTCOM_MSG_INVALIDATED,
        
        /// <summary>
        /// CRC status for the message is not ok
        /// </summary>
        DSFTCOM_MSG_CRC_NOK
    }
}
