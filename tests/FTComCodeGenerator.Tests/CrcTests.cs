/*
 * Checks the C code generated from the end-to-end protection sample: which CRC APIs appear, what
 * dsftcom_init and the signal group init functions write, and how dsftcom_task_5ms calls
 * dsftcom_crc. Each test generates from crc_end_to_end.json, either unchanged or after editing
 * JSON nodes picked by id, and then searches the text of one generated file or function. The edits
 * vary the data id count, drop a data offset while adding a second protection, move a start bit,
 * unflag the signal instances and turn the CRC flag off.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Linq;
    using System.Text.Json.Nodes;
    using System.Text.RegularExpressions;
    using Xunit;

    public class CrcTests
    {
        /// <summary>
        /// Project every test here starts from; GenerateChanged applies its callback to the project
        /// JSON before generating.
        /// </summary>
        private const string Sample = "crc_end_to_end.json";

        [Fact]
        public void SampleProtectsItsTxAndRxFrameEndToEnd()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);

            // TX frame 10_0_1 has enable, disable and config, and RX frame 20_0_1 adds status_get.
            // The leading space and the trailing parenthesis make only the full name followed by
            // its argument list match.
            foreach (string api in new[] { "dsftcom_tx_crc_enable_10_0_1", "dsftcom_tx_crc_disable_10_0_1", "dsftcom_tx_crc_config_10_0_1",
                "dsftcom_rx_crc_enable_20_0_1", "dsftcom_rx_crc_disable_20_0_1", "dsftcom_rx_crc_config_20_0_1", "dsftcom_rx_crc_status_get_20_0_1" })
            {
                Assert.Contains(" " + api + "(", run.Files["Gateway_ftcl_api.c"]);
            }
            string init = run.Function("dsftcom_init");
            Assert.Contains("dsftcom_tx_crc_signal_group_init_10_0_1( );", init);
            Assert.Contains("dsftcom_rx_crc_signal_group_init_20_0_1( );", init);
            string group = run.Function("dsftcom_tx_crc_signal_group_init_10_0_1");
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[0].counter_offset = 8;", group);
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[0].data_id_array[1] = 1110;", group);
            // TX passes index 0 and ignores the result, while RX passes index 1 and tests the
            // result against DSFTCOM_CRC_OK. The final 2 is the entry count of the bit position
            // and length tables.
            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("dsftcom_crc( 0, &CRCFrameData, FrameCRCType, CRCpCsBitPos, CRCpCsLength, 2 );", task);
            Assert.Contains("if (dsftcom_crc( 1, &CRCFrameData, FrameCRCType, CRCpCsBitPos, CRCpCsLength, 2 ) == DSFTCOM_CRC_OK )", task);
        }

        /// <summary>No data id writes element 0 as 0; more than 16 are cut at 16.</summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(17, 16)]
        public void DataIdsAreWrittenUpToSixteen(int given, int written)
        {
            // Replaces DataIDs with given ids counting up from 100. So 17 gives 100 to 116, and
            // the sixteenth write, index 15, carries 115, while 0 gives an empty array.
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project => GeneratorRun.Node(project, "kE2eDescTx")["attributes"]["DataIDs"] = new JsonArray(Enumerable.Range(0, given).Select(id => (JsonNode)(100 + id)).ToArray()));

            // Collects the data_id_array writes in order, so both their count and the last write
            // can be checked.
            string[] writes = Regex.Matches(run.Function("dsftcom_tx_crc_signal_group_init_10_0_1"), @"data_id_array\[\d+\] = \d+;").Select(write => write.Value).ToArray();
            Assert.Equal(written, writes.Length);
            Assert.Equal(given == 0 ? "data_id_array[0] = 0;" : "data_id_array[15] = 115;", writes.Last());
        }

        /// <summary>A description whose signal IPDU has no data offset gets 0, and the descriptions after it are still filled.</summary>
        [Fact]
        public void EveryAllocatedSignalGroupIsFilledWhenADataOffsetIsMissing()
        {
            // Drops DataOffset from the existing signal IPDU and adds a second protection whose
            // IPDU has offset 16 and whose PROFILE_02 description has data id 7. That IPDU is then
            // hung on the TX frame, giving it two signal groups.
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project =>
            {
                GeneratorRun.Node(project, "kE2eIpduTx")["attributes"].AsObject().Remove("DataOffset");
                JsonArray kMatrix = project["kMatrix"].AsArray();
                kMatrix.Add(JsonNode.Parse("{\"id\": \"kE2eTx2\", \"entity\": \"EndToEndProtection\", \"attributes\": {\"ShortName\": \"TxProtection2\"}}"));
                kMatrix.Add(JsonNode.Parse("{\"id\": \"kE2eIpduTx2\", \"entity\": \"EndToEndProtectionSignalIPDU\", \"attributes\": {\"DataOffset\": 16}, \"relations\": {\"IsChildOfKMatrixEndToEndProtection\": [\"kE2eTx2\"]}}"));
                kMatrix.Add(JsonNode.Parse("{\"id\": \"kE2eDescTx2\", \"entity\": \"EndToEndDescription\", \"attributes\": {\"Category\": \"PROFILE_02\", \"DataIDs\": [7]}, \"relations\": {\"IsChildOfKMatrixEndToEndProtection\": [\"kE2eTx2\"]}}"));
                GeneratorRun.Node(project, "kFrameTx")["relations"]["IsChildOfKMatrixEndToEndProtectionSignalIPDU"].AsArray().Add("kE2eIpduTx2");
            });

            string group = run.Function("dsftcom_tx_crc_signal_group_init_10_0_1");
            // Group 0 gets offset 0 and still receives its later fields, and group 1 is written in
            // full.
            Assert.Contains("sizeof(dsftcomCRCSignalGroupData)*2);", group);
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[0].data_offset = 0;", group);
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[0].max_delta_counter_init = 1;", group);
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[1].data_offset = 16;", group);
            Assert.Contains("CRCSignalGroupsData_10_0_1_out[1].data_id_array[0] = 7;", group);
        }

        /// <summary>The start bits handed to dsftcom_crc go in ascending order, whatever the order of the instances, with their lengths.</summary>
        [Fact]
        public void StartBitsGoInBitOrderWithTheirLengths()
        {
            // Bit 56 lies after the other flagged instance at bit 8, so sorting must put it second
            // and carry its length 8 along.
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project => GeneratorRun.Node(project, "kSiCrcTx")["attributes"]["BitPosition"] = 56);

            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("UInt32 CRCpCsBitPos[2] = { 8, 56 };", task);
            Assert.Contains("UInt32 CRCpCsLength[2] = { 4, 8 };", task);
        }

        [Fact]
        public void WithoutFlaggedInstancesDsftcomCrcGetsNoTables()
        {
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project =>
            {
                // With both instances unflagged there are no start bits, so dsftcom_crc gets NULL
                // tables and a count of 0.
                GeneratorRun.Node(project, "siCrcTx")["attributes"]["IsUsedForTXCRCCalculation"] = false;
                GeneratorRun.Node(project, "siCounterTx")["attributes"]["IsUsedForTXCRCCalculation"] = false;
            });

            Assert.Contains("dsftcom_crc( 0, &CRCFrameData, FrameCRCType, NULL, NULL, 0 );", run.Function("dsftcom_task_5ms"));
        }

        /// <summary>A CRC flag set to false still gives the CRC APIs, but no signal groups.</summary>
        [Fact]
        public void DisabledCrcKeepsItsApisWithoutSignalGroups()
        {
            // With the TX CRC flag off, reset writes crc_enable = 0 and the enable API remains. No
            // signal group init function exists anywhere, and the task sets the group count to 0.
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project => GeneratorRun.Node(project, "frameTx")["attributes"]["TXCRCCalculationEnabled"] = false);

            Assert.Contains("FrameCache_10_0_1_out.crc_enable = 0;", run.Function("dsftcom_reset"));
            Assert.Contains(" dsftcom_tx_crc_enable_10_0_1(", run.AllCode);
            Assert.DoesNotContain("dsftcom_tx_crc_signal_group_init_10_0_1", run.AllCode);
            Assert.Contains("CRCFrameData.num_crc_signal_groups = 0;", run.Function("dsftcom_task_5ms"));
        }
    }
}
