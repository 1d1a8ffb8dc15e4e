// The generator keeps state in static fields (GlobalParameters), so its runs must not overlap.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FTComCodeGenerator.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using HostStubs;

    /// <summary>Runs the generator on a sample project the way the host does and collects what it writes.</summary>
    internal sealed class GeneratorRun
    {
        public readonly List<string> Messages = new List<string>();
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        public string OutputFolder { get; private set; }

        public static string SamplePath(string sample)
        {
            string folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "samples")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return Path.Combine(folder, "stubs", "samples", sample);
        }

        /// <summary>Generates the sample's code into a fresh folder; the project file's parameters can be overridden.</summary>
        public static GeneratorRun Generate(string sample, IDictionary<string, object> parameters = null)
        {
            GeneratorRun run = new GeneratorRun();
            run.OutputFolder = Path.Combine(Path.GetTempPath(), "ftcom-tests", Guid.NewGuid().ToString("N"));
            string project = SamplePath(sample);
            if (parameters != null)
            {
                project = WithParameters(project, parameters, run.OutputFolder);
            }
            Program.Run(project, run.OutputFolder, (id, priority, sender, args) => run.Messages.Add(id + " " + string.Join(" ", args)));
            string codeFolder = Path.Combine(run.OutputFolder, "flexraycom");
            if (Directory.Exists(codeFolder))
            {
                foreach (string file in Directory.GetFiles(codeFolder))
                {
                    run.Files.Add(Path.GetFileName(file), File.ReadAllText(file));
                }
            }
            return run;
        }

        private static string WithParameters(string project, IDictionary<string, object> parameters, string folder)
        {
            var document = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(project));
            var values = document["parameters"] ?? (document["parameters"] = new System.Text.Json.Nodes.JsonObject());
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                values[parameter.Key] = System.Text.Json.Nodes.JsonValue.Create(parameter.Value);
            }
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(project));
            File.WriteAllText(path, document.ToJsonString());
            return path;
        }

        /// <summary>All four files in one text.</summary>
        public string AllCode
        {
            get { return string.Join("\n", Files.OrderBy(file => file.Key).Select(file => file.Value)); }
        }

        /// <summary>The lines of the C function with this name, from its header line to its closing brace.</summary>
        public string Function(string name)
        {
            foreach (string code in Files.Values)
            {
                string[] lines = code.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Contains(" " + name + "(") && !lines[i].TrimEnd().EndsWith(";") && i + 1 < lines.Length && lines[i + 1].Trim() == "{")
                    {
                        int end = i + 1;
                        while (end < lines.Length && lines[end].TrimEnd('\r') != "}")
                        {
                            end++;
                        }
                        return string.Join("\n", lines.Skip(i).Take(end - i + 1));
                    }
                }
            }
            throw new KeyNotFoundException("No function " + name + " in the generated code.");
        }
    }
}
