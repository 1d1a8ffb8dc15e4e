namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements Code Generator class for defining a particular function
  /// </summary>
  internal class DataManipulationAPI : Function
  {
    #region private fields

    /// <summary>
    /// The kind is set only in the constructor and has no setter.
    /// </summary>
    private EDataManipulationAPIType m_APIFunctionType;
    /// <summary>
    /// Stays null until it is assigned, so a function with no linked control function keeps null
    /// here.
    /// </summary>
    private DataManipulationAPI m_RelatedManipulationControlAPIFunction;
    #endregion



    /// <summary>
    /// Constructor to create a new object of the Code Generator class for defining a particular function
    /// </summary>
    /// <param name="type">Specifies the type of the element (e.g. union for create a union)</param>
    /// <param name="identifier">The identifier of the element</param>
    /// <param name="order">Specifies a cardinal number for sorting the elements (e.g. 1. first created function, 2. second created function ...)</param>
    /// <param name="APIFunctionType">Specifies the type of the function (e.g. API Function for an cluster or Trigger Function for an LPDU for Trigger this defined API</param>
    public DataManipulationAPI(DataType type, string identifier, int order, torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.EDataManipulationAPIType APIFunctionType)
      : base(type, identifier, order)
    {
      m_APIFunctionType = APIFunctionType;
    }

    /// <summary>
    /// Specifies the type of the function used for Code Generation
    /// </summary>
    /// <returns> the ApiFunctionType</returns>
    public EDataManipulationAPIType APIFunctionType
    {
      get { return this.m_APIFunctionType; }
    }

    /// <summary>
    /// data manipulation control function
    /// </summary>
    /// <returns> the data manipulation control function</returns>
    internal DataManipulationAPI RelatedManipulationControlAPIFunction
    {
      // The link goes one way only; setting it does not set any link back on the control function.
      get { return this.m_RelatedManipulationControlAPIFunction; }
      set { this.m_RelatedManipulationControlAPIFunction = value; }
    }
  }
}
