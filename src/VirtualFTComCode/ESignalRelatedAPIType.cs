namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// This enumeration will help to find an Signal Operation Type.
    /// </summary>
    internal enum ESignalRelatedAPIType
    {
        /// <summary>
        /// Signal receive API.
        /// </summary>
        ReceiveCoded,

        /// <summary>
        /// Signal Send API.
        /// </summary>
        SendCoded,

        /// <summary>
        /// Physical Signal receive API.
        /// </summary>
        ReceivePhysical,

        /// <summary>
        /// Physical Signal Send API.
        /// </summary>
        SendPhysical,

        /// <summary>
        /// Signal Invalidate API.
        /// </summary>
        Invalidate,

        /// <summary>
        /// signal update counter get API.
        /// </summary>
        GetUpdateCounter,

        /// <summary>
        /// Internal message manipulation API.
        /// </summary>
        InternalRXMsgReset,

        /// <summary>
        /// Internal message manipulation API.
        /// </summary>
        InternalTXMsgReset,

        /// <summary>
        /// Internal AC message manipulation API.
        /// </summary>
        ACReset,        

        /// <summary>
        /// signal Updated bit
        /// </summary>
        GetUpdateBit        
    }
}
