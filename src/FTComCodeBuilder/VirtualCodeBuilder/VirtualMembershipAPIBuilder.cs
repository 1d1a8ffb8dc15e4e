using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.CommonDefinition;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkCore;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.MessageManager;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.PduRouter;
using torneTec.Bus.Common.CommonDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkManagement.ECU;
using ECUMessageRoleSettingsType = torneTec.FlexRayMM.FlexRayDataModel.Interfaces.NetworkManagement.ECU.MessageRoleSettingsType;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
	///<_summary>
	///	Virtual Code Builder class for creation of Membership API Implementation
	///<_/summary>
	internal static class VirtualMembershipAPIBuilder
	{

        #region [Internal Methods]

        #region [Internal Methods(VirtualAPIBuilder)]

        ///<_summary>
        ///	Method to get the ECU TxStop Related Control API
        ///<_/summary>
        internal static FTComControlAPI GetECUTxStopRelatedMSControlAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string ecuShortName)
        {
            // Control function names end in the config id postfix. The search must compare against
            // the same concatenation that was used when the function was created.
            string APIconfid = CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string APIdentifier = GetECUStopIdentifier(ecuShortName);

            // This is a linear scan of every container value. It returns the first FTComControlAPI
            // whose name matches, or null when the ECU has no stop function.
            foreach (Function APIFunction in virtualCode.APIContainer.Values)
            {
                if (APIFunction is FTComControlAPI && APIFunction.Identifier == APIdentifier + APIconfid)
                {
                    FTComControlAPI APITemp = APIFunction as FTComControlAPI;
                    return APITemp;
                }
            }
            return null;
        }

        ///<_summary>
        ///	Method to get the ECU TxStart Related Control API
        ///<_/summary>
        internal static FTComControlAPI GetECUTxStartRelatedMSControlAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string ecuShortName)
        {
            // Same lookup as the stop variant, using the start name prefix.
            string APIconfid = CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string APIdentifier = GetECUStartIdentifier(ecuShortName);

            foreach (Function APIFunction in virtualCode.APIContainer.Values)
            {
                if (APIFunction is FTComControlAPI && APIFunction.Identifier == APIdentifier + APIconfid)
                {
                    FTComControlAPI APITemp = APIFunction as FTComControlAPI;
                    return APITemp;
                }
            }
            return null;
        }

        #endregion

        #region [Internal methods]

        ///<_summary>
        /// Method to create buffer based membership Start or Stop API
        ///<_/summary>
        ///<_param name="virtualCode">Virtual Ftcom Code</_param>
        /// <_param name="accessorObj">The BDASAccessors object _reference </_param>
        internal static void BufferBasedMsStartStop(VirtualFTComCode.VirtualFTComCode virtualCode, BDASAccessors accessorObj)
        {
            //Get all the membership configured
            var MembershipList = CommonDMChecker.GetAllMemberships(virtualCode.BusCfgData, EMembershipDirection.SENDING_RECEIVING_BAD);

            //Filter out the membership values 0 and -1
            var ValidMembershipList = MembershipList.Except(new[] { 0, -1 });

            //Get the COnfigId string as postfix of the identifier
            string ConfigIdString = CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // Memberships 0 and -1 have already been removed, so only real membership ids produce
            // functions and variables.
            foreach (int nMembershipId in ValidMembershipList)
            {
                //Get the list of slot id
                IEnumerable<uint> SlotIdList = CommonDMChecker.GetBufferOperatedSlotIdsByMembership(
                virtualCode.BusCfgData, nMembershipId, EMembershipDirection.SENDING_RECEIVING_BAD
                , EFlexRayChannelName.UNSPECIFIED);


                //Membership contains buffer based frame
                if (SlotIdList.Any())
                {

                    List<uint> slotIds = SlotIdList.ToList();
                    // A slot enable variable is created for every slot before the control
                    // functions, so the slot variables exist when those functions are built.
                    CreateDsftcomMSSlotEnableStatusVariables(slotIds, virtualCode);

                    // The status function name joins the id and config postfix, for example
                    // membership 3 with postfix "_A" gives "dsftcom_get_ms_state_3_A".
                    VirtualAPIBuilder.CreateMembershipStatusAPI(virtualCode, GetMSStatusAPIIdentifier(nMembershipId + ConfigIdString), nMembershipId);

                    //Mempership Stop X
                    //-----------------
                    //Get the FTCom PRC level Control API - membership stop
                    MembershipControlAPI BuffMsControlAP_Stop = VirtualAPIBuilder.CreateMembershipControlAPI(virtualCode
                        , GetMSBuffStopIdentifier(nMembershipId + ConfigIdString),
                        EMSControlAPIType.BuffBasedMembershipStop,
                        GetMsStatusVariableIdentifier("" + nMembershipId) + ConfigIdString,
                        EVariableType.dsftcom_ms_state,
                        nMembershipId,
                        accessorObj);

                    // A null result means no stop function was produced, and the ECU functions are
                    // then left untouched.
                    if (BuffMsControlAP_Stop != null)
                    {
                        //Update the ECU Level FTCOM Control API
                        IEnumerable<string> ecuList = CommonDMChecker.GetEcuShortNameByMembership(virtualCode.KMatrixData, virtualCode.BusCfgData, nMembershipId);
                        foreach (string ecuShortName in ecuList)
                        {
                            // Each ECU tied to the membership has its TX stop function pointed at
                            // this membership's stop function. When an ECU appears in several
                            // memberships, the last membership processed wins.
                            FTComControlAPI EcuApiObj = GetECUTxStopRelatedMSControlAPI(virtualCode, ecuShortName);
                            if (EcuApiObj != null)
                            {
                                EcuApiObj.RelatedMembershipControlFunction = BuffMsControlAP_Stop;
                            }
                        }
                    }

                    // Mempership Start X
                    //--------------------
                    //Get the FTCom PRC level Control API - membership start
                    MembershipControlAPI BuffMsControlAP_Start = VirtualAPIBuilder.CreateMembershipControlAPI(virtualCode
                        , GetMSBuffStartIdentifier(nMembershipId + ConfigIdString),
                        EMSControlAPIType.BuffBasedMembershipStart,
                        GetMsStatusVariableIdentifier("" + nMembershipId) + ConfigIdString,
                        EVariableType.dsftcom_ms_state,
                        nMembershipId,
                        accessorObj);

                    if (BuffMsControlAP_Start != null)
                    {
                        //Update the ECU Level FTCOM Control API
                        IEnumerable<string> ecuList = CommonDMChecker.GetEcuShortNameByMembership(virtualCode.KMatrixData, virtualCode.BusCfgData, nMembershipId);
                        foreach (string ecuShortName in ecuList)
                        {
                            // Same linking as for stop, using the ECU TX start function.
                            FTComControlAPI EcuApiObj = GetECUTxStartRelatedMSControlAPI(virtualCode, ecuShortName);
                            if (EcuApiObj != null)
                            {
                                EcuApiObj.RelatedMembershipControlFunction = BuffMsControlAP_Start;
                            }
                        }
                    }
                }

            }
        }


        

        ///<_summary>
        ///	Method to create global variable for each slot which belong to membership collection
        ///	which is used to keep the buffer status to be ready for transmission or not.
        ///<_/summary>
        internal static void CreateDsftcomMSSlotEnableStatusVariables(IList<uint> slotIdList, VirtualFTComCode.VirtualFTComCode virtualCode)
        {
            // Builds one volatile UInt32 global per slot, named by slot id plus config postfix.
            // Slots shared by several memberships map to one variable.
            string nConfigID = CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            foreach (uint slotId in slotIdList)
            {
                GlobalVariable slotMsEnabled;
                // The uint slot id is cast to int before it is turned into a string. Ids above
                // int.MaxValue would appear negative in the name.
                var slotID = (int)slotId;
                string variableId = MembershipControlAPI.GetMSEnableStatusIdentifier("" + slotID) + nConfigID;
                //Generate dsftcom_slot_ms_enable_state_{slotid}{tag} variable
                slotMsEnabled = new GlobalVariable(
                    (DataType)virtualCode.m_HALElements["UInt32"],
                    variableId,
                    5,
                    EVariableType.dsftcom_slot_ms_enable_state);
                slotMsEnabled.IsVolatile = true;

                Variable tempVariable;
                // An existing entry with the same name is kept. This makes repeated calls for
                // overlapping slot lists add nothing twice.
                if (!virtualCode.m_VariablesContainer.TryGetValue(slotMsEnabled.Identifier, out tempVariable))
                {
                    virtualCode.m_VariablesContainer.Add(slotMsEnabled.Identifier, slotMsEnabled);
                }
            }
        }

        #endregion

        #region [Private Methods]

        ///<_summary>
        /// Method to get the FTComMembershipBuffStop function Name.
        ///<_/summary>
        internal static string GetMSBuffStopIdentifier(string msID)
        {
            return "dsftcom_stop_buff_ms_" + msID;
        }

        ///<_summary>
        /// Method to get the FTComMembershipGetStatus function Name.
        ///<_/summary>
        internal static string GetMSStatusAPIIdentifier(string msID)
        {
            return "dsftcom_get_ms_state_" + msID;

        }

        ///<_summary>
        /// Method to get the FTComMembershipBuffStart function Name.
        ///<_/summary>
        internal static string GetMSBuffStartIdentifier(string msID)
        {
            return "dsftcom_start_buff_ms_" + msID;
        }

        ///<_summary>
        /// Method to get the FTComEcuStart function Name.
        ///<_/summary>
        internal static string GetECUStartIdentifier(string ecuName)
        {
            return "dsftcom_ecu_tx_start_" + ecuName;
        }

        ///<_summary>
        /// Method to get the FTComEcuStop function Name.
        ///<_/summary>
        internal static string GetECUStopIdentifier(string ecuName)
        {
            return "dsftcom_ecu_tx_stop_" + ecuName;
        }

        internal static string GetMsStatusVariableIdentifier(string msId)
        {
            // Produces names such as "dsftcom_ms_3_state"; callers then add the config postfix.
            return "dsftcom_ms_" + msId + "_state";
        }

        #endregion

        #endregion
    }
}
