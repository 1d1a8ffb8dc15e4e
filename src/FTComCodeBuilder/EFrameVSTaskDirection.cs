namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{ 
    /// <summary>
    /// Tells how a frame relates to the tasks. Every name that starts with TX also has transmit,
    /// and the suffix says where the frame is received: INTERNAL means inside, EXTERNAL means
    /// outside, and both means both.
    /// </summary>
    internal enum EFrameVSTaskDirection
    {
        /// <summary>
        /// Frame not connected 
        /// </summary>
        NOT_CONNECTED,
        /// <summary>
        /// Receive Rx tasks inside only
        /// </summary>
        RX_INTERNAL,     
        /// <summary>
        /// Rx inside and outside only
        /// </summary>
        RX_EXTERNAL,     
        /// <summary>
        /// Rx inside and outside and internal both only
        /// </summary>
        RX_INTERNAL_EXTERNAL,       
        /// <summary>
        /// TX Only
        /// </summary>
        TX,        
        /// <summary>
        /// Rx inside, TX only 
        /// </summary>
        TX_RX_INTERNAL,       
        /// <summary>
        /// Rx out side, TX only
        /// </summary>
        TX_RX_EXTERNAL,       
        /// <summary>
        /// Rx inside and out side, TX only
        /// </summary>
        TX_RX_INTERNAL_EXTERNAL
    }
}
