namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for APIType
    /// </summary>
    public enum EFTComStatusAPIType
    {
        /// <summary>
        /// Get NULL frame counter value.
        /// </summary>
        GetNullCounter
        
    }
}
