using System;
using System.Linq;
using TorneTec.FlexRayMM.AbstractGenerator.FlexRayElementsDataAccess.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.Hbc.Data;
using TorneTec.FlexRayMM.MessageManager.Interfaces.Common;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.Common;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
  /// <summary>
  /// Object which managing the creation of virtual variables for each HIL-Signal reprsentative.
  /// </summary>
  static class VirtualSignalVariablesBuilder
  {
    /// <summary>
    /// This method generate the virtual code represenation for a single HIL Signal.
    /// This includes the type definition with its properties, and the content object representation for the HIL signal
    /// It includes Putting and Getting API functionality.
    /// </summary>
    /// <param name="virtualCode">Virtual code object which stores the define macros representative, and type definition representative.<see cref="VirtualFTComCode"/></param>
    /// <param name="HILSignalInstance">Either the in or out channel HIL signal instance.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>The created message variable.<see cref="MessageVariable"/></returns>
    internal static MessageVariable CreateSignalInstanceRelatedElements(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      SignalCodedType codedMessageType;
      SignalPhysicalType physicalMessageType=null;
      MessageType messageType;
      MessageVariable messageVariable = null;
      // First() throws if the signal instance has no parent bus configuration signal, so every
      // instance passed in must hang under a signal.
      IObjectBase busCfgSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();

      // Only signals with at least one instance on a port owned by a communication task get any
      // generated elements. For all other signals nothing is created and the method returns null,
      // so callers must handle a null result.
      if (IsSignalAssignedToTask(busCfgSignal, accessorObj))
      {
        //Creation of the coded and physical message type representive
        codedMessageType = CreateSignalCodedType(virtualCode, busCfgSignal, accessorObj);
        // The physical type is built only when the physical access API will be generated.
        // Otherwise physicalMessageType stays null, and the message type and variables are then
        // created without any physical members.
        if (VirtualSignalAPIBuilder.GeneratePhysAccessAPI(busCfgSignal, accessorObj))
        {
          physicalMessageType = CreateSignalPhysicalType(virtualCode, busCfgSignal, accessorObj);
        }
        //Create the message type with the property members status,value and physical value.
        messageType = CreateMessageType(virtualCode, busCfgSignal, codedMessageType, physicalMessageType, HILSignalInstance, accessorObj);
        //After message type creation the message variable created.
        //The name of the variable depends of the direction the signal is send or received.
        messageVariable = CreateMessageVariable(virtualCode, HILSignalInstance, messageType, physicalMessageType, accessorObj);

        // A signal that is both sent and received needs a second, receive-only variable with an
        // "_in" suffix next to the send variable. Both variables share one message type.
        if (messageVariable.Direction == EDirection.BOTH)
        {
          // Variables are deduplicated by identifier, so for a later instance on the same channel
          // this returns the object that already exists. The TwinMessage check below relies on
          // that object identity.
          MessageVariable inMessageVariable = CreateInMessageVariable(virtualCode, HILSignalInstance, messageType, physicalMessageType, accessorObj);
          inMessageVariable.TwinMessage = messageVariable;
          // This is the first instance of the signal seen on this path. The twin link is only
          // recorded when the receive API was actually created for the in variable.
          if (messageVariable.TwinMessage == null)
          {
            if (VirtualSignalAPIBuilder.CreateSignalAPI(virtualCode, HILSignalInstance, inMessageVariable, accessorObj))
            {
              messageVariable.TwinMessage = inMessageVariable;
            }
          }
          else
          {
            // A different in variable means another instance or channel produced a different
            // identifier. Only one such second-channel twin is kept, and any further distinct in
            // variables are not linked.
            if (messageVariable.TwinMessage != inMessageVariable && messageVariable.SecondChannelTwinMessage == null)
            {
              messageVariable.SecondChannelTwinMessage = inMessageVariable;
              VirtualSignalAPIBuilder.CreateSignalAPI(virtualCode, HILSignalInstance, inMessageVariable, accessorObj);
            }
          }
          // The send-side API is created in every BOTH case, after the in variable has been
          // handled.
          VirtualSignalAPIBuilder.CreateSignalAPI(virtualCode, HILSignalInstance, messageVariable, accessorObj);
        }
        else
        {
          VirtualSignalAPIBuilder.CreateSignalAPI(virtualCode, HILSignalInstance, messageVariable, accessorObj);
        }
      }
      return messageVariable;
    }
    //Check that a HIL Signal is assigned to a task.
    //only signal which are assigned to a task have a representative.
    private static bool IsSignalAssignedToTask(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      bool signalAssignedtoTask = false;
      foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
      {
        foreach (IObjectBase inPort in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance))
        {
          if (accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort).Count() > 0)
          {
            signalAssignedtoTask = true;
            break;
          }
        }
        // Out ports are only scanned when no task-owned in port was found for this instance. The
        // outer break then stops at the first matching instance.
        if (!signalAssignedtoTask)
        {
          foreach (IObjectBase outPort in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance))
          {
            if (accessorObj.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(outPort).Count() > 0)
            {
              signalAssignedtoTask = true;
              break;
            }
          }
        }
        if (signalAssignedtoTask)
        {  break; }
      }
      return signalAssignedtoTask;
    }
    //Create an representative of a coded HIL signal.
    //The coded type name is constructed with dsftcom+hilsShortName+CodedType.
    private static SignalCodedType CreateSignalCodedType(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      BasicDataType basicDataType;

      // Both lookups take the first related element and throw if the signal has no ECU signal
      // reference or no coding.
      IObjectBase busCfgSignal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();
      IObjectBase ecuSignal = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(busCfgSignal).First();

      EDataTypes dataType = accessorObj.KMatrixCodingIfc.Data.CodedDataType.GetValue(ecuSignal).Value;
      // Each data type selects a predefined HAL element by key. Any value not listed leaves the
      // base type null, and the type definition is still created with that null base type.
      switch (dataType)
      {
        case EDataTypes.INT8:
          { basicDataType = (BasicDataType) (virtualCode.HALElements["Int8"]); break; }
        case EDataTypes.INT16:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["Int16"]); break; }
        case EDataTypes.INT32:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["Int32"]); break; }
        case EDataTypes.INT64:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["dsftcom_INT64"]); break; }
        case EDataTypes.UINT8:
          { basicDataType =  (BasicDataType)(virtualCode.HALElements["UInt8"]); break; }
        case EDataTypes.UINT16:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["UInt16"]); break; }
        case EDataTypes.UINT32:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["UInt32"]); break; }
        case EDataTypes.UINT64:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["dsftcom_UINT64"]); break; }
        case EDataTypes.FLOAT:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["Float32"]); break; }
        case EDataTypes.DOUBLE:
          { basicDataType = (BasicDataType)( virtualCode.HALElements["Float64"]); break; }
        case EDataTypes.ASCIISTRING:
          { basicDataType =  (BasicDataType)(virtualCode.HALElements["dsftcom_ASCIISTRING"]); break; }
        case EDataTypes.OTHER:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["dsftcom_OTHER"]); break; }

        default:
          { basicDataType = null; break; }
      }

      // The identifier is built from the short name plus the config postfix. For example, short
      // name ACC_Distance gives "dsftcomACC_DistanceCodedType" followed by whatever postfix the
      // current configuration adds.
      string identifier = "dsftcom" + accessorObj.BusCfgShortNameAccessor.GetValue(HILSignal) + "CodedType";
      identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
      SignalCodedType signalCodedType = new SignalCodedType(basicDataType, identifier, 0);
      // The first type registered under an identifier wins. A later call with the same identifier
      // returns the stored object, and the newly built one is discarded.
      if (!virtualCode.TypeDefsContainer.ContainsKey(signalCodedType.Identifier))
      {
        virtualCode.TypeDefsContainer.Add(signalCodedType.Identifier, signalCodedType);
      }
      else { signalCodedType = (SignalCodedType)virtualCode.TypeDefsContainer[signalCodedType.Identifier]; }
      return signalCodedType;
    }
     //Create an representative of a physical HIL signal.
     //The type name is constructed with dsftcom+hilsShortName+PhysicalType.
    private static SignalPhysicalType CreateSignalPhysicalType(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      BasicDataType basicDataType;

      IObjectBase busCfgSignal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();
      IObjectBase ecuSignal = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(busCfgSignal).First();

      // This follows the coded type mapping, but it is driven by the physical data type of the
      // coding, so coded and physical types can differ in width.
      EDataTypes dataType = accessorObj.KMatrixCodingIfc.Data.PhysicalDataType.GetValue(ecuSignal).Value;
      switch (dataType)
      {
        case EDataTypes.INT8:
          { basicDataType = (BasicDataType) (virtualCode.HALElements["Int8"]); break; }
        case EDataTypes.INT16:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["Int16"]); break; }
        case EDataTypes.INT32:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["Int32"]); break; }
        case EDataTypes.INT64:
          { basicDataType =  (BasicDataType)(virtualCode.HALElements["dsftcom_INT64"]); break; }
        case EDataTypes.UINT8:
          { basicDataType =  (BasicDataType)(virtualCode.HALElements["UInt8"]); break; }
        case EDataTypes.UINT16:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["UInt16"]); break; }
        case EDataTypes.UINT32:
          { basicDataType = (BasicDataType)( virtualCode.HALElements["UInt32"]); break; }
        case EDataTypes.UINT64:
          { basicDataType =  (BasicDataType)( virtualCode.HALElements["dsftcom_UINT64"]); break; }
        case EDataTypes.FLOAT:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["Float32"]); break; }
        case EDataTypes.DOUBLE:
          { basicDataType = (BasicDataType)( virtualCode.HALElements["Float64"]); break; }
        case EDataTypes.ASCIISTRING:
          { basicDataType =  (BasicDataType)(virtualCode.HALElements["dsftcom_ASCIISTRING"]); break; }
        case EDataTypes.OTHER:
          { basicDataType = (BasicDataType)(virtualCode.HALElements["dsftcom_OTHER"]); break; }

        default:
          { basicDataType = null; break; }
      }

      // The name is the same as the coded type name with "PhysicalType" as the suffix, so the two
      // never collide in TypeDefsContainer.
      string identifier = "dsftcom" + accessorObj.BusCfgShortNameAccessor.GetValue(HILSignal) + "PhysicalType";
      identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
      SignalPhysicalType signalPhysicalType = new SignalPhysicalType(basicDataType, identifier, 0);
      // The same first-wins deduplication by identifier applies as for the coded type.
      if (!virtualCode.TypeDefsContainer.ContainsKey(signalPhysicalType.Identifier))
      {
        virtualCode.TypeDefsContainer.Add(signalPhysicalType.Identifier, signalPhysicalType);
      }
      else { signalPhysicalType = (SignalPhysicalType)virtualCode.TypeDefsContainer[signalPhysicalType.Identifier]; }
      return signalPhysicalType;
    }
    
    #region Message Type and Message Variable creation

    /// <summary>
    /// Determine whether HIL signal is written or not.
    /// </summary>
    /// <param name="HILSignal">The HIL signal instance it self.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>True is it is written and false if it is not written.</returns>
    private static bool IsSignalAnInput(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      // A signal counts as an input if any one of its instances is on a task-owned in port.
      bool isInput = false;
      foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
      {
        if (IsSignalInstanceAnInput(HILSignalInstance, accessorObj))
        {
          isInput = true;
          break;
        }
      }

      return isInput;
    }

    /// <summary>
    /// Determine whether of HIL signal instance is send by task.
    /// </summary>
    /// <param name="HILSignal">The HIL signal instance it self.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>True is the signal instance is send, false in every other cases.</returns>
    internal static bool IsSignalAnOutput(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      // A signal counts as an output if any one of its instances is on a task-owned out port.
      bool isOutput = false;
      foreach (IObjectBase HILSignalInstance in accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal))
      {
        if (IsSignalInstanceAnOutput(HILSignalInstance, accessorObj))
        {
          isOutput = true;
          break;
        }
      }
      return isOutput;
    }

    /// <summary>
    /// Determine whether of HIL signal instance is written.
    /// </summary>
    /// <param name="HILSignalInstance">The HIL signal instance it self.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns></returns>
    internal static bool IsSignalInstanceAnInput(IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      bool isInput = false;
      foreach (IObjectBase inPort in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance))
      {
        if (accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort).Count() > 0)
        {
          isInput = true;
          break;
        }
      }
      return isInput;
    }

    /// <summary>
    /// Determine whether of HIL signal instance is send by task.
    /// </summary>
    /// <param name="HILSignalInstance">The HIL signal instance it self.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>True is the signal instance is send, false in every other cases.</returns>
    private static bool IsSignalInstanceAnOutput(IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      bool isOutput = false;
      foreach (IObjectBase outPort in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance))
      {
        if (accessorObj.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(outPort).Count() > 0)
        {
          isOutput = true;
          break;
        }
      }

      return isOutput;
    }

    /// <summary>
    /// This method generate virtual code representative for the Message type definition.
    /// This contains the status word, coded, and physical structure members and also if required the variables with its init values
    /// for version management.
    /// </summary>
    /// <param name="virtualCode">Virtual code object which stores the define macros representative, and type definition representative.<see cref="VirtualFTComCode"/></param>
    /// <param name="HILSignal">The Hil signal</param>
    /// <param name="codedMessageType">The coded message type for the HIL signal.</param>
    /// <param name="physicalMessageType">The physical message type for the HIL signal.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>The created message type.<see cref="MessageType"/></returns>
    private static MessageType CreateMessageType(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignal, SignalCodedType codedMessageType, SignalPhysicalType physicalMessageType, IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      MessageType messageType;
      // The data integrity define is looked up with the same config postfix as the variable names,
      // so it must already exist in ConfigMacrosContainer for this configuration.
      string controlDefineString = "DATA_INTEGRITY_CHECK";
      controlDefineString += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
      DataType controlPropertyDataType = (DataType)(virtualCode.HALElements["UInt32"]);
      Define controlDefine = virtualCode.ConfigMacrosContainer[controlDefineString];
      Variable memTestVariable = new Variable(controlPropertyDataType, @"mem_test", 0);
      Variable statusVariable = new Variable((Typedef)(virtualCode.HALElements["dsftcomMsgStatus"]), @"status", 0);
      Variable valueVariable = new Variable(codedMessageType, @"value", 0);
      Variable RXUpdateVariable = null;
      Variable counterVariable = null;
      Variable updateBitValueVariable = null;  
      // The mem_test member is tied to this define through a control property.
      memTestVariable.AddControlProperty(controlDefine);

      /* create message type object */
      string identifier = "dsftcom" + accessorObj.BusCfgShortNameAccessor.GetValue(HILSignal) + "Type";
      identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
      messageType = new MessageType(identifier, 0);
      messageType.Status = statusVariable;
      messageType.Value = valueVariable;

      // Physical and send-side shadow members are only added when physical conversion runs on the
      // host. In any other layer the type holds only status, value, mem_test and the fields added
      // below.
      EPhysicalDataTypeConversionLayer conLayerType = DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First(),accessorObj);

      if (conLayerType == EPhysicalDataTypeConversionLayer.ON_HOST)
      {
        if (physicalMessageType != null)
        {
          Variable physicalValueVariable = new Variable(physicalMessageType, @"phys_value", 0);
          messageType.PhysValue = physicalValueVariable;
        }
        // The tx_sl members exist only for signals sent by a task. They reuse the coded type and
        // the physical type.
        if (IsSignalAnOutput(HILSignal, accessorObj))
        {
          Variable swTx_cluster = new Variable(codedMessageType, @"tx_sl_value", 0);
          messageType.TXSLValue = swTx_cluster;
          if (physicalMessageType != null)
          {
            Variable swRtxPhysicalValueVariable = new Variable(physicalMessageType, @"tx_sl_phys_value", 0);
            messageType.TXSLPhysValue = swRtxPhysicalValueVariable;
          }
        }

        // The update flag is added whenever a physical type exists on the host, for both sent and
        // received signals.
        if (physicalMessageType != null)
        {
          Variable cyclic_sw_tx = new Variable(controlPropertyDataType, @"sl_tx_phys_value_udated", 0);
          messageType.TXSLPhysValueUpdated = cyclic_sw_tx;
        }
      }
      messageType.Counter = counterVariable;
      messageType.RXUpdate = RXUpdateVariable;
      messageType.MemTest = memTestVariable;

      // Once the type is stored, later calls for the same signal continue with the stored object,
      // so the steps below change the shared structure.
      if (!virtualCode.StructuresContainer.ContainsKey(messageType.Identifier))
      {
        virtualCode.StructuresContainer.Add(messageType.Identifier, messageType);
      }
      else { messageType = (MessageType)virtualCode.StructuresContainer[messageType.Identifier]; }

      // rx_update and rx_counter are added only when they are still null. Because the type is
      // shared, they accumulate across instances and are never created twice.
      if (IsSignalAnInput(HILSignal, accessorObj))
      {
        if (messageType.RXUpdate == null)
        {
          RXUpdateVariable = new Variable(controlPropertyDataType, @"rx_update", 0);
          messageType.RXUpdate = RXUpdateVariable;
        }
        if (messageType.Counter == null)
        {
          // The counter is only needed when the signal has a read status port or an update bit
          // port.
          if (SignalDataTypeChecker.HasSignalAReadStatusPort(HILSignal, accessorObj) ||
            SignalDataTypeChecker.HasSignalAnUpdateBitPort(HILSignal, accessorObj))
          {
            counterVariable = new Variable((DataType)(virtualCode.HALElements["UInt32"]), @"rx_counter", 0);
            messageType.Counter = counterVariable; 
          }
        }
      }

      // This check is per instance, not per signal. Any instance with an update bit adds
      // update_bit_value to the shared type, even though other instances may have none.
      if (SignalDataTypeChecker.HasSignalInstanceAnUpdateBit(HILSignalInstance, accessorObj))
      {
        updateBitValueVariable = new Variable((DataType)(virtualCode.HALElements["UInt32"]), @"update_bit_value", 0);
        messageType.UpdateBit = updateBitValueVariable;
      }
      return messageType;
    }
        
    /// <summary>
    /// Generate the representative Put/Get-Value message object for a HIL signale.
    /// The actual value buffer structure.
    /// The HIL signal name for the message cosists of hilsignal full name ("dsftcom_"+hilshortname+channelpostfix) + "_out"
    /// Example hilsignal ACC_Distance
    /// the objects messages.dsftcom_ACC_Distance_1_out if the signal is send (over channel1) ,
    /// messages.dsftcom_ACC_Distance_1_in if the signal is recived (over channel 1
    /// </summary>
    /// <param name="virtualCode">Virtual code object which stores the define macros representative, and type definition representative.<see cref="VirtualFTComCode"/></param>
    /// <param name="HILSignalInstance">The HIL signal instance.</param>
    /// <param name="codedMessageType">The coded message type  for the HIL signal.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns>The created message variable.<see cref="MessageVariable"/></returns>
    private static MessageVariable CreateMessageVariable(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignalInstance, MessageType codedMessageType, Typedef physicalMessageType, BDASAccessors accessorObj)
    {
      MessageVariable messageVariable = null;
      IObjectBase busCfgSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();
      string identifier;
      EDirection direction;
      // The direction is derived from all instances of the signal, not only from this instance. In
      // and out gives BOTH, out only gives SEND, and everything else, including no task port at
      // all, gives RECEIVE.
      if (IsSignalAnInput(busCfgSignal, accessorObj) && IsSignalAnOutput(busCfgSignal, accessorObj))
      {
        direction= EDirection.BOTH;
      }
      else if (IsSignalAnOutput(busCfgSignal, accessorObj))
      {
        direction = EDirection.SEND; 
      }
      else 
      {
        direction = EDirection.RECEIVE;
      }
      // In extension mode the variable name carries the short name of the ECU chosen for the API
      // extension. When no such ECU is found, the name is the same as in the plain mode.
      if (SignalInstanceGenerationMode(HILSignalInstance, accessorObj))
      {
        IObjectBase busCfgSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
        IObjectBase busCfgFrame = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(HILSignalInstance).First();
        IObjectBase ecu = CommonDMChecker.GetSendingEcuOfKmatrixSignalInstance(busCfgSignalInstance, true,CommonDMChecker.GetFlexRayChannelNameOf(busCfgFrame)).FirstOrDefault();

        //Determine if this signal instance belongs to the ECU the MPA belongs to
        IObjectBase ecuForExtension = FrameRelatedChecker.GetECUForSignalAPIExtension(HILSignalInstance, accessorObj);
        string ecuShortName = ecuForExtension != null ? "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuForExtension) : string.Empty;
        identifier = "dsftcom_" + accessorObj.BusCfgShortNameAccessor.GetValue(busCfgSignal) + ecuShortName;
        // Convert.ToInt32 of the bool passes 1 for SEND and BOTH and 0 for RECEIVE to the channel
        // postfix helper.
        identifier += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, Convert.ToInt32(direction != EDirection.RECEIVE));
        identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
        // The third argument is 1 in extension mode and 0 otherwise. Extension-mode variables also
        // keep the extension ECU.
        messageVariable = new MessageVariable(codedMessageType, identifier, 1, busCfgSignal, ecuForExtension, physicalMessageType,accessorObj);
      }
      else
      {
        identifier = "dsftcom_" + accessorObj.BusCfgShortNameAccessor.GetValue(busCfgSignal);
        identifier += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, Convert.ToInt32(direction != EDirection.RECEIVE));
        identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
        messageVariable = new MessageVariable(codedMessageType, identifier, 0, busCfgSignal, physicalMessageType,accessorObj);
      }

      if (IsSignalAnInput(busCfgSignal, accessorObj) && IsSignalAnOutput(busCfgSignal, accessorObj))
      {
        messageVariable.Direction = direction;
      }
      else if (IsSignalAnOutput(busCfgSignal, accessorObj))
      {
        messageVariable.Direction = direction; 
      }
      else
      {
        messageVariable.Direction = direction;
      }
      if (messageVariable != null)
      {
        messageVariable.IsVolatile=true;
        // The first variable stored under an identifier wins. Instances that produce the same name
        // get the existing object back, whose settings come from the first call.
        if (!virtualCode.VariablesContainer.ContainsKey(messageVariable.Identifier))
        {
          virtualCode.VariablesContainer.Add(messageVariable.Identifier, messageVariable);
        }
        else { messageVariable = (MessageVariable)virtualCode.VariablesContainer[messageVariable.Identifier]; }
      }
      return messageVariable;
    }

    /// <summary>
    /// Builds the receive-side variable for a signal sent and received at once. The name always
    /// uses receive postfix mode 0 plus "_in", so it cannot clash with the send variable built with
    /// mode 1.
    /// </summary>
    private static MessageVariable CreateInMessageVariable(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignalInstance, MessageType codedMessageType, Typedef physicalMessageType, BDASAccessors accessorObj)
    {
      MessageVariable inMessageVariable = null;
      IObjectBase busCfgSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();

      string identifier;
      if (SignalInstanceGenerationMode(HILSignalInstance, accessorObj))
      {
        IObjectBase busCfgSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
        IObjectBase busCfgFrame = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(HILSignalInstance).First();

        //Determine if this signal instance belongs to the ECU the MPA belongs to
        IObjectBase ecuForExtension = FrameRelatedChecker.GetECUForSignalAPIExtension(HILSignalInstance, accessorObj);
        string ecuShortName = ecuForExtension != null ? "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuForExtension) : string.Empty;
        identifier = "dsftcom_" + accessorObj.BusCfgShortNameAccessor.GetValue(busCfgSignal) + ecuShortName;
        identifier += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);
        identifier += "_in";
        identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
        inMessageVariable = new MessageVariable(codedMessageType, identifier, 1, busCfgSignal, ecuForExtension, physicalMessageType, accessorObj);
      }
      else
      {
        identifier = "dsftcom_" + accessorObj.BusCfgShortNameAccessor.GetValue(busCfgSignal);
        identifier += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);
        identifier += "_in";
        identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
        inMessageVariable = new MessageVariable(codedMessageType, identifier, 0, busCfgSignal,  physicalMessageType, accessorObj);
      }

      if (inMessageVariable != null)
      {
        // The direction is forced to RECEIVE whatever the signal-level direction is, because this
        // variable is only the received copy.
        inMessageVariable.Direction = EDirection.RECEIVE;
        inMessageVariable.IsVolatile=true;
        if (!virtualCode.VariablesContainer.ContainsKey(inMessageVariable.Identifier))
        {
          virtualCode.VariablesContainer.Add(inMessageVariable.Identifier, inMessageVariable);
        }
        else { inMessageVariable = (MessageVariable)virtualCode.VariablesContainer[inMessageVariable.Identifier]; }
      }
      return inMessageVariable;
    }
    /// <summary>
    /// SignalInsanceGenerationMode describes, if extensions for the MessageManager API functions should be used.
    /// This is the case for units which handle more than one instance of a kmatrix signal,
    /// e.g. a network gateway. If such an extension already exists for the frame containing the sigal, these
    /// extensions should be also used for the signal.
    /// </summary>
    /// <param name="HILSignalInstance">The HIL signal instance it self.</param>
    /// <param name="accessorObj">The accessor objects for the BusCfg DatamModel and the Kmatrix DataModel.<see cref="BDASAccessors"/></param>
    /// <returns> True is more than one signal instance exist for this HIl signal.</returns>
    private static bool SignalInstanceGenerationMode(IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      bool multipleSignalInstances = false;
      IObjectBase busCfgFrame = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgFrame.Children(HILSignalInstance).First();
      IObjectBase busCfgSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();
      IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busCfgFrame).First();
      IObjectBase busCfgSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
      IObjectBase kmatrixSignal = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSignal.Children(busCfgSignalInstance).First(); 


      //Check if the frame belongs to another ECU which this FlexRayManager belongs to
      if (accessorObj.KMatrixFrameIfc.Data.FrameContentType.GetValue(ecuFrame).Value == EFrameContentType.FULLFRAME &&
        accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(ecuFrame).Count() > 0) // it is another ecu - global driver case
      {
        multipleSignalInstances = true; 
      }
      IObjectBase HiLKMatrixOutport;
      IObjectBase ecu;
      // The sender check on the in-port side only runs when this instance's K-Matrix signal
      // instance is on an out port, because its ECU is the reference for the comparison.
      if (accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance).Count() > 0 && // it is an signal instance which is a hil signal instance, in net-gateway case two signal instances exists (signal instance for input and output on out port)
        accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(busCfgSignalInstance).Count() > 0)
      {
        HiLKMatrixOutport = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(busCfgSignalInstance).First();
        ecu = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(HiLKMatrixOutport).First();
        foreach (IObjectBase kMatrixSignalInstance in accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixSignalInstance.Children(kmatrixSignal))
        {
          if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(kMatrixSignalInstance).Count() > 0)
          {
            HiLKMatrixOutport = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(kMatrixSignalInstance).First();
            IObjectBase tmpEcu = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(HiLKMatrixOutport).First();
            // ECUs are compared by their Id value, not by object identity. A single sender with a
            // different Id is enough to stop the loop.
            if (accessorObj.KMatrixECUIfc.Data.Id.GetValue(ecu) != accessorObj.KMatrixECUIfc.Data.Id.GetValue(tmpEcu))
            {
              multipleSignalInstances = true;
              break;
            }
          }
        }
      }
      // The same sender comparison is made for instances on an out port, reading the first out
      // port of the K-Matrix signal instance as the reference.
      if (accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgOutPort.Children(HILSignalInstance).Count() > 0)
      {
        HiLKMatrixOutport = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(busCfgSignalInstance).First();
        ecu = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(HiLKMatrixOutport).First();
        foreach (IObjectBase kMatrixSignalInstance in accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixSignalInstance.Children(kmatrixSignal))
        {
          if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(kMatrixSignalInstance).Count() > 0)
          {
            HiLKMatrixOutport = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixOutPort.Children(kMatrixSignalInstance).First();
            IObjectBase tmpEcu = accessorObj.KMatrixOutPortIfc.Relations.IsChildOfKMatrixECU.Children(HiLKMatrixOutport).First();
            if (accessorObj.KMatrixECUIfc.Data.Id.GetValue(ecu) != accessorObj.KMatrixECUIfc.Data.Id.GetValue(tmpEcu))
            {
              multipleSignalInstances = true;
              break;
            }
          }
        }
      }
      
      return multipleSignalInstances;
    }

    /// <summary>
    /// Returns true if any in port of the instance has its read status flag set, and false for an
    /// instance with no in ports.
    /// </summary>
    private static bool HasSignalInstanceAReadStatusPort(IObjectBase HILSignalInstance, BDASAccessors accessorObj)
    {
      bool hasReadStatus = false;
      foreach (IObjectBase inPort in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(HILSignalInstance))
      {
        if (accessorObj.BusCfgInPortIfc.Data.ReadStatusPort.GetValue(inPort).Value)
        {
          hasReadStatus = true;
          break;
        }
      }
      return hasReadStatus;
    }
    #endregion
  }
}
