/*
 * Holds the virtual code model as name-keyed dictionaries of functions, macros, variables,
 * structures, typedefs and HAL elements, along with workspace data and generator settings. The
 * constructor creates every dictionary empty. The properties hand out those same instances, so
 * builders add entries straight into the model rather than through methods of this class. A few of
 * the dictionaries are also internal fields that can be reached directly.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  #region Standard using statements
  using System.Collections.Generic;
  #endregion

  #region Private Using statements
  #endregion

  /// <summary>
  /// Implements virtual FTCOM code class that includes the information about the functions, variables, structures, enumerations, macros, ...
  /// which should be used by hal, target and simulation for generating FTCom API
  /// </summary>
  internal class VirtualFTComCode
  {
    #region private fields

    internal IDictionary<string, Function> m_APIContainer;
    private IDictionary<string, Define> m_MacroAPIContainer;
    internal IDictionary<string, Variable> m_VariablesContainer;
    internal IDictionary<string, Structure> m_StructuresContainer;
    private IDictionary<string, Typedef> m_TypeDefsContainer;
    private IDictionary<string, Define> m_MacrosContainer;
    private IDictionary<string, Define> m_ConfigMacrosContainer;
    /// <summary>
    /// HAL elements are keyed by identifier. Builders look up types such as UInt8, UInt32,
    /// rtlib_int_status_t and dsftcomRawAccessStatus here and cast them to DataType or Typedef, so
    /// those keys must be present before any raw-access API is built.
    /// </summary>
    internal IDictionary<string, DeclaredElement> m_HALElements;
    /// <summary>
    /// The settings and both workspace data fields are not set by the constructor; they stay null
    /// until assigned through their properties.
    /// </summary>
    private FTComCodeGeneratorSettings m_GeneratorSettings;
    /// <summary>
    /// PDU mode stays off unless a caller sets the PDUMode property.
    /// </summary>
    private bool m_PDUMode = false;

    private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData m_kMatrixData;
    private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgData m_busCfgData;

    private BDASAccessors m_accessorObj;
    #endregion


    #region public methods
    /// <summary>
    /// Constructor to create a new object of the class
    /// </summary>
    public VirtualFTComCode()
    {
      this.m_HALElements = new Dictionary<string, DeclaredElement>();

      this.m_APIContainer = new Dictionary<string, Function>();
      this.m_MacroAPIContainer = new Dictionary<string, Define>();
      this.m_VariablesContainer = new Dictionary<string, Variable>();
      this.m_StructuresContainer = new Dictionary<string, Structure>();
      this.m_TypeDefsContainer = new Dictionary<string, Typedef>();
      this.m_MacrosContainer = new Dictionary<string, Define>();
      this.m_ConfigMacrosContainer = new Dictionary<string, Define>();

      this.m_HALElements = new Dictionary<string, DeclaredElement>();
    }





    #endregion


    #region public properties

    /// <summary>
    /// Each container property returns the live dictionary rather than a copy, so entries added by
    /// one caller are seen by every other user of this object.
    /// </summary>
    public IDictionary<string, Function> APIContainer
    {
      get { return this.m_APIContainer; }
    }

    public IDictionary<string, Define> MacroAPIContainer
    {
      get { return this.m_MacroAPIContainer; }
    }

    public IDictionary<string, Variable> VariablesContainer
    {
      get { return this.m_VariablesContainer; }
    }

    public IDictionary<string, Structure> StructuresContainer
    {
      get { return this.m_StructuresContainer; }
    }

    public IDictionary<string, Typedef> TypeDefsContainer
    {
      get { return this.m_TypeDefsContainer; }
    }

    public IDictionary<string, Define> MacrosContainer
    {
      get { return this.m_MacrosContainer; }
    }

    public IDictionary<string, Define> ConfigMacrosContainer
    {
      get { return this.m_ConfigMacrosContainer; }
    }

    public IDictionary<string, DeclaredElement> HALElements
    {
      // This property and the internal field refer to the same dictionary, so code that mixes
      // HALElements and m_HALElements reads and writes one set of entries.
      get { return m_HALElements; }
    }


    /// <summary>
    /// Gets or sets the K Matrix Data
    /// </summary>
    public torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData KMatrixData
    {
      get { return m_kMatrixData; }
      set { m_kMatrixData = value; }
    }

    /// <summary>
    /// Gets or sets the bus configuration data.
    /// </summary>
    public torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgData BusCfgData
    {
      get { return m_busCfgData; }
      set { m_busCfgData = value; }
    }




    /// <summary>
    /// Gets or sets the FTCom code generator settings
    /// </summary>
    public FTComCodeGeneratorSettings GeneratorSettings
    {
      get { return this.m_GeneratorSettings; }
      set { this.m_GeneratorSettings = value; }
    }


    public bool PDUMode
    {
      get { return this.m_PDUMode; }
      set { this.m_PDUMode = value; }
    }


    #endregion


  }
}
