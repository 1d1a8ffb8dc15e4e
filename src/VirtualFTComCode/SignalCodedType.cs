
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  /// <summary>
  /// signal coded type datastructure
  /// </summary>
  internal class SignalCodedType : Typedef
  {
    /// <summary>
    /// Adds no members to Typedef; the constructor only forwards type, identifier and order.
    /// </summary>
    public SignalCodedType(DataType type, string identifier, int order) : base(type, identifier, order)
    {

    }
  }
}
