// Stand-in for the host's generator framework: the base class of a code-generator plug-in, its settings
// store, the C file writer and the message sink, with only the members the generator calls.
namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    /// <summary>The host's message sink: a message id, its priority, the sender and the message's arguments.</summary>
    public delegate void SendMessage(MessageIDList messageId, MessagePriority priority, object sender, params object[] arguments);
}

namespace torneTec.FlexRayMM.AbstractGenerator.Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>Appends one line to a section of a code file, indented by the given number of levels.</summary>
    public delegate void AddCodeLine(string codeLine, int indentation);

    public interface IGeneratorParameter
    {
        string Id { get; }
        object Value { get; set; }
    }

    public interface ICodeFile
    {
        string FileName { get; }
        EFileType FileType { get; }
        void AddCodeLine(ECodeSection section, string codeLine);
        void AddCodeLines(ECodeSection section, IEnumerable<string> codeLines);
        AddCodeLine GetAddCodeLine(ECodeSection section);
    }

    public interface ICodeFileCreator
    {
        ICodeFile InstantiateCodeFile(EFileType fileType, string path);
        void DeleteCodeFile(ICodeFile codeFile);
        void FlushCode();
    }

    /// <summary>Thrown when a generation cannot be completed; the cause, if any, is the inner exception.</summary>
    public class IncompletedCodeGenerationException : Exception
    {
        public IncompletedCodeGenerationException()
            : base("The code generation could not be completed.")
        {
        }

        public IncompletedCodeGenerationException(Exception innerException)
            : base("The code generation could not be completed: " + innerException.Message, innerException)
        {
        }
    }
}

namespace torneTec.FlexRayMM.AbstractGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using torneTec.FlexRayMM.MessageManager.Interfaces;

    /// <summary>Base of every code generator the host loads.</summary>
    public abstract class Generator
    {
        protected GeneratorSettings m_GeneratorSettings;
        protected ICodeFileCreator m_CodeFileCreator;
        protected SendMessage m_SendMessage;

        protected Generator(SendMessage sendMessage)
        {
            m_SendMessage = sendMessage;
            m_CodeFileCreator = new CodeFileCreator();
        }

        /// <summary>The settings the host shows, stores and passes on to the generation.</summary>
        public GeneratorSettings GeneratorSettings
        {
            get { return m_GeneratorSettings; }
        }

        /// <summary>Checks that the host handed in both data models; a generator writes its files in its override.</summary>
        public virtual void GenerateCode(torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData kMatrixData,
            torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgData busCfgData)
        {
            if (kMatrixData == null) throw new ArgumentNullException("kMatrixData");
            if (busCfgData == null) throw new ArgumentNullException("busCfgData");
        }

        /// <summary>Drops the intermediate results of a generation.</summary>
        public virtual void ClearDataStructure()
        {
        }
    }

    /// <summary>One named setting of a generator; a value set is converted to the parameter's type.</summary>
    public class GeneratorParameter : IGeneratorParameter
    {
        private readonly Type m_Type;
        private object m_Value;

        public GeneratorParameter(string id, Type type, object defaultValue, bool visible, SendMessage sendMessage)
        {
            Id = id;
            m_Type = type;
            Value = defaultValue;
        }

        public GeneratorParameter(string id, Type type, object defaultValue, bool visible, bool editable, bool serialized, SendMessage sendMessage)
            : this(id, type, defaultValue, visible, sendMessage)
        {
        }

        public string Id { get; private set; }

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value == null ? null : Convert.ChangeType(value, m_Type, CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// The parameters of a generator by id. The host's own parameters are "Id", "Version", "RelativePath" and
    /// "AbsolutePath"; they are saved by GetObjectData and restored by the deserialising constructor.
    /// </summary>
    [Serializable]
    public class GeneratorSettings : ISerializable
    {
        private static readonly string[] HostParameterIds = { "Id", "Version", "RelativePath", "AbsolutePath" };

        protected IDictionary<string, IGeneratorParameter> m_GeneratorParametersCollection = new Dictionary<string, IGeneratorParameter>();
        protected SendMessage m_SendMessage;

        public GeneratorSettings(SendMessage sendMessage)
        {
            m_SendMessage = sendMessage;
            foreach (string id in HostParameterIds)
            {
                m_GeneratorParametersCollection.Add(id, new GeneratorParameter(id, typeof(string), "", false, sendMessage));
            }
        }

        protected GeneratorSettings(SerializationInfo info, StreamingContext context)
            : this((SendMessage)null)
        {
            foreach (SerializationEntry entry in info)
            {
                if (HostParameterIds.Contains(entry.Name))
                {
                    GetParameter(entry.Name).Value = entry.Value;
                }
            }
        }

        /// <summary>The parameter with this id; KeyNotFoundException where none is registered.</summary>
        public IGeneratorParameter GetParameter(string id)
        {
            return m_GeneratorParametersCollection[id];
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (string id in HostParameterIds)
            {
                info.AddValue(id, GetParameter(id).Value);
            }
        }
    }

    /// <summary>Collects the lines of the code files of one generation and writes them out on FlushCode.</summary>
    public class CodeFileCreator : ICodeFileCreator
    {
        private readonly List<CodeFile> m_CodeFiles = new List<CodeFile>();

        public ICodeFile InstantiateCodeFile(EFileType fileType, string path)
        {
            CodeFile codeFile = new CodeFile(fileType, path);
            m_CodeFiles.Add(codeFile);
            return codeFile;
        }

        public void DeleteCodeFile(ICodeFile codeFile)
        {
            m_CodeFiles.Remove(codeFile as CodeFile);
        }

        /// <summary>Writes every file still held to its path, its sections in their order.</summary>
        public void FlushCode()
        {
            foreach (CodeFile codeFile in m_CodeFiles)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(codeFile.Path));
                Directory.CreateDirectory(folder);
                File.WriteAllLines(codeFile.Path, codeFile.GetLines());
            }
        }

        private class CodeFile : ICodeFile
        {
            private readonly SortedDictionary<ECodeSection, List<string>> m_Sections = new SortedDictionary<ECodeSection, List<string>>();

            public CodeFile(EFileType fileType, string path)
            {
                FileType = fileType;
                Path = path;
            }

            public string Path { get; private set; }

            public string FileName
            {
                get { return System.IO.Path.GetFileName(Path); }
            }

            public EFileType FileType { get; private set; }

            public void AddCodeLine(ECodeSection section, string codeLine)
            {
                List<string> lines;
                if (!m_Sections.TryGetValue(section, out lines))
                {
                    lines = new List<string>();
                    m_Sections.Add(section, lines);
                }
                lines.Add(codeLine);
            }

            public void AddCodeLines(ECodeSection section, IEnumerable<string> codeLines)
            {
                foreach (string codeLine in codeLines)
                {
                    AddCodeLine(section, codeLine);
                }
            }

            public AddCodeLine GetAddCodeLine(ECodeSection section)
            {
                return (codeLine, indentation) => AddCodeLine(section, new string('\t', indentation) + codeLine);
            }

            public IEnumerable<string> GetLines()
            {
                return m_Sections.Values.SelectMany(lines => lines);
            }
        }
    }
}
