namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// It tells Signal direction, it is internal use only.
    /// </summary>
    internal enum EDirection
    {
        /// <summary>
        /// signal is transmit to outside.
        /// </summary>
        SEND = 1,

        /// <summary>
        /// signal is internal to same ECU.
        /// </summary>
        BOTH = 2,

        /// <summary>
        /// signal is receive from outside.
        /// </summary>
        RECEIVE = 3
        
    }
}
