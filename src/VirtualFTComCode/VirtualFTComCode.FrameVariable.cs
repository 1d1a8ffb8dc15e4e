/*
 * Describes one frame in the virtual FlexRay communication code model. It keeps the frame's
 * data-model object, the generated APIs and variables tied to that frame, its message and LPDU
 * variables, and its twin frames on other channels. It also holds the manipulation variables for
 * CRC, commit, enable, update bit and transmission-mode selector. The constructor creates every
 * list and dictionary, so those start empty rather than null, while each single API or variable
 * reference stays null until a caller assigns it through its property. CompareTo orders frame
 * variables by slot id, then base cycle, then cycle repetition, reading those values through the
 * shared accessor object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces.Events;
using torneTec.FlexRayMM.MessageManager.Interfaces.Presentation;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Class representing variables that relates to a frame.
    /// </summary>
    internal class FrameVariable : Variable
    {
        #region Fields

        /// <summary>
        /// The single API and variable references declared here have no initializer, so they read
        /// as null until set through the matching property; code that reads them has to allow for
        /// frames that never got one.
        /// </summary>
        private FrameRelatedAPI m_RelatedCRCSignalGroupInitAPI;
        private FrameRelatedAPI m_RelatedSignalUpdateBitReset;
        private FrameRelatedAPI m_RelatedSignalUpdateBitSet;
        private FrameRelatedAPI m_RelatedTransmissionModeSetAPI;
        private Variable m_TransmissionModeSelectorVariable;
        private Variable m_CRCSignalGroupsDataVariable;
        /// <summary>
        /// Count of CRC signal groups; it is 0 until set, and the uint type keeps it from going
        /// negative.
        /// </summary>
        private uint m_NumCRCSignalGroups;
        /// <summary>
        /// Data-model frame object this variable stands for; it is set only by the constructor and
        /// exposed read-only, and CompareTo resolves its ECU frame from it.
        /// </summary>
        private IObjectBase m_RelatedFrame;
        /// <summary>
        /// Keyed by string; unlike the other collections this one has a setter, so it can be
        /// replaced wholesale and may then be null.
        /// </summary>
        private IDictionary<string, Variable> m_RelatedCCVariables;

        //connections to special APIs (FIBEX settings triggered)
        private FrameRelatedAPI m_RelatedFramePack;
        private FrameRelatedAPI m_RelatedFrameMsgsStatusUpdate;
        private FrameRelatedAPI m_RelatedFrameMsgsRXStatusUpdate;
        private FrameRelatedAPI m_RelatedCheckAndChangeCyclicTiming;
        private FrameRelatedAPI m_RelatedAutomaticUpdateBitEnable;
        private FrameRelatedAPI m_RelatedAutomaticUpdateBitDisable;
        private FrameRelatedAPI m_RelatedUpdateBitSet;
        private FrameRelatedAPI m_RelatedUpdateBitClear;
        private FrameRelatedAPI m_RelatedUpdateBitGet;
        private FrameRelatedAPI m_RelatedTXCRCEnable;
        private FrameRelatedAPI m_RelatedTXCRCDisable;
        private FrameRelatedAPI m_RelatedTXCRCConfig;
        private FrameRelatedAPI m_RelatedRXCRCEnable;
        private FrameRelatedAPI m_RelatedRXCRCDisable;
        private FrameRelatedAPI m_RelatedRXCRCConfig;
        private FrameRelatedAPI m_RelatedRXCRCStatusGet;
        /// <summary>
        /// Slot enable and disable are kept as lists, so a frame can hold several such APIs, while
        /// frame enable and disable below hold one each.
        /// </summary>
        private IList<FrameRelatedAPI> m_RelatedSlotSWEnable;
        private IList<FrameRelatedAPI> m_RelatedSlotSWDisable;
        private FrameRelatedAPI m_RelatedFrameSWEnable;
        private FrameRelatedAPI m_RelatedFrameSWDisable;
        private FrameRelatedAPI m_RelatedFrameRawDataSet;
        private FrameRelatedAPI m_RelatedFrameRawDataGet;
        private FrameRelatedAPI m_RelatedFrameLengthChange;
        private FrameRelatedAPI m_RelatedFrameLengthGet;
        private FrameRelatedAPI m_RelatedRXFrameStatusGet;
        private FrameRelatedAPI m_RelatedRXFrameUpdateCounterGet;
        private FrameRelatedAPI m_RelatedTXFrameCommitAPI; //special method in programming mode
        /// <summary>
        /// Typed as XCPRelatedAPI rather than FrameRelatedAPI, unlike the entries around it.
        /// </summary>
        private XCPRelatedAPI m_RelatedXCPFrameUncommit;
        /// <summary>
        /// Control, status and message variables are added by callers through the read-only list
        /// properties; within this class the list objects are only assigned in the constructor.
        /// </summary>
        private IList<Variable> m_ControlVariables;
        private IList<Variable> m_StatusVariables;
        private IList<MessageVariable> m_MessageVariables;
        /// <summary>
        /// Exposed as GlobalDirection; it holds the default EDirection value until set.
        /// </summary>
        private EDirection m_Direction;
        /// <summary>
        /// Twin links are plain references; this class does not set the reverse link on the twin,
        /// so a pairing made on one side is not mirrored automatically.
        /// </summary>
        private FrameVariable m_TwinFrame;
        private FrameVariable m_SecondChannelTwinFrame;
        private Variable m_CRCFrameDataVariable;
        private Variable m_CRCpCsBitPos;
        private Variable m_CRCpCsLength;
        /// <summary>
        /// Maps a string key to a uint counter value; filled by callers through
        /// RelatedTaskChainCounterValue.
        /// </summary>
        private IDictionary<string, uint> m_RelatedTaskChainCounterValue;

        //added for MultiChannel TWinFR and non_TWinFR
        private Variable m_RelatedTrcRXFrameCache;
        private Variable m_RelatedTrcRXFrameStatus;
        private Variable m_RelatedTrcTXFrameCache;
        private Variable m_RelatedTrcTXFrameRawDataEnable;
        private Variable m_RelatedTrcTXFrameSwitch;

        /// <summary>
        /// LPDU variables of this frame; the list is created in the constructor and exposed without
        /// a setter.
        /// </summary>
        private IList<LPDUVariable> m_LPDUVariables;
        /// <summary>
        /// Separate from m_RelatedTXFrameCommitAPI above; each of the two fields has its own
        /// property.
        /// </summary>
        private FrameRelatedAPI m_RelatedTXFrameCommit;
        private FrameRelatedAPI m_RelatedTXFrameEnable;

        //manipulation related
        private ManipulationControlVariable m_RelatedRXFrameCRCManipulationControlVariable;
        /// <summary>
        /// Control and data variables come in pairs per manipulated item (RX CRC, TX CRC, TX
        /// commit, TX enable, PDU update bit, PDU transmission-mode selector), and each side of a
        /// pair is set independently.
        /// </summary>
        private ManipulationDataVariable m_RelatedRXFrameCRCManipulationDataVariable;     
        private ManipulationControlVariable m_RelatedTXFrameCRCManipulationControlVariable;
        private ManipulationDataVariable m_RelatedTXFrameCRCManipulationDataVariable;   
        private ManipulationControlVariable m_RelatedTXFrameCommitManipulationControlVariable;
        private ManipulationDataVariable m_RelatedTXFrameCommitManipulationDataVariable;
        private ManipulationControlVariable m_RelatedTXFrameEnableManipulationControlVariable;
        private ManipulationDataVariable m_RelatedTXFrameEnableManipulationDataVariable;
        private ManipulationControlVariable m_RelatedTXPDUUpdateBitManipulationControlVariable;
        private ManipulationControlVariable m_RelatedTXPDUTMSelectorManipulationControlVariable;
        private ManipulationDataVariable m_RelatedTXPDUUpdateBitManipulationDataVariable;
        private ManipulationDataVariable m_RelatedTXPDUTMSelectorManipulationDataVariable;
        /// <summary>
        /// The RX null-frame indicator and error status are plain Variable fields, not manipulation
        /// types.
        /// </summary>
        private Variable m_RelatedRXNullFrameIndicatorVariable;
        private Variable m_RelatedRXFrameErrorStatusVariable;

        /// <summary>
        /// Accessor bundle passed in by the constructor; this class uses it only in CompareTo, to
        /// read the slot and cycle data of both frames.
        /// </summary>
        private BDASAccessors m_accessorObj;

        #endregion
        
        /// <summary>
        /// Constructor of a FrameVariable.
        /// </summary>
        /// <param name="type">Type of the variable. It's either declaration type (TypeDef), accessor type (function) or variable type.</param>
        /// <param name="identifier">Name/Identifier of the variable.</param>
        /// <param name="order">Order of gen variable in a sorted list.</param>
        /// <param name="relatedFrame">The frame object which this frame variable relates to.</param>
        public FrameVariable(DataType type, string identifier, int order, IObjectBase relatedFrame, BDASAccessors accessorObj)
            : base(type, identifier, order)
        {
            // Stored as given without a null check; CompareTo later passes it to the ECU frame
            // relation lookup.
            m_RelatedFrame = relatedFrame;
            // Every collection is created here so callers can add to the list and dictionary
            // properties right away without null checks.
            m_ControlVariables = new List<Variable>();
            m_StatusVariables = new List<Variable>();
            m_MessageVariables = new List<MessageVariable>();
            m_RelatedTaskChainCounterValue = new Dictionary<string, uint>();
            m_RelatedCCVariables = new Dictionary<string, Variable>();
            m_LPDUVariables = new List<LPDUVariable>();
            m_RelatedSlotSWEnable = new List<FrameRelatedAPI>();
            m_RelatedSlotSWDisable = new List<FrameRelatedAPI>();
            m_accessorObj = accessorObj;
        }


        #region Properties

        public FrameRelatedAPI RelatedTransmissionModeSetAPI
        {
            get { return m_RelatedTransmissionModeSetAPI; }
            set { m_RelatedTransmissionModeSetAPI = value; }
        }

        public FrameRelatedAPI RelatedCRCSignalGroupInitAPI
        {
            get { return m_RelatedCRCSignalGroupInitAPI; }
            set { m_RelatedCRCSignalGroupInitAPI = value; }
        }

        public FrameRelatedAPI RelatedSignalUpdateBitSet
        {
            get { return m_RelatedSignalUpdateBitSet; }
            set { m_RelatedSignalUpdateBitSet = value; }
        }
        
        public FrameRelatedAPI RelatedSignalUpdateBitReset
        {
            get { return m_RelatedSignalUpdateBitReset; }
            set { m_RelatedSignalUpdateBitReset = value; }
        }

        public Variable TMSelectorVariable
        {
            get { return m_TransmissionModeSelectorVariable; }
            set { m_TransmissionModeSelectorVariable = value; }
        }

        public Variable CRCSignalGroupsDataVariable
        {
            get { return m_CRCSignalGroupsDataVariable; }
            set { m_CRCSignalGroupsDataVariable = value; }
        }

        public uint NumCRCSignalGroups
        {
            get { return m_NumCRCSignalGroups; }
            set { m_NumCRCSignalGroups = value; }
        }

        /// <summary>
        /// There is no setter, so the frame cannot change after construction, which keeps CompareTo
        /// results stable for a given instance.
        /// </summary>
        public IObjectBase RelatedFrame
        {
            get { return m_RelatedFrame; }
        }

        /// <summary>
        /// Returns the live list, so additions through this property change this frame variable
        /// directly.
        /// </summary>
        public IList<Variable> ControlVariables
        {
            get { return m_ControlVariables; }
        }

        public IDictionary<string, uint> RelatedTaskChainCounterValue
        {
            get { return m_RelatedTaskChainCounterValue; }
        }

        public IList<Variable> StatusVariables
        {
            get { return m_StatusVariables; }
        }

        public FrameRelatedAPI RelatedFramePack
        {
            get { return m_RelatedFramePack; }
            set { m_RelatedFramePack = value; }
        }

        public FrameRelatedAPI RelatedFrameMsgsStatusUpdate
        {
            get { return m_RelatedFrameMsgsStatusUpdate; }
            set { m_RelatedFrameMsgsStatusUpdate = value; }
        }

        public FrameRelatedAPI RelatedFrameMsgsRXStatusUpdate
        {
            get { return m_RelatedFrameMsgsRXStatusUpdate; }
            set { m_RelatedFrameMsgsRXStatusUpdate = value; }
        }

        public FrameRelatedAPI RelatedCheckAndChangeCyclicTiming
        {
            get { return m_RelatedCheckAndChangeCyclicTiming; }
            set { m_RelatedCheckAndChangeCyclicTiming = value; }
        }

        public FrameRelatedAPI RelatedAutomaticUpdateBitEnable
        {
            get { return m_RelatedAutomaticUpdateBitEnable; }
            set { m_RelatedAutomaticUpdateBitEnable = value; }
        }

        public FrameRelatedAPI RelatedTXCRCEnable
        {
            get { return m_RelatedTXCRCEnable; }
            set { m_RelatedTXCRCEnable = value; }
        }

        public FrameRelatedAPI RelatedTXCRCDisable
        {
            get { return m_RelatedTXCRCDisable; }
            set { m_RelatedTXCRCDisable = value; }
        }

        public FrameRelatedAPI RelatedTXCRCConfig
        {
            get { return m_RelatedTXCRCConfig; }
            set { m_RelatedTXCRCConfig = value; }
        }

        public FrameRelatedAPI RelatedRXCRCEnable
        {
            get { return m_RelatedRXCRCEnable; }
            set { m_RelatedRXCRCEnable = value; }
        }

        public FrameRelatedAPI RelatedRXCRCDisable
        {
            get { return m_RelatedRXCRCDisable; }
            set { m_RelatedRXCRCDisable = value; }
        }

        public FrameRelatedAPI RelatedRXCRCConfig
        {
            get { return m_RelatedRXCRCConfig; }
            set { m_RelatedRXCRCConfig = value; }
        }

        public FrameRelatedAPI RelatedRXCRCStatusGet
        {
            get { return m_RelatedRXCRCStatusGet; }
            set { m_RelatedRXCRCStatusGet = value; }
        }

        /// <summary>
        /// There is only a getter; add or remove entries on the returned list instead of assigning
        /// a new one.
        /// </summary>
        public IList<FrameRelatedAPI> RelatedSlotSWEnable
        {
            get { return m_RelatedSlotSWEnable; }
        } 

        public IList<FrameRelatedAPI> RelatedSlotSWDisable
        {
            get { return m_RelatedSlotSWDisable; }
        }

        public FrameRelatedAPI RelatedFrameSWEnable
        {
            get { return m_RelatedFrameSWEnable; }
            set { m_RelatedFrameSWEnable = value; }
        }

        public FrameRelatedAPI RelatedFrameSWDisable
        {
            get { return m_RelatedFrameSWDisable; }
            set { m_RelatedFrameSWDisable = value; }
        }

        public FrameRelatedAPI RelatedFrameRawDataSet
        {
            get { return m_RelatedFrameRawDataSet; }
            set { m_RelatedFrameRawDataSet = value; }
        }

        public FrameRelatedAPI RelatedFrameRawDataGet
        {
            get { return m_RelatedFrameRawDataGet; }
            set { m_RelatedFrameRawDataGet = value; }
        }

        public FrameRelatedAPI RelatedFrameLengthChange
        {
            get { return m_RelatedFrameLengthChange; }
            set { m_RelatedFrameLengthChange = value; }
        }

        public FrameRelatedAPI RelatedFrameLengthGet
        {
            get { return m_RelatedFrameLengthGet; }
            set { m_RelatedFrameLengthGet = value; }
        }

        public FrameRelatedAPI RelatedRXFrameStatusGet
        {
            get { return m_RelatedRXFrameStatusGet; }
            set { m_RelatedRXFrameStatusGet = value; }
        }

        public FrameRelatedAPI RelatedRXFrameUpdateCounterGet
        {
            get { return m_RelatedRXFrameUpdateCounterGet; }
            set { m_RelatedRXFrameUpdateCounterGet = value; }
        }

        public FrameRelatedAPI RelatedTXFrameCommitAPI
        {
            get { return m_RelatedTXFrameCommitAPI; }
            set { m_RelatedTXFrameCommitAPI = value; }
        }

        public XCPRelatedAPI RelatedXCPFrameUncommit
        {
            get { return m_RelatedXCPFrameUncommit; }
            set { m_RelatedXCPFrameUncommit = value; }
        }

        public FrameRelatedAPI RelatedAutomaticUpdateBitDisable
        {
            get { return m_RelatedAutomaticUpdateBitDisable; }
            set { m_RelatedAutomaticUpdateBitDisable = value; }
        }

        public FrameRelatedAPI RelatedUpdateBitSet
        {
            get { return m_RelatedUpdateBitSet; }
            set { m_RelatedUpdateBitSet = value; }
        }

        public FrameRelatedAPI RelatedUpdateBitClear
        {
            get { return m_RelatedUpdateBitClear; }
            set { m_RelatedUpdateBitClear = value; }
        }

        public FrameRelatedAPI RelatedUpdateBitGet
        {
            get { return m_RelatedUpdateBitGet; }
            set { m_RelatedUpdateBitGet = value; }
        }

        /// <summary>
        /// This is the only collection property with a setter; assigning replaces the dictionary
        /// created by the constructor.
        /// </summary>
        public IDictionary<string, Variable> RelatedCCVariables
        {
            get { return m_RelatedCCVariables; }
            set { m_RelatedCCVariables = value; }
        }

        public IList<MessageVariable> MessageVariables
        {
            get { return m_MessageVariables; }
        }

        /// <summary>
        /// Backed by m_Direction; the property name differs from the field name.
        /// </summary>
        public EDirection GlobalDirection
        {
            get { return m_Direction; }
            set { m_Direction = value;  }
        }

        public Variable CRCFrameDataVariable
        {
            get { return m_CRCFrameDataVariable; }
            set { m_CRCFrameDataVariable = value; }
        }

        public Variable CRCpCsBitPos
        {
            get { return m_CRCpCsBitPos; }
            set { m_CRCpCsBitPos = value;  }
        }

        public Variable CRCpCsLength
        {
            get { return m_CRCpCsLength; }
            set { m_CRCpCsLength = value; }
        }

        /// <summary>
        /// TwinFrame is used to represent the twin frame on a different channel which is C or D Channel.
        /// </summary>
        public FrameVariable TwinFrame
        {
            get { return m_TwinFrame; }
            set { m_TwinFrame = value; }
        }

        /// <summary>
        /// Added fro TwinFR Extension to represent the twin frame on the other channel of the second cluster.
        /// </summary>
        public FrameVariable SecondChannelTwinFrame
        {
            get { return m_SecondChannelTwinFrame; }
            set { m_SecondChannelTwinFrame = value; }
        }

        public Variable RelatedTrcRXFrameCache
        {
            get { return m_RelatedTrcRXFrameCache; }
            set { m_RelatedTrcRXFrameCache = value; }
        }

        public Variable RelatedTrcRXFrameStatus
        {
            get { return m_RelatedTrcRXFrameStatus; }
            set { m_RelatedTrcRXFrameStatus = value; }
        }

        public Variable RelatedTrcTXFrameCache
        {
            get { return m_RelatedTrcTXFrameCache; }
            set { m_RelatedTrcTXFrameCache = value; }
        }

        public Variable RelatedTrcTXFrameRawDataEnable
        {
            get { return m_RelatedTrcTXFrameRawDataEnable; }
            set { m_RelatedTrcTXFrameRawDataEnable = value; }
        }

        public Variable RelatedTrcTXFrameSwitch
        {
            get { return m_RelatedTrcTXFrameSwitch; }
            set { m_RelatedTrcTXFrameSwitch = value; }
        }

        public IList<LPDUVariable> LPDUVariables
        {
            get { return m_LPDUVariables; }
        }

        /// <summary>
        /// Separate from RelatedTXFrameCommitAPI; setting one does not touch the other.
        /// </summary>
        public FrameRelatedAPI RelatedTXFrameCommit
        {
            get { return m_RelatedTXFrameCommit; }
            set { m_RelatedTXFrameCommit = value; }
        }

        public FrameRelatedAPI RelatedTXFrameEnable
        {
            get { return m_RelatedTXFrameEnable; }
            set { m_RelatedTXFrameEnable = value; }
        }

        public ManipulationControlVariable RelatedRXFrameCRCManipulationControlVariable
        {
            get { return m_RelatedRXFrameCRCManipulationControlVariable; }
            set { m_RelatedRXFrameCRCManipulationControlVariable = value; }
        }

        public ManipulationDataVariable RelatedRXFrameCRCManipulationDataVariable
        {
            get { return m_RelatedRXFrameCRCManipulationDataVariable; }
            set { m_RelatedRXFrameCRCManipulationDataVariable = value; }
        }

        public ManipulationControlVariable RelatedTXFrameCRCManipulationControlVariable
        {
            get { return m_RelatedTXFrameCRCManipulationControlVariable; }
            set { m_RelatedTXFrameCRCManipulationControlVariable = value; }
        }

        public ManipulationDataVariable RelatedTXFrameCRCManipulationDataVariable
        {
            get { return m_RelatedTXFrameCRCManipulationDataVariable; }
            set { m_RelatedTXFrameCRCManipulationDataVariable = value; }
        }

        public ManipulationControlVariable RelatedTXFrameCommitManipulationControlVariable
        {
            get { return m_RelatedTXFrameCommitManipulationControlVariable; }
            set { m_RelatedTXFrameCommitManipulationControlVariable = value; }
        }

        public ManipulationDataVariable RelatedTXFrameCommitManipulationDataVariable
        {
            get { return m_RelatedTXFrameCommitManipulationDataVariable; }
            set { m_RelatedTXFrameCommitManipulationDataVariable = value; }
        }

        public ManipulationControlVariable RelatedTXFrameEnableManipulationControlVariable
        {
            get { return m_RelatedTXFrameEnableManipulationControlVariable; }
            set { m_RelatedTXFrameEnableManipulationControlVariable = value; }
        }

        public ManipulationDataVariable RelatedTXFrameEnableManipulationDataVariable
        {
            get { return m_RelatedTXFrameEnableManipulationDataVariable; }
            set { m_RelatedTXFrameEnableManipulationDataVariable = value; }
        }

        public ManipulationControlVariable RelatedTXPDUUpdateBitManipulationControlVariable
        {
            get { return m_RelatedTXPDUUpdateBitManipulationControlVariable; }
            set { m_RelatedTXPDUUpdateBitManipulationControlVariable = value; }
        }

        public ManipulationControlVariable RelatedTXPDUTMSelectorManipulationControlVariable
        {
            get { return m_RelatedTXPDUTMSelectorManipulationControlVariable; }
            set { m_RelatedTXPDUTMSelectorManipulationControlVariable = value; }
        }

        public ManipulationDataVariable RelatedTXPDUUpdateBitManipulationDataVariable
        {
            get { return m_RelatedTXPDUUpdateBitManipulationDataVariable; }
            set { m_RelatedTXPDUUpdateBitManipulationDataVariable = value; }
        }

        public ManipulationDataVariable RelatedTXPDUTMSelectorManipulationDataVariable
        {
            get { return m_RelatedTXPDUTMSelectorManipulationDataVariable; }
            set { m_RelatedTXPDUTMSelectorManipulationDataVariable = value; }
        }

        public Variable RelatedRXNullFrameIndicatorVariable
        {
            get { return m_RelatedRXNullFrameIndicatorVariable; }
            set { m_RelatedRXNullFrameIndicatorVariable = value; }
        }

        public Variable RelatedRXFrameErrorStatusVariable
        {
            get { return m_RelatedRXFrameErrorStatusVariable; }
            set { m_RelatedRXFrameErrorStatusVariable = value; }
        }

        #endregion


        /// <summary>
        /// Returns a negative value when this frame sorts before obj. It orders by slot id, then
        /// base cycle, then cycle repetition, each ascending, and returns 0 when all three values
        /// are equal.
        /// </summary>
        public override int CompareTo(object obj)
        {
            int retVal = 0;

            //On Frame level, we sort to the slotId, baseCycle and cycleCodeword here but insert frames to ordered Dictionary to achieve deterministic datasets that
            //compare well against the legacy mechanism (VarSortComparer); or simply speaking: Each frame in the VirtualFTComCode object always follows the same sort
            //relations in all datasets now. This was NOT the case with the legacy mechanism.

            //Basically: Do not receive the order number of the frame variable from the ordered IList-based GenerationRuleVirtualFTComCodeBuilder
            //but insert the framevariables directly into the ordered IDictionary-based VirtualFTComCode data container; This way, the sort from the TwinFrame Matching is not lost.

            if (obj is FrameVariable)
            {
                // obj's values go into the variables ending in 1 and this instance's into those
                // ending in 2, so the sign tests below are written from obj's side.
                FrameVariable frameVariable = (FrameVariable)obj;
                IObjectBase relatedFrame1 = frameVariable.RelatedFrame;
                // First() takes the first ECU frame related to the frame and throws
                // InvalidOperationException if there is none, so every compared frame needs at
                // least one.
                IObjectBase relatedECUFrame1 = m_accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedFrame1).First();
                // Slot id, base cycle and cycle repetition are all read from the ECU frame, not
                // from the frame object itself.
                int slotId1 = m_accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(relatedECUFrame1).Value;
                int baseCycle1 = m_accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(relatedECUFrame1).Value;
                int cycleRepetition1 = m_accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedECUFrame1).Value;

                IObjectBase relatedFrame2 = this.RelatedFrame;
                // This instance's accessor is used for obj as well, so both frames are read
                // through the same data.
                IObjectBase relatedECUFrame2 = m_accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedFrame2).First();
                int slotId2 = m_accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(relatedECUFrame2).Value;
                int baseCycle2 = m_accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(relatedECUFrame2).Value;
                int cycleRepetition2 = m_accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedECUFrame2).Value;

                // Example: if this frame is in slot 5 and obj in slot 7, then slotId1 = 7 >
                // slotId2 = 5 gives -1 and this frame sorts first; swap them and the result is 1.
                if (slotId1 > slotId2)
                {
                    retVal = -1;
                }
                else if (slotId1 < slotId2)
                {
                    retVal = 1;
                }

                // Base cycle decides only when the slot ids are equal; for example, with both
                // frames in slot 5 and base cycles 0 and 2, the base-cycle-0 frame sorts first.
                if (retVal == 0)
                {
                    if (baseCycle1 > baseCycle2)
                    {
                        retVal = -1;
                    }
                    else if (baseCycle1 < baseCycle2)
                    {
                        retVal = 1;
                    }
                }

                // Cycle repetition is the last tie-breaker; if all three values match, retVal
                // stays 0 and the frames rank equal.
                if (retVal == 0)
                {
                    if (cycleRepetition1 > cycleRepetition2)
                    {
                        retVal = -1;
                    }
                    else if (cycleRepetition1 < cycleRepetition2)
                    {
                        retVal = 1;
                    }
                }
            }
            else
            {
                // Any obj that is not a FrameVariable is compared by the base class rule instead
                // of by slot data.
                retVal = base.CompareTo(obj);
            }

            return retVal;
        }
    }
}
