// Stand-in for the host program: loads a project file, hands its data model to the FTCom code generator as
// the host does, and prints the generator's messages.
namespace HostStubs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using torneTec.FlexRayMM.FTComCodeGenerator;
    using torneTec.FlexRayMM.MessageManager.Interfaces;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: FTComHost <project file> <output folder>");
                return 2;
            }
            try
            {
                Run(args[0], args[1], PrintMessage);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                {
                    Console.Error.WriteLine("  cause: " + inner.GetType().Name + ": " + inner.Message);
                }
                return 1;
            }
        }

        /// <summary>Generates the code of the project into the output folder, as the host does.</summary>
        public static void Run(string projectPath, string outputFolder, SendMessage sendMessage)
        {
            ProjectFile project = ProjectFile.Load(projectPath);
            FTComCodeGenerator generator = new FTComCodeGenerator(sendMessage);
            foreach (KeyValuePair<string, object> parameter in project.Parameters)
            {
                generator.GeneratorSettings.GetParameter(parameter.Key).Value = parameter.Value;
            }
            generator.GeneratorSettings.GetParameter("AbsolutePath").Value = Path.GetFullPath(outputFolder);
            generator.GenerateCode(project.Graph.KMatrixData, project.Graph.BusCfgData);
        }

        private static void PrintMessage(MessageIDList messageId, MessagePriority priority, object sender, params object[] arguments)
        {
            Console.WriteLine(priority + ": " + messageId + " " + string.Join(" ", arguments));
        }
    }
}
