/*
 * A Function variant for slot-control APIs that records which kind of slot-control API it is and
 * the name of a slot-enable status variable. Both values are set only in the constructor and are
 * exposed read-only.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class FTComSlotEnableAPI : Function
    {

        #region Constructor(s)
        /// <summary>
        /// Type, identifier and order go to Function; the other two arguments are stored unchanged.
        /// </summary>
        public FTComSlotEnableAPI(DataType type, string identifier, int order, ESlotControlAPIType APIFunctionType, string slotEnableStatusVariableName)
            :base(type,identifier,order)
        {
            this.m_APIFunctionType = APIFunctionType;
            this.m_slotEnableStatusVariableName = slotEnableStatusVariableName;
        }
        #endregion
        
        #region Public Methods
        public ESlotControlAPIType APIFunctionType
        {
            get { return m_APIFunctionType; }
        }
        public string SlotEnableStatusVariableName
        {
            get { return m_slotEnableStatusVariableName; }
        }
        #endregion

        #region Private/Internal Variables
        private ESlotControlAPIType m_APIFunctionType;
        private string m_slotEnableStatusVariableName;
        #endregion
    }
}
