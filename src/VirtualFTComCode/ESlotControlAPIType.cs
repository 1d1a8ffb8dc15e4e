namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// enumeration for Slot enable and disable API.
    /// </summary>
    public enum ESlotControlAPIType
    {
        /// <summary>
        /// dsfriSlotEnable API.
        /// </summary>
        DsfriSlotEnable,

        /// <summary>
        /// dsfriSlotDisable API.
        /// </summary>
        DsfriSlotDisable,

        /// <summary>
        /// DsftcomSlotEnable API.
        /// </summary>
        DsftcomSlotEnable,

        /// <summary>
        /// DsftcomSlotDisable API.
        /// </summary>
        DsftcomSlotDisable,
        
    }
}
