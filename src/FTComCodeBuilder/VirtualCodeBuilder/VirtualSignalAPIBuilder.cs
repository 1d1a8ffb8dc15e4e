/*
 * Registers the names and signatures of generated signal access functions in the code model's API
 * container, reading signal, ECU and coding properties through the accessor object.
 * CreateSignalAPI chooses functions by message direction. Received input signals get a coded
 * receive function and, depending on the signal, a physical receive, a receive counter getter and
 * an update-bit getter. Sent output signals get a coded send function and, depending on the
 * signal, a physical send and an invalidate function. Entries are keyed by identifier and added
 * only if absent, so repeated calls leave the first entry in place. The reset helpers add one
 * message reset per direction and one alive counter reset per signal.
 */
using System;
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
  /// <summary>
  /// Static class with helper methods to create signal specific APIs like Send
  /// </summary>
  internal static class VirtualSignalAPIBuilder
  {
    /// <summary>
    /// Follows the signal to its ECU signal, then to that signal's first coding, and returns the
    /// coding's flag for whether a physical data type can be used; First throws if either relation
    /// has no child.
    /// </summary>
    internal static bool GeneratePhysAccessAPI(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      IObjectBase ecuSignalRef = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();

      IObjectBase codingAssignment = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalRef).First();

      return accessorObj.KMatrixCodingIfc.Data.IsPhysicalDataTypeUsable.GetValue(codingAssignment).Value;
    }

    internal static bool GenerateUpdateBitAPI(IObjectBase HILSignal, BDASAccessors accessorObj)
    {
      IObjectBase ecuSignalRef = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(HILSignal).First();

      IObjectBase codingAssignment = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalRef).First();

      return accessorObj.KMatrixCodingIfc.Data.IsPhysicalDataTypeUsable.GetValue(codingAssignment).Value;
    }

    /// <summary>
    /// Method generates the signal access functions for all messages in virtualCode 
    /// </summary>
    /// <param name="virtualCode">virtual code data structure</param>
    /// <param name="HILSignalInstance">hil signal instance belonging to the message</param>
    /// <param name="msgVariable"> variable for the signal's message</param> 
    /// <param name="accessorObj">handle to the ECU interface</param>  
    internal static bool CreateSignalAPI(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignalInstance, VirtualFTComCode.MessageVariable msgVariable, BDASAccessors accessorObj)
    {
      SignalRelatedAPI signalAPI;
      // Coded, physical and invalidate functions return this message status typedef, looked up by
      // name in the HAL elements; the counter and update-bit getters return UInt32 instead.
      Typedef msgStatus = (Typedef)virtualCode.HALElements["dsftcomMsgStatus"];

      // Coded access takes a pointer to the message's value data type; the parameter is named
      // pData, and that name is also its key in the parameter collection.
      Variable dataPointer = new Variable(((MessageType)msgVariable.DataType).Value.DataType, "pData", 0);
      dataPointer.IsPointer = true;

      // The ECU may be null, in which case every name built below leaves out the ECU part.
      IObjectBase ecuData = msgVariable.RelatedECU;
      // Resolves the bus configuration signal of the instance; First throws if there is none, and
      // this happens before any direction check.
      IObjectBase busSignalData = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();

      string fuctName;
      // Stays false when the signal fails the input or output check for the message's direction,
      // in which case nothing is registered.
      bool createSignalVariables = false;

      // get and receive functions only for input signals
      if (msgVariable.Direction == EDirection.RECEIVE)
      {
        // The input check takes the signal instance itself, whereas the output check in the send
        // branch takes the bus signal.
        if (VirtualSignalVariablesBuilder.IsSignalInstanceAnInput(HILSignalInstance, accessorObj))
        {
          createSignalVariables = true;

          // For a bus signal named Speed and an ECU named Brake this gives
          // dsftcom_msg_receive_Speed_Brake, followed by the channel and configuration postfixes.
          fuctName = "dsftcom_msg_receive_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
          if (ecuData != null)
            fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
          // Receive names pass 0 to the channel postfix helper, and send names pass 1.
          fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);

          // configID independency
          fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

          signalAPI = new SignalRelatedAPI(msgStatus, fuctName, 0, ESignalRelatedAPIType.ReceiveCoded, msgVariable);
          signalAPI.ParametersCollection.Add(dataPointer.Identifier, dataPointer);

          // A name already in the container is not replaced, so the first API registered under a
          // name is kept and a repeat causes no duplicate-key error.
          if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
          {
            virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
          }

          // The physical variant is added only when the signal's coding allows a physical data
          // type; its pData points to the message's physical data type instead of the coded one.
          if (GeneratePhysAccessAPI(busSignalData, accessorObj))
          {
            Variable dataPointerHIL = new Variable(msgVariable.PhysicalDataType, "pData", 0);
            dataPointerHIL.IsPointer = true;

            fuctName = "dsftcom_phys_msg_receive_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
            if (ecuData != null)
              fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
            fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);

            // configID independency
            fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            signalAPI = new SignalRelatedAPI(msgStatus, fuctName, 0, ESignalRelatedAPIType.ReceivePhysical, msgVariable);
            signalAPI.ParametersCollection.Add(dataPointerHIL.Identifier, dataPointerHIL);

            if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
            {
              virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
            }
          }

          // Either a read status port or an update bit port calls for the receive counter getter,
          // so a signal with an update bit port gets both this getter and the one below.
          if (SignalDataTypeChecker.HasSignalAReadStatusPort(busSignalData, accessorObj) ||
              SignalDataTypeChecker.HasSignalAnUpdateBitPort(busSignalData, accessorObj))
          {
            fuctName = "dsftcom_rx_count_get_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
            if (ecuData != null)
              fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
            fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);

            // configID independency
            fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // The counter getter returns UInt32 and is given no parameters.
            signalAPI = new SignalRelatedAPI((DataType)virtualCode.HALElements["UInt32"], fuctName, 0, ESignalRelatedAPIType.GetUpdateCounter, msgVariable);

            if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
            {
              virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
            }
          }

          if (SignalDataTypeChecker.HasSignalAnUpdateBitPort(busSignalData, accessorObj))
          {
            fuctName = "dsftcom_msg_update_bit_get_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
            if (ecuData != null)
              fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
            fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 0);

            // configID independency
            fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            
            signalAPI = new SignalRelatedAPI((DataType)virtualCode.HALElements["UInt32"], fuctName, 0, ESignalRelatedAPIType.GetUpdateBit, msgVariable);
            // Only the update-bit getter is marked as not inline; every other API keeps the
            // default set by SignalRelatedAPI.
            signalAPI.IsInline = false;
            if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
            {
              virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
            }
          }
        }
      }

      // send functions only for output signals
      else
      {
        if (VirtualSignalVariablesBuilder.IsSignalAnOutput(busSignalData, accessorObj))
        {
          createSignalVariables = true;

          fuctName = "dsftcom_msg_send_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
          if (ecuData != null)
            fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
          fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 1);

          // configID independency
          fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

          signalAPI = new SignalRelatedAPI(msgStatus, fuctName, 0, ESignalRelatedAPIType.SendCoded, msgVariable);
          signalAPI.ParametersCollection.Add(dataPointer.Identifier, dataPointer);

          if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
          {
            virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
          }

          if (GeneratePhysAccessAPI(busSignalData, accessorObj))
          {
            VirtualFTComCode.Variable dataPointerHIL = new VirtualFTComCode.Variable(msgVariable.PhysicalDataType, "pData", 0);
            dataPointerHIL.IsPointer = true;

            fuctName = "dsftcom_phys_msg_send_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
            if (ecuData != null)
              fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
            fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 1);

            // configID independency
            fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            signalAPI = new SignalRelatedAPI(msgStatus, fuctName, 0, ESignalRelatedAPIType.SendPhysical, msgVariable);
            signalAPI.ParametersCollection.Add(dataPointerHIL.Identifier, dataPointerHIL);

            if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
            {
              virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI); ;
            }
          }

          // The invalidate function, which has no parameters, is added only when the bus signal
          // has a validity port.
          if (accessorObj.BusCfgSignaIfc.Data.ValidityPort.GetValue(busSignalData).Value)
          {
            fuctName = "dsftcom_msg_invalidate_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
            if (ecuData != null)
              fuctName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);
            fuctName += CommonDMChecker.GetFlexRayChannelPostfix(HILSignalInstance, 1);

            // configID independency
            fuctName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            signalAPI = new SignalRelatedAPI(msgStatus, fuctName, 0, ESignalRelatedAPIType.Invalidate, msgVariable);

            if (!virtualCode.APIContainer.ContainsKey(signalAPI.Identifier))
            {
              virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
            }
          }
        }
      }

      // True exactly when the signal passed its direction check, whether its APIs were newly added
      // or were already present.
      return createSignalVariables;
    }

    /// <summary>
    /// Adds one parameterless void reset function per direction, shared by all messages of that
    /// direction: dsftcom_rx_msg_reset or dsftcom_tx_msg_reset, plus the configuration postfix.
    /// Later calls find the name already present and add nothing.
    /// </summary>
    internal static void GenerateSignalResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, EDirection direction)
    {
      string funcName;
      ESignalRelatedAPIType funcType;
      if (direction == EDirection.RECEIVE)
      {
        funcName = "dsftcom_rx_msg_reset";
        funcType = ESignalRelatedAPIType.InternalRXMsgReset;
      }
      else
      {
        funcName = "dsftcom_tx_msg_reset";
        funcType = ESignalRelatedAPIType.InternalTXMsgReset;
      }

      // configID independency
      funcName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

      // The presence check uses the composed name before construction, so a repeat call builds no
      // new object.
      if (!virtualCode.APIContainer.ContainsKey(funcName))
      {
        SignalRelatedAPI signalAPI;
        BasicDataType resultType = (BasicDataType)virtualCode.HALElements["void"];
        // No message variable is attached, because this reset is not tied to a single message.
        signalAPI = new SignalRelatedAPI(resultType, funcName, 0, funcType, null);
        virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
      }
    }

    /// <summary>
    /// Adds a void alive counter reset for one signal, named like the access functions but without
    /// a channel postfix, so instances that differ only by channel end up with a single entry.
    /// </summary>
    internal static void CreateACResetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, IObjectBase HILSignalInstance,
      VirtualFTComCode.MessageVariable msgVariable, BDASAccessors accessorObj)
    {
      SignalRelatedAPI signalAPI;

      IObjectBase ecuData = msgVariable.RelatedECU;
      IObjectBase busSignalData = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();

      string functName = "dsftcom_alive_counter_reset_" + accessorObj.BusCfgShortNameAccessor.GetValue(busSignalData);
      if (ecuData != null)
        functName += "_" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuData);

      // configID independency
      functName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

      if (!virtualCode.APIContainer.ContainsKey(functName))
      {
        signalAPI = new SignalRelatedAPI((VirtualFTComCode.DataType)virtualCode.m_HALElements["void"], functName, 0, ESignalRelatedAPIType.ACReset, msgVariable);
        virtualCode.APIContainer.Add(signalAPI.Identifier, signalAPI);
      }
    }

  }
}
