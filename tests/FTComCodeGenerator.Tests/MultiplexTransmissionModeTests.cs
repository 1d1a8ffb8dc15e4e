/*
 * Tests multiplexed frames and transmission modes, first through full generator output and then by
 * calling FrameRelatedChecker directly on the sample's graph. Each Project instance loads the
 * graph anew, so a test can set attributes or add nodes and relations without affecting other
 * tests. Frame then pairs the named node with a new FrameVariable for the checker calls. Switch
 * code lists come back as an ArrayList and are turned into int arrays before comparison.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Collections;
    using System.Linq;
    using HostStubs;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FTComCodeGenerator;
    using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder;
    using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
    using Xunit;

    public class MultiplexTransmissionModeTests
    {
        private const string Sample = "multiplex_transmission_modes.json";

        [Fact]
        public void SwitchCodeOfTheMultiplexedFrameAndTransmissionModesReachTheOutput()
        {
            GeneratorRun run = GeneratorRun.Generate(Sample);

            string reset = run.Function("dsftcom_frame_manipulation_reset");
            Assert.Contains("DsFtcomTxFrame_10_0_1_CommitManipulationData.constant_switch_code = 2;", reset);
            Assert.Contains("DsFtcomTxFrame_11_0_4_PDUTMManipulationData.constant_value = 0;", reset);
            Assert.Contains("FrameCache_11_0_4_out.transmission_mode_selector = 99;", run.Function("dsftcom_IPDU_transmission_mode_set_11_0_4"));
            Assert.Contains("dsftcomEnableStatus dsftcom_tx_frame_switch_code_set_11_0_4( void )", run.AllCode);
        }

        [Theory]
        [InlineData("NStartupConfiguredForTransmission", "DYNAMIC", new[] { 1 }, new[] { 2 })]
        [InlineData("NStartup", "DYNAMIC", new[] { 1, 2 }, new[] { 1, 2 })]
        [InlineData("NStartup", "Automatic", new[] { 1 }, new[] { 1 })]
        public void TransmittedMultiplexedFrameCollectsTheSwitchCodesOfItsSubFrames(string frameTriggering, string eventPartType, int[] cyclic, int[] events)
        {
            Project project = new Project();
            project.Set("kFrameMux", "FrameTriggeringType", frameTriggering);
            project.Set("kSubEvent", "SubPDUType", eventPartType);
            BusFrame frame = project.Frame("frameMux");

            Assert.Equal(cyclic, Codes(FrameRelatedChecker.GetCyclicMuxSwitches(project.KMatrix, frame.Node, frame.Cache, EFrameDirection.TX, project.Accessors)));
            Assert.Equal(events, Codes(FrameRelatedChecker.GetEventMuxSwitches(project.KMatrix, frame.Node, frame.Cache, false, EFrameDirection.TX, project.Accessors)));
        }

        [Theory]
        [InlineData(1L, 2L, new[] { 1, 2 })]
        [InlineData(null, 2L, new[] { 2, 2 })]
        [InlineData(1L, null, new[] { 1, 1 })]
        [InlineData(null, null, new[] { -1, -1 })]
        public void DefaultSwitchCodesPreferCyclicOnTheFirstAndEventOnTheSecondChannel(object cyclic, object eventCode, int[] expected)
        {
            Project project = new Project();
            project.Set("frameMux", "DefaultCyclicSwitchCode", cyclic);
            project.Set("frameMux", "DefaultEventSwitchCode", eventCode);

            Assert.Equal(expected, FrameRelatedChecker.GetDefaultSwitchCodes(project.Frame("frameMux").Cache, project.Accessors));
        }

        [Theory]
        [InlineData("frameTm", 1L, EFrameTriggeringType.FTCom_Repetitive_EX)]
        [InlineData("frameTm", 2L, EFrameTriggeringType.FTCom_Status)]
        [InlineData("frameMux", 1L, EFrameTriggeringType.NStartupConfiguredForTransmission)]
        public void TriggeringTypeComesFromModeOneThenModeZeroExceptForMultiplexedFrames(string frameId, long modeOfFirstTiming, EFrameTriggeringType expected)
        {
            Project project = new Project();
            project.Set("kTiming1", "TransmissionMode", modeOfFirstTiming);
            // The multiplexed frame gets the same modes; it still answers with its own attribute.
            project.Graph.Relate(project.Node("kFrameMux"), "IsParentOfKMatrixTransmissionModeDeclaration", project.Node("kTmDeclaration"));
            BusFrame frame = project.Frame(frameId);

            Assert.Equal(expected, FrameRelatedChecker.GetFrameTriggeringType(project.KMatrix, frame.Node, frame.Cache, EFrameDirection.TX, project.Accessors));
        }

        [Theory]
        [InlineData(null)]
        [InlineData(0.02)]
        public void RepetitionTimeOfATransmissionModeIsInSecondsWithOrWithoutCyclicTiming(object repeatingTime)
        {
            Project project = new Project();
            // Adds a cyclic controlled timing under kTiming1 whose RepeatingTimeRangeValue is null
            // in one row and 0.02 in the other.
            Node timing = project.Graph.AddNode("KMatrix", "CyclicControlledTiming", "kCyclicTiming");
            project.Graph.SetAttribute(timing, "RepeatingTimeRangeValue", repeatingTime);
            project.Graph.Relate(project.Node("kTiming1"), "IsParentOfKMatrixCyclicControlledTiming", timing);

            // GdCycle 5000 us and CycleRepetition 4 of the frame: 0.02 s either way.
            Assert.Equal(0.02, FrameRelatedChecker.GetFrameRepeatingTimeRange(1, project.Node("kFrameTm"), project.Accessors), 6);
        }

        /// <summary>
        /// Cast throws InvalidCastException if any switch code in the list is not a boxed int.
        /// </summary>
        private static int[] Codes(ArrayList switchCodes)
        {
            return switchCodes.Cast<int>().ToArray();
        }

        private sealed class BusFrame
        {
            public Node Node;
            public FrameVariable Cache;
        }

        /// <summary>The sample's graph, to be changed before the checker reads it.</summary>
        private sealed class Project
        {
            /// <summary>
            /// Field initializers run before the constructor body, so the accessors are built on
            /// the already loaded graph.
            /// </summary>
            public readonly BusGraph Graph = ProjectFile.Load(GeneratorRun.SamplePath(Sample)).Graph;
            public readonly BDASAccessors Accessors;

            public Project()
            {
                Accessors = new BDASAccessors(Graph.BusCfgData, Graph.KMatrixData);
            }

            public torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData KMatrix
            {
                get { return Graph.KMatrixData; }
            }

            public Node Node(string id)
            {
                // Searches the Element top nodes of both the bus configuration and the matrix
                // data. Single throws when the id is missing or occurs in both.
                return Graph.BusCfgData.Entities.Element.TopNodes.Concat(Graph.KMatrixData.Entities.Element.TopNodes).Cast<Node>().Single(node => node.Id == id);
            }

            public void Set(string id, string attribute, object value)
            {
                Graph.SetAttribute(Node(id), attribute, value);
            }

            public BusFrame Frame(string id)
            {
                Node node = Node(id);
                // Each call builds a new BusFrame, naming its cache FrameCache_ followed by the
                // node id.
                return new BusFrame { Node = node, Cache = new FrameVariable(null, "FrameCache_" + id, 0, node, Accessors) };
            }
        }
    }
}
