// Stand-in for the host's enumerations: every member the generator names. Where the generator writes one
// value under several spellings, the spellings are aliases of one value (same number).
namespace TorneTec.Hbc.Data
{
    public enum EObjectKind
    {
        None
    }
}
namespace torneTec.FlexRayMM.AbstractGenerator
{
    public enum EEnumValue
    {
        None
    }
}
namespace torneTec.FlexRayMM.AbstractGenerator.CommonHelpers
{
    public enum EFlexRayChannelName
    {
        A, Any, B, UNSPECIFIED
    }
    public enum EMembershipDirection
    {
        SENDING_RECEIVING_BAD, Tx
    }
}
namespace torneTec.FlexRayMM.AbstractGenerator.Interfaces
{
    public enum ECodeSection
    {
        Header = 0, HEADER = Header, Body = 1, Declaration = 2, GeneralVariableDecl = 3, GlobalFunctionsDecl = 4,
        FunctionBody = 5, Footer = 6
    }
    public enum EFileType
    {
        Header = 0, HEADER_FILE = Header, Source = 1, SOURCE_FILE = Source
    }
    public enum EXCPCheckMode
    {
        Buffer, PLBuffer
    }
}
namespace torneTec.FlexRayMM.FlexRayDataModel.Interfaces
{
    public enum EBitCountingPolicyType
    {
        Monotone = 0, MonotoneBitCounting = Monotone, Sawtooth = 1, SAWTOOTH = Sawtooth,
        SawToothBitCounting = Sawtooth, EBCP_SAW_TOOTH = Sawtooth
    }
    public enum EBufferDirection
    {
        Transmit = 0, Receive = 1, RX_BUFFER = Receive, Message_BCast = 2
    }
    public enum ECodedToPhysConversionType
    {
        ARXML, Bit24Conversion, CODED_TO_PHY, Linear, NONE, OneToOne, Table, Unknown
    }
    public enum EDataTypeTypes
    {
        CODED, PHYSICAL
    }
    public enum EDataTypes
    {
        UINT8 = 0, A_UINT8 = UINT8, INT8 = 1, A_INT8 = INT8, UINT16 = 2, A_UINT16 = UINT16, INT16 = 3,
        A_INT16 = INT16, UINT32 = 4, A_UINT32 = UINT32, INT32 = 5, A_INT32 = INT32, UINT64 = 6, A_UINT64 = UINT64,
        INT64 = 7, A_INT64 = INT64, FLOAT = 8, A_FLOAT32 = FLOAT, DOUBLE = 9, A_FLOAT64 = DOUBLE, ASCIISTRING = 10,
        A_ASCIISTRING = ASCIISTRING, OTHER = 11, A_FIBEX_OTHER = OTHER
    }
    public enum EElementType
    {
        FIBX_INPORT, FIBX_OUTPORT
    }
    public enum EEndianessType
    {
        Little = 0, LittleEndian = Little, EEndianessTypeLittleEndian = Little, ByteOrdering_LITTLE_ENDIAN = Little,
        Big = 1, EEndianessTypeBigEndian = Big, ByteOrdering_BIGENDIAN = Big
    }
    public enum EFrameContentType
    {
        FULLFRAME = 0, NM = 1, XcpDaqTransmissionOnly = 2, DAQ = XcpDaqTransmissionOnly, XcpDaqReceptionOnly = 3,
        STIM = XcpDaqReceptionOnly
    }
    public enum EFrameDirection
    {
        TX = 0, Tx = TX, Transmit = TX, SEND = TX, SENDER = TX, RX = 1, Receive = RX, RECEIVE = RX, UNKNOWN = 2
    }
    public enum EFrameTriggeringType
    {
        ADHOC = 0, Absolute = 1, CCFrmCntCntDiv = 2, CCFrmCntPlChg = 3, CCMux = 4, CCMuxPiggyback = 5, CYCLIC = 6,
        CYCLIC_AND_EVENT_DRIVEN = 7, CYCLIC_AND_EVENT_FIFO = 8, CYCLIC_AND_EVENT_SINGLE = 9, CYCLIC_EVENT = 10,
        CYCLIC_IF_ACTIVE = 11, CYCLIC_MULTIPLEXED = 12, CYCLIC_ON_CHANGE = 13, CYCLIC_THEN_SINGLE = 14,
        CYCLIC_WITH_REPETITION = 15, CycCntDueToRepTime = 16, CycleAll = 17, CycleOfTwoInPair0And1 = 18,
        CycleOfTwoInPair2And3 = 19, CycleOneOfTwoInPairEven = 20, CyclicAndChanged = 21, CyclicAndEvent = 22,
        CyclicAndEventAndChanged = 23, CyclicAndEventRepeating = 24, CyclicExclusiveEmittableFrame = 25,
        CyclicIfActive = 26, DOUBLE = 27, DOUBLE_EIGHTH = 28, DOUBLE_FOURTH = 29, DOUBLE_SIXTEENTH = 30,
        DYNEVENTMP = 31, DYNEVENTSP = 32, DoNotSet = 33, Dynamic = 34, DynamicConfiguredForTransmission = 35,
        DynamicDouble = 36, DynamicPartCount1Multiplexed = 37, DynamicPartCountMultiplexerFrame = 38,
        DynamicPartSize1Multiplexed = 39, DynamicPartSize1MultiplexedWithPredecessor = 40,
        DynamicPartSizeMultiplexerFrame = 41, DynamicPartSizeMultiplexerFrameWithPredecessor = 42,
        DynamicSPDynamic = 43, DynamicWithGroup = 44, Dynamic_Cyclic = 45, Dynamic_Cyclic_Immediate = 46,
        Dynamic_Cyclic_SingleShot = 47, Dynamic_SingleShot_Immediate = 48, EIGHTH = 49, EI_ST = 50, EVENT = 51,
        EVENT_DRIVEN = 52, EVENT_FIFO = 53, EVENT_FIFO_THEN_CYCLIC = 54, EVENT_MULTIPLEXED = 55,
        EVENT_ON_CHANGE = 56, EVENT_SINGLE = 57, EVENT_SINGLE_THEN_CYCLIC = 58, EVENT_WITH_REPETITION = 59,
        EventAndChanged = 60, EventChangedRepeating = 61, EventRepeating = 62, EventSignalMultiplexerFrame = 63,
        FOURTH = 64, FTCom_Cyclic = 65, FTCom_Cyclic_EX = 66, FTCom_Cyclic_Repetitive = 67,
        FTCom_Cyclic_Repetitive_EX = 68, FTCom_Cyclic_Repetitive_Status_EX = 69, FTCom_NoSetup = 70,
        FTCom_Repetitive = 71, FTCom_Repetitive_EX = 72, FTCom_Repetitive_EX_Status_EX = 73,
        FTCom_Repetitive_Status = 74, FTCom_Repetitive_Status_EX = 75, FTCom_Status = 76, FTCom_Status_EX = 77,
        FrameStatic = 78, Interleaved = 79, LongSlot = 80, LongSlotEven = 81, LongSlotEvenProcessed = 82,
        LongSlotOddProcessed = 83, MIXED = 84, MIXEDMP = 85, MIXEDSP = 86, MIXED_CYCLIC = 87, MIXED_EVENT = 88,
        MU = 89, MULTIPLEXED = 90, ND = 91, NM = 92, NMD = 93, NMMUXD = 94, NO_TIMING = 95, NStartup = 96,
        NStartupConfiguredForTransmission = 97, NotDynamic = 98, OEEI_ST0 = 99, OE_ST = 100, ONLY_STATIC = 101,
        PeriodicMultiplexerFrame = 102, QUAD = 103, RedundantVariableEmittableFrame = 104, Relative = 105,
        SIMPLE_CONTINOUS = 106, SIXTEENTH = 107, SPDynamic = 108, ST = 109, STATIC_MULTIPLEX = 110,
        STATIC_MULTIPLEX_DYNAMIC = 111, STATIC_SINGLE_NUMBERED = 112, STATIC_SINGLE_NUMBERED_DYNAMIC = 113,
        STATIC_SINGLE_UNNUMBERED = 114, STATIC_SINGLE_VIRTUAL = 115, SlottedCyclicExclusiveEmittableFrame = 116,
        StartupAndNStartupConfiguredForTransmission = 117, StartupFrame = 118,
        StartupFrameConfiguredForTransmission = 119, StartupFrameMultipLeoExample = 120,
        StartupFrameMultipLeoIgnored = 121, StartupandNStartup = 122, Static = 123, StaticDynamic = 124,
        StaticExample = 125, Static_Cyclic = 126, Static_PeriodicIfMux = 127, Static_PeriodicInMuxCycle = 128,
        Static_SingleShotIfMux = 129, Static_SingleShotInMuxCycle = 130, StaticwithSPDynamic = 131, TD_MUXD = 132,
        TD_ST0 = 133, UNKNOWN = 134, VariableEmittableFrame = 135, Cyclic = CYCLIC, Event = EVENT, Unknown = UNKNOWN
    }
    public enum EPhysicalDataTypeConversionLayer
    {
        HOST = 0, ON_HOST = HOST, ECU = 1, Core = 2, FlatCodeFile = 3
    }
    public enum ESubPDUType
    {
        Automatic, DYNAMIC, ESPT_SUB_IN, None, Static
    }
}
namespace torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkManagement.ECU
{
    public enum MessageRoleSettingsType
    {
        None
    }
}
namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    public enum MessageIDList
    {
        INFO_GENERATION_FLEXRAY_FILE_FINISHED
    }
    public enum MessagePriority
    {
        Info
    }
}
