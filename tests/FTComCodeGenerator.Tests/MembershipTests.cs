/*
 * Checks the per-membership start, stop and state functions generated for memberships.json, and
 * which channel slot APIs they call. Further tests check how that code changes when channel B is
 * removed or when two ports get CCMembership 0. Edits go through GenerateChanged onto a temporary
 * copy, so each test starts from the unchanged sample.
 */
namespace FTComCodeGenerator.Tests
{
    using Xunit;

    public class MembershipTests
    {
        [Fact]
        public void BufferMembershipsStartAndStopTheirTxSlotsPerChannelAndEcuStartStopCallsThem()
        {
            GeneratorRun run = GeneratorRun.Generate("memberships.json");

            string start2 = run.Function("dsftcom_start_buff_ms_2");
            Assert.Contains("hardwareEnableStatus_ChA = dsfrchi_tx_slot_enable_20_chA();", start2);
            Assert.Contains("hardwareEnableStatus_ChB = dsfrchi_tx_slot_enable_30_chB();", start2);
            Assert.Contains("dsftcom_ms_slot_30_enable_status = DSFTCOM_SLOT_ENABLED;", start2);
            // Slot 10 is disabled by membership 1's stop function, so membership 2's start
            // function must not mention it. Slot 30 may only be enabled on channel B.
            Assert.DoesNotContain("_10", start2);
            Assert.DoesNotContain("_30_chA", start2);
            string stop1 = run.Function("dsftcom_stop_buff_ms_1");
            Assert.Contains("DSFRCHI_SLOT_DISABLE_OK != dsfrchi_tx_slot_disable_10_chA()", stop1);
            Assert.DoesNotContain("_40", stop1);
            Assert.Contains("return(dsftcom_ms_1_state);", run.Function("dsftcom_get_ms_state_1"));
            // The file is looked up by exact name in Files, which throws KeyNotFoundException if
            // the generator wrote no file named Gateway_ftcl.c.
            Assert.Contains("volatile UInt32 dsftcom_ms_slot_40_enable_status;", run.Files["Gateway_ftcl.c"]);
            Assert.Contains("dsftcom_start_buff_ms_1( );", run.Function("dsftcom_ecu_tx_start_Body"));
            Assert.Contains("dsftcom_stop_buff_ms_2( );", run.Function("dsftcom_ecu_tx_stop_Gateway"));
        }

        [Fact]
        public void OnOneChannelTheMembershipCallsTheSlotApisWithoutChannelPostfix()
        {
            // Removing the kChannelB node leaves a single channel. Node uses Single, so the test
            // fails at once if that id is missing or appears more than once.
            GeneratorRun run = GeneratorRun.GenerateChanged("memberships.json", project => project["kMatrix"].AsArray().Remove(GeneratorRun.Node(project, "kChannelB")));

            string start2 = run.Function("dsftcom_start_buff_ms_2");
            Assert.Contains("hardwareEnableStatus = dsfrchi_tx_slot_enable_30();", start2);
            Assert.Contains("dsftcom_tx_slot_enable_30( );", start2);
            Assert.Contains("dsftcom_tx_slot_disable_30( );", run.Function("dsftcom_stop_buff_ms_2"));
            Assert.Contains("void dsftcom_tx_slot_enable_30( void )", run.Files["Gateway_ftcl_api.c"]);
        }

        [Fact]
        public void MembershipZeroGetsNoMembershipApis()
        {
            GeneratorRun run = GeneratorRun.GenerateChanged("memberships.json", project =>
            {
                GeneratorRun.Node(project, "outPort1")["attributes"]["CCMembership"] = 0;
                GeneratorRun.Node(project, "inPort")["attributes"]["CCMembership"] = 0;
            });

            // With both ports at membership 0, no membership 0 or membership 1 API remains, while
            // membership 2 still gets its start function.
            Assert.DoesNotContain("_ms_0", run.AllCode);
            Assert.DoesNotContain("_ms_1", run.AllCode);
            Assert.DoesNotContain("dsftcom_ms_slot_10_", run.AllCode);
            Assert.DoesNotContain("buff_ms", run.Function("dsftcom_ecu_tx_start_Body"));
            Assert.Contains("dsftcomMSStatus dsftcom_start_buff_ms_2( void )", run.AllCode);
        }
    }
}
