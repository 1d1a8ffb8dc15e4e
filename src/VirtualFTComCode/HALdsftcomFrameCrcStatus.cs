namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements Code Generator class for defining a particular enumeration
  /// </summary>
  internal class HALdsftcomFrameCrcStatus : Typedef
  {
    /// <summary>
    /// Constructor to create a new object of the Code Generator class for defining a particular enumeration
    /// </summary>
    /// <param name="type">Specifies the type of the element (e.g. union for create a union)</param>
    /// <param name="identifier">The identifier of the element</param>
    /// <param name="order">Specifies a cardinal number for sorting the elements (e.g. 1. first created enumeration, 2. second created enumeration, )</param>
    public HALdsftcomFrameCrcStatus(DataType type, string identifier, int order)
      : base(type, identifier, order)
    {
    }
  }
}
