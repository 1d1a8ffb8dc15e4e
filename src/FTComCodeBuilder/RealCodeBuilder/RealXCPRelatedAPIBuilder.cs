/*
 * Emits the bodies of generated C functions that register or unregister XCP callbacks and flag
 * buffers as uncommitted, one line at a time through the AddCodeLine delegate. A dispatcher picks
 * a generator by API type and passes direction 1 for TX or 0 for RX. Each generator walks the
 * function's related frame cache variables and follows each frame through the bus configuration to
 * its K-matrix LPDU. For every frame it emits one if-block that compares the caller's slot id,
 * base cycle and cycle repetition with that LPDU's configured values. Inside a matching block the
 * generated code writes callback, handle, enable or uncommit fields of that frame's cache
 * structure.
 */
using System.Linq;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// builder for XCP related APIs 
    /// </summary>
    internal static class RealXCPRelatedAPIBuilder
    {
        /// <summary>
        /// Only the five listed API types emit anything; any other APIFunctionType leaves the body
        /// empty. The direction passed on (1 for TX, 0 for RX) picks the RX or TX callback field
        /// and, for bidirectional frames, which of the twin cache variables is written.
        /// </summary>
        internal static void GenerateXCPRelatedAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode,
            AddCodeLine addCodeLine, XCPRelatedAPI function, int indentation, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            switch (function.APIFunctionType)
            {
                case EXCPRelatedAPIType.TX_CALLBACK_REGISTER:
                    GenerateXCPCallbackRegister(addCodeLine, function, indentation, 1, accessorObj);
                    break;
                case EXCPRelatedAPIType.TX_CALLBACK_UNREGISTER:
                    GenerateXCPCallbackUnregister(addCodeLine, function, indentation, 1, accessorObj);
                    break;
                case EXCPRelatedAPIType.RX_CALLBACK_REGISTER:
                    GenerateXCPCallbackRegister(addCodeLine, function, indentation, 0, accessorObj);
                    break;
                case EXCPRelatedAPIType.RX_CALLBACK_UNREGISTER:
                    GenerateXCPCallbackUnregister(addCodeLine, function, indentation, 0, accessorObj);
                    break;
                case EXCPRelatedAPIType.BUFFER_UNCOMMIT:
                    GenerateXCPBufferUncommit(addCodeLine, function, indentation, accessorObj);
                    break;
            }
        }

        /// <summary>
        /// Parameters and the status local are looked up by name; TryGetValue leaves a missing
        /// entry null, and only MaxFrameLength is tested for null before use. The emitted body
        /// starts with the status at NOK and ends by returning it, so the generated function
        /// reports OK only if some frame's three values match.
        /// </summary>
        private static void GenerateXCPCallbackRegister(AddCodeLine addCodeLine, XCPRelatedAPI function, int indentation, int direction, BDASAccessors accessorObj)
        {
            string str;
            Variable p2PHandle;
            Variable callback;
            Variable slotid;
            Variable cycleRepetition;
            Variable baseCycle;
            Variable registerStatus;
            Variable maxFrameLength;
            FrameVariable itemFrame = null;

            function.ParametersCollection.TryGetValue("P2PHandle", out p2PHandle);
            function.ParametersCollection.TryGetValue("Callback", out callback);
            function.ParametersCollection.TryGetValue("SlotId", out slotid);
            function.ParametersCollection.TryGetValue("CycleRepetition", out cycleRepetition);
            function.ParametersCollection.TryGetValue("BaseCycle", out baseCycle);

            function.LocalVariablesCollection.TryGetValue("RegisterStatus", out registerStatus);
            function.ParametersCollection.TryGetValue("MaxFrameLength", out maxFrameLength);

            // Because the status starts as NOK in the generated code, a call that matches no frame
            // block returns NOK.
            str = registerStatus + " = DSFTCOM_XCP_CALLBACK_REGISTER_NOK;";
            addCodeLine(str, indentation);
            if (maxFrameLength!=null)
            {
                // The out-length is zeroed up front so it reads 0 when no frame matches; a
                // matching block overwrites it with that frame's payload length.
                str = "*" + maxFrameLength.Identifier + " = 0;";
                addCodeLine(str, indentation);
            }

            IObjectBase relatedFrame;
            IObjectBase relatedLPDU;
            IObjectBase relatedKMatrixLPDU;

            string str_slotId;
            string str_BaseCycle;
            string str_CycleRepetition;
            string identifier_p2PHandle;
            string identifier_Callback;
            string identifier_Enable;
            foreach (FrameVariable cacheFramevariable in function.RelatedFrameCacheVariables)
            {
                relatedFrame = cacheFramevariable.RelatedFrame;
                // First() takes the first related LPDU and then its first K-matrix LPDU; an empty
                // relation makes First() throw InvalidOperationException during generation.
                relatedLPDU = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(relatedFrame).First();
                relatedKMatrixLPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(relatedLPDU).First();

                // The three K-matrix values are cast to int and written as decimal literals; slot
                // 5, base cycle 0 and repetition 4 become the literals 5, 0 and 4 in the emitted
                // condition.
                str_slotId = ((int)accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_BaseCycle = ((int)accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_CycleRepetition = ((int)accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(relatedKMatrixLPDU).Value).ToString();

                // A frame with direction BOTH has two cache variables; RX registration (direction
                // 0) writes the twin, TX writes the cache variable itself.
                if (cacheFramevariable.GlobalDirection == EDirection.BOTH && direction == 0)
                {
                    itemFrame = cacheFramevariable.TwinFrame;
                }
                else
                {
                    itemFrame = cacheFramevariable;
                }


                // Whether the P2PHandle parameter is a pointer selects the handle field here and
                // the callback field below, so the plain and pointer variants are stored in
                // separate fields of the frame structure.
                if (!p2PHandle.IsPointer)
                    identifier_p2PHandle = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPp2pHandle.Identifier;
                else
                    identifier_p2PHandle = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPp2pHandle2.Identifier;

                if (direction == 0)
                {
                    if (!p2PHandle.IsPointer)
                        identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPRXCallback.Identifier;
                    else
                        identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPRXCallback2.Identifier;
                }
                else
                {
                    if (!p2PHandle.IsPointer)
                        identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPTXCallback.Identifier;
                    else
                        identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPTXCallback2.Identifier;
                }


                // The blocks follow one another rather than forming an else-if chain, so at run
                // time every frame whose three values match runs its block, and when several
                // match, the last block's length write remains.
                str = "if ( " + slotid + " == " + str_slotId +
                    " && " + baseCycle + " == " + str_BaseCycle +
                    " && " + cycleRepetition + " == " + str_CycleRepetition + " )";
                addCodeLine(str, indentation);
                // The post-increment gives the opening brace the current indentation and the body
                // one level more; the pre-decrement on the closing brace restores it, so each loop
                // iteration starts at the same level.
                addCodeLine("{", indentation++);

                str = identifier_Callback + " = " + callback + ";";
                addCodeLine(str, indentation);

                str = identifier_p2PHandle + " = " + p2PHandle + ";";
                addCodeLine(str, indentation);

                // For bidirectional frames the written frame gets its XCP enable flag set and its
                // twin gets it cleared, leaving one of the pair enabled after the block runs.
                if (cacheFramevariable.GlobalDirection == EDirection.BOTH)
                {
                    identifier_Enable = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPEnable.Identifier;
                    str = identifier_Enable + " = 1;";
                    addCodeLine(str, indentation);

                    identifier_Enable = itemFrame.TwinFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.TwinFrame.DataType).XCPEnable.Identifier;
                    str = identifier_Enable + " = 0;";
                    addCodeLine(str, indentation);
                }

                if (maxFrameLength != null)
                {
                    // set PDU length according to k-matrix configuration
                    uint frameLength = accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(relatedKMatrixLPDU).Value;
                    // The payload length comes from this frame's K-matrix LPDU and is written
                    // through the pointer parameter.
                    str = "*" + maxFrameLength.Identifier + " = " + frameLength + ";";
                    addCodeLine(str, indentation);
                }

                str = registerStatus + " = DSFTCOM_XCP_CALLBACK_REGISTER_OK;";
                addCodeLine(str, indentation);
                addCodeLine("}", --indentation);
            }

            str = "return " + registerStatus + ";";
            addCodeLine(str, indentation);
        }
        /// <summary>
        /// Uses the same frame lookup and slot/cycle match as registration but emits code that
        /// clears the callbacks instead of storing them, so it needs no P2PHandle or Callback
        /// parameter; the status starts at NOK and becomes OK inside any matching block.
        /// </summary>
        private static void GenerateXCPCallbackUnregister(AddCodeLine addCodeLine, XCPRelatedAPI function, int indentation, int direction, BDASAccessors accessorObj)
        {
            string str;
            Variable slotid;
            Variable cycleRepetition;
            Variable baseCycle;
            Variable unregisterStatus;
            FrameVariable itemFrame = null;

            function.ParametersCollection.TryGetValue("SlotId", out slotid);
            function.ParametersCollection.TryGetValue("CycleRepetition", out cycleRepetition);
            function.ParametersCollection.TryGetValue("BaseCycle", out baseCycle);
            function.LocalVariablesCollection.TryGetValue("UnregisterStatus", out unregisterStatus);

            str = unregisterStatus + " = DSFTCOM_XCP_CALLBACK_UNREGISTER_NOK;";
            addCodeLine(str, indentation);

            IObjectBase relatedFrame;
            IObjectBase relatedLPDU;
            IObjectBase relatedKMatrixLPDU;

            string str_slotId;
            string str_BaseCycle;
            string str_CycleRepetition;
            string identifier_Callback;
            string identifier_Enable;
            string identifier_p2PHandle;
            string identifier_Callback2;
            foreach (FrameVariable cacheFramevariable in function.RelatedFrameCacheVariables)
            {
                relatedFrame = cacheFramevariable.RelatedFrame;
                relatedLPDU = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(relatedFrame).First();
                relatedKMatrixLPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(relatedLPDU).First();

                str_slotId = ((int)accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_BaseCycle = ((int)accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_CycleRepetition = ((int)accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(relatedKMatrixLPDU).Value).ToString();

                if (cacheFramevariable.GlobalDirection == EDirection.BOTH && direction == 0)
                {
                    itemFrame = cacheFramevariable.TwinFrame;
                }
                else
                {
                    itemFrame = cacheFramevariable;
                }

                // Only the plain handle field is reset, whereas registration chooses between the
                // plain and pointer variants.
                identifier_p2PHandle = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPp2pHandle.Identifier;

                // Both callback variants for the chosen direction are set to NULL, so whichever
                // one registration wrote is cleared, regardless of pointer mode.
                if (direction == 0)
                {
                    identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPRXCallback.Identifier;
                    identifier_Callback2 = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPRXCallback2.Identifier;
                }
                else
                {
                    identifier_Callback = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPTXCallback.Identifier;
                    identifier_Callback2 = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPTXCallback2.Identifier;
                }


                str = "if ( " + slotid + " == " + str_slotId +
                    " && " + baseCycle + " == " + str_BaseCycle +
                    " && " + cycleRepetition + " == " + str_CycleRepetition + " )";
                addCodeLine(str, indentation);
                addCodeLine("{", indentation++);

                str = identifier_Callback + " = " + "NULL;";
                addCodeLine(str, indentation);

                str = identifier_Callback2 + " = " + "NULL;";
                addCodeLine(str, indentation);

                str = identifier_p2PHandle + " = 0xFFFF;";
                addCodeLine(str, indentation);

                // Only the written frame's enable flag is cleared here; its twin's flag is left as
                // it was.
                if (cacheFramevariable.GlobalDirection == EDirection.BOTH)
                {
                    identifier_Enable = itemFrame.Identifier + "." + ((HALdsftcomFrame)itemFrame.DataType).XCPEnable.Identifier;
                    str = identifier_Enable + " = 0;";
                    addCodeLine(str, indentation);
                }

                str = unregisterStatus + " = DSFTCOM_XCP_CALLBACK_UNREGISTER_OK;";
                addCodeLine(str, indentation);
                addCodeLine("}", --indentation);
            }

            str = "return " + unregisterStatus + ";";
            addCodeLine(str, indentation);
        }

        /// <summary>
        /// Emits one if-block per related frame that sets that frame's Uncommit flag to 1 when the
        /// caller's slot id, base cycle and cycle repetition match; this generator emits no status
        /// variable and no return statement.
        /// </summary>
        private static void GenerateXCPBufferUncommit(AddCodeLine addCodeLine, XCPRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string str;
            Variable slotid;
            function.ParametersCollection.TryGetValue("SlotId", out slotid);
            Variable cycleRepetition;
            function.ParametersCollection.TryGetValue("CycleRepetition", out cycleRepetition);
            Variable baseCycle;
            function.ParametersCollection.TryGetValue("BaseCycle", out baseCycle);

            IObjectBase relatedFrame;
            IObjectBase relatedLPDU;
            IObjectBase relatedKMatrixLPDU;

            string str_slotId;
            string str_BaseCycle;
            string str_CycleRepetition;
            string identifier_UncommitFlag;
            foreach (FrameVariable cacheFramevariable in function.RelatedFrameCacheVariables)
            {
                relatedFrame = cacheFramevariable.RelatedFrame;
                relatedLPDU = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(relatedFrame).First();
                relatedKMatrixLPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(relatedLPDU).First();

                str_slotId = ((int)accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_BaseCycle = ((int)accessorObj.KMatrixLPDUIfc.Data.BaseCycle.GetValue(relatedKMatrixLPDU).Value).ToString();
                str_CycleRepetition = ((int)accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(relatedKMatrixLPDU).Value).ToString();

                // No twin is chosen here: the flag is written on the cache variable itself,
                // whatever its direction.
                identifier_UncommitFlag = cacheFramevariable.Identifier + "." + ((HALdsftcomFrame)cacheFramevariable.DataType).Uncommit.Identifier;


                str = "if ( " + slotid + " == " + str_slotId +
                    " && " + baseCycle + " == " + str_BaseCycle +
                    " && " + cycleRepetition + " == " + str_CycleRepetition + " )";
                addCodeLine(str, indentation);
                addCodeLine("{", indentation++);

                str = identifier_UncommitFlag + " = 1;";
                addCodeLine(str, indentation);

                addCodeLine("}", --indentation);
            }
        }
    }
}
