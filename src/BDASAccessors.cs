/*
 * Collects, once at construction, references to the entity interfaces of two data models, a bus
 * configuration (IBusCfgData) and a KMatrix (IKMatrixData), and exposes them as read-only
 * properties so that other code reaches every entity set through one object. The constructor hands
 * both models to InitializeProperties, which copies each Entities member into a property. The
 * setters are private, so the references never change after construction. Two properties hold the
 * first top node of the KMatrix root and cluster sets, so construction fails if either set is
 * empty.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using TorneTec.Hbc.Data;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator
{
    /// <summary>
    /// Has no logic beyond the copy step, and every value is read from the two model objects given
    /// to the constructor, so an instance is tied to those two models.
    /// </summary>
    internal class BDASAccessors
    {
        #region Constructors

        /// <summary>
        /// Both arguments must be non-null and have populated Entities, because
        /// InitializeProperties dereferences them at once; otherwise the constructor throws and no
        /// instance is returned.
        /// </summary>
        public BDASAccessors(IBusCfgData busCfgData, IKMatrixData kMatrixData)
        {
            InitializeProperties(busCfgData, kMatrixData);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills every property in one pass, bus configuration entities first and then KMatrix
        /// entities. Each assignment only reads a member of Entities, except the two First() calls,
        /// which walk the root and cluster TopNodes. Adding a property means declaring it below and
        /// assigning it here, because the private setter allows no other place.
        /// </summary>
        private void InitializeProperties(IBusCfgData busCfgData, IKMatrixData kMatrixData)
        {
            //BusCfg里的DM的Channel
            BusCfgChannelIfc = busCfgData.Entities.Channel;

            //BusCfg里的DM的AbstractTask
            BusCfgAbstractTaskIfc = busCfgData.Entities.AbstractTask;
            //BusCfg里的DM的CommunicationTask
            BusCfgCommunicationTaskIfc = busCfgData.Entities.CommunicationTask;
            //BusCfg里的DM的ApplicationTask
            BusCfgApplicationTaskIfc = busCfgData.Entities.ApplicationTask;
            //BusCfg里的DM的GroundStateTask
            BusCfgGroundStateTaskIfc = busCfgData.Entities.GroundStateTask;

            //BusCfg里的DM的Cluster
            BusCfgClusterIfc = busCfgData.Entities.Cluster;

            //BusCfg里的DM的ECUMembershipr
            BusCfgECUMembershiprIfc = busCfgData.Entities.ECUMembership;

            //BusCfg里的DM的Root
            BusCfgRootIfc = busCfgData.Entities.Root;

            //BusCfg里的DM的DATA
            BusCfgDataIfc = busCfgData;

            //BusCfg里的DM的ECU
            BusCfgEcuIfc = busCfgData.Entities.ECU;

            //BusCfg里的DM的CommunicationController
            BusCfgDataCcIfc = busCfgData.Entities.CommunicationController;

            //BusCfg里的DM的dSPACENode
            BusCfgDatadSPACENodeIfc = busCfgData.Entities.ECU;

            //BusCfg里的DM的dSPACEProjectSettings
            BusCfgDataPrjSettingsIfc = busCfgData.Entities.ProjectSettings;

            //BusCfg里的DM的CCBuffer
            BusCfgCcBufferIfc = busCfgData.Entities.CCBuffer;

            //BusCfg里的DM的Frame
            BusCfgFrameIfc = busCfgData.Entities.Frame;

            //BusCfg里的DM的AbstractPort
            BusCfgAbstractPortIfc = busCfgData.Entities.AbstractPort;

            //BusCfg里的DM的OutPort
            BusCfgOutPortIfc = busCfgData.Entities.OutPort;

            //BusCfg里的DM的InPort
            BusCfgInPortIfc = busCfgData.Entities.InPort;
            
            //BusCfg里的DM的SignalInstance
            BusCfgSignalInstanceIfc = busCfgData.Entities.SignalInstance;

            //BusCfg里的DM的Signal
            BusCfgSignaIfc = busCfgData.Entities.Signal;

            //BusCfg里的DM的Element
            BusCfgIdAccessor = busCfgData.Entities.Element.Data.Id;
            // Both accessors come from Element.Data and yield strings, one for the Id and one for
            // the ShortName of an element.
            BusCfgShortNameAccessor = busCfgData.Entities.Element.Data.ShortName;
            //BusCfg里的DM的LPDU
            BusCfgLPDUIfc = busCfgData.Entities.LPDU;

            //KMatrix里的DM的Root
            KMatrixRootIfc = kMatrixData.Entities.Root;
            // LINQ First() takes the first KMatrix root top node and throws
            // InvalidOperationException when the set has no top nodes, so a KMatrix without a root
            // cannot build this object; any further root nodes are ignored.
            KMatrixRootData = KMatrixRootIfc.TopNodes.First();

            //KMatrix里的DM的Cluster
            KMatrixClusterIfc = kMatrixData.Entities.Cluster;
            // Same rule for clusters: only the first cluster top node is kept, and an empty
            // cluster set makes First() throw.
            KMatrixClusterData = KMatrixClusterIfc.TopNodes.First();

            //KMatrix里的DM的DATA
            KMatrixDataIfc = kMatrixData;

            //KMatrixData里的DM的Frame
            KMatrixFrameIfc = kMatrixData.Entities.Frame;

            //KMatrix里的DM的AbstractPort
            KMatrixAbstractPortIfc = kMatrixData.Entities.AbstractPort;

            //KMatrix里的DM的Channel
            KMatrixChannelIfc = kMatrixData.Entities.Channel;

            //KMatrix里的DM的FrameMultiplexer
            KMatrixFrameMultiplexerIfc = kMatrixData.Entities.FrameMultiplexer;

            //KMatrix里的DM的AbsolutelyScheduledTiming
            KMatrixAbsolutelyScheduledTimingIfc = kMatrixData.Entities.AbsolutelyScheduledTiming;

            //KMatrix里的DM的SubFrame
            KMatrixSubFrameIfc = kMatrixData.Entities.SubFrame;

            //KMatrix里的DM的OutPort
            KMatrixOutPortIfc = kMatrixData.Entities.OutPort;

            //KMatrix里的DM的Signal
            KMatrixSignalIfc = kMatrixData.Entities.Signal;

            //KMatrix里的DM的SignalInstance
            KMatrixSignaInstancelIfc = kMatrixData.Entities.SignalInstance;

            //KMatrix里的DM的Coding
            KMatrixCodingIfc = kMatrixData.Entities.Coding;

            //KMatrix里的DM的Element
            KMatrixShortNameAccessor = kMatrixData.Entities.Element.Data.ShortName;
            // KMatrix counterparts of the bus configuration ECU and LPDU sets, read from
            // kMatrixData rather than busCfgData.
            KMatrixECUIfc = kMatrixData.Entities.ECU;
            KMatrixLPDUIfc = kMatrixData.Entities.LPDU;

            // The three EndToEnd entity sets of the KMatrix: ProtectionSignalIPDU, Protection and
            // Description.
            KMatrixE2ESignalIPDU = kMatrixData.Entities.EndToEndProtectionSignalIPDU;
            KMatrixE2EProtection = kMatrixData.Entities.EndToEndProtection;
            KMatrixE2EDescription = kMatrixData.Entities.EndToEndDescription;

            // Transmission mode and timing entity sets, read from the KMatrix like every
            // assignment from here to the end of the method.
            KMatrixTransmissionModeDeclarationIfc = kMatrixData.Entities.TransmissionModeDeclaration;             
            KMatrixTransmissionModeTimingIfc = kMatrixData.Entities.TransmissionModeTiming;
            KMatrixCyclicControlledTimingIfc = kMatrixData.Entities.CyclicControlledTiming;
            KMatrixIPDUTimingIfc = kMatrixData.Entities.IPDUTiming;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every property below has an internal getter and a private setter, so only
        /// InitializeProperties assigns them and code in the same assembly reads them.
        /// </summary>
        internal IBusCfgChannel BusCfgChannelIfc { get; private set; }
        
        internal IBusCfgAbstractTask BusCfgAbstractTaskIfc { get; private set; }
        internal IBusCfgCommunicationTask BusCfgCommunicationTaskIfc { get; private set; }
        internal IBusCfgApplicationTask BusCfgApplicationTaskIfc { get; private set; }
        internal IBusCfgGroundStateTask BusCfgGroundStateTaskIfc { get; private set; }

        internal IBusCfgCluster BusCfgClusterIfc { get; private set; }

        internal IBusCfgECUMembership BusCfgECUMembershiprIfc { get; private set; }

        internal IBusCfgRoot BusCfgRootIfc { get; private set; }

        /// <summary>
        /// The whole bus configuration model is kept as well, for callers that need more than the
        /// entity sets copied here.
        /// </summary>
        internal IBusCfgData BusCfgDataIfc { get; private set; }

        internal IBusCfgECU BusCfgEcuIfc { get; private set; }

        internal IBusCfgCommunicationController BusCfgDataCcIfc { get; private set; }

        /// <summary>
        /// Holds the same Entities.ECU reference as BusCfgEcuIfc, so both names reach one ECU
        /// interface.
        /// </summary>
        internal IBusCfgECU BusCfgDatadSPACENodeIfc { get; private set; }

        internal IBusCfgProjectSettings BusCfgDataPrjSettingsIfc { get; private set; }

        internal IBusCfgCCBuffer BusCfgCcBufferIfc { get; private set; }

        internal IBusCfgFrame BusCfgFrameIfc { get; private set; }

        internal IBusCfgAbstractPort BusCfgAbstractPortIfc { get; private set; }

        internal IBusCfgOutPort BusCfgOutPortIfc { get; private set; }

        internal IBusCfgInPort BusCfgInPortIfc { get; private set; }

        internal IBusCfgSignalInstance BusCfgSignalInstanceIfc { get; private set; }

        internal IBusCfgSignal BusCfgSignaIfc { get; private set; }

        /// <summary>
        /// String accessors taken from Element.Data; the KMatrix side contributes only a ShortName
        /// accessor and has no Id counterpart.
        /// </summary>
        internal IDataAccessor<string> BusCfgIdAccessor { get; private set; }

        internal IDataAccessor<string> BusCfgShortNameAccessor { get; private set; }

        internal IBusCfgLPDU BusCfgLPDUIfc { get; private set; }

        internal IKMatrixAbsolutelyScheduledTiming KMatrixAbsolutelyScheduledTimingIfc { get; private set; }

        /// <summary>
        /// The whole KMatrix model, kept next to its individual entity sets.
        /// </summary>
        internal IKMatrixData KMatrixDataIfc { get; private set; }

        internal IKMatrixSubFrame KMatrixSubFrameIfc { get; private set; }

        internal IKMatrixSignal KMatrixSignalIfc { get; private set; }

        internal IKMatrixRoot KMatrixRootIfc { get; private set; }

        /// <summary>
        /// Not an interface but the first KMatrix root top node, fixed at construction.
        /// </summary>
        internal IObjectBase KMatrixRootData { get; private set; }

        internal IKMatrixCluster KMatrixClusterIfc { get; private set; }

        /// <summary>
        /// The first KMatrix cluster top node; any other clusters are reached only through
        /// KMatrixClusterIfc.
        /// </summary>
        internal IObjectBase KMatrixClusterData { get; private set; }

        internal IKMatrixFrame KMatrixFrameIfc { get; private set; }

        internal IKMatrixAbstractPort KMatrixAbstractPortIfc { get; private set; }

        internal IKMatrixOutPort KMatrixOutPortIfc { get; private set; }

        internal IKMatrixChannel KMatrixChannelIfc { get; private set; }

        internal IKMatrixFrameMultiplexer KMatrixFrameMultiplexerIfc { get; private set; }

        internal IKMatrixSignalInstance KMatrixSignaInstancelIfc { get; private set; }

        internal IKMatrixCoding KMatrixCodingIfc { get; private set; }

        internal IDataAccessor<string> KMatrixShortNameAccessor { get; private set; }

        internal IKMatrixECU KMatrixECUIfc { get; private set; }

        internal IKMatrixLPDU KMatrixLPDUIfc { get; private set; }

        internal IKMatrixEndToEndProtectionSignalIPDU KMatrixE2ESignalIPDU { get; private set; }

        internal IKMatrixEndToEndProtection KMatrixE2EProtection { get; private set; }

        internal IKMatrixEndToEndDescription KMatrixE2EDescription { get; private set; }

        internal IKMatrixTransmissionModeDeclaration KMatrixTransmissionModeDeclarationIfc { get; private set; }

        internal IKMatrixTransmissionModeTiming KMatrixTransmissionModeTimingIfc { get; private set; }

        internal IKMatrixCyclicControlledTiming KMatrixCyclicControlledTimingIfc { get; private set; }

        internal IKMatrixIPDUTiming KMatrixIPDUTimingIfc { get; private set; }
        #endregion
    }
}
