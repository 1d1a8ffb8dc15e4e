using System.Collections.Generic;
using System.Linq;

using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    #region Data Element Manipulation Control

    /// <summary>
    /// DSFTCOM AC Message Manipulation Control
    /// </summary>
    internal class dsftcomACMessageManipulationControl : dsftcomDataElementManipulationControl
    {
        /// <summary>
        /// These three stay null until their setters run.
        /// </summary>
        Variable ac_behavior;
        Variable last_valid_ac_behavior;
        Variable last_non_timer_ac_behavior;
        public dsftcomACMessageManipulationControl(
            string identifier,
            int order)
            : base(identifier, order)
        {

        }

        internal Variable AcBehavior
        {
            // Each assignment stores the variable and also hands it to AddField. Setting only the
            // backing field would leave it out of what the base class collects.
            get { return this.ac_behavior; }
            set
            {
                this.ac_behavior = value;
                this.AddField(value);
            }
        }

        internal Variable LastValidACBehavior
        {
            get { return this.last_valid_ac_behavior; }
            set
            {
                // Same pattern as AcBehavior: the setter both stores the variable and registers it
                // through AddField.
                this.last_valid_ac_behavior = value;
                this.AddField(value);
            }
        }

        internal Variable LastNonTimerACBehavior
        {
            get { return this.last_non_timer_ac_behavior; }
            set
            {
                // Same pattern as AcBehavior: the setter both stores the variable and registers it
                // through AddField.
                this.last_non_timer_ac_behavior = value;
                this.AddField(value);
            }
        }
    }
    #endregion

    #region Membership Control

    /// <summary>
    /// Membership start/stop function.
    /// </summary>
    internal class MembershipControlAPI : Function
    {
        #region Fields
        /// <summary>
        /// API function type, expected to be BuffBasedMembershipStart/Stop, indicates this instance is a Membership ControlAPI
        /// </summary>
        private EMSControlAPIType m_APIFunctionType;
        /// <summary>
        /// Related membership control notification flag
        /// </summary>
        private Variable m_RelatedMembershipControlVariable;
        
        /// <summary>
        /// DSFRI Slot Enable API function
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotEnableFunctionDictionary;
        /// <summary>
        /// DSFTCOM Slot Enable API function
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotEnableFunctionDictionary;
  
        /// <summary>
        /// DSFRI Slot Disable API function
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotDisableFunctionDictionary;
        /// <summary>
        /// DSFTCOM Slot Disable API function
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotDisableFunctionDictionary;
    
        /// <summary>
        /// DSFRI Slot Enable API function, Channel A
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotEnableFunctionDictionaryChA;
        /// <summary>
        /// DSFTCOM Slot Enable API function, Channel A
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotEnableFunctionDictionaryChA;

        /// <summary>
        /// DSFRI Slot Disable API function, Channel A
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotDisableFunctionDictionaryChA;
        /// <summary>
        /// DSFTCOM Slot Disable API function, Channel A
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotDisableFunctionDictionaryChA;

        /// <summary>
        /// DSFRI Slot Enable API function, Channel B
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotEnableFunctionDictionaryChB;
        /// <summary>
        /// DSFTCOM Slot Enable API function, Channel B
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotEnableFunctionDictionaryChB;

        /// <summary>
        /// DSFRI Slot Disable API function, Channel B
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsfriSlotDisableFunctionDictionaryChB;
        /// <summary>
        /// DSFTCOM Slot Disable API function, Channel B
        /// </summary>
        private Dictionary<int, FTComSlotEnableAPI> m_dsftcomSlotDisableFunctionDictionaryChB;

        /// <summary>
        /// RelatedSlotIds, EMS API for Channel A and Channel B
        /// </summary>
        private IList<uint> m_RelatedTxSlotIdsAB;

        /// <summary>
        /// RelatedSlotIds, EMS API for Channel A
        /// </summary>
        private IList<uint> m_RelatedTxSlotIdsChA;

        /// <summary>
        /// RelatedSlotIds, EMS API for Channel B
        /// </summary>
        private IList<uint> m_RelatedTxSlotIdsChB;
        
        /// <summary>
        /// Number of Static Slot Ids
        /// </summary>
        private uint m_NumStaticSlots;
        #endregion

        /// <summary>
        /// Membership start/stop function's constructor.
        /// </summary>
        /// <param name="type">The output type of the function</param>
        /// <param name="identifier">The function identifier.</param>
        /// <param name="order">The member order.</param>
        /// <param name="APIFunctionType">API function type, indicates this instance is Membership Controller related</param>
        /// <param name="relatedMembershipControlVariable">The relating Membership control flag variable</param>
        /// <param name="configIdPostfix">A string postfix corresponding to currently membership configuration, format: _id[MS_Id]. Example: "_id0" </param>
        /// <param name="numStaticSlots">Number of static slots</param>
        /// <param name="virtualFTComCode">The virtual code model providing the configuration data</param>
        /// <param name="msId">Related membership ID</param>
        public MembershipControlAPI(DataType type, string identifier, int order, EMSControlAPIType APIFunctionType, Variable relatedMembershipControlVariable, string configIdPostfix, uint numStaticSlots, VirtualFTComCode virtualFTComCode, int msId)
            : base(type, identifier, order)
        {
            // The API type selects which dictionary group the switch below fills. Types other than
            // start or stop leave all twelve dictionaries null.
            m_APIFunctionType = APIFunctionType;
            m_RelatedMembershipControlVariable = relatedMembershipControlVariable;
            
            // The three Tx slot lists are read eagerly with ToList, so later changes to the bus
            // configuration do not reach this instance. "Any" is used on single-channel setups,
            // while the A and B lists are used on multichannel setups.
            m_RelatedTxSlotIdsAB = 
                CommonDMChecker.GetBufferOperatedSlotIdsByMembership(
                    virtualFTComCode.BusCfgData, 
                    msId, 
                    EMembershipDirection.Tx, 
                    EFlexRayChannelName.Any)
                    .ToList();

            m_RelatedTxSlotIdsChA =
                CommonDMChecker.GetBufferOperatedSlotIdsByMembership(
                    virtualFTComCode.BusCfgData,
                    msId,
                    EMembershipDirection.Tx,
                    EFlexRayChannelName.A)
                    .ToList();

            m_RelatedTxSlotIdsChB =
                CommonDMChecker.GetBufferOperatedSlotIdsByMembership(
                    virtualFTComCode.BusCfgData,
                    msId,
                    EMembershipDirection.Tx,
                    EFlexRayChannelName.B)
                    .ToList();

            m_NumStaticSlots = numStaticSlots;

            // This must be set before the switch, because the switch decides between the combined
            // list and the per-channel lists from it.
            IsMultiChannel = CommonDMChecker.MoreThanOneChannelIsUsed(virtualFTComCode.KMatrixData);

            switch (m_APIFunctionType)
            {
                // A start instance creates only the enable dictionaries, so on it every disable
                // dictionary getter returns null; stop does the reverse. The dictionaries for the
                // unused channel mode stay empty rather than null.
                case EMSControlAPIType.BuffBasedMembershipStart:
                    m_dsfriSlotEnableFunctionDictionary = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotEnableFunctionDictionary = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsfriSlotEnableFunctionDictionaryChA = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotEnableFunctionDictionaryChA = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsfriSlotEnableFunctionDictionaryChB = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotEnableFunctionDictionaryChB = new Dictionary<int, FTComSlotEnableAPI>();

                    if (!IsMultiChannel)
                    {
                        // Slots of any channel
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsAB)
                        {
                            // Only static slots get slot functions, i.e. ids up to
                            // m_NumStaticSlots. Example: with 60 static slots, slot 42 gets both
                            // functions and slot 75 is skipped without any message.
                            int slotId = (int)currentTxSlotId;
                            if (slotId <= m_NumStaticSlots)
                            {
                                // The status identifier has no channel part. Example: slot 5 with
                                // postfix "_id0" gives "dsftcom_ms_slot_5_enable_status_id0",
                                // shared by both functions of the slot.
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;
                                // dsfri slot enable
                                string func_identifier = "dsfrchi_tx_slot_enable_" + slotId.ToString() + configIdPostfix;
                                FTComSlotEnableAPI slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotEnable,
                                    slotEnableStatus
                                    );
                                // Add throws on a duplicate key, so the slot id list must not
                                // repeat a slot.
                                m_dsfriSlotEnableFunctionDictionary.Add(slotId, slot_enable_func);

                                // dsftcom slot enable
                                func_identifier = "dsftcom_tx_slot_enable_" + slotId.ToString() + configIdPostfix;
                                // The dsftcom function reuses the same status identifier as the
                                // dsfri one, so both act on one status per slot.
                                slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotEnable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotEnableFunctionDictionary.Add(slotId, slot_enable_func);
                            }
                        }
                    }
                    else //Multichannel
                    {
                        // Channel A
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsChA)
                        {
                            int slotId = (int)currentTxSlotId;
                            // Same static-slot filter as in single-channel mode, applied to each
                            // channel on its own.
                            if (slotId <= m_NumStaticSlots)
                            {
                                // Channel A and channel B functions for the same slot share this
                                // status identifier, because it carries no channel suffix.
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;
                                // dsfri slot enable
                                string func_identifier = "dsfrchi_tx_slot_enable_" + slotId.ToString() + "_chA" + configIdPostfix;
                                FTComSlotEnableAPI slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotEnable,
                                    slotEnableStatus
                                    );
                                // The channel A and B dictionaries are separate, so the same slot
                                // id may appear in both without a clash. A repeat within one
                                // channel list throws.
                                m_dsfriSlotEnableFunctionDictionaryChA.Add(slotId, slot_enable_func);

                                // dsftcom slot enable
                                func_identifier = "dsftcom_tx_slot_enable_" + slotId.ToString() + "_chA" + configIdPostfix;
                                slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotEnable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotEnableFunctionDictionaryChA.Add(slotId, slot_enable_func);
                            }
                        }

                        // Channel B
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsChB)
                        {
                            int slotId = (int)currentTxSlotId;
                            if (slotId <= m_NumStaticSlots)
                            {
                                // The status identifier is identical to the one for channel A, so
                                // both channels report through one status per slot.
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;
                                // dsfri slot enable
                                string func_identifier = "dsfrchi_tx_slot_enable_" + slotId.ToString() + "_chB" + configIdPostfix;
                                FTComSlotEnableAPI slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotEnable,
                                    slotEnableStatus
                                    );
                                m_dsfriSlotEnableFunctionDictionaryChB.Add(slotId, slot_enable_func);

                                // dsftcom slot enable
                                func_identifier = "dsftcom_tx_slot_enable_" + slotId.ToString() + "_chB" + configIdPostfix;
                                slot_enable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotEnable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotEnableFunctionDictionaryChB.Add(slotId, slot_enable_func);
                            }
                        }
                    }
                    break;

                // Mirrors the start case with disable functions. The status identifiers are the
                // same ones built for start, so start and stop instances of one configuration
                // refer to the same status per slot.
                case EMSControlAPIType.BuffBasedMembershipStop:
                    m_dsfriSlotDisableFunctionDictionary = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotDisableFunctionDictionary = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsfriSlotDisableFunctionDictionaryChA = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotDisableFunctionDictionaryChA = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsfriSlotDisableFunctionDictionaryChB = new Dictionary<int, FTComSlotEnableAPI>();
                    m_dsftcomSlotDisableFunctionDictionaryChB = new Dictionary<int, FTComSlotEnableAPI>();

                    if (!this.IsMultiChannel)
                    {
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsAB)
                        {
                            int slotId = (int)currentTxSlotId;
                            if (slotId <= m_NumStaticSlots)
                            {
                                // The disable function is built with the enable status identifier,
                                // so it acts on the same per-slot status that the enable function
                                // uses.
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;
                                // dsfri slot disable
                                string func_identifier = "dsfrchi_tx_slot_disable_" + slotId.ToString() + configIdPostfix;
                                FTComSlotEnableAPI slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotDisable,
                                    slotEnableStatus
                                    );
                                // A repeated slot id in the combined list throws here, just as in
                                // the start case.
                                m_dsfriSlotDisableFunctionDictionary.Add(slotId, slot_disable_func);

                                // dsftcom slot disable
                                func_identifier = "dsftcom_tx_slot_disable_" + slotId + configIdPostfix;
                                slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotDisable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotDisableFunctionDictionary.Add(slotId, slot_disable_func);
                            }
                        }
                    }
                    else
                    {
                        // Channel A
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsChA)
                        {
                            int slotId = (int)currentTxSlotId;
                            if (slotId <= m_NumStaticSlots)
                            {
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;
                                // dsfri slot disable
                                string func_identifier = "dsfrchi_tx_slot_disable_" + slotId.ToString() + "_chA" + configIdPostfix;
                                FTComSlotEnableAPI slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotDisable,
                                    slotEnableStatus
                                    );
                                m_dsfriSlotDisableFunctionDictionaryChA.Add(slotId, slot_disable_func);

                                // dsftcom slot disable
                                func_identifier = "dsftcom_tx_slot_disable_" + slotId.ToString() + "_chA" + configIdPostfix;
                                slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotDisable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotDisableFunctionDictionaryChA.Add(slotId, slot_disable_func);
                            }
                        }

                        // Channel B
                        foreach (uint currentTxSlotId in this.RelatedTxSlotIdsChB)
                        {
                            int slotId = (int)currentTxSlotId;
                            if (slotId <= m_NumStaticSlots)
                            {
                                string slotEnableStatus = GetMSEnableStatusIdentifier(slotId.ToString()) + configIdPostfix;

                                // dsfri slot disable
                                string func_identifier = "dsfrchi_tx_slot_disable_" + slotId.ToString() + "_chB" + configIdPostfix;
                                FTComSlotEnableAPI slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsfriSlotDisable,
                                    slotEnableStatus
                                    );
                                m_dsfriSlotDisableFunctionDictionaryChB.Add(slotId, slot_disable_func);

                                // dsftcom slot disable
                                func_identifier = "dsftcom_tx_slot_disable_" + slotId.ToString() + "_chB" + configIdPostfix;
                                slot_disable_func = new FTComSlotEnableAPI(
                                    type,
                                    func_identifier,
                                    order,
                                    ESlotControlAPIType.DsftcomSlotDisable,
                                    slotEnableStatus
                                    );
                                m_dsftcomSlotDisableFunctionDictionaryChB.Add(slotId, slot_disable_func);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Get the related dsfri tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotEnableFunctionDictionary
        {
            get
            {
                // Null on stop instances. Empty on start instances that are multichannel or have
                // no static Tx slots.
                return m_dsfriSlotEnableFunctionDictionary;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotEnableFunctionDictionary
        {
            get
            {
                return m_dsftcomSlotEnableFunctionDictionary;
            }
        }


        /// <summary>
        /// Get the related dsfri tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotDisableFunctionDictionary
        {
            get
            {
                // Null on start instances. Empty on stop instances that are multichannel or have
                // no static Tx slots.
                return m_dsfriSlotDisableFunctionDictionary;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotDisableFunctionDictionary
        {
            get
            {
                return m_dsftcomSlotDisableFunctionDictionary;
            }
        }

        /// <summary>
        /// Get the related dsfri tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotEnableFunctionDictionaryChA
        {
            get
            {
                // Null on stop instances. Empty on single-channel start instances.
                return m_dsfriSlotEnableFunctionDictionaryChA;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotEnableFunctionDictionaryChA
        {
            get
            {
                return m_dsftcomSlotEnableFunctionDictionaryChA;
            }
        }


        /// <summary>
        /// Get the related dsfri tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotDisableFunctionDictionaryChA
        {
            get
            {
                // Null on start instances. Empty on single-channel stop instances.
                return m_dsfriSlotDisableFunctionDictionaryChA;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotDisableFunctionDictionaryChA
        {
            get
            {
                return m_dsftcomSlotDisableFunctionDictionaryChA;
            }
        }

        /// <summary>
        /// Get the related dsfri tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotEnableFunctionDictionaryChB
        {
            get
            {
                // Null on stop instances. Empty on single-channel start instances.
                return m_dsfriSlotEnableFunctionDictionaryChB;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot enable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotEnableFunctionDictionaryChB
        {
            get
            {
                return m_dsftcomSlotEnableFunctionDictionaryChB;
            }
        }


        /// <summary>
        /// Get the related dsfri tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsfriSlotDisableFunctionDictionaryChB
        {
            get
            {
                // Null on start instances. Empty on single-channel stop instances.
                return m_dsfriSlotDisableFunctionDictionaryChB;
            }
        }
        /// <summary>
        /// Get the related dsftcom tx slot disable function
        /// </summary>
        public Dictionary<int, FTComSlotEnableAPI> DsftcomSlotDisableFunctionDictionaryChB
        {
            get
            {
                return m_dsftcomSlotDisableFunctionDictionaryChB;
            }
        }

        /// <summary>
        /// Get all of this membership control the tx slots operating buffer.
        /// </summary>
        public IList<uint> RelatedTxSlotIdsAB
        {
            // Holds every Tx slot of the membership, including non-static ones, so it can be
            // longer than the function dictionaries.
            get { return m_RelatedTxSlotIdsAB; }
        }

        /// <summary>
        /// Get all of this membership control the tx slots operating buffer, Channel A
        /// </summary>
        public IList<uint> RelatedTxSlotIdsChA
        {
            get { return m_RelatedTxSlotIdsChA; }
        }

        /// <summary>
        /// Get all of this membership control the tx slots operating buffer, Channel B
        /// </summary>
        public IList<uint> RelatedTxSlotIdsChB
        {
            get { return m_RelatedTxSlotIdsChB; }
        }

        /// <summary>
        /// Get the number of static slot Ids
        /// </summary>
        public uint NumberOfStaticSlotIds
        {
            // Upper bound, inclusive, of the slot ids that received slot functions.
            get { return m_NumStaticSlots; }
        }

        /// <summary>
        /// Get the related status variable
        /// </summary>
        public Variable RelatedMembershipControlVariable
        {
            get { return m_RelatedMembershipControlVariable; }
        }

        /// <summary>
        /// Get the API type, but actually it should be always BuffBasedMembershipStart/Stop
        /// </summary>
        public EMSControlAPIType APIFunctionType
        {
            get { return m_APIFunctionType; }
        }

        /// <summary>
        /// Shared by start and stop and by both channels, so all functions of one slot and
        /// configuration resolve to a single status name once the postfix is appended.
        /// </summary>
        internal static string GetMSEnableStatusIdentifier(string slotId)
        {
            // Example: "5" gives "dsftcom_ms_slot_5_enable_status". Callers append the
            // configuration postfix afterwards.
            return "dsftcom_ms_slot_" + slotId + "_enable_status";
        }

        /// <summary>
        /// Get IsMultiChannel
        /// </summary>
        internal bool IsMultiChannel { get; private set;}
    }
    #endregion
}
