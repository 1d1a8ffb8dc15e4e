// Stand-in for the host program's project loading: reads a project file (JSON) into the data model graph
// and the generator parameters.
namespace HostStubs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.Json;

    /// <summary>
    /// A project: { "parameters": { id: value }, "busCfg": [ node ], "kMatrix": [ node ] }, where a node is
    /// { "id", "entity", "attributes": { name: value }, "relations": { name: [ node id ] } }.
    /// </summary>
    public sealed class ProjectFile
    {
        private ProjectFile()
        {
            Graph = new BusGraph();
            Parameters = new Dictionary<string, object>();
        }

        public BusGraph Graph { get; private set; }
        public IDictionary<string, object> Parameters { get; private set; }

        public static ProjectFile Load(string path)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                return Read(document.RootElement);
            }
        }

        public static ProjectFile Read(JsonElement root)
        {
            ProjectFile project = new ProjectFile();
            Dictionary<string, Node> nodes = new Dictionary<string, Node>();
            List<KeyValuePair<Node, JsonElement>> relations = new List<KeyValuePair<Node, JsonElement>>();
            JsonElement section;

            if (root.TryGetProperty("parameters", out section))
            {
                foreach (JsonProperty parameter in section.EnumerateObject())
                {
                    project.Parameters[parameter.Name] = Value(parameter.Value);
                }
            }
            foreach (string model in new[] { "BusCfg", "KMatrix" })
            {
                if (!root.TryGetProperty(char.ToLowerInvariant(model[0]) + model.Substring(1), out section))
                {
                    continue;
                }
                foreach (JsonElement element in section.EnumerateArray())
                {
                    string id = element.GetProperty("id").GetString();
                    if (nodes.ContainsKey(id))
                    {
                        throw new InvalidDataException("The node id '" + id + "' stands twice in the project file.");
                    }
                    Node node = project.Graph.AddNode(model, element.GetProperty("entity").GetString(), id);
                    nodes.Add(id, node);
                    JsonElement attributes, related;
                    if (element.TryGetProperty("attributes", out attributes))
                    {
                        foreach (JsonProperty attribute in attributes.EnumerateObject())
                        {
                            project.Graph.SetAttribute(node, attribute.Name, Value(attribute.Value));
                        }
                    }
                    if (element.TryGetProperty("relations", out related))
                    {
                        relations.Add(new KeyValuePair<Node, JsonElement>(node, related));
                    }
                }
            }
            foreach (KeyValuePair<Node, JsonElement> entry in relations)
            {
                foreach (JsonProperty relation in entry.Value.EnumerateObject())
                {
                    foreach (JsonElement target in relation.Value.EnumerateArray())
                    {
                        Node to;
                        if (!nodes.TryGetValue(target.GetString(), out to))
                        {
                            throw new InvalidDataException("The relation " + relation.Name + " of '" + entry.Key.Id + "' names the unknown node '" + target.GetString() + "'.");
                        }
                        project.Graph.Relate(entry.Key, relation.Name, to);
                    }
                }
            }
            return project;
        }

        private static object Value(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Number:
                    long integer;
                    return value.TryGetInt64(out integer) ? (object)integer : value.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return value.GetBoolean();
                case JsonValueKind.Array:
                    return value.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.Null:
                    return null;
            }
            throw new InvalidDataException("The value " + value + " is neither text, number, truth value nor list.");
        }
    }
}
