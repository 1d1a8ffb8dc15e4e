/*
 * Describes a generated control structure for data element manipulation whose five field
 * properties each hold a Variable. Every setter stores the variable and also passes it to AddField
 * of the Structure base. The order in which the setters run is therefore the order in which
 * AddField sees the fields. Setting one property twice calls AddField twice, once with each value.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class dsftcomDataElementManipulationControl : Structure
    {
        #region Constructor(s)

        public dsftcomDataElementManipulationControl(string identifier, int order)
            : base(identifier, order)
        {
        }

        #endregion

        #region Variables

        private Variable source_switch;
        private Variable countdown;
        private Variable last_valid_source_switch;
        private Variable last_non_timer_source_switch;
        private Variable manipulation_data;

        internal Variable SourceSwitch
        {
            get { return source_switch; }
            set { source_switch = value; AddField(value);}
        }
        internal Variable Countdown
        {
            get { return countdown; }
            set { countdown = value; AddField(value);}
        }
        internal Variable LastValidSourceSwitch
        {
            get { return last_valid_source_switch; }
            set { last_valid_source_switch = value; AddField(value);}
        }
        internal Variable LastNonTimerSourceSwitch
        {
            get { return last_non_timer_source_switch; }
            set { last_non_timer_source_switch = value; AddField(value);}
        }
        internal Variable ManipulationData
        {
            get { return manipulation_data; }
            set { manipulation_data = value; AddField(value);}
        }
        
        #endregion
    }
}
