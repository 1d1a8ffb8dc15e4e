namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// enumeration for API type
    /// </summary>
    public enum EFTComControlAPIType
    {
        /// <summary>
        /// ECU event TX Start API.
        /// </summary>
        ECUTxStart,

        /// <summary>
        /// ECU event TX Stop API.
        /// </summary>
        ECUTxStop,

        /// <summary>
        /// Dynamic event TX start API.
        /// </summary>
        DynEventTxStart,

        /// <summary>
        /// Dynamic event TX stop API.
        /// </summary>
        DynEventTxStop,

        /// <summary>
        /// Dynamic Event RX Start API.
        /// </summary>
        DynEventRxStart,

        /// <summary>
        /// Dynamic Event RX stop API.
        /// </summary>
        DynEventRxStop,

        /// <summary>
        /// Cyclic TX start API.
        /// </summary>
        CycTxStart,

        /// <summary>
        /// Cyclic TX stop API.
        /// </summary>
        CycTxStop,

        /// <summary>
        /// Cyclic RX start API.
        /// </summary>
        CycRxStart,

        /// <summary>
        /// Cyclic RX stop API.
        /// </summary>
        CycRxStop,

        /// <summary>
        /// dsftcomTaskChainCounter  Reset API.
        /// </summary>
        MACROTaskChainCntReset
       
    }
}
