/*
 * Checks four things about the code generator: generator settings survive a round trip through
 * GetObjectData and the serialization constructor; restoring keeps defaults for entries that are
 * missing but optional and throws when IntegrityCheck is missing; ClearDataStructure brings back
 * default settings; and IterSort with CodeElementsComparer orders elements by their order value
 * and then by name. Each test builds its own objects. The only shared data is the read-only list
 * of boolean parameter ids.
 */
namespace FTComCodeGenerator.Tests
{
    using System.Collections;
    using System.Linq;
    using System.Runtime.Serialization;
    using torneTec.FlexRayMM.FTComCodeGenerator;
    using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
    using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
    using Xunit;

    public class SettingsTests
    {
        /// <summary>
        /// ConsistencyCheck must stay first, because the second test uses Skip(1) to expect every
        /// other id to be false.
        /// </summary>
        private static readonly string[] SavedBooleans = { "ConsistencyCheck", "IntegrityCheck", "GenerateTRCRXAccessAPI", "GenerateTRCTXAccessAPI", "TRCUsesPhysicalDataType", "ResetManipulationLayerAfterBusResynchronization" };

        [Fact]
        public void SettingsSurviveSavingAndRestoring()
        {
            FTComCodeGeneratorSettings settings = new FTComCodeGeneratorSettings(null);
            foreach (string id in SavedBooleans)
            {
                settings.GetParameter(id).Value = true;
            }
            settings.GetParameter("RelativePath").Value = "./code";
            // A bare SerializationInfo stands in for a formatter, so the test calls GetObjectData
            // and the serialization constructor directly, with no stream.
            SerializationInfo info = new SerializationInfo(typeof(FTComCodeGeneratorSettings), new FormatterConverter());

            settings.GetObjectData(info, new StreamingContext());
            FTComCodeGeneratorSettings restored = new FTComCodeGeneratorSettings(info, new StreamingContext());

            Assert.All(SavedBooleans, id => Assert.Equal(true, restored.GetParameter(id).Value));
            Assert.Equal("./code", restored.GetParameter("RelativePath").Value);
        }

        [Fact]
        public void OptionalEntriesKeepTheirDefaultsAndRequiredOnesMustBeThere()
        {
            SerializationInfo info = new SerializationInfo(typeof(FTComCodeGeneratorSettings), new FormatterConverter());
            // Only these two entries are stored. The restore must still succeed and leave the four
            // absent booleans at their defaults.
            info.AddValue("m_ConsistencyCheck", true);
            info.AddValue("m_IntegrityCheck", false);

            FTComCodeGeneratorSettings restored = new FTComCodeGeneratorSettings(info, new StreamingContext());
            // This info lacks m_IntegrityCheck, and the test expects the constructor to throw
            // SerializationException for it.
            SerializationInfo withoutIntegrityCheck = new SerializationInfo(typeof(FTComCodeGeneratorSettings), new FormatterConverter());
            withoutIntegrityCheck.AddValue("m_ConsistencyCheck", true);

            Assert.Equal(true, restored.GetParameter("ConsistencyCheck").Value);
            // IntegrityCheck was stored as false and the other four are absent, so all five are
            // expected to be false.
            Assert.All(SavedBooleans.Skip(1), id => Assert.Equal(false, restored.GetParameter(id).Value));
            Assert.Throws<SerializationException>(() => new FTComCodeGeneratorSettings(withoutIntegrityCheck, new StreamingContext()));
        }

        [Fact]
        public void ClearDataStructureStartsFromFreshSettings()
        {
            FTComCodeGenerator generator = new FTComCodeGenerator(null);
            generator.GeneratorSettings.GetParameter("ConsistencyCheck").Value = true;
            generator.GeneratorSettings.GetParameter("RelativePath").Value = "elsewhere";

            // Expected to restore Id, Version and RelativePath. The path is built with
            // Path.Combine so that the separator matches the platform.
            generator.ClearDataStructure();

            Assert.Equal(false, generator.GeneratorSettings.GetParameter("ConsistencyCheck").Value);
            Assert.Equal("ComCodeGenerator", generator.GeneratorSettings.GetParameter("Id").Value);
            Assert.Equal("1.0", generator.GeneratorSettings.GetParameter("Version").Value);
            Assert.Equal(System.IO.Path.Combine(".", "flexraycom"), generator.GeneratorSettings.GetParameter("RelativePath").Value);
        }

        [Fact]
        public void GeneratedElementsAreSortedByOrderThenByName()
        {
            // The third argument is compared first: z_first (0), then a_second and b_second (both
            // 1, so by name), then c_last (2).
            ArrayList elements = new ArrayList
            {
                new Variable(null, "b_second", 1), new Variable(null, "z_first", 0), new Variable(null, "a_second", 1), new Variable(null, "c_last", 2),
            };

            IterSort sorted = new IterSort(elements, new CodeElementsComparer());
            IEnumerator items = sorted.GetEnumerator();
            // The list is cleared after the enumerator is taken, so the test requires the
            // enumerator to still yield all four elements.
            elements.Clear();

            // MoveNext runs inside the lambda and its result is ignored. ToArray forces exactly
            // four calls in order, one per element.
            string[] names = Enumerable.Range(0, 4).Select(i => { items.MoveNext(); return ((Variable)items.Current).Identifier; }).ToArray();
            Assert.Equal(new[] { "z_first", "a_second", "b_second", "c_last" }, names);
        }
    }
}
