namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration for LPDU Related API.
    /// </summary>
    public enum ELPDURelatedAPIType
    {
        /// <summary>
        /// LPDU Pack API.
        /// </summary>
        InternalPackLPDU,

        /// <summary>
        /// LPDU commit API.
        /// </summary>
        InternalCommitConditionCheck
                
    }
}
