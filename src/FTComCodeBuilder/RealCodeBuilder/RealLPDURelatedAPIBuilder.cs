/*
 * Emits the C source for the two internal LPDU-level functions of the generated communication
 * layer. One copies each IPDU cache into its LPDU cache buffer and writes the PDU update bits. The
 * other decides, per IPDU and per transmission mode, whether the LPDU is committed for sending in
 * the current cycle. GenerateLPDURelatedAPIBody picks the path. The pack path gets each IPDU's
 * byte position and update-bit position from the k-matrix timing objects. The commit path emits a
 * switch on each IPDU's transmission mode selector and fills its cases with the event, cyclic or
 * combined TX builders. All text goes out through the addCodeLine delegate with an indentation
 * count. Each builder raises that count after an opening brace and lowers it before a closing one.
 * Several helpers leave a block open for their caller to close, so the order of calls decides
 * where braces and else keywords land.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

using System;
using System.Globalization;


namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// Holds no state between calls; every method writes lines only through the delegate it is
    /// handed, so the same LPDU can be generated again with the same result.
    /// </summary>
    internal static class RealLPDURelatedAPIBuilder
    {
        /// <summary>
        /// Generates the body of a LPDU related API
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance in which the body will be created</param>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="function">LPDURelatedAPI object of which the body will be created</param>
        /// <param name="indentation">starting indentation for the core and all nested codelines</param>
        /// <param name="XCPMode">XCP mode</param>
        /// <param name="accessorObj">BDASAccessors object</param>
        internal static void GenerateLPDURelatedAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, LPDURelatedAPI function, int indentation, bool XCPMode, BDASAccessors accessorObj)
        {
            // Only the pack and commit-check types produce a body; any other APIFunctionType value
            // matches no case and emits nothing.
            switch (function.APIFunctionType)
            {
                case ELPDURelatedAPIType.InternalPackLPDU:
                    // Packing does not depend on XCP replay, so XCPMode is not passed on here.
                    GenerateLPDURelatedInternalPackFrame(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;

                case ELPDURelatedAPIType.InternalCommitConditionCheck:
                    // The commit check is the only path that receives XCPMode, because XCP frames
                    // get a different TX sequence without frame packing.
                    GenerateLPDURelatedCommitCheck(virtualCode, addCodeLine, function, indentation, XCPMode, accessorObj);
                    break;
            }
        }

        /// <summary>
        /// Gets the information needed for packing IPDUs
        /// </summary>
        /// <param name="kMatrixData">Information about the k-matrix</param>
        /// <param name="LPDUCache">Cache variable for the LPDU</param>
        /// <param name="IPDUCache">Cache variable for the IPDU</param>
        /// <param name="IPDUPosition">Out parameter for the IPDU position</param>
        /// <param name="IPDUUpdateBitPosition">Out parameter for the IPDU update bitposition</param>
        /// <param name="IPDUEndianness">Out parameter for the IPDU's endianness</param>
        /// <param name="accessorObj">BDASAccessors object</param>
        private static void GetIPDUPositions(IKMatrixData kMatrixData, LPDUVariable LPDUCache, FrameVariable IPDUCache, out ushort IPDUPosition, out short IPDUUpdateBitPosition, out EEndianessType IPDUEndianness, BDASAccessors accessorObj)
        {
            // A fixed en-US format provider keeps the numeric conversions of k-matrix values
            // independent of the culture of the machine running the generator.
            IFormatProvider iFormatProvider = CultureInfo.GetCultureInfo("en-US");
            TorneTec.Hbc.Data.IObjectBase lPDU = LPDUCache.RelatedLPDU;
            TorneTec.Hbc.Data.IObjectBase eCUFrame = IPDUCache.RelatedFrame;
            // Maps the ECU-side LPDU and frame to their k-matrix counterparts; Enumerable.First
            // throws InvalidOperationException when a reference has no child, so every cached LPDU
            // and IPDU must be linked into the k-matrix.
            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(lPDU));
            var kMatrixFrameCache = System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(eCUFrame));

            // Defaults used when no shared timing is found: an update-bit position of -1 makes
            // both pack branches skip the update-bit code, and position 0 places the IPDU at the
            // start of the LPDU.
            IPDUUpdateBitPosition = (short)-1;
            IPDUPosition = (ushort)0;
            IPDUEndianness = 0;

            // A timing object that is a child of both the k-matrix frame and the k-matrix LPDU
            // describes where this IPDU sits in this LPDU; the first match wins and the loop
            // stops.
            foreach (var current in accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(kMatrixFrameCache))
            {
                if (System.Linq.Enumerable.Contains(
                        accessorObj.KMatrixLPDUIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(kMatrixLPDUCache), current))
                {
                    // Position and update-bit position are stored as values that must convert
                    // under en-US formatting to short and ushort; a value outside those ranges
                    // makes Convert throw OverflowException.
                    IPDUUpdateBitPosition = System.Convert.ToInt16(
                             accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUUpdateBitPosition.GetValue(current).Value, iFormatProvider);
                    IPDUPosition = System.Convert.ToUInt16(
                       accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUPosition.GetValue(current).Value, iFormatProvider);
                    // Endianness is taken as it is and is not changed; it only steers the
                    // start-bit correction below.
                    IPDUEndianness = accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUEndianess.GetValue(current).Value;
                    // Frame payload length is in bytes and times 8 gives bits; for example, a
                    // 16-byte IPDU gives 128 bits.
                    uint lengthInBits = System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(kMatrixFrameCache).Value, iFormatProvider) * 8u;

                    // The byte position is scaled to bits for CorrectPDUStartBitPosition, which
                    // receives it by ref and may adjust it using the frame length and endianness.
                    // For example, byte 4 becomes bit 32.
                    uint IPDUPositionInBits = System.Convert.ToUInt32(IPDUPosition * 8);
                    RealFrameRelatedAPIBuilder.CorrectPDUStartBitPosition(kMatrixData, ref IPDUPositionInBits, lengthInBits, IPDUEndianness, accessorObj);

                    // Integer division turns the possibly corrected bit position back into whole
                    // bytes and drops any remainder; a corrected bit position of 37 gives byte 4.
                    IPDUPosition = System.Convert.ToUInt16(IPDUPositionInBits / 8u);
                    break;
                }
            }
        }

        /// <summary>
        /// Generates the code for a IPDU to LPDU pack operation
        /// </summary>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="LPDUCache">The LPDU's cache variable</param>
        /// <param name="IPDUCache">The IPDU's cache variable</param>
        /// <param name="IPDUPosition">The IPDU's position in the LPDU</param>
        /// <param name="IPDUUpdateBitPosition">The IPDU's update bit's position in the LPDU</param>
        /// <param name="IPDUEndianness">The endianness of the IPDU</param>
        /// <param name="indentation">The indentation for the new codeline</param>
        /// <param name="accessorObj">BDASAccessors object</param>
        private static void GenerateIPDUToLPDUPack(IKMatrixData kMatrixData, AddCodeLine addCodeLine, LPDUVariable LPDUCache, FrameVariable IPDUCache, ushort IPDUPosition, short IPDUUpdateBitPosition, EEndianessType IPDUEndianness, int indentation, BDASAccessors accessorObj)
        {
            string codeline;
            IFormatProvider iFormatProvider = CultureInfo.GetCultureInfo("en-US");
            // The bit counting policy is read only from the first top node of the cluster and
            // decides below whether the update-bit position is renumbered.
            TorneTec.Hbc.Data.IObjectBase firstNode = System.Linq.Enumerable.First(kMatrixData.Entities.Cluster.TopNodes);
            // Enumerable.First throws if the cluster has no top nodes, so at least one node must
            // exist before packing can be generated.
            EBitCountingPolicyType bitCountingPolicy = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(firstNode).Value;

            // These strings are C member accesses of the form cache identifier, dot, member
            // identifier; the as-casts need the LPDU cache to have the HALdsftcomLPDU data type
            // and the IPDU cache the HALdsftcomFrame type, or the member access throws.
            string lpduName = LPDUCache.Identifier + "." + (LPDUCache.DataType as VirtualFTComCode.HALdsftcomLPDU).Data.Identifier;
            string ipduName = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).Data.Identifier;
            // ipduLength starts as the runtime payload-length member of the IPDU cache and is
            // replaced by a literal only when the copy must be clipped.
            string ipduLength = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PayloadLength.Identifier;
            string ipduUpdate = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
            string ipduUpdateIndirect = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdateIndirect.Identifier;
            // The byte offset is written as a decimal literal into the generated memcpy.
            string ipduPosition = IPDUPosition.ToString(iFormatProvider);

            // The IPDU payload length and the payload length of the enclosing k-matrix LPDU, both
            // in bytes, are looked up again here so the copy length can be checked against the
            // LPDU end.
            TorneTec.Hbc.Data.IObjectBase kMatrixFrameCache =
                System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(IPDUCache.RelatedFrame));
            uint uintPayload = System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(kMatrixFrameCache).Value);

            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(kMatrixFrameCache));
            uint uIntLPDUPayload = System.Convert.ToUInt32(accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(kMatrixLPDUCache).Value);

            // Clips the copy so it ends at the LPDU payload end. For example, a 10-byte IPDU at
            // byte 60 of a 64-byte LPDU gives 70 > 64, so the length becomes the literal 64 - 60 =
            // 4 instead of the runtime payload-length member.
            if (uintPayload + IPDUPosition > uIntLPDUPayload)
            {
                uint uintNewPDULength = uIntLPDUPayload - IPDUPosition;
                ipduLength = uintNewPDULength.ToString();
            }

            // Emits a byte copy of the IPDU data buffer into the LPDU buffer at the IPDU's offset;
            // casting the LPDU buffer to a UInt8 pointer before the addition makes the offset
            // count bytes.
            codeline = "memcpy( " +
                        "(UInt8*)((UInt8*)" + lpduName + " + " +
                        ipduPosition + "), " +
                        ipduName + ", " + ipduLength + ");";

            addCodeLine(codeline, indentation);

            // Only IPDUs with a timing-defined update-bit position get update-bit code. The bit is
            // written inside its own C block, so the nData temporary can be declared again for the
            // next IPDU without a name clash.
            if (IPDUUpdateBitPosition != -1)
            {
                // With saw-tooth bit counting, the stored position is renumbered by
                // ConvertSawtoothVSMonotone before use; under any other policy it is used as
                // stored.
                if (bitCountingPolicy == EBitCountingPolicyType.EBCP_SAW_TOOTH)
                {
                    IPDUUpdateBitPosition = System.Convert.ToInt16(RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(System.Convert.ToUInt32(IPDUUpdateBitPosition)));
                }

                string ipduUpdateBitPosition = IPDUUpdateBitPosition.ToString(iFormatProvider);

                // The post-increment writes the brace at the outer level and indents the block
                // contents one level deeper.
                addCodeLine("{", indentation++);

                VirtualFTComCode.BasicDataType uInt8Type = new VirtualFTComCode.BasicDataType("UInt8", 8);
                Variable ipduUpdateBitTemp = new Variable(uInt8Type, "nData", (int)0);
                codeline = ipduUpdateBitTemp.GetDeclarationString() + ";";
                addCodeLine(codeline, indentation);
                // The IPDU's runtime update flag is narrowed to UInt8 by a C cast so it can be
                // packed as a single bit.
                codeline = ipduUpdateBitTemp + " = (" +
                    ipduUpdateBitTemp.DataType.Identifier + ")" +
                    ipduUpdate + ";";
                addCodeLine(codeline, indentation);


                // Writes nData as one bit (length 1) at the update-bit position of the LPDU
                // buffer.
                codeline = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE(" +
                    lpduName + ", " +
                    ipduUpdateBitTemp + ", " +
                    ipduUpdateBitPosition + ", " +
                    1 + ");";

                addCodeLine(codeline, indentation);

                // The pre-decrement brings the closing brace back to the level of its opening
                // brace.
                addCodeLine("}", --indentation);
            }

            // After packing, both the direct and the indirect update flags of the IPDU are set to
            // 0, so a later pack writes 0 into the update bit unless one of them is set again.
            codeline = ipduUpdate + " = 0;";
            addCodeLine(codeline, indentation);

            codeline = ipduUpdateIndirect + " = 0;";
            addCodeLine(codeline, indentation);

            // When any signal of this IPDU has its own update bit, a call to the IPDU's
            // signal-update-bit set function is emitted with the argument 0, alongside the cleared
            // PDU flags.
            if (FrameRelatedChecker.PduHasSignalsWithUpdateBit(IPDUCache.RelatedFrame, accessorObj))
            {
                string callString = IPDUCache.RelatedSignalUpdateBitSet.GetCallString("0");
                addCodeLine(callString, indentation);
            }
        }


        /// <summary>
        /// Generates the code for the internal packing API used within the LPDU related APIs
        /// </summary>
        /// <param name="virtualCode">FTComCodeProvider instance to be used for the code generation process</param>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="function">The LPDURelatedAPI object to be used for the API generation</param>
        /// <param name="indentation">The indentation for the new codeline</param>
        /// <param name="accessorObj">BDASAccessors object</param>
        private static void GenerateLPDURelatedInternalPackFrame(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, LPDURelatedAPI function, int indentation, BDASAccessors accessorObj)
        {
            var kMatrixData = virtualCode.KMatrixData;
            string codeline;

            // Every IPDU of this LPDU cache is visited twice below, once for each pack_mode
            // branch, and the same position lookup is repeated in each.
            LPDUVariable LPDUCache = function.RelatedLPDUCacheVariable;

            short IPDUUpdateBitPosition;
            ushort IPDUPosition;
            EEndianessType IPDUEndianness;
            bool newLineCreated = false;

            // The function must declare a pack_mode parameter; TryGetValue leaves packMode null
            // otherwise and reading its Identifier then throws.
            function.ParametersCollection.TryGetValue("pack_mode", out Variable packMode);

            // At run time a pack_mode of exactly 1 copies the data and update bits; any other
            // value takes the else branch, which only writes 0 into each update bit.
            codeline = "if( " + packMode.Identifier + " == 1 )";
            addCodeLine(codeline, indentation);

            addCodeLine("{", indentation++);

            // IPDUs are emitted in IPDUVariables order; newLineCreated puts a blank line between
            // two IPDU blocks but not before the first one.
            foreach (FrameVariable IPDU in LPDUCache.IPDUVariables)
            {
                if (newLineCreated)
                {
                    addCodeLine("", indentation);
                }
                newLineCreated = true;

                // Position, update-bit position and endianness are looked up per IPDU, so each
                // IPDU can sit at its own offset within the LPDU.
                GetIPDUPositions(kMatrixData, LPDUCache, IPDU, out IPDUPosition, out IPDUUpdateBitPosition, out IPDUEndianness, accessorObj);

                GenerateIPDUToLPDUPack(kMatrixData, addCodeLine, LPDUCache, IPDU, IPDUPosition, IPDUUpdateBitPosition, IPDUEndianness, indentation, accessorObj);
            }

            // Closes the pack branch and opens the else branch at the same indentation level as
            // the if.
            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);

            // In the else branch no data is copied; every IPDU that has an update-bit position
            // gets a 0 written at that bit.
            foreach (FrameVariable IPDU in LPDUCache.IPDUVariables)
            {
                IFormatProvider iFormatProvider = CultureInfo.GetCultureInfo("en-US");
                TorneTec.Hbc.Data.IObjectBase firstNode = System.Linq.Enumerable.First(kMatrixData.Entities.Cluster.TopNodes);
                EBitCountingPolicyType bitCountingPolicy = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(firstNode).Value;
                string lpduName = LPDUCache.Identifier + "." + (LPDUCache.DataType as VirtualFTComCode.HALdsftcomLPDU).Data.Identifier;
                // Uses the same lookup and saw-tooth renumbering as GenerateIPDUToLPDUPack, so
                // both branches address the same bit of the LPDU buffer.
                GetIPDUPositions(kMatrixData, LPDUCache, IPDU, out IPDUPosition, out IPDUUpdateBitPosition, out IPDUEndianness, accessorObj);


                if (IPDUUpdateBitPosition != -1)
                {
                    if (bitCountingPolicy == EBitCountingPolicyType.EBCP_SAW_TOOTH)
                    {
                        IPDUUpdateBitPosition = System.Convert.ToInt16(RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(System.Convert.ToUInt32(IPDUUpdateBitPosition)));
                    }

                    string ipduUpdateBitPosition = IPDUUpdateBitPosition.ToString(iFormatProvider);

                    addCodeLine("{", indentation++);

                    VirtualFTComCode.BasicDataType uInt8Type = new VirtualFTComCode.BasicDataType("UInt8", 8);
                    Variable ipduUpdateBitTemp = new Variable(uInt8Type, "nData", (int)0);
                    codeline = ipduUpdateBitTemp.GetDeclarationString() + ";";
                    addCodeLine(codeline, indentation);
                    // Here the bit value is the constant 0 instead of the runtime update flag.
                    codeline = ipduUpdateBitTemp + " = 0;";
                    addCodeLine(codeline, indentation);



                    codeline = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE(" +
                        lpduName + ", " +
                        ipduUpdateBitTemp + ", " +
                        ipduUpdateBitPosition + ", " +
                        1 + ");";

                    addCodeLine(codeline, indentation);

                    addCodeLine("}", --indentation);
                }
            }

            // Closes the else branch; the twin update below is emitted after it, so it runs for
            // either pack_mode.
            addCodeLine("}", --indentation);



            // For an LPDU used in both directions, the generated code sets RxUpdate of the twin
            // LPDU cache to 1 after packing. The second-channel twin gets the same only if it
            // exists.
            if (LPDUCache.GlobalDirection == EDirection.BOTH)
            {
                codeline = LPDUCache.TwinLPDU + "." + (LPDUCache.TwinLPDU.DataType as VirtualFTComCode.HALdsftcomLPDU).RxUpdate + " = 1;";
                addCodeLine(codeline, indentation);

                if (LPDUCache.SecondChannelTwinLPDU != null)
                {
                    codeline = LPDUCache.SecondChannelTwinLPDU + "." + (LPDUCache.SecondChannelTwinLPDU.DataType as VirtualFTComCode.HALdsftcomLPDU).RxUpdate + " = 1;";
                    addCodeLine(codeline, indentation);
                }
            }
        }

        /// <summary>
        /// Generates the code for the commit condition check API
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance to be used for the code generation process</param>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="function">The host LPDURelatedAPI object</param>
        /// <param name="indentation">indentation counter in this case</param>
        /// <param name="XCPMode">XCP replay option</param>
        /// <param name="accessorObj">BDASAccessors object</param>
        private static void GenerateLPDURelatedCommitCheck(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, LPDURelatedAPI function, int indentation, bool XCPMode, BDASAccessors accessorObj)
        {
            string codeline;
            LPDUVariable LPDUCache = function.RelatedLPDUCacheVariable;
            // Commit and UpdateBitInBufferIsOne must already be declared as locals of the API, or
            // the indexer throws KeyNotFoundException; both are shared by every IPDU case emitted
            // below.
            Variable commit = function.LocalVariablesCollection["Commit"];

            Variable updateBitInBufferIsOne = function.LocalVariablesCollection["UpdateBitInBufferIsOne"];

            // The two halves of the current cycle counter are passed through to every cyclic
            // timing call emitted below.
            function.ParametersCollection.TryGetValue("curr_cycle_lo_value", out Variable cycleLo);
            function.ParametersCollection.TryGetValue("curr_cycle_hi_value", out Variable cycleHi);
            // Both control variables are declared outside the IPDU loop, so an IPDU that has no
            // such control variable keeps the one found for an earlier IPDU.
            GlobalVariable cycCtrlVar = null;
            GlobalVariable etCtrlVar = null;

            foreach (FrameVariable IPDUVar in LPDUCache.IPDUVariables)
            {
                TorneTec.Hbc.Data.IObjectBase ECUFrame = IPDUVar.RelatedFrame;

                TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache = System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(ECUFrame));
                break;
            }

            // The generated function starts with Commit at 100 and returns it at the end. The TX
            // branches below set it to 1 when an IPDU is sent. Other branches turn 100 into 10
            // when the update-bit flag is set, or set it to 0.
            codeline = commit.Identifier;
            codeline += " = 100;";

            addCodeLine(codeline, indentation);

            // If the LPDU has slot software-enable entries, all IPDU handling is wrapped in a test
            // of the LPDU's CommitEnable member. When that member is not 1, the function returns
            // 100.
            if (LPDUCache.RelatedSlotSWEnable.Count > 0)
            {
                codeline = "if ( ";
                codeline += (LPDUCache) + "." + (LPDUCache.DataType as VirtualFTComCode.HALdsftcomLPDU).CommitEnable.Identifier;
                codeline += " == 1 )";

                addCodeLine(codeline, indentation);
                addCodeLine("{", indentation++);
            }

            foreach (FrameVariable IPDUVar in LPDUCache.IPDUVariables)
            {
                // Each IPDU gets its own C block, so temporaries such as IPDUTMSelector can be
                // declared again for the next IPDU.
                addCodeLine("{", indentation++);
                TorneTec.Hbc.Data.IObjectBase ECUFrame = IPDUVar.RelatedFrame;
                // The object stored in kMatrixLPDUCache is reached from the IPDU's ECU frame; it
                // is passed on as the frame argument of the mode-dependent builder, which climbs
                // from it to its k-matrix LPDU.
                TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache = System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(ECUFrame));

                // If an IPDU has several control variables of one type, the last one in
                // ControlVariables is kept.
                foreach (GlobalVariable globalVar in IPDUVar.ControlVariables)
                {
                    if (globalVar.VariableType == EVariableType.dsftcom_et_tx_enable)
                    {
                        etCtrlVar = globalVar;
                    }
                    if (globalVar.VariableType == EVariableType.dsftcom_cyc_tx_enable)
                    {
                        cycCtrlVar = globalVar;
                    }
                }

                // With a TM selector manipulation, the selector is copied into a local UInt32 and
                // passed by address to the manipulation call, and the switch reads the possibly
                // changed local. Without it, the switch reads the cache member directly.
                if (IPDUVar.RelatedTXPDUTMSelectorManipulationControlVariable != null)
                {
                    string codeLine;
                    VirtualFTComCode.BasicDataType uInt32Type = new VirtualFTComCode.BasicDataType("UInt32", 32);
                    Variable selector = new Variable(uInt32Type, "IPDUTMSelector", (int)0);
                    codeLine = selector.GetDeclarationString() + ";";
                    addCodeLine(codeLine, indentation);

                    codeline = selector.Identifier + " = " + IPDUVar.Identifier + "." + (IPDUVar.DataType as VirtualFTComCode.HALdsftcomFrame).TransmissionModeSelector.Identifier + ";";
                    addCodeLine(codeline, indentation);

                    // indentation is passed by ref, so any level change made by the manipulation
                    // call carries over to the switch.
                    GenerateTMSelectorManipulation(IPDUVar, addCodeLine, selector, ref indentation);
                    codeline = "switch( " + selector.Identifier + " )";
                }
                else
                {
                    codeline = "switch( " + IPDUVar.Identifier + "." + (IPDUVar.DataType as VirtualFTComCode.HALdsftcomFrame).TransmissionModeSelector.Identifier + " )";
                }

                addCodeLine(codeline, indentation);
                addCodeLine("{", indentation++);

                // Transmission mode 0 gets a case only when the k-matrix frame has no multiplexer.
                // Cases 1 and 99 are always emitted, and any other selector value matches no case
                // and leaves Commit unchanged for this IPDU.
                if (!FrameRelatedChecker.HasFrameAMultiplexer(kMatrixLPDUCache, accessorObj))
                {
                    addCodeLine("case 0:", indentation);
                    // Each case body is built one level deeper than its label; indentation is
                    // passed by value, so the following break and label stay aligned.
                    GenerateTransmissionModeDependantTXPart(virtualCode, kMatrixLPDUCache, IPDUVar, 0, addCodeLine, indentation + 1, XCPMode,
                        commit, updateBitInBufferIsOne, cycleLo, cycleHi, cycCtrlVar, etCtrlVar, accessorObj);
                    addCodeLine("break;", indentation);
                }

                addCodeLine("case 1:", indentation);
                GenerateTransmissionModeDependantTXPart(virtualCode, kMatrixLPDUCache, IPDUVar, 1, addCodeLine, indentation + 1, XCPMode,
                    commit, updateBitInBufferIsOne, cycleLo, cycleHi, cycCtrlVar, etCtrlVar, accessorObj);
                addCodeLine("break;", indentation);

                addCodeLine("case 99:", indentation);
                GenerateTransmissionModeDependantTXPart(virtualCode, kMatrixLPDUCache, IPDUVar, 99, addCodeLine, indentation + 1, XCPMode,
                    commit, updateBitInBufferIsOne, cycleLo, cycleHi, cycCtrlVar, etCtrlVar, accessorObj);
                addCodeLine("break;", indentation);

                // The first brace closes the switch, the second the per-IPDU block.
                addCodeLine("}", --indentation);
                addCodeLine("}", --indentation);
            }

            // Closes the CommitEnable block opened before the loop under the same condition.
            if (LPDUCache.RelatedSlotSWEnable.Count > 0)
            {
                addCodeLine("}", --indentation);
            }

            // The returned Commit is 100 if no IPDU branch changed it; otherwise it holds the
            // value the last applying branch wrote.
            codeline = "return ";
            codeline += commit.Identifier;
            codeline += ";";
            addCodeLine(codeline, indentation);
        }

        /// <summary>
        /// Generates the IPDU Update routine for the TX part of the transmission routine(s)
        /// </summary>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="IPDUCache">Host IPDU cache variable</param>
        /// <param name="indentation">CgColleciton indentation</param>
        private static void GenerateIPDUUpdateRoutine(AddCodeLine addCodeLine, FrameVariable IPDUCache, int indentation)
        {
            string codeline;
            // The automatic PDU update enable, PDUUpdate and PDUUpdateIndirect members of the IPDU
            // cache are the three values this routine combines.
            string autoPDUUpdateEnable = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).AutomaticPDUUpdateEnable.Identifier;

            string PDUUpdate = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
            string PDUUpdateIndirect = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdateIndirect.Identifier;

            VirtualFTComCode.BasicDataType uInt32Type = new VirtualFTComCode.BasicDataType("UInt32", 32);
            // The enable is copied into a local so the manipulation call below can overwrite it
            // through its address without touching the cache member.
            Variable autoPDUUpdateBitIn = new Variable(uInt32Type, "AutomaticPDUUpdateBitSetSimulink", (int)0);
            codeline = autoPDUUpdateBitIn.GetDeclarationString() + ";";
            addCodeLine(codeline, indentation);


            codeline = autoPDUUpdateBitIn + " = " + autoPDUUpdateEnable + ";";
            addCodeLine(codeline, indentation);


            // When an update-bit manipulation exists, the indirect copy also requires its
            // SourceSwitch member to be 0.
            if (IPDUCache.RelatedTXPDUUpdateBitManipulationControlVariable != null)
            {
                ManipulationControlVariable mUIpduUpdateBitControlVar = IPDUCache.RelatedTXPDUUpdateBitManipulationControlVariable;
                codeline = "if ( ( " + autoPDUUpdateBitIn.Identifier + " == 0) && ( " +
                    mUIpduUpdateBitControlVar.Identifier +
                    "." + (mUIpduUpdateBitControlVar.DataType as VirtualFTComCode.dsftcomDataElementManipulationControl).SourceSwitch.Identifier + " == 0 ))";
            }
            else
            {
                codeline = "if ( " + autoPDUUpdateBitIn.Identifier + " == 0)";
            }

            addCodeLine(codeline, indentation);
            addCodeLine("{", indentation++);

            // With automatic update off, the update flag takes the indirect value in place of the
            // 1 that GenerateIPDUPack wrote just before.
            codeline = PDUUpdate + " = " + PDUUpdateIndirect + ";";
            addCodeLine(codeline, indentation);



            addCodeLine("}", --indentation);

            // If ConstantEnable of the manipulation data is 1, the manipulation API gets the
            // control struct, the local enable copy and the PDU update flag by address, in that
            // order, and may change the flag after the indirect copy.
            if (IPDUCache.RelatedTXPDUUpdateBitManipulationControlVariable != null)
            {
                ManipulationControlVariable mUIpduUpdateBitControlVar = IPDUCache.RelatedTXPDUUpdateBitManipulationControlVariable;
                ManipulationDataVariable mUIpduUpdateBitDataVar = IPDUCache.RelatedTXPDUUpdateBitManipulationDataVariable;
                DataManipulationAPI DM_IpduUpdateBit = mUIpduUpdateBitDataVar.RelatedManipulationAPIFunction;

                string mUIpduUpdateControl = "&" + mUIpduUpdateBitControlVar.Identifier;
                string mUIpduUpdate = "&" + PDUUpdate;
                string mUIpduUpdateBitReturn = "&" + autoPDUUpdateBitIn.Identifier;


                codeline = "if ( " + mUIpduUpdateBitDataVar.Identifier + "." +
                    (mUIpduUpdateBitDataVar.DataType as VirtualFTComCode.dsftcomPDUUpdateBitManipulationData).ConstantEnable.Identifier + " == 1)";

                addCodeLine(codeline, indentation);
                addCodeLine("{", indentation++);

                DM_IpduUpdateBit.GenerateCall(addCodeLine, indentation, mUIpduUpdateControl, mUIpduUpdateBitReturn, mUIpduUpdate);

                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Generates the code for the IPDU packing routine for IPDUs to be transmitted
        /// </summary>
        /// <param name="virtualCode">FTComCodeProvider instance to be used for the code generation process</param>
        /// <param name="addCodeLine">The delegate used to return created codelines</param>
        /// <param name="indentation">The indentation for the new codeline</param>
        /// <param name="TXFrameCache">The IPDU cache variable to be used</param>
        private static void GenerateIPDUPack(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation, FrameVariable TXFrameCache, bool XCPMode, bool IsTM99, BDASAccessors accessorObj)
        {
            string codeline;

            // With a frame software enable, the pack is gated by the frame's CommitEnable. Outside
            // mode 99 with a TX frame-enable manipulation, the value is copied to
            // IPDUCommitEnable, passed through the manipulation call, and tested for nonzero
            // instead of for exactly 1.
            if (TXFrameCache.RelatedFrameSWEnable != null)
            {
                if (TXFrameCache.RelatedTXFrameEnableManipulationControlVariable != null && !IsTM99)
                {
                    // In TM99 case we will simply copy the evaluated and modified COMMIT enable value of the data manipulation to the frame's 
                    // COMMIT enable value, since "2" is an invalid value within the HAL. So the swEnable check does not need the manipulation.
                    // TM99 manipulation modifies the corresponding swEnable values within the interface.

                    VirtualFTComCode.BasicDataType uInt32Type = new VirtualFTComCode.BasicDataType("UInt32", 32);
                    Variable swEnableTempVar = new Variable(uInt32Type, "IPDUCommitEnable", (int)0);
                    codeline = swEnableTempVar.GetDeclarationString() + ";";
                    addCodeLine(codeline, indentation);

                    codeline = swEnableTempVar + " = " + TXFrameCache.Identifier + "." + (TXFrameCache.DataType as VirtualFTComCode.HALdsftcomFrame).CommitEnable.Identifier + ";";
                    addCodeLine(codeline, indentation);

                    ManipulationControlVariable mUframeEnableControlVar = TXFrameCache.RelatedTXFrameEnableManipulationControlVariable;
                    ManipulationDataVariable mUframeEnableDataVar = TXFrameCache.RelatedTXFrameEnableManipulationDataVariable;

                    DataManipulationAPI DM_frameEnable = mUframeEnableDataVar.RelatedManipulationAPIFunction;

                    string mUframeEnableControl = "&" + mUframeEnableControlVar.Identifier;
                    string mUframeEnable = "&" + swEnableTempVar.Identifier;

                    // The manipulation receives the control struct and the local copy by address,
                    // so it can change only the local enable and never the cache member.
                    DM_frameEnable.GenerateCall(addCodeLine, indentation, mUframeEnableControl, mUframeEnable);

                    codeline = "if( " + swEnableTempVar + " != 0 )";
                    addCodeLine(codeline, indentation);
                }
                else
                {
                    codeline = "if ( ";
                    codeline += (TXFrameCache) + "." + (TXFrameCache.DataType as VirtualFTComCode.HALdsftcomFrame).CommitEnable.Identifier;
                    codeline += " == 1 )";
                    addCodeLine(codeline, indentation);
                }

                // This block is closed after PDUUpdate is set and before
                // GenerateIPDUUpdateRoutine, so the update routine is emitted outside the enable
                // check.
                addCodeLine("{", indentation++);
            }

            // With a frame commit API, packing runs only when the frame's Commit member is 1, and
            // the member is set back to 0 at the end of the same block.
            if (TXFrameCache.RelatedTXFrameCommitAPI != null)
            {
                codeline = "if ( ";
                codeline += (TXFrameCache) + "." + (TXFrameCache.DataType as VirtualFTComCode.HALdsftcomFrame).Commit.Identifier;
                codeline += " == 1 )";
                addCodeLine(codeline, indentation);

                addCodeLine("{", indentation++);
            }

            // The private callers reach this method only outside the XCP-frame case, so this test
            // holds there. The frame pack, raw access, CRC and update-flag steps then follow in
            // that order.
            if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(TXFrameCache.RelatedFrame, accessorObj))
            {
                // The frame pack takes no extra argument, so null is passed for it.
                TXFrameCache.RelatedFramePack.GenerateCall(addCodeLine, indentation, null); //frame pack

                RealRawAccessRelatedBuilder.GenerateRAWTXFunction(addCodeLine, indentation, TXFrameCache); // raw access
                RealCRCRelatedBuilder.GenerateCRCTXFunction(virtualCode, addCodeLine, indentation, TXFrameCache, accessorObj);

                addCodeLine("", indentation);

                string autoPDUUpdatePDUSetIdentifier = TXFrameCache.Identifier + "." + (TXFrameCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;

                // PDUUpdate is set to 1 here; GenerateIPDUUpdateRoutine may then replace it with
                // the indirect value or a manipulated one.
                codeline = autoPDUUpdatePDUSetIdentifier + " = 1;";
                addCodeLine(codeline, indentation);

                if (TXFrameCache.RelatedFrameSWEnable != null)
                {
                    addCodeLine("}", --indentation);
                    addCodeLine("", indentation);
                }

                GenerateIPDUUpdateRoutine(addCodeLine, TXFrameCache, indentation); //frame PDUupdate
            }

            if (TXFrameCache.RelatedTXFrameCommitAPI != null)
            {


                // Clearing Commit after the pack means the same frame is packed again only after
                // its Commit member is set to 1 again.
                codeline = TXFrameCache.Identifier + "." + (TXFrameCache.DataType as VirtualFTComCode.HALdsftcomFrame).Commit.Identifier + " = 0;";
                addCodeLine(codeline, indentation);

                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Generates the code for the TM dependant parts of the LPDURelatedCommitCheck transmission routine
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance to be used for the code generation process</param>
        /// <param name="IPDUCache">The current TX cache variable object</param>
        /// <param name="transmissionMode">the current transmission mode value</param>
        /// <param name="indentation">The indentation count of the API content</param>
        /// <param name="Commit">cache variable for the commit value</param>
        /// <param name="CycleLo">cache variable for the low cycle count value</param>
        /// <param name="CycleHi">cache variable for the high cycle count value</param>
        /// <param name="CycTxCtrlVar">handle for the cyclic transmission control variable</param>
        /// <param name="EtTxCtrlVar">handle for the event transmission control variable</param>
        private static void GenerateTransmissionModeDependantTXPart(VirtualFTComCode.VirtualFTComCode virtualCode, TorneTec.Hbc.Data.IObjectBase ECUFrame, FrameVariable IPDUCache, uint transmissionMode, AddCodeLine addCodeLine, int indentation, bool XCPMode,
            Variable Commit, Variable UpdateBitIsOne, Variable CycleLo, Variable CycleHi, GlobalVariable CycTxCtrlVar, GlobalVariable EtTxCtrlVar, BDASAccessors accessorObj)
        {
            string codeline;

            // ECUFrame here is a k-matrix frame; its parent k-matrix LPDU tells whether the slot
            // is dynamic. Only non-dynamic slots get the update-bit flag and the reset blocks.
            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(ECUFrame));
            bool isDynamic = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDUCache).Value;

            // This brace wraps the whole mode-dependent part and is closed as the last step of the
            // method.
            addCodeLine("{", indentation++);

            // Mode 99 always takes the event path, with IsTM99 true. That skips the frame-enable
            // manipulation in GenerateIPDUPack and is passed on to
            // GenerateEventMuxSwitchCodeCheck.
            bool event_IsTM99 = transmissionMode == 99;
            if (event_IsTM99)
            {
                // Without an event TX control variable, the cyclic one gates event transmission.
                if (EtTxCtrlVar == null)
                {
                    EtTxCtrlVar = CycTxCtrlVar;
                }

                // GenerateEventTxPart leaves its if-block open; closing it here lets the else from
                // GenerateResetUpdateBit attach directly to that if.
                GenerateEventTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne, EtTxCtrlVar, addCodeLine, ref indentation, XCPMode, true, accessorObj);

                addCodeLine("", indentation);

                addCodeLine("}", --indentation);

                if (!isDynamic)
                {
                    GenerateResetUpdateBit(addCodeLine, ref indentation, Commit, UpdateBitIsOne);
                }


                // The cyclic timing check is called with the literal 99 as its mode argument, and
                // only if the IPDU has one.
                if (IPDUCache.RelatedCheckAndChangeCyclicTiming != null)
                {
                    IPDUCache.RelatedCheckAndChangeCyclicTiming.GenerateCall(addCodeLine, indentation, CycleLo.Identifier, CycleHi.Identifier, "99");
                }

                // When commit manipulation is present, the event part opened an extra scope, and
                // it is closed here; the XCP event part opens none.
                if (IPDUCache.RelatedTXFrameCommitManipulationControlVariable != null && !(XCPMode && FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj)))
                {
                    addCodeLine("}", --indentation);
                }
            }
            else
            {
                // Other modes use the triggering type configured for this mode and the sender
                // direction. The three switches below have disjoint case lists, so at most one
                // emits code; a type in none of them leaves only the surrounding braces.
                var TMSpecificFrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(virtualCode.KMatrixData, ECUFrame, IPDUCache, EFrameDirection.SENDER, transmissionMode, accessorObj);
                // For EVENT_SINGLE_THEN_CYCLIC in a static slot, a set update-bit flag turns
                // Commit into 10 and clears the flag before the combined event and cyclic part
                // runs.
                if (TMSpecificFrameTriggeringType == EFrameTriggeringType.EVENT_SINGLE_THEN_CYCLIC && !isDynamic)
                {
                    codeline = "";
                    codeline = "if( " + UpdateBitIsOne.Identifier + " == 1)";
                    addCodeLine(codeline, indentation);
                    addCodeLine("{", indentation++);

                    codeline = Commit.Identifier;
                    codeline += " = 10;";
                    addCodeLine(codeline, indentation);

                    codeline = UpdateBitIsOne.Identifier;
                    codeline += " = 0;";
                    addCodeLine(codeline, indentation);

                    addCodeLine("}", --indentation);
                }

                switch (TMSpecificFrameTriggeringType)
                {
                    // The event-only types follow the mode 99 sequence, with IsTM99 false and the
                    // actual mode number passed to the optional timing call.
                    case EFrameTriggeringType.EVENT_FIFO:
                    case EFrameTriggeringType.EVENT_SINGLE:
                    case EFrameTriggeringType.EVENT_ON_CHANGE:
                    case EFrameTriggeringType.EVENT_WITH_REPETITION:
                        if (EtTxCtrlVar == null)
                        {
                            EtTxCtrlVar = CycTxCtrlVar;
                        }

                        GenerateEventTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne, EtTxCtrlVar, addCodeLine, ref indentation, XCPMode, false, accessorObj);

                        addCodeLine("", indentation);

                        addCodeLine("}", --indentation);

                        if (!isDynamic)
                        {
                            GenerateResetUpdateBit(addCodeLine, ref indentation, Commit, UpdateBitIsOne);
                        }

                        if (IPDUCache.RelatedCheckAndChangeCyclicTiming != null)
                        {
                            IPDUCache.RelatedCheckAndChangeCyclicTiming.GenerateCall(addCodeLine, indentation,
                              CycleLo.Identifier,
                              CycleHi.Identifier,
                              transmissionMode.ToString());
                        }

                        if (IPDUCache.RelatedTXFrameCommitManipulationControlVariable != null && !(XCPMode && FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj)))
                        {
                            addCodeLine("}", --indentation);
                        }
                        break;
                }
                switch (TMSpecificFrameTriggeringType)
                {
                    case EFrameTriggeringType.CYCLIC:
                    case EFrameTriggeringType.CYCLIC_IF_ACTIVE:
                    case EFrameTriggeringType.CYCLIC_ON_CHANGE:
                    case EFrameTriggeringType.CYCLIC_WITH_REPETITION:
                        // GenerateCyclicTxPart closes every block it opens, so the reset else
                        // follows its final if-block; event_IsTM99 is always false in this branch.
                        GenerateCyclicTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne,
                            CycleLo, CycleHi, transmissionMode,
                            CycTxCtrlVar, addCodeLine, indentation, XCPMode, event_IsTM99, accessorObj);

                        if (!isDynamic)
                        {
                            GenerateResetUpdateBit(addCodeLine, ref indentation, Commit, UpdateBitIsOne);
                        }
                        break;
                }
                switch (TMSpecificFrameTriggeringType)
                {
                    case EFrameTriggeringType.CYCLIC_AND_EVENT_FIFO:
                    case EFrameTriggeringType.CYCLIC_AND_EVENT_SINGLE:
                    case EFrameTriggeringType.EVENT_FIFO_THEN_CYCLIC:
                    case EFrameTriggeringType.EVENT_SINGLE_THEN_CYCLIC:
                    case EFrameTriggeringType.CYCLIC_THEN_SINGLE:
                        // The combined types hand over to GenerateEventCyclicTxPart, which emits
                        // its own else for the cyclic part; indentation is passed by value here.
                        GenerateEventCyclicTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne,
                            CycleLo, CycleHi, transmissionMode,
                            EtTxCtrlVar, CycTxCtrlVar, addCodeLine, indentation, XCPMode, event_IsTM99, accessorObj);
                        break;
                }
            }
            // Closes the wrapper block opened at the start of the method.
            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Emits an else block that must directly follow a closed if-block. When Commit is still
        /// 100 and the update-bit flag is 1, it sets Commit to 10 and clears the flag. indentation
        /// is taken by ref but returns to its entry value.
        /// </summary>
        private static void GenerateResetUpdateBit(AddCodeLine addCodeLine, ref int indentation,
                    Variable Commit, Variable UpdateBitIsOne)
        {
            string codeline = "";
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);

            codeline = "if( " + Commit.Identifier + " == 100 &&" +
                " " + UpdateBitIsOne.Identifier + " == 1)";

            addCodeLine(codeline, indentation);
            addCodeLine("{", indentation++);
            codeline = Commit.Identifier;
            codeline += " = 10;";
            addCodeLine(codeline, indentation);
            codeline = UpdateBitIsOne.Identifier;
            codeline += " = 0;";
            addCodeLine(codeline, indentation);
            addCodeLine("}", --indentation);

            addCodeLine("}", --indentation);
        }

        /// <summary>
        /// Generates the TM selector manipulation functionality required by transmit LPDURelatedCommitCheck API functions
        /// </summary>
        /// <param name="IPDUCache">FrameVariable object of the IPDU instance for the code to be generated for</param>
        /// <param name="addCodeLine">AddCodeLine delegate for the workspace</param>
        /// <param name="IPDUTMSelector">TM selector variable instance</param>
        /// <param name="indentation">The current indentation count within the API context</param>
        private static void GenerateTMSelectorManipulation(FrameVariable IPDUCache, AddCodeLine addCodeLine, Variable IPDUTMSelector, ref int indentation)
        {
            // The control struct and the local selector are passed by address, so the manipulation
            // call can rewrite the selector before the switch reads it. indentation is taken by
            // ref but not changed here.
            ManipulationControlVariable mUselectorControlVar = IPDUCache.RelatedTXPDUTMSelectorManipulationControlVariable;
            ManipulationDataVariable mUselectorDataVar = IPDUCache.RelatedTXPDUTMSelectorManipulationDataVariable;
            DataManipulationAPI DM_selector = mUselectorDataVar.RelatedManipulationAPIFunction;

            string mUselectorControl = "&" + mUselectorControlVar.Identifier;
            string mUselector = "&" + IPDUTMSelector.Identifier;

            DM_selector.GenerateCall(addCodeLine, indentation, mUselectorControl, mUselector);
        }

        /// <summary>
        /// Generates the TX part of the TM dependant part
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance to be used for the code generation process</param>
        /// <param name="IPDUCache">The candidate FrameVariable object</param>
        /// <param name="addCodeLine">AddCodeLine delegate instance</param>
        /// <param name="indentation">Indentation count for this particular block</param>
        /// <param name="Commit">Variable which contains the commit value for the given frame of the PDU within an LPDU</param>
        /// <param name="UpdateBitIsOne">Variable which contains the updatebit(s) for the given frame of the PDU within an LPDU</param>
        /// <param name="EtTxCtrlVar">TM dependant event control object</param>
        private static void GenerateEventTxPart(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable IPDUCache,
            Variable Commit, Variable UpdateBitIsOne,
            GlobalVariable EtTxCtrlVar, AddCodeLine addCodeLine, ref int indentation, bool XCPMode, bool IsTM99, BDASAccessors accessorObj)
        {
            string codeline;

            // codeline1 is the frame's Commit member and codeline3 its TxStatus member; both are
            // used again when the transmit block is filled.
            string codeline1 = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).Commit.Identifier;
            string codeline3 = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).TxStatus.Identifier;

            TorneTec.Hbc.Data.IObjectBase eCUFrame = IPDUCache.RelatedFrame;
            TorneTec.Hbc.Data.IObjectBase kMatrixFrameCache =
                System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(eCUFrame));
            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(kMatrixFrameCache));
            // Only static slots set the update-bit flag below; dynamic slots leave it untouched.
            bool isDynamic = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDUCache).Value;

            // For an XCP frame in XCP mode, GenerateXCPTXPart supplies the software-enable
            // variable, and the block only sets PDUUpdate, TxStatus and the shared flags without
            // packing the frame. The opened if-block is left for the caller to close.
            if (XCPMode && FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj))
            {
                Variable swEnable = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, IPDUCache, ref indentation, 0, accessorObj);

                codeline = "if ( " + swEnable + " == 1 && ";
                codeline += EtTxCtrlVar.Identifier + " == 1 )";

                addCodeLine(codeline, indentation);

                addCodeLine("{", indentation++);

                codeline = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
                addCodeLine(codeline + " = 1;", indentation);

                codeline = codeline3 + " = DSFTCOM_DYN_FRAME_WAITING_FOR_TX;";
                addCodeLine(codeline, indentation);

                codeline = Commit.Identifier + " = 1;";
                addCodeLine(codeline, indentation);

                if (!isDynamic)
                {
                    codeline = UpdateBitIsOne.Identifier + " = 1;";
                    addCodeLine(codeline, indentation);
                }
            }
            else
            {
                // With a frame commit manipulation, an extra scope holds IPDUCommit, a copy of the
                // frame's Commit member. PDUUpdate is cleared, the mux checks are emitted, and the
                // manipulation may change IPDUCommit through its address before it is tested for
                // nonzero. The extra scope stays open.
                if (IPDUCache.RelatedTXFrameCommitManipulationControlVariable != null)
                {
                    addCodeLine("{", indentation++);

                    VirtualFTComCode.BasicDataType uInt32Type = new VirtualFTComCode.BasicDataType("UInt32", 32);
                    Variable eventFifoTempSWEnable = new Variable(uInt32Type, "IPDUCommit", (int)0);
                    codeline = eventFifoTempSWEnable.GetDeclarationString() + ";";
                    addCodeLine(codeline, indentation);

                    codeline = eventFifoTempSWEnable + " = " + IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).Commit.Identifier + ";";
                    addCodeLine(codeline, indentation);

                    codeline = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
                    addCodeLine(codeline + " = 0;", indentation);

                    ManipulationControlVariable mUiFrameCommitControlVar = IPDUCache.RelatedTXFrameCommitManipulationControlVariable;
                    ManipulationDataVariable mUiFrameCommitDataVar = IPDUCache.RelatedTXFrameCommitManipulationDataVariable;
                    DataManipulationAPI DM_commitControl = mUiFrameCommitDataVar.RelatedManipulationAPIFunction;

                    string mUiFrameCommitControl = "&" + mUiFrameCommitControlVar.Identifier;
                    string mUiFrameCommit = "&" + eventFifoTempSWEnable.Identifier;

                    TorneTec.Hbc.Data.IObjectBase Frame = IPDUCache.RelatedFrame;

                    // Both mux-check helpers take indentation by ref, so any level change they
                    // make moves the lines that follow.
                    RealDataManipulationLayerBuilder.GenerateEventMuxSwitchCodeCheck(virtualCode.KMatrixData, Frame, IPDUCache, addCodeLine, mUiFrameCommitDataVar, ref indentation,
                        IsTM99, accessorObj);

                    ManipulationDataVariable mUiFrameEnableDataVar = IPDUCache.RelatedTXFrameEnableManipulationDataVariable;
                    RealDataManipulationLayerBuilder.GenerateCyclicMuxSwitchCodeCheck(virtualCode.KMatrixData, Frame, IPDUCache, addCodeLine, mUiFrameEnableDataVar,
                       ref indentation, accessorObj);

                    DM_commitControl.GenerateCall(addCodeLine, indentation, mUiFrameCommitControl, mUiFrameCommit);

                    codeline = "if( " + eventFifoTempSWEnable + " != 0 && ";
                    codeline += EtTxCtrlVar.Identifier + " == 1 )";
                    addCodeLine(codeline, indentation);
                }
                else
                {
                    // Without a manipulation, the gate is the frame's Commit member being exactly
                    // 1 together with the event control variable being 1.
                    codeline = "if( " + codeline1 + " == 1 && ";
                    codeline += EtTxCtrlVar.Identifier + " == 1 )";
                    addCodeLine(codeline, indentation);
                }

                // The transmit block marks TxStatus as waiting, packs the frame, clears the
                // frame's Commit member, sets the shared Commit to 1, and sets the update-bit flag
                // for static slots. The block is left open for the caller.
                addCodeLine("{", indentation++);

                codeline = codeline3 + " = DSFTCOM_DYN_FRAME_WAITING_FOR_TX;";
                addCodeLine(codeline, indentation);
                GenerateIPDUPack(virtualCode, addCodeLine, indentation, IPDUCache, XCPMode, IsTM99, accessorObj);
                codeline = codeline1 + " = 0;";
                addCodeLine(codeline, indentation);
                codeline = Commit.Identifier + " = 1;";
                addCodeLine(codeline, indentation);

                if (!isDynamic)
                {
                    codeline = UpdateBitIsOne.Identifier + " = 1;";
                    addCodeLine(codeline, indentation);
                }
            }
        }



        /// <summary>
        /// Generates the TX part of the TM dependant part
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance to be used for the code generation process</param>
        /// <param name="IPDUCache">The candidate FrameVariable object</param>
        /// <param name="addCodeLine">AddCodeLine delegate instance</param>
        /// <param name="indentation">Indentation count for this particular block</param>
        /// <param name="Commit">Variable which contains the commit value for the given frame of the PDU within an LPDU</param>
        /// <param name="UpdateBitIsOne">Variable which contains the updatebit(s) for the given frame of the PDU within an LPDU</param>
        /// <param name="CycTxCtrlVar">TM dependant cyclic control object</param>
        private static void GenerateCyclicTxPart(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable IPDUCache,
            Variable Commit, Variable UpdateBitIsOne,
            Variable CycleLo, Variable CycleHi, uint TransmissionMode,
            GlobalVariable CycTxCtrlVar, AddCodeLine addCodeLine, int indentation, bool XCPMode, bool IsTM99, BDASAccessors accessorObj)
        {
            string codeline;
            // isDynamic is read from the k-matrix LPDU above the frame and chooses the argument 1
            // (dynamic) or 2 (static) for the XCP TX part below.
            bool isDynamic = false;

            TorneTec.Hbc.Data.IObjectBase eCUFrameCache = IPDUCache.RelatedFrame;
            TorneTec.Hbc.Data.IObjectBase kMatrixFrameCache =
                System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(eCUFrameCache));
            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(kMatrixFrameCache));
            isDynamic = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDUCache).Value;


            if (XCPMode && FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj))
            {
                Variable swEnable;
                if (isDynamic)
                {
                    swEnable = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, IPDUCache, ref indentation, 1, accessorObj);
                }
                else
                {
                    swEnable = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, IPDUCache, ref indentation, 2, accessorObj);
                }

                // In XCP mode the frame is not packed; the enable and cyclic control variables
                // only set PDUUpdate and the shared flags.
                codeline = "if ( " + swEnable + " == 1 && ";
                codeline += CycTxCtrlVar.Identifier + " == 1 )";

                addCodeLine(codeline, indentation);

                addCodeLine("{", indentation++);

                codeline = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
                addCodeLine(codeline + " = 1;", indentation);

                codeline = Commit.Identifier + " = 1;";
                addCodeLine(codeline, indentation);

                if (!isDynamic)
                {
                    codeline = UpdateBitIsOne.Identifier + " = 1;";
                    addCodeLine(codeline, indentation);

                }

                addCodeLine("}", --indentation);
            }
            else
            {
                // PDUUpdate is cleared first, so a cycle in which the timing check fails leaves it
                // at 0.
                codeline = IPDUCache.Identifier + "." + (IPDUCache.DataType as VirtualFTComCode.HALdsftcomFrame).PDUUpdate.Identifier;
                addCodeLine(codeline + " = 0;", indentation);

                codeline = "if( " + CycTxCtrlVar.Identifier + " == 1 )";
                addCodeLine(codeline, indentation);
                addCodeLine("{", indentation++);

                // In a static slot with cyclic sending enabled, a Commit still at 100 drops to 0
                // before the timing check runs, so the reset blocks of later IPDUs no longer see
                // 100.
                if (!isDynamic)
                {
                    codeline = "if( " + Commit.Identifier + " == 100) ";
                    addCodeLine(codeline, indentation);
                    addCodeLine("{", indentation++);
                    codeline = Commit.Identifier;
                    codeline += " = 0;";
                    addCodeLine(codeline, indentation);
                    addCodeLine("}", --indentation);
                }

                // The cyclic mux check is emitted only when the ECU frame has a multiplexer and a
                // TX frame-enable manipulation data variable exists.
                if (FrameRelatedChecker.HasFrameAMultiplexer(eCUFrameCache, accessorObj))
                {
                    ManipulationDataVariable mUiFrameEnableDataVar = IPDUCache.RelatedTXFrameEnableManipulationDataVariable;
                    if (mUiFrameEnableDataVar != null)
                    {
                        RealDataManipulationLayerBuilder.GenerateCyclicMuxSwitchCodeCheck(virtualCode.KMatrixData, eCUFrameCache, IPDUCache, addCodeLine, mUiFrameEnableDataVar, ref indentation, accessorObj);
                    }
                }

                // The timing check is used as an expression: its call string with every semicolon
                // removed, compared to 1. The frame is packed only in cycles the check accepts,
                // and this path requires the IPDU to have a timing function.
                codeline = "if( " + IPDUCache.RelatedCheckAndChangeCyclicTiming.GetCallString(CycleLo.Identifier, CycleHi.Identifier, TransmissionMode.ToString()).ToString().Replace(";", "") + " == 1 )";
                addCodeLine(codeline, indentation);
                addCodeLine("{", indentation++);
                GenerateIPDUPack(virtualCode, addCodeLine, indentation, IPDUCache, XCPMode, IsTM99, accessorObj);

                // Commit becomes 1 only inside the accepted-cycle block; a rejected cycle keeps
                // whatever value it had before.
                codeline = Commit.Identifier + " = 1;";
                addCodeLine(codeline, indentation);

                if (!isDynamic)
                {
                    codeline = UpdateBitIsOne.Identifier + " = 1;";
                    addCodeLine(codeline, indentation);

                }

                // The first brace closes the timing block, the second the cyclic-control block;
                // the method ends with no open block.
                addCodeLine("}", --indentation);

                addCodeLine("}", --indentation);
            }
        }

        /// <summary>
        /// Generates the EventCyclicTxPart for a given TransmissionMode with included XCP data access functionality
        /// </summary>
        /// <param name="virtualCode">VirtualFTComCode instance to be used for the code generation process</param>
        /// <param name="IPDUCache">The TX FrameVariable object</param>
        /// <param name="addCodeLine">The AddCodeLine delegate</param>
        /// <param name="indentation">The current indentation count</param>
        /// <param name="Commit">The commit variable</param>
        /// <param name="UpdateBitIsOne">The update bit variable</param>
        /// <param name="CycleLo">The cycle count low value</param>
        /// <param name="CycleHi">The cycle count high value</param>
        /// <param name="TransmissionMode">The current TM value</param>
        /// <param name="CycTxCtrlVar">Cyclic tranmission control variable</param>
        /// <param name="EtTxCtrlVar">Event transmission control variable</param>
        /// <param name="XCPMode">Adapt data access APIs for XCP replay</param>
        private static void GenerateEventCyclicTxPart(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable IPDUCache,
            Variable Commit, Variable UpdateBitIsOne,
            Variable CycleLo, Variable CycleHi, uint TransmissionMode,
            GlobalVariable EtTxCtrlVar, GlobalVariable CycTxCtrlVar,
            AddCodeLine addCodeLine, int indentation, bool XCPMode, bool IsTM99, BDASAccessors accessorObj)
        {
            TorneTec.Hbc.Data.IObjectBase eCUFrame = IPDUCache.RelatedFrame;

            TorneTec.Hbc.Data.IObjectBase kMatrixFrameCache =
                System.Linq.Enumerable.First(accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(eCUFrame));
            TorneTec.Hbc.Data.IObjectBase kMatrixLPDUCache =
                System.Linq.Enumerable.First(accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(kMatrixFrameCache));
            bool isDynamic = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(kMatrixLPDUCache).Value;

            // In the XCP case only the event part is emitted and its if-block closed; no timing
            // call and no cyclic else follow.
            if (XCPMode && FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj))
            {
                GenerateEventTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne,
                    EtTxCtrlVar, addCodeLine, ref indentation, XCPMode, false, accessorObj);

                addCodeLine("}", --indentation);
            }
            else
            {
                // Outside XCP mode, the event if-block ends with the timing call and is closed,
                // and an else block holds the cyclic part, so the cyclic path runs only when the
                // event condition fails.
                GenerateEventTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne,
                    EtTxCtrlVar, addCodeLine, ref indentation, XCPMode, false, accessorObj);

                addCodeLine("", indentation);

                // Unlike the event-only path, this call has no null check, so every combined
                // triggering type requires the IPDU to have a timing function.
                IPDUCache.RelatedCheckAndChangeCyclicTiming.GenerateCall(addCodeLine, indentation, CycleLo.Identifier, CycleHi.Identifier, TransmissionMode.ToString());

                addCodeLine("}", --indentation);

                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);

                GenerateCyclicTxPart(virtualCode, IPDUCache, Commit, UpdateBitIsOne,
                    CycleLo, CycleHi, TransmissionMode,
                    CycTxCtrlVar, addCodeLine, indentation, XCPMode, IsTM99, accessorObj);

                // The reset else attaches to the last if-block of the cyclic part, inside the
                // outer else.
                if (!isDynamic)
                {
                    GenerateResetUpdateBit(addCodeLine, ref indentation, Commit, UpdateBitIsOne);
                }
                addCodeLine("}", --indentation);

                // Closes the extra scope that GenerateEventTxPart opened for a commit
                // manipulation; closing it after the else block keeps that else in the same scope
                // as its if.
                if (IPDUCache.RelatedTXFrameCommitManipulationControlVariable != null)
                {
                    addCodeLine("}", --indentation);
                }
            }
        }
    }
}
