/*
 * Checks code generated for PDU mode samples, where IPDU frame caches are packed into LPDU caches.
 * The checks cover the LPDU cache declarations, the byte offsets in the pack function, the commit
 * condition check, and the task copies into and out of the LPDU caches. Variants edit a temporary
 * project copy to move an IPDU or its update bit, to change a triggering type, or to make an IPDU
 * internally received. Each variant then compares specific generated lines.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Linq;
    using System.Text.Json.Nodes;
    using Xunit;

    public class PduModeTests
    {
        [Fact]
        public void PduModeBuildsLpduCachesPackAndCommitCheck()
        {
            GeneratorRun run = GeneratorRun.Generate("pdu_mode.json");

            // Expects exactly four files in the flexraycom output folder.
            Assert.Equal(4, run.Files.Count);
            Assert.Contains("dsftcomLPDU LPDUCache_10_0_1_out;", run.AllCode);
            Assert.Contains("dsftcomLPDU LPDUCache_20_0_1_in;", run.AllCode);
            string pack = run.Function("dsftcom_pack_LPDU_10_0_1");
            // PduA is copied at byte offset 0 and PduB at offset 3, each using its own payload
            // length as the copy size.
            Assert.Contains("memcpy( (UInt8*)((UInt8*)LPDUCache_10_0_1_out.data + 0), FrameCache_PduA_10_0_1_out.data, FrameCache_PduA_10_0_1_out.payload_length);", pack);
            Assert.Contains("memcpy( (UInt8*)((UInt8*)LPDUCache_10_0_1_out.data + 3), FrameCache_PduB_10_0_1_out.data, FrameCache_PduB_10_0_1_out.payload_length);", pack);
            Assert.Contains("DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE(LPDUCache_10_0_1_out.data, nData, 49, 1);", pack);
            Assert.Contains("switch( FrameCache_PduB_10_0_1_out.transmission_mode_selector )", run.Function("dsftcom_commit_condition_check_LPDU_10_0_1"));
            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("nData = dsftcom_commit_condition_check_LPDU_10_0_1( curr_cycle_lo_value,  curr_cycle_hi_value );", task);
            Assert.Contains("DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 0, LPDUCache_10_0_1_out.data", task);
            Assert.Contains("memcpy( FrameCache_PduRx_20_0_1_in.data, (UInt8*)((UInt8*)LPDUCache_20_0_1_in.data + 0)", task);
        }

        [Theory]
        [InlineData("dsftcom_commit_condition_check_LPDU_10_0_1", "( UInt32 curr_cycle_lo_value, UInt32 curr_cycle_hi_value )")]
        [InlineData("dsftcom_IPDU_check_and_change_cyclic_timing_PduA_10_0_1", "( UInt32 curr_cycle_lo_value, UInt32 curr_cycle_hi_value, UInt32 transmission_mode )")]
        public void CycleHalvesAreDeclaredInTheOrderTheCallersPass(string function, string parameters)
        {
            GeneratorRun run = GeneratorRun.Generate("pdu_mode.json");

            Assert.Contains(function + parameters, run.Function(function));
            Assert.Contains(function + "( curr_cycle_lo_value,  curr_cycle_hi_value", run.AllCode);
        }

        [Theory]
        [InlineData("PDUPosition", 6, "+ 6), FrameCache_PduB_10_0_1_out.data, 2);", true)]
        [InlineData("PDUUpdateBitPosition", -1, "+ 3), FrameCache_PduB_10_0_1_out.data, FrameCache_PduB_10_0_1_out.payload_length);", false)]
        public void IpduIsCopiedToItsBytePositionUpToTheLpduEndWithItsUpdateBit(string attribute, int value, string copy, bool updateBit)
        {
            GeneratorRun run = GeneratorRun.GenerateChanged("pdu_mode.json", project => GeneratorRun.Node(project, "kTimingB")["attributes"][attribute] = value);

            string pack = run.Function("dsftcom_pack_LPDU_10_0_1");
            Assert.Contains("memcpy( (UInt8*)((UInt8*)LPDUCache_10_0_1_out.data " + copy, pack);
            Assert.Equal(updateBit, pack.Contains("nData = (UInt8)FrameCache_PduB_10_0_1_out.pdu_update;"));
        }

        [Fact]
        public void EventOnceThenCyclicIpduIsCommittedByAnEventElseInItsCycle()
        {
            // PduA sends once on an event and then cyclically in transmission mode 1.
            GeneratorRun run = GeneratorRun.GenerateChanged("xcp_pdu.json", project => GeneratorRun.Node(project, "kTmA1")["attributes"]["FrameTriggeringType"] = "EVENT_SINGLE_THEN_CYCLIC");

            string check = run.Function("dsftcom_commit_condition_check_LPDU_10_0_1");
            // Cuts out the text from "case 1:" up to "case 99:". If either label is missing, or
            // case 99 comes first, Substring throws ArgumentOutOfRangeException.
            string modeOne = check.Substring(check.IndexOf("case 1:"), check.IndexOf("case 99:") - check.IndexOf("case 1:"));
            Assert.Contains("if( IPDUCommit != 0 && dsftcom_dyn_et_tx_enable == 1 )", modeOne);
            Assert.Contains("if( dsftcom_IPDU_check_and_change_cyclic_timing_PduA_10_0_1( curr_cycle_lo_value,  curr_cycle_hi_value,  1 ) == 1 )", modeOne);
            // Equal counts of opening and closing braces in the whole function show that its
            // blocks are balanced.
            Assert.Equal(check.Count(c => c == '{'), check.Count(c => c == '}'));
        }

        [Fact]
        public void InternallyReceivedIpduKeepsTheSixteenStatusBitsWhenItsSlotStaysEmpty()
        {
            // PduB is also received by the ECU itself; transmission modes give it a receive timing (mode 1) beside its send timing (mode 0).
            GeneratorRun run = GeneratorRun.GenerateChanged("pdu_mode.json", project =>
            {
                GeneratorRun.Node(project, "pduB")["relations"]["IsChildOfBusCfgInPort"] = new JsonArray("inPort");
                GeneratorRun.Node(project, "pduB")["relations"]["IsChildOfBusCfgCommunicationTask"] = new JsonArray("task");
                GeneratorRun.Node(project, "lpduTx")["relations"]["IsChildOfBusCfgInPort"] = new JsonArray("inPort");
                GeneratorRun.Node(project, "inPort")["attributes"]["GenerateTRCPDUReceiveStatusVariables"] = true;
                GeneratorRun.Node(project, "pduB")["attributes"]["IsRXPayloadLengthManipulable"] = true;
                // Each tuple gives a frame id, a transmission mode and a triggering type. It adds
                // a declaration with id "tm" plus frame plus mode, and a timing child "tmt" plus
                // frame plus mode, related to that declaration.
                foreach (var timing in new[] { ("kPduA", 1, "FTCom_Cyclic"), ("kPduB", 1, "ST"), ("kPduB", 0, "FTCom_Status"), ("kPduRx", 1, "ST") })
                {
                    project["kMatrix"].AsArray().Add(JsonNode.Parse("{\"id\": \"tm" + timing.Item1 + timing.Item2 + "\", \"entity\": \"TransmissionModeDeclaration\", \"relations\": {\"IsChildOfKMatrixFrame\": [\"" + timing.Item1 + "\"]}}"));
                    project["kMatrix"].AsArray().Add(JsonNode.Parse("{\"id\": \"tmt" + timing.Item1 + timing.Item2 + "\", \"entity\": \"TransmissionModeTiming\", \"attributes\": {\"TransmissionMode\": " + timing.Item2 +
                        ", \"FrameTriggeringType\": \"" + timing.Item3 + "\"}, \"relations\": {\"IsChildOfKMatrixTransmissionModeDeclaration\": [\"tm" + timing.Item1 + timing.Item2 + "\"]}}"));
                }
            });

            string task = run.Function("dsftcom_task_5ms");
            // The receive length is rounded up to an even count: a payload length of 3 gives 3 + 3
            // % 2 = 4 bytes copied.
            Assert.Contains("LPDUCache_10_0_1_in.payload_length = LPDUCache_10_0_1_out.payload_length + LPDUCache_10_0_1_out.payload_length % 2;\n\t\t\tmemcpy( LPDUCache_10_0_1_in.data, LPDUCache_10_0_1_out.data, LPDUCache_10_0_1_in.payload_length);", task);
            Assert.Contains("DsFtcomRxFrame_PduB_10_0_1_ErrorStatus = FrameCache_PduB_10_0_1_in.rx_status_ext.FrameRXStatus_reg  & 0x0000ffff;", task);
            // The expected mask keeps sixteen bits. Checking for the three-digit 0x0000fff guards
            // against a mask that keeps only twelve.
            Assert.DoesNotContain("& 0x0000fff;", task);
        }
    }
}
