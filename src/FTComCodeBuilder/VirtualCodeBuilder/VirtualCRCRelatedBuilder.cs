/*
 * Creates the virtual API functions for a frame's CRC operations and the CRC data variables, and
 * stores what it creates on the frame cache variable. Each API method picks the tx or rx name
 * prefix and API type from GlobalDirection. SEND and BOTH take the tx path and every other value
 * takes the rx path; either way the method calls VirtualAPIBuilder.CreateFrameAPI with order 1.
 * When the created API lacks them, the config methods add a UInt32 CrcId parameter and the status
 * getter adds a Status local. CreateFrameRelatedCRCVariables does its work only while the frame
 * has no CRC frame data variable yet.
 */
using System;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    internal static class VirtualCRCRelatedBuilder
    {
        #region Internal Methods

        /// <summary>
        /// Both directions use the same API type and the same frame property; only the generated
        /// name prefix differs.
        /// </summary>
        internal static void FrameCRCSignalGroupInit(
            VirtualFTComCode.VirtualFTComCode virtualCode, 
            FrameVariable FrameCacheVariable, bool fibexPlusMode, 
            BDASAccessors accessorObj)
        {
            FrameRelatedAPI newAPI;
            // BOTH counts as sending, so a bidirectional frame gets only the tx variant.
            if (FrameCacheVariable.GlobalDirection == EDirection.SEND ||
             FrameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                    (DataType)virtualCode.m_HALElements["void"], 
                    "dsftcom_tx_crc_signal_group_init_",
                    EFrameRelatedAPIType.CRCSignalGroupInit, 
                    FrameCacheVariable, 1, fibexPlusMode, accessorObj);
            }
            else 
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_rx_crc_signal_group_init_",
                     EFrameRelatedAPIType.CRCSignalGroupInit,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);
            }
            FrameCacheVariable.RelatedCRCSignalGroupInitAPI = newAPI;
        }

        /// <summary>
        /// The tx and rx enable APIs differ in name prefix and API type, and each is kept in its
        /// own frame property.
        /// </summary>
        internal static void FrameCRCEnable(
            VirtualFTComCode.VirtualFTComCode virtualCode, 
            FrameVariable FrameCacheVariable, 
            bool fibexPlusMode, 
            BDASAccessors accessorObj)
        {
            FrameRelatedAPI newAPI;
            if (FrameCacheVariable.GlobalDirection == EDirection.SEND || 
                FrameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                      (DataType)virtualCode.m_HALElements["void"],
                      "dsftcom_tx_crc_enable_",
                      EFrameRelatedAPIType.TXCRCEnable,
                      FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                FrameCacheVariable.RelatedTXCRCEnable = newAPI;
            }
            else
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                      (DataType)virtualCode.m_HALElements["void"],
                      "dsftcom_rx_crc_enable_",
                      EFrameRelatedAPIType.RXCRCEnable,
                      FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                FrameCacheVariable.RelatedRXCRCEnable = newAPI;
            }
        }

        /// <summary>
        /// Direction selects the name prefix and API type: TXCRCDisable for SEND or BOTH,
        /// RXCRCDisable otherwise.
        /// </summary>
        internal static void FrameCRCDisable(VirtualFTComCode.VirtualFTComCode virtualCode,
            FrameVariable FrameCacheVariable, bool fibexPlusMode, 
            BDASAccessors accessorObj)
        {
            FrameRelatedAPI newAPI;
            if (FrameCacheVariable.GlobalDirection == EDirection.SEND ||
                FrameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_tx_crc_disable_",
                     EFrameRelatedAPIType.TXCRCDisable,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                FrameCacheVariable.RelatedTXCRCDisable = newAPI;
            }
            else
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_rx_crc_disable_",
                     EFrameRelatedAPIType.RXCRCDisable,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                FrameCacheVariable.RelatedTXCRCDisable = newAPI;
            }
        }

        /// <summary>
        /// Builds the configuration API in either direction and gives it a CrcId parameter.
        /// </summary>
        internal static void FrameCRCConfig(
            VirtualFTComCode.VirtualFTComCode virtualCode, 
            FrameVariable FrameCacheVariable, 
            bool fibexPlusMode, 
            BDASAccessors accessorObj)
        {
            FrameRelatedAPI newAPI;
            Variable tmpVariable;
            if (FrameCacheVariable.GlobalDirection == EDirection.SEND ||
                FrameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_tx_crc_config_",
                     EFrameRelatedAPIType.TXCRCConfig,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);

                // CrcId is added only when the key is absent, so the parameter never appears twice
                // and the dictionary never receives a duplicate key.
                if (!newAPI.ParametersCollection.Keys.Contains("CrcId"))
                {
                    tmpVariable = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "CrcId", 0);
                    newAPI.ParametersCollection.Add(tmpVariable.Identifier, tmpVariable);
                }

                FrameCacheVariable.RelatedTXCRCConfig = newAPI;
            }
            else
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     (DataType)virtualCode.m_HALElements["void"],
                     "dsftcom_rx_crc_config_",
                     EFrameRelatedAPIType.RXCRCConfig,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                if (!newAPI.ParametersCollection.Keys.Contains("CrcId"))
                {
                    tmpVariable = new Variable((DataType)virtualCode.m_HALElements["UInt32"], "CrcId", 0);
                    newAPI.ParametersCollection.Add(tmpVariable.Identifier, tmpVariable);
                }
                FrameCacheVariable.RelatedRXCRCConfig = newAPI;
            }
        }

        /// <summary>
        /// The return type is the dsftcomFrameCrcStatus typedef. Only RECEIVE frames get this API;
        /// for SEND or BOTH nothing is created and RelatedRXCRCStatusGet keeps its previous value.
        /// </summary>
        internal static void FrameCRCStatusGet(
            VirtualFTComCode.VirtualFTComCode virtualCode,
            FrameVariable FrameCacheVariable,
            bool fibexPlusMode,
            BDASAccessors accessorObj)
        {
            FrameRelatedAPI newAPI;
            DataType returnType = ((Typedef)virtualCode.HALElements["dsftcomFrameCrcStatus"]);
            if (FrameCacheVariable.GlobalDirection == EDirection.RECEIVE)
            {
                newAPI = VirtualAPIBuilder.CreateFrameAPI(virtualCode,
                     returnType,
                     "dsftcom_rx_crc_status_get_",
                     EFrameRelatedAPIType.RXCRCStatusGet,
                     FrameCacheVariable, 1, fibexPlusMode, accessorObj);
                // When absent, adds a Status local of the same type as the return value.
                if (!newAPI.LocalVariablesCollection.ContainsKey("Status"))
                {
                    DataType Crcdatatype = ((DataType)virtualCode.HALElements["dsftcomFrameCrcStatus"]);
                    Variable tmpVariable = new Variable(Crcdatatype, "Status", 0);
                    newAPI.LocalVariablesCollection.Add(tmpVariable.Identifier, tmpVariable);
                }
                FrameCacheVariable.RelatedRXCRCStatusGet = newAPI;
            }
        }

        /// <summary>
        /// The null check on CRCFrameDataVariable means that once the variables exist, later calls
        /// leave them in place, even if NumCRCSignalGroups has changed since.
        /// </summary>
        internal static void CreateFrameRelatedCRCVariables(
            VirtualFTComCode.VirtualFTComCode virtualCode,
            FrameVariable FrameCacheVariable,
            bool fibexPlusMode)
        {
            if (FrameCacheVariable.CRCFrameDataVariable == null)
            {
                Variable tmpVariable;
                Variable bitPosVariable;
                Variable lengthVariable;

                DataType CrcFrameDataDT = ((HALdsftcomCRCFrameData)virtualCode.HALElements["dsftcomCRCFrameData"]);
                // Typedef entries are unwrapped to their underlying type, whereas the CRC frame
                // data structure is used as is.
                DataType CrcpCsBitPosDT = ((Typedef)virtualCode.HALElements["CRCpCsBitPos"]).DataType;
                DataType CrcpCsLengthDT = ((Typedef)virtualCode.HALElements["CRCpCsLength"]).DataType;

                // The signal group data variable exists only for frames with at least one CRC
                // signal group. It is a pointer named with the frame's API id, and it is the only
                // variable here that is registered in the code-wide VariablesContainer.
                if (FrameCacheVariable.NumCRCSignalGroups > 0)
                {
                    
                    DataType CRCSignalGroupDataStructure = (HALdsftcomCRCSignalGroupsData)virtualCode.HALElements["dsftcomCRCSignalGroupData"];
                    Variable CRCSignalGroupsDataVariable = new
                        Variable(CRCSignalGroupDataStructure,"CRCSignalGroupsData_" +
                        FrameRelatedChecker.GetIdforFrameRelatedAPI(FrameCacheVariable),0);
                    CRCSignalGroupsDataVariable.IsPointer = true;
                    FrameCacheVariable.CRCSignalGroupsDataVariable = CRCSignalGroupsDataVariable;
                    virtualCode.VariablesContainer.Add(CRCSignalGroupsDataVariable.Identifier,
                        CRCSignalGroupsDataVariable);
                }

                // The frame data, bit position and length variables use the HAL types fetched
                // above and are stored on the frame variable only.
                tmpVariable = new Variable(CrcFrameDataDT, "CRCFrameData", 0);
                bitPosVariable = new Variable(CrcpCsBitPosDT, "CRCpCsBitPos", 0);
                lengthVariable = new Variable(CrcpCsLengthDT, "CRCpCsLength", 0);

                FrameCacheVariable.CRCFrameDataVariable = tmpVariable;
                FrameCacheVariable.CRCpCsBitPos = bitPosVariable;
                FrameCacheVariable.CRCpCsLength = lengthVariable;              
            }
        }

        #endregion
    }
}
