/*
 * Emits C source lines through the AddCodeLine callback that set up and run CRC and end-to-end
 * protection handling for FlexRay frame caches. The frame-related API generators write the frame
 * cache's CRC enable, type and status fields, or read the status back. One generator fills a
 * malloc'd array of CRC signal group records from E2E protection descriptions.
 * GenerateCRCTXFunction and GenerateCRCRXFunction both call GenerateCRCVariablesAssignment, which
 * declares the CRC frame data and the sorted bit position and length tables and fills the frame
 * data fields before the emitted dsftcom_crc call. The TX path can then emit per-signal unpack
 * blocks through GenerateSignalUnpack, which uses CorrectPDUStartBitPosition for signals inside
 * sub-frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;



namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// Holds only static generator methods and no fields, so every emitted line depends only on the
    /// arguments and on the configuration data read through the accessors.
    /// </summary>
    static class RealCRCRelatedBuilder
    {
        #region CRC interface RELATED

        /// <summary>
        /// Emits the allocation and the field-by-field initialisation of the frame's CRC signal
        /// group array, and always returns true. The array length comes from
        /// frameCache.NumCRCSignalGroups. The elements written come from the E2E protection
        /// descriptions of the ECU frame, which are indexed 0, 1, 2 in the order the list returns
        /// them.
        /// </summary>
        static internal bool GenerateFrameRelatedCRCSignalGroupInit(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            bool addedCodeLine = false;
            string codeLine;
            
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            IObjectBase frame = frameCache.RelatedFrame;
            // Maps the bus configuration frame to its ECU-side frame. First() throws
            // InvalidOperationException when no ECU frame reference exists, so the frame cache
            // must point at a frame that has this link.
            IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(frame).First();
            IList<IObjectBase> crcSignalInstances = DataStructureAnalyzer.GetE2EProtectionDescription(ecuFrame, accessorObj);

       
            ///////build the malloc for CRCSignalGroups
            codeLine = frameCache.CRCSignalGroupsDataVariable.Identifier + " = ";
            // The malloc statement is emitted as two output lines. For example, with data type T,
            // array identifier G and 3 groups, the output is "G = " followed by "(T*)
            // malloc(sizeof(T)*3);".
            addCodeLine(codeLine, indentation);
            codeLine = "(" + frameCache.CRCSignalGroupsDataVariable.DataType.Identifier+"*)";
            codeLine += " malloc(sizeof(" + frameCache.CRCSignalGroupsDataVariable.DataType.Identifier + ")*";
            codeLine += frameCache.NumCRCSignalGroups.ToString() +");";
            addCodeLine(codeLine, indentation);
            addCodeLine("", indentation);

            // A failed allocation is routed to the DSFRAL_EH_MALLOC_ERROR macro inside an emitted
            // if block. The indentation++ after the opening brace and the --indentation before the
            // closing brace indent the macro one level deeper and leave the level unchanged
            // afterwards.
            codeLine = "if ( NULL == " + frameCache.CRCSignalGroupsDataVariable.Identifier + ")";
            addCodeLine(codeLine, indentation);
            addCodeLine("{", indentation++);
            codeLine = "DSFRAL_EH_MALLOC_ERROR();";
            addCodeLine(codeLine, indentation);
            addCodeLine("}", --indentation);
            addCodeLine("", indentation);

            // The member names of the record type are looked up once here and reused for every
            // element. The cast requires the data type of CRCSignalGroupsDataVariable to be
            // HALdsftcomCRCSignalGroupsData; any other type stops generation with an
            // InvalidCastException.
            string catStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).Category.Identifier;
            string cntOffStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).CounterOffset.Identifier;
            string crcOffStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).CrcOffset.Identifier;
            string dataidArrStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).DataIdArray.Identifier;
            string dataidModeStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).DataIdMode.Identifier;
            string datalenStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).DataLength.Identifier;
            string dataoffStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).DataOffset.Identifier;
            string maxdelStr = ((HALdsftcomCRCSignalGroupsData)frameCache.CRCSignalGroupsDataVariable.DataType).MaxDeltaCounterInit.Identifier;
           
            // tmpidx is the array index written into each element's prefix and advances once per
            // description, so the third description writes through "<array identifier>[2].".
            uint tmpidx=0;
            foreach (IObjectBase instance in crcSignalInstances)////build the CRCSignalGroups
            {
                string preapd = frameCache.CRCSignalGroupsDataVariable.Identifier+"["+tmpidx.ToString()+"].";
                // The children reached through this relation are the protected signal objects of
                // the description; only the first one is followed to find its signal-IPDU link.
                IEnumerable<IObjectBase> e2eProSignalBos = accessorObj.KMatrixE2EDescription.Relations.IsChildOfKMatrixEndToEndProtection.Children(instance);
                // A description without a protected signal, an IPDU link or a data offset gets
                // data offset 0, like any other missing value, so every allocated group is filled.
                long? tmpdataoffset = null;
                if (e2eProSignalBos.Count() > 0)
                {
                    IEnumerable<IObjectBase> e2eProObjs = accessorObj.KMatrixE2EProtection.Relations.IsParentOfKMatrixEndToEndProtectionSignalIPDU.Children(e2eProSignalBos.First());
                    if (e2eProObjs.Count() > 0)
                        tmpdataoffset = accessorObj.KMatrixE2ESignalIPDU.Data.DataOffset.GetValue(e2eProObjs.First());
                }
                // A present offset prints as its plain number through the nullable's ToString; a
                // null offset becomes the literal 0.
                string dataoffsetStr = tmpdataoffset != null ? tmpdataoffset.ToString() : "0";
                codeLine = preapd + dataoffStr + " = " + dataoffsetStr + ";";
                addCodeLine(codeLine, indentation);


                string categoryStr=accessorObj.KMatrixE2EDescription.Data.Category.GetValue(instance);
                // The category is placed verbatim between double quotes as a C string literal. A
                // null category concatenates as an empty string, which produces "".
                codeLine = preapd + catStr + " = \"" + categoryStr + "\";";
                addCodeLine(codeLine, indentation);
                // The counter offset, CRC offset, data ID mode, data length and max delta counter
                // init fields all follow the same pattern: the configured value when present,
                // otherwise 0. This way every scalar field of the element gets an explicit
                // assignment.
                long? tmpcntoffset = accessorObj.KMatrixE2EDescription.Data.CounterOffset.GetValue(instance);
                if( tmpcntoffset != null )
                {
                    long? countoffsetStr = accessorObj.KMatrixE2EDescription.Data.CounterOffset.GetValue(instance);
                    string countoffset2Str = countoffsetStr.ToString();
                    codeLine = preapd + cntOffStr + " = " + countoffset2Str + ";";
                }
                else
                {
                    codeLine = preapd + cntOffStr + " = 0;";
                }
                addCodeLine(codeLine, indentation);

                long? tmpcrcoffset = accessorObj.KMatrixE2EDescription.Data.CRCOffset.GetValue(instance);
                if (tmpcrcoffset != null)
                {
                    long? crcoffsetStr = accessorObj.KMatrixE2EDescription.Data.CRCOffset.GetValue(instance);
                    string crcoffset2Str = crcoffsetStr.ToString();
                    codeLine = preapd + crcOffStr + " = " + crcoffset2Str + ";";
                }
                else
                {
                    codeLine = preapd + crcOffStr + " = 0;";
                }
                addCodeLine(codeLine, indentation);

                // dataidarrC counts the data ID entries written for this element and is the
                // subscript into the DataIdArray member.
                uint dataidarrC = 0;
                IList<long> tmpdataidarr = accessorObj.KMatrixE2EDescription.Data.DataIDs.GetValue(instance);
                // With an empty data ID list, only entry [0] of DataIdArray is written, and it is
                // set to 0.
                if (tmpdataidarr.Count > 0)
                {
                    foreach (long dataidarrid in tmpdataidarr)
                    {
                        codeLine = preapd + dataidArrStr + "[" + dataidarrC.ToString() + "] = ";
                        codeLine += dataidarrid.ToString() + ";";
                        addCodeLine(codeLine, indentation);
                        dataidarrC++;
                        // Stops after 16 entries, so a description with 20 data IDs writes
                        // subscripts 0 to 15 and drops the last four.
                        if (dataidarrC >= 16)  // max length is 16
                            break;
                    }
                }
                else
                {
                    codeLine = preapd + dataidArrStr + "[0] = 0;";
                    addCodeLine(codeLine, indentation);
                }

                long? tmpdataidmode = accessorObj.KMatrixE2EDescription.Data.DataIDMode.GetValue(instance);
                if (tmpdataidmode != null)
                {
                    codeLine = preapd + dataidModeStr + " = " + accessorObj.KMatrixE2EDescription.Data.DataIDMode.GetValue(instance).ToString()+";";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = preapd + dataidModeStr + " = 0;";
                    addCodeLine(codeLine, indentation);
                }

                long? tmpdatalength = accessorObj.KMatrixE2EDescription.Data.DataLength.GetValue(instance);
                if (tmpdatalength != null)
                {
                    codeLine = preapd + datalenStr + " = " + accessorObj.KMatrixE2EDescription.Data.DataLength.GetValue(instance).ToString()+";";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = preapd + datalenStr + " = 0;";
                    addCodeLine(codeLine, indentation);
                }

                long? tmpmaxdeltacntinit = accessorObj.KMatrixE2EDescription.Data.MaxDeltaCounterInit.GetValue(instance);
                if (tmpmaxdeltacntinit != null)
                {
                    codeLine = preapd + maxdelStr + " = " + accessorObj.KMatrixE2EDescription.Data.MaxDeltaCounterInit.GetValue(instance).ToString() + ";";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = preapd + maxdelStr + " = 0;";
                    addCodeLine(codeLine, indentation);
                }

                // The blank output line separates the assignment block of one element from the
                // next.
                addCodeLine("", indentation);
                tmpidx++;
            }

            // The flag is set unconditionally, so true is returned even when the description list
            // is empty and only the malloc and its NULL check were emitted.
            addedCodeLine = true;
               
            return addedCodeLine;
        }

        /// <summary>
        /// Emits the reset-time assignments of the frame cache's CRC enable, type and status fields
        /// from the bus configuration, and returns whether anything was emitted. When the
        /// CRC-enabled flag of the chosen direction has no value, nothing is emitted and false is
        /// returned.
        /// </summary>
        static internal bool GenerateCRCReset(AddCodeLine addCodeLine, int indentation, FrameVariable frameCache, BDASAccessors accessorObj)
        {
            string codeLine;
            IObjectBase frame = frameCache.RelatedFrame;

            bool retVal = false;

            IDataAccessor<bool?> isCRCCalEn;
            IDataAccessor<int?> crcAlgoId;

            // Frames with direction SEND or BOTH read the TX settings. Every other direction,
            // including RECEIVE, reads the RX settings.
            if ( frameCache.GlobalDirection == EDirection.SEND || frameCache.GlobalDirection == EDirection.BOTH)
            {
                isCRCCalEn = accessorObj.BusCfgFrameIfc.Data.TXCRCCalculationEnabled;
                crcAlgoId = accessorObj.BusCfgFrameIfc.Data.TXCRCAlgorithmId;
            }
            else
            {
                isCRCCalEn = accessorObj.BusCfgFrameIfc.Data.RXCRCCalculationEnabled;
                crcAlgoId = accessorObj.BusCfgFrameIfc.Data.RXCRCAlgorithmId;
            }

            string crcType;
            string crcEnable;
            string crcStatus;

            if (isCRCCalEn.GetValue(frame) != null)
            {
                crcType = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcType.Identifier;
                crcEnable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcEnable.Identifier;
                crcStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcStatus.Identifier;

                // The null check above guarantees that .Value cannot throw here. A true flag emits
                // enable = 1, and a false flag emits enable = 0.
                if (isCRCCalEn.GetValue(frame).Value == false)
                {   
                    codeLine = crcEnable + " = 0;";
                }
                else
                {
                    codeLine = crcEnable + " = 1;";
                }
                addCodeLine(codeLine, indentation);


                // The algorithm id is optional. When it is missing, the CRC type field gets no
                // assignment at reset.
                if (crcAlgoId.GetValue(frame) != null)
                {
                    codeLine = crcType + " = " + crcAlgoId.GetValue(frame).Value+";";
                    addCodeLine(codeLine, indentation);
                }

                // Only RECEIVE frames get the status reset to DSFTCOM_CRC_NOT_CALCULATED. BOTH
                // frames, which took the TX branch above, get no status line.
                if (frameCache.GlobalDirection == EDirection.RECEIVE)
                {
                    codeLine = crcStatus + " = " + "DSFTCOM_CRC_NOT_CALCULATED;";
                    addCodeLine(codeLine, indentation);
                }

                retVal = true;
            }

            return retVal;
        }


        /// <summary>
        /// Emits a single assignment of 1 to the frame cache's CrcEnable field.
        /// </summary>
        static internal void GenerateFrameRelatedTXCRCEnable(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcEnable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcEnable.Identifier;
            codeLine = crcEnable + " = 1;";
            addCodeLine(codeLine, indentation);

        }

        /// <summary>
        /// Emits a single assignment of 0 to CrcEnable. Unlike the RX variant, it emits no status
        /// reset and no manipulation guard.
        /// </summary>
        static internal void GenerateFrameRelatedTXCRCDisable(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcEnable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcEnable.Identifier;          
            codeLine = crcEnable + " = 0;";
            addCodeLine(codeLine, indentation);
        }

        /// <summary>
        /// Writes the identifier of the function's "CrcId" parameter into the frame's CRC type
        /// field, with no condition. When the parameter is missing, TryGetValue leaves crcValue
        /// null, and the .Identifier access below then throws a NullReferenceException. The API
        /// must therefore declare a parameter with exactly that name.
        /// </summary>
        static internal void GenerateFrameRelatedTXCRCConfig(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcType = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcType.Identifier;
            string crcStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcStatus.Identifier;
            Variable crcValue;
            function.ParametersCollection.TryGetValue("CrcId", out crcValue);
            crcType = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcType.Identifier;
            codeLine = crcType + " = " + crcValue.Identifier+";";
            addCodeLine(codeLine, indentation);

        }

        /// <summary>
        /// Emits the same line as GenerateFrameRelatedTXCRCEnable, because the frame cache has one
        /// CrcEnable field that serves both directions.
        /// </summary>
        static internal void GenerateFrameRelatedRXCRCEnable(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcEnable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcEnable.Identifier;
            codeLine = crcEnable + " = 1;";
            addCodeLine(codeLine, indentation);
        }

        /// <summary>
        /// Emits the RX disable sequence: an optional status reset followed by clearing CrcEnable,
        /// optionally wrapped in a manipulation guard.
        /// </summary>
        static internal void GenerateFrameRelatedRXCRCDisable(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcEnable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcEnable.Identifier;
            string crcStatus;
            // The status reset is emitted only when the frame has an RX CRC status getter, so a
            // later status read reports DSFTCOM_CRC_NOT_CALCULATED.
            if (frameCache.RelatedRXCRCStatusGet != null)
            {
                crcStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcStatus.Identifier;
                // When a manipulation control variable also exists, the status reset and the
                // enable clear are both placed inside "if ( <source switch identifier> == 0)".
                // They then take effect only while that switch reads 0.
                if (frameCache.RelatedRXFrameCRCManipulationControlVariable != null)
                {
                    codeLine = "if ( " +
                        RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(frameCache.RelatedRXFrameCRCManipulationControlVariable, ".")
                        + " == 0)";
                    addCodeLine(codeLine, indentation);
                    addCodeLine("{", indentation++);
                }
                codeLine = crcStatus + " = " + "DSFTCOM_CRC_NOT_CALCULATED;";
                addCodeLine(codeLine, indentation);
            }
            codeLine = crcEnable + " = 0;";
            addCodeLine(codeLine, indentation);
            // This condition repeats the one that opened the block, so the braces balance. When
            // only one of the two objects exists, no block was opened and no brace is emitted.
            if (frameCache.RelatedRXCRCStatusGet != null && frameCache.RelatedRXFrameCRCManipulationControlVariable != null)
            {
                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Emits a block that reacts only when the requested CrcId differs from the current CRC
        /// type. Inside the block, the status is reset to DSFTCOM_CRC_NOT_CALCULATED and then the
        /// new type is stored.
        /// </summary>
        static internal void GenerateFrameRelatedRXCRCConfig(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcType = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcType.Identifier;
            Variable crcValue;
            string crcStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcStatus.Identifier;

            function.ParametersCollection.TryGetValue("CrcId", out crcValue);
            codeLine = "if ( ";
            // With a manipulation control variable, the condition is split over two output lines.
            // "if ( <switch> == 0 &&" goes at the current level and the type comparison one level
            // deeper. codeLine is cleared so that the second line does not repeat "if ( ".
            if (frameCache.RelatedRXFrameCRCManipulationControlVariable != null)
            {
                
                codeLine = codeLine + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(frameCache.RelatedRXFrameCRCManipulationControlVariable, ".") + " == 0 &&";
                addCodeLine(codeLine, indentation++);
                codeLine = "";
            }
            codeLine = codeLine + crcType + " != " + crcValue + " )";
            addCodeLine(codeLine, indentation);
            // Undoes the extra indentation of the continuation line, so the opening brace aligns
            // with the if.
            if (frameCache.RelatedRXFrameCRCManipulationControlVariable != null)
            {
                indentation--;
            }
            addCodeLine("{", indentation++);
            codeLine = crcStatus + " = " + "DSFTCOM_CRC_NOT_CALCULATED;";
            addCodeLine(codeLine, indentation);
            crcType = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcType.Identifier;
            codeLine = crcType + " = " + crcValue.Identifier+";";
            addCodeLine(codeLine, indentation);
            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Emits a body that copies the frame cache's CRC status into the function's local "Status"
        /// variable and returns it. If no local is named "Status", TryGetValue leaves
        /// statusVariable null and the .Identifier access throws.
        /// </summary>
        static internal void GenerateFrameRelatedRXCRCStatusGet(AddCodeLine addCodeLine, FrameRelatedAPI function, int indentation)
        {
            string codeLine;
            Variable statusVariable;
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            string crcStatus = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CrcStatus.Identifier;
            function.LocalVariablesCollection.TryGetValue("Status", out statusVariable);
            addCodeLine("", indentation);
            codeLine = statusVariable.Identifier;
            codeLine = codeLine + " = " + crcStatus + ";";
            addCodeLine(codeLine, indentation);
            addCodeLine("", indentation);
            codeLine = "return";
            codeLine = codeLine + " " + statusVariable.Identifier + ";";
            addCodeLine(codeLine, indentation);
        }

        #endregion CRC interface RELATED

        #region common usage



        /// <summary>
        /// Shared table builder. direction 0 reads the TX CRC flag and any other value reads the RX
        /// flag. The return value is the number of CRC signals and also the length of both emitted
        /// tables. The out list receives the bus configuration signal instances in the order they
        /// were found, not in the sorted table order. Without a CRC frame data variable, nothing is
        /// emitted, 0 is returned and the list is empty.
        /// </summary>
        static private uint GenerateCRCVariablesAssignment(int direction,  AddCodeLine addCodeLine, int indentation, FrameVariable IPDUCache, out IList<IObjectBase> HILCRCSignalInstances, BDASAccessors accessorObj)
        {
            string codeLine;
            Variable crcFrameData = IPDUCache.CRCFrameDataVariable;
            // The en-US culture is passed to Convert.ToUInt32, so the bit position and length
            // conversions use a fixed format provider regardless of the machine's culture.
            uint numRelatedSignals = 0;                CultureInfo culture = CultureInfo.GetCultureInfo("en-US");
            HILCRCSignalInstances = new List<IObjectBase>();
            if (crcFrameData != null)
            {   
                IObjectBase busCfgFrame = IPDUCache.RelatedFrame;
                IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busCfgFrame).First();
                string slotidStr;
                string basecycStr;
                string cyclerepStr;
                string dataStr;
                string payloadlenStr;
                string shortnameStr;
                string userdefIdStr;
                
                IDataAccessor<bool?> isUsedForCRCCalcLambda = null;
                string numsignalsStr;
                string crcsignalgroupsStr;
                // Selecting the accessor once lets both collection steps test the same direction
                // flag.
                if (direction == 0)
                {
                    isUsedForCRCCalcLambda = accessorObj.BusCfgSignalInstanceIfc.Data.IsUsedForTXCRCCalculation;
                }
                else
                {
                    isUsedForCRCCalcLambda = accessorObj.BusCfgSignalInstanceIfc.Data.IsUsedForRXCRCCalculation;
                }

                // Each *Str holds "<CRC frame data>.<member>" and serves as an assignment target
                // for the common fields filled at the end.
                slotidStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).SlotId;
                basecycStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).BaseCycle;
                cyclerepStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).CycleRepetition;
                dataStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).Data;
                payloadlenStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).PayloadLength;
                shortnameStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).ShortName;
                userdefIdStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).UserDefinedId;
                numsignalsStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).NumCRCSignalGroups;
                crcsignalgroupsStr = crcFrameData + "." + ((HALdsftcomCRCFrameData)crcFrameData.DataType).CRCSignalGroups;
                

                StringBuilder dataIdentifier = new StringBuilder(IPDUCache + "." + ((HALdsftcomFrame)IPDUCache.DataType).Data);
                StringBuilder payloadlengthIdentifier = new StringBuilder(IPDUCache + "." + ((HALdsftcomFrame)IPDUCache.DataType).PayloadLength);


                // crcPositionArray and crcLengthArray are parallel: entry i of each describes the
                // same signal, and they become the emitted position and length tables.
                ArrayList crcPositionArray = new ArrayList();
                ArrayList crcLengthArray = new ArrayList();

                ArrayList tmpswarray = new ArrayList();

                Dictionary<uint, uint> numSignalsDict;
                // multiplexerDict maps a group key to a dictionary from start bit position to
                // coded bit length. The key "%" holds signals outside dynamic sub-frames. Each
                // dynamic sub-frame gets its switch code in decimal as its key. tmpswarray records
                // the keys so they can be ordered later.
                Dictionary<string, Dictionary<uint, uint>> multiplexerDict = new Dictionary<string, Dictionary<uint, uint>>();

                string tmpkeystr = "%";
                numSignalsDict = new Dictionary<uint, uint>();
                multiplexerDict.Add(tmpkeystr, numSignalsDict);
                tmpswarray.Add(tmpkeystr);

                #region Step1 collect signal instances defined in FIBEX regarding their CRC
                // Step 1 keeps the frame's signal instances that belong to no sub-frame and are
                // flagged for this direction's CRC. A null flag is treated like false.
                foreach (IObjectBase tmpbcsi in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(busCfgFrame))
                {
                    IObjectBase eculsi = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(tmpbcsi).First();
                    if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(eculsi).Count() == 0)
                    {
                        bool? isusedfortxcrc = isUsedForCRCCalcLambda.GetValue(tmpbcsi);
                        if (isusedfortxcrc != null)
                        {
                            if (isUsedForCRCCalcLambda.GetValue(tmpbcsi).Value)
                            {
                                numRelatedSignals++;
                                IObjectBase bosi = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSignal.Children(eculsi).First();
                                IObjectBase cobo = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(bosi).First();

                                // BitPosition and CodedBitLength must both have values, because
                                // .Value on a null nullable throws InvalidOperationException.
                                uint position = System.Convert.ToUInt32(accessorObj.KMatrixSignaInstancelIfc.Data.BitPosition.GetValue(eculsi).Value, culture);
                                uint length = System.Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(cobo).Value, culture);

                                // Dictionary.Add throws ArgumentException when two CRC signals of
                                // the same group share a start position, so a start position must
                                // be unique within its group.
                                numSignalsDict.Add(position, length);
                                HILCRCSignalInstances.Add(tmpbcsi);

                            }
                        }
                    }
                }
                #endregion
                #region Step2 collect signal instances regarding their CRC inside MUX


               
                {
                    // Step 2 runs only when the ECU frame has a frame multiplexer, and only the
                    // first multiplexer is visited.
                    if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).Count() > 0)
                    {
                        IObjectBase bokmuxFrame = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).First();
                        IObjectBase tmpbcsi = null;

                        foreach (IObjectBase bokmsubframe in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(bokmuxFrame))
                        {
                            ESubPDUType sptype = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(bokmsubframe).Value;
                            // Static sub-frames add to the "%" dictionary shared with step 1,
                            // while each dynamic sub-frame gets a fresh dictionary. A second
                            // dynamic sub-frame with the same switch code makes
                            // multiplexerDict.Add throw ArgumentException.
                            if (sptype == ESubPDUType.Static)
                            {
                                numSignalsDict = multiplexerDict["%"];
                            }
                            else
                            {
                                int swcode = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(bokmsubframe).Value;
                                tmpkeystr = System.Convert.ToString(swcode);
                                numSignalsDict = new Dictionary<uint, uint>();
                                multiplexerDict.Add(tmpkeystr, numSignalsDict);
                                tmpswarray.Add(tmpkeystr);
                            }


                            // For each ECU signal instance of the sub-frame, the frame's bus
                            // configuration signal instances are searched for one that references
                            // it and is flagged for CRC. The first match wins.
                            foreach (IObjectBase objmsi in accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(bokmsubframe))
                            {
                                bool isfound = false;
                                foreach (IObjectBase tmpbcsi1 in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(busCfgFrame))
                                {
                                    if (accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(tmpbcsi1).First() == objmsi)
                                    {
                                        bool? isusedfortxcrc = isUsedForCRCCalcLambda.GetValue(tmpbcsi1);
                                        if (isusedfortxcrc != null)
                                        {
                                            if (isUsedForCRCCalcLambda.GetValue(tmpbcsi1).Value)
                                            {
                                                isfound = true;
                                                tmpbcsi = tmpbcsi1;
                                                break;
                                            }
                                        }

                                    }
                                }

                                // Counting and recording mirror step 1, except that the position
                                // is read from the ECU signal instance found inside the sub-frame.
                                if (isfound == true)
                                {
                                    numRelatedSignals++;
                                    IObjectBase bosi = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSignal.Children(objmsi).First();
                                    IObjectBase cobo = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(bosi).First();
                                    uint position = System.Convert.ToUInt32(accessorObj.KMatrixSignaInstancelIfc.Data.BitPosition.GetValue(objmsi).Value, culture);
                                    uint length = System.Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(cobo).Value, culture);

                                    numSignalsDict.Add(position, length);
                                    HILCRCSignalInstances.Add(tmpbcsi);

                                }
                            }
                        }
                    }
                }
                #endregion

                // Flattens the groups into the tables. Keys are sorted as strings, so switch code
                // "10" comes before "2", and within each group the positions are sorted ascending.
                // For example, a group {24 → 8, 0 → 16} contributes positions 0, 24 and lengths
                // 16, 8.
                if (numRelatedSignals > 0)
                {
                    tmpswarray.Sort();
                    foreach(string keystr in tmpswarray)
                    {
                        numSignalsDict = multiplexerDict[keystr];
                        ArrayList posarray = new ArrayList();
                        foreach (uint i in numSignalsDict.Keys)
                        {
                            posarray.Add(i);
                        }
                        posarray.Sort();

                        foreach (uint startpos in posarray)
                        {
                            crcPositionArray.Add(startpos);
                            crcLengthArray.Add(numSignalsDict[startpos]);
                        }

                    }
                }
                Variable crcPosition = IPDUCache.CRCpCsBitPos;
                Variable crcLength = IPDUCache.CRCpCsLength;


                // The CRC frame data variable is declared even when there are no CRC signals,
                // because the common field assignments below always write to it.
                codeLine = crcFrameData.GetDeclarationString() + ";";
                addCodeLine(codeLine, indentation);
                
                #region build the declaration string
                // The tables are declared only when there is at least one signal; callers pass
                // NULL in their place otherwise. For the example above, the output is "<position
                // declaration>[2] = { 0, 24 };" and "<length declaration>[2] = { 16, 8 };".
                if (numRelatedSignals > 0)
                {

                    codeLine = crcPosition.GetDeclarationString() + "[" + numRelatedSignals + "] = { ";
                    for (int i = 0; i < numRelatedSignals; i++)
                    {
                        codeLine = codeLine + crcPositionArray[i];
                        if (i != numRelatedSignals - 1)
                        {
                            codeLine = codeLine + ", ";
                        }
                    }
                    codeLine = codeLine + " };";
                    addCodeLine(codeLine, indentation);
                    
                    codeLine = crcLength.GetDeclarationString() + "[" + numRelatedSignals + "] = { ";
                    for(  int i= 0; i < numRelatedSignals; i ++)
                    {
                        codeLine = codeLine + crcLengthArray[i];
                        if (i != numRelatedSignals - 1)
                        {
                            codeLine = codeLine + ", ";
                        }
                    }
                    codeLine = codeLine + " };";
                    addCodeLine(codeLine, indentation);
                }
                #endregion

                #region assign the common fields
                // Slot id, base cycle and cycle repetition come from the ECU frame, the short name
                // becomes a quoted string, and the user-defined id comes from the bus
                // configuration frame.
                addCodeLine("", indentation);
                codeLine = slotidStr;
                codeLine = codeLine + " = " + accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(ecuFrame) + ";";
                addCodeLine(codeLine, indentation);

                codeLine = basecycStr;
                codeLine = codeLine + " = " + accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(ecuFrame) + ";";
                addCodeLine(codeLine, indentation);

                codeLine = cyclerepStr;
                codeLine = codeLine + " = " + accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(ecuFrame) + ";";
                addCodeLine(codeLine, indentation);

                codeLine = dataStr;
                // The data and payload length fields receive the frame cache's own member
                // expressions built at the top of the method, not configuration values.
                codeLine = codeLine + " = " + dataIdentifier + ";";
                addCodeLine(codeLine, indentation);

                codeLine = payloadlenStr;
                codeLine = codeLine + " = " + payloadlengthIdentifier + ";";
                addCodeLine(codeLine, indentation);

                codeLine = shortnameStr;
                codeLine = codeLine + " = \"" + accessorObj.KMatrixShortNameAccessor.GetValue(ecuFrame) + "\";";
                addCodeLine(codeLine, indentation);

                codeLine = userdefIdStr;
                codeLine = codeLine + " = " + accessorObj.BusCfgFrameIfc.Data.UserDefinedId.GetValue(busCfgFrame) + ";";
                addCodeLine(codeLine, indentation);

                
                codeLine = numsignalsStr;
                codeLine = codeLine + " = " + IPDUCache.NumCRCSignalGroups + ";";
                addCodeLine(codeLine, indentation);

                // The group count is always written, but the group array field is assigned only
                // when there is at least one group.
                if (IPDUCache.NumCRCSignalGroups > 0)
                {
                    codeLine = crcsignalgroupsStr;
                    codeLine = codeLine + " = " + IPDUCache.CRCSignalGroupsDataVariable.Identifier+ ";";
                    addCodeLine(codeLine, indentation);

                }

                #endregion
            }
            return numRelatedSignals;
        }

        /// <summary>
        /// Emits the TX CRC step for a frame cache, if it has CRC frame data. The emitted code
        /// copies the enable and type fields into locals, lets an optional manipulation call change
        /// those copies, and runs dsftcom_crc in direction 0 only when the local enable equals 1.
        /// When the physical conversion layer is ECU, it then emits unpack blocks for the CRC
        /// signals.
        /// </summary>
        static internal void GenerateCRCTXFunction(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation, FrameVariable IPDUCache, BDASAccessors accessorObj)
        {
            string codeLine;
            Variable crcFrameData = IPDUCache.CRCFrameDataVariable;
            if (crcFrameData != null) 
            {
                string crcTypeStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CrcType.Identifier;
                string crcEnableStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CrcEnable.Identifier;
                string curstartposStr = IPDUCache.CRCpCsBitPos.Identifier;
                string curlengthStr = IPDUCache.CRCpCsLength.Identifier;
                uint numCRCSignalInstances;
                IList<IObjectBase> HILSignalInstances;
                // FrameCRCType and FrameCRCEnable are UInt32 locals. The manipulation call and the
                // CRC call work on these copies, so the frame cache fields themselves stay
                // unchanged.
                BasicDataType unsignedint = new BasicDataType("UInt32", 32);
                Variable localCrcType = new Variable( unsignedint,  "FrameCRCType");
                Variable localCrcEnable = new Variable(unsignedint, "FrameCRCEnable");

                codeLine = localCrcType.GetDeclarationString() + ";";
                addCodeLine(codeLine, indentation);
                codeLine = localCrcEnable.GetDeclarationString() + ";";
                addCodeLine(codeLine, indentation);

                codeLine = localCrcType + " = " + crcTypeStr + ";";
                addCodeLine(codeLine, indentation);
                codeLine = localCrcEnable + " = " + crcEnableStr + ";";
                addCodeLine(codeLine, indentation);

                // The manipulation API receives the addresses of the control variable, the local
                // enable and the local type, in that order.
                if ( IPDUCache.RelatedTXFrameCRCManipulationControlVariable != null )
                {
                    ManipulationControlVariable mcv = IPDUCache.RelatedTXFrameCRCManipulationControlVariable;
                    ManipulationDataVariable mdv = IPDUCache.RelatedTXFrameCRCManipulationDataVariable;
                    DataManipulationAPI mapi = mdv.RelatedManipulationAPIFunction;
                    string callFirst = "&" + mcv.Identifier;
                    string callSecond = "&" + localCrcEnable.Identifier;
                    string callThird = "&" + localCrcType.Identifier;
                    mapi.GenerateCall(addCodeLine, indentation, new string[] { callFirst, callSecond, callThird });

                }


                // Everything after this line, up to the brace closed at the end, runs only when
                // the local enable equals 1. The helper emits its declarations first inside this
                // block.
                codeLine = "if( " + localCrcEnable + " == 1 )";
                addCodeLine(codeLine, indentation);
                addCodeLine("{", indentation++);
                numCRCSignalInstances = GenerateCRCVariablesAssignment(0, addCodeLine, indentation, IPDUCache, out HILSignalInstances, accessorObj);
                // With no CRC signals the tables were never declared, so the literal NULL is
                // passed for both table arguments.
                if (numCRCSignalInstances == 0)
                {
                    curstartposStr = "NULL";
                    curlengthStr = "NULL";
                }

                addCodeLine("", indentation);
                // The arguments are: direction 0, which matches the TX flag used for the tables,
                // the address of the CRC frame data, the local CRC type, the position table, the
                // length table and the signal count.
                codeLine = "dsftcom_crc( 0, ";
                codeLine = codeLine + "&" + crcFrameData + ", ";
                codeLine = codeLine + localCrcType + ", ";
                codeLine = codeLine + curstartposStr + ", ";
                codeLine = codeLine + curlengthStr + ", ";
                codeLine = codeLine + numCRCSignalInstances + " );";
                addCodeLine(codeLine, indentation);

                // Unpacking is emitted only when the physical data type conversion layer, checked
                // on the first top node of the bus configuration data, is ECU.
                EPhysicalDataTypeConversionLayer conv = DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First(), accessorObj);
                if (conv == EPhysicalDataTypeConversionLayer.ECU)
                {

                    
                    bool foundMux = false;
                    IList<IObjectBase> unrelatedatIPDULevel = new List<IObjectBase>();
                    IList<IObjectBase> relatedatIPDULevel = new List<IObjectBase>();
                    // Signals outside any sub-frame, and signals in static sub-frames, are
                    // unpacked unconditionally. Signals in dynamic sub-frames need the switch
                    // below. A signal listed under several sub-frames is added once per sub-frame.
                    foreach (IObjectBase sigInst in HILSignalInstances)
                    {
                        IObjectBase ecuSiginst = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(sigInst).First();

                        if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSiginst).Count() == 0)
                        {
                            unrelatedatIPDULevel.Add(sigInst);
                        }
                        else
                        {
                            foreach(IObjectBase abstractmsg in accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSiginst))
                            {
                                ESubPDUType sptype = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(abstractmsg).Value;
                                if (sptype != ESubPDUType.Static)
                                {
                                    foundMux = true;
                                    relatedatIPDULevel.Add(sigInst);
                                }
                                else
                                {
                                    unrelatedatIPDULevel.Add(sigInst);
                                }
                            }

                            
                        }
                    }

                    // Emits a switch on the frame cache's SwitchCode field, with one case for each
                    // dynamic sub-frame that holds at least one matching CRC signal.
                    if ( ( foundMux == true) )
                    {
                        IObjectBase busCfgFrame = IPDUCache.RelatedFrame;
                        IObjectBase ecuFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busCfgFrame).First();
                        IObjectBase bokmuxFrame = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ecuFrame).First();


                        codeLine = "switch(" + IPDUCache.Identifier+"."+((HALdsftcomFrame)IPDUCache.DataType).SwitchCode.Identifier + ")";
                        addCodeLine(codeLine, indentation);
                        addCodeLine("{", indentation++);

                        foreach (IObjectBase bokmsubframe in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(bokmuxFrame))
                        {
                            ESubPDUType sptype = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(bokmsubframe).Value;
                            if (sptype != ESubPDUType.Static)
                            {
                                // usedformatch works as a small state marker: 0 means no case
                                // label yet, 1 means a label was emitted and its body is open, and
                                // 2 means the case was closed. The label is emitted only at the
                                // first matching signal, so sub-frames without CRC signals produce
                                // no empty case.
                                int usedformatch = 0;
                                foreach (IObjectBase objmsi in accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(bokmsubframe))
                                {
                                    IObjectBase tmpbcsi = null;
                                    foreach (IObjectBase objmsi2 in relatedatIPDULevel)
                                    {
                                        if (accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(objmsi2).First() == objmsi)
                                        {
                                            tmpbcsi = objmsi2;
                                            break;
                                        }
                                    }

                                    if (tmpbcsi != null)
                                    {
                                        if (usedformatch == 0)
                                        {
                                            // The case label uses the sub-frame's switch code in
                                            // decimal, the same value that keyed the sub-frame's
                                            // group in GenerateCRCVariablesAssignment.
                                            string swString = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(bokmsubframe).Value.ToString();
                                            codeLine = "case (" + swString + "):";
                                            addCodeLine(codeLine, indentation++);
                                            usedformatch = 1;
                                        }

                                        GenerateSignalUnpack(virtualCode, addCodeLine, tmpbcsi, IPDUCache, indentation, accessorObj);

                                    }
                                }

                                if (usedformatch == 1)
                                {
                                    // The break goes back to the case label's level, and
                                    // usedformatch becomes 2.
                                    addCodeLine("break;", --indentation);
                                    usedformatch = 2;
                                }
                            }
                        }

                        addCodeLine("}", --indentation);
                    }

                    // Signals that need no switch are unpacked after the switch, at the level of
                    // the enable block.
                    foreach (IObjectBase sigInst in unrelatedatIPDULevel)
                    {
                        GenerateSignalUnpack(virtualCode, addCodeLine, sigInst, IPDUCache, indentation, accessorObj);

                    }

                }
                // Closes the "if( FrameCRCEnable == 1 )" block and emits a blank separator line.
                addCodeLine("}", --indentation);
                addCodeLine("", indentation);
            }

            
        }

        /// <summary>
        /// Emits the RX CRC check for a frame cache, if it has CRC frame data. It follows the TX
        /// layout up to the enable test, then calls dsftcom_crc in direction 1 and writes the CRC
        /// status, the raw data status and the CrcNok bit from the result.
        /// </summary>
        static internal void GenerateCRCRXFunction(AddCodeLine addCodeLine, int indentation, FrameVariable IPDUCache, BDASAccessors accessorObj)
        {
            string codeLine;            
             Variable crcFrameData = IPDUCache.CRCFrameDataVariable;
            if (crcFrameData != null)
            {
                string curstartposStr = IPDUCache.CRCpCsBitPos.Identifier;
                string curlengthStr = IPDUCache.CRCpCsLength.Identifier;
                string crcTypeStr;
                string crcEnableStr;
                string crcStatusStr;
                string rawStatusStr;
                crcTypeStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CrcType.Identifier;
                crcEnableStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CrcEnable.Identifier;
                crcStatusStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).CrcStatus.Identifier;
                rawStatusStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).RawStatus.Identifier;

                // This expression addresses the CrcNok bit inside the frame's RX status bit field.
                // The bit is cleared before the check and set only on failure.
                string crcswitchStr = IPDUCache.Identifier + "." + ((HALdsftcomFrame)IPDUCache.DataType).RxStatus.Identifier + ".FrameRXStatus_bit." +
                    ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)IPDUCache.DataType).RxStatus.DataType).CrcNok.Identifier;

                uint numCRCSignalInstances;
                IList<IObjectBase> HILSignalInstances;
                ManipulationControlVariable mcv = IPDUCache.RelatedRXFrameCRCManipulationControlVariable;
                ManipulationDataVariable mdv = IPDUCache.RelatedRXFrameCRCManipulationDataVariable;
                
                BasicDataType unsignedint = new BasicDataType("UInt32", 32);
                Variable localCrcType = new Variable(unsignedint, "FrameCRCType");
                Variable localCrcEnable = new Variable(unsignedint, "FrameCRCEnable");
                codeLine = localCrcType.GetDeclarationString() + ";";
                addCodeLine(codeLine, indentation);
                codeLine = localCrcEnable.GetDeclarationString() + ";";
                addCodeLine(codeLine, indentation);

                codeLine = localCrcType + " = " + crcTypeStr + ";";
                addCodeLine(codeLine, indentation);
                codeLine = localCrcEnable + " = " + crcEnableStr + ";";
                addCodeLine(codeLine, indentation);

                // With a manipulation control variable, the status is set to
                // DSFTCOM_CRC_NOT_CALCULATED right after the manipulation call. It then reads
                // NOT_CALCULATED whenever the enable copy ends up at a value other than 1. Without
                // the variable, a disabled check leaves the status field untouched by this code.
                if (mcv != null)
                {
                    
                    string callFirst = "&" + mcv.Identifier;
                    string callSecond = "&" + localCrcEnable.Identifier;
                    string callThird = "&" + localCrcType.Identifier;
                    mdv.RelatedManipulationAPIFunction.GenerateCall(addCodeLine, indentation, new string[] { callFirst, callSecond, callThird });
                    codeLine = crcStatusStr + " = " + "DSFTCOM_CRC_NOT_CALCULATED;";
                    addCodeLine(codeLine, indentation);
                }

                // The CrcNok bit is cleared unconditionally, even when the CRC check itself is
                // skipped.
                codeLine = crcswitchStr + " = 0;";
                addCodeLine(codeLine, indentation);
                codeLine = "if( " + localCrcEnable + " == 1 )";
                addCodeLine(codeLine, indentation);
                addCodeLine("{", indentation++);
                numCRCSignalInstances = GenerateCRCVariablesAssignment(1, addCodeLine, indentation, IPDUCache, out HILSignalInstances, accessorObj);
                if (numCRCSignalInstances == 0)
                {
                    curstartposStr = "NULL";
                    curlengthStr = "NULL";
                }
                addCodeLine("", indentation);
                // Direction 1 matches the RX flag used for the tables. Concatenating the
                // EHALCRCStatus value writes its member name, so the emitted comparison uses the C
                // constant DSFTCOM_CRC_OK.
                codeLine = "if (dsftcom_crc( 1, ";
                codeLine = codeLine + "&" + crcFrameData + ", ";
                codeLine = codeLine + localCrcType + ", ";
                codeLine = codeLine + curstartposStr + ", ";
                codeLine = codeLine + curlengthStr + ", ";
                codeLine = codeLine + numCRCSignalInstances + " ) == " + EHALCRCStatus.DSFTCOM_CRC_OK + " )";
                addCodeLine(codeLine, indentation);
                addCodeLine("{", indentation++);
                codeLine = crcStatusStr + " = " + EHALCRCStatus.DSFTCOM_CRC_OK + ";";
                addCodeLine(codeLine, indentation);
                addCodeLine("}", --indentation);


                // On failure, three fields are updated: the raw data status becomes
                // DSFTCOM_RAW_DATA_CRC_NOK, the CRC status becomes DSFTCOM_CRC_NOT_OK, and the
                // CrcNok bit is set to 1.
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);
                codeLine = rawStatusStr + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_CRC_NOK + ";";
                addCodeLine(codeLine, indentation);
                codeLine = crcStatusStr + " = " + EHALCRCStatus.DSFTCOM_CRC_NOT_OK + ";";
                addCodeLine(codeLine, indentation);

                codeLine = crcswitchStr + " = 1;";
                addCodeLine(codeLine, indentation);
                addCodeLine("}", --indentation);


                addCodeLine("}", --indentation);

            }
        }

        /// <summary>
        /// Emits one brace-enclosed block that extracts a signal from the frame cache data into the
        /// Value member of its message variable. Depending on the case, the block also sign-extends
        /// the value, copies 64-bit messages byte-wise, and appends a physical conversion line.
        /// </summary>
        static internal void GenerateSignalUnpack(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, IObjectBase HILSignalInstance, FrameVariable frameCache, int indentation, BDASAccessors accessorObj)
        {
            string codeLine;
            CultureInfo culture = CultureInfo.GetCultureInfo("en-US");
            IKMatrixData kMatrixData = virtualCode.KMatrixData;
            // Follows the link chain from the bus configuration signal instance to the ECU signal
            // instance (bit position, endianness), then to the bus configuration signal, the ECU
            // signal and its coding (coded bit length). Each First() throws when a link is
            // missing.
            IObjectBase ecuSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();
            IObjectBase bosignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();
            IObjectBase bosignal = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(bosignalInstance).First();
            IObjectBase bocoding = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(bosignal).First();
            
            EEndianessType endianess = accessorObj.KMatrixSignaInstancelIfc.Data.Endianess.GetValue(ecuSignalInstance).Value;
            uint signalLengthUINT = System.Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(bocoding).Value, culture);
            string signalLength = signalLengthUINT.ToString();
            MessageVariable messageVariable = null;
            string locMsgVarName = "";
            uint numUsedLeastSignificantBits ;
            ///calculate the actual position
            
            uint calStartPos = System.Convert.ToUInt32(accessorObj.KMatrixSignaInstancelIfc.Data.BitPosition.GetValue(ecuSignalInstance).Value.ToString(), culture);
            // CorrectStartBitPosition adjusts calStartPos in place, using the signal length and
            // endianness, before the position is used.
            RealFrameRelatedAPIBuilder.CorrectStartBitPosition(kMatrixData, ref calStartPos, signalLengthUINT, endianess, accessorObj);

            // In PDU mode, a signal inside a sub-frame gets the sub-frame's corrected start added.
            // For example, a corrected signal position of 4 in a sub-frame whose corrected start
            // is 32 gives 36.
            if (virtualCode.PDUMode && accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSignalInstance).Count() > 0 )
            {
                IObjectBase subMsgInst = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSignalInstance).First();
                uint localStartPosition = System.Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.BitPosition.GetValue(subMsgInst).Value);
                EEndianessType localEndianess = accessorObj.KMatrixSubFrameIfc.Data.Endianess.GetValue(subMsgInst).Value;
                uint localLength = System.Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.Length.GetValue(subMsgInst).Value);
                CorrectPDUStartBitPosition(kMatrixData, ref localStartPosition, localLength, localEndianess, accessorObj);
                calStartPos = calStartPos + localStartPosition;

            }

            string calStartPosStr = calStartPos.ToString();
            string frameIdentifier = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).Data.Identifier;



            // Picks the first message variable of the frame cache whose RelatedHILSignal is this
            // signal. For a BOTH-direction variable with a twin, the twin's Value member becomes
            // the destination.
            foreach (MessageVariable msgVar in frameCache.MessageVariables)
            {
                if (msgVar.RelatedHILSignal == bosignalInstance)
                {
                    messageVariable = msgVar;
                    if (messageVariable.Direction == EDirection.BOTH && messageVariable.TwinMessage != null)
                    {
                        messageVariable = messageVariable.TwinMessage;
                    }
                    locMsgVarName = messageVariable.Identifier + "." + ((MessageType)messageVariable.DataType).Value.Identifier;
                    break;
                }
            }


            // The count equals the message type width minus the coded length, and only integer
            // message types get it. For example, a 12-bit signal in a 16-bit integer type gives 4;
            // every other message type gives 0.
            if ( SignalDataTypeChecker.IsMsgAnIntVariable(messageVariable) )
            {
                numUsedLeastSignificantBits = SignalDataTypeChecker.GetSignalDataTypeLength(messageVariable) - signalLengthUINT;
            }
            else
            {
                numUsedLeastSignificantBits = 0;
            }

            string tmpStr = "nData";




            // The braces scope nData and nIntData to this block, so repeated unpacks in one
            // function, such as several switch cases, do not redeclare them.
            addCodeLine("{", indentation++);

            // The type of nData follows the coded length. Above 32 bits it is UInt64 for 64-bit
            // messages, else Float64. From 17 to 32 bits it is Float32 for Float32 messages, Int32
            // for integers, else UInt32. From 9 to 16 bits it is Int16 or UInt16, and up to 8 bits
            // Int8 or UInt8.
            if (signalLengthUINT > 32)
            {
                if (SignalDataTypeChecker.Is64bitMessage(messageVariable))
                {

                    codeLine = "UInt64 nData;";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = "Float64 nData;";
                    addCodeLine(codeLine, indentation);
                }
            }
            else if (signalLengthUINT > 16)
            {
                if (SignalDataTypeChecker.GetSignalDataTypeDeclaration(messageVariable).CompareTo("Float32") == 0)
                {
                    codeLine = "Float32 nData;";
                    addCodeLine(codeLine, indentation);
                }
                else if (SignalDataTypeChecker.IsMsgAnIntVariable(messageVariable))
                {
                    codeLine = "Int32 nData;";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = "UInt32 nData;";
                    addCodeLine(codeLine, indentation);
                }
            }
            else if (signalLengthUINT > 8)
            {
                if (SignalDataTypeChecker.IsMsgAnIntVariable(messageVariable))
                {
                    codeLine = "Int16 nData;";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = "UInt16 nData;";
                    addCodeLine(codeLine, indentation);
                }
            }
            else
            {
                if (SignalDataTypeChecker.IsMsgAnIntVariable(messageVariable))
                {
                    codeLine = "Int8 nData;";
                    addCodeLine(codeLine, indentation);
                }
                else
                {
                    codeLine = "UInt8 nData;";
                    addCodeLine(codeLine, indentation);
                }
            }

            // nIntData uses the message's own declared type and is declared only when sign
            // extension is needed.
            if (numUsedLeastSignificantBits > 0)
            {
                codeLine = SignalDataTypeChecker.GetSignalDataTypeDeclaration(messageVariable) + " nIntData;";
                addCodeLine(codeLine, indentation);
            }

            // Little-endian instances use the LE macro, and every other endianness uses the BE
            // macro. The arguments are the frame data expression, nData, the corrected start bit
            // and the coded length.
            if (endianess == EEndianessType.ByteOrdering_LITTLE_ENDIAN)
            {
                codeLine = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( " + frameIdentifier + ", " + tmpStr + ", " + calStartPosStr + ", " + signalLength + " );";
            }
            else
            {
                codeLine = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHEBE( " + frameIdentifier + ", " + tmpStr + ", " + calStartPosStr + ", " + signalLength + " );";
            }

            addCodeLine(codeLine, indentation);

            // The left shift moves the signal's top bit into the sign bit, and the right shift
            // brings the value back down, which sign-extends it. For example, a 12-bit value 0xFFF
            // in Int16 becomes 0xFFF0 (-16) after "<<= 4" and -1 after ">>= 4".
            if (numUsedLeastSignificantBits > 0)
            {
                codeLine = "nIntData = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(messageVariable) + " ) nData;";
                addCodeLine(codeLine, indentation);
                codeLine = "nIntData <<= " + numUsedLeastSignificantBits + ";";
                addCodeLine(codeLine, indentation);
                codeLine = "nIntData >>= " + numUsedLeastSignificantBits + ";";
                addCodeLine(codeLine, indentation);
            }

            if (numUsedLeastSignificantBits > 0)
            {
                codeLine = locMsgVarName + " = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(messageVariable) + " )nIntData;";
                addCodeLine(codeLine, indentation);
            }
            else
            {
                // Without sign extension, 64-bit messages are copied byte-wise with the
                // DSFRAL_COPY*TOARR8 macro that matches the width of nData. All other messages get
                // a direct cast assignment.
                if (SignalDataTypeChecker.Is64bitMessage(messageVariable))
                {
                    if ( signalLengthUINT >32 )
                    {
                        codeLine = "DSFRAL_COPY64TOARR8( &nData, " + locMsgVarName + " );";
                        addCodeLine(codeLine, indentation);
                        
                    }
                    else if ( signalLengthUINT > 16 )
                    {
                        codeLine = "DSFRAL_COPY32TOARR8( &nData, " + locMsgVarName + " );";
                        addCodeLine(codeLine, indentation);
                    }
                    else if ( signalLengthUINT > 8 )
                    {
                        codeLine = "DSFRAL_COPY16TOARR8( &nData, " + locMsgVarName + " );";
                        addCodeLine(codeLine, indentation);
                    }
                    else
                    {
                        codeLine = "DSFRAL_COPY8TOARR8( &nData, " + locMsgVarName + " );";
                        addCodeLine(codeLine, indentation);
                    }
                }
                else
                {
                    codeLine = locMsgVarName + " = ( " + SignalDataTypeChecker.GetSignalDataTypeDeclaration(messageVariable) + " )nData;";
                    addCodeLine(codeLine, indentation);
                }
            }

            // A physical conversion is appended only when the conversion layer is ECU and the
            // message type has a PhysValue member. The code returned by GetPhysicalConversionCode
            // is added as a single line.
            EPhysicalDataTypeConversionLayer conv = DataStructureAnalyzer.CheckPhysicalDataTypeConversionLayer(virtualCode.BusCfgData.Entities.Root.TopNodes.First(), accessorObj);
            if ((conv == EPhysicalDataTypeConversionLayer.ECU) && ((MessageType)messageVariable.DataType).PhysValue != null)
            {
                Variable msgValueVar = ((MessageType)messageVariable.DataType).Value;
                Variable msgPhysValueVar = ((MessageType)messageVariable.DataType).PhysValue;
                string physicalConversionCode = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(messageVariable, msgValueVar, msgPhysValueVar, accessorObj);
                addCodeLine(physicalConversionCode, indentation);
            }
            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Adjusts a sub-frame start bit for the bit counting policy of the first cluster. Only the
        /// combinations sawtooth with little-endian and monotone with big-endian change the value.
        /// All other combinations, including a policy outside both cases, leave the position
        /// unchanged. A null policy makes .Value throw InvalidOperationException.
        /// </summary>
        static internal void CorrectPDUStartBitPosition(IKMatrixData kMatrixData, ref uint positionToBeCorrected, uint elementLength, EEndianessType endianes, BDASAccessors accessorObj)
        {
            IObjectBase cluster = kMatrixData.Entities.Cluster.TopNodes.First();
            // Every inner branch returns, so control never falls from the sawtooth case into the
            // monotone case.
            switch (accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(cluster).Value)
            {
                case EBitCountingPolicyType.SawToothBitCounting:
                    switch (endianes)
                    {
                        case EEndianessType.ByteOrdering_BIGENDIAN:
                            return;
                        case EEndianessType.ByteOrdering_LITTLE_ENDIAN:
                            // The value becomes ConvertSawtoothVSMonotone(position) minus the
                            // element length plus one, computed in uint arithmetic.
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;
                            return;
                        default:
                            return;
                    }
                case EBitCountingPolicyType.MonotoneBitCounting:
                    switch (endianes)
                    {
                        case EEndianessType.ByteOrdering_BIGENDIAN:
                            positionToBeCorrected = RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(positionToBeCorrected) - elementLength + 1;

                            return;
                        case EEndianessType.ByteOrdering_LITTLE_ENDIAN:
                            return;
                        default:
                            return;
                    }
            }
            
        }

        #endregion common usage
    }
}
