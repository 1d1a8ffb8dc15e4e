/*
 * Checks generated XCP code from the xcp.json sample: the callback register and unregister
 * functions, the send and receive parts in the 5 ms task, and the resets in init. Further tests
 * check that a cyclic XCP transmit frame stays inside the cyclic-enable block with balanced
 * braces, that a project without an XCP master node gets no XCP API, and that an XCP PDU keeps its
 * commit check balanced.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Linq;
    using System.Text.Json.Nodes;
    using Xunit;

    public class XcpTests
    {
        [Fact]
        public void XcpMasterNodeGivesXcpFramesCallbackApisSendPartsAndInit()
        {
            GeneratorRun run = GeneratorRun.Generate("xcp.json");

            string registerTx = run.Function("dsftcom_register_tx_callback");
            Assert.Contains("FrameCache_30_0_1_out.xcp_tx_callback = Callback;", registerTx);
            Assert.Contains("*MaxFrameLength = 16;", registerTx);
            // The register function must touch only the XCP frame cache at slot 30, not the
            // ordinary frame at slot 10.
            Assert.DoesNotContain("FrameCache_10_0_1_out", registerTx);
            Assert.Contains("FrameCache_40_0_1_in.xcp_rx_callback2 = Callback;", run.Function("dsftcom_register_rx_callback2"));
            Assert.Contains("FrameCache_40_0_1_in.xcp_p2p_handle = 0xFFFF;", run.Function("dsftcom_unregister_rx_callback"));
            Assert.Contains("FrameCache_30_0_1_out.uncommit = 1;", run.Function("dsftcom_uncommit_buffer"));

            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("xcp_commit = FrameCache_30_0_1_out.xcp_tx_callback2( FrameCache_30_0_1_out.xcp_p2p_handle2, 16,", task);
            Assert.Contains("DSFRAL_UNCOMMIT_BUFFER( rtiflexrayconfigCtrlCC1, 1 );", task);
            Assert.Contains("FrameCache_40_0_1_in.xcp_rx_callback( FrameCache_40_0_1_in.xcp_p2p_handle,", task);

            string init = run.Function("dsftcom_init");
            Assert.Contains("FrameCache_30_0_1_out.xcp_tx_callback = NULL;", init);
            // 0xFFFF is the unregistered handle value, set in both unregister_rx_callback and
            // init.
            Assert.Contains("FrameCache_40_0_1_in.xcp_p2p_handle = 0xFFFF;", init);
        }

        [Fact]
        public void CyclicXcpTxFrameIsSentInsideItsCyclicEnableBlockWithBalancedBraces()
        {
            // The project JSON is edited before generation: the XCP transmit frame becomes cyclic
            // with a repeating time of 0.01, and its timing's triggering type is changed.
            GeneratorRun run = GeneratorRun.GenerateChanged("xcp.json", project =>
            {
                JsonNode frame = GeneratorRun.Node(project, "kFrameXcpTx")["attributes"];
                frame["FrameTriggeringType"] = "CYCLIC";
                frame["RepeatingTimeRange"] = 0.01;
                GeneratorRun.Node(project, "kTimingXcpTx")["attributes"]["FrameTriggeringType"] = "FTCom_Status";
            });
            string code = run.Files["Gateway_ftcl.c"];
            // Equal brace counts over the whole file catch blocks that the cyclic path leaves
            // open.
            Assert.Equal(code.Count(c => c == '{'), code.Count(c => c == '}'));

            // The cyclic-enable block runs from its condition to the brace that brings the depth back.
            string task = run.Function("dsftcom_task_5ms");
            // end starts at the first brace after the condition, and depth counts open braces from
            // there.
            int start = task.IndexOf("if ( dsftcom_cyc_tx_enable == 1 )"), end = task.IndexOf('{', start), depth = 0;
            // A do-while is needed because depth is still 0 at the first brace. For "if (c) { a {
            // b } }" depth goes 1, 2, 1, 0, and end stops one past the last brace.
            do
            {
                depth += task[end] == '{' ? 1 : task[end] == '}' ? -1 : 0;
                end++;
            }
            while (depth > 0);
            // The block runs from the condition up to and including its closing brace.
            string block = task.Substring(start, end - start);
            Assert.Contains("FrameCache_30_0_1_out.xcp_tx_callback2(", block);
            Assert.Contains("DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 1, FrameCache_30_0_1_out.data, 30,", block);
        }

        [Fact]
        public void WithoutXcpMasterNodeNoXcpApiIsWritten()
        {
            // AllCode covers every generated file, so no file may mention the XCP register
            // function.
            Assert.DoesNotContain("dsftcom_register_tx_callback", GeneratorRun.Generate("frame_mode_minimal.json").AllCode);
        }

        [Fact]
        public void XcpPduWithTxControlVariablesKeepsTheLpduCommitCheckBalanced()
        {
            // The XCP PDU runs the event part in transmission modes 0, 1 and 99; its out-port asks for commit manipulation.
            string check = GeneratorRun.Generate("xcp_pdu.json").Function("dsftcom_commit_condition_check_LPDU_10_0_1");

            Assert.Contains("xcp_commit = FrameCache_XcpPdu_10_0_1_out.xcp_tx_callback2(", check);
            // Balanced braces show that the XCP send part opens and closes its blocks inside the
            // commit check.
            Assert.Equal(check.Count(c => c == '{'), check.Count(c => c == '}'));
        }
    }
}
