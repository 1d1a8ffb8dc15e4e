/*
 * Runs the generator end to end. A minimal sample project must yield exactly four C files, each
 * with its own finished message. A project whose ECU has no short name must raise
 * IncompletedCodeGenerationException wrapping ArgumentNullException, create no folder and report
 * nothing.
 */
namespace FTComCodeGenerator.Tests
{
    using System.IO;
    using System.Linq;
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void HostRunWritesTheFourFilesAndReportsEach()
        {
            GeneratorRun run = GeneratorRun.Generate("frame_mode_minimal.json");

            // Ordinal sorting keeps the expected order independent of culture.
            Assert.Equal(new[] { "Gateway_ftcl.c", "Gateway_ftcl.h", "Gateway_ftcl_api.c", "Gateway_ftcl_msg_api.c" }, run.Files.Keys.OrderBy(name => name, System.StringComparer.Ordinal));
            Assert.Equal(4, run.Messages.Count(message => message.StartsWith("INFO_GENERATION_FLEXRAY_FILE_FINISHED")));
            Assert.Contains("#include <dsftcom.h>", run.Files["Gateway_ftcl.h"]);
        }

        [Fact]
        public void FailedGenerationWritesNoFileAndNoFinishedMessage()
        {
            // The ECU of this project has no short name, which the generator needs for the file names.
            string folder = Path.Combine(Path.GetTempPath(), "ftcom-tests", System.Guid.NewGuid().ToString("N"));
            // The message callback stores only its first argument, the message id.
            var messages = new System.Collections.Generic.List<object>();

            IncompletedCodeGenerationException error = Assert.Throws<IncompletedCodeGenerationException>(() =>
                HostStubs.Program.Run(GeneratorRun.SamplePath("frame_mode_ecu_without_short_name.json"), folder, (id, priority, sender, args) => messages.Add(id)));

            Assert.IsType<System.ArgumentNullException>(error.InnerException);
            // The folder has a fresh random name, so it can exist only if the failed run created
            // it.
            Assert.False(Directory.Exists(folder));
            Assert.Empty(messages);
        }
    }
}
