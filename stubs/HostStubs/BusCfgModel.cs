// Stand-in for the host's bus data model (bus configuration entities): the interfaces the generator reads.
// Generated from the members src/ calls; ModelProxy answers them from the in-memory graph.
namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel
{
    using TorneTec.Hbc.Data;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
    using System.Collections.Generic;

    public interface IBusCfgData { IBusCfgEntities Entities { get; } }

    public interface IBusCfgEntities
    {
        IBusCfgAbstractPort AbstractPort { get; }
        IBusCfgAbstractTask AbstractTask { get; }
        IBusCfgApplicationTask ApplicationTask { get; }
        IBusCfgCCBuffer CCBuffer { get; }
        IBusCfgChannel Channel { get; }
        IBusCfgCluster Cluster { get; }
        IBusCfgCommunicationController CommunicationController { get; }
        IBusCfgCommunicationTask CommunicationTask { get; }
        IBusCfgECU ECU { get; }
        IBusCfgECUMembership ECUMembership { get; }
        IBusCfgElement Element { get; }
        IBusCfgFrame Frame { get; }
        IBusCfgGroundStateTask GroundStateTask { get; }
        IBusCfgInPort InPort { get; }
        IBusCfgLPDU LPDU { get; }
        IBusCfgOutPort OutPort { get; }
        IBusCfgProjectSettings ProjectSettings { get; }
        IBusCfgRoot Root { get; }
        IBusCfgSignal Signal { get; }
        IBusCfgSignalInstance SignalInstance { get; }
    }

    public interface IBusCfgAbstractPort : IAbstractBusEntity { IBusCfgAbstractPortData Data { get; } IBusCfgAbstractPortRelations Relations { get; } }
    public interface IBusCfgAbstractPortData
    {
        IDataAccessor<int?> CCMembership { get; }
        IDataAccessor<int?> TaskChainCounterValue { get; }
    }
    public interface IBusCfgAbstractPortRelations
    {
        IRelation ECURef { get; }
        IRelation IsChildOfBusCfgCommunicationTask { get; }
        IRelation IsParentOfBusCfgSignalInstance { get; }
    }

    public interface IBusCfgAbstractTask : IAbstractBusEntity { IBusCfgAbstractTaskRelations Relations { get; } }
    public interface IBusCfgAbstractTaskRelations
    {
        IRelation IsChildOfBusCfgECU { get; }
    }

    public interface IBusCfgApplicationTask : IAbstractBusEntity { IBusCfgApplicationTaskData Data { get; } IBusCfgApplicationTaskRelations Relations { get; } }
    public interface IBusCfgApplicationTaskData
    {
        IDataAccessor<IList<uint>> OffsetsVector { get; }
    }
    public interface IBusCfgApplicationTaskRelations
    {
        IRelation IsParentOfBusCfgCommunicationTask { get; }
    }

    public interface IBusCfgCCBuffer : IAbstractBusEntity { IBusCfgCcBufferData Data { get; } IBusCfgCcBufferRelations Relations { get; } }
    public interface IBusCfgCcBufferData
    {
        IDataAccessor<EBufferDirection?> BufferDirection { get; }
        IDataAccessor<uint?> BufferNumber { get; }
    }
    public interface IBusCfgCcBufferRelations
    {
        IRelation IsChildOfBusCfgCommunicationController { get; }
    }

    public interface IBusCfgChannel : IAbstractBusEntity {  }

    public interface IBusCfgCluster : IAbstractBusEntity { IBusCfgClusterData Data { get; } }
    public interface IBusCfgClusterData
    {
        IDataAccessor<double?> GdCycle { get; }
        IDataAccessor<string> XCPMasterNodeId { get; }
    }

    public interface IBusCfgCommunicationController : IAbstractBusEntity {  }

    public interface IBusCfgCommunicationTask : IAbstractBusEntity { IBusCfgCommunicationTaskData Data { get; } IBusCfgCommunicationTaskRelations Relations { get; } }
    public interface IBusCfgCommunicationTaskData
    {
        IDataAccessor<int?> BaseCycle { get; }
        IDataAccessor<string> CCode { get; }
        IDataAccessor<int?> CycleRepetition { get; }
        IDataAccessor<uint?> Offset { get; }
    }
    public interface IBusCfgCommunicationTaskRelations
    {
        IRelation IsChildOfBusCfgApplicationTask { get; }
    }

    public interface IBusCfgECU : IAbstractBusEntity { IBusCfgECURelations Relations { get; } }
    public interface IBusCfgECURelations
    {
        IRelation IsChildOfBusCfgCluster { get; }
    }

    public interface IBusCfgECUMembership : IAbstractBusEntity {  }

    public interface IBusCfgElement : IAbstractBusEntity { IBusCfgElementData Data { get; } }
    public interface IBusCfgElementData
    {
        IDataAccessor<string> Id { get; }
        IDataAccessor<string> ShortName { get; }
    }

    public interface IBusCfgFrame : IAbstractBusEntity { IBusCfgFrameData Data { get; } IBusCfgFrameRelations Relations { get; } }
    public interface IBusCfgFrameData
    {
        IDataAccessor<bool?> CommitAPIFunctionGeneration { get; }
        IDataAccessor<uint?> DefaultCyclicSwitchCode { get; }
        IDataAccessor<uint?> DefaultEventSwitchCode { get; }
        IDataAccessor<bool?> FillBit { get; }
        IDataAccessor<bool?> IgnoreUpdateBit { get; }
        IDataAccessor<bool?> InitSLModelStartSWEnable { get; }
        IDataAccessor<bool?> IsHWDisableable { get; }
        IDataAccessor<bool?> IsRXPayloadLengthManipulable { get; }
        IDataAccessor<bool?> IsSWDisableable { get; }
        IDataAccessor<bool?> IsTXPayloadLengthManipulable { get; }
        IDataAccessor<int?> RXCRCAlgorithmId { get; }
        IDataAccessor<bool?> RXCRCCalculationEnabled { get; }
        IDataAccessor<bool?> RXRawDataSLGeneration { get; }
        IDataAccessor<int?> TXCRCAlgorithmId { get; }
        IDataAccessor<bool?> TXCRCCalculationEnabled { get; }
        IDataAccessor<bool?> TXRawDataSLGeneration { get; }
        IDataAccessor<object> UserDefinedId { get; }
    }
    public interface IBusCfgFrameRelations
    {
        IRelation DefaultTransmissionModeTiming { get; }
        IRelation ECUFrameRef { get; }
        IRelation IsChildOfBusCfgCCBuffer { get; }
        IRelation IsChildOfBusCfgCommunicationTask { get; }
        IRelation IsChildOfBusCfgInPort { get; }
        IRelation IsChildOfBusCfgLPDU { get; }
        IRelation IsChildOfBusCfgOutPort { get; }
        IRelation IsParentOfBusCfgSignalInstance { get; }
        IRelation RelatedHILFrameOnTheSecondChannel { get; }
    }

    public interface IBusCfgGroundStateTask : IAbstractBusEntity {  }

    public interface IBusCfgInPort : IAbstractBusEntity { IBusCfgInPortData Data { get; } IBusCfgInPortRelations Relations { get; } }
    public interface IBusCfgInPortData
    {
        IDataAccessor<int?> CCMembership { get; }
        IDataAccessor<bool?> GenerateTRCPDUCRCVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDURawDataVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDUReceiveStatusVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalStatusVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalValueVariables { get; }
        IDataAccessor<bool?> ReadStatusPort { get; }
        IDataAccessor<bool?> SLBlockGeneration { get; }
    }
    public interface IBusCfgInPortRelations
    {
        IRelation IsChildOfBusCfgCommunicationTask { get; }
        IRelation IsParentOfBusCfgSignalInstance { get; }
    }

    public interface IBusCfgLPDU : IAbstractBusEntity { IBusCfgLPDURelations Relations { get; } }
    public interface IBusCfgLPDURelations
    {
        IRelation ECULPDURef { get; }
        IRelation IsChildOfBusCfgCCBuffer { get; }
        IRelation IsChildOfBusCfgInPort { get; }
        IRelation IsChildOfBusCfgOutPort { get; }
        IRelation IsParentOfBusCfgFrame { get; }
    }

    public interface IBusCfgOutPort : IAbstractBusEntity { IBusCfgOutPortData Data { get; } IBusCfgOutPortRelations Relations { get; } }
    public interface IBusCfgOutPortData
    {
        IDataAccessor<object> AliveCounterIncrement { get; }
        IDataAccessor<object> AliveCounterStart { get; }
        IDataAccessor<object> AliveCounterStop { get; }
        IDataAccessor<bool?> GenerateTRCPDUCRCVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDURawDataVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDUTXControlVariables { get; }
        IDataAccessor<bool?> GenerateTRCPDUUpdateBitVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalValidityVariables { get; }
        IDataAccessor<bool?> GenerateTRCSignalValueVariables { get; }
        IDataAccessor<bool?> IsMonitored { get; }
        IDataAccessor<bool?> IsUsedAsAliveCounter { get; }
    }
    public interface IBusCfgOutPortRelations
    {
        IRelation ECURef { get; }
        IRelation IsChildOfBusCfgCommunicationTask { get; }
        IRelation IsParentOfBusCfgSignalInstance { get; }
        IRelation IsParentOfKMatrixOutPort { get; }
    }

    public interface IBusCfgProjectSettings : IAbstractBusEntity { IBusCfgProjectSettingsData Data { get; } }
    public interface IBusCfgProjectSettingsData
    {
        IDataAccessor<uint?> ConfigurationId { get; }
        IDataAccessor<EPhysicalDataTypeConversionLayer?> PhysicalDataTypeConversionLayer { get; }
        IDataAccessor<bool?> PreparedForMultipleBussesOnCN { get; }
    }

    public interface IBusCfgRoot : IAbstractBusEntity { IBusCfgRootRelations Relations { get; } }
    public interface IBusCfgRootRelations
    {
        IRelation IsParentOfBusCfgProjectSettings { get; }
    }

    public interface IBusCfgSignal : IAbstractBusEntity { IBusCfgSignalData Data { get; } IBusCfgSignalRelations Relations { get; } }
    public interface IBusCfgSignalData
    {
        IDataAccessor<object> CodedDefaultValue { get; }
        IDataAccessor<object> CodedInitialValue { get; }
        IDataAccessor<EDataTypeTypes?> DefaultSLDataType { get; }
        IDataAccessor<bool?> ValidityPort { get; }
    }
    public interface IBusCfgSignalRelations
    {
        IRelation ECUSignalRef { get; }
        IRelation IsParentOfBusCfgSignalInstance { get; }
    }

    public interface IBusCfgSignalInstance : IAbstractBusEntity { IBusCfgSignalInstanceData Data { get; } IBusCfgSignalInstanceRelations Relations { get; } }
    public interface IBusCfgSignalInstanceData
    {
        IDataAccessor<bool?> IsUsedForRXCRCCalculation { get; }
        IDataAccessor<bool?> IsUsedForTXCRCCalculation { get; }
    }
    public interface IBusCfgSignalInstanceRelations
    {
        IRelation ECUSignalInstanceRef { get; }
        IRelation IsChildOfBusCfgFrame { get; }
        IRelation IsChildOfBusCfgInPort { get; }
        IRelation IsChildOfBusCfgOutPort { get; }
        IRelation IsChildOfBusCfgSignal { get; }
    }

    // Named by the generator's aliases only.
    public interface IBusCfgFrameIfc { }
    public interface IBusCfgHIFFrameData { }
    public interface IBusCfgHIFFrameRelations { }
    public interface IBusCfgEcuData { }
    public interface IBusCfgCommunicationControllerData { }
}
