namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for Exception APIs.
    /// </summary>
    public enum EXCPRelatedAPIType
    {
        /// <summary>
        /// TX Callback register API.
        /// </summary>
        TX_CALLBACK_REGISTER,

        /// <summary>
        /// TX callback unregister API.
        /// </summary>
        TX_CALLBACK_UNREGISTER,

        /// <summary>
        /// Rx callback register API.
        /// </summary>
        RX_CALLBACK_REGISTER,

        /// <summary>
        /// RX callback unregister API.
        /// </summary>
        RX_CALLBACK_UNREGISTER,

        /// <summary>
        /// buffer uncommit API.
        /// </summary>
        BUFFER_UNCOMMIT
        
    }
}
