namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for dsftcom defines.
    /// </summary>
    public enum EFTComControlDefineType
    {
        /// <summary>
        /// Data integrity control define.
        /// </summary>
        DATA_INTEGRITY_CHECK,

        /// <summary>
        /// Message consistency control define.
        /// </summary>
        MESSAGE_CONSISTENCY_CHECK
        
    }
}
