namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  using System.Collections.Generic;
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements Code Generator class for defining a particular function
  /// </summary>
  internal class XCPRelatedAPI : Function
  {
    #region private fields
    /// <summary>
    /// Both related lists start empty in the constructor and are never null. Callers fill them
    /// through the getters because there is no setter.
    /// </summary>
    private IList<FrameVariable> m_RelatedFrameCacheVariables;
    private IList<LPDUVariable> m_RelatedLPDUCacheVariables;
    private EXCPRelatedAPIType m_APIFunctionType;
    #endregion


    /// <summary>
    /// Constructor to create a new object of the Code Generator class for defining a particular function
    /// </summary>
    /// <param name="type">Specifies the type of the element (e.g. union for create a union)</param>
    /// <param name="identifier">The identifier of the element</param>
    /// <param name="order">Specifies a cardinal number for sorting the elements (e.g. 1. first created function, 2. second created function ...)</param>
    /// <param name="APIFunctionType">Specifies the type of the function (e.g. API Function for an cluster or Trigger Function for an LPDU for Trigger this defined API</param>
    public XCPRelatedAPI(DataType type, string identifier, int order, torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EXCPRelatedAPIType APIFunctionType)
      : base(type, identifier, order)
    {
      // The function kind is fixed at construction; the property exposes it only for reading.
      m_APIFunctionType = APIFunctionType;
      m_RelatedFrameCacheVariables = new List<FrameVariable>();
      m_RelatedLPDUCacheVariables = new List<LPDUVariable>();
    }

    /// <summary>
    /// Specifies the type of the function used for Code Generation
    /// </summary>
    /// <returns> the ApiFunctionType</returns>
    public EXCPRelatedAPIType APIFunctionType
    {
      get { return this.m_APIFunctionType; }
    }



    /// <summary>
    /// Gets the frame cache variables related to the function
    /// </summary>
    /// <returns> the related frame cache variables</returns>
    public IList<FrameVariable> RelatedFrameCacheVariables
    {
      // The getter returns the list itself, not a copy, so changes made by callers are seen by the
      // function.
      get { return this.m_RelatedFrameCacheVariables; }
    }

    /// <summary>
    /// Gets the LPDU cache variables related to the function
    /// </summary>
    /// <returns> the related LPDU cache variables</returns>
    public IList<LPDUVariable> RelatedLPDUCacheVariables
    {
      get { return this.m_RelatedLPDUCacheVariables; }
    }
  }
}
