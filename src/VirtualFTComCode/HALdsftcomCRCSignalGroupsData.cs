/*
 * A Structure subclass that keeps references to eight Variable members, each behind its own
 * get/set property.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{ 
    internal class HALdsftcomCRCSignalGroupsData : Structure
    {
        private Variable data_offset;
        private Variable counter_offset;
        private Variable crc_offset;
        private Variable max_delta_counter_init;
        private Variable data_length; 
        private Variable data_id_array;
        private Variable category;
        private Variable data_id_mode;


        /// <summary>
        /// Every member reference is null until its property is set.
        /// </summary>
        public HALdsftcomCRCSignalGroupsData(string identifier, int order) : base(identifier, order)
        {
        }

        /// <summary>
        /// Setting these properties does not register the variable as a field. The inherited
        /// GenerateDeclaration therefore lists only variables that were passed to AddField, whether
        /// or not they are also held here.
        /// </summary>
        public Variable DataOffset { get { return data_offset; } set { data_offset = value; } }

        public Variable CounterOffset { get { return counter_offset; } set { counter_offset = value; } }

        public Variable CrcOffset { get { return crc_offset; }  set { crc_offset = value; } }

        public Variable MaxDeltaCounterInit { get { return max_delta_counter_init; } set { max_delta_counter_init = value; } }

        public Variable DataLength { get { return data_length; } set { data_length = value; } }

        public Variable DataIdArray { get { return data_id_array; } set { data_id_array = value; } }

        public Variable Category { get { return category; } set { category = value; } }

        public Variable DataIdMode { get { return data_id_mode; } set { data_id_mode = value; } }  
    }
}
