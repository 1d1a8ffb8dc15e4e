namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for HAL Frame CRC Status.
    /// </summary>
    public enum EHALCRCStatus
    {
        /// <summary>
        /// Crc status OK.
        /// </summary>
        DSFTCOM_CRC_OK,

        /// <summary>
        /// Crc status not OK.
        /// </summary>
        DSFTCOM_CRC_NOT_OK,

        /// <summary>
        /// Crc status not calculated.
        /// </summary>
        DSFTCOM_CRC_NOT_CALCULATED
        
    }
}
