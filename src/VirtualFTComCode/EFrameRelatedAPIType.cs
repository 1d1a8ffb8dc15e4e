namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Enumeration of Frame related APIs
    /// </summary>
    public enum EFrameRelatedAPIType
    {
        /// <summary>
        /// TX Code Set API.
        /// </summary>
        TXFrameSwCodeSet,

        /// <summary>
        /// Dynamic frame stop API.
        /// </summary>
        DynCycTxStop,
        
        /// <summary>
        /// Dynamic Frame start API.
        /// </summary>
        DynCycTxStart,

        /// <summary>
        /// Dynamic frame TX status get API.
        /// </summary>
        DynEventTxFrameStatus,

        /// <summary>
        /// Dynamic Frame Commit API.
        /// </summary>
        DynEventTxFrameCommit,

        /// <summary>
        /// Frame Pack API.
        /// </summary>
        InternalPackFrame,

        /// <summary>
        /// Frame Unpack API
        /// </summary>
        InternalUnpackFrame,

        /// <summary>
        /// Message(TX) status update API.
        /// </summary>
        InternalMsgsStatusUpdate,

        /// <summary>
        /// Frame Rx status update API.
        /// </summary>
        InternalMsgsRXStatusUpdate,

        /// <summary>
        /// Cyclic change and Check API.
        /// </summary>
        InternalCheckAndChangeCyclicTiming,

        /// <summary>
        /// Automatic IPDU Update bit enable API.
        /// </summary>
        AutomaticIPDUUpdateBitEnable,

        /// <summary>
        /// Automatic IPDU Update bit disable API.
        /// </summary>
        AutomaticIPDUUpdateBitDisable,

        /// <summary>
        /// IPDU Update bit set API.
        /// </summary>
        IPDUUpdateBitSet,

        /// <summary>
        /// IPDU update bit clear API.
        /// </summary>
        IPDUUpdateBitClear,

        /// <summary>
        /// IPDU update bit API.
        /// </summary>
        IPDUUpdateBitGet,

        /// <summary>
        /// CRC Enable API.
        /// </summary>
        TXCRCEnable,

        /// <summary>
        /// CRC Disable API.
        /// </summary>
        TXCRCDisable,

        /// <summary>
        /// CRC Configuration API.
        /// </summary>
        TXCRCConfig,

        /// <summary>
        /// Frame Rx Crc Enable API.
        /// </summary>
        RXCRCEnable,

        /// <summary>
        /// Frame RX Crc Disable API.
        /// </summary>
        RXCRCDisable,

        /// <summary>
        /// Frame Rx Crc configuration API.
        /// </summary>
        RXCRCConfig,

        /// <summary>
        /// Frame RX CRC Status get API.
        /// </summary>
        RXCRCStatusGet,

        /// <summary>
        /// Frame software enable API.
        /// </summary>
        SlotSWEnable,

        /// <summary>
        /// Frame software disable API.
        /// </summary>
        SlotSWDisable,

        /// <summary>
        /// Frame commit enable API.
        /// </summary>
        FrameSWEnable,

        /// <summary>
        /// Frame commit disable API.
        /// </summary>
        FrameSWDisable,

        /// <summary>
        /// Frame Raw Data set API.
        /// </summary>
        FrameRawDataSet,

        /// <summary>
        /// Frame Raw data get API.
        /// </summary>
        FrameRawDataGet,

        /// <summary>
        /// Frame length change API.
        /// </summary>
        FrameLengthChange,

        /// <summary>
        /// Frame length get API.
        /// </summary>
        FrameLengthGet,

        /// <summary>
        /// Frame RX status get API.
        /// </summary>
        RXFrameStatusGet,

        /// <summary>
        /// frame RX update Counter get API.
        /// </summary>
        RXFrameUpdateCounterGet,

        /// <summary>
        /// Static Frame commit API.
        /// </summary>
        StaticTxFrameCommit,

        /// <summary>
        /// Signal update bit Set API.
        /// </summary>
        SignalUpdateBitSet,

        /// <summary>
        /// signal update bit reset API.
        /// </summary>
        SignalUpdateBitReset,

        /// <summary>
        /// Not documented. Members take implicit values in declaration order, so inserting one
        /// shifts every later value.
        /// </summary>
        CRCSignalGroupInit,

        /// <summary>
        /// Last member; it keeps its value only while no member is inserted above it.
        /// </summary>
        TransmissionModeSet
        
    }
}
