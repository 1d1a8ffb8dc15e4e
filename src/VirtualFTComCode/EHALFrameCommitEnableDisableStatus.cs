namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for Frame Commit enable and disable status for HAL API.
    /// </summary>
    public enum EHALFrameCommitEnableDisableStatus
    {
        /// <summary>
        /// Frame commit enable ok.
        /// </summary>
        DSFTCOM_FRAME_COMMIT_ENABLE_OK,

        /// <summary>
        /// Frame commit enable not ok.
        /// </summary>
        DSFTCOM_FRAME_COMMIT_ENABLE_NOK,

        /// <summary>
        /// Frame commit disable ok.
        /// </summary>
        DSFTCOM_FRAME_COMMIT_DISABLE_OK,

        /// <summary>
        /// Frame commit disable not ok.
        /// </summary>
        DSFTCOM_FRAME_COMMIT_DISABLE_NOK
        
    }
}
