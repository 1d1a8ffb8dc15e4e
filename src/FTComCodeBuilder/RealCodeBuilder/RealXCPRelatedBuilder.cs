/*
 * Emits C code for a frame's XCP receive and transmit handling through the addCodeLine delegate,
 * tracking the indentation level as it goes. GenerateXCPRXPart resolves the names of the frame's
 * two RX callback and handle fields and has GenerateXCPRXBody emit one guarded call for each.
 * GenerateXCPTXPart looks up the frame's controller buffer and LPDU length in the bus
 * configuration. It then emits a call to whichever TX callback is set, an optional length-change
 * check and, depending on Mode, buffer-empty and uncommit handling. In Fibex+ mode the current
 * payload length is read from the first LPDU variable, and otherwise from the frame.
 */
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static class RealXCPRelatedBuilder
    {
        /// <summary>
        /// Generate the xcp_rx_function.
        /// </summary>
        internal static void GenerateXCPRXPart(AddCodeLine addCodeLine,
            FrameVariable FrameCache, ref int indentation, BDASAccessors accessorObj)
        {
            IObjectBase ECUFrameRef = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameCache.RelatedFrame).First();
            string xcp_rx_function;
            string xcp_rx_function2;
            string xcp_phandle;
            string xcp_phandle2;
            //Get the top-Entity to judge whether the kmatrix is Fibex or Fibex+
            IObjectBase TopEntity = accessorObj.KMatrixRootIfc.TopNodes.First();
            // CheckPDUMode on the first top node selects Fibex+ (true) or plain Fibex; here it
            // only decides where GenerateXCPRXBody reads the payload length. First() throws if the
            // relation has no element.
            bool FibexPlusMode = DataStructureAnalyzer.CheckPDUMode(TopEntity, accessorObj);
            // For a frame used in both directions the twin frame is used instead, so every field
            // name below comes from the twin's identifier and data type.
            if(FrameCache.GlobalDirection == EDirection.BOTH)
            {
                FrameCache = FrameCache.TwinFrame;
            }
            xcp_rx_function = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPRXCallback.Identifier;
            xcp_rx_function2 = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPRXCallback2.Identifier;
            xcp_phandle = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPp2pHandle.Identifier;
            xcp_phandle2 = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPp2pHandle2.Identifier;
            // One block is emitted for the primary callback and one for the second, each with its
            // own NULL guard; passing indentation back keeps the running level in step.
            indentation = GenerateXCPRXBody(addCodeLine, FrameCache, indentation, xcp_rx_function, xcp_phandle, FibexPlusMode);
            indentation = GenerateXCPRXBody(addCodeLine, FrameCache, indentation, xcp_rx_function2, xcp_phandle2, FibexPlusMode);
        }

        /// <summary>
        /// Emits "if( cb != NULL ) { cb( handle, length, data ); }" over four lines, with the body
        /// one level deeper. It returns the starting level, because the brace increment and
        /// decrement cancel out.
        /// </summary>
        private static int GenerateXCPRXBody(AddCodeLine addCodeLine, FrameVariable FrameCache, int indentation, string XCPRXCallback, string XCPp2pHandle, bool FibexPlusMode)
        {
            string strCode = "if( " + XCPRXCallback + " != NULL )";
            addCodeLine(strCode, indentation);
            addCodeLine("{", indentation++);
            string payloadLength;
            string bufferData;
            if (FibexPlusMode)
            {
                //E.g. fibexp_get_E40001_AA16_RX_XCP.PayloadLength
                payloadLength = FrameCache.LPDUVariables[0].Identifier + "." + ((HALdsftcomLPDU)FrameCache.LPDUVariables[0].DataType).PayloadLength.Identifier;
            }
            else
            {
                //E.g. fibex_get_E40001_AA16_RX_XCP.PayloadLength
                payloadLength = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).PayloadLength.Identifier;
            }
            bufferData = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Data.Identifier;
            strCode = XCPRXCallback + "( " + XCPp2pHandle + ", " + payloadLength + ", " + bufferData + " );";
            addCodeLine(strCode, indentation);
            addCodeLine("}", --indentation);
            return indentation;
        }

        /// <summary>
        /// Returns the generated xcp_commit variable. It holds the callback's return value and is
        /// reset to 0 if a length change fails, so the caller can emit code that tests it.
        /// </summary>
        internal static Variable GenerateXCPTXPart(AddCodeLine addCodeLine,
            FrameVariable FrameCache, ref int indentation, int Mode, BDASAccessors accessorObj)
        {
            string strCode;
            string xcp_tx_function;
            string xcp_tx_function2;
            string xcp_commit;
            string frame_length;
            string xcp_phandle;
            string xcp_phandle2;
            string buffer_data;
            string Bufferaddress;
            string Uncommit;
            // en-US fixes the number format of the configured payload length written into the
            // generated calls.
            IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");
            // The C identifiers are crossed with the C# names. xcpCommitVar is emitted as
            // frame_length and receives a length through a pointer; returnKeepControlVar is
            // emitted as xcp_commit and receives the callback's return value.
            Variable xcpCommitVar = new Variable(new BasicDataType("UInt32", 32), "frame_length", 0);
            Variable returnKeepControlVar = new Variable(new BasicDataType("UInt32", 32), "xcp_commit", 0);
            bool UncommitAllowed = false;
            bool TxStatuAllowed = false;
            //Get the global_ccbuffer
            IObjectBase BusCfgCCBuffer = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(FrameCache.RelatedFrame).First();
            IObjectBase BusCfgCommunicationController = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(BusCfgCCBuffer).First();
            //Get the "ecu_boundframe",which has the length "informations"
            IObjectBase ECUFrameRef = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(FrameCache.RelatedFrame).First();
            //Get the top-Entity to judge whether the kmatrix is Fibex or Fibex+
            IObjectBase TopEntity = accessorObj.KMatrixRootIfc.TopNodes.First();
            bool FibexPlusMode = DataStructureAnalyzer.CheckPDUMode(TopEntity, accessorObj);
            // The controller's short name keys RelatedCCVariables, which gives the C variable name
            // passed to every DSFRAL buffer macro below.
            string CCBufferName = FrameCache.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(BusCfgCommunicationController)].Identifier;
            string CCBufferNumber;
            //Get the information number from the global_ccVariable
            CCBufferNumber = accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(BusCfgCCBuffer).Value.ToString();
            xcp_tx_function = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPTXCallback.Identifier;
            xcp_tx_function2 = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPTXCallback2.Identifier;
            // PLBuffer enables both the uncommit handling and the TX status reset; Buffer enables
            // only the uncommit handling. Any other mode emits neither, leaving just the callback
            // calls and the length check.
            switch (Mode)
            {
                case ((int)EXCPCheckMode.PLBuffer):
                    UncommitAllowed = true;
                    TxStatuAllowed = true;
                    break;
                case ((int)EXCPCheckMode.Buffer):
                    UncommitAllowed = true;
                    break;
            }
            // xcp_commit is declared and zeroed before the guard, so it stays 0 when neither
            // callback is set.
            addCodeLine(returnKeepControlVar.GetDeclarationString() + " = 0;", indentation);
            // The condition is split over two lines. The post-increment and pre-decrement cancel,
            // so both halves print at the current level.
            strCode = "if( " + xcp_tx_function + " != NULL ||";
            addCodeLine(strCode, indentation++);
            strCode = xcp_tx_function2 + " != NULL )";
            addCodeLine(strCode, --indentation);
            addCodeLine("{", indentation++);
            addCodeLine(xcpCommitVar.GenerateDeclaration(0)[0], indentation);
            // The buffer-empty block opened here clears the uncommit flag but is not closed here.
            // The brace emitted after the callback code ends it, and the else for the non-empty
            // case follows that brace.
            if (UncommitAllowed)
            {
                addCodeLine("if ( DSFRAL_CHECK_TX_BUFFER_EMPTY( " + CCBufferName + ", " + CCBufferNumber + " ) ) ", indentation);
                addCodeLine("{", indentation++);
                //Get the uncimmit value "true" or "false"
                Uncommit = FrameCache + "." + ((HALdsftcomFrame)FrameCache.DataType).Uncommit.Identifier;
                strCode = Uncommit + " = 0;";
                addCodeLine(strCode, indentation);
            }
            if (TxStatuAllowed)
            {
                Bufferaddress = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).TxStatus.Identifier;
                strCode = Bufferaddress + " = DSFTCOM_DYN_FRAME_NOT_COMMITED;";
                addCodeLine(strCode, indentation);
            }
            xcp_commit = returnKeepControlVar.Identifier;
            xcp_phandle = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPp2pHandle.Identifier;
            xcp_phandle2 = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPp2pHandle2.Identifier;
            buffer_data = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Data.Identifier;
            IObjectBase RelatedBusFrame = FrameCache.RelatedFrame;
            IObjectBase ComTypeIsLPDU = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(RelatedBusFrame).First();
            IObjectBase LNetworkLPDU = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(ComTypeIsLPDU).First();
            uint? LinkedLength = accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(LNetworkLPDU);
            // LinkedLength.Value throws if the LPDU has no payload length. A configured length of
            // 32 becomes the literal 32 in both callback calls.
            frame_length = Convert.ToString(LinkedLength.Value, culture);
            // Callback2 is tried first, and the else-if below makes the primary callback a
            // fallback. When both are set, only callback2 is called.
            strCode = "if( " + xcp_tx_function2 + " != NULL )";
            addCodeLine(strCode, indentation);
            addCodeLine("{", indentation++);
            strCode = xcp_commit + " = " + xcp_tx_function2 + "( " + xcp_phandle2 + ", " + frame_length + ", &" + xcpCommitVar + ", " + buffer_data + ");";
            addCodeLine(strCode, indentation);
            addCodeLine("}", --indentation);
            strCode = "else if( " + xcp_tx_function + " != NULL )";//NOTE: be careful with the "else"
            addCodeLine(strCode, indentation);
            addCodeLine("{", indentation++);
            strCode = xcp_commit + " = " + xcp_tx_function + "( " + xcp_phandle + ", " + frame_length + ", &" + xcpCommitVar + ", " + buffer_data + ");";
            addCodeLine(strCode, indentation);
            addCodeLine("}", --indentation);
            // Emitted only when the frame has a length-change function. At run time the check
            // fires when the callback returned 1 and reported a length other than the frame's
            // current payload length: configured 32, reported 16 asks for a change to 16. If that
            // change does not give DSFTCOM_FRAME_LENGTH_CHANGE_OK, xcp_commit is reset to 0.
            if (FrameCache.RelatedFrameLengthChange != null)
            {
                if (FibexPlusMode)
                {
                    //E.g. fibexp_get_E40001_AA16_RX_XCP.PayloadLength
                    frame_length = FrameCache.LPDUVariables[0].Identifier + "." + ((HALdsftcomLPDU)FrameCache.LPDUVariables[0].DataType).PayloadLength.Identifier;
                }
                else
                {
                    //E.g. fibex_get_E40001_AA16_RX_XCP.PayloadLength
                    frame_length = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).PayloadLength.Identifier;
                }
                strCode = "if ("
                    + xcpCommitVar + " != "
                    + frame_length + " &&";
                addCodeLine(strCode, indentation++);
                strCode = returnKeepControlVar + " == 1 )";
                addCodeLine(strCode, --indentation);
                addCodeLine("{", indentation++);
                //NOTE: Add LengthChangeMethod API_call
                strCode = "if ("
                    + FrameCache.RelatedFrameLengthChange.Identifier + "( "
                    + xcpCommitVar + " ) "
                    + "!= DSFTCOM_FRAME_LENGTH_CHANGE_OK)";
                addCodeLine(strCode, indentation);
                addCodeLine("{", indentation++);//=====begin=====inside the error-length if========
                strCode = xcp_commit + " = 0;";
                addCodeLine(strCode, indentation);
                addCodeLine("}", --indentation);//======end======
                addCodeLine("}", --indentation);//======end======
            }
            // With UncommitAllowed, this brace closes the buffer-empty block, and the outer
            // callback guard closes after the else below. Without it, this brace closes the outer
            // guard directly.
            addCodeLine("}", --indentation);//======end======xcpTxIfElseStatement============
            if (UncommitAllowed)
            {
                // This else belongs to the buffer-empty check. When that check fails and the
                // uncommit flag is 1, the buffer is locked, uncommitted and unlocked in that
                // order, and then the flag is cleared.
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);//========second======begin==================
                Uncommit = FrameCache + "." + ((HALdsftcomFrame)FrameCache.DataType).Uncommit.Identifier;
                strCode = "if ( " + Uncommit + " == 1 )";
                addCodeLine(strCode, indentation);
                addCodeLine("{", indentation++);//=====begin====inside the second bracket=======
                //NOTE: Lock  API_call
                strCode = "DSFRAL_LOCK_BUFFER( " + CCBufferName + ", " + CCBufferNumber + " );";
                addCodeLine(strCode, indentation);
                //NOTE: UnCommit API_call
                strCode = "DSFRAL_UNCOMMIT_BUFFER( " + CCBufferName + ", " + CCBufferNumber + " );";
                addCodeLine(strCode, indentation);
                //NOTE: unlock API_call
                strCode = "DSFRAL_UNLOCK_BUFFER( " + CCBufferName + ", " + CCBufferNumber + " );";
                addCodeLine(strCode, indentation);
                strCode = Uncommit + " = 0;";
                addCodeLine(strCode, indentation);
                addCodeLine("}", --indentation);//======end====inside the second bracket=======
                addCodeLine("}", --indentation);//======end=====second else block=============
                addCodeLine("}", --indentation);//======end=========if otherwise else block========
            }
            return returnKeepControlVar;
        }
    }
}
