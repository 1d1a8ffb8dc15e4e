namespace FTComCodeGenerator.Tests
{
    using System.Linq;
    using torneTec.FlexRayMM.FTComCodeGenerator;
    using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder;
    using TorneTec.Hbc.Data;
    using Xunit;

    public class TaskTests
    {
        [Fact]
        public void TaskBodiesCopyFramesAtTheirCyclesInTheTaskChain()
        {
            GeneratorRun run = GeneratorRun.Generate("tasks_task_chain.json");

            string fast = run.Function("dsftcom_task_fast");
            Assert.Contains("curr_cycle_hi_value = DSFRAL_GET_CYCLE_VALUE_HI( );", fast);
            Assert.Contains("if ( dsftcom_taskchain_counter_ApplChain == 0 )", fast);
            Assert.Contains("DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 0, FrameCache_10_0_1_out.data, 10,", fast);
            Assert.Contains("nBuffer = 2;", fast);
            string slow = run.Function("dsftcom_task_slow");
            Assert.Contains("if ( dsftcom_taskchain_counter_ApplChain == 1 )", slow);
            Assert.Contains("if ((curr_cycle_lo_value - 3) % 4 == 0)", slow);
            Assert.Contains("DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1, 1, FrameCache_11_1_4_out.data,", slow);
            Assert.Contains("if ((curr_cycle_lo_value - 1) % 4 == 0)", slow);
            Assert.Contains("DSFRAL_CHECK_RX_BUFFER_FULL( pCtrl, nBuffer )", slow);
            Assert.EndsWith("dsftcom_taskchain_counter_ApplChain += 1;\n}", slow.Replace("\t", ""));
            Assert.Contains("#define  DSFTCOM_TASKCHAIN_CNT_RESET_ApplChain( ) dsftcom_taskchain_counter_ApplChain = 0;", run.Files["Gateway_ftcl.h"]);
        }

        [Fact]
        public void SeveralBusesPutTheConfigurationIdOnFilesMessagesAndIdentifiers()
        {
            GeneratorRun run = GeneratorRun.Generate("multi_bus.json");

            string[] files = { "Gateway_ftcl_3.c", "Gateway_ftcl_3.h", "Gateway_ftcl_api_3.c", "Gateway_ftcl_msg_api_3.c" };
            Assert.Equal(files, run.Files.Keys.OrderBy(name => name, System.StringComparer.Ordinal));
            Assert.Equal(files, run.Messages.Select(message => System.IO.Path.GetFileName(message)).OrderBy(name => name, System.StringComparer.Ordinal));
            string task = run.Function("dsftcom_task_5ms");
            Assert.Contains("curr_cycle_lo_value = DSFRAL_GET_CLUSTER_CYCLE_VALUE_LO( rtiflexrayconfigClusterCycle_3 );", task);
            Assert.Contains("curr_cycle_hi_value = DSFRAL_GET_CLUSTER_CYCLE_VALUE_HI( rtiflexrayconfigClusterCycle_3 );", task);
            Assert.Contains("DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( rtiflexrayconfigCtrlCC1_3, 0, FrameCache_10_0_1_out_3.data, 10,", task);
            Assert.Contains("DSFRAL_RESET_CLUSTER_CYCLE_REGISTER(rtiflexrayconfigClusterCycle_3, dsftcom_reset_3);", run.Function("dsftcom_init_3"));
        }

        // frame base cycle, repetition, slot offset; task base cycle, repetition, offset; cycle the task sends in
        [Theory]
        [InlineData(0, 1, 10, 1, 2, 5, 1)]     // frame repeats more often than the task: the task's base cycle
        [InlineData(0, 4, 40, 0, 1, 5, 0)]     // slot after the task in the frame's cycle: that cycle
        [InlineData(0, 4, 3, 0, 1, 5, 3)]      // slot before the task: the cycle before the frame's next one
        [InlineData(1, 4, 11, 1, 2, 30, 3)]    // task cycles alternate with frame cycles: the last task cycle before the slot
        [InlineData(1, 2, 3, 1, 2, 30, 1)]     // same base cycle and repetition: the frame's cycle
        [InlineData(1, 64, 3, 1, 2, 5, 63)]    // walking back below cycle 0 wraps to cycle 63
        [InlineData(1, 5, 30, 2, 5, 5, 2)]     // repetition 5: a cycle below the task's base cycle is no task cycle
        public void TaskSendsInTheLastTaskCycleBeforeTheSlot(int frameBC, int frameCR, int frameOffset, int taskBC, int taskCR, int taskOffset, int cycle)
        {
            Timing timing = new Timing(frameBC, frameCR, frameOffset, taskBC, taskCR, taskOffset);
            Assert.Equal((uint)cycle, TimingAnalyzer.GetTXBCToCompare(timing.Frame, timing.Task, timing.Accessors));
        }

        // frame base cycle, repetition, slot offset; task base cycle, repetition, offset; cycle the task receives in
        [Theory]
        [InlineData(0, 1, 10, 1, 2, 5, 1)]     // frame repeats more often than the task: the task's base cycle
        [InlineData(0, 4, 3, 0, 1, 5, 0)]      // slot before the task in the frame's cycle: that cycle
        [InlineData(0, 4, 40, 0, 1, 5, 1)]     // slot after the task: the next task cycle
        [InlineData(0, 4, 40, 1, 2, 30, 1)]    // the first task cycle after the slot
        [InlineData(1, 2, 40, 1, 2, 5, 1)]     // same base cycle and repetition: the frame's cycle
        [InlineData(63, 64, 40, 0, 64, 5, 0)]  // walking forward past cycle 63 wraps to cycle 0
        [InlineData(2, 5, 3, 3, 5, 30, 3)]     // repetition 5: a cycle below the task's base cycle is no task cycle
        public void TaskReceivesInTheFirstTaskCycleAfterTheSlot(int frameBC, int frameCR, int frameOffset, int taskBC, int taskCR, int taskOffset, int cycle)
        {
            Timing timing = new Timing(frameBC, frameCR, frameOffset, taskBC, taskCR, taskOffset);
            Assert.Equal((uint)cycle, TimingAnalyzer.GetRXBCToCompare(timing.Frame, timing.Task, timing.Accessors));
        }

        [Theory]
        [InlineData(3, 5, true)]
        [InlineData(5, 3, false)]
        [InlineData(4, 4, false)]   // on equal offsets the second task
        public void TaskWithTheSmallerOffsetWins(int offset1, int offset2, bool first)
        {
            Timing timing = new Timing(0, 1, 0, 0, 1, offset1, offset2);
            IObjectBase[] tasks = timing.Accessors.BusCfgCommunicationTaskIfc.TopNodes.ToArray();
            Assert.Same(first ? tasks[0] : tasks[1], TimingAnalyzer.GetTaskWithSmallestOffset(tasks[0], tasks[1], timing.Accessors));
        }

        /// <summary>A matrix frame and communication tasks with the timing given (beside the root and cluster the accessors need), loaded as a project file.</summary>
        private sealed class Timing
        {
            public readonly IObjectBase Frame;
            public readonly IObjectBase Task;
            public readonly BDASAccessors Accessors;

            public Timing(int frameBC, int frameCR, int frameOffset, int taskBC, int taskCR, params int[] taskOffsets)
            {
                string tasks = string.Join(", ", taskOffsets.Select((offset, i) => "{\"id\": \"task" + i + "\", \"entity\": \"CommunicationTask\", \"attributes\": " +
                    "{\"BaseCycle\": " + taskBC + ", \"CycleRepetition\": " + taskCR + ", \"Offset\": " + offset + "}}"));
                string project = "{\"busCfg\": [" + tasks + "], \"kMatrix\": [{\"id\": \"root\", \"entity\": \"Root\"}, {\"id\": \"cluster\", \"entity\": \"Cluster\"}, " +
                    "{\"id\": \"frame\", \"entity\": \"Frame\", \"attributes\": " +
                    "{\"BaseCycle\": " + frameBC + ", \"CycleRepetition\": " + frameCR + ", \"Offset\": " + frameOffset + "}}]}";
                Accessors = GeneratorRun.Accessors(GeneratorRun.Graph(project));
                Frame = Accessors.KMatrixFrameIfc.TopNodes.First();
                Task = Accessors.BusCfgCommunicationTaskIfc.TopNodes.First();
            }
        }
    }
}
