/*
 * Builds the XCP-related functions of the virtual code and stores them in its API container:
 * register and unregister functions for transmit and receive callbacks, and one buffer-uncommit
 * function. Each function is created only once under its fixed identifier. Later calls find the
 * existing entry and only add the given frame variable to its related list, so one function
 * collects every frame that needs it. The overloads that take a frame first filter by the frame's
 * global direction: SEND or BOTH for transmit, RECEIVE or BOTH for receive. The overloads without
 * a frame create the functions with no frame attached. Register versions 1 and 2 differ only in
 * their handle and callback parameter types.
 */
using System;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.MessageManager;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.CommonDataModel.Interfaces;
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    ///<_summary>
    /// Class to create API's which are related to xcp functions
    ///<_/summary>
    static class VirtualXCPRelatedAPIBuilder
    {
        #region internal methods

        /// <_summary>
        /// create FTCom related xcp function implementation and header partial code [TX].
        /// </_summary>
        /// <_param name="virtualCode">virtual object reference.</_param>
        /// <_param name="fibexPlusMode">Enable Fibex plus mode.</_param>
        internal static void TXCallbackAPI(VirtualFTComCode.VirtualFTComCode virtualCode, bool fibexPlusMode)
        {
            // Creates the version 1 and version 2 register functions and the unregister function
            // with no frame attached. CreateXCPCallbackAPI skips creation when the identifier is
            // already in the container, so calling this again adds nothing.
            CreateXCPCallbackAPI(virtualCode, "dsftcom_register_tx_callback", EXCPRelatedAPIType.TX_CALLBACK_REGISTER, null, fibexPlusMode, 1);
            CreateXCPCallbackAPI(virtualCode, "dsftcom_register_tx_callback2", EXCPRelatedAPIType.TX_CALLBACK_REGISTER, null, fibexPlusMode, 2);
            CreateXCPCallbackAPI(virtualCode, "dsftcom_unregister_tx_callback", EXCPRelatedAPIType.TX_CALLBACK_UNREGISTER, null, fibexPlusMode, 1);
        }

        /// <_summary>
        /// create FTCom related xcp function implementation and header partial code [TX].
        /// </_summary>
        /// <_param name="virtualCode">virtual object reference.</_param>
        /// <_param name="frameCacheVariable">FrameCacheVariable object reference</_param>
        /// <_param name="fibexPlusMode">Enable Fibex plus mode.</_param>
        internal static void TXCallbackAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode)
        {
            // A frame with any direction other than SEND or BOTH, such as RECEIVE, gets no
            // transmit callback functions, and nothing is created for it.
            if (frameCacheVariable.GlobalDirection == EDirection.SEND || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                CreateXCPCallbackAPI(virtualCode, "dsftcom_register_tx_callback", EXCPRelatedAPIType.TX_CALLBACK_REGISTER, frameCacheVariable, fibexPlusMode, 1);
                CreateXCPCallbackAPI(virtualCode, "dsftcom_register_tx_callback2", EXCPRelatedAPIType.TX_CALLBACK_REGISTER, frameCacheVariable, fibexPlusMode, 2);
                CreateXCPCallbackAPI(virtualCode, "dsftcom_unregister_tx_callback", EXCPRelatedAPIType.TX_CALLBACK_UNREGISTER, frameCacheVariable, fibexPlusMode, 1);
            }
        }

        /// <_summary>
        /// create FTCom related xcp function implementation and header partial code [RX].
        /// </_summary>
        /// <_param name="virtualCode">virtual object reference.</_param>
        /// <_param name="fibexPlusMode">Enable Fibex plus mode.</_param>
        internal static void RXCallbackAPI(VirtualFTComCode.VirtualFTComCode virtualCode, bool fibexPlusMode)
        {
            CreateXCPCallbackAPI(virtualCode, "dsftcom_register_rx_callback", EXCPRelatedAPIType.RX_CALLBACK_REGISTER, null, fibexPlusMode, 1);
            CreateXCPCallbackAPI(virtualCode, "dsftcom_register_rx_callback2", EXCPRelatedAPIType.RX_CALLBACK_REGISTER, null, fibexPlusMode, 2);
            CreateXCPCallbackAPI(virtualCode, "dsftcom_unregister_rx_callback", EXCPRelatedAPIType.RX_CALLBACK_UNREGISTER, null, fibexPlusMode, 1);
        }

        /// <_summary>
        /// create FTCom related xcp function implementation and header partial code [RX].
        /// </_summary>
        /// <_param name="virtualCode">virtual object reference.</_param>
        /// <_param name="frameCacheVariable">FrameCacheVariable object reference</_param>
        /// <_param name="fibexPlusMode">Enable Fibex plus mode.</_param>
        internal static void RXCallbackAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode)
        {
            // Mirrors the transmit overload: only RECEIVE or BOTH frames pass, and SEND-only
            // frames create nothing here.
            if (frameCacheVariable.GlobalDirection == EDirection.RECEIVE || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                CreateXCPCallbackAPI(virtualCode, "dsftcom_register_rx_callback", EXCPRelatedAPIType.RX_CALLBACK_REGISTER, frameCacheVariable, fibexPlusMode, 1);
                CreateXCPCallbackAPI(virtualCode, "dsftcom_register_rx_callback2", EXCPRelatedAPIType.RX_CALLBACK_REGISTER, frameCacheVariable, fibexPlusMode, 2);
                CreateXCPCallbackAPI(virtualCode, "dsftcom_unregister_rx_callback", EXCPRelatedAPIType.RX_CALLBACK_UNREGISTER, frameCacheVariable, fibexPlusMode, 1);
            }
        }

        /// <summary>
        /// Creates or reuses the single "dsftcom_uncommit_buffer" function for transmit frames.
        /// Unlike the callback functions, it also stores a back-link on the frame itself through
        /// RelatedXCPFrameUncommit.
        /// </summary>
        internal static void TXBuferUncommitAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode)
        {
            XCPRelatedAPI API;
            string strUncommitAPI = "dsftcom_uncommit_buffer";
            bool isTransmitFrame = false;
            
            // A null frame counts as transmit, so the function can be created before any frame is
            // known; nothing is attached in that case.
            if (frameCacheVariable == null)
            {
                isTransmitFrame = true;
            }
            else if (frameCacheVariable.GlobalDirection == EDirection.SEND || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                isTransmitFrame = true;
            }

            if (isTransmitFrame)
            {
                // The lookup key matches the key used by the later Add, because API.Identifier is
                // built from strUncommitAPI. Repeated calls therefore reach the else branch
                // instead of adding a duplicate key.
                if (!virtualCode.APIContainer.ContainsKey(strUncommitAPI))
                {
                    // parametersCount gives each parameter its position in order: SlotId 0,
                    // BaseCycle 1, CycleRepetition 2.
                    int parametersCount = 0;
                    API = new XCPRelatedAPI((DataType)virtualCode.m_HALElements["void"], strUncommitAPI, 0, EXCPRelatedAPIType.BUFFER_UNCOMMIT);

                    //2 Defines Uncommit API parameters

                    //2.1 SlotId
                    Variable parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "SlotId", parametersCount++);
                    API.ParametersCollection.Add(parameter.Identifier, parameter);

                    //2.2 BaseCycle
                    parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "BaseCycle", parametersCount++);
                    API.ParametersCollection.Add(parameter.Identifier, parameter);

                    //2.3 CycleRepetition
                    parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "CycleRepetition", parametersCount++);
                    API.ParametersCollection.Add(parameter.Identifier, parameter);

                    virtualCode.APIContainer.Add(API.Identifier, API);
                }
                else
                {
                    // The cast assumes the entry under this name is an XCPRelatedAPI. A different
                    // Function type stored under the same key would throw InvalidCastException.
                    API = (XCPRelatedAPI)virtualCode.APIContainer[strUncommitAPI];
                }
                // The Contains check keeps the same frame from being listed twice when this is
                // called more than once for one frame.
                if(frameCacheVariable != null   && !API.RelatedFrameCacheVariables.Contains(frameCacheVariable))
                {
                    API.RelatedFrameCacheVariables.Add(frameCacheVariable);
                    frameCacheVariable.RelatedXCPFrameUncommit = API;
                }
            }
            
        }

        /// <_summary>
        /// Create FTCom related xcp function implementation and header partial code.
        /// </_summary>
        /// <_param name="virtualCode">virtual object reference.</_param>
        /// <_param name="identifier">API identifier.</_param>
        /// <_param name="APIType">API type enumeration value which shows whether it is tx or rx.</_param>
        /// <_param name="frameCacheVariable">FrameCacheVariable object reference</_param>
        /// <_param name="fibexPlusMode">Enable Fibex plus mode.</_param>
        private static void CreateXCPCallbackAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, EXCPRelatedAPIType APIType, FrameVariable frameCacheVariable, bool fibexPlusMode, int APIversion)
        {
            // API stays null unless the type is one of the four callback register or unregister
            // values. Callers are expected to pass only those four types.
            XCPRelatedAPI API = null;

            if (!virtualCode.APIContainer.ContainsKey(identifier))
            {
                Variable parameter;
                int parametersCount = 0;

                //Creates function specific variable association
                if (APIType == EXCPRelatedAPIType.RX_CALLBACK_REGISTER || APIType == EXCPRelatedAPIType.TX_CALLBACK_REGISTER)
                {
                    // The return type is chosen by API type: register functions return
                    // dsftcomCallbackRegisterStatus and unregister functions return
                    // dsftcomCallbackUnregisterStatus.
                    API = new XCPRelatedAPI((DataType)virtualCode.HALElements["dsftcomCallbackRegisterStatus"], identifier, 0, APIType);
                }
                else if (APIType == EXCPRelatedAPIType.RX_CALLBACK_UNREGISTER || APIType == EXCPRelatedAPIType.TX_CALLBACK_UNREGISTER)
                {
                    API = new XCPRelatedAPI((DataType)virtualCode.HALElements["dsftcomCallbackUnregisterStatus"], identifier, 0, APIType);
                }


                // defines APIs parameter
                //--Register
                if (APIType == EXCPRelatedAPIType.RX_CALLBACK_REGISTER || APIType == EXCPRelatedAPIType.TX_CALLBACK_REGISTER)
                {
                    // Only register functions get the P2PHandle parameter, at position 0. Version
                    // 1 passes it as a UInt16 value, and any other version passes it as a void
                    // pointer. As a result, SlotId sits at position 1 for register functions but
                    // at position 0 for unregister functions.
                    if (APIversion == 1)
                    {
                        parameter = new Variable((DataType)virtualCode.m_HALElements["UInt16"], "P2PHandle", parametersCount++);
                    }
                    else
                    {
                        parameter = new Variable((DataType)virtualCode.m_HALElements["void"], "P2PHandle", parametersCount++);
                        parameter.IsPointer = true;
                    }
                    API.ParametersCollection.Add(parameter.Identifier, parameter);
                }

                //SlotId
                parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "SlotId", parametersCount++);
                API.ParametersCollection.Add(parameter.Identifier, parameter);

                //BaseCycle
                parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "BaseCycle", parametersCount++);
                API.ParametersCollection.Add(parameter.Identifier, parameter);

                //CycleRepetition
                parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "CycleRepetition", parametersCount++);
                API.ParametersCollection.Add(parameter.Identifier, parameter);

                // For a transmit register function the order is P2PHandle 0, SlotId 1, BaseCycle
                // 2, CycleRepetition 3, MaxFrameLength 4 and Callback 5. Callback reads
                // parametersCount without incrementing it because it is the last parameter.
                if (APIType == EXCPRelatedAPIType.TX_CALLBACK_REGISTER)
                {
                    //MaxFrameLength
                    parameter = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "MaxFrameLength", parametersCount++);
                    // MaxFrameLength is declared as a pointer to UInt32, unlike the three value
                    // parameters before it.
                    parameter.IsPointer = true;
                    API.ParametersCollection.Add(parameter.Identifier, parameter);

                    //Callback
                    if (APIversion == 1)
                    {
                        // The callback type follows the version: tx_callback_t for version 1 and
                        // tx_callback2_t for any other version.
                        parameter = new Variable((DataType)virtualCode.m_HALElements["tx_callback_t"], "Callback", parametersCount);
                    }
                    else
                    {
                        parameter = new Variable((DataType)virtualCode.m_HALElements["tx_callback2_t"], "Callback", parametersCount);
                    }
                    API.ParametersCollection.Add(parameter.Identifier, parameter);
                }
                else if (APIType == EXCPRelatedAPIType.RX_CALLBACK_REGISTER)//Callback
                {
                    // Receive register functions have no MaxFrameLength. Their Callback therefore
                    // lands at position 4 after P2PHandle 0, SlotId 1, BaseCycle 2 and
                    // CycleRepetition 3, using rx_callback_t for version 1 and rx_callback2_t
                    // otherwise.
                    if (APIversion == 1)
                    {
                        parameter = new Variable((DataType)virtualCode.m_HALElements["rx_callback_t"], "Callback", parametersCount);
                    }
                    else
                    {
                        parameter = new Variable((DataType)virtualCode.m_HALElements["rx_callback2_t"], "Callback", parametersCount);
                    }
                    API.ParametersCollection.Add(parameter.Identifier, parameter);
                }

                //Defines Local Variables
                if ((APIType == EXCPRelatedAPIType.RX_CALLBACK_REGISTER) || (APIType == EXCPRelatedAPIType.TX_CALLBACK_REGISTER))
                {
                    // The status local has the same type as the function's return type. The
                    // ContainsKey guard runs on a freshly created function, so in this path it
                    // always adds the local.
                    if (!API.LocalVariablesCollection.ContainsKey("RegisterStatus"))
                    {
                        DataType localVariableType = (DataType)virtualCode.HALElements["dsftcomCallbackRegisterStatus"];
                        Variable localvariable = new Variable(localVariableType, "RegisterStatus", 0);
                        API.LocalVariablesCollection.Add(localvariable.Identifier, localvariable);
                    }
                }
                else if ((APIType == EXCPRelatedAPIType.RX_CALLBACK_UNREGISTER) || (APIType == EXCPRelatedAPIType.TX_CALLBACK_UNREGISTER))
                {
                    if (!API.LocalVariablesCollection.ContainsKey("UnregisterStatus"))
                    {
                        DataType localVariableType = (DataType)virtualCode.HALElements["dsftcomCallbackUnregisterStatus"];
                        Variable localvariable = new Variable(localVariableType, "UnregisterStatus", 0);
                        API.LocalVariablesCollection.Add(localvariable.Identifier, localvariable);
                    }
                }

                // The function is stored under its identifier so later calls with the same name
                // take the else branch. The version 1 and version 2 register functions use
                // different identifiers, so both exist side by side.
                virtualCode.APIContainer.Add(API.Identifier, API);
            }
            else
            {
                API = (XCPRelatedAPI)virtualCode.APIContainer[identifier];
            }

            // Only the function's list records the frame here; unlike the uncommit function, no
            // back-reference is set on the frame.
            if (frameCacheVariable != null && !API.RelatedFrameCacheVariables.Contains(frameCacheVariable))
            {
                API.RelatedFrameCacheVariables.Add(frameCacheVariable);
            }
        }

        #endregion internal methods
    }   
}
