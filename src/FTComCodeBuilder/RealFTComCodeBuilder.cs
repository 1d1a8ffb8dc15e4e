/*
 * Turns the virtual FTCom code model into four generated C files for one ECU: a header, a main
 * source, a message API source and an API source. GenerateCode reads the bus configuration and
 * matrix data to set the PDU and XCP mode flags, then creates the four code files and fills the
 * header before the sources. The main source gets the variable definitions and the two API sources
 * get extern copies, while each function's prototype and body go to one of the three sources
 * according to its type. Function bodies are written by the static Real*Builder classes, which
 * receive the mode flags and an AddCodeLine delegate for the chosen file. After a successful build
 * the code is flushed, one message per file is sent and the code files are released.
 */
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter;
using BDA = torneTec.Bus.Common.BusDataAccessSupporter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// Provides the facilities to generate the code as being represented in the virtual code.
    /// This class is responsible for file based codes, whereas the RealHeaderBuilders and
    /// RealCodeBuilders are responsible for the codes.
    /// </summary>
    class RealFTComCodeBuilder
    {
        /// <summary>
        /// Supplies the AbsolutePath and RelativePath output parameters and the ConsistencyCheck
        /// and IntegrityCheck switches. The switches are cast straight to bool, so they must hold
        /// boolean values.
        /// </summary>
        FTComCodeGeneratorSettings  m_GeneratorSettings;
        /// <summary>
        /// Source of all generated content: its macro, typedef, structure, variable and API
        /// containers are walked in sorted order by the generation methods below.
        /// </summary>
        VirtualFTComCode.VirtualFTComCode m_VirtualCode;
        /// <summary>
        /// Creates the four code files, flushes them and deletes them again, both on success and on
        /// failure.
        /// </summary>
        ICodeFileCreator m_CodeFileCreator;
        
        /// <summary>
        /// The four code files are created in GenerateCode, filled by GenerateFTComHeaderFile and
        /// GenerateFTComSourceFile, and released after the flush or after a failure.
        /// </summary>
        ICodeFile m_HeaderFTComFile;
        ICodeFile m_SourceFTComFile;

        /// <summary>
        /// The message API file collects the signal-related functions. The API file collects
        /// status, control, membership, data manipulation and most frame-related functions. Both
        /// see the global variables only as extern declarations.
        /// </summary>
        ICodeFile m_SourceFTComMsgApiFile;
        ICodeFile m_SourceFTComApiFile;
        

        IFormatProvider formatProvider;

        /// <summary>
        /// Invoked once per generated file, and only after FlushCode has returned.
        /// </summary>
        SendMessage sendMessage;
        /// <summary>
        /// Set by GenerateCode from the matrix root node. When true, LPDU variables get controller
        /// comments and task bodies come from the LPDU task builder instead of the frame-based one.
        /// </summary>
        bool m_PDUMode; 

        /// <summary>
        /// Provides the ECU node and the config-id postfix used in file names. The matrix data
        /// below provides the root node for PDU detection and is passed on to the frame, reset and
        /// task builders.
        /// </summary>
        IBusCfgData m_busCfgData;
        IKMatrixData m_kMatrixData;
        /// <summary>
        /// Accessor set used for every model lookup here: short names, parent relations, buffer
        /// numbers and the XCP master id.
        /// </summary>
        BDASAccessors m_accessorObj;
        
        /// <summary>
        /// true, when an XCP master node exists in the bus configuration data model.
        /// </summary>
        bool m_XCPMode;                
                
        /// <summary>
        /// Initializes a new instance of the FTComCodeBuilder class.
        /// </summary>
        /// <param name="GeneratorSettings">Generator settings container.</param>
        /// <param name="virtualCode">Virtual code object to get virtual code from.</param>
        /// <param name="codeFileCreator">Code file creator.</param>
        /// <param name="sendMessage">Delegate to invoke for sending messages out to the MessageManager.</param>
        public RealFTComCodeBuilder(IBusCfgData busCfgData, IKMatrixData kMatrixData, 
            FTComCodeGeneratorSettings generatorSettings,
            VirtualFTComCode.VirtualFTComCode virtualCode, ICodeFileCreator codeFileCreator, SendMessage sendMessage, BDASAccessors accessorObj)
        {
           
            // Only stores references. Both mode flags start false and are set only inside
            // GenerateCode.
            m_GeneratorSettings = generatorSettings;
            m_VirtualCode = virtualCode;
            m_CodeFileCreator = codeFileCreator;
            formatProvider = CultureInfo.GetCultureInfo("en-US");
            this.sendMessage = sendMessage;
            this.m_PDUMode = false;
            this.m_XCPMode = false; 
            this.m_busCfgData = busCfgData;
            this.m_kMatrixData = kMatrixData;
            this.m_accessorObj = accessorObj; ;            
        }

        /// <summary>
        /// Generate code.
        /// </summary>
        public void GenerateCode()
        {
            IObjectBase ecuNode;
            string filePath;

            // The first top node of the ECU entity is the ECU being generated, and its short name
            // becomes the base of every file name. This line runs before the try block, so if
            // First() throws on an empty entity no cleanup runs.
            ecuNode = ((IAbstractBusEntity)m_busCfgData.Entities.ECU).TopNodes.First();            
            bool currentFormat = true;

            /* check the current format */
            IObjectBase kmRootNode = ((IAbstractBusEntity)m_kMatrixData.Entities.Root).TopNodes.First();
            // Must run before any source generation, because the variable comments and the frame,
            // task, init, reset and free bodies all branch on m_PDUMode.
            m_PDUMode = DataStructureAnalyzer.CheckPDUMode(kmRootNode, m_accessorObj);

            /* Check whether the XCPMASTER node is present within BC dm */
            IObjectBase clusterNode = ((IAbstractBusEntity)m_accessorObj.BusCfgClusterIfc).TopNodes.First();
            // XCP mode is switched on whenever the cluster's XCP master node id has any value. It
            // is only ever set to true here, so a second call on the same instance keeps an
            // earlier true.
            if (m_accessorObj.BusCfgClusterIfc.Data.XCPMasterNodeId.GetValue(clusterNode) != null)
            {
                m_XCPMode = true;
            }

            // Any exception while building the path or the file contents deletes all four code
            // files and is rethrown wrapped in IncompletedCodeGenerationException, so the flush
            // below is never reached with a partial set.
            try
            {
                /* Create file path to generate source and header files*/
                filePath = Path.Combine(m_GeneratorSettings.GetParameter
                    ("AbsolutePath").Value.ToString(),
                    m_GeneratorSettings.GetParameter("RelativePath").Value.ToString());
                // Example: AbsolutePath "C:\gen", RelativePath "out" and ECU short name "Node"
                // give "C:\gen\out\Node". Each file name then adds "_ftcl", "_ftcl_msg_api" or
                // "_ftcl_api", the config-id postfix and ".c" or ".h" by plain string
                // concatenation.
                filePath = Path.Combine(filePath, m_accessorObj.BusCfgShortNameAccessor.GetValue(ecuNode));

                // The same suffix strings are built again for the completion messages after the
                // flush, so renaming a file means changing both places.
                m_SourceFTComFile = m_CodeFileCreator.InstantiateCodeFile(EFileType.Source, filePath + ("_ftcl" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c"));
                m_SourceFTComMsgApiFile = m_CodeFileCreator.InstantiateCodeFile(EFileType.Source, filePath + ("_ftcl_msg_api" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c"));
                m_SourceFTComApiFile = m_CodeFileCreator.InstantiateCodeFile(EFileType.Source, filePath + ("_ftcl_api" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c"));
                m_HeaderFTComFile = m_CodeFileCreator.InstantiateCodeFile(EFileType.Header, filePath + ("_ftcl" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".h"));

                // Every file gets the common file header before its own content. The header file
                // is filled before the sources because the source include directives use its
                // FileName.
                RealHeaderBuilder.GenerateFileHeader(m_SourceFTComFile, ecuNode, m_GeneratorSettings, m_accessorObj);
                RealHeaderBuilder.GenerateFileHeader(m_SourceFTComMsgApiFile, ecuNode, m_GeneratorSettings, m_accessorObj);
                RealHeaderBuilder.GenerateFileHeader(m_SourceFTComApiFile, ecuNode, m_GeneratorSettings, m_accessorObj);
                RealHeaderBuilder.GenerateFileHeader(m_HeaderFTComFile, ecuNode, m_GeneratorSettings, m_accessorObj);

                // Header:
                GenerateFTComHeaderFile(m_HeaderFTComFile);

                // Source:
                GenerateFTComSourceFile(m_SourceFTComFile, m_SourceFTComMsgApiFile, m_SourceFTComApiFile, m_HeaderFTComFile);
            }
            catch (Exception e)
            {
                // Releases all four files even if only some were filled. The original exception
                // becomes the inner exception of the rethrown one.
                m_CodeFileCreator.DeleteCodeFile(m_HeaderFTComFile);
                m_CodeFileCreator.DeleteCodeFile(m_SourceFTComFile);
                m_CodeFileCreator.DeleteCodeFile(m_SourceFTComMsgApiFile);
                m_CodeFileCreator.DeleteCodeFile(m_SourceFTComApiFile);
               
                throw new IncompletedCodeGenerationException(e);
            }
            // currentFormat is initialised to true and is not changed in this method, so this
            // block runs after every successful generation.
            if (currentFormat)
            {
                try
                {
                    // Writes the code files. The four completion messages, each carrying a file's
                    // full path, are sent only if this returns.
                    m_CodeFileCreator.FlushCode();                    
                    sendMessage(MessageIDList.INFO_GENERATION_FLEXRAY_FILE_FINISHED, MessagePriority.Info, this, filePath + "_ftcl" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c");
                    sendMessage(MessageIDList.INFO_GENERATION_FLEXRAY_FILE_FINISHED, MessagePriority.Info, this, filePath + "_ftcl_msg_api" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c");
                    sendMessage(MessageIDList.INFO_GENERATION_FLEXRAY_FILE_FINISHED, MessagePriority.Info, this, filePath + "_ftcl_api" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".c");
                    sendMessage(MessageIDList.INFO_GENERATION_FLEXRAY_FILE_FINISHED, MessagePriority.Info, this, filePath + "_ftcl" + CommonDMChecker.GetConfigIdAsVariablePostfix(m_busCfgData) + ".h");
                }
                catch (IncompletedCodeGenerationException e)
                {
                    // Only an IncompletedCodeGenerationException from the flush or the messages is
                    // wrapped again here. Exceptions of any other type pass through unwrapped, and
                    // the finally block still runs.
                    throw new IncompletedCodeGenerationException(e);
                }
                finally
                {
                    // Releases the code files whether the flush succeeded or failed.
                    m_CodeFileCreator.DeleteCodeFile(m_HeaderFTComFile);
                    m_CodeFileCreator.DeleteCodeFile(m_SourceFTComFile);
                    m_CodeFileCreator.DeleteCodeFile(m_SourceFTComMsgApiFile);
                    m_CodeFileCreator.DeleteCodeFile(m_SourceFTComApiFile);
                }
            }
        }

        /// <summary>
        /// Prepare the FTCOM header file from the FTComHeaderFileContent and update
        /// the FTCOM virtual header file's Body part using information from the VirtualFTComCode 
        /// object. This includes defines, types, structure declarations and global function(API) 
        /// declarations.
        /// </summary>
        private void GenerateFTComHeaderFile(ICodeFile FTComHeaderFile)
        {
            // Guard name: the file name with dots turned into underscores, upper-cased and
            // enclosed in underscores. For a file named "node_ftcl.h" this yields "_NODE_FTCL_H_".
            string identifier = "_" + FTComHeaderFile.FileName.Replace('.', '_').ToUpper() + "_";

            // multiple-inclusion protection
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "");            
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "/* Multiple-inclusion protection */");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#if !defined (" + identifier + ")");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#define " + identifier);
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "");
            // The footer closes, in order, the two conditionals that open the extern "C" block
            // added below for _DS2510 builds compiled as C++, and then the inclusion guard. The
            // three #endif lines must stay paired with those openers.
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "#ifdef _DS2510");
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "#ifdef __cplusplus");
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "}");
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "#endif");
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "#endif");            
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "#endif");
            FTComHeaderFile.AddCodeLine(ECodeSection.Footer, "");

            // include directives
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "/* Include directives */");
            // These library headers are included inside the guard of every generated FTCom header.
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#include <dsftcom.h>");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#include <dsfral.h>");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#include <string.h>");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#ifdef _DS2510");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#ifdef __cplusplus");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "extern \"C\" {");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#endif");
            FTComHeaderFile.AddCodeLine(ECodeSection.Header, "#endif");

            // declares globals
            FTComHeaderFile.AddCodeLine(ECodeSection.Body, "/* Global define body */");

            // Each enabled check emits a single line: the first line of the matching define's
            // declaration. The define is looked up in ConfigMacrosContainer by its base name plus
            // the config-id postfix, so the virtual code must hold it under exactly that key.
            if ((bool)m_GeneratorSettings.GetParameter("ConsistencyCheck").Value)
            {
                string identifierString = "DATA_CONSISTENCY_CHECK";
                identifierString += CommonDMChecker.GetConfigIdAsVariablePostfix(m_VirtualCode.BusCfgData);
                Define definition = m_VirtualCode.ConfigMacrosContainer[identifierString];
                FTComHeaderFile.AddCodeLine(ECodeSection.Body, definition.GenerateDeclaration(0)[0]);
            }

            if ((bool)m_GeneratorSettings.GetParameter("IntegrityCheck").Value)
            {
                string identifierString = "DATA_INTEGRITY_CHECK";
                identifierString += CommonDMChecker.GetConfigIdAsVariablePostfix(m_VirtualCode.BusCfgData);
                Define definition = m_VirtualCode.ConfigMacrosContainer[identifierString];
                FTComHeaderFile.AddCodeLine(ECodeSection.Body, definition.GenerateDeclaration(0)[0]);
            }

            // Each macro API entry is cast to FTComControlMacroAPI, so this container may hold
            // only that type. Entries are emitted in comparer order.
            foreach (Define apiDefinition in new IterSort(m_VirtualCode.MacroAPIContainer.Values, new CodeElementsComparer()))
            {
                string apiDefinitionString = apiDefinition.GetDeclarationString(null);

                Variable relatedVariable = ((FTComControlMacroAPI)apiDefinition).RelatedFTComControlVariable;

                IList<string> variableCodeLines = relatedVariable.GenerateDeclaration(0);

                // Only the first line of the related variable's declaration is used, prefixed with
                // extern, so the header declares the variable without defining it.
                FTComHeaderFile.AddCodeLine(ECodeSection.Body, "extern " + variableCodeLines[0]);
                // The macro line ends by zeroing the related variable. For a variable named
                // ctrlFlag, " ctrlFlag = 0;" is appended to the macro's declaration string.
                apiDefinitionString += " " + relatedVariable.Identifier + " = 0;";
                FTComHeaderFile.AddCodeLine(ECodeSection.Body, apiDefinitionString);
            }
            
            FTComHeaderFile.AddCodeLine(ECodeSection.Body, "");

            // declare types
            FTComHeaderFile.AddCodeLine(ECodeSection.Declaration, "/* Message related defines */");
            // Typedefs come before structures in the Declaration section, so structures can use
            // them.
            foreach (Typedef typeDef in new IterSort(m_VirtualCode.TypeDefsContainer.Values, new CodeElementsComparer()))
            {
                FTComHeaderFile.AddCodeLines(ECodeSection.Declaration, typeDef.GenerateDeclaration(0));
            }
            FTComHeaderFile.AddCodeLine(ECodeSection.Declaration, "");

            // declares structures
            foreach (Structure structureDef in new IterSort(m_VirtualCode.StructuresContainer.Values, new CodeElementsComparer()))
            {
                // Each structure declaration is followed by a blank line.
                FTComHeaderFile.AddCodeLines(ECodeSection.Declaration, structureDef.GenerateDeclaration(0));
                FTComHeaderFile.AddCodeLine(ECodeSection.Declaration, "");
            }

            // declares APIs
            Type previousType = null;

            FTComHeaderFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "/* Global function declarations\t*/");
            // A blank line is inserted each time the runtime type changes from the previous
            // function in sorted order. Functions of one kind therefore form a block only as far
            // as the comparer keeps them next to each other.
            foreach (Function function in new IterSort(m_VirtualCode.APIContainer.Values,new CodeElementsComparer()))
            {
                if (previousType == null)
                {
                    // The first function only sets the initial type, so no blank line comes before
                    // the first declaration.
                    previousType = function.GetType();
                }

                if (previousType != function.GetType())
                {
                    previousType = function.GetType();
                    FTComHeaderFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "");
                }

                // The header uses GenerateHeaderDeclaration, while the sources use
                // GenerateDeclaration for their prototypes and for the lines that become
                // definition headers.
                FTComHeaderFile.AddCodeLines(ECodeSection.GlobalFunctionsDecl, function.GenerateHeaderDeclaration(0));
            }

            FTComHeaderFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "");
        }
		
        /// <summary>
        /// Generate include directives for the given FTCom source file.
        /// </summary>
        /// <param name="FTComSourceFile">FTCom source file to be processed.</param>
        /// <param name="FTComHeaderFile">Relevant FTCom header file.</param>
        private static void GenerateIncludeDirectives(ICodeFile FTComSourceFile, ICodeFile FTComHeaderFile)
        {
            // Uses the same guard scheme as the header. The source footer gets only the guard's
            // #endif, and the header is included once by its bare file name in angle brackets.
            string identifier = "_" + FTComSourceFile.FileName.Replace('.', '_').ToUpper() + "_";

            FTComSourceFile.AddCodeLine(ECodeSection.Header, "");

            // multiple-inclusion protection
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "/* Multiple-inclusion protection */");
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "#if !defined (" + identifier + ")");
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "#define " + identifier);
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "");
            FTComSourceFile.AddCodeLine(ECodeSection.Footer, "#endif");
            FTComSourceFile.AddCodeLine(ECodeSection.Footer, "");

            // include directives
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "/* Include directives */");
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "#include <" + FTComHeaderFile.FileName + ">");
            FTComSourceFile.AddCodeLine(ECodeSection.Header, "");
        }

        /// <summary>
        /// Update the FTComSourceFile with the needed information in the VirtualFTComCode
        /// object, including variables, function declarations and body.
        /// </summary>
        /// <param name="FTComSourceFile"> FTComSourceFile for generate</param>
        private void GenerateFTComSourceFile(ICodeFile FTComSourceFile, ICodeFile FTComMsgApiSourceFile, ICodeFile FTComApiSourceFile, ICodeFile FTComHeaderFile)
        {
            // One indent counter is shared by all function bodies. Each body raises it after its
            // opening brace and lowers it before its closing brace, so it is back at zero after
            // every function.
            int indent = 0;
            // include directives            
            GenerateIncludeDirectives(FTComSourceFile, FTComHeaderFile);
            // All three sources include the same header, so they share its types, macros and
            // function declarations.
            GenerateIncludeDirectives(FTComMsgApiSourceFile, FTComHeaderFile);
            GenerateIncludeDirectives(FTComApiSourceFile, FTComHeaderFile);

            // declares variables
            FTComSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "/* Global variable declaration */");
            FTComMsgApiSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "/* Global variable declaration */");
            
            String commentString;            
            Type previousType = null;
            // Every variable is defined once in the main source and declared extern in both API
            // sources, in the same sorted order.
            foreach (Variable currentVariable in new IterSort(m_VirtualCode.VariablesContainer.Values,new CodeElementsComparer()))
            {
                if (previousType == null)
                {
                    previousType = currentVariable.GetType();
                }

                // Blank separators appear only in the main source. They are skipped when the new
                // type is a manipulation control or manipulation data variable, so those follow
                // the preceding group directly.
                if (previousType != currentVariable.GetType())
                {
                    previousType = currentVariable.GetType();
                    if (currentVariable is ManipulationControlVariable == false &&
                        currentVariable is VirtualFTComCode.ManipulationDataVariable == false)
                    {
                        FTComSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "");
                    }
                }

                FTComSourceFile.AddCodeLines(ECodeSection.GeneralVariableDecl, currentVariable.GenerateDeclaration(0));
                // IsExtern is switched on only while the two extern copies are produced and then
                // restored, so the variable object is left as it was found for later users of the
                // virtual code.
                bool setExtern = currentVariable.IsExtern;
                currentVariable.IsExtern = true;
                FTComMsgApiSourceFile.AddCodeLines(ECodeSection.GeneralVariableDecl, currentVariable.GenerateDeclaration(0));
                FTComApiSourceFile.AddCodeLines(ECodeSection.GeneralVariableDecl, currentVariable.GenerateDeclaration(0));
                currentVariable.IsExtern = setExtern;

                // In PDU mode only LPDU variables get a location comment, and otherwise only frame
                // variables do. The comment goes into the main source right after the declaration.
                if (m_PDUMode == true)
                {
                    if (currentVariable is LPDUVariable)
                    {
                        IObjectBase linkClPDU = ((LPDUVariable)currentVariable).RelatedLPDU;
                        // taking the parent controller
                        IObjectBase ccBuffer = m_accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgCCBuffer.Children(linkClPDU).First();
                        IObjectBase comCtrl = m_accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(ccBuffer).First();
                        string bufferNumber = m_accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(ccBuffer).Value.ToString();
                        string parentCtrlName = (m_accessorObj.BusCfgShortNameAccessor).GetValue(comCtrl);
                        commentString = "/* CC:" + parentCtrlName + "; Buffer:" + bufferNumber + " */";
                        FTComSourceFile.AddCodeLines(ECodeSection.GeneralVariableDecl, new string[] { commentString });
                    }
                }
                else
                {

                    // frame variable is corresponding to the related the frame
                    if (currentVariable is FrameVariable)
                    {
                        // Same lookup as the LPDU case, starting from the frame's parent buffer.
                        IObjectBase frame = ((FrameVariable)currentVariable).RelatedFrame;
                        IObjectBase ccBuffer = m_accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(frame).First();
                        IObjectBase comCtrl = m_accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(ccBuffer).First();
                        string bufferNumber = m_accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(ccBuffer).Value.ToString();
                        string parentCtrlName = (m_accessorObj.BusCfgShortNameAccessor).GetValue(comCtrl);
                        commentString = "/* CC:" + parentCtrlName + "; Buffer:" + bufferNumber + " */";
                        FTComSourceFile.AddCodeLines(ECodeSection.GeneralVariableDecl, new string[] { commentString });
                    }
                }            
            }

            // Closes the variable section of each source with a blank line.
            FTComSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "");
            FTComMsgApiSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "");
            FTComApiSourceFile.AddCodeLine(ECodeSection.GeneralVariableDecl, "");
            
            // declares functions
            FTComSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "");
            FTComMsgApiSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "");
            FTComApiSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "");
            
            // Chooses the target file. The main source is the default, and a later matching check
            // overrides an earlier one.
            foreach (Function currentFunction in new IterSort(m_VirtualCode.APIContainer.Values, new CodeElementsComparer()))
            {
                ICodeFile targetFile = FTComSourceFile;
                
                // A signal-related API that is not one of the two internal reset types goes to the
                // message API file.
                if(currentFunction is SignalRelatedAPI)
                {
                    if (((SignalRelatedAPI)currentFunction).APIFunctionType != ESignalRelatedAPIType.InternalRXMsgReset &&
                    ((SignalRelatedAPI)currentFunction).APIFunctionType != ESignalRelatedAPIType.InternalTXMsgReset)
                    {
                        targetFile = FTComMsgApiSourceFile;
                    }
                }

                // Status, control, membership and data manipulation APIs go to the API file.
                if (currentFunction is FTComStatusAPI ||
                    currentFunction is FTComControlAPI ||
                    currentFunction is MembershipControlAPI ||
                    currentFunction is MembershipStatusAPI ||
                    currentFunction is DataManipulationAPI)
                {
                    targetFile = FTComApiSourceFile;
                }
                
                if(currentFunction is SignalRelatedAPI)
                {
                    if (((SignalRelatedAPI)currentFunction).APIFunctionType == ESignalRelatedAPIType.InternalRXMsgReset ||
                    ((SignalRelatedAPI)currentFunction).APIFunctionType == ESignalRelatedAPIType.InternalTXMsgReset)
                    {
                        // The two internal reset types also go to the message API file, so every
                        // plain signal-related API ends up there.
                        targetFile = FTComMsgApiSourceFile;
                    }
                }

                // Frame-related APIs go to the API file, except the five internal types listed,
                // which stay in the main source.
                if (currentFunction is FrameRelatedAPI &&
                    ((FrameRelatedAPI)currentFunction).APIFunctionType != EFrameRelatedAPIType.InternalCheckAndChangeCyclicTiming &&
                    ((FrameRelatedAPI)currentFunction).APIFunctionType != EFrameRelatedAPIType.InternalMsgsRXStatusUpdate &&
                    ((FrameRelatedAPI)currentFunction).APIFunctionType != EFrameRelatedAPIType.InternalMsgsStatusUpdate &&
                    ((FrameRelatedAPI)currentFunction).APIFunctionType != EFrameRelatedAPIType.InternalPackFrame &&
                    ((FrameRelatedAPI)currentFunction).APIFunctionType != EFrameRelatedAPIType.InternalUnpackFrame)
                {                        
                    targetFile = FTComApiSourceFile;
                }

                // The body loop below repeats this routing. Both must agree, or a function's
                // prototype and its definition land in different files.
                targetFile.AddCodeLines(ECodeSection.GlobalFunctionsDecl, currentFunction.GenerateDeclaration(indent));
            }

            FTComSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "/* Functions declaration */");
            FTComMsgApiSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "/* Functions declaration */");
            FTComApiSourceFile.AddCodeLine(ECodeSection.GlobalFunctionsDecl, "/* Functions declaration */");

       
            // GetAddCodeLine yields a delegate that appends a line at a given indent to the chosen
            // section. The builders write function bodies only through such delegates.
            AddCodeLine addCodeLineNextSection = FTComSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
            addCodeLineNextSection("/* Global functions body */", indent);

            addCodeLineNextSection = FTComMsgApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
            addCodeLineNextSection("/* Global functions body */", indent);

            addCodeLineNextSection = FTComApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
            addCodeLineNextSection("/* Global functions body */", indent);
            // body codes

            foreach (Function function in new IterSort(m_VirtualCode.APIContainer.Values, new CodeElementsComparer()))
            {
                // Starts from the main source; the checks below mirror the declaration routing
                // exactly.
                AddCodeLine sourceFileAddCodeLine = FTComSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);

                if (function is SignalRelatedAPI)
                {
                    if (((SignalRelatedAPI)function).APIFunctionType != ESignalRelatedAPIType.InternalRXMsgReset &&
                        ((SignalRelatedAPI)function).APIFunctionType != ESignalRelatedAPIType.InternalTXMsgReset)
                    {
                        sourceFileAddCodeLine = FTComMsgApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
                    }
                }

                if (function is FTComStatusAPI ||
                    function is FTComControlAPI ||
                    function is MembershipControlAPI ||
                    function is MembershipStatusAPI ||
                    function is DataManipulationAPI)
                {
                    sourceFileAddCodeLine = FTComApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
                }
                
                if (function is SignalRelatedAPI)
                {
                    if (((SignalRelatedAPI)function).APIFunctionType == ESignalRelatedAPIType.InternalRXMsgReset || 
                        ((SignalRelatedAPI)function).APIFunctionType == ESignalRelatedAPIType.InternalTXMsgReset)
                    {
                        sourceFileAddCodeLine = FTComMsgApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
                    }
                }

                if (function is FrameRelatedAPI &&
                    ((FrameRelatedAPI)function).APIFunctionType != EFrameRelatedAPIType.InternalCheckAndChangeCyclicTiming &&
                    ((FrameRelatedAPI)function).APIFunctionType != EFrameRelatedAPIType.InternalMsgsRXStatusUpdate &&
                    ((FrameRelatedAPI)function).APIFunctionType != EFrameRelatedAPIType.InternalMsgsStatusUpdate &&
                    ((FrameRelatedAPI)function).APIFunctionType != EFrameRelatedAPIType.InternalPackFrame &&
                    ((FrameRelatedAPI)function).APIFunctionType != EFrameRelatedAPIType.InternalUnpackFrame)
                {
                    sourceFileAddCodeLine = FTComApiSourceFile.GetAddCodeLine(ECodeSection.FunctionBody);
                }

                // The definition header is the first prototype line with its first semicolon
                // removed, so "void f(void);" becomes "void f(void)". If that line has no
                // semicolon, IndexOf returns -1 and Remove throws.
                string strLine = function.GenerateDeclaration(0)[0];
                strLine = strLine.Remove(strLine.IndexOf(";"), 1);
                sourceFileAddCodeLine(strLine, indent);
                // The post-increment writes the brace at the outer indent and moves the body one
                // level in. The pre-decrement at the closing brace restores it.
                sourceFileAddCodeLine("{", indent++);

                // definition of the local variable
                foreach (Variable eachVariable in (function.LocalVariablesCollection).Values)
                {
                    // Local variables are declared at the top of the body, before any builder
                    // output, one per line and each ending in a semicolon.
                    commentString = eachVariable.GetDeclarationString() + ";";
                    sourceFileAddCodeLine(commentString, indent);
                }

                // declare real codes for each API
                if (function is SignalRelatedAPI)
                {
                    // The type checks that follow are independent ifs, not else branches, so a
                    // function matching several types gets every matching builder's output
                    // appended to the same body, in this order.
                    RealSignalAPIBuilder.GenerateSignalRelatedAPIBody(m_VirtualCode,
                                                                      sourceFileAddCodeLine,
                                                                      (SignalRelatedAPI)function,
                                                                      indent, 
                                                                      m_accessorObj);
                }

                if (function is FrameRelatedAPI)
                {
                    // Frame bodies depend on the matrix data and on PDU mode.
                    RealFrameRelatedAPIBuilder.GenerateFrameRelatedAPIBody(m_kMatrixData, 
                                                                           m_VirtualCode,
                                                                           sourceFileAddCodeLine,
                                                                           (FrameRelatedAPI)function,
                                                                           indent,
                                                                           m_PDUMode, 
                                                                           m_accessorObj);
                }

                if (function is XCPRelatedAPI)
                {
                    RealXCPRelatedAPIBuilder.GenerateXCPRelatedAPIBody(m_VirtualCode,
                                                                        sourceFileAddCodeLine, (XCPRelatedAPI)function, indent, m_PDUMode,
                                                                        m_accessorObj);
                }
                                                                               

                // Task bodies start with a comment naming the related task. The body then comes
                // from the frame-based builder or, in PDU mode, from the LPDU builder; both
                // receive the XCP flag.
                if (function is FTComTaskAPI)
                {
                    /*Generate a comment declaration indicating task module name */
                    sourceFileAddCodeLine("/* " + m_accessorObj.BusCfgShortNameAccessor.GetValue(((FTComTaskAPI)function).relatedTask) + " */", indent);
                    if (m_PDUMode == false)
                    {                        
                        RealTaskAPIBuilder.GenerateFTComTaskAPIBody(m_busCfgData,
                                                                    m_kMatrixData,
                                                                    m_VirtualCode,
                                                                    sourceFileAddCodeLine,
                                                                    (FTComTaskAPI)function, 
                                                                    indent,
                                                                    m_XCPMode,
                                                                    m_accessorObj);
                    }
                    else
                    {                        
                        RealLPDUTaskAPIBuilder.GenerateFTComTaskAPIBody(m_busCfgData,
                                                                        m_kMatrixData,
                                                                        m_VirtualCode,
                                                                        sourceFileAddCodeLine,
                                                                        (FTComTaskAPI)function, 
                                                                        indent,
                                                                        m_XCPMode,
                                                                        m_accessorObj);
                    }
                }

                if (function is FTComStatusAPI)
                {
                    // Status bodies need no model access, only the delegate, the function and the
                    // indent.
                    RealStatusAPIBuilder.GenerateFTComStatusAPIBody(sourceFileAddCodeLine,
                                                                    (FTComStatusAPI)function, 
                                                                    indent);
                }

                // Init, reset and free bodies share RealInitAPIBuilder. Only reset also needs the
                // matrix data, and only init and reset receive the generator settings.
                if (function is FTComInitAPI)
                {
                    RealInitAPIBuilder.GenerateFTComInitAPIBody(m_VirtualCode,
                                                                sourceFileAddCodeLine,
                                                                (FTComInitAPI)function, 
                                                                indent, m_PDUMode,
                                                                m_XCPMode, 
                                                                m_accessorObj,
                                                                m_GeneratorSettings);
                }

                if (function is FTComResetAPI)
                {
                    RealInitAPIBuilder.GenerateFTComResetAPIBody(m_kMatrixData,
                                                                 m_VirtualCode, 
                                                                 sourceFileAddCodeLine,
                                                                 (FTComResetAPI)function, 
                                                                 indent,
                                                                 m_PDUMode,
                                                                 m_XCPMode,                                                                 
                                                                 m_GeneratorSettings,
                                                                 m_accessorObj);
                }

                if (function is FTComFreeAPI)
                {
                    RealInitAPIBuilder.GenerateFTComFreeAPIBody(m_VirtualCode,
                                                                sourceFileAddCodeLine,
                                                                (FTComFreeAPI)function, 
                                                                indent, m_PDUMode,
                                                                m_XCPMode,
                                                                m_accessorObj);
                }

                if (function is FTComControlAPI)
                {
                    // Control, membership control and membership status bodies share
                    // RealControlAPIBuilder; only the control variant receives the accessor
                    // object.
                    RealControlAPIBuilder.GenerateFTComControlAPIBody(m_VirtualCode,
                                                                    sourceFileAddCodeLine,
                                                                    (FTComControlAPI)function, 
                                                                    indent,
                                                                    m_accessorObj);
                }

                if (function is MembershipControlAPI)
                {
                    RealControlAPIBuilder.GenerateMSControlAPIBody(m_VirtualCode,
                                                                    sourceFileAddCodeLine,
                                                                    (MembershipControlAPI)function, 
                                                                    indent);
                }

                if (function is MembershipStatusAPI)
                {
                    RealControlAPIBuilder.GenerateMSStatusAPIBody(m_VirtualCode,
                                                                    sourceFileAddCodeLine,
                                                                    (MembershipStatusAPI)function, 
                                                                    indent);
                }

                if (function is DataManipulationAPI)
                {
                    RealDataManipulationLayerBuilder.GenerateManipulationLayerRelatedAPIBody(m_VirtualCode,
                                                                                        sourceFileAddCodeLine,
                                                                                        (DataManipulationAPI)function,
                                                                                        indent,
                                                                                        m_accessorObj);
                }

                if (function is LPDURelatedAPI)
                {
                    // LPDU bodies receive the XCP flag but not the PDU flag.
                    RealLPDURelatedAPIBuilder.GenerateLPDURelatedAPIBody(m_VirtualCode,
                                                                        sourceFileAddCodeLine,
                                                                        (LPDURelatedAPI)function, 
                                                                        indent,
                                                                        m_XCPMode,
                                                                        m_accessorObj);
                }

                // Closes the body at the function's starting indent and leaves a blank line before
                // the next function.
                sourceFileAddCodeLine("}", --indent);
                sourceFileAddCodeLine("", indent);
            }

            // Ends the function body section of each source with a blank line.
            FTComSourceFile.AddCodeLine(ECodeSection.FunctionBody, "");
            FTComMsgApiSourceFile.AddCodeLine(ECodeSection.FunctionBody, "");
            FTComApiSourceFile.AddCodeLine(ECodeSection.FunctionBody, "");
        }
    }
}
