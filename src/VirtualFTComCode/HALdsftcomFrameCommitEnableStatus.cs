using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// The HAL dsftcomFrameCommitEnableStatus structure in HAL DFC
    /// </summary>
    internal class HALdsftcomFrameCommitEnableStatus : Typedef
    {
        /// <summary>
        /// the default constructor
        /// </summary>
        /// <param name="type">return value type</param>
        /// <param name="identifier">name of the typedef</param>
        /// <param name="order">declaration oder</param>
        public HALdsftcomFrameCommitEnableStatus(DataType type, String identifier, int order)
            : base(type, identifier, order)
        {
        }
    }
}
