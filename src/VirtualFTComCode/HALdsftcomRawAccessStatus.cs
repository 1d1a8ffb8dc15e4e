/*
 * A Typedef that adds nothing, so it declares as "typedef Base Name;".
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class HALdsftcomRawAccessStatus :Typedef 
    {
        public HALdsftcomRawAccessStatus(DataType type, string identifier, int order) : base(type, identifier, order)
        {
            
        }
    }
}
