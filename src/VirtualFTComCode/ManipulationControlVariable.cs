/*
 * Provides variable and structure types for the generated FTCom code model.
 * ManipulationControlVariable is a Variable that can also carry a reference to a related HIL port
 * object. dsftcomPDUUpdateBitManipulationData is a Structure with five Variable members, and each
 * of its setters both stores the value and passes it to AddField, so the structure gains a member
 * only when that property is assigned.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;

    /// <summary>
    /// Passes type, identifier and order through to Variable unchanged and only adds the HIL port
    /// reference.
    /// </summary>
    class ManipulationControlVariable : Variable
    {
        /// <summary>
        /// Stays null until RelatedHILPort is assigned; nothing in this class sets it.
        /// </summary>
        private TorneTec.Hbc.Data.IObjectBase m_RelatedHILPort;

        public ManipulationControlVariable(DataType type, string identifier, int order)
            : base(type, identifier, order)
        {
        }

        /// <summary>
        /// Gets or Sets the HILPort related to the manipulation control variable.
        /// </summary>
        public TorneTec.Hbc.Data.IObjectBase RelatedHILPort
        {
            get
            {
                return this.m_RelatedHILPort;
            }

            set
            {
                this.m_RelatedHILPort = value;
            }
        }
    }

    /// <summary>
    /// Groups the constant and dynamic value and enable variables used for update-bit manipulation
    /// of a PDU, plus the previous constant-enable state.
    /// </summary>
    class dsftcomPDUUpdateBitManipulationData : Structure
    {
        /// <summary>
        /// All five members are null until their property is set, and the getters return them
        /// without creating anything.
        /// </summary>
        private Variable constant_value;
        private Variable constant_enable;
        private Variable old_constant_enable;
        private Variable dynamic_value;
        private Variable dynamic_enable;

        public dsftcomPDUUpdateBitManipulationData(string identifier, int order)
            : base(identifier, order)
        {
        }

        /// <summary>
        /// Gets or Sets the constant value.
        /// </summary>
        internal Variable ConstantValue
        {
            get
            {
                return this.constant_value;
            }

            set
            {
                // The value is both kept for the getter and registered through AddField; assigning
                // the property again passes the new value to AddField again, and the shown code
                // does not remove the earlier one.
                this.constant_value = value;
                this.AddField(value);
            }
        }

        /// <summary>
        /// Gets or Sets the dynamic value.
        /// </summary>
        internal Variable DynamicValue
        {
            get
            {
                return this.dynamic_value;
            }

            set
            {
                this.dynamic_value = value;
                this.AddField(value);
            }
        }

        /// <summary>
        /// Gets or Sets the constant enable.
        /// </summary>
        internal Variable ConstantEnable
        {
            get
            {
                return this.constant_enable;
            }

            set
            {
                this.constant_enable = value;
                this.AddField(value);
            }
        }

        /// <summary>
        /// Gets or Sets the old_constant_enable.
        /// </summary>
        internal Variable OldConstantEnable
        {
            get
            {
                return this.old_constant_enable;
            }

            set
            {
                this.old_constant_enable = value;
                // Follows the same store-then-AddField pattern as the other setters, so
                // OldConstantEnable becomes a member of the structure only once it has been
                // assigned.
                this.AddField(value);
            }
        }

        /// <summary>
        /// Gets or Sets the dynamic enable.
        /// </summary>
        internal Variable DynamicEnable
        {
            get
            {
                return this.dynamic_enable;
            }

            set
            {
                this.dynamic_enable = value;
                this.AddField(value);
            }
        }
    }
}
