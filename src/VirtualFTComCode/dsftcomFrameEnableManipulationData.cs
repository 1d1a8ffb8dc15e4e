namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements Code Generator class for defining a particular structure
  /// </summary>
  internal class dsftcomFrameEnableManipulationData : Structure
  {

    #region private fields

    /// <summary>
    /// Each setter also calls AddField, so the generated structure lists its fields in the order
    /// the properties are assigned, not in the order they are declared.
    /// </summary>
    private Variable constant_enable;
    private Variable constant_switch_code;
    private Variable last_valid_constant_switch_code;
    private Variable dynamic_enable;
    private Variable dynamic_switch_code;
    private Variable last_valid_dynamic_switch_code;


    #endregion

    #region constructor

    /// <summary>
    /// Constructor to create a new object of the Code Generator class for defining a particular structure
    /// </summary>
    /// <param name="identifier">The identifier of the element</param>
    /// <param name="order">Specifies a cardinal number for sorting the elements (e.g. 1. first created structure, 2. second created structure, )</param>
    public dsftcomFrameEnableManipulationData(string identifier, int order)
      : base(identifier, order)
    {
    }


    #endregion


    #region internal properties

    internal Variable ConstantEnable
    {
      get { return this.constant_enable; }
      // Assigning the same property twice adds the field a second time, unless AddField itself
      // rejects duplicates.
      set
      {
        this.constant_enable = value;
        base.AddField(value);
      }
    }

    internal Variable DynamicEnable
    {
      get { return this.dynamic_enable; }
      set
      {
        this.dynamic_enable = value;
        base.AddField(value);
      }
    }

    internal Variable ConstantSwitchCode
    {
      get { return this.constant_switch_code; }
      set
      {
        this.constant_switch_code = value;
        base.AddField(value);
      }
    }

    /// <summary>
    /// The last valid switch codes are kept next to the current ones, one pair each for constant
    /// and dynamic manipulation.
    /// </summary>
    internal Variable LastValidConstantSwitchCode
    {
      get { return this.last_valid_constant_switch_code; }
      set
      {
        this.last_valid_constant_switch_code = value;
        base.AddField(value);
      }
    }

    internal Variable DynamicSwitchCode
    {
      get { return this.dynamic_switch_code; }
      set
      {
        this.dynamic_switch_code = value;
        base.AddField(value);
      }
    }

    internal Variable LastValidDynamicSwitchCode
    {
      get { return this.last_valid_dynamic_switch_code; }
      set
      {
        this.last_valid_dynamic_switch_code = value;
        base.AddField(value);
      }
    }
    #endregion

  }
}
