namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  /// <summary>
  /// Represents the hardware specific type for a hal indication state.
  /// </summary>
  internal class HALdsftcomMsgStatus : Typedef
  {
    /// <summary>
    /// Creates a new instance of the HALdsftcomMsgStatus class.
    /// </summary>
    /// <param name="type">The type of this typedef.</param>
    /// <param name="identifier">the name of this typedef</param>
    /// <param name="order">the order number of this typedef definition</param>
    public HALdsftcomMsgStatus(DataType type, string identifier, int order)
      : base(type, identifier, order)
    {
    }
  }
}
