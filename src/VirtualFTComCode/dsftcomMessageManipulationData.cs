namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// This class extends the Structure class. It represents a message manipulation structure used in DS FTCOM in the virtual code.
    /// </summary>
    internal class dsftcomMessageManipulationData : Structure
    {
        /// <summary>
        /// Each field stays null until its property is set, and the getter returns null until then.
        /// </summary>
        private Variable constant_value = null;
        private Variable dynamic_value = null;
        private Variable constant_status = null;
        private Variable dynamic_status = null;

        private DataType m_DataType;
        private DataType m_MessageDataType;

        /// <summary>
        /// Initializes a dsftcomMessageManipulationData object with specified data.
        /// </summary>
        public dsftcomMessageManipulationData(string identifier, int order, DataType dataType, DataType messageDataType)
            : base(identifier, order)
        {
            // Kept apart from messageDataType because the value provider's type and the message
            // API's type may differ.
            m_DataType = dataType;
            m_MessageDataType = messageDataType;
        }

        /// <summary>
        /// Gets or sets the ConstantValue variable.
        /// </summary>
        internal Variable ConstantValue
        {
            get { return constant_value; }
            set
            {
                // Every set also calls AddField, so setting a property twice adds the variable to
                // the structure twice.
                constant_value = value;
                // The structure's field order follows the order in which these properties are set,
                // not the order the fields are declared.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the DynamicValue variable.
        /// </summary>
        internal Variable DynamicValue
        {
            get { return dynamic_value; }
            set
            {
                dynamic_value = value;
                // As with ConstantValue, each set adds another field, so a second set does not
                // replace the first.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the ConstantStatus variable.
        /// </summary>
        internal Variable ConstantStatus
        {
            get { return constant_status; }
            set
            {
                constant_status = value;
                // Each set adds another field, so this setter should be called once per instance.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the DynamicStatus variable.
        /// </summary>
        internal Variable DynamicStatus
        {
            get { return dynamic_status; }
            set
            {
                dynamic_status = value;
                // Each set adds another field, so this setter should be called once per instance.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets the data type of the ValueProvider.
        /// </summary>
        internal DataType DataType
        {
            get { return m_DataType; }
        }

        /// <summary>
        /// Gets the data type of the dsftcom Message API.
        /// </summary>
        internal DataType MessageDataType
        {
            get { return m_MessageDataType; }
        }
    }

    /// <summary>
    /// This class extends the Structure class. It represents a frame commit manipulation structure used in DS FTCOM in the virtual code.
    /// </summary>
    internal class dsftcomFrameCommitManipulationData : Structure
    {
        /// <summary>
        /// Each field stays null until its property is set; each setter also adds the variable as a
        /// structure field.
        /// </summary>
        private Variable constant_commit = null;
        private Variable constant_switch_code = null;
        private Variable last_valid_constant_switch_code = null;
        private Variable dynamic_commit = null;
        private Variable dynamic_switch_code = null;
        private Variable last_valid_dynamic_switch_code = null;

        /// <summary>
        /// Initializes a dsftcomFrameCommitManipulationData object with specified data.
        /// </summary>
        public dsftcomFrameCommitManipulationData(string identifier, int order)
            : base(identifier, order)
        {
        }

        /// <summary>
        /// Gets or sets the ConstantCommit variable.
        /// </summary>
        internal Variable ConstantCommit
        {
            get { return constant_commit; }
            set
            {
                constant_commit = value;
                // Field order in the generated structure follows the order in which the setters
                // are called.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the DynamicCommit variable.
        /// </summary>
        internal Variable DynamicCommit
        {
            get { return dynamic_commit; }
            set
            {
                dynamic_commit = value;
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the ConstantSwitchCode variable.
        /// </summary>
        internal Variable ConstantSwitchCode
        {
            get { return constant_switch_code; }
            set
            {
                constant_switch_code = value;
                // Each set adds another field, so each property should be set once per instance.
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the LastValidConstantSwitchCode variable.
        /// </summary>
        internal Variable LastValidConstantSwitchCode
        {
            get { return last_valid_constant_switch_code; }
            set
            {
                // The last valid switch code is its own field, kept beside ConstantSwitchCode.
                last_valid_constant_switch_code = value;
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the DynamicSwitchCode variable.
        /// </summary>
        internal Variable DynamicSwitchCode
        {
            get { return dynamic_switch_code; }
            set
            {
                dynamic_switch_code = value;
                AddField(value);
            }
        }

        /// <summary>
        /// Gets or sets the LastValidDynamicSwitchCode variable.
        /// </summary>
        internal Variable LastValidDynamicSwitchCode
        {
            get { return last_valid_dynamic_switch_code; }
            set
            {
                // Each set adds another field, so each property should be set once per instance.
                last_valid_dynamic_switch_code = value;
                AddField(value);
            }
        }
    }

    /// <summary>
    /// This class extends the Function class. It represents a inserted API function.
    /// </summary>
    internal class SignalRelatedAPI : Function
    {
        //correlated message variable.
        private MessageVariable m_RelatedMessageVariable = null;
        //one of the message manipulation APIs
        private ESignalRelatedAPIType m_APIFunctionType;

        /// <summary>
        /// Initializes a new instance of the SignalRelatedAPI class.
        /// </summary>
        public SignalRelatedAPI(DataType type, string identifier, int order, ESignalRelatedAPIType APIFunctionType, MessageVariable relatedMessageVariable)
            : base(type, identifier, order)
        {
            // May be null when no message variable is passed, and RelatedMessageVariable then
            // returns null.
            m_APIFunctionType = APIFunctionType;
            m_RelatedMessageVariable = relatedMessageVariable;
        }

        /// <summary>
        /// Gets the correlated message cache variable related to this API.
        /// </summary>
        public MessageVariable RelatedMessageVariable
        {
            get { return m_RelatedMessageVariable; }
        }

        /// <summary>
        /// Gets the API function type.
        /// </summary>
        public ESignalRelatedAPIType APIFunctionType
        {
            get { return m_APIFunctionType; }
        }
    }


}
