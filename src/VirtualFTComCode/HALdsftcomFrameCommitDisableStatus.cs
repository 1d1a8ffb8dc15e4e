
/*
 * A Typedef subtype with no members of its own; its constructor only forwards type, name and
 * order.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  internal class HALdsftcomFrameCommitDisableStatus : Typedef
  {
    public HALdsftcomFrameCommitDisableStatus(DataType type, string identifier, int order) : base(type, identifier, order)
    {

    }
  }
}
