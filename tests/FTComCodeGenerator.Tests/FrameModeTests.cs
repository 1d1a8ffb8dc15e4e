/*
 * Checks the generator in frame mode: message APIs, frame caches and the task body built from
 * frame_mode.json. It also covers per-signal pack and unpack code by type, length and byte order,
 * update bits, 64-bit invalid values and cyclic repetitive triggering. The unchanged project is
 * generated once and shared through a lazily filled static property, while tests that edit the
 * JSON generate their own run. Two theories instead build small graphs from inline JSON and call
 * builder helpers directly: one corrects start bit positions, the other picks a frame's triggering
 * type.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Linq;
    using HostStubs;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FTComCodeGenerator;
    using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder;
    using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder;
    using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
    using TorneTec.Hbc.Data;
    using Xunit;

    public class FrameModeTests
    {
        /// <summary>
        /// Run of the unchanged frame_mode.json, filled on first use by FrameMode and reused by
        /// every test that reads it.
        /// </summary>
        private static GeneratorRun frameMode;

        private static GeneratorRun FrameMode
        {
            get { return frameMode ?? (frameMode = GeneratorRun.Generate("frame_mode.json")); }
        }

        [Fact]
        public void FrameModeProjectGivesMessagesFramesAndTaskBody()
        {
            GeneratorRun run = FrameMode;

            Assert.Contains("dsftcomMsgStatus dsftcom_msg_send_Speed( dsftcomSpeedCodedType* pData )", run.Files["Gateway_ftcl_msg_api.c"]);
            Assert.Contains("dsftcomMsgStatus dsftcom_msg_receive_Temp( dsftcomTempCodedType* pData )", run.Files["Gateway_ftcl_msg_api.c"]);
            Assert.Contains("dsftcomFrame FrameCache_10_0_1_out;", run.Files["Gateway_ftcl.c"]);
            Assert.Contains("dsftcom_dyn_et_tx_commit_10_0_1( UInt32 BufferCheckEnable )", run.Files["Gateway_ftcl_api.c"]);
            Assert.Contains("dsftcom_rx_frame_stat_get_20_0_1( void )", run.Files["Gateway_ftcl_api.c"]);
            Assert.Contains("#define DATA_CONSISTENCY_CHECK", run.Files["Gateway_ftcl.h"]);
            Assert.Contains("Project Name  : FrameModeDemo", run.Files["Gateway_ftcl.h"]);

            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("dsftcom_pack_frame_10_0_1( );", task);
            Assert.Contains("DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 0, FrameCache_10_0_1_out.data", task);
            Assert.Contains("DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 1, FrameCache_70_0_1_out.data, 70", task);
            Assert.Contains("DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( FrameCache_20_0_1_in.data, nData, 0, 32 );", task);
            foreach (string file in run.Files.Values)
            {
                // In every generated file the number of opening braces must equal the number of
                // closing braces.
                Assert.Equal(file.Count(c => c == '{'), file.Count(c => c == '}'));
            }
        }

        /// <summary>
        /// Each row gives the function holding the signal's code, the nData declaration in its
        /// block, the line copying between nData and the signal value, and the macro tail with
        /// cache, offset and length. Torque and Distance use the CACHEBE form and the others use
        /// CACHELE.
        /// </summary>
        [Theory]
        [InlineData("dsftcom_pack_frame_10_0_1", "Speed", "UInt16 nData;", "nData = ( UInt16 )dsftcom_Speed.value;", "CACHELE( FrameCache_10_0_1_out.data, nData, 0, 16 );")]
        [InlineData("dsftcom_pack_frame_10_0_1", "Torque", "Int16 nData;", "nData = ( Int16 )dsftcom_Torque.value;", "CACHEBE( FrameCache_10_0_1_out.data, nData, 20, 12 );")]
        [InlineData("dsftcom_pack_frame_70_0_1", "Position", "UInt32 nData;", "nData = ( UInt32 )dsftcom_Position.value;", "CACHELE( FrameCache_70_0_1_out.data, nData, 0, 32 );")]
        [InlineData("dsftcom_pack_frame_70_0_1", "Energy", "UInt64 nData;", "memcpy( &nData, dsftcom_Energy.value, sizeof( nData ) );", "CACHELE( FrameCache_70_0_1_out.data, nData, 64, 64 );")]
        [InlineData("dsftcom_task_5ms", "Temp", "Float32 nData;", "dsftcom_Temp.value = ( Float32 )nData;", "CACHELE( FrameCache_20_0_1_in.data, nData, 0, 32 );")]
        [InlineData("dsftcom_task_5ms", "Level", "Int8 nData;", "nIntData <<= 2;", "CACHELE( FrameCache_20_0_1_in.data, nData, 32, 6 );")]
        [InlineData("dsftcom_task_5ms", "Distance", "UInt64 nData;", "DSFRAL_COPY64TOARR8( &nData, dsftcom_Distance.value );", "CACHEBE( FrameCache_20_0_1_in.data, nData, 64, 64 );")]
        public void SignalIsPackedAndUnpackedByItsTypeLengthAndByteOrder(string function, string signal, string declaration, string copy, string macro)
        {
            string body = FrameMode.Function(function);
            // Cuts out the signal's block: from the quoted name back to the last #ifdef, then back
            // to the last brace before it. The cut then runs forward to the first brace line after
            // PACK_MESSAGE, which also matches UNPACK_MESSAGE, and the + 1 keeps that brace.
            int start = body.IndexOf("\"dsftcom_" + signal + "\"");
            string block = body.Substring(body.LastIndexOf("{", body.LastIndexOf("#ifdef", start)));
            block = block.Substring(0, block.IndexOf("}\n", block.IndexOf("PACK_MESSAGE")) + 1);

            Assert.Contains(declaration, block);
            // The copy line is searched in the whole body, not just the cut block.
            Assert.Contains(copy, body);
            // Pack functions need _MESSAGE_TO_FRAME_ and the task needs _MESSAGE_FROM_FRAME_. For
            // Speed this gives _MESSAGE_TO_FRAME_CACHELE( FrameCache_10_0_1_out.data, nData, 0, 16
            // );.
            Assert.Contains("_MESSAGE_" + (function.StartsWith("dsftcom_pack") ? "TO" : "FROM") + "_FRAME_" + macro, block);
        }

        [Fact]
        public void PackOfInternallyReceivedFrameStaysOneFunctionWithTransmissionModes()
        {
            // Transmission mode 1 of the frame is EventRepeating: the pack function must not be closed early.
            string pack = FrameMode.Function("dsftcom_pack_frame_30_0_1");

            Assert.Contains("DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE( FrameCache_30_0_1_out.data, nData, 0, 8 );", pack);
            // Carriage returns are removed so the check holds for either line ending. The body
            // must end with the rx_update write and a single closing brace.
            Assert.EndsWith("\tFrameCache_30_0_1_in.rx_update = 1;\n}", pack.Replace("\r", ""));
        }

        [Fact]
        public void CyclicRepetitiveFrameIsSentByTheTask()
        {
            GeneratorRun run = GeneratorRun.GenerateChanged("frame_mode.json", project =>
            {
                // Both transmission mode timings of the frame become FTCom_Cyclic_Repetitive, and
                // the task must still copy frame 10_0_1 to the CNI buffer.
                GeneratorRun.Node(project, "kTmEngineData_0")["attributes"]["FrameTriggeringType"] = "FTCom_Cyclic_Repetitive";
                GeneratorRun.Node(project, "kTmEngineData_1")["attributes"]["FrameTriggeringType"] = "FTCom_Cyclic_Repetitive";
            });

            Assert.Contains("DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 0, FrameCache_10_0_1_out.data", run.Function("dsftcom_task_5ms"));
        }

        [Fact]
        public void UnsignedSixtyFourBitInvalidValueAboveTheSignedRangeIsSplitIntoItsHalves()
        {
            GeneratorRun run = GeneratorRun.GenerateChanged("frame_mode.json", project =>
            {
                // 18446744073709551615 is 2^64 - 1, above the Int64 range. The task must compare
                // against it split into halves: low is 4294967295 (0xFFFFFFFF), and high is the
                // same 32 bits written as (UInt32)-1.
                GeneratorRun.Node(project, "kCodingUINT64_64")["attributes"]["InvalidValueCorrectness"] = true;
                GeneratorRun.Node(project, "kCodingUINT64_64")["attributes"]["CalculatedCodedInvalidValue"] = "18446744073709551615";
                GeneratorRun.Node(project, "sDistance")["attributes"]["ValidityPort"] = true;
            });

            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("n64bitData.low = (UInt32)4294967295;\n\t\t\t\t\tn64bitData.high = (UInt32)-1;\n\t\t\t\t\tif ( DSFRAL_COMPAREARR8WITH64(rg64bitDataArray, &n64bitData) )", task);
        }

        /// <summary>The update bit is read whether the value is sign-extended (Level, 6 bits in Int8) or not (Temp).</summary>
        [Theory]
        [InlineData("Level", "kILevel", "nIntData >>= 2;\n\t\t\t\t\tdsftcom_Level.value = ( Int8 )nIntData;\n")]
        [InlineData("Temp", "kITemp", "dsftcom_Temp.value = ( Float32 )nData;\n")]
        public void ReceivedSignalReadsItsUpdateBitAfterItsValue(string signal, string instance, string valueStored)
        {
            // Puts the instance's update bit at 40. The expected text stores the value first, then
            // reads one bit at offset 40 into update_bit_value. For Level the value is stored
            // after the right shift by 2, which is 8 bits of Int8 minus its 6 bits.
            GeneratorRun run = GeneratorRun.GenerateChanged("frame_mode.json", project => GeneratorRun.Node(project, instance)["attributes"]["UpdateBitPosition"] = 40);

            Assert.Contains(valueStored + "\t\t\t\t\t{\n\t\t\t\t\t\tUInt8 nData;\n\t\t\t\t\t\tDSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( FrameCache_20_0_1_in.data, nData, 40, 1);\n\t\t\t\t\t\tdsftcom_" + signal + ".update_bit_value = (UInt32) nData;", run.Function("dsftcom_task_5ms"));
        }

        /// <summary>
        /// Each row ends with the start bit, the length and the corrected start bit. FIBEX 2.0.1
        /// Monotone moves big-endian 24 of length 12 to 20 and keeps little-endian 24. Sawtooth
        /// moves little-endian 19 to 13 and keeps big-endian 19, FIBEX 3.0.0 moves 19 to 20, and
        /// AUTOSAR keeps 19.
        /// </summary>
        [Theory]
        [InlineData("FIBEX", "2.0.1", "Monotone", "Big", 24u, 12u, 20u)]
        [InlineData("FIBEX", "2.0.1", "Monotone", "Little", 24u, 12u, 24u)]
        [InlineData("FIBEX", "2.0.1", "Sawtooth", "Little", 19u, 8u, 13u)]
        [InlineData("FIBEX", "2.0.1", "Sawtooth", "Big", 19u, 8u, 19u)]
        [InlineData("FIBEX", "3.0.0", "Monotone", "Little", 19u, 8u, 20u)]
        [InlineData("AUTOSAR", "4.0", "Monotone", "Big", 19u, 8u, 19u)]
        public void StartBitIsCorrectedByFormatBitCountingAndByteOrder(string format, string version, string policy, string endianess, uint position, uint length, uint expected)
        {
            // The graph holds only a root with the file format and version and a cluster with the
            // bit counting policy.
            BusGraph graph = GeneratorRun.Graph("{\"kMatrix\": [{\"id\": \"root\", \"entity\": \"Root\", \"attributes\": {\"ECUNetworkFileFormat\": \"" + format + "\", \"ECUNetworkFileVersion\": \"" + version + "\"}},"
                + "{\"id\": \"cluster\", \"entity\": \"Cluster\", \"attributes\": {\"BitCountingPolicy\": \"" + policy + "\"}}]}");

            // position is passed by ref and holds the corrected value afterwards.
            RealFrameRelatedAPIBuilder.CorrectStartBitPosition(graph.KMatrixData, ref position, length, (EEndianessType)System.Enum.Parse(typeof(EEndianessType), endianess), GeneratorRun.Accessors(graph));

            Assert.Equal(expected, position);
        }

        /// <summary>
        /// An empty timings list keeps the frame's own CYCLIC. Modes 0 and 1 together give mode 1's
        /// FTCom_Status, mode 0 alone gives FTCom_Cyclic, and a lone mode 2 timing gives
        /// NotDynamic.
        /// </summary>
        [Theory]
        [InlineData("", "CYCLIC")]
        [InlineData("[\"m0\", \"m1\"]", "FTCom_Status")]
        [InlineData("[\"m0\"]", "FTCom_Cyclic")]
        [InlineData("[\"other\"]", "NotDynamic")]
        public void TriggeringTypeComesFromTransmissionModeOneThenZeroElseFromTheFrame(string timings, string expected)
        {
            // The declaration node and the frame's link to it are added only when timings is
            // non-empty.
            string declaration = timings.Length == 0 ? "" : ", {\"id\": \"tm\", \"entity\": \"TransmissionModeDeclaration\", \"relations\": {\"IsParentOfKMatrixTransmissionModeTiming\": " + timings + "}}";
            BusGraph graph = GeneratorRun.Graph("{\"busCfg\": [{\"id\": \"frame\", \"entity\": \"Frame\", \"relations\": {\"ECUFrameRef\": [\"kFrame\"]}}],"
                + "\"kMatrix\": [{\"id\": \"kFrame\", \"entity\": \"Frame\", \"attributes\": {\"FrameTriggeringType\": \"CYCLIC\"}, \"relations\": {\"IsChildOfKMatrixLPDU\": [\"lpdu\"]"
                + (timings.Length == 0 ? "" : ", \"IsParentOfKMatrixTransmissionModeDeclaration\": [\"tm\"]") + "}},"
                + "{\"id\": \"lpdu\", \"entity\": \"LPDU\", \"attributes\": {\"IsDynamicFlexRayFrame\": false}},"
                + "{\"id\": \"m0\", \"entity\": \"TransmissionModeTiming\", \"attributes\": {\"TransmissionMode\": 0, \"FrameTriggeringType\": \"FTCom_Cyclic\"}},"
                + "{\"id\": \"m1\", \"entity\": \"TransmissionModeTiming\", \"attributes\": {\"TransmissionMode\": 1, \"FrameTriggeringType\": \"FTCom_Status\"}},"
                + "{\"id\": \"other\", \"entity\": \"TransmissionModeTiming\", \"attributes\": {\"TransmissionMode\": 2, \"FrameTriggeringType\": \"ST\"}}" + declaration + "]}");
            BDASAccessors accessors = GeneratorRun.Accessors(graph);
            // The bus configuration frame refers to the KMatrix frame through ECUFrameRef; the
            // first is wrapped in a FrameVariable and the second is passed as kFrame.
            IObjectBase frame = graph.BusCfgData.Entities.Frame.TopNodes.First();
            IObjectBase kFrame = graph.KMatrixData.Entities.Frame.TopNodes.First();

            EFrameTriggeringType type = FrameRelatedChecker.GetFrameTriggeringType(graph.KMatrixData, kFrame, new FrameVariable(null, "FrameCache", 0, frame, accessors), EFrameDirection.TX, accessors);

            Assert.Equal(expected, type.ToString());
        }
    }
}
