/*
 * Builds, inside a VirtualFTComCode model, the structure types, variables and API function
 * descriptions for manipulating message data, both plain and "AC" manipulation, and the TRC
 * variables derived from them. Control-variable generators register one shared control structure
 * per configuration and add a control variable for each message. Data-variable generators pick the
 * value and optional physical type, reuse or create a matching data structure, create the data
 * variable with its TRC pointer variables, and link it to a typed manipulation API and an internal
 * control API. GenerateTRCAccessVariables marks message fields for TRC by querying the bus
 * configuration, then creates their TRC variables. Every shared item is keyed by a name ending in
 * the configuration-id postfix, so repeated calls reuse it; the control variable of a kind must be
 * generated before the data variable of that kind.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
  using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using TorneTec.Hbc.Data;
  using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
  using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
  using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
  using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

  /// <summary>
  /// Stateless helper: everything it creates is stored in the containers of the VirtualFTComCode
  /// passed to each method, and later calls look items up there by name.
  /// </summary>
  internal static class VirtualDataManipulationBuilder
  {
    #region private helper methods

    /// <summary>
    /// Maps a FIBEX data type enum value to the HAL basic type registered under a fixed key in
    /// virtualCode.HALElements; the 64-bit, string and "other" types use dsftcom-prefixed keys
    /// instead of plain type names.
    /// </summary>
    private static BasicDataType GetHALDataType (VirtualFTComCode.VirtualFTComCode virtualCode, EDataTypes FIBEXdataType)
    {
      switch (FIBEXdataType)
      {
        case EDataTypes.A_INT8:
          return (BasicDataType)virtualCode.HALElements["Int8"];
        case EDataTypes.A_INT16:
          return (BasicDataType)virtualCode.HALElements["Int16"];
        case EDataTypes.A_INT32:
          return (BasicDataType)virtualCode.HALElements["Int32"];
        case EDataTypes.A_INT64:
          return (BasicDataType)virtualCode.HALElements["dsftcom_INT64"];
        case EDataTypes.A_UINT8:
          return (BasicDataType)virtualCode.HALElements["UInt8"];
        case EDataTypes.A_UINT16:
          return (BasicDataType)virtualCode.HALElements["UInt16"];
        case EDataTypes.A_UINT32:
          return (BasicDataType)virtualCode.HALElements["UInt32"];
        case EDataTypes.A_UINT64:
          return (BasicDataType)virtualCode.HALElements["dsftcom_UINT64"];
        case EDataTypes.A_FLOAT32:
          return (BasicDataType)virtualCode.HALElements["Float32"];
        case EDataTypes.A_FLOAT64:
          return (BasicDataType)virtualCode.HALElements["Float64"];
        case EDataTypes.A_ASCIISTRING:
          return (BasicDataType)virtualCode.HALElements["dsftcom_ASCIISTRING"];
        case EDataTypes.A_FIBEX_OTHER:
          return (BasicDataType)virtualCode.HALElements["dsftcom_OTHER"];
      }
      // Any enum value not listed above falls through to a null result, so callers must handle
      // null.
      return null;
    }

    #region GenerateStructure helpers

    /// <summary>
    /// Base name of the AC control structure; callers append the configuration-id postfix, so each
    /// bus configuration gets its own structure.
    /// </summary>
    private static string ACMessageManipulationControlStructName
    {
      get
      {
        return "dsftcomACMessageManipulationControl";
      }
    }

    /// <summary>
    /// Base name of the non-AC control structure, shared by all plain message manipulations of one
    /// configuration.
    /// </summary>
    private static string DataElementManipulationControlStructName
    {
      get
      {
        return "dsftcomDataElementManipulationControl";
      }
    }


    /// <summary>
    /// Builds the AC data structure name from the two flags and the type identifiers. For example,
    /// with a value type T, physical type P, and both flags set, the result is
    /// "dsftcomACMessageValueAndStatusTPManipulation"; with both flags false it is
    /// "dsftcomACMessageTManipulation". The configuration postfix is added by the caller.
    /// </summary>
    private static string ACMessageManipulationDataStructName (DataType dataType, DataType messageDataType, bool generateValue, bool generateStatus)
    {
      string structName = "";
      string dataTypeIdentifier;
      // A physical type is present only when the caller decided the TRC uses physical values;
      // appending its identifier keeps coded-only and coded-plus-physical structures apart.
      if (messageDataType != null)
      {
        dataTypeIdentifier = dataType.Identifier + messageDataType.Identifier;
      }
      else
      {
        dataTypeIdentifier = dataType.Identifier;
      }


      // The four flag combinations below are mutually exclusive, so exactly one assignment takes
      // effect.
      if (generateStatus)
      {
        if (generateValue)
        {
          structName = "dsftcomACMessageValueAndStatus" + dataTypeIdentifier + "Manipulation";
        }
      }

      if (generateStatus && !generateValue)
      {
        structName = "dsftcomACMessageStatus" + dataTypeIdentifier + "Manipulation";
      }


      if (!generateStatus)
      {
        if (generateValue)
        {
          structName = "dsftcomACMessageValue" + dataTypeIdentifier + "Manipulation";
        }
      }

      if (!generateStatus && !generateValue)
      {
        structName = "dsftcomACMessage" + dataTypeIdentifier + "Manipulation";
      }

      return structName;
    }


    /// <summary>
    /// Same naming scheme as the AC variant but with the "dsftcomMessage" prefix. For example,
    /// value type T with status only gives "dsftcomMessageStatusTManipulation". The name must match
    /// the one used when the structure was registered, because lookups are done by this string.
    /// </summary>
    private static string MessageManipulationDataStructName (DataType dataType, DataType messageDataType, bool generateValue, bool generateStatus)
    {
      string structName = "";
      string dataTypeIdentifier;
      if (messageDataType != null)
      {
        dataTypeIdentifier = dataType.Identifier + messageDataType.Identifier;
      }
      else
      {
        dataTypeIdentifier = dataType.Identifier;
      }

      if (generateStatus)
      {
        if (generateValue)
        {
          structName = "dsftcomMessageValueAndStatus" + dataTypeIdentifier + "Manipulation";
        }
      }

      if (generateStatus && !generateValue)
      {
        structName = "dsftcomMessageStatus" + dataTypeIdentifier + "Manipulation";
      }

      if (!generateStatus)
      {
        if (generateValue)
        {
          structName = "dsftcomMessageValue" + dataTypeIdentifier + "Manipulation";
        }
      }

      return structName;
    }
    #endregion

    /// <summary>
    /// corrects the identifier of ports for the purpose of definition of the port unique identifier for the output manipulation variables
    /// the first letter of each word in Identifier is capital. Examples: 
    ///   Struct_ST1 -> StructST1
    ///   struct -> Struct
    ///   Struct -> Struct
    /// </summary>
    /// <param name="Identifier"></param>
    /// <returns></returns>
    private static string CorrectIdentifier (string Identifier)
    {
      StringBuilder builder = new StringBuilder ();
      // next is true at the start and after every underscore, so only the first character of each
      // underscore-separated word is upper-cased. For example, "ac_value" becomes "AcValue";
      // repeated or leading underscores are dropped, and an empty input gives an empty string.
      Boolean next = true;
      foreach (char ch in Identifier)
      {
        if (!ch.Equals ('_'))
        {
          char capitalized = ch;
          if (next)
          {
            // Upper-casing goes through string.ToUpper, which uses the current culture.
            capitalized = ch.ToString ().ToUpper ()[0];
          }
          builder.Append (capitalized);
          next = false;
        }
        else
        {
          next = true;
        }
      }
      return builder.ToString ();
    }

    /// <summary>
    /// Registers the AC control structure once per configuration: seven UInt32 control fields
    /// followed by a volatile void pointer to the per-message data structure. A second call finds
    /// the name already present and does nothing.
    /// </summary>
    private static void GenerateACMessageManipulationControlStructure (VirtualFTComCode.VirtualFTComCode virtualCode)
    {
      BasicDataType dataType = (BasicDataType)virtualCode.HALElements ["UInt32"];

      BasicDataType voidType = (BasicDataType)virtualCode.HALElements ["void"];

      // The postfix must be applied here exactly as in the lookups elsewhere in this class,
      // otherwise those lookups would not find the structure.
      string structName = ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      if (!virtualCode.m_StructuresContainer.ContainsKey (structName))
      {
        Variable field;
        dsftcomACMessageManipulationControl Struct = new dsftcomACMessageManipulationControl (structName, 0);

        field = new Variable (dataType, "source_switch", 0);
        Struct.SourceSwitch = field;

        field = new Variable (dataType, "countdown", 1);
        Struct.Countdown = field;

        field = new Variable (dataType, "ac_behavior", 2);
        Struct.AcBehavior = field;

        field = new Variable (dataType, "last_valid_source_switch", 3);
        Struct.LastValidSourceSwitch = field;

        field = new Variable (dataType, "last_non_timer_source_switch", 4);
        Struct.LastNonTimerSourceSwitch = field;

        field = new Variable (dataType, "last_valid_ac_behavior", 5);
        Struct.LastValidACBehavior = field;

        field = new Variable (dataType, "last_non_timer_ac_behavior", 6);
        Struct.LastNonTimerACBehavior = field;

        // manipulation_data is an untyped volatile pointer, so one control structure type can
        // refer to data structures of any value type.
        field = new Variable (voidType, "manipulation_data", 7);
        field.IsVolatile = true;
        field.IsPointer = true;
        Struct.ManipulationData = field;

        virtualCode.m_StructuresContainer.Add (Struct.Identifier, Struct);
      }
    }

    /// <summary>
    /// Registers the non-AC control structure once per configuration. It carries the source-switch,
    /// countdown and last-switch fields plus the data pointer, but none of the ac_behavior fields.
    /// The field positions are passed exactly as written here.
    /// </summary>
    private static void GenerateMessageManipulationControlStructure (VirtualFTComCode.VirtualFTComCode virtualCode)
    {
      BasicDataType dataType = (BasicDataType)virtualCode.HALElements ["UInt32"];

      BasicDataType voidType = (BasicDataType)virtualCode.HALElements ["void"];

      string structName = DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      if (!virtualCode.m_StructuresContainer.ContainsKey (structName))
      {
        Variable field;
        dsftcomDataElementManipulationControl Struct = new dsftcomDataElementManipulationControl (structName, 0);

        field = new Variable (dataType, "source_switch", 0);
        Struct.SourceSwitch = field;

        field = new Variable (dataType, "countdown", 1);
        Struct.Countdown = field;

        field = new Variable (dataType, "last_valid_source_switch", 3);
        Struct.LastValidSourceSwitch = field;

        field = new Variable (dataType, "last_non_timer_source_switch", 4);
        Struct.LastNonTimerSourceSwitch = field;

        field = new Variable (voidType, "manipulation_data", 7);
        field.IsVolatile = true;
        field.IsPointer = true;
        Struct.ManipulationData = field;

        virtualCode.m_StructuresContainer.Add (Struct.Identifier, Struct);
      }
    }

    /// <summary>
    /// Registers an AC data structure for one combination of value type, physical type and flags,
    /// unless one with the same name already exists. Field order is: the value pair, the status
    /// pair, then the six ac_* fields. For example, with status only, constant_status gets index 0,
    /// dynamic_status 1 and ac_value 2.
    /// </summary>
    private static void GenerateACMessageManipulationDataStructure (VirtualFTComCode.VirtualFTComCode virtualCode, DataType dataType, DataType messageDataType, bool generateValue, bool generateStatus)
    {
      // The name is computed from the original messageDataType (possibly null) before the fallback
      // below, so it matches the name computed later by GenerateACMessageManipulationDataVariable.
      string structName = ACMessageManipulationDataStructName (dataType, messageDataType, generateValue, generateStatus);
      structName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);

      if (!virtualCode.m_StructuresContainer.ContainsKey (structName))
      {
        Variable field;
        int fieldCount = 0;
        BasicDataType dataTypeStatus = (BasicDataType)virtualCode.HALElements ["UInt32"];

        // The structure records the caller's messageDataType, which may be null.
        // GenerateMessageManipulationAPI reads it back to decide whether a physical-value
        // parameter and a result value exist.
        dsftcomACMessageManipulationData Struct = new dsftcomACMessageManipulationData (structName, 0, dataType, messageDataType);
        // Without a physical type, the value fields use the coded value type itself.
        if (messageDataType == null)
        {
          messageDataType = dataType;
        }

        // Value fields take the physical type when there is one; status fields always use UInt32.
        if (generateValue)
        {
          field = new Variable (messageDataType, "constant_value", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.ConstantValue = field;

          field = new Variable (messageDataType, "dynamic_value", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.DynamicValue = field;
        }

        if (generateStatus)
        {
          field = new Variable (dataTypeStatus, "constant_status", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.ConstantStatus = field;

          field = new Variable (dataTypeStatus, "dynamic_status", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.DynamicStatus = field;
        }

        // The ac_* fields always use the coded type, even when the value fields are physical. Only
        // ac_value and ac_offset are flagged for TRC, so they get TRC variables while the start,
        // stop, increment and temporary fields do not.
        field = new Variable (dataType, "ac_value", fieldCount++);
        field.IsUsedForTRC = true;
        Struct.AcValue = field;

        field = new Variable (dataType, "ac_offset", fieldCount++);
        field.IsUsedForTRC = true;
        Struct.AcOffset = field;

        field = new Variable (dataType, "ac_start_value", fieldCount++);
        Struct.AcStartValue = field;

        field = new Variable (dataType, "ac_stop_value", fieldCount++);
        Struct.AcStopValue = field;

        field = new Variable (dataType, "ac_increment", fieldCount++);
        Struct.AcIncrement = field;

        field = new Variable (dataType, "ac_tmp_value", fieldCount++);
        Struct.AcTempValue = field;

        virtualCode.StructuresContainer.Add (Struct.Identifier, Struct);
      }

    }

    /// <summary>
    /// Non-AC counterpart: it holds only the value and status pairs allowed by the flags. Indices
    /// are assigned in order from 0, so a status-only structure has constant_status at 0 and
    /// dynamic_status at 1.
    /// </summary>
    private static void GenerateMessageManipulationDataStructure (VirtualFTComCode.VirtualFTComCode virtualCode, DataType dataType, DataType messageDataType, bool generateValue, bool generateStatus)
    {
      string structName = MessageManipulationDataStructName (dataType, messageDataType, generateValue, generateStatus);
      structName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);

      if (!virtualCode.StructuresContainer.ContainsKey (structName))
      {
        Variable field;
        int fieldCount = 0;
        BasicDataType dataTypeStatus = (BasicDataType)virtualCode.HALElements ["UInt32"];

        // As in the AC variant, the structure keeps the possibly null physical type; only the
        // fields fall back to the coded type.
        dsftcomMessageManipulationData Struct = new dsftcomMessageManipulationData (structName, 0, dataType, messageDataType);
        if (messageDataType == null)
        {
          messageDataType = dataType;
        }

        if (generateValue)
        {
          field = new Variable (messageDataType, "constant_value", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.ConstantValue = field;

          field = new Variable (messageDataType, "dynamic_value", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.DynamicValue = field;
        }

        if (generateStatus)
        {
          field = new Variable (dataTypeStatus, "constant_status", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.ConstantStatus = field;

          field = new Variable (dataTypeStatus, "dynamic_status", fieldCount++);
          field.IsUsedForTRC = true;
          Struct.DynamicStatus = field;
        }

        virtualCode.StructuresContainer.Add (Struct.Identifier, Struct);
      }
    }

    /// <summary>
    /// Returns the internal control API for the requested kind, creating it on first use. It is a
    /// void function with a single volatile pointer parameter to the matching control structure.
    /// </summary>
    private static DataManipulationAPI GenerateMessageManipulationControlInternalFunction (VirtualFTComCode.VirtualFTComCode virtualCode, EDataManipulationAPIType dataManipulationAPIType)
    {
      DataManipulationAPI function;

      string apiName = null;
      Variable controlVar;
      DataType controlType = null;

      BasicDataType voidType = (BasicDataType)virtualCode.HALElements ["void"];

      switch (dataManipulationAPIType)
      {
        case EDataManipulationAPIType.InternalACMessageManipulationControl:
          apiName = "dsftcom_ac_message_manipulation_control";
          // Looks up the control structure by name, so
          // GenerateACMessageManipulationControlStructure or
          // GenerateMessageManipulationControlStructure must already have run for this
          // configuration.
          controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          break;
        case EDataManipulationAPIType.InternalMessageManipulationControl:
          apiName = "dsftcom_message_manipulation_control";
          controlType = virtualCode.StructuresContainer [DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          break;
      }
      // The configuration postfix makes the API name unique per configuration; the same name is
      // used as the cache key below.
      apiName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      if (!virtualCode.APIContainer.ContainsKey (apiName))
      {

        function = new DataManipulationAPI (voidType, apiName, 0, dataManipulationAPIType);
        // The parameter's type is the control structure, and marking it as a volatile pointer
        // makes it a pointer to that structure rather than a copy.
        controlVar = new ManipulationControlVariable (controlType, "pManipulationControl", 0);
        controlVar.IsPointer = true;
        controlVar.IsVolatile = true;
        function.ParametersCollection.Add (controlVar.Identifier, controlVar);

        virtualCode.APIContainer.Add (function.Identifier, function);
      }
      else
      {
        // An existing entry is returned unchanged, so every data variable of one kind shares a
        // single control function object.
        function = (DataManipulationAPI)virtualCode.APIContainer [apiName];
      }

      return function;
    }

    /// <summary>
    /// Creates or reuses the typed manipulation API for one data structure and one manipulation
    /// kind. The name carries the value type identifier and, where used, the physical type
    /// identifier. When a physical type exists, the API returns UInt32, takes an extra pPhysValue
    /// pointer and has a local nManipulationResult. Otherwise it returns void.
    /// </summary>
    private static DataManipulationAPI GenerateMessageManipulationAPI (VirtualFTComCode.VirtualFTComCode virtualCode, DataType dataType, EDataManipulationAPIType dataManipulationAPIType)
    {
      DataManipulationAPI function;

      string apiName = null;
      Variable controlVar, dataVar, dataPhysVar, returnVar;
      DataType controlType = null;
      
      BasicDataType voidType = (BasicDataType)virtualCode.HALElements ["void"];
      BasicDataType dataTypeUInt32 = (BasicDataType)virtualCode.HALElements ["UInt32"];
      Variable statusVar;
      DataType statusType;
      
      bool generateValue = false;
      bool generateStatus = false;
      bool generateDataPhys = false;
      bool generateReturn = false;

      // dataType must be a dsftcomMessageManipulationData, or a type derived from it, because the
      // cast reads the coded and physical types stored when the structure was created.
      DataType valueDataType = ((dsftcomMessageManipulationData)dataType).DataType;
      DataType valuePhysDataType = ((dsftcomMessageManipulationData)dataType).MessageDataType;
      string dataTypeIdentifier;
      // A non-null physical type switches on both the physical-value parameter and the UInt32
      // return value for the cases below, unless a case turns the parameter off again.
      if (valuePhysDataType != null)
      {
        dataTypeIdentifier = valueDataType.Identifier + valuePhysDataType.Identifier;
        generateDataPhys = true;
        generateReturn = true;
      }
      else
      {
        dataTypeIdentifier = valueDataType.Identifier;
      }

      // Each case chooses the API base name, which control structure type to point to, and which
      // of the value and status parameters the function gets.
      switch (dataManipulationAPIType)
      {
        case EDataManipulationAPIType.ACMessageValueAndStatusManipulation:
          apiName = "dsftcom_ac_message_value_and_status_manipulation_" + dataTypeIdentifier;
          //whole manipulation structure for Rx-message
          controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = true;
          generateStatus = true;
          break;
        case EDataManipulationAPIType.ACMessageValueManipulation:
          apiName = "dsftcom_ac_message_value_manipulation_" + dataTypeIdentifier;
          controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = true;
          break;
        case EDataManipulationAPIType.ACMessageStatusManipulation:
          // The status-only and plain AC cases name the API by the coded type alone and drop
          // pPhysValue, so they do not split by physical type.
          dataTypeIdentifier = valueDataType.Identifier;
          apiName = "dsftcom_ac_message_status_manipulation_" + dataTypeIdentifier;
          controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = true;
          generateStatus = true;
          generateDataPhys = false;
          break;
        case EDataManipulationAPIType.ACMessageManipulation:
          dataTypeIdentifier = valueDataType.Identifier;
          apiName = "dsftcom_ac_message_manipulation_" + dataTypeIdentifier;
          controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = true;
          generateDataPhys = false;
          break;
        case EDataManipulationAPIType.MessageValueAndStatusManipulation:
          apiName = "dsftcom_message_value_and_status_manipulation_" + dataTypeIdentifier;
          //whole data element structure
          controlType = virtualCode.StructuresContainer [DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = true;
          generateStatus = true;
          break;
        case EDataManipulationAPIType.MessageValueManipulation:
          generateValue = true;
          apiName = "dsftcom_message_value_manipulation_" + dataTypeIdentifier;
          controlType = virtualCode.StructuresContainer [DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          break;
        case EDataManipulationAPIType.MessageStatusManipulation:
          dataTypeIdentifier = valueDataType.Identifier;
          apiName = "dsftcom_message_status_manipulation_" + dataTypeIdentifier;
          controlType = virtualCode.StructuresContainer [DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
          generateValue = false;
          generateStatus = true;
          generateDataPhys = false;
          break;
      }

      // The final name is also the cache key: a later request with the same name returns the first
      // function object, whose signature was fixed by that first request.
      apiName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      if (!virtualCode.APIContainer.ContainsKey (apiName))
      {
        // A void return unless a physical type is involved, in which case the function yields a
        // UInt32 result.
        DataType returnType = voidType;
        if (generateReturn)
        {
          returnType = dataTypeUInt32;
        }
        function = new DataManipulationAPI (returnType, apiName, 0, dataManipulationAPIType);

        // The control pointer always has position 0, while the optional parameters number from 1
        // in the order pValue, pPhysValue, pStatus. The control parameter is inserted into the
        // collection after the value parameters, so insertion order and position numbers differ.
        controlVar = new ManipulationControlVariable (controlType, "pManipulationControl", 0);
        controlVar.IsPointer = true;
        controlVar.IsVolatile = true;

        // Example: value and status with a physical type gives pValue at 1, pPhysValue at 2 and
        // pStatus at 3, plus the control pointer at 0.
        int paramPosition = 1;
        if (generateValue)
        {
          dataVar = new Variable (valueDataType, "pValue", paramPosition++);
          dataVar.IsPointer = true;
          dataVar.IsVolatile = true;
          function.ParametersCollection.Add (dataVar.Identifier, dataVar);
        }
        if (generateDataPhys)
        {
          dataPhysVar = new Variable (valuePhysDataType, "pPhysValue", paramPosition++);
          dataPhysVar.IsPointer = true;
          dataPhysVar.IsVolatile = true;
          function.ParametersCollection.Add (dataPhysVar.Identifier, dataPhysVar);
        }

        //API has parameter - pointer to Manipulation Control Structure
        function.ParametersCollection.Add (controlVar.Identifier, controlVar);
        if (generateStatus)
        {
          // The status parameter uses the HAL typedef registered as dsftcomMsgStatus rather than
          // the UInt32 used for status fields inside the data structure.
          statusType = (Typedef)virtualCode.HALElements ["dsftcomMsgStatus"];
          statusVar = new Variable (statusType, "pStatus", paramPosition++);
          statusVar.IsPointer = true;
          statusVar.IsVolatile = true;
          function.ParametersCollection.Add (statusVar.Identifier, statusVar);
        }

        //local variables of this function
        dataVar = new ManipulationDataVariable (dataType, "pManipulationData", 0);
        // pManipulationData is a pointer to the data structure itself; it is a local variable of
        // the function, not a parameter.
        dataVar.IsPointer = true;
        function.LocalVariablesCollection.Add (dataVar.Identifier, dataVar);

        if (generateReturn)
        {
          returnVar = new Variable (dataTypeUInt32, "nManipulationResult", 0);
          function.LocalVariablesCollection.Add (returnVar.Identifier, returnVar);
        }
        
        virtualCode.APIContainer.Add (function.Identifier, function);
      }
      else
      {
        function = (DataManipulationAPI)virtualCode.APIContainer [apiName];
      }


      return function;
    }

    #endregion

    #region protected methods

    /// <summary>
    /// For each field of the variable's structure that is flagged IsUsedForTRC, registers a
    /// volatile pointer variable that points at that field. Callers must set the flags first. The
    /// variable's DataType must be a Structure, and its identifier must end in the configuration
    /// postfix, which is stripped here.
    /// </summary>
    internal static void GenerateTRCVariables (VirtualFTComCode.VirtualFTComCode virtualCode, Variable manipulationVariable)
    {
      StringBuilder builder = new StringBuilder ();
      DataType fieldType;
      foreach (Variable var in ((Structure)manipulationVariable.DataType).GetFields ())
      {
        // Fields without the flag get no TRC variable; the flags are set when the structures are
        // created or by GenerateTRCAccessVariables.
        if (var.IsUsedForTRC)
        {
          // The builder is reused for each field, so it is cleared before each name is built.
          builder.Length = 0;
          fieldType = var.DataType;
          // Name layout is base identifier, underscore, CamelCased field name, then postfix. For
          // example, a data variable "M_out_ManipulationData" plus postfix X and field
          // "dynamic_value" give "M_out_ManipulationData_DynamicValue" followed by X.
          builder.Append (GetManipulationVariableIdentifier (virtualCode, manipulationVariable));
          builder.Append ("_");
          builder.Append (CorrectIdentifier (var.Identifier));
          builder.Append (CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData));
          // A name already registered is skipped, so repeated calls for the same variable add
          // nothing new.
          if (!virtualCode.VariablesContainer.ContainsKey (builder.ToString ()))
          {
            SignalManipulationVariable signalManVar = new SignalManipulationVariable (fieldType, builder.ToString (), 0);
            // The links back to the field and its owning variable let later stages resolve what
            // each TRC pointer refers to.
            signalManVar.RelatedManipulationDataField = var;
            signalManVar.RelatedManipulationDataVariable = manipulationVariable;
            signalManVar.IsPointer = true;
            signalManVar.IsVolatile = true;
            virtualCode.VariablesContainer.Add (signalManVar.Identifier, signalManVar);
          }
          
        }
      }
    }

    
    /// <summary>
    /// Ensures the shared AC control structure exists, then registers a volatile control variable
    /// for this message named by its identifier without postfix, then "_out_ManipulationControl",
    /// then the postfix. The HIL port reference is stored on the variable. This must run before
    /// GenerateACMessageManipulationDataVariable, which looks up the AC control structure through
    /// GenerateMessageManipulationAPI.
    /// </summary>
    internal static ManipulationControlVariable GenerateACMessageManipulationControlVariable(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, IObjectBase relatedHILPort)
    {
      GenerateACMessageManipulationControlStructure (virtualCode);
      ManipulationControlVariable variable;
      DataType controlType = virtualCode.StructuresContainer [ACMessageManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
      variable = new ManipulationControlVariable (controlType, GetManipulationVariableIdentifier(virtualCode, message) + "_out_ManipulationControl" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData), 0);
      variable.IsVolatile = true;
      variable.RelatedHILPort = relatedHILPort;
      virtualCode.VariablesContainer.Add(variable.Identifier, variable);
      return variable;
    }


    /// <summary>
    /// Non-AC counterpart. It also creates the internal control API up front and does not record a
    /// HIL port. It must run before GenerateMessageManipulationDataVariable for the same
    /// configuration.
    /// </summary>
    internal static ManipulationControlVariable GenerateMessageManipulationControlVariable(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message)
    {
      GenerateMessageManipulationControlStructure (virtualCode);
      GenerateMessageManipulationControlInternalFunction (virtualCode, EDataManipulationAPIType.InternalMessageManipulationControl);
      ManipulationControlVariable variable;
      DataType controlType = virtualCode.StructuresContainer [DataElementManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData)];
      variable = new ManipulationControlVariable (controlType, GetManipulationVariableIdentifier (virtualCode, message) + "_out_ManipulationControl" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData), 0);
      variable.IsVolatile = true;
      virtualCode.VariablesContainer.Add (variable.Identifier, variable);
      return variable;
    }


    /// <summary>
    /// Builds the AC data variable for a message. It decides whether the physical type is used,
    /// makes sure the matching data structure exists, creates the "_out_ManipulationData" variable
    /// with its TRC pointers, and links it to the typed AC API and the internal AC control API.
    /// </summary>
    internal static ManipulationDataVariable GenerateACMessageManipulationDataVariable(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, Boolean generateValue, Boolean generateStatus, BDASAccessors accessorObj)
    {
      ManipulationDataVariable variable;
      DataType controlType;
      string structName;
      DataType valueDataType, valuePhysDataType;
      DataManipulationAPI manipulationFunction = null;

      // The coded type is the underlying type of the typedef that types the message's value field.
      valueDataType = ((Typedef)((MessageType)message.DataType).Value.DataType).DataType;
      valuePhysDataType = null;
      // The physical type is used only if three conditions all hold: the conversion layer of the
      // first top node is HOST, the message has a phys value field, and the
      // TRCUsesPhysicalDataType setting is true. If any one fails, the structure and API are
      // coded-only.
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(), accessorObj) == EPhysicalDataTypeConversionLayer.HOST && (((MessageType)message.DataType).PhysValue != null && ((bool)virtualCode.GeneratorSettings.GetParameter("TRCUsesPhysicalDataType").Value)))
      {
        valuePhysDataType = ((Typedef)((MessageType)message.DataType).PhysValue.DataType).DataType;
      }

      GenerateACMessageManipulationDataStructure (virtualCode, valueDataType, valuePhysDataType, generateValue, generateStatus);

      // The name is recomputed with the same arguments so the lookup finds the structure
      // registered just above.
      structName = ACMessageManipulationDataStructName(valueDataType, valuePhysDataType, generateValue, generateStatus);
      structName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      controlType = virtualCode.StructuresContainer [structName];

      variable = new ManipulationDataVariable (controlType, GetManipulationVariableIdentifier (virtualCode, message) + 
        "_out_ManipulationData" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData), 0);
      variable.IsVolatile = true;
      // TRC variables are created before the variable itself is added to VariablesContainer; they
      // depend only on the variable's identifier and structure.
      GenerateTRCVariables (virtualCode, variable);

      // Exactly one of the four flag combinations below applies, so manipulationFunction is always
      // assigned in the AC variant.
      if (generateStatus)
      {
        if (generateValue)
        {
          manipulationFunction = GenerateMessageManipulationAPI (virtualCode, controlType, EDataManipulationAPIType.ACMessageValueAndStatusManipulation);
        }
      }
      
      if (!generateStatus)
      {
        if (generateValue)
        {
          manipulationFunction = GenerateMessageManipulationAPI (virtualCode, controlType, EDataManipulationAPIType.ACMessageValueManipulation);
        }
      }

      if (generateStatus && !generateValue)
      {
        manipulationFunction = GenerateMessageManipulationAPI(virtualCode, controlType, EDataManipulationAPIType.ACMessageStatusManipulation);
      }

      if (!generateStatus && !generateValue)
      {
        manipulationFunction = GenerateMessageManipulationAPI(virtualCode, controlType, EDataManipulationAPIType.ACMessageManipulation);
      }

      // Connects the typed API to the shared internal AC control API. Because the typed API is
      // cached by name, every variable using it sets the same link.
      DataManipulationAPI manipulationControlFunction = GenerateMessageManipulationControlInternalFunction (virtualCode, EDataManipulationAPIType.InternalACMessageManipulationControl);
      manipulationFunction.RelatedManipulationControlAPIFunction = manipulationControlFunction;
      
      variable.RelatedManipulationAPIFunction = manipulationFunction;
      virtualCode.VariablesContainer.Add (variable.Identifier, variable);
      return variable;
    }

    /// <summary>
    /// Non-AC counterpart of the AC data variable generator: same choice of physical type,
    /// structure naming and TRC generation, but it uses the data element control API and only the
    /// value, status, or value-and-status manipulation kinds.
    /// </summary>
    internal static ManipulationDataVariable GenerateMessageManipulationDataVariable (VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, Boolean generateValue, Boolean generateStatus, BDASAccessors accessorObj)
    {
      ManipulationDataVariable variable;
      DataType controlType;
      string structName;
      DataType valueDataType, valuePhysDataType;
      DataManipulationAPI manipulationFunction = null;

      valueDataType = ((Typedef)((MessageType)message.DataType).Value.DataType).DataType;
      valuePhysDataType = null;
      // The same three-part test as in the AC variant decides whether physical values enter the
      // structure name and the API signature.
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(), accessorObj) == EPhysicalDataTypeConversionLayer.HOST && (((MessageType)message.DataType).PhysValue != null && ((bool)virtualCode.GeneratorSettings.GetParameter("TRCUsesPhysicalDataType").Value)))
      {
        valuePhysDataType = ((Typedef)((MessageType)message.DataType).PhysValue.DataType).DataType;
      }

      // The structure is registered under the postfixed name, which is then looked up again below
      // to obtain its type object.
      GenerateMessageManipulationDataStructure (virtualCode, valueDataType, valuePhysDataType, generateValue, generateStatus);

      structName = MessageManipulationDataStructName(valueDataType, valuePhysDataType, generateValue, generateStatus);
      structName += CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);
      controlType = virtualCode.StructuresContainer [structName];

      variable = new ManipulationDataVariable (controlType, 
        GetManipulationVariableIdentifier(virtualCode, message) + 
        "_out_ManipulationData" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData), 0);
      variable.IsVolatile = true;
      // The value and status fields of this structure all carry the TRC flag, so each one gets a
      // TRC pointer variable.
      GenerateTRCVariables (virtualCode, variable);

      if (generateStatus)
      {
        if (generateValue)
        {
          manipulationFunction = GenerateMessageManipulationAPI(virtualCode, controlType, EDataManipulationAPIType.MessageValueAndStatusManipulation);
        }
      }

      if (generateValue && !generateStatus)
      {
        manipulationFunction = GenerateMessageManipulationAPI(virtualCode, controlType, EDataManipulationAPIType.MessageValueManipulation);
      }

      if (!generateValue)
      {
        if (generateStatus)
        {
          manipulationFunction = GenerateMessageManipulationAPI(virtualCode, controlType, EDataManipulationAPIType.MessageStatusManipulation);
        }
      }

      // The internal control API was already created by
      // GenerateMessageManipulationControlVariable, so this call normally returns the cached
      // object.
      DataManipulationAPI manipulationControlFunction = GenerateMessageManipulationControlInternalFunction (virtualCode, EDataManipulationAPIType.InternalMessageManipulationControl);
      manipulationFunction.RelatedManipulationControlAPIFunction = manipulationControlFunction;

      variable.RelatedManipulationAPIFunction = manipulationFunction;
      virtualCode.VariablesContainer.Add (variable.Identifier, variable);
      return variable;
    }

    
    /// <summary>
    /// Follows the configuration relations from the HIL signal to its first ECU signal, then to
    /// that signal's first K-matrix coding, and returns that coding's IsPhysicalDataTypeUsable
    /// flag.
    /// </summary>
    private static bool IsPhysicalDataTypeUsable(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      IObjectBase ECUSignal =
        accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();
      IObjectBase signalCoding =
        accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ECUSignal).First();
      return accessorObj.KMatrixCodingIfc.Data.IsPhysicalDataTypeUsable.GetValue(signalCoding).Value;
    }

    /// <summary>
    /// True when the TRC physical setting is on, the signal's coding allows physical types, and at
    /// least one instance of the HIL signal has an input port with GenerateTRCSignalValueVariables
    /// set.
    /// </summary>
    private static bool IsTRCInPhysicalValueEntryGenerated(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      IObjectBase HILSignal = message.RelatedHILSignal;
      // The setting is checked first, so the coding lookup is skipped when physical TRC values are
      // disabled.
      if ((bool)virtualCode.GeneratorSettings.GetParameter("TRCUsesPhysicalDataType").Value 
          && IsPhysicalDataTypeUsable(HILSignal, accessorObj)) //use of settings parameter
      {
        foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
        {
          if (IsHILPortParameterSet(message, HILSignalInstance, EElementType.FIBX_INPORT, accessorObj.BusCfgInPortIfc.Data.GenerateTRCSignalValueVariables, accessorObj))
          {
            isGenerated = true;
            break;
          }
        }
      }
      return isGenerated;
    }

    /// <summary>
    /// True when any instance of the message's HIL signal has an input port with
    /// GenerateTRCSignalValueVariables set. Unlike the physical variant, it ignores the
    /// physical-type setting.
    /// </summary>
    private static bool IsTRCInCodedValueEntryGenerated(MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      IObjectBase HILSignal = message.RelatedHILSignal;
      foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
      {
        if (IsHILPortParameterSet(message, HILSignalInstance, EElementType.FIBX_INPORT, accessorObj.BusCfgInPortIfc.Data.GenerateTRCSignalValueVariables, accessorObj))
        {
          isGenerated = true;
          break;
        }
      }
      return isGenerated;
    }

    /// <summary>
    /// Same search as the coded-value check but reading GenerateTRCSignalStatusVariables, which
    /// controls whether the status field gets a TRC variable.
    /// </summary>
    private static bool IsTRCInStatusEntryGenerated(MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      IObjectBase HILSignal = message.RelatedHILSignal;
      foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
      {
        if (IsHILPortParameterSet(message, HILSignalInstance, EElementType.FIBX_INPORT, accessorObj.BusCfgInPortIfc.Data.GenerateTRCSignalStatusVariables, accessorObj))
        {
          isGenerated = true;
          break;
        }
      }
      return isGenerated;
    }

    /// <summary>
    /// True only for a HOST conversion layer with physical TRC enabled and usable, when some
    /// instance of the signal has an output port. If the message names an ECU, that port must
    /// belong to it. No port parameter is read here; the existence of a matching output port is
    /// enough.
    /// </summary>
    private static bool IsTRCOutPhysicalValueEntryGenerated(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      // Only the first top node of the bus configuration root is used to decide the conversion
      // layer.
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(),
        accessorObj) == EPhysicalDataTypeConversionLayer.HOST)
      {
        IObjectBase HILSignal = message.RelatedHILSignal;
        if ((bool)virtualCode.GeneratorSettings.GetParameter("TRCUsesPhysicalDataType").Value && IsPhysicalDataTypeUsable(HILSignal, accessorObj)) //use of settings parameter
        {
          foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
          {
            foreach (IObjectBase outSignalInstance in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance))
            {
              bool generate = true;
              // A message without a related ECU accepts every output port; otherwise the port's
              // first ECU reference must equal the message's ECU.
              if (message.RelatedECU != null && !message.RelatedECU.Equals(accessorObj.BusCfgAbstractPortIfc.Relations.ECURef.Children(outSignalInstance).First()))
              {
                generate = false;
              }
              if (generate)
              {
                isGenerated = true;
                break;
              }
            }
            // Leaves the outer loop as soon as the inner loop has found a matching port.
            if (isGenerated)
            {
              break;
            }
          }
        }
      }
      return isGenerated;
    }

    /// <summary>
    /// Complement of the physical output check under a HOST layer. It applies when physical TRC is
    /// disabled or unusable, and then needs a matching output port just as the physical variant
    /// does.
    /// </summary>
    private static bool IsTRCOutCodedValueEntryGenerated(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(),
        accessorObj) == EPhysicalDataTypeConversionLayer.HOST)
      {
        IObjectBase HILSignal = message.RelatedHILSignal;
        // The negation makes coded and physical output entries mutually exclusive for the same
        // signal when the layer is HOST.
        if (!((bool)virtualCode.GeneratorSettings.GetParameter("TRCUsesPhysicalDataType").Value
          && IsPhysicalDataTypeUsable(HILSignal, accessorObj))) //use of settings parameter
        {
          foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
          {
            IEnumerable<IObjectBase> outSignalInstances = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance);
            foreach (IObjectBase outSignalInstance in outSignalInstances)
            {
              bool generate = true;
              if (message.RelatedECU != null)
              {
                IObjectBase outECU = accessorObj.BusCfgAbstractPortIfc.Relations.ECURef.Children(outSignalInstance).First();
                if (!message.RelatedECU.Equals(outECU))
                {
                  generate = false;
                }
              }
              if (generate)
              {
                isGenerated = true;
                break;
              }
            }
            if (isGenerated)
            {
              break;
            }
          }
        }
      }
      return isGenerated;
    }


    /// <summary>
    /// True for a HOST layer when the signal's default SL data type is PHYSICAL and its coding
    /// allows physical types, and some output port of a signal instance has SLBlockGeneration set.
    /// </summary>
    private static bool IsSLOutPhysicalValueBlockGenerated(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(),
        accessorObj) == EPhysicalDataTypeConversionLayer.HOST)
      {
        IObjectBase HILSignal = message.RelatedHILSignal;
        // The signal's default SL data type, not the TRC setting, chooses between the physical and
        // coded SL blocks.
        if (accessorObj.BusCfgSignaIfc.Data.DefaultSLDataType.GetValue(HILSignal).Value == EDataTypeTypes.PHYSICAL && IsPhysicalDataTypeUsable(HILSignal, accessorObj))
        {
          foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
          {
            if (IsHILPortParameterSet(message, HILSignalInstance, EElementType.FIBX_OUTPORT, accessorObj.BusCfgInPortIfc.Data.SLBlockGeneration, accessorObj))
            {
              isGenerated = true;
              break;
            }
          }
        }
      }

      return isGenerated;
    }

    /// <summary>
    /// Coded counterpart: requires the HOST layer and a default SL data type of CODED, then the
    /// same output-port SLBlockGeneration search.
    /// </summary>
    private static bool IsSLOutCodedValueBlockGenerated(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      if (DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(((IAbstractBusEntity)virtualCode.BusCfgData.Entities.Root).TopNodes.First(),
        accessorObj) == EPhysicalDataTypeConversionLayer.HOST)
      {
        IObjectBase HILSignal = message.RelatedHILSignal;
        if (accessorObj.BusCfgSignaIfc.Data.DefaultSLDataType.GetValue(HILSignal).Value == EDataTypeTypes.CODED)
        {
          foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
          {
            if (IsHILPortParameterSet(message, HILSignalInstance, EElementType.FIBX_OUTPORT, accessorObj.BusCfgInPortIfc.Data.SLBlockGeneration, accessorObj))
            {
              isGenerated = true;
              break;
            }
          }
        }
      }
      return isGenerated;
    }


    /// <summary>
    /// Scans the input or output ports of one signal instance and returns true at the first port
    /// whose boolean parameter, read through parameterAccessor, is set to true.
    /// </summary>
    private static bool IsHILPortParameterSet(MessageVariable message, IObjectBase HILSignalInstance, EElementType HILPortType, IDataAccessor<bool?> parameterAccessor, BDASAccessors accessorObj)
    {
      bool isGenerated = false;
      IEnumerable<IObjectBase> HILPorts;
      // Any port type other than FIBX_INPORT is treated as an output port.
      if (HILPortType.Equals(EElementType.FIBX_INPORT))
      {
        HILPorts = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance);
      }
      else
      {
        HILPorts = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance);
      }
      foreach (IObjectBase ECUPort in HILPorts)
      {
        bool generate = true;
        if (message.RelatedECU != null)
        {
          IObjectBase ECU = accessorObj.BusCfgAbstractPortIfc.Relations.ECURef.Children(ECUPort).First();
          // The ECU filter skips only output ports whose ECU differs from the message's ECU; input
          // ports pass regardless of ECU.
          if (!message.RelatedECU.Equals(ECU) && !HILPortType.Equals(EElementType.FIBX_INPORT))
            //to measure TRC signals from input HIL Ports independent on ECU
          {
            generate = false;
          }
        }
        if (generate)
        {
          // A null parameter value counts as false; only an explicit true selects the port.
          if (parameterAccessor.GetValue(ECUPort).HasValue && Convert.ToBoolean(parameterAccessor.GetValue(ECUPort)))
          {
            isGenerated = true;
            break;
          }
        }
      }
      return isGenerated;
    }

    /// <summary>
    /// Flags the fields of a message's structure for TRC according to the bus configuration, then
    /// creates TRC pointer variables for all flagged fields. The message's DataType must be a
    /// Structure.
    /// </summary>
    internal static void GenerateTRCAccessVariables(VirtualFTComCode.VirtualFTComCode virtualCode, MessageVariable message, BDASAccessors accessorObj)
    {
      // Fields whose names are not listed keep their current flag, and a failed check uses
      // continue, which leaves the flag unchanged rather than clearing it.
      foreach (Variable accessVar in ((Structure)message.DataType).GetFields())
      {
        switch (accessVar.Identifier)
        {
          case "status":
            if (!IsTRCInStatusEntryGenerated(message, accessorObj))
            {
              continue;
            }
            accessVar.IsUsedForTRC = true;
            break;
          case "value":
            // The coded value is measured if either an input port asks for TRC values or a coded
            // output entry applies.
            if (!(IsTRCInCodedValueEntryGenerated(message, accessorObj)
              || IsTRCOutCodedValueEntryGenerated(virtualCode, message, accessorObj)))
            {
              continue;
            }
            accessVar.IsUsedForTRC = true;
            break;
          // The physical value is measured if either the physical input check or the physical
          // output check succeeds.
          case "phys_value":
            if (!(IsTRCInPhysicalValueEntryGenerated(virtualCode, message, accessorObj) || IsTRCOutPhysicalValueEntryGenerated(virtualCode, message, accessorObj)))
            {
              continue;
            }
            accessVar.IsUsedForTRC = true;
            break;
          case "tx_sl_value":
            if (!IsSLOutCodedValueBlockGenerated(virtualCode, message, accessorObj))
            {
              continue;
            }
            accessVar.IsUsedForTRC = true;
            break;
          case "tx_sl_phys_value":
            if (!IsSLOutPhysicalValueBlockGenerated(virtualCode, message, accessorObj))
            {
              continue;
            }
            accessVar.IsUsedForTRC = true;
            break;
          // The update-bit value is always flagged, with no configuration check.
          case "update_bit_value":
            accessVar.IsUsedForTRC = true;
            break;
        }
      }
      // Runs after all flags are set, because GenerateTRCVariables only creates variables for
      // fields whose flag is set.
      GenerateTRCVariables (virtualCode, message);
    }

    /// <summary>
    /// Registers a parameterless void reset API for plain message manipulation once per
    /// configuration; later calls find the name and do nothing.
    /// </summary>
    internal static void GenerateManipulationResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode)
    {
      string apiName = "dsftcom_message_manipulation_reset" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);

      if (!virtualCode.APIContainer.ContainsKey(apiName))
      {
        DataManipulationAPI function;

        BasicDataType voidType = (BasicDataType)virtualCode.HALElements["void"];

        function = new DataManipulationAPI(voidType, apiName, 0, EDataManipulationAPIType.InternalMessageManipulationReset);

        virtualCode.APIContainer.Add(function.Identifier, function);
      }
    }

    /// <summary>
    /// AC counterpart of the reset API, registered under its own name and API type, and also
    /// created only once per configuration.
    /// </summary>
    internal static void GenerateACManipulationResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode)
    {
      string apiName = "dsftcom_ac_manipulation_reset" + CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData);

      if (!virtualCode.APIContainer.ContainsKey(apiName))
      {
        DataManipulationAPI function;

        BasicDataType voidType = (BasicDataType)virtualCode.HALElements["void"];

        function = new DataManipulationAPI(voidType, apiName, 0, EDataManipulationAPIType.InternalACManipulationReset);

        virtualCode.APIContainer.Add(function.Identifier, function);
      }
    }

    /// <summary>
    /// Returns the variable's identifier with the configuration postfix removed, so new names can
    /// insert their own suffix before the postfix is appended again.
    /// </summary>
    private static string GetManipulationVariableIdentifier(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable manipulationVariable)
    {
      string postfixPattern = CommonDMChecker.GetConfigIdAsVariablePostfix (virtualCode.BusCfgData), postfix;
      string identifier;

      postfix = postfixPattern;
      identifier = manipulationVariable.Identifier;
      // An empty postfix leaves the identifier unchanged.
      if (postfix.Length > 0)
      {
        // Only the postfix length is used, not its text, so the identifier must end with the
        // postfix. For example, with a three-character postfix, "Abc" followed by that postfix
        // becomes "Abc".
        identifier = identifier.Remove (identifier.Length - postfix.Length);
      }
      return identifier;
    }

    #endregion
  }
}
