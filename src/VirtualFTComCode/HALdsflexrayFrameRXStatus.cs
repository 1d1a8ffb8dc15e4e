namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements Code Generator class for defining a particular structure
  /// </summary>
  internal class HALdsflexrayFrameRXStatus : Structure
  {

    #region private fields

    /// <summary>
    /// Unlike structures whose setters call AddField, these setters only store the variable. The
    /// fields are not added to the structure's field list here.
    /// </summary>
    private Variable cc_not_synchronized;
    private Variable access_error;
    private Variable bviol;
    private Variable syntax_error;
    private Variable content_error;
    private Variable empty_slot;
    private Variable crc_nok;
    /// <summary>
    /// The reserved members are kept so the layout has positions for bits that are not used.
    /// </summary>
    private Variable reserved_1;
    private Variable vce;
    private Variable null_frame_rcv;
    private Variable reserved_2;


    #endregion

    #region constructor

    /// <summary>
    /// Constructor to create a new object of the Code Generator class for defining a particular structure
    /// </summary>
    /// <param name="identifier">The identifier of the element</param>
    /// <param name="order">Specifies a cardinal number for sorting the elements (e.g. 1. first created structure, 2. second created structure, )</param>
    public HALdsflexrayFrameRXStatus(string identifier, int order)
      : base(identifier, order)
    {
    }


    #endregion


    #region internal properties

    internal Variable CCNotSynchronized
    {
      get { return this.cc_not_synchronized; }
      set { this.cc_not_synchronized = value; }
    }

    internal Variable AccessError
    {
      get { return this.access_error; }
      set { this.access_error = value; }
    }

    internal Variable Bviol
    {
      get { return this.bviol; }
      set { this.bviol = value; }
    }

    internal Variable SyntaxError
    {
      get { return this.syntax_error; }
      set { this.syntax_error = value; }
    }

    internal Variable ContentError
    {
      // The space after "this." is legal C# and still refers to content_error.
      get { return this. content_error; }
      set { this. content_error = value; }
    }

    internal Variable EmptySlot
    {
      get { return this.empty_slot; }
      set { this.empty_slot = value; }
    }

    internal Variable CrcNok
    {
      get { return this.crc_nok; }
      set { this.crc_nok = value; }
    }

    internal Variable Reserved1
    {
      get { return this.reserved_1; }
      set { this.reserved_1 = value; }
    }

    internal Variable Vce
    {
      get { return this.vce; }
      set { this.vce = value; }
    }

    internal Variable NullFrameRcv
    {
      get { return this.null_frame_rcv; }
      set { this.null_frame_rcv = value; }
    }

    internal Variable Reserved2
    {
      get { return this.reserved_2; }
      set { this.reserved_2 = value; }
    }
    #endregion

  }
}
