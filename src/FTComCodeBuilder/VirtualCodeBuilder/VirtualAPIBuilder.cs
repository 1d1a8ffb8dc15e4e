/*
 * Registers generated API objects, and the global variables behind them, in a VirtualFTComCode
 * instance, reusing any that an earlier call already added. Each method builds a lookup key,
 * usually the given identifier plus the bus configuration's id postfix. It checks m_APIContainer,
 * MacroAPIContainer or m_VariablesContainer for that key and creates and adds an object only when
 * the key is absent, so repeated calls with the same identifier share one object. Data types are
 * looked up in m_HALElements by name, so "void", "UInt32" and "dsftcomMSStatus" must be registered
 * there before these methods run.
 */
using System;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.BusCfg;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    static class VirtualAPIBuilder
    {
        /// <summary>
        /// Returns the frame API for the key, whether new or existing. An entry already stored
        /// under that key must be a FrameRelatedAPI, because the cast throws otherwise.
        /// </summary>
        internal static FrameRelatedAPI CreateFrameAPI(VirtualFTComCode.VirtualFTComCode virtualCode, DataType dataType, string identifier, EFrameRelatedAPIType APIType, FrameVariable frameCacheVariable, int order, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            FrameRelatedAPI resultAPI;
            if (APIType != EFrameRelatedAPIType.SlotSWEnable && APIType != EFrameRelatedAPIType.SlotSWDisable)
            {
                // Convert.ToInt32 of the comparison gives 0 for RECEIVE and 1 for any other
                // direction. Slot software enable/disable APIs skip this postfix, so one such API
                // is shared by every frame that uses the same identifier.
                identifier += VirtualPDUVariablesBuilder.GetPDUIdentifierPostfix(frameCacheVariable.RelatedFrame, fibexPlusMode, Convert.ToInt32(frameCacheVariable.GlobalDirection != EDirection.RECEIVE), accessorObj);
            }
            identifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_APIContainer.ContainsKey(identifier))
            {
                resultAPI = new FrameRelatedAPI(dataType, identifier, order, APIType);
                virtualCode.m_APIContainer.Add(resultAPI.Identifier, resultAPI);
            }
            else
            {
                resultAPI = (FrameRelatedAPI)(virtualCode.m_APIContainer[identifier]);
            }
            // Shared slot enable/disable APIs collect each distinct frame cache variable in a
            // list. Other frame APIs keep only the first variable they were created or reused
            // with.
            if (APIType == EFrameRelatedAPIType.SlotSWEnable || APIType == EFrameRelatedAPIType.SlotSWDisable)
            {
                if (!resultAPI.RelatedFrameCacheVariables.Contains(frameCacheVariable))
                {
                    resultAPI.RelatedFrameCacheVariables.Add(frameCacheVariable);
                }
            }
            else
            {
                if (resultAPI.RelatedFrameCacheVariable == null)
                {
                    resultAPI.RelatedFrameCacheVariable = frameCacheVariable;
                }
            }

            return resultAPI;
        }

        /// <summary>
        /// LPDU counterpart of CreateFrameAPI. The PDU postfix is always built with fibex-plus mode
        /// off, and the LPDU cache variable is attached only when the API is created, so a reused
        /// API keeps its first variable.
        /// </summary>
        internal static LPDURelatedAPI CreateLPDUAPI(VirtualFTComCode.VirtualFTComCode virtualCode, DataType dataType, string identifier, ELPDURelatedAPIType APIType, LPDUVariable LPDUCacheVariable, int order, BDASAccessors accessorObj)
        {
            LPDURelatedAPI resultAPI;
            identifier += VirtualPDUVariablesBuilder.GetPDUIdentifierPostfix(LPDUCacheVariable.RelatedLPDU, false, Convert.ToInt32(LPDUCacheVariable.GlobalDirection != EDirection.RECEIVE), accessorObj);
            identifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_APIContainer.ContainsKey(identifier))
            {
                resultAPI = new LPDURelatedAPI(dataType, identifier, order, APIType);
                resultAPI.RelatedLPDUCacheVariable = LPDUCacheVariable;
                virtualCode.m_APIContainer.Add(resultAPI.Identifier, resultAPI);
            }
            else
            {
                resultAPI = (LPDURelatedAPI)(virtualCode.m_APIContainer[identifier]);
            }
            return resultAPI;
        }

        /// <summary>
        /// Adds a void control API with no control variable. Nothing is returned, and an existing
        /// entry under the key is left as it is.
        /// </summary>
        internal static void CreateEmptyAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, EFTComControlAPIType APIType)
        {
            identifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_APIContainer.ContainsKey(identifier))
            {
                FTComControlAPI api = new FTComControlAPI((DataType)virtualCode.m_HALElements["void"], identifier, 6, APIType, null);
                virtualCode.m_APIContainer.Add(api.Identifier, api);
            }
        }

        /// <summary>
        /// Unlike the FTCom control and status builders, neither controlVariableIdentifier nor
        /// identifier gets the config postfix; the postfix goes into the MembershipControlAPI
        /// constructor instead. The volatile dsftcomMSStatus control variable is created or reused,
        /// but the API is returned only when it is newly created, so an existing identifier yields
        /// null.
        /// </summary>
        internal static MembershipControlAPI CreateMembershipControlAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, EMSControlAPIType APIType, string controlVariableIdentifier, EVariableType controlVariableType, int msId, BDASAccessors accessorObj)
        {
            Variable controlVariable;
            MembershipControlAPI api = null;
            if (!virtualCode.m_VariablesContainer.ContainsKey(controlVariableIdentifier))
            {
                controlVariable = new GlobalVariable((DataType)virtualCode.m_HALElements["dsftcomMSStatus"], controlVariableIdentifier, 5, controlVariableType);
                controlVariable.IsVolatile = true;
                virtualCode.m_VariablesContainer.Add(controlVariable.Identifier, controlVariable);
            }
            else
            {
                controlVariable = virtualCode.m_VariablesContainer[controlVariableIdentifier];
            }
            if (!virtualCode.m_APIContainer.ContainsKey(identifier))
            {
                // The static slot count is read from the first top node of the K-matrix cluster.
                // An empty node list makes First() throw, and a missing value makes .Value throw.
                IObjectBase ecuFirstNode = virtualCode.KMatrixData.Entities.Cluster.TopNodes.First();
                uint nrSlots = accessorObj.KMatrixClusterIfc.Data.GNumberOfStaticSlots.GetValue(ecuFirstNode).Value;
                api = new MembershipControlAPI((DataType)virtualCode.m_HALElements["dsftcomMSStatus"], identifier, 6, APIType, controlVariable, torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData), nrSlots, virtualCode, msId);
                virtualCode.m_APIContainer.Add(api.Identifier, api);
            }
            return api;
        }

        internal static void CreateMembershipStatusAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, int membershipID)
        {
            // A membership id of zero or below produces no API. The key is the identifier alone,
            // while the status variable name it refers to does get the config postfix.
            if (membershipID > 0  && (!virtualCode.m_APIContainer.ContainsKey(identifier)))
            {
                string configPostFix = torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

                MembershipStatusAPI api = new MembershipStatusAPI((DataType)virtualCode.m_HALElements["dsftcomMSStatus"], identifier, 6, VirtualMembershipAPIBuilder.GetMsStatusVariableIdentifier(membershipID.ToString()) + configPostFix);
                virtualCode.m_APIContainer.Add(api.Identifier, api);
            }
        }

        /// <summary>
        /// Both the control variable's key and the API's key get the config postfix. The volatile
        /// UInt32 variable is returned whether it is new or reused, so callers get it even when the
        /// API already existed.
        /// </summary>
        internal static Variable CreateFTComControlAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, EFTComControlAPIType APIType, string controlVariableIdentifier, EVariableType controlVariableType)
        {
            controlVariableIdentifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            Variable controlVariable;
            if (!virtualCode.m_VariablesContainer.ContainsKey(controlVariableIdentifier))
            {
                controlVariable = new GlobalVariable((DataType)virtualCode.m_HALElements["UInt32"], controlVariableIdentifier, 5, controlVariableType);
                controlVariable.IsVolatile = true;
                virtualCode.m_VariablesContainer.Add(controlVariable.Identifier, controlVariable);
            }
            else
            {
                controlVariable = virtualCode.m_VariablesContainer[controlVariableIdentifier];
            }
            identifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            // The task-chain counter reset is registered as a macro in MacroAPIContainer; every
            // other control type goes to m_APIContainer.
            if (APIType == EFTComControlAPIType.MACROTaskChainCntReset)
            {
                if (!virtualCode.MacroAPIContainer.ContainsKey(identifier))
                {
                    FTComControlMacroAPI api = new FTComControlMacroAPI((DataType)virtualCode.m_HALElements["void"], identifier, 6, APIType, controlVariable);
                    virtualCode.MacroAPIContainer.Add(api.Identifier, api);
                }
            }
            else
            {
                if (!virtualCode.m_APIContainer.ContainsKey(identifier))
                {
                    FTComControlAPI api = new FTComControlAPI((DataType)virtualCode.m_HALElements["void"], identifier, 6, APIType, controlVariable);
                    virtualCode.m_APIContainer.Add(api.Identifier, api);
                }
            }
            return controlVariable;
        }
        /// <summary>
        /// Works like CreateFTComControlAPI, but for status APIs. The API takes its data type from
        /// the status variable, which is UInt32 only when the variable is created here; a reused
        /// variable keeps the type it was created with.
        /// </summary>
        internal static Variable CreateFTComStatusAPI(VirtualFTComCode.VirtualFTComCode virtualCode, string identifier, EFTComStatusAPIType APIType, string statusVariableIdentifier, EVariableType statusVariableType)
        {
            statusVariableIdentifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            Variable statusVariable;
            if (!virtualCode.m_VariablesContainer.ContainsKey(statusVariableIdentifier))
            {
                statusVariable = new GlobalVariable((DataType)virtualCode.m_HALElements["UInt32"], statusVariableIdentifier, 3, statusVariableType);
                statusVariable.IsVolatile = true;
                virtualCode.m_VariablesContainer.Add(statusVariable.Identifier, statusVariable);
            }
            else
            {
                statusVariable = virtualCode.m_VariablesContainer[statusVariableIdentifier];
            }
            identifier += torneTec.FlexRayMM.AbstractGenerator.CommonHelpers.CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_APIContainer.ContainsKey(identifier))
            {
                FTComStatusAPI api = new FTComStatusAPI(statusVariable.DataType, identifier, 5, APIType, statusVariable);
                virtualCode.m_APIContainer.Add(api.Identifier, api);
            }
            return statusVariable;
        }
    }
}
