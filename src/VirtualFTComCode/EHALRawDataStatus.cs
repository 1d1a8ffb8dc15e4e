namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for HAL RAW Data status.
    /// </summary>
    public enum EHALRawDataStatus
    {
        /// <summary>
        /// Raw Data Status OK.
        /// </summary>
        DSFTCOM_RAW_DATA_OK,

        /// <summary>
        /// Raw Data access error.
        /// </summary>
        DSFTCOM_RAW_DATA_ACCESS_ERROR,

        /// <summary>
        /// Raw Data Not received.
        /// </summary>
        DSFTCOM_RAW_DATA_NOT_RECEIVED,

        /// <summary>
        /// Raw Data Invalid Request.
        /// </summary>
        DSFTCOM_RAW_DATA_INVALID_REQUEST,

        /// <summary>
        /// CRC status for the message is not ok
        /// </summary>
        DSFTCOM_RAW_DATA_CRC_NOK
        
    }
}
