
/*
 * Describes a generated status function. The Function base holds its return type, name and order,
 * and this class adds the kind of status API and its related status variable, both fixed at
 * construction.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  /// <summary>
  /// FTCom Status APi datastructure
  /// </summary>
  internal class FTComStatusAPI : Function
  {
    private EFTComStatusAPIType m_APIFunctionType;

    private Variable m_RelatedStatusVariable;

    /// <summary>
    /// Both values are stored as given and exposed only through the read-only properties below.
    /// </summary>
    public FTComStatusAPI(DataType type, string identifier, int order, EFTComStatusAPIType APIFunctionType, Variable relatedStatusVariable) : base(type, identifier, order)
    {
      m_APIFunctionType = APIFunctionType;

      m_RelatedStatusVariable = relatedStatusVariable;
    }

    public Variable RelatedStatusVariable
    {
      get { return m_RelatedStatusVariable; }
    }

    public EFTComStatusAPIType APIFunctionType
    {
      get { return m_APIFunctionType; }
    }
  }
}
