// The generator keeps state in static fields (GlobalParameters), so its runs must not overlap.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FTComCodeGenerator.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.Json.Nodes;
    using System.Text.Json;
    using HostStubs;
    using torneTec.FlexRayMM.FTComCodeGenerator;

    /// <summary>Runs the generator on a sample project the way the host does and collects what it writes.</summary>
    internal sealed class GeneratorRun
    {
        public readonly List<string> Messages = new List<string>();
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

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
            if (parameters != null)
            {
                return GenerateChanged(sample, project =>
                {
                    JsonNode values = project["parameters"] ?? (project["parameters"] = new JsonObject());
                    foreach (KeyValuePair<string, object> parameter in parameters)
                    {
                        values[parameter.Key] = JsonValue.Create(parameter.Value);
                    }
                });
            }
            GeneratorRun run = new GeneratorRun();
            string outputFolder = Path.Combine(Path.GetTempPath(), "ftcom-tests", Guid.NewGuid().ToString("N"));
            Program.Run(SamplePath(sample), outputFolder, (id, priority, sender, args) => run.Messages.Add(id + " " + string.Join(" ", args)));
            string codeFolder = Path.Combine(outputFolder, "flexraycom");
            if (Directory.Exists(codeFolder))
            {
                foreach (string file in Directory.GetFiles(codeFolder))
                {
                    run.Files.Add(Path.GetFileName(file), File.ReadAllText(file));
                }
            }
            return run;
        }

        /// <summary>Generates a copy of the sample that the action changed (the copy's full path passes through SamplePath).</summary>
        public static GeneratorRun GenerateChanged(string sample, Action<JsonNode> change)
        {
            JsonNode project = JsonNode.Parse(File.ReadAllText(SamplePath(sample)));
            change(project);
            string path = Path.Combine(Path.GetTempPath(), "ftcom-tests", Guid.NewGuid().ToString("N") + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, project.ToJsonString());
            return Generate(path);
        }

        /// <summary>The node with this id in a project file read by GenerateChanged.</summary>
        public static JsonNode Node(JsonNode project, string id)
        {
            return project["busCfg"].AsArray().Concat(project["kMatrix"].AsArray()).Single(node => (string)node["id"] == id);
        }

        public static BusGraph Graph(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ProjectFile.Read(document.RootElement).Graph;
            }
        }

        /// <summary>The accessors need a matrix root and cluster; a graph without them gets empty ones.</summary>
        public static BDASAccessors Accessors(BusGraph graph)
        {
            if (!graph.KMatrixData.Entities.Root.TopNodes.Any())
            {
                graph.AddNode("KMatrix", "Root", "root");
            }
            if (!graph.KMatrixData.Entities.Cluster.TopNodes.Any())
            {
                graph.AddNode("KMatrix", "Cluster", "cluster");
            }
            return new BDASAccessors(graph.BusCfgData, graph.KMatrixData);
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
