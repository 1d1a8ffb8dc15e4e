namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for Data manipulation API.
    /// </summary>
    public enum EDataManipulationAPIType
    {
        /// <summary>
        /// Message Set and Get API.
        /// </summary>
        MessageValueAndStatusManipulation,

        /// <summary>
        /// Message status Get API.
        /// </summary>
        MessageStatusManipulation,

        /// <summary>
        /// Accesss Control Message Set and Get API.
        /// </summary>
        ACMessageValueAndStatusManipulation,

        /// <summary>
        /// AC Message status Get API.
        /// </summary>
        ACMessageStatusManipulation,

        /// <summary>
        /// Message value Get and Set API.
        /// </summary>
        MessageValueManipulation,

        /// <summary>
        /// AC Message value Get and Set API.
        /// </summary>
        ACMessageValueManipulation,

        /// <summary>
        /// Commit and UnCommit AC Message API.
        /// </summary>
        ACMessageManipulation,

        /// <summary>
        /// Invalidate Message content API.
        /// </summary>
        InternalMessageManipulationControl,

        /// <summary>
        /// Invalidate AC Message content API.
        /// </summary>
        InternalACMessageManipulationControl,

        /// <summary>
        /// Invalidate All Constant content API.
        /// </summary>
        InternalConstantManipulationControl,

        /// <summary>
        /// constant frame commit manipulation API.
        /// </summary>
        ConstantFrameCommitManipulation,

        /// <summary>
        /// constant frame enable manipulation API.
        /// </summary>
        ConstantFrameEnableManipulation,

        /// <summary>
        /// constant frame CRC mainpulation API.
        /// </summary>
        ConstantFrameCRCManipulation,

        /// <summary>
        /// constant PDU update bit manipulation API.
        /// </summary>
        ConstantPDUUpdateBitManipulation,

        /// <summary>
        /// Internal message manipulation API.
        /// </summary>
        InternalMessageManipulationReset,

        /// <summary>
        /// Internal AC message manipulation API.
        /// </summary>
        InternalACManipulationReset,

        /// <summary>
        /// Internal frame manipulation API.
        /// </summary>
        InternalFrameManipulationReset,

        /// <summary>
        /// Last member and not documented. Its position fixes its underlying value, so adding
        /// members before it renumbers it.
        /// </summary>
        ConstantTMSelectorManipulation
        
    }
}
