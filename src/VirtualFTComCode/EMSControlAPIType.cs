namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Membership algorithm API.
    /// </summary>
    public enum EMSControlAPIType
    {
        /// <summary>
        /// Buffer based membership start API.
        /// </summary>
        BuffBasedMembershipStart,

        /// <summary>
        /// Buffer based membership stop API.
        /// </summary>
        BuffBasedMembershipStop
        
    }
}
