// Stand-in for the host's bus data model: an in-memory graph of nodes, each of one entity of the bus
// configuration ("BusCfg") or the communication matrix ("KMatrix"), holding attribute values and named
// relations to other nodes of either model. The entity interfaces the generator reads are answered by
// ModelProxy from this graph.
namespace TorneTec.Hbc.Data
{
    using System.Collections.Generic;

    /// <summary>A node of the data model.</summary>
    public interface IObjectBase
    {
    }

    /// <summary>Reads one attribute of a node, converted to T; null (or default) where the node does not hold it.</summary>
    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase node);
        T this[IObjectBase node] { get; }
    }

    /// <summary>One named relation: the nodes a node points to under this name.</summary>
    public interface IRelation
    {
        IEnumerable<IObjectBase> Children(IObjectBase node);
    }
}

namespace torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common
{
    using System.Collections.Generic;
    using TorneTec.Hbc.Data;

    /// <summary>An entity of the data model: its nodes, and whether a node belongs to it.</summary>
    public interface IAbstractBusEntity
    {
        IEnumerable<IObjectBase> TopNodes { get; }
        bool CanHandleEntity(IObjectBase node);
    }
}

namespace HostStubs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
    using TorneTec.Hbc.Data;

    public sealed class Node : IObjectBase
    {
        internal readonly Dictionary<string, object> Attributes = new Dictionary<string, object>();
        internal readonly Dictionary<string, List<Node>> Relations = new Dictionary<string, List<Node>>();

        internal Node(BusGraph graph, string model, string entity, string id)
        {
            Graph = graph;
            Model = model;
            Entity = entity;
            Id = id;
        }

        public BusGraph Graph { get; private set; }
        public string Model { get; private set; }
        public string Entity { get; private set; }
        public string Id { get; private set; }

        internal IEnumerable<Node> Related(string relation)
        {
            List<Node> nodes;
            return Relations.TryGetValue(relation, out nodes) ? nodes : Enumerable.Empty<Node>();
        }

        public override string ToString()
        {
            return Model + "." + Entity + " " + Id;
        }
    }

    /// <summary>The nodes of one project; BusCfgData and KMatrixData are the two models the host hands to a generator.</summary>
    public sealed class BusGraph
    {
        private static readonly Regex ParentChild = new Regex("^Is(ChildOf|ParentOf)(BusCfg|KMatrix)(\\w+)$");
        private static readonly Dictionary<string, string[]> AbstractEntities = new Dictionary<string, string[]>
        {
            { "AbstractPort", new[] { "InPort", "OutPort" } },
            { "AbstractTask", new[] { "CommunicationTask", "ApplicationTask", "GroundStateTask" } },
        };

        private readonly List<Node> m_Nodes = new List<Node>();

        public BusGraph()
        {
            BusCfgData = ModelProxy.Create<IBusCfgData>(ModelProxy.RootHandler(this, "BusCfg"));
            KMatrixData = ModelProxy.Create<IKMatrixData>(ModelProxy.RootHandler(this, "KMatrix"));
        }

        public IBusCfgData BusCfgData { get; private set; }
        public IKMatrixData KMatrixData { get; private set; }

        public Node AddNode(string model, string entity, string id)
        {
            if (model != "BusCfg" && model != "KMatrix")
            {
                throw new ArgumentException("A node belongs to the model BusCfg or KMatrix, not '" + model + "'.");
            }
            Node node = new Node(this, model, entity, id);
            m_Nodes.Add(node);
            return node;
        }

        public void SetAttribute(Node node, string name, object value)
        {
            node.Attributes[name] = value;
        }

        /// <summary>
        /// Relates two nodes. A parent/child relation ("IsChildOfBusCfgOutPort") also gets its other direction
        /// ("IsParentOfBusCfgFrame" on the out-port), as the host's model keeps both.
        /// </summary>
        public void Relate(Node from, string relation, Node to)
        {
            AddRelation(from, relation, to);
            Match match = ParentChild.Match(relation);
            if (match.Success)
            {
                string inverse = match.Groups[1].Value == "ChildOf" ? "IsParentOf" : "IsChildOf";
                AddRelation(to, inverse + from.Model + from.Entity, from);
            }
        }

        private static void AddRelation(Node from, string relation, Node to)
        {
            List<Node> nodes;
            if (!from.Relations.TryGetValue(relation, out nodes))
            {
                nodes = new List<Node>();
                from.Relations.Add(relation, nodes);
            }
            if (!nodes.Contains(to))
            {
                nodes.Add(to);
            }
        }

        /// <summary>The nodes of an entity; an abstract entity (AbstractPort, AbstractTask, Element) has those of the entities under it.</summary>
        internal IEnumerable<Node> NodesOf(string model, string entity)
        {
            string[] entities;
            if (entity == "Element")
            {
                return m_Nodes.Where(n => n.Model == model);
            }
            if (!AbstractEntities.TryGetValue(entity, out entities))
            {
                entities = new[] { entity };
            }
            return m_Nodes.Where(n => n.Model == model && entities.Contains(n.Entity));
        }
    }

    /// <summary>Implements the data model's interfaces at run time, member by member, from the graph.</summary>
    public class ModelProxy : DispatchProxy
    {
        private Func<MethodInfo, object[], object> m_Handler;

        internal static T Create<T>(Func<MethodInfo, object[], object> handler)
        {
            return (T)Create(typeof(T), handler);
        }

        internal static object Create(Type interfaceType, Func<MethodInfo, object[], object> handler)
        {
            ModelProxy proxy = (ModelProxy)DispatchProxy.Create(interfaceType, typeof(ModelProxy));
            proxy.m_Handler = handler;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            return m_Handler(targetMethod, args);
        }

        private static string PropertyName(MethodInfo method)
        {
            if (!method.Name.StartsWith("get_", StringComparison.Ordinal))
            {
                throw new NotSupportedException(method.Name);
            }
            return method.Name.Substring(4);
        }

        /// <summary>IBusCfgData / IKMatrixData: Entities, and each entity by name.</summary>
        internal static Func<MethodInfo, object[], object> RootHandler(BusGraph graph, string model)
        {
            Dictionary<string, object> entities = new Dictionary<string, object>();
            object entitiesProxy = null;
            Func<MethodInfo, object[], object> entityLookup = (method, args) =>
            {
                string entity = PropertyName(method);
                object proxy;
                if (!entities.TryGetValue(entity, out proxy))
                {
                    proxy = Create(method.ReturnType, EntityHandler(graph, model, entity));
                    entities.Add(entity, proxy);
                }
                return proxy;
            };
            return (method, args) => entitiesProxy ?? (entitiesProxy = Create(method.ReturnType, entityLookup));
        }

        private static Func<MethodInfo, object[], object> EntityHandler(BusGraph graph, string model, string entity)
        {
            object data = null, relations = null;
            return (method, args) =>
            {
                switch (method.Name)
                {
                    case "get_TopNodes":
                        return graph.NodesOf(model, entity).Cast<IObjectBase>().ToList();
                    case "CanHandleEntity":
                        return graph.NodesOf(model, entity).Contains(args[0]);
                    case "get_Data":
                        return data ?? (data = Create(method.ReturnType, (m, a) =>
                            Activator.CreateInstance(typeof(DataAccessor<>).MakeGenericType(m.ReturnType.GetGenericArguments()[0]), PropertyName(m))));
                    case "get_Relations":
                        return relations ?? (relations = Create(method.ReturnType, (m, a) => new Relation(PropertyName(m))));
                }
                throw new NotSupportedException(method.Name);
            };
        }
    }

    internal sealed class Relation : IRelation
    {
        private readonly string m_Name;

        public Relation(string name)
        {
            m_Name = name;
        }

        public IEnumerable<IObjectBase> Children(IObjectBase node)
        {
            return ((Node)node).Related(m_Name).Cast<IObjectBase>().ToList();
        }
    }

    internal sealed class DataAccessor<T> : IDataAccessor<T>
    {
        private readonly string m_Attribute;

        public DataAccessor(string attribute)
        {
            m_Attribute = attribute;
        }

        public T this[IObjectBase node]
        {
            get { return GetValue(node); }
        }

        public T GetValue(IObjectBase node)
        {
            object value;
            if (!((Node)node).Attributes.TryGetValue(m_Attribute, out value) || value == null)
            {
                return default(T);
            }
            return (T)Convert(value, typeof(T));
        }

        /// <summary>Converts a stored value (string, number, bool or list) to the accessor's type.</summary>
        private static object Convert(object value, Type type)
        {
            if (type == typeof(object) || type.IsInstanceOfType(value))
            {
                return value;
            }
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
            {
                return value is string ? Enum.Parse(underlying, (string)value) : Enum.ToObject(underlying, value);
            }
            if (underlying.IsGenericType && underlying.GetGenericTypeDefinition() == typeof(IList<>))
            {
                Type element = underlying.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in (IEnumerable)value)
                {
                    list.Add(Convert(item, element));
                }
                return list;
            }
            return System.Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }
    }
}
