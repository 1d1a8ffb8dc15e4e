namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// No access modifier, so this enum is internal to the assembly, unlike the other public HAL
    /// status enums.
    /// </summary>
    enum EHALdsftcomRxFrameStatus
    {
        /// <summary>
        /// frame is not receive in that cycle.
        /// </summary>
        DSFTCOM_FRAME_NOT_RECEIVED, 

        /// <summary>
        /// the FlexRay communication controller is not in state 'ALL_SLOTS'
        /// </summary>
        DSFTCOM_FRAME_CC_NOT_SYNCHRONIZED,

        /// <summary>
        /// error in register access
        /// </summary>
        DSFTCOM_FRAME_ACCESS_ERROR,

        /// <summary>
        /// one or several errors in the protocol operation control status indicate a boundary violation in the static or dynamic segment.
        /// </summary>
        DSFTCOM_FRAME_BVIOL_DETECTED,

        /// <summary>
        /// one or several errors in the protocol operation control status indicate a frame syntax error
        /// </summary>
        DSFTCOM_FRAME_SYNTAX_ERROR,

        /// <summary>
        /// one or several errors in the protocol operation control status indicate a frame content error,
        /// a frame ID error or a PDU length error.
        /// </summary>
        DSFTCOM_FRAME_CONTENT_ERROR,

        /// <summary>
        /// no frame with frame ID and cycle count was received and an empty slot status was detected at the
        /// slot boundary of the time frame.
        /// </summary>
        DSFTCOM_FRAME_EMPTY_SLOT,

        /// <summary>
        /// CRC status for the frame is not ok.
        /// </summary>
        DSFTCOM_FRAME_CRC_NOK,

        /// <summary>
        /// Not documented. Members take implicit values in declaration order, so inserting one
        /// before it shifts its value and every later value.
        /// </summary>
        DSFTCOM_FRAME_VCE_OK,
 
        /// <summary>
        /// frame is received and all  payloadpreamble is 0  empty slot status was detected at the
        /// slot boundary of the time frame.
        /// </summary>
        DSFTCOM_NULL_FRAME_RECEIVED
        
    }
}
