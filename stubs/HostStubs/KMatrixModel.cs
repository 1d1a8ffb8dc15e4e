// Stand-in for the host's bus data model (communication matrix entities): the interfaces the generator reads.
// Generated from the members src/ calls; ModelProxy answers them from the in-memory graph.
namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel
{
    using TorneTec.Hbc.Data;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
    using System.Collections.Generic;

    public interface IKMatrixData { IKMatrixEntities Entities { get; } }

    public interface IKMatrixEntities
    {
        IKMatrixAbsolutelyScheduledTiming AbsolutelyScheduledTiming { get; }
        IKMatrixAbstractPort AbstractPort { get; }
        IKMatrixChannel Channel { get; }
        IKMatrixCluster Cluster { get; }
        IKMatrixCoding Coding { get; }
        IKMatrixCyclicControlledTiming CyclicControlledTiming { get; }
        IKMatrixECU ECU { get; }
        IKMatrixElement Element { get; }
        IKMatrixEndToEndDescription EndToEndDescription { get; }
        IKMatrixEndToEndProtection EndToEndProtection { get; }
        IKMatrixEndToEndProtectionSignalIPDU EndToEndProtectionSignalIPDU { get; }
        IKMatrixFrame Frame { get; }
        IKMatrixFrameMultiplexer FrameMultiplexer { get; }
        IKMatrixIPDUTiming IPDUTiming { get; }
        IKMatrixLPDU LPDU { get; }
        IKMatrixOutPort OutPort { get; }
        IKMatrixRoot Root { get; }
        IKMatrixSignal Signal { get; }
        IKMatrixSignalInstance SignalInstance { get; }
        IKMatrixSubFrame SubFrame { get; }
        IKMatrixTransmissionModeDeclaration TransmissionModeDeclaration { get; }
        IKMatrixTransmissionModeTiming TransmissionModeTiming { get; }
    }

    public interface IKMatrixAbsolutelyScheduledTiming : IAbstractBusEntity { IKMatrixAbsolutelyScheduledTimingData Data { get; } }
    public interface IKMatrixAbsolutelyScheduledTimingData
    {
        IDataAccessor<EEndianessType?> PDUEndianess { get; }
        IDataAccessor<int?> PDUPosition { get; }
        IDataAccessor<int?> PDUUpdateBitPosition { get; }
    }

    public interface IKMatrixAbstractPort : IAbstractBusEntity {  }

    public interface IKMatrixChannel : IAbstractBusEntity {  }

    public interface IKMatrixCluster : IAbstractBusEntity { IKMatrixClusterData Data { get; } }
    public interface IKMatrixClusterData
    {
        IDataAccessor<EBitCountingPolicyType?> BitCountingPolicy { get; }
        IDataAccessor<uint?> GNumberOfStaticSlots { get; }
        IDataAccessor<double?> GdCycle { get; }
    }

    public interface IKMatrixCoding : IAbstractBusEntity { IKMatrixCodingData Data { get; } }
    public interface IKMatrixCodingData
    {
        IDataAccessor<object> CalculatedCodedInvalidValue { get; }
        IDataAccessor<int?> CodedBitLength { get; }
        IDataAccessor<EDataTypes?> CodedDataType { get; }
        IDataAccessor<ECodedToPhysConversionType?> CodedToPhysConversionType { get; }
        IDataAccessor<bool?> InvalidValueCorrectness { get; }
        IDataAccessor<bool?> IsPhysicalDataTypeUsable { get; }
        IDataAccessor<string> N0 { get; }
        IDataAccessor<string> N1 { get; }
        IDataAccessor<EDataTypes?> PhysicalDataType { get; }
    }

    public interface IKMatrixCyclicControlledTiming : IAbstractBusEntity { IKMatrixCyclicControlledTimingData Data { get; } }
    public interface IKMatrixCyclicControlledTimingData
    {
        IDataAccessor<double?> RepeatingTimeRangeValue { get; }
    }

    public interface IKMatrixECU : IAbstractBusEntity { IKMatrixECUData Data { get; } }
    public interface IKMatrixECUData
    {
        IDataAccessor<object> Id { get; }
    }

    public interface IKMatrixElement : IAbstractBusEntity { IKMatrixElementData Data { get; } }
    public interface IKMatrixElementData
    {
        IDataAccessor<string> ShortName { get; }
    }

    public interface IKMatrixEndToEndDescription : IAbstractBusEntity { IKMatrixEndToEndDescriptionData Data { get; } IKMatrixEndToEndDescriptionRelations Relations { get; } }
    public interface IKMatrixEndToEndDescriptionData
    {
        IDataAccessor<long?> CRCOffset { get; }
        IDataAccessor<string> Category { get; }
        IDataAccessor<long?> CounterOffset { get; }
        IDataAccessor<long?> DataIDMode { get; }
        IDataAccessor<IList<long>> DataIDs { get; }
        IDataAccessor<long?> DataLength { get; }
        IDataAccessor<long?> MaxDeltaCounterInit { get; }
    }
    public interface IKMatrixEndToEndDescriptionRelations
    {
        IRelation IsChildOfKMatrixEndToEndProtection { get; }
    }

    public interface IKMatrixEndToEndProtection : IAbstractBusEntity { IKMatrixEndToEndProtectionRelations Relations { get; } }
    public interface IKMatrixEndToEndProtectionRelations
    {
        IRelation IsParentOfKMatrixEndToEndDescription { get; }
        IRelation IsParentOfKMatrixEndToEndProtectionSignalIPDU { get; }
    }

    public interface IKMatrixEndToEndProtectionSignalIPDU : IAbstractBusEntity { IKMatrixEndToEndProtectionSignalIPDUData Data { get; } IKMatrixEndToEndProtectionSignalIPDURelations Relations { get; } }
    public interface IKMatrixEndToEndProtectionSignalIPDUData
    {
        IDataAccessor<long?> DataOffset { get; }
    }
    public interface IKMatrixEndToEndProtectionSignalIPDURelations
    {
        IRelation IsChildOfKMatrixEndToEndProtection { get; }
    }

    public interface IKMatrixFrame : IAbstractBusEntity { IKMatrixFrameData Data { get; } IKMatrixFrameRelations Relations { get; } }
    public interface IKMatrixFrameData : IKMatrixAbstractFrameData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<EFrameContentType?> FrameContentType { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringType { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringTypeCh2 { get; }
        IDataAccessor<uint?> Offset { get; }
        IDataAccessor<int?> PayloadLength { get; }
        IDataAccessor<int?> SlotId { get; }
    }
    public interface IKMatrixFrameRelations : IKMatrixAbstractFrameRelations
    {
        IRelation IsChildOfKMatrixEndToEndProtectionSignalIPDU { get; }
        IRelation IsChildOfKMatrixLPDU { get; }
        IRelation IsChildOfKMatrixOutPort { get; }
        IRelation IsParentOfKMatrixAbsolutelyScheduledTiming { get; }
        IRelation IsParentOfKMatrixFrameMultiplexer { get; }
        IRelation IsParentOfKMatrixTransmissionModeDeclaration { get; }
    }

    public interface IKMatrixFrameMultiplexer : IAbstractBusEntity { IKMatrixFrameMultiplexerData Data { get; } IKMatrixFrameMultiplexerRelations Relations { get; } }
    public interface IKMatrixFrameMultiplexerData
    {
        IDataAccessor<int?> BitPosition { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<int?> Length { get; }
    }
    public interface IKMatrixFrameMultiplexerRelations
    {
        IRelation IsParentOfKMatrixSubFrame { get; }
    }

    public interface IKMatrixIPDUTiming : IAbstractBusEntity {  }

    public interface IKMatrixLPDU : IAbstractBusEntity { IKMatrixLPDUData Data { get; } IKMatrixLPDURelations Relations { get; } }
    public interface IKMatrixLPDUData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<bool?> IsDynamicFlexRayFrame { get; }
        IDataAccessor<uint?> PayloadLength { get; }
        IDataAccessor<int?> SlotId { get; }
    }
    public interface IKMatrixLPDURelations
    {
        IRelation IsParentOfKMatrixAbsolutelyScheduledTiming { get; }
        IRelation IsParentOfKMatrixFrame { get; }
    }

    public interface IKMatrixOutPort : IAbstractBusEntity { IKMatrixOutPortRelations Relations { get; } }
    public interface IKMatrixOutPortRelations
    {
        IRelation IsChildOfKMatrixECU { get; }
    }

    public interface IKMatrixRoot : IAbstractBusEntity { IKMatrixRootData Data { get; } }
    public interface IKMatrixRootData
    {
        IDataAccessor<string> ECUNetworkFileFormat { get; }
        IDataAccessor<bool?> ECUNetworkFileIsPDUBased { get; }
        IDataAccessor<string> ECUNetworkFileVersion { get; }
    }

    public interface IKMatrixSignal : IAbstractBusEntity { IKMatrixSignalRelations Relations { get; } }
    public interface IKMatrixSignalRelations
    {
        IRelation IsParentOfKMatrixCoding { get; }
        IRelation IsParentOfKMatrixSignalInstance { get; }
    }

    public interface IKMatrixSignalInstance : IAbstractBusEntity { IKMatrixSignalInstanceData Data { get; } IKMatrixSignalInstanceRelations Relations { get; } }
    public interface IKMatrixSignalInstanceData
    {
        IDataAccessor<int?> BitPosition { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<short?> UpdateBitPosition { get; }
    }
    public interface IKMatrixSignalInstanceRelations
    {
        IRelation IsChildOfKMatrixFrame { get; }
        IRelation IsChildOfKMatrixOutPort { get; }
        IRelation IsChildOfKMatrixSignal { get; }
        IRelation IsChildOfKMatrixSubFrame { get; }
    }

    public interface IKMatrixSubFrame : IAbstractBusEntity { IKMatrixSubFrameData Data { get; } IKMatrixSubFrameRelations Relations { get; } }
    public interface IKMatrixSubFrameData : IKMatrixAbstractFrameData
    {
        IDataAccessor<int?> BitPosition { get; }
        IDataAccessor<EEndianessType?> Endianess { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringType { get; }
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringTypeCh2 { get; }
        IDataAccessor<int?> Length { get; }
        IDataAccessor<ESubPDUType?> SubPDUType { get; }
        IDataAccessor<int?> SwitchCode { get; }
    }
    public interface IKMatrixSubFrameRelations : IKMatrixAbstractFrameRelations
    {
        IRelation IsParentOfKMatrixTransmissionModeDeclaration { get; }
    }

    public interface IKMatrixTransmissionModeDeclaration : IAbstractBusEntity { IKMatrixTransmissionModeDeclarationRelations Relations { get; } }
    public interface IKMatrixTransmissionModeDeclarationRelations
    {
        IRelation IsParentOfKMatrixTransmissionModeTiming { get; }
    }

    public interface IKMatrixTransmissionModeTiming : IAbstractBusEntity { IKMatrixTransmissionModeTimingData Data { get; } IKMatrixTransmissionModeTimingRelations Relations { get; } }
    public interface IKMatrixTransmissionModeTimingData
    {
        IDataAccessor<EFrameTriggeringType?> FrameTriggeringType { get; }
        IDataAccessor<uint?> TransmissionMode { get; }
    }
    public interface IKMatrixTransmissionModeTimingRelations
    {
        IRelation IsParentOfKMatrixCyclicControlledTiming { get; }
    }

    public interface IKMatrixAbstractFrameData
    {
        IDataAccessor<double?> RepeatingTimeRange { get; }
        IDataAccessor<double?> RepeatingTimeRangeCh2 { get; }
    }
    public interface IKMatrixAbstractFrameRelations { IRelation IsParentOfKMatrixSignalInstance { get; } }

    // Named by the generator's aliases only.
    public interface IKMatrixFrameIfc { }
    public interface IKMatrixFrameMultiplexerIfc { }
    public interface IKMatrixLPDUIfc { }
    public interface IKMatrixSignaInstanceRelations { }
    public interface IKMatrixSubFrameIfc { }
}
