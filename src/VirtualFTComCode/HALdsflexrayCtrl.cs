/*
 * A Structure that adds nothing beyond the base identifier and order.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class HALdsflexrayCtrl : Structure
    {
        public HALdsflexrayCtrl(string identifier, int order) : base(identifier, order) { }
    }
}
