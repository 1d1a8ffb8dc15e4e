/*
 * A Structure subclass that keeps named references to nine Variable members, each read and
 * replaced through its own property.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class HALdsftcomCRCFrameData : Structure {
        private Variable num_crc_signal_groups;
        private Variable crc_signal_groups;
        private Variable slot_id;
        private Variable base_cycle;
        private Variable cycle_repetition;
        private Variable data;
        private Variable payload_length;
        private Variable short_name;
        private Variable user_defined_id;

        /// <summary>
        /// Starts with no members, and every member reference stays null until its property is
        /// assigned.
        /// </summary>
        public HALdsftcomCRCFrameData(string identifier, int order) : base(identifier, order) 
        {
        }

        /// <summary>
        /// These properties only store references: assigning one neither calls AddField nor sets
        /// Parent. A member therefore appears in the inherited GenerateDeclaration output only if
        /// it is also added through AddField.
        /// </summary>
        public Variable NumCRCSignalGroups { get { return num_crc_signal_groups; } set { num_crc_signal_groups = value; } }

        public Variable CRCSignalGroups { get { return crc_signal_groups; } set { crc_signal_groups = value; } }

        public Variable SlotId { get { return slot_id; } set { slot_id = value; } }

        public Variable BaseCycle { get { return base_cycle; } set { base_cycle = value; } }

        public Variable CycleRepetition { get { return cycle_repetition; } set { cycle_repetition = value; } }

        public Variable Data { get { return data; } set { data = value; } }

        public Variable PayloadLength { get { return payload_length; } set { payload_length = value; } }

        public Variable ShortName { get { return short_name; } set { short_name = value; } }

        public Variable UserDefinedId { get { return user_defined_id; } set { user_defined_id = value; } }
    }
}
