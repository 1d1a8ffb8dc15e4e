using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Task dsftcomCRCManipulationData in HIL API
    /// </summary>
    internal class dsftcomCRCManipulationData : Structure
    {
        /// <summary>
        /// Constant CRC Type
        /// </summary>
        private Variable constant_crc_type;

        /// <summary>
        /// Dynamic CRC Type
        /// </summary>
        private Variable dynamic_crc_type;

        /// <summary>
        /// Constant CRC Enable Flag
        /// </summary>
        private Variable constant_crc_enable;

        /// <summary>
        /// Dynamic CRC Enable Flag
        /// </summary>
        private Variable dynamic_crc_enable;
         
        /// <summary>
         /// Construktor
         /// </summary>
         /// <param name="identifier">indentifier of the variable</param>
         /// <param name="order">relative order in file</param>
         public dsftcomCRCManipulationData(String identifier, int order)
             : base(identifier, order)
        {
            
        }

        /// <summary>
        /// Constant CRC Type Property
        /// </summary>
        internal Variable ConstantCRCType
        {
            get { return this.constant_crc_type; }
            // Each setter also appends the value as a structure field, so the order in which the
            // four properties are set is the field order; setting one twice adds a second field.
            set { this.constant_crc_type = value; AddField(value); }
        }
        /// <summary>
        /// Dynamic CRC Type Property
        /// </summary>
        internal Variable DynamicCRCType
        {
            get { return this.dynamic_crc_type; }
            set { this.dynamic_crc_type = value; AddField(value); }
        }
        /// <summary>
        /// Constant CRC Enable Flag
        /// </summary>
        internal Variable ConstantCRCEnable
        {
            get { return this.constant_crc_enable; }
            set { this.constant_crc_enable = value; AddField(value); }
        }
        /// <summary>
        /// Dynamic CRC Enable Flag
        /// </summary>
        internal Variable DynamicCRCEnable
        {
            get { return this.dynamic_crc_enable; }
            set { this.dynamic_crc_enable = value; AddField(value); }
        }

    }
}
