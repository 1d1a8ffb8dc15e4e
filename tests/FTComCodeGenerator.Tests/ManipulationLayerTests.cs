/*
 * Generates the manipulation_layers sample and checks the C text written for the signal, frame and
 * message manipulation layers. Two tests rerun it with one project parameter overridden. Every
 * check reads the output through GeneratorRun: AllCode for declarations anywhere in the four
 * files, and Function for the body of one named C function. Function throws KeyNotFoundException
 * when it finds no definition with that name, so a missing function fails the test before any
 * Contains runs.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Collections.Generic;
    using Xunit;

    public class ManipulationLayerTests
    {
        private const string Sample = "manipulation_layers.json";

        [Fact]
        public void PortsSwitchOnTheSignalAndFrameManipulationLayers()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);
            string code = run.AllCode;

            // Searches all generated files joined together, so this passes whichever output file
            // holds the declaration.
            Assert.Contains("volatile dsftcomDataElementManipulationControl dsftcom_Speed_out_ManipulationControl;", code);
            Assert.Contains("volatile dsftcomACMessageManipulationControl dsftcom_Gear_out_ManipulationControl;", code);
            Assert.Contains("dsftcom_Gear_out_ManipulationData.ac_stop_value = 14;", run.Function("dsftcom_alive_counter_reset_Gear"));
            // Frame 10_0_1 must get one control variable for each of these five kinds. The
            // trailing semicolon in the expected text makes each check match a declaration rather
            // than a use.
            foreach (string kind in new[] { "CRC", "Enable", "Commit", "PDUTM", "PDUUpdateBit" })
            {
                Assert.Contains("DsFtcomTxFrame_10_0_1_" + kind + "ManipulationControl;", code);
            }
            Assert.Contains("volatile DsFtcomConstantManipulationControl DsFtcomRxFrame_20_0_1_CRCManipulationControl;", code);
            Assert.Contains("DsFtcomRxFrame_20_0_1_NullFrameIndicator = ((", run.Function("dsftcom_reset"));
            Assert.Contains("DsFtcomRxFrame_20_0_1_ErrorStatus = FrameCache_20_0_1_in.rx_status_ext.FrameRXStatus_reg", run.Function("dsftcom_reset"));
            Assert.Contains("DsFtcomTxFrame_10_0_1_EnableManipulationData.constant_enable = 0;", run.Function("dsftcom_frame_manipulation_reset"));
            Assert.Contains("return( DsFtcomTxFrame_10_0_1_PDUTMManipulationData.constant_value );", run.Function("dsftcom_IPDU_transmission_mode_set_10_0_1"));

            // Fetches the reset body once and reuses it for the four pointer assignments checked
            // below.
            string trcReset = run.Function("dsftcom_message_manipulation_reset");
            Assert.Contains("dsftcom_Temp_Status = &dsftcom_Temp.status;", trcReset);
            Assert.Contains("dsftcom_Temp_Value = &dsftcom_Temp.value;", trcReset);
            Assert.Contains("dsftcom_Gear_TxSlValue = &dsftcom_Gear.tx_sl_value;", trcReset);
            Assert.Contains("dsftcom_Speed_TxSlPhysValue = &dsftcom_Speed.tx_sl_phys_value;", trcReset);
        }

        [Theory]
        [InlineData(false, "dsftcom_Speed_Value = &dsftcom_Speed.value;", "dsftcom_Speed_PhysValue", "dsftcom_message_value_and_status_manipulation_UInt16(")]
        [InlineData(true, "dsftcom_Speed_PhysValue = &dsftcom_Speed.phys_value;", "dsftcom_Speed_Value", "dsftcom_message_value_and_status_manipulation_UInt16Float64(")]
        public void TRCUsesPhysicalDataTypeChoosesThePhysicalTRCValue(bool physical, string pointer, string absent, string manipulation)
        {
            // A non-null dictionary makes Generate write a temporary copy of the sample with its
            // "parameters" object overridden, so the sample file itself is never changed.
            GeneratorRun run = GeneratorRun.Generate(Sample, new Dictionary<string, object> { { "TRCUsesPhysicalDataType", physical } });

            Assert.Contains(pointer, run.Function("dsftcom_message_manipulation_reset"));
            // The check runs against the whole output, so the pointer for the other representation
            // must appear nowhere, not only outside the reset function.
            Assert.DoesNotContain(absent, run.AllCode);
            Assert.Contains(manipulation, run.AllCode);
        }

        [Theory]
        [InlineData(false, "dsftcom_init", "dsftcom_reset")]
        [InlineData(true, "dsftcom_reset", "dsftcom_init")]
        public void ResetAfterBusResynchronizationMovesTheManipulationReset(bool afterResynchronization, string resetting, string other)
        {
            GeneratorRun run = GeneratorRun.Generate(Sample, new Dictionary<string, object> { { "ResetManipulationLayerAfterBusResynchronization", afterResynchronization } });

            // The expected text appears in one function and never in the other. Together these
            // show the three reset calls move between dsftcom_init and dsftcom_reset rather than
            // being emitted in both.
            string body = run.Function(resetting);
            Assert.Contains("dsftcom_message_manipulation_reset( );", body);
            Assert.Contains("dsftcom_ac_manipulation_reset( );", body);
            Assert.Contains("dsftcom_frame_manipulation_reset( );", body);
            Assert.DoesNotContain("manipulation_reset", run.Function(other));
        }
    }
}
