using System.Collections.Generic;
using System.Linq;

using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel;
using TorneTec.Hbc.Data;

using EObjectKind = TorneTec.Hbc.Data.EObjectKind;
using EEnumValue = torneTec.FlexRayMM.AbstractGenerator.EEnumValue;


namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// The LPDUVariable class inherited from the generic Variable class to
    /// support more specific information of LPDU code element.
    /// </summary>
    internal class LPDUVariable : Variable
    {
        /// <summary>
        /// Stores the related LPDU IObjectBase instance.
        /// </summary>
        private IObjectBase m_RelatedLPDU;

        /// <summary>
        /// RelatedCCVariables
        /// </summary>
        private IDictionary<string, Variable> m_RelatedCCVariables;

        /// <summary>
        /// RelatedLPDUPack
        /// </summary>
        private LPDURelatedAPI m_RelatedLPDUPack;
        /// <summary>
        /// RelatedLPDUUnpack
        /// </summary>
        private LPDURelatedAPI m_RelatedLPDUUnpack;

        /// <summary>
        /// RelatedCommitConditionCheck
        /// </summary>
        private LPDURelatedAPI m_RelatedCommitConditionCheck;

        /// <summary>
        /// RelatedSlotSWEnable
        /// </summary>
        private IList<Function> m_RelatedSlotSWEnable;

        /// <summary>
        /// RelatedSlotSWDisable
        /// </summary>
        private IList<Function> m_RelatedSlotSWDisable;

        /// <summary>
        /// ControlVariables
        /// </summary>
        private IList<Variable> m_ControlVariables;

        /// <summary>
        /// StatusVariables
        /// </summary>
        private IList<Variable> m_StatusVariables;

        #region LPDU + TC

        /// <summary>
        /// m_RelatedTaskChainCounterValue
        /// </summary>
        private IDictionary<string, uint> m_RelatedTaskChainCounterValue;
        #endregion LPDU + TC

        #region LPDU + IPDU

        /// <summary>
        /// m_IPDUVariables
        /// </summary>
        private IList<FrameVariable> m_IPDUVariables;

        #endregion

        #region FIBEX DataModel

        /// <summary>
        /// m_Direction
        /// </summary>
        private EDirection m_Direction;

        /// <summary>
        /// m_TwinLPDU
        /// </summary>
        private LPDUVariable m_TwinLPDU;

        /// <summary>
        /// m_SecondChannelTwinLPDU
        /// </summary>
        private LPDUVariable m_SecondChannelTwinLPDU;
        #endregion


        /// <summary>
        /// Access to original FlexRay API classes.
        /// </summary>
        private BDASAccessors m_accessorObj;

        /// <summary>
        /// The constructor of LPDUVariable.
        /// </summary>
        /// <param name="type">The base type of this variable.</param>
        /// <param name="identifier">The identifier of this variable.</param>
        /// <param name="order">The order of this variable.</param>
        /// <param name="relatedLPDU">The related LPDU IObjectBase instance.</param>
        public LPDUVariable(DataType type, string identifier, int order, IObjectBase relatedLPDU, BDASAccessors accessorObj)
            : base(type, identifier, order)
        {
            // Every collection is created here, so the collection getters below never return null,
            // even for an LPDU that ends up with no controls, statuses, IPDUs or slot functions.
            m_RelatedLPDU = relatedLPDU;
            m_ControlVariables = new List<Variable>();
            m_StatusVariables = new List<Variable>();
            m_IPDUVariables = new List<FrameVariable>();
            m_RelatedTaskChainCounterValue = new Dictionary<string, uint>();
            m_RelatedCCVariables = new Dictionary<string, Variable>();
            m_RelatedSlotSWEnable = new List<Function>();
            m_RelatedSlotSWDisable = new List<Function>();
            // CompareTo reads slot, base cycle and repetition through this accessor, so it must be
            // the same one used to build the configuration that relatedLPDU comes from.
            m_accessorObj = accessorObj;
        }
        
        /// <summary>
        /// Gets the related LPDU IObjectBase instance.
        /// </summary>
        public IObjectBase RelatedLPDU
        {
            // Used by CompareTo on both operands to find the first ECU LPDU reference, which holds
            // the slot and cycle data.
            get { return this.m_RelatedLPDU; }
        }

        /// <summary>
        /// Gets the RelatedSlotSWEnable
        /// </summary>
        public IList<Function> RelatedSlotSWEnable
        {
            // Filled by callers after construction. The list object stays the same for the
            // lifetime of the variable.
            get { return this.m_RelatedSlotSWEnable; }
        }

        /// <summary>
        /// Gets the RelatedSlotSWDisable
        /// </summary>
        public IList<Function> RelatedSlotSWDisable
        {
            get { return this.m_RelatedSlotSWDisable; }
        }

        /// <summary>
        /// Gets the ControlVariables
        /// </summary>
        public IList<Variable> ControlVariables
        {
            get { return this.m_ControlVariables; }
        }

        /// <summary>
        /// Gets the StatusVariables
        /// </summary>
        public IList<Variable> StatusVariables
        {
            get { return this.m_StatusVariables; }
        }

        /// <summary>
        /// Gets the RelatedTaskChainCounterValue
        /// </summary>
        public IDictionary<string, uint> RelatedTaskChainCounterValue
        {
            // Keyed by string, so adding a key that is already present through Add throws; writing
            // through the indexer overwrites it.
            get { return m_RelatedTaskChainCounterValue; }
        }


        /// <summary>
        /// Gets or sets the related LPDUPack
        /// </summary>
        public LPDURelatedAPI RelatedLPDUPack
        {
            // Null until a caller assigns it. Nothing in this class creates the pack, unpack or
            // commit-check API.
            set { this.m_RelatedLPDUPack = value; }
            get { return this.m_RelatedLPDUPack; }
        }

        /// <summary>
        /// Gets or sets the RelatedLPDUUnpack
        /// </summary>
        public LPDURelatedAPI RelatedLPDUUnpack
        {
            set { this.m_RelatedLPDUUnpack = value; }
            get { return this.m_RelatedLPDUUnpack; }
        }

        /// <summary>
        /// Gets or sets RelatedCommitConditionCheck
        /// </summary>
        public LPDURelatedAPI RelatedCommitConditionCheck
        {
            set { this.m_RelatedCommitConditionCheck = value; }
            get { return this.m_RelatedCommitConditionCheck; }
        }

        /// <summary>
        /// Unlike the other collections this one can be replaced as a whole, so a caller holding
        /// the old dictionary will not see later changes.
        /// </summary>
        public IDictionary<string, Variable> RelatedCCVariables
        {
            get { return this.m_RelatedCCVariables; }
            set { this.m_RelatedCCVariables = value; }
        }


        #region LPDU + IPDU

        /// <summary>
        /// Gets  IPDUVariables
        /// </summary>
        public IList<FrameVariable> IPDUVariables
        {
            get { return m_IPDUVariables; }
        }

        #endregion

        #region FIBEX DataModel

        /// <summary>
        /// Gets or sets m_Direction
        /// </summary>
        public EDirection GlobalDirection
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// <summary>
        /// Gets or sets m_TwinLPDU
        /// </summary>
        public LPDUVariable TwinLPDU
        {
            // Null until linked. The link is one-way unless the twin is given this variable as
            // well.
            get { return m_TwinLPDU; }
            set { m_TwinLPDU = value; }
        }

        /// <summary>
        /// Gets or sets m_SecondChannelTwinLPDU
        /// </summary>
        public LPDUVariable SecondChannelTwinLPDU
        {
            // Null when no twin on the second channel has been assigned.
            get { return m_SecondChannelTwinLPDU; }
            set { m_SecondChannelTwinLPDU = value; }
        }


        #endregion

        /// <summary>
        /// Compare with other objects.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>The compare result.</returns>
        public override int CompareTo(object obj)
        {
            // Orders LPDU variables ascending by slot id, then by base cycle, then by cycle
            // repetition. Example: slot 3/base 0 sorts before slot 3/base 2, which sorts before
            // slot 5/base 0. Non-LPDU objects fall back to the base comparison.
            int result = 0;
            if (obj is LPDUVariable)
            {
                LPDUVariable objLPDUVar = (LPDUVariable)obj;
                IObjectBase objLPDU = objLPDUVar.RelatedLPDU;
                // First() throws when the LPDU has no ECU LPDU reference, and each .Value below
                // throws when the value is unset. Sorting therefore requires every LPDU in the
                // list to carry slot, base cycle and repetition.
                IObjectBase objLPDUTemp = m_accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(objLPDU).First();
                int objSlotId = m_accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(objLPDUTemp).Value;
                int objBaseCycle = m_accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(objLPDUTemp).Value;
                int objCycleRepetition = m_accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(objLPDUTemp).Value;
                // The same lookup is repeated for this instance. Only the first referenced ECU
                // LPDU is used, so further references do not affect the order.
                objLPDU = this.RelatedLPDU;
                objLPDUTemp = m_accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(objLPDU).First();
                int thisSlotId = m_accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(objLPDUTemp).Value;
                int thisBaseCycle = m_accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(objLPDUTemp).Value;
                int thisCycleRepetition = m_accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(objLPDUTemp).Value;
                // A larger value on the other object means this instance sorts first.
                if (objSlotId > thisSlotId)
                {
                    result = -1;
                }
                else if (objSlotId < thisSlotId)
                {
                    result = 1;
                }
                // Base cycle only breaks ties on slot id.
                if (result == 0)
                {
                    if (objBaseCycle > thisBaseCycle)
                    {
                        result = -1;
                    }
                    else if (objBaseCycle < thisBaseCycle)
                    {
                        result = 1;
                    }
                }
                // Repetition only breaks ties on both slot id and base cycle. Full equality yields
                // 0, and a sort may then place the two items in either order.
                if (result == 0)
                {
                    if (objCycleRepetition > thisCycleRepetition)
                    {
                        result = -1;
                    }
                    else if (objCycleRepetition < thisCycleRepetition)
                    {
                        result = 1;
                    }
                }
            }
            else
            {
                result = base.CompareTo(obj);
            }
            return result;
        }
    }
}
