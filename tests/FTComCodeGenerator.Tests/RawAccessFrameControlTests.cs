/*
 * Generates the raw_access_frame_control sample and checks the APIs and task code that frame flags
 * produce. The flags cover raw data access, frame and slot disabling, and payload length change,
 * for a transmit cache ending in _out and a receive cache ending in _in. The last test turns off
 * IsSWDisableable on frameTx and expects the slot APIs to stand alone.
 */
namespace FTComCodeGenerator.Tests
{
    using Xunit;

    public class RawAccessFrameControlTests
    {
        private const string Sample = "raw_access_frame_control.json";

        [Fact]
        public void RawDataFlagsGiveSetAndGetApisTheirBuffersAndTheTransmitMerge()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);

            Assert.Contains("DSFRAL_PACK_RAW_MESSAGE_TO_FRAME_CACHE8( FrameCache_10_0_1_out.raw_mask, nData, pos, cpy_len );", run.Function("dsftcom_raw_data_set_10_0_1"));
            Assert.Contains("DSFRAL_UNPACK_RAW_MESSAGE_FROM_FRAME_CACHE8( FrameCache_20_0_1_in.data, nData, pos, cpy_len );", run.Function("dsftcom_raw_data_get_20_0_1"));
            Assert.Contains("DSFRAL_MALLOC_INIT( FrameCache_10_0_1_out.raw_mask,", run.Function("dsftcom_init"));
            Assert.Contains("DSFRAL_MALLOC_INIT( FrameCache_20_0_1_in.raw_data,", run.Function("dsftcom_init"));
            // The transmit raw mask is zeroed on reset, and the receive raw status is set to not
            // received.
            Assert.Contains("memset( FrameCache_10_0_1_out.raw_mask, 0,", run.Function("dsftcom_reset"));
            Assert.Contains("FrameCache_20_0_1_in.raw_status = DSFTCOM_RAW_DATA_NOT_RECEIVED;", run.Function("dsftcom_reset"));
            Assert.Contains("DSFRAL_FREE( FrameCache_20_0_1_in.raw_data );", run.Function("dsftcom_free"));
            // In the task, transmit bytes combine raw_mask[i] and raw_data[i] with a bitwise AND.
            Assert.Contains("( FrameCache_10_0_1_out.raw_mask[i] & FrameCache_10_0_1_out.raw_data[i] );", run.Function("dsftcom_task_5ms"));
        }

        [Fact]
        public void DisableableFlagsGiveFrameAndSlotApisThatTheTaskHonours()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);

            // Enabling the frame depends on slot_enable, and the task commits only while
            // commit_enable is 1. This ties the frame, slot and task checks below together.
            Assert.Contains("if ( FrameCache_10_0_1_out.slot_enable == 1 )", run.Function("dsftcom_tx_frame_enable_10_0_1"));
            Assert.Contains("FrameCache_10_0_1_out.commit_enable = 0;", run.Function("dsftcom_tx_frame_disable_10_0_1"));
            Assert.Contains("dsftcom_tx_frame_enable_10_0_1( );", run.Function("dsftcom_tx_slot_enable_10"));
            Assert.Contains("dsftcom_tx_frame_disable_10_0_1( );", run.Function("dsftcom_tx_slot_disable_10"));
            Assert.Contains("FrameCache_10_0_1_out.slot_enable = 1;", run.Function("dsftcom_reset"));
            Assert.Contains("if ( FrameCache_10_0_1_out.commit_enable == 1 )", run.Function("dsftcom_task_5ms"));
        }

        [Fact]
        public void PayloadLengthFlagsGiveChangeAndGetApisAndTheDynamicReceiveCopy()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);

            Assert.Contains("if (DSFRAL_TX_BUFFER_RECONFIG( rtiflexrayconfigCtrlCC1, 0, 10, PayloadLength ) == 0)", run.Function("dsftcom_frame_length_change_10_0_1"));
            Assert.Contains("PayloadLength = FrameCache_20_0_1_in.payload_length;", run.Function("dsftcom_frame_length_get_20_0_1"));
            // The dynamic copy passes the receive payload_length by address, which is the field
            // that frame_length_get returns.
            Assert.Contains("DSFRAL_COPY_DYN_CNI_BUFFER_TO_FRAME_CACHE(pCtrl, nBuffer, FrameCache_20_0_1_in.data, &FrameCache_20_0_1_in.rx_status, 8, &FrameCache_20_0_1_in.payload_length )", run.Function("dsftcom_task_5ms"));
        }

        // IsHWDisableable and IsSWDisableable are separate frame attributes: a slot may be disabled
        // without a frame SW enable API, and its slot APIs then call none.
        [Fact]
        public void SlotApisWithoutFrameSwitchApisCallNoFrameApi()
        {
            GeneratorRun run = GeneratorRun.GenerateChanged(Sample, project => GeneratorRun.Node(project, "frameTx")["attributes"]["IsSWDisableable"] = false);

            // Assert.Equal compares the exact text, including the tab and the newlines that
            // Function joins with. Any extra statement in the body, such as a frame API call,
            // fails the check.
            Assert.Equal("void dsftcom_tx_slot_disable_10( void )\n{\n\tFrameCache_10_0_1_out.slot_enable = 0;\n}", run.Function("dsftcom_tx_slot_disable_10"));
            Assert.Equal("void dsftcom_tx_slot_enable_10( void )\n{\n\tFrameCache_10_0_1_out.slot_enable = 1;\n}", run.Function("dsftcom_tx_slot_enable_10"));
            // No frame enable API may appear anywhere in the output once IsSWDisableable is false.
            Assert.DoesNotContain("dsftcom_tx_frame_enable_", run.AllCode);
        }
    }
}
