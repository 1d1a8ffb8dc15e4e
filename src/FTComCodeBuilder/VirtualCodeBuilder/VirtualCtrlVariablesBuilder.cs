/*
 * Registers extern pointer variables in the virtual code's shared variable container and links
 * them to the code objects that use them. For an LPDU or frame cache variable, it walks the bus
 * configuration from the cached element to its controller buffers, and from each buffer to a
 * communication controller. It then reuses or creates one controller variable per controller short
 * name and records it on the cache under that name. A second method does the same lookup-or-create
 * for the cluster cycle variable and adds it to a function's global variables. Both variable names
 * end with the configuration postfix, so repeated calls for one configuration reuse the same
 * entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.Communication.FTComDataModel.FTComData;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    #region Type Declarations

    /// <summary>
    /// Helper, which is used to build "SetCtrlVariable" variables
    /// </summary>
    internal static class VirtualCtrlVariablesBuilder
    {
        /// <summary>
        /// Creates the controller variables if not existing
        /// </summary>
        /// <param name="virtualCode">The relating virtual FTCom code</param>
        /// <param name="PDUCache">The relating LPDU or frame cache variable</param>
        /// <param name="accessorObj">The bus data accessors</param>
        internal static void CreateCtrlVariable(VirtualFTComCode.VirtualFTComCode virtualCode, Variable PDUCache, BDASAccessors accessorObj)
        {
            IObjectBase pduTarget;
            IEnumerable<IObjectBase> ccBufferList;

            // Any cache that is not an LPDUVariable is cast to FrameVariable, so passing another
            // Variable type throws InvalidCastException.
            if (PDUCache is LPDUVariable)
            {
                LPDUVariable cacheLPDU = (LPDUVariable)PDUCache;
                pduTarget = cacheLPDU.RelatedLPDU;

                // The relation query gives the controller buffers tied to the LPDU; when it yields
                // nothing, the loop below creates and links no variable.
                ccBufferList = accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgCCBuffer.Children(pduTarget);
            }
            else
            {
                FrameVariable cacheFrame = (FrameVariable)PDUCache;
                pduTarget = cacheFrame.RelatedFrame;

                ccBufferList = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(pduTarget);
            }

            string variableName;
            Variable ctrlVariableDataBase;
            IObjectBase ccbuffer;
            //Check, if ctrl variable exist
            foreach (IObjectBase ccbufferObject in ccBufferList)
            {
                // First() takes the first controller related to the buffer and throws if there is
                // none, so buffers that share a controller resolve to the same name and the same
                // variable.
                ccbuffer = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(ccbufferObject).First();

                // For example, a controller short name CC1 gives "rtiflexrayconfigCtrlCC1"
                // followed by the configuration postfix.
                variableName = "rtiflexrayconfigCtrl" + accessorObj.BusCfgShortNameAccessor.GetValue(ccbuffer);
                variableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
                if (!virtualCode.VariablesContainer.ContainsKey(variableName))
                {
                    // The cast requires the element stored under this key to be a
                    // HALdsflexrayCtrl.
                    HALdsflexrayCtrl hal = (HALdsflexrayCtrl)virtualCode.HALElements["dsflexrayCtrl"];

                    ctrlVariableDataBase = new Variable(hal, variableName, 4);
                    ctrlVariableDataBase.IsExtern = true;
                    ctrlVariableDataBase.IsPointer = true;
                    virtualCode.VariablesContainer.Add(ctrlVariableDataBase.Identifier, ctrlVariableDataBase);
                }
                else
                {
                    // Reusing the stored entry means every cache of one configuration points at
                    // the same controller variable object.
                    ctrlVariableDataBase = virtualCode.VariablesContainer[variableName];
                }

                if (PDUCache is LPDUVariable)
                {
                    LPDUVariable cacheLPDU = (LPDUVariable)PDUCache;
                    // Links are keyed by controller short name, so a second buffer on the same
                    // controller keeps the first link instead of hitting a duplicate key on Add.
                    if (!cacheLPDU.RelatedCCVariables.ContainsKey(accessorObj.BusCfgShortNameAccessor.GetValue(ccbuffer)))
                    {
                        cacheLPDU.RelatedCCVariables.Add(accessorObj.BusCfgShortNameAccessor.GetValue(ccbuffer), ctrlVariableDataBase);
                    }
                }
                else
                {
                    FrameVariable cacheFrame = (FrameVariable)PDUCache;
                    // Same duplicate guard as the LPDU branch, applied to the frame's controller
                    // links.
                    if (!cacheFrame.RelatedCCVariables.ContainsKey(accessorObj.BusCfgShortNameAccessor.GetValue(ccbuffer)))
                    {
                        cacheFrame.RelatedCCVariables.Add(accessorObj.BusCfgShortNameAccessor.GetValue(ccbuffer), ctrlVariableDataBase);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the cluster counter variable if not existing
        /// </summary>
        /// <param name="virtualCode">The relating virtual FTCom code</param>
        /// <param name="function">The relating "SetCtrlVariable"-function</param>
        internal static void CreateClusterCounterVariable(VirtualFTComCode.VirtualFTComCode virtualCode, Function function)
        {
            // Only one cluster cycle variable exists per configuration, distinguished from others
            // by the appended postfix.
            string variableName = "rtiflexrayconfigClusterCycle";
            variableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            Variable clusterCounterVariable;

            if (!virtualCode.VariablesContainer.ContainsKey(variableName))
            {
                // The cast requires the element stored under this key to be a
                // HALdsflexrayClusterCycle.
                HALdsflexrayClusterCycle hal = (HALdsflexrayClusterCycle)virtualCode.HALElements["dsflexrayClusterCycle"];

                clusterCounterVariable = new Variable(hal, variableName, 4);
                clusterCounterVariable.IsExtern = true;
                clusterCounterVariable.IsPointer = true;
                virtualCode.VariablesContainer.Add(clusterCounterVariable.Identifier, clusterCounterVariable);
            }
            else
            {
                clusterCounterVariable = virtualCode.VariablesContainer[variableName];
            }

            // The guard makes repeated calls for the same function harmless, and the function then
            // lists the shared variable among its globals.
            if (!function.GlobalVariablesCollection.ContainsKey(clusterCounterVariable.Identifier))
            {
                function.GlobalVariablesCollection.Add(clusterCounterVariable.Identifier, clusterCounterVariable);
            }
        }        
    }

    #endregion
}
