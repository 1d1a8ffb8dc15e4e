/*
 * Emits C source text, one line at a time through the AddCodeLine callback, for raw byte access to
 * frame caches. Three helpers emit allocation, reset and release of a cache's raw data, raw mask
 * and raw status members, and each returns a flag. Two helpers emit the bodies of the raw set and
 * raw get API functions. These pack caller bytes into the cache's raw data and mask, or unpack
 * bytes from the cache's data into the caller buffer, with interrupts disabled. The last helper
 * emits the transmit-time loop that merges masked raw bytes, or tracing raw bytes, into the frame
 * data. On the Get side, every helper picks the twin cache when one exists and the direction is
 * BOTH, so allocation, reset, release and reading all address the same buffer.
 */
using System;
using System.Linq;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using TorneTec.Hbc.Data;
using System.Globalization;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    static class RealRawAccessRelatedBuilder
    {
        /// <summary>
        /// Emits allocation of the raw buffers, passing PayloadLength and (UInt8)0 to
        /// DSFRAL_MALLOC_INIT. With a Set accessor, RawData and RawMask of this cache are both
        /// allocated; with a Get accessor, only RawData is allocated. Returns true when either
        /// accessor exists, false when neither does and nothing is emitted.
        /// </summary>
        internal static bool GenerateFrameRawDataInit(AddCodeLine addCodeLine, int indentation, FrameVariable frameCache)
        {
            string tmpCode;
            bool global = false;
            string data = "";
            string mask = "";

            if (frameCache.RelatedFrameRawDataSet != null)
            {
                // Member paths are the cache variable's string form plus the HALdsftcomFrame
                // member name, so DataType must be a HALdsftcomFrame or the cast throws
                // InvalidCastException.
                data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawData;
                mask = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawMask;
                tmpCode = "DSFRAL_MALLOC_INIT( " + data + ", " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength + ", (UInt8)0 );";
                addCodeLine(tmpCode, indentation);

                tmpCode = "DSFRAL_MALLOC_INIT( " + mask + ", " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength + ", (UInt8)0 );";
                addCodeLine(tmpCode, indentation);

                global = true;
            }


            if (frameCache.RelatedFrameRawDataGet != null)
            {
                // For a bidirectional frame with a twin, received raw data lives in the twin
                // cache, so the Get buffer is allocated there. The reset, free and get helpers
                // below choose the cache with this same test.
                if (frameCache.TwinFrame != null && frameCache.GlobalDirection == EDirection.BOTH)
                {
                    data = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RawData;
                    tmpCode = "DSFRAL_MALLOC_INIT( " + data + ", " + frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength + ", (UInt8)0 );";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
                else
                {
                    data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawData;
                    tmpCode = "DSFRAL_MALLOC_INIT( " + data + ", " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength + ", (UInt8)0 );";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
            }

            return global;
        }

        /// <summary>
        /// Emits statements that mark received raw data as not received and clear the pending set
        /// mask. The returned flag is set only by the Get branch; clearing the mask alone leaves it
        /// false.
        /// </summary>
        internal static bool GenerateFrameRawDataReset(AddCodeLine addCodeLine, int indentation, FrameVariable frameCache)
        {
            string tmpCode;
            bool global = false;
            string data = "";
            string mask = "";

            if (frameCache.RelatedFrameRawDataGet != null)
            {
                if (frameCache.TwinFrame != null && frameCache.GlobalDirection == EDirection.BOTH)
                {
                    data = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RawStatus;
                    // Concatenating the enum writes the member's name, not its numeric value, so
                    // the emitted C refers to a constant of that name.
                    tmpCode = data + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_NOT_RECEIVED + ";";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
                else
                {
                    data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawStatus;
                    tmpCode = data + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_NOT_RECEIVED + ";";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
            }

            if (frameCache.RelatedFrameRawDataSet != null)
            {
                mask = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawMask;

                // Zeroing the mask drops any bits staged by the raw set function but not yet
                // merged by the loop from GenerateRAWTXFunction. RawData is left as it is, because
                // that merge ignores bits whose mask is zero.
                tmpCode = "memset( " + mask + ", 0, " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength + " );";
                addCodeLine(tmpCode, indentation);

            }

            return global;
        }

        /// <summary>
        /// Emits DSFRAL_FREE for the same members GenerateFrameRawDataInit allocates, chosen by the
        /// same tests, so the two methods must be changed together.
        /// </summary>
        internal static bool GenerateFrameRawDataFree(AddCodeLine addCodeLine, int indentation, FrameVariable frameCache)
        {
            string tmpCode;
            bool global = false;
            string data = "";

            if (frameCache.RelatedFrameRawDataSet != null)
            {
                data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawData;
                tmpCode = "DSFRAL_FREE( " + data + " );";
                addCodeLine(tmpCode, indentation);

                data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawMask;
                tmpCode = "DSFRAL_FREE( " + data + " );";
                addCodeLine(tmpCode, indentation);

                global = true;
            }

            if (frameCache.RelatedFrameRawDataGet != null)
            {

                if (frameCache.TwinFrame != null && frameCache.GlobalDirection == EDirection.BOTH)
                {
                    data = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RawData;
                    tmpCode = "DSFRAL_FREE( " + data + " );";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
                else
                {
                    data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawData;
                    tmpCode = "DSFRAL_FREE( " + data + " );";
                    addCodeLine(tmpCode, indentation);
                    global = true;
                }
            }

            return global;
        }

        /// <summary>
        /// Emits the body of the raw set function. It clamps and range-checks the requested bit
        /// range, then copies the caller's bytes into RawData and marks the same bits in RawMask
        /// for the transmit merge. The function returns the status variable.
        /// </summary>
        internal static void GenerateTXFrameRawDataSet(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string tmpCode;
            Object obj;
            IFormatProvider numberFormatProvider = CultureInfo.GetCultureInfo("en-US");

            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            IObjectBase frame = frameCache.RelatedFrame;
            // First() throws InvalidOperationException when the frame has no ECU frame child; only
            // the first child supplies the payload length.
            IObjectBase ECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(frame).First();

            //*********************************************
            //* Get The Mapped Frame Information
            //*********************************************
            string maxbits;
            obj = accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(ECUFrame);
            // Payload length is a byte count, turned into a bit limit written as a literal, e.g.
            // 32 bytes gives 256. The (int) unbox needs a boxed int, and ToUInt32 throws
            // OverflowException on a negative length.
            maxbits = Convert.ToString(Convert.ToUInt32((int)obj, numberFormatProvider) * 8);

            string FTComFrame_Data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawData;
            string FTComFrame_Mask = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawMask;

            Variable pData, start_pos, len, max_len, Status, nData, bitpos, count_len, copy_len, i, l_int_status;

            // TryGetValue leaves a variable null when the name is absent, and concatenating null
            // adds nothing, so the emitted C then has an empty spot instead of a name.
            function.ParametersCollection.TryGetValue("pData", out pData);
            function.ParametersCollection.TryGetValue("StartBitPosition", out start_pos);
            function.ParametersCollection.TryGetValue("Length", out len);
            function.ParametersCollection.TryGetValue("MaxLength", out max_len);
            function.LocalVariablesCollection.TryGetValue("Status", out Status);
            function.LocalVariablesCollection.TryGetValue("nData", out nData);
            function.LocalVariablesCollection.TryGetValue("pos", out bitpos);
            function.LocalVariablesCollection.TryGetValue("tmp_len", out count_len);
            function.LocalVariablesCollection.TryGetValue("cpy_len", out copy_len);
            function.LocalVariablesCollection.TryGetValue("i", out i);
            function.LocalVariablesCollection.TryGetValue("int_status", out l_int_status);

            addCodeLine("", indentation);
            // Interrupts stay disabled until RTLIB_INT_RESTORE, so data and mask are packed in one
            // step relative to interrupt-driven code. The single return is emitted after the
            // restore, so no emitted path skips it.
            tmpCode = "RTLIB_INT_SAVE_AND_DISABLE( " + l_int_status + " );";
            addCodeLine(tmpCode, indentation);
            addCodeLine("", indentation);

            // i indexes the caller's bytes, advancing one per loop pass.
            tmpCode = i + " = 0;";
            addCodeLine(tmpCode, indentation);

            tmpCode = Status + " = DSFTCOM_RAW_DATA_OK;";
            addCodeLine(tmpCode, indentation);

            // Length is clamped to MaxLength first, and the clamped value is then checked against
            // the frame size. With maxbits 64, StartBitPosition 60 and Length 8, the sum 68
            // exceeds 64, so the status becomes INVALID_REQUEST and nothing is written.
            tmpCode = "if ( " + len + " > " + max_len + " )";
            addCodeLine(tmpCode, indentation);
            // The opening brace is written at the current level and the post-increment indents the
            // body; the pre-decrement restores the level before the closing brace.
            addCodeLine("{", indentation++);
            tmpCode = len + " = " + max_len + ";";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);

            tmpCode = "if ( " + len + " + " + start_pos + " > " + maxbits + " )";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            tmpCode = Status + " = DSFTCOM_RAW_DATA_INVALID_REQUEST;";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);



            addCodeLine("", indentation);
            tmpCode = "if ( " + Status + " == DSFTCOM_RAW_DATA_OK )";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);

            tmpCode = bitpos + " = " + start_pos + ";";
            addCodeLine(tmpCode, indentation);
            tmpCode = count_len + " = " + len + ";";
            addCodeLine(tmpCode, indentation);

            // Each pass copies at most 8 bits from one source byte. E.g. Length 12 from bit 4
            // packs 8 bits of pData[0] at bit 4, then 4 bits from pData[1] at bit 12, ending with
            // tmp_len 0. As a do-while, Length 0 still runs one pass, with cpy_len 0.
            addCodeLine("do", indentation);
            addCodeLine("{", indentation++);
            tmpCode = "if ( " + count_len + " >= 8)";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            tmpCode = copy_len + " = 8;";
            addCodeLine(tmpCode, indentation);
            tmpCode = count_len + " = " + count_len + " - 8;";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);
            tmpCode = copy_len + " = " + count_len + ";";
            addCodeLine(tmpCode, indentation);
            addCodeLine(count_len + " = 0;", indentation);
            addCodeLine("}", --indentation);

            //0xFF means can be set to 1
            tmpCode = nData + " = ((UInt8*)" + pData + ")[" + i + "];";
            addCodeLine(tmpCode, indentation);
            tmpCode = "DSFRAL_PACK_RAW_MESSAGE_TO_FRAME_CACHE8( " + FTComFrame_Data + ", " + nData + ", " + bitpos + ", " + copy_len + " );"; ;
            addCodeLine(tmpCode, indentation);

            // Packing 0xFF over the same position and length sets exactly the bits just written in
            // the mask, so the transmit merge takes those bits from RawData.
            addCodeLine(nData + " = 0xFF;", indentation);
            tmpCode = "DSFRAL_PACK_RAW_MESSAGE_TO_FRAME_CACHE8( " + FTComFrame_Mask + ", " + nData + ", " + bitpos + ", " + copy_len + " );";
            addCodeLine(tmpCode, indentation);

            tmpCode = bitpos + " = " + bitpos + " + " + copy_len + ";";
            addCodeLine(tmpCode, indentation);
            tmpCode = i + "++;";
            addCodeLine(tmpCode, indentation);
            tmpCode = "} while ( " + count_len + " );";
            addCodeLine(tmpCode, --indentation);

            addCodeLine("}", --indentation);
            addCodeLine("", indentation);

            tmpCode = "RTLIB_INT_RESTORE( " + l_int_status + " );";
            addCodeLine(tmpCode, indentation);
            addCodeLine("", indentation);

            tmpCode = "return " + Status + ";";
            addCodeLine(tmpCode, indentation);

        }

        /// <summary>
        /// Emits the body of the raw get function. It uses the same clamp, range check and byte
        /// loop as the set function, but unpacks from the cache's Data member into pData. Its
        /// status comes from the frame's RawStatus.
        /// </summary>
        internal static void GenerateTXFrameRawDataGet(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            string tmpCode;
            Object obj;
            IFormatProvider numberFormatProvider = CultureInfo.GetCultureInfo("en-US");

            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            FrameVariable subFrameCache = frameCache.TwinFrame;
            // With a twin and direction BOTH, the twin cache supplies both the payload length and
            // the members read, matching the buffer chosen by the init, reset and free helpers.
            if (subFrameCache != null && frameCache.GlobalDirection == EDirection.BOTH)
            {
                frameCache = subFrameCache;
            }

            IObjectBase frame = frameCache.RelatedFrame;
            IObjectBase ECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(frame).First();

            //*********************************************
            //* Get The Mapped Frame Information
            //*********************************************
            string maxbits;
            obj = accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(ECUFrame);
            // Same bit limit as in the set function, but taken from the frame of the cache chosen
            // above.
            maxbits = Convert.ToString(Convert.ToUInt32((int)obj, numberFormatProvider) * 8);

            string FTComFrame_Status = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawStatus;
            string FTComFrame_Data = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;


            Variable pData, start_pos, len, max_len, Status, nData, bitpos, count_len, copy_len, i, l_int_status;

            function.ParametersCollection.TryGetValue("pData", out pData);
            function.ParametersCollection.TryGetValue("StartBitPosition", out start_pos);
            function.ParametersCollection.TryGetValue("Length", out len);
            function.ParametersCollection.TryGetValue("MaxLength", out max_len);
            function.LocalVariablesCollection.TryGetValue("Status", out Status);
            function.LocalVariablesCollection.TryGetValue("nData", out nData);
            function.LocalVariablesCollection.TryGetValue("pos", out bitpos);
            function.LocalVariablesCollection.TryGetValue("tmp_len", out count_len);
            function.LocalVariablesCollection.TryGetValue("cpy_len", out copy_len);
            function.LocalVariablesCollection.TryGetValue("i", out i);
            function.LocalVariablesCollection.TryGetValue("int_status", out l_int_status);

            addCodeLine("", indentation);
            tmpCode = "RTLIB_INT_SAVE_AND_DISABLE( " + l_int_status + " );";
            addCodeLine(tmpCode, indentation);
            addCodeLine("", indentation);

            addCodeLine(i + " = 0;", indentation);
            tmpCode = Status + " = DSFTCOM_RAW_DATA_OK;";
            addCodeLine(tmpCode, indentation);

            tmpCode = "if ( " + len + " > " + max_len + " )";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            tmpCode = len + " = " + max_len + ";";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);

            tmpCode = "if ( " + len + " + " + start_pos + " > " + maxbits + " )";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            tmpCode = Status + " = DSFTCOM_RAW_DATA_INVALID_REQUEST;";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);



            addCodeLine("", indentation);
            tmpCode = "if ( " + Status + " == DSFTCOM_RAW_DATA_OK )";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            addCodeLine(i + " = 0;", indentation);

            tmpCode = bitpos + " = " + start_pos + ";";
            addCodeLine(tmpCode, indentation);
            tmpCode = count_len + " = " + len + ";";
            addCodeLine(tmpCode, indentation);

            addCodeLine("do", indentation);
            addCodeLine("{", indentation++);
            tmpCode = "if ( " + count_len + " >= 8)";
            addCodeLine(tmpCode, indentation);
            addCodeLine("{", indentation++);
            tmpCode = copy_len + " = 8;";
            addCodeLine(tmpCode, indentation);
            tmpCode = count_len + " = " + count_len + " - 8;";
            addCodeLine(tmpCode, indentation);
            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);
            tmpCode = copy_len + " = " + count_len + ";";
            addCodeLine(tmpCode, indentation);
            addCodeLine(count_len + " = 0;", indentation);
            addCodeLine("}", --indentation);

            // nData starts each pass at 0, so every byte stored to pData is built from 0 rather
            // than from the previous pass's value.
            addCodeLine(nData + " = 0;", indentation);

            tmpCode = "DSFRAL_UNPACK_RAW_MESSAGE_FROM_FRAME_CACHE8( " + FTComFrame_Data + ", " + nData + ", " + bitpos + ", " + copy_len + " );"; ;
            addCodeLine(tmpCode, indentation);

            tmpCode = "((UInt8*)" + pData + ")[" + i + "] = " + nData + ";";
            addCodeLine(tmpCode, indentation);

            tmpCode = bitpos + " = " + bitpos + " + " + copy_len + ";";
            addCodeLine(tmpCode, indentation);
            tmpCode = i + "++;";
            addCodeLine(tmpCode, indentation);
            tmpCode = "} while ( " + count_len + " );";
            addCodeLine(tmpCode, --indentation);

            // Only a valid request replaces the status with the frame's RawStatus, which the reset
            // helper sets to DSFTCOM_RAW_DATA_NOT_RECEIVED. The bytes are copied to pData whatever
            // that status is.
            tmpCode = Status + " = " + FTComFrame_Status + ";";
            addCodeLine(tmpCode, indentation);

            addCodeLine("}", --indentation);
            addCodeLine("", indentation);

            tmpCode = "RTLIB_INT_RESTORE( " + l_int_status + " );";
            addCodeLine(tmpCode, indentation);
            addCodeLine("", indentation);

            tmpCode = "return " + Status + ";";
            addCodeLine(tmpCode, indentation);

        }

        /// <summary>
        /// Emits a loop over every payload byte that rewrites the frame data before transmission.
        /// Nothing is emitted when the frame has neither a raw Set accessor nor a tracing switch.
        /// </summary>
        internal static void GenerateRAWTXFunction(AddCodeLine addCodeLine, int indentation, FrameVariable IPDUCache)
        {
            if (IPDUCache.RelatedFrameRawDataSet != null || IPDUCache.RelatedTrcTXFrameSwitch != null)
            {
                string tmpCode;
                torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.BasicDataType basicdatatype_UInt32 = new torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.BasicDataType("UInt32", 32);
                // The loop counter is declared in the emitted block itself and not taken from any
                // function's variable collections.
                Variable i = new Variable(basicdatatype_UInt32, "i", 0);
                //*********************************************************
                //* RAW data transmit
                //*********************************************************

                string FTComFrame_Data = IPDUCache + "."
                + ((HALdsftcomFrame)IPDUCache.DataType).Data;
                string FTComFrame_TxRawData = IPDUCache + "."
                + ((HALdsftcomFrame)IPDUCache.DataType).RawData;
                string FTComFrame_Mask = IPDUCache + "."
                    + ((HALdsftcomFrame)IPDUCache.DataType).RawMask;
                string FTComFrame_TxRawDataSrcSwitch = IPDUCache + "."
                                     + ((HALdsftcomFrame)IPDUCache.DataType).TxRawDataSrcSwitch;
                string FTComFrame_TxTrcRawData = IPDUCache + "."
                                                     + ((HALdsftcomFrame)IPDUCache.DataType).TxTrcRawData;
                string FTComFrame_TxTrcRawDataEnable = IPDUCache + "."
                                                     + ((HALdsftcomFrame)IPDUCache.DataType).TxTrcRawDataEnable;

                string frame_payload_length = IPDUCache + "."
                                    + ((HALdsftcomFrame)IPDUCache.DataType).PayloadLength;

                // The extra brace opens a block, so the declared i stays local to this loop.
                addCodeLine("{", indentation++);

                addCodeLine(i.GetDeclarationString() + ";", indentation);
                tmpCode = "for ( " + i + " = 0; "
                + i + " < " + frame_payload_length + "; "
                + i + "++)";
                addCodeLine(tmpCode, indentation);
                addCodeLine("{", indentation++);
                //raw data replacement
                if (IPDUCache.RelatedTrcTXFrameSwitch != null)
                {
                    // With a tracing switch, when TxRawDataSrcSwitch is 1 the byte is taken from
                    // TxTrcRawData, but only if TxTrcRawDataEnable is also 1; otherwise the byte
                    // is unchanged. The masked merge runs only in the else branch, so tracing data
                    // takes precedence over raw set data.
                    tmpCode = "if ( " + FTComFrame_TxRawDataSrcSwitch + " == 1 )";
                    addCodeLine(tmpCode, indentation);
                    addCodeLine("{", indentation++);
                    tmpCode = "if ( " + FTComFrame_TxTrcRawDataEnable + " == 1 )";
                    addCodeLine(tmpCode, indentation);
                    addCodeLine("{", indentation++);
                    //data
                    tmpCode = FTComFrame_Data + "[" + i + "] = ";
                    // The post-increment writes this line at the current level and indents the
                    // continuation one deeper; the post-decrement on the next line restores the
                    // level.
                    addCodeLine(tmpCode, indentation++);
                    tmpCode = FTComFrame_TxTrcRawData + "[" + i + "];";
                    addCodeLine(tmpCode, indentation--);
                    addCodeLine("}", --indentation);
                    addCodeLine("}", --indentation);

                    if (IPDUCache.RelatedFrameRawDataSet != null)
                    {
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);
                    }
                }
                //raw data setting
                if (IPDUCache.RelatedFrameRawDataSet != null)
                {

                    //data
                    tmpCode = FTComFrame_Data + "[" + i + "] = ";
                    addCodeLine(tmpCode, indentation++);
                    // Each mask bit selects the source of one data bit. E.g. Data 0xA5, Mask 0x0F
                    // and RawData 0x3C give (0xA5 & 0xF0) | (0x0F & 0x3C) = 0xA0 | 0x0C = 0xAC.
                    tmpCode = "( " + FTComFrame_Data + "[" + i + "] & ~"
                        + FTComFrame_Mask + "[" + i + "] ) |";
                    addCodeLine(tmpCode, indentation);
                    tmpCode = tmpCode = "( " + FTComFrame_Mask + "[" + i + "] & "
                        + FTComFrame_TxRawData + "[" + i + "] );";
                    addCodeLine(tmpCode, indentation--);
                    //mask
                    tmpCode = FTComFrame_Mask + "[" + i + "] = 0;";
                    // Clearing the mask after the merge applies the raw bytes once; later runs
                    // leave Data alone until the raw set function marks bits again.
                    addCodeLine(tmpCode, indentation);
                }
                addCodeLine("}", --indentation);

                addCodeLine("}", --indentation);

                // When both branches are emitted, the else block opened above needs one more
                // brace. In that case the first closing brace ends the else, the second ends the
                // for loop, and this one ends the outer block.
                if (IPDUCache.RelatedTrcTXFrameSwitch != null
                    && IPDUCache.RelatedFrameRawDataSet != null)
                    addCodeLine("}", --indentation);
            }

        }
    }
}
