/*
 * Writes the bodies of a frame's generated C length-change and length-get functions line by line
 * through the AddCodeLine delegate. The change function follows the bus configuration from the
 * cached frame to its LPDU, CC buffer and communication controller, and to the matching K-matrix
 * LPDU and frame, reading their lengths, buffer number and slot id as text. It then emits nested
 * checks that set a status code and return it. Both functions use the first LPDU variable's length
 * field when the frame has LPDU variables, and the frame's own field otherwise. The indentation
 * argument is a local copy, so the caller's level is unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.KMatrix;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder;
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static class RealFrameLengthManipulationAPIBuilder
    {
        #region Internal Methods


        /// <summary>
        /// Needs the function to already hold a "PayloadLength" parameter and a "Status" local.
        /// Each relation walked below must yield at least one child, because First() throws
        /// InvalidOperationException on an empty sequence.
        /// </summary>
        internal static void GenerateFrameLengthChangeFunction(
            AddCodeLine addCodeLine, FrameRelatedAPI function, 
            int indentation, 
            BDASAccessors accessorObj)
        {
            string line;
            Variable payLoadLength;
            Variable statusVariable;
            FrameVariable cacheFrameVar = function.RelatedFrameCacheVariable;
            // A fixed culture keeps the numbers written into the C text independent of the
            // machine's regional settings.
            IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");
            IObjectBase dbObjFrame = cacheFrameVar.RelatedFrame;
            // Goes from the frame to its parent bus-config LPDU, then to the K-matrix LPDU it
            // refers to; only the first child of each relation is used.
            IObjectBase busCfgLpduObj =
                   accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgLPDU.Children(
                   dbObjFrame).First();
            IObjectBase kMatrixLpduObj =
                accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(
                busCfgLpduObj).First();
            IObjectBase kMatrixFrmObj =
                accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(
                dbObjFrame).First();

            // Upper limit for the requested length, emitted as a literal so the generated code
            // checks it at run time.
            string maxPayLoadLength =
                Convert.ToString(accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(
                kMatrixLpduObj).Value, Culture);
            string maxConfiguredLength = Convert.ToString(
                (object)accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(
                kMatrixFrmObj), Culture);
            // C expression for the cached frame's length field; for example, identifier F with
            // field L gives "F.L".
            string frameLengthInHalFrame = cacheFrameVar.Identifier + "." +
                ((HALdsftcomFrame)cacheFrameVar.DataType).PayloadLength.Identifier;
            // Goes from the LPDU to its CC buffer and then to that buffer's communication
            // controller; the controller's short name selects the controller variable passed to
            // the reconfiguration call.
            IObjectBase ccBufferLpduObj = accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgCCBuffer.Children(
                                                busCfgLpduObj).First();
            IObjectBase commControllerObj = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(
                                                  ccBufferLpduObj).First();
            string ccShortName = cacheFrameVar.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(commControllerObj)].Identifier;
            string bufferNumber = accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(
                                                ccBufferLpduObj).Value.ToString();
            string slotId = accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(kMatrixLpduObj).Value.ToString();
            function.ParametersCollection.TryGetValue("PayloadLength", out payLoadLength);
            function.LocalVariablesCollection.TryGetValue("Status", out statusVariable);

            // Status starts as OK, so a call that requests the length already in use returns OK
            // without touching the buffer.
            line = statusVariable + " = DSFTCOM_FRAME_LENGTH_CHANGE_OK;";
            addCodeLine(line, indentation);

            // The current length used in the comparison is the first LPDU's field when LPDU
            // variables exist, and the frame's field otherwise.
            if (cacheFrameVar.LPDUVariables.Count>0)
            {
                LPDUVariable LPDUVariable = cacheFrameVar.LPDUVariables[0];
                string HalLPDU = LPDUVariable.Identifier+ "." + ((HALdsftcomLPDU)LPDUVariable.DataType).PayloadLength.Identifier;
                line = "if ( " + payLoadLength + " != " + HalLPDU + " )";
                addCodeLine(line, indentation);
            }
            else {
                line = "if ( " + payLoadLength + " != " + frameLengthInHalFrame + " )";
                addCodeLine(line, indentation);
            }


            // Post-increment prints the brace at the current level and indents the body one level
            // deeper; each closing brace decrements first, so it lines up with its opener.
            addCodeLine("{",indentation++); //if ( PayloadLength != dsftcom_frames_cache.tx0_MySetCANFrame.PayloadLength ) INI

            line = "if ( " + payLoadLength + " > " + maxPayLoadLength + " )";
            addCodeLine(line, indentation);
            addCodeLine("{", indentation++); //if ( PayloadLength > maxPayLoadLength ) INI
            line = statusVariable + " = DSFTCOM_FRAME_LENGTH_INVALID;";
            addCodeLine(line, indentation);
            addCodeLine("}", indentation=indentation-1); //if ( PayloadLength > maxPayLoadLength ) end
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++); //if ( PayloadLength <= maxPayLoadLength ) INI

            // Only a zero return from the reconfiguration macro counts as success, and only then
            // are the cached lengths updated.
            line = "if (DSFRAL_TX_BUFFER_RECONFIG( " + ccShortName + ", " + bufferNumber +
                    ", " + slotId + ", " + payLoadLength + " ) == 0)";
            addCodeLine(line, indentation);
            addCodeLine("{", indentation++); //if (DSFRAL_TX_BUFFER_RECONFIG( INI

            // With LPDU variables, the frame length is clamped to the configured length while the
            // LPDU gets the requested value. Configured 32 and requested 40 (within the maximum)
            // give frame 32 and LPDU 40; requested 20 gives 20 for both.
            if (cacheFrameVar.LPDUVariables.Count>0)
            {
                line = "if ( " + payLoadLength + " < " + maxConfiguredLength + " )";
                addCodeLine(line, indentation);
                addCodeLine("{", indentation++);//if maxConfiguredLength INI
                line = frameLengthInHalFrame + " = " + payLoadLength + ";";
                addCodeLine(line, indentation);
                addCodeLine("}", indentation = indentation - 1);//if maxConfiguredLength end
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);//if maxConfiguredLength INI
                line = frameLengthInHalFrame + " = " + maxConfiguredLength + ";";
                addCodeLine(line, indentation);
                addCodeLine("}", indentation = indentation - 1);//if maxConfiguredLength end
                // Retargets the expression so the assignment below writes the LPDU's length;
                // without LPDU variables it writes the frame's length.
                LPDUVariable LPDUVariable = cacheFrameVar.LPDUVariables[0];
                frameLengthInHalFrame = LPDUVariable.Identifier + "." + ((HALdsftcomLPDU)LPDUVariable.DataType).PayloadLength.Identifier;
            }
            line = frameLengthInHalFrame + " = " + payLoadLength + ";";
            addCodeLine(line, indentation);

            addCodeLine("}", indentation = indentation - 1);//if (DSFRAL_TX_BUFFER_RECONFIG( end
            addCodeLine("else", indentation);
            // A nonzero return reports an access error and leaves all cached lengths unchanged.
            addCodeLine("{", indentation++);//if (DSFRAL_TX_BUFFER_RECONFIG( <> 0 )  Ini
            line = statusVariable + " = DSFTCOM_FRAME_LENGTH_CHANGE_ACCESS_ERROR;";
            addCodeLine(line, indentation);
            addCodeLine("}", indentation = indentation - 1);//if (DSFRAL_TX_BUFFER_RECONFIG( <> 0 ) end

            addCodeLine("}", indentation = indentation - 1); //if ( PayloadLength <= maxPayLoadLength ) end
            
            addCodeLine("}", indentation=indentation-1); //if ( PayloadLength != dsftcom_frames_cache.tx0_MySetCANFrame.PayloadLength ) end

            line = "return " + statusVariable + ";";
            addCodeLine(line, indentation);
        }

       

        /// <summary>
        /// Emits the read of the current length into the "PayloadLength" local, followed by its
        /// return. That local, not a parameter, must already exist on the function.
        /// </summary>
        internal static void GenerateFrameLengthGetFunction(
            AddCodeLine addCodeLine, 
            FrameRelatedAPI function, 
            int indentation)
        {
            string line;
            FrameVariable cacheFrameVar = function.RelatedFrameCacheVariable;
            string frameLengthInHalFrame = 
                cacheFrameVar.Identifier + "." + ((HALdsftcomFrame)cacheFrameVar.DataType).PayloadLength.Identifier;
            
            if (cacheFrameVar.LPDUVariables.Count>0)
            {
                LPDUVariable LPDUVariable = cacheFrameVar.LPDUVariables[0];
                frameLengthInHalFrame = LPDUVariable.Identifier + "." + ((HALdsftcomLPDU)LPDUVariable.DataType).PayloadLength.Identifier;
            }
            Variable payLoadLength;
            function.LocalVariablesCollection.TryGetValue("PayloadLength", out payLoadLength);
            line = payLoadLength + " = " + frameLengthInHalFrame + ";";
            addCodeLine(line, indentation);
            line = "return " + payLoadLength + ";";
            addCodeLine(line, indentation);
        }

        #endregion
    }
}
