/*
 * Emits C source lines through the AddCodeLine delegate that set or clear the commitEnable and
 * slotEnable fields of HAL frame and LPDU cache variables. GenerateSWFrameEnableReset writes a
 * reset to 1 for software-disableable frames sent in SEND or BOTH direction and reports whether it
 * wrote anything. The FrameSWEnable and FrameSWDisable generators write a status-returning
 * function body around the related frame's commit flag. The SlotSWEnable and SlotSWDisable
 * generators set the slot flag of each related frame, then emit a call to that frame's own enable
 * or disable function when one is attached, and finally set the commit flag of each related LPDU.
 * Indentation is passed by value, so each method tracks only its own nesting.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static class RealCommitControlRelatedBuilder
    {        
        
        /// <summary>
        /// Returns true only when both reset lines were emitted; RECEIVE frames and frames not
        /// marked disableable produce no output and return false.
        /// </summary>
        internal static bool GenerateSWFrameEnableReset(AddCodeLine addCodeLine,
                                                           Int32 indentation,
                                                           FrameVariable frameCache,
                                                           BDASAccessors accessorObj)
        {
            String line;
            String commitEnableReset;
            String slotEnableReset;

            TorneTec.Hbc.Data.IObjectBase relatedFrame = frameCache.RelatedFrame;
            Boolean isSWDisableable = false;

            // The accessor result is unboxed to Boolean, so the configuration value for the frame
            // must hold a Boolean.
            if ((Boolean)accessorObj.BusCfgFrameIfc.Data.IsSWDisableable.GetValue(relatedFrame) == true)
            {
                // User can set SWEnable true/false during runtime only for TX/BOTH frame.
                // So, we can set SWdisable in only these frames.
                if (frameCache.GlobalDirection == EDirection.SEND || frameCache.GlobalDirection == EDirection.BOTH)
                {
                    commitEnableReset = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CommitEnable;
                    // DsfTCom_Lab_<ECUName>.SF2001.commitEnable
                    line = commitEnableReset + " = 1;";
                    // DsfTCom_Lab_<ECUName>.SF2001.commitEnable = 1;
                    addCodeLine(line, indentation);

                    slotEnableReset = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).SlotEnable;
                    // DsfTCom_Lab_<ECUName>.SF2001.slotEnable
                    line = slotEnableReset + " = 1;";
                    // DsfTCom_Lab_<ECUName>.SF2001.slotEnable = 1;
                    addCodeLine(line, indentation);

                    isSWDisableable = true;
                }               
            }

            return isSWDisableable;
        }


        /// <summary>
        /// The generated body starts with status ENABLE_OK and sets commitEnable only if slotEnable
        /// is 1; otherwise it leaves commitEnable alone and returns ENABLE_NOK. A frame whose slot
        /// is disabled therefore cannot have its commit enabled.
        /// </summary>
        internal static void GenerateTXFrameRelatedFrameSWEnable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String line;

            FrameVariable relatedFrameCache = function.RelatedFrameCacheVariable;
            String commitEnable = relatedFrameCache.Identifier + "." + ((HALdsftcomFrame)relatedFrameCache.DataType).CommitEnable;
            // DsfTCom.DsfRI.SF2001.commitEnable

            Variable returnValue;

            // The generated function's "Status" local supplies the name used in the status
            // assignments and in the return statement.
            function.LocalVariablesCollection.TryGetValue("Status", out returnValue);

            // Variable status = DSFTCOM_FRAME_COMMIT_ENABLE_OK;
            line = returnValue + " = " + EHALFrameCommitEnableDisableStatus.DSFTCOM_FRAME_COMMIT_ENABLE_OK + ";";
            addCodeLine(line, indentation);

            String slotEnable = relatedFrameCache.Identifier + "." + ((HALdsftcomFrame)relatedFrameCache.DataType).SlotEnable;
            //  DsfTCom().DsfRI.SF2001.slotEnable
            line = "if ( " + slotEnable + " == 1 )";
            // if ( DsfTCom().DsfRI.SF2001.slotEnable == 1 )
            addCodeLine(line, indentation);
            // Post-increment writes the brace at the outer level and the body one level deeper.
            // For example, indentation 1 puts "{" at 1 and the assignment at 2, and the
            // pre-decrement before "}" brings it back to 1.
            addCodeLine("{", indentation++);
            // {

            line = commitEnable + " = 1;";
            // DsfTCom.DsfRI.SF2001.commitEnable = 1;
            addCodeLine(line, indentation);

            addCodeLine("}", --indentation);
            // }

            line = "else";
            // else
            addCodeLine(line, indentation);
            addCodeLine("{", indentation++);
            // {

            line = returnValue + " = " + EHALFrameCommitEnableDisableStatus.DSFTCOM_FRAME_COMMIT_ENABLE_NOK + ";";
            // status = DSFTCOM_FRAME_COMMIT_ENABLE_NOK;
            addCodeLine(line, indentation);

            addCodeLine("}", --indentation);
            // }

            line = "return " + returnValue + ";";
            // return status;
            addCodeLine(line, indentation);
        }

        /// <summary>
        /// Unlike the enable body, there is no slotEnable check: status is set to DISABLE_OK and
        /// commitEnable is cleared unconditionally.
        /// </summary>
        internal static void GenerateTXFrameRelatedFrameSWDisable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String line;

            FrameVariable relatedFrameCache = function.RelatedFrameCacheVariable;
            String commitEnable = relatedFrameCache.Identifier + "." + ((HALdsftcomFrame)relatedFrameCache.DataType).CommitEnable;
            // DsfTCom.DsfRI.SF2001.commitEnable

            Variable returnValue;

            function.LocalVariablesCollection.TryGetValue("Status", out returnValue);

            // Variable status = DSFTCOM_FRAME_COMMIT_DISABLE_OK;
            line = returnValue + " = " + EHALFrameCommitEnableDisableStatus.DSFTCOM_FRAME_COMMIT_DISABLE_OK + ";";
            addCodeLine(line, indentation);

            // DsfTCom.DsfRI.SF2001.commitEnable = 0;
            line = commitEnable + " = 0;";
            addCodeLine(line, indentation);

            // return status;
            line = "return " + returnValue + ";";
            addCodeLine(line, indentation);
        }


        /// <summary>
        /// For each frame, slotEnable = 1 is emitted before the call to the frame's FrameSWEnable
        /// function. This order makes that function's slotEnable == 1 test pass in the generated
        /// code; reversed, it would return ENABLE_NOK and leave the commit disabled.
        /// </summary>
        internal static void GenerateTXFrameRelatedSlotSWEnable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String line;

            // Internally call HAL SlotSWEnable and FrameSWEnable
            IList<FrameVariable> relatedFrameCacheCollection = function.RelatedFrameCacheVariables;
            IList<LPDUVariable> relatedLPDUCacheCollection = function.RelatedLPDUCacheVariables;

            foreach (FrameVariable frameCache in relatedFrameCacheCollection)
            {
                line = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).SlotEnable.Identifier + " = 1;";
                addCodeLine(line, indentation);
                
                if (frameCache.RelatedFrameSWEnable != null)
                {
                    frameCache.RelatedFrameSWEnable.GenerateCall(addCodeLine, indentation, null);
                }
            }

            // LPDU commit flags are written only after all frames are handled; empty collections
            // emit no lines.
            foreach (LPDUVariable lpduCache in relatedLPDUCacheCollection)
            {
                line = lpduCache + "." + ((HALdsftcomLPDU)lpduCache.DataType).CommitEnable.Identifier + " = 1;";
                addCodeLine(line, indentation);
            }
        }

        /// <summary>
        /// Mirrors the enable generator with 0 written: each slot is cleared, then the frame's
        /// disable call follows, then the LPDU commit flags are cleared.
        /// </summary>
        internal static void GenerateTXFrameRelatedSlotSWDisable(AddCodeLine addCodeLine, FrameRelatedAPI function, Int32 indentation)
        {
            String line;

            // Internally call HAL SlotSWDisable and FrameSWDisable
            IList<FrameVariable> relatedFrameCacheCollection = function.RelatedFrameCacheVariables;
            IList<LPDUVariable> relatedLPDUCacheCollection = function.RelatedLPDUCacheVariables;

            foreach (FrameVariable frameCache in relatedFrameCacheCollection)
            {
                line = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).SlotEnable.Identifier + " = 0;";
                addCodeLine(line, indentation);

                if (frameCache.RelatedFrameSWDisable != null)
                {
                    frameCache.RelatedFrameSWDisable.GenerateCall(addCodeLine, indentation, null);
                }
            }

            foreach (LPDUVariable lpduCache in relatedLPDUCacheCollection)
            {
                line = lpduCache + "." + ((HALdsftcomLPDU)lpduCache.DataType).CommitEnable.Identifier + " = 0;";
                addCodeLine(line, indentation);
            }
        }
    }    
}
