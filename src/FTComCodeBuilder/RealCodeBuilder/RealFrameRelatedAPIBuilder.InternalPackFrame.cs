/*
 * Emits, through the addCodeLine delegate, the C statements that pack a transmitted frame's
 * signals into its frame cache. For a frame that owns a multiplexer, it first declares a local
 * nData sized to the multiplexer length. It fills nData from the cache switch code and, where
 * manipulation variables exist, from nested if/else chains for frame commit, frame enable and
 * transmission mode 99. It then packs the signals that lie outside multiplexed sub frames, emits a
 * switch on nData that packs each multiplexed sub frame's signals, and writes nData into the cache
 * data with an endianness-specific macro. Indentation is a local copy raised by each opened block
 * and lowered after each closed one, so the order of the emit calls fixes the nesting of the
 * generated code.
 */
using System;
using System.Globalization;
using System.Linq;

using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// frame related APIs.
    /// </summary>
    internal static partial class RealFrameRelatedAPIBuilder
    {

        #region internal reference.



        /// <summary>
        /// Generates the internal pack frame code.
        /// </summary>
        /// <param name="kMatrixData">
        /// The K-Matrix data.
        /// </param>
        /// <param name="virtualCode">
        /// The virtual code.
        /// </param>
        /// <param name="addCodeLine">
        /// The AddCodeLine delegate.
        /// </param>
        /// <param name="function">
        /// The API.
        /// </param>
        /// <param name="indentation">
        /// indentation parameter for generating source lines.
        /// </param>
        /// <param name="fibexPlusMode">
        /// The FIBEX plus mode.
        /// </param>
        /// <param name="accessorObj">
        /// The accessor object.
        /// </param>
        private static void GenerateFrameRelatedInternalPackFrame(IKMatrixData kMatrixData,
                                                                  VirtualFTComCode.VirtualFTComCode virtualCode,
                                                                  AddCodeLine addCodeLine,
                                                                  FrameRelatedAPI function,
                                                                  int indentation,
                                                                  bool fibexPlusMode,
                                                                  BDASAccessors accessorObj)
        {
            // The en-US culture keeps the numeric conversions of multiplexer length and bit
            // position independent of the culture of the machine running the generator.
            IFormatProvider provider = CultureInfo.GetCultureInfo("en-US");

            string codeLine;
            // This is the frame cache variable of the API being built. Its identifier prefixes
            // every cache member the generated code reads or writes, and its manipulation
            // variables decide which override chains are emitted.
            FrameVariable relatedFrameCacheVariable = function.RelatedFrameCacheVariable;

            IObjectBase relatedbusCfgFrame = relatedFrameCacheVariable.RelatedFrame;
            // Maps the bus configuration frame to its K-Matrix frame through the first ECUFrameRef
            // child. First throws InvalidOperationException when there is no child, so every frame
            // passed in needs this mapping.
            IObjectBase relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedbusCfgFrame).First();
            
            Variable temp64 = null;
            // These are the names of the C locals declared in the generated code. nData holds the
            // multiplexer switch value that is packed at the end, and nTransmissionMode holds the
            // selected transmission mode.
            const string nDataStr = "nData";
            const string TransmissionModeStr = "nTransmissionMode";
            function.LocalVariablesCollection.TryGetValue("temp64", out temp64);

            // The triggering type, looked up for the TX direction, selects which branch below
            // prepares nData. Types not listed reach default, where nothing is emitted and no
            // nData exists.
            EFrameTriggeringType frameTriggeringType = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, relatedKMatrixFrame, relatedFrameCacheVariable, EFrameDirection.TX, accessorObj);

            switch (frameTriggeringType)
            {
                case EFrameTriggeringType.Cyclic:
                case EFrameTriggeringType.Event:
                case EFrameTriggeringType.CyclicAndEvent:
                case EFrameTriggeringType.CyclicAndChanged:
                case EFrameTriggeringType.CyclicAndEventRepeating:
                case EFrameTriggeringType.EventRepeating:
                case EFrameTriggeringType.CyclicAndEventAndChanged:
                case EFrameTriggeringType.CyclicIfActive:
                // Only frames with at least one multiplexer child get an nData variable, and only
                // the first child is used. A frame without a multiplexer skips to the frame commit
                // reset after this switch.
                if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() > 0)
                    {
                        // multiplexer
                        IObjectBase kMatrixMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).First();
                        EEndianessType endianess = accessorObj.KMatrixFrameMultiplexerIfc.Data.Endianess.GetValue(kMatrixMux).Value;
                        // The multiplexer length in bits, converted with the en-US provider,
                        // decides the C type of nData and the width packed later.
                        uint size = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(kMatrixMux).Value, provider);

                        // This is the cache switch code member in the form "<cache>.<SwitchCode>",
                        // the default source of nData.
                        string switchCodeIdentifier = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).SwitchCode.Identifier;

                        // This holds the same frame cache variable as relatedFrameCacheVariable,
                        // read again from the function.
                        FrameVariable relatedKMFrameCacheVar = function.RelatedFrameCacheVariable;

                        string type;
                        // Picks the smallest unsigned C type that holds the multiplexer. Lengths
                        // of 17 and above give UInt32, 9 to 16 give UInt16, and 8 or less (zero
                        // included) give UInt8. For example, a length of 12 yields "UInt16
                        // nData;".
                        if (size > 16)
                            type = "UInt32";
                        else if (size > 8)
                            type = "UInt16";
                        else
                            type = "UInt8";
                        // Declarations are emitted before any assignment, so nTransmissionMode
                        // joins the same declaration section when the matrix has transmission
                        // modes.
                        codeLine = type + " " + nDataStr + ";";
                        addCodeLine(codeLine, indentation);

                        if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
                        {
                            codeLine = "UInt32" + " " + TransmissionModeStr + ";";
                            addCodeLine(codeLine, indentation);
                        }

                        // The cache switch code is the default value of nData. The chains below
                        // only reassign it, so this value stays when no condition in the generated
                        // chains holds.
                        codeLine = nDataStr + " = (" + type + ")" + switchCodeIdentifier + ";";
                        addCodeLine(codeLine, indentation);

                        if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
                        {
                            //copying TM value from cache frame into a full API here. TM value may come from VN,VS, as well as TM alias. in last case only cache frame has up to date TM value.
                            if (frameTriggeringType == EFrameTriggeringType.EventRepeating || frameTriggeringType == EFrameTriggeringType.EventChangedRepeating)
                            {
                                //copying from cache frame value
                                codeLine = TransmissionModeStr + " = " + relatedKMFrameCacheVar.Identifier + "." + ((HALdsftcomFrame) relatedKMFrameCacheVar.DataType).TransmissionModeSelector.Identifier + ";";
                                addCodeLine(codeLine, indentation);
                                
                                // for PDU TM selector
                                if (relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationControlVariable != null)
                                {
                                    // When the PDU transmission mode selector has manipulation
                                    // variables, the generated code replaces the cached mode with
                                    // the constant selector value while the source switch is 1. It
                                    // is emitted after the cache read so that the constant wins.
                                    ManipulationControlVariable manipControlVariable = relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationControlVariable;
                                    ManipulationDataVariable manipDataVariable = relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationDataVariable;
                                    codeLine = "if( " + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(manipControlVariable, ".") + " == 1 )";
                                    addCodeLine(codeLine, indentation);
                                    // Each opened brace is emitted at the current level and its
                                    // body one level deeper. The matching closing call lowers the
                                    // level again for the lines that follow.
                                    addCodeLine("{", indentation++);
                                    codeLine = TransmissionModeStr + " = " + RealDataManipulationLayerBuilder.GetConstantTMSelectorIdentifier(manipDataVariable, ".") + ";";
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                }

                                // Mode 99 opens a block where nData is set only by the frame
                                // commit chain. The generated shape is "if( nTransmissionMode ==
                                // 99) { ... } else {". The else block stays open, so the regular
                                // commit and enable chains below fall inside it.
                                codeLine = "if( " + TransmissionModeStr + " == 99)";
                                addCodeLine(codeLine, indentation);
                                addCodeLine("{", indentation++);
                                // The commit chain is emitted only when a commit control variable
                                // exists and its data type carries a constant switch code. The
                                // cast requires the data variable's type to be
                                // dsftcomFrameCommitManipulationData.
                                if (relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null && ((dsftcomFrameCommitManipulationData)relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable.DataType).ConstantSwitchCode != null)
                                {
                                    // The condition spans two emitted lines: the first at the
                                    // current level and the continuation one level deeper. The
                                    // post-decrement then restores the level for the opening
                                    // brace.
                                    codeLine = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                                    codeLine += " == 1" + " &&";
                                    addCodeLine(codeLine, indentation++);
                                    codeLine = RealDataManipulationLayerBuilder.GetConstantFrameCommitIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".");
                                    codeLine += " != 0" + ")";
                                    addCodeLine(codeLine, indentation--);

                                    addCodeLine("{", indentation++);
                                    // When the constant commit is set, nData takes the constant
                                    // multiplexer switch and the constant commit is reset to 0.
                                    // The constant value therefore applies to one generated call
                                    // only.
                                    codeLine = nDataStr + " = (" + type + ")" + RealDataManipulationLayerBuilder.GetConstantFrameCommitMuxSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".") + ";";
                                    addCodeLine(codeLine, indentation);
                                    codeLine = RealDataManipulationLayerBuilder.ConstantFrameCommitIdentifierSet(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".", "0");
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                    // "else " is kept in codeLine so the next condition is emitted
                                    // on the same line, forming "else if" and joining both tests
                                    // into one chain.
                                    codeLine = "else ";
                                }
                                if (relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null && ((dsftcomFrameCommitManipulationData)relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable.DataType).ConstantSwitchCode != null)
                                {
                                    // In the second branch of the commit chain, with the source
                                    // switch at 0 and the cache frame's own Commit set, nData is
                                    // reloaded from the cache switch code.
                                    codeLine += "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                                    codeLine += " == 0" + " &&";
                                    addCodeLine(codeLine, indentation++);

                                    codeLine = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).Commit.Identifier;
                                    codeLine += " != 0" + ")";
                                    addCodeLine(codeLine, indentation--);

                                    addCodeLine("{", indentation++);
                                    codeLine = nDataStr + " = (" + type + ")" + relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).SwitchCode.Identifier + ";";
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                }

                                // Closes the mode 99 block and opens its else block one level
                                // deeper. This block is closed only after the frame commit reset,
                                // so everything emitted before that belongs to the non-99 path.
                                addCodeLine("}", indentation--);
                                codeLine = "else ";
                                addCodeLine(codeLine, indentation);
                                addCodeLine("{", indentation++);
                            }

                        }

                        // Emptied so the frame enable test starts a plain if when no commit chain
                        // is emitted. When the commit chain is emitted, it leaves "else " here and
                        // the enable test is appended as "else if".
                        codeLine = "";
                        // code line added for frame commit
                        if (relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null &&
                            frameTriggeringType != EFrameTriggeringType.EventRepeating &&
                            frameTriggeringType != EFrameTriggeringType.Event && ((dsftcomFrameCommitManipulationData)relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable.DataType).ConstantSwitchCode != null)
                        {
                            codeLine = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                            codeLine += " == 1" + " &&";
                            addCodeLine(codeLine, indentation++);
                            codeLine = RealDataManipulationLayerBuilder.GetConstantFrameCommitIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".");
                            codeLine += " != 0" + ")";
                            addCodeLine(codeLine, indentation--);

                            addCodeLine("{", indentation++);
                            codeLine = nDataStr + " = (" + type + ")" + RealDataManipulationLayerBuilder.GetConstantFrameCommitMuxSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".") + ";";
                            addCodeLine(codeLine, indentation);
                            codeLine = RealDataManipulationLayerBuilder.ConstantFrameCommitIdentifierSet(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".", "0");
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                            codeLine = "else ";

                            // This repeats the two-branch chain, giving "if (<src> == 1 &&
                            // <constCommit> != 0) { nData = (UInt8)<constMux>; <constCommit> = 0;
                            // } else if (<src> == 0 && <cache>.<Commit> != 0) { nData =
                            // (UInt8)<cache>.<SwitchCode>; } else " for an 8-bit multiplexer.
                            codeLine += "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                            codeLine += " == 0" + " &&";
                            addCodeLine(codeLine, indentation++);

                            codeLine = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).Commit.Identifier;
                            codeLine += " != 0" + ")";
                            addCodeLine(codeLine, indentation--);

                            addCodeLine("{", indentation++);
                            codeLine = nDataStr + " = (" + type + ")" + relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).SwitchCode.Identifier + ";";
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                            codeLine = "else ";
                        }

                        // code line added for frame enable
                        if (relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable != null &&
                            ((dsftcomFrameEnableManipulationData)
                                relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable.DataType).
                                ConstantSwitchCode != null)
                        {
                            // While the enable source switch is 1 and the constant enable is
                            // nonzero, nData takes the constant enable multiplexer switch. Because
                            // codeLine may begin with "else ", this test ranks below both commit
                            // branches.
                            codeLine += "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable, ".");
                            codeLine += " == 1" + " &&";
                            addCodeLine(codeLine, indentation++);
                            codeLine = RealDataManipulationLayerBuilder.GetConstantFrameEnableIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable, ".");
                            codeLine += " != 0" + ")";
                            addCodeLine(codeLine, indentation--);

                            addCodeLine("{", indentation++);
                            codeLine = nDataStr + " = (" + type + ")" + RealDataManipulationLayerBuilder.GetConstantFrameEnableMuxSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable, ".") + ";";
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                        }

                        if (relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable != null &&
                            ((dsftcomFrameEnableManipulationData)
                                relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable.DataType).
                                ConstantSwitchCode != null)
                        {
                            // codeLine is overwritten rather than appended because the enable if
                            // has already consumed the pending text. The final else loads the
                            // cyclic switch code whenever no commit or enable branch applies.
                            codeLine = "else {";

                            addCodeLine(codeLine, indentation++);
                            codeLine = nDataStr + " = (" + type + ")" + relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).CyclicSwitchCode.Identifier + ";";
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                        }
                    }
                    break;

                // These types prepare nData as the first group does, but nData is assigned
                // directly after its declaration, and nTransmissionMode is declared after that
                // assignment.
                case EFrameTriggeringType.EventAndChanged:
                case EFrameTriggeringType.EventChangedRepeating:
                    // In this case no frame commit chain is emitted outside the mode 99 block.
                    if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() > 0)
                    {
                        // multiplexer
                        IObjectBase kMatrixMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).First();
                        uint size = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(kMatrixMux).Value, provider);

                        string switchCodeIdentifier = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).SwitchCode.Identifier;
                        string type;
                        if (size > 16)
                            type = "UInt32";
                        else if (size > 8)
                            type = "UInt16";
                        else
                            type = "UInt8";
                        codeLine = type + " " + nDataStr + ";";
                        addCodeLine(codeLine, indentation);
                        codeLine = nDataStr + " = (" + type + ")" + switchCodeIdentifier + ";";
                        addCodeLine(codeLine, indentation);

                        if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
                        {
                            codeLine = "UInt32" + " " + TransmissionModeStr + ";";
                            addCodeLine(codeLine, indentation);
                        }

                        if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj))
                        {
                            //copying TM value from cache frame into a full API here
                            if (frameTriggeringType == EFrameTriggeringType.EventRepeating || frameTriggeringType == EFrameTriggeringType.EventChangedRepeating)
                            {
                                //copying from cache frame value
                                FrameVariable relatedKMFrameCacheVar = function.RelatedFrameCacheVariable;
                                Variable tempVariable;
                                function.ParametersCollection.TryGetValue("transmissionModeValue", out tempVariable);

                                codeLine = TransmissionModeStr + " = " + relatedKMFrameCacheVar.Identifier + "." +
                                           ((HALdsftcomFrame)relatedKMFrameCacheVar.DataType).TransmissionModeSelector.Identifier + ";";
                                addCodeLine(codeLine, indentation);

                                // for PDU TM selector
                                if (relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationControlVariable != null)
                                {
                                    ManipulationControlVariable manipControlVariable = relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationControlVariable;
                                    ManipulationDataVariable manipDataVariable = relatedKMFrameCacheVar.RelatedTXPDUTMSelectorManipulationDataVariable;
                                    codeLine = "if( " + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(manipControlVariable, ".") + " == 1 )";
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("{", indentation++);
                                    codeLine = TransmissionModeStr + " = " + RealDataManipulationLayerBuilder.GetConstantTMSelectorIdentifier(manipDataVariable, ".") + ";";
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                }

                                // This is the same mode 99 block as in the first group, built from
                                // the same commit chain. Its else block is left open and closed
                                // after the frame commit reset.
                                codeLine = "if( " + TransmissionModeStr + " == 99)";
                                addCodeLine(codeLine, indentation);
                                addCodeLine("{", indentation++);
                                if (relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null && ((dsftcomFrameCommitManipulationData)relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable.DataType).ConstantSwitchCode != null)
                                {
                                    codeLine = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                                    codeLine += " == 1" + " &&";
                                    addCodeLine(codeLine, indentation++);
                                    codeLine = RealDataManipulationLayerBuilder.GetConstantFrameCommitIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".");
                                    codeLine += " != 0" + ")";
                                    addCodeLine(codeLine, indentation--);

                                    addCodeLine("{", indentation++);
                                    codeLine = nDataStr + " = (" + type + ")" + RealDataManipulationLayerBuilder.GetConstantFrameCommitMuxSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".") + ";";
                                    addCodeLine(codeLine, indentation);
                                    codeLine = RealDataManipulationLayerBuilder.ConstantFrameCommitIdentifierSet(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".", "0");
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                    codeLine = "else ";
                                }
                                if (relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null && ((dsftcomFrameCommitManipulationData)relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable.DataType).ConstantSwitchCode != null)
                                {
                                    codeLine += "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                                    codeLine += " == 0" + " &&";
                                    addCodeLine(codeLine, indentation++);

                                    codeLine = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).Commit.Identifier;
                                    codeLine += " != 0" + ")";
                                    addCodeLine(codeLine, indentation--);

                                    addCodeLine("{", indentation++);
                                    codeLine = nDataStr + " = (" + type + ")" + relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).SwitchCode.Identifier + ";";
                                    addCodeLine(codeLine, indentation);
                                    addCodeLine("}", indentation--);
                                }

                                addCodeLine("}", indentation--);
                                codeLine = "else ";
                                addCodeLine(codeLine, indentation);
                                addCodeLine("{", indentation++);
                            }
                        }

                        // In this group the enable test always starts as a plain if, because no
                        // commit chain precedes it outside the mode 99 block.
                        codeLine = "";

                        // code line added for frame enable
                        if (relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable != null &&
                            ((dsftcomFrameEnableManipulationData)
                                relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable.DataType).
                                ConstantSwitchCode != null)
                        {
                            codeLine += "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable, ".");
                            codeLine += " == 1" + " &&";
                            addCodeLine(codeLine, indentation++);
                            codeLine = RealDataManipulationLayerBuilder.GetConstantFrameEnableIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable, ".");
                            codeLine += " != 0" + ")";
                            addCodeLine(codeLine, indentation--);

                            addCodeLine("{", indentation++);
                            codeLine = nDataStr + " = (" + type + ")" + RealDataManipulationLayerBuilder.GetConstantFrameEnableMuxSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable, ".") + ";";
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                        }

                        if (relatedFrameCacheVariable.RelatedTXFrameEnableManipulationControlVariable != null &&
                            ((dsftcomFrameEnableManipulationData)
                                relatedFrameCacheVariable.RelatedTXFrameEnableManipulationDataVariable.DataType).
                                ConstantSwitchCode != null)
                        {
                            codeLine = "else {";

                            addCodeLine(codeLine, indentation++);
                            // As the final fallback of the enable chain, nData is loaded from the
                            // cache's cyclic switch code.
                            codeLine = nDataStr + " = (" + type + ")" + relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).CyclicSwitchCode.Identifier + ";";
                            addCodeLine(codeLine, indentation);
                            addCodeLine("}", indentation--);
                        }
                    }
                    break;

                // Other triggering types prepare no nData, so only the signal packing below
                // applies to them.
                default:
                    break;
            }

            // frames without multiplexer only reset the constant frame commit
            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() == 0 && relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable != null)
            {
                // The generated code resets the constant frame commit to 0 when its source switch
                // is 1 and the commit is set, since no multiplexer value exists to load. This
                // chain does not check ConstantSwitchCode.
                codeLine = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationControlVariable, ".");
                codeLine += " == 1" + " &&";
                addCodeLine(codeLine, indentation++);
                codeLine = RealDataManipulationLayerBuilder.GetConstantFrameCommitIdentifier(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".");
                codeLine += " != 0" + ")";
                addCodeLine(codeLine, indentation--);
                addCodeLine("{", indentation++);
                codeLine = RealDataManipulationLayerBuilder.ConstantFrameCommitIdentifierSet(relatedFrameCacheVariable.RelatedTXFrameCommitManipulationDataVariable, ".", "0");
                addCodeLine(codeLine, indentation);
                addCodeLine("}", indentation--);
            }

            // if TM handling code has been added (only for a multiplexed frame) its else block is closed here
            if (FrameRelatedChecker.HasTransmissionModes(kMatrixData, accessorObj) && accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() > 0)
            {
                // EventRepeating and EventChangedRepeating are the only types for which the
                // branches above open the mode 99 else block. The emitted braces balance only
                // while this list matches those two checks.
                switch (frameTriggeringType)
                {
                    case EFrameTriggeringType.EventRepeating:
                    case EFrameTriggeringType.EventChangedRepeating:
                        addCodeLine("}", indentation--);
                        break;
                    default:
                        break;
                }
            }

            // This pass packs signals outside multiplexed sub frames, after the mode 99 else block
            // has closed. Each bus configuration signal instance maps to its K-Matrix instance
            // through the first ECUSignalInstanceRef child, and First throws if none exists.
            foreach (IObjectBase busCfgSignalInstance in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(relatedbusCfgFrame))
            {
                IObjectBase kMatrixSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(busCfgSignalInstance).First();

                // A signal instance with no sub frame parent is always packed here, at the current
                // indentation.
                if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kMatrixSignalInstance).Count() == 0)
                {
                    // if it is not child of the SubFrame we need to pack it here.
                    GenerateSignalPack(kMatrixData, virtualCode, addCodeLine, busCfgSignalInstance, function,
                                       relatedFrameCacheVariable, indentation, fibexPlusMode, accessorObj);

                }
                else
                {
                    // if it is related to SubFrame check its SubPduType.
                    IObjectBase kMatrixSubFrame = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kMatrixSignalInstance).First();
                    // A sub frame whose SubPDUType is None is packed like an unmultiplexed signal.
                    // Any other type waits for the case of its switch code in the switch on nData
                    // below.
                    ESubPDUType subPduType = accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(kMatrixSubFrame).Value;

                    if (subPduType == ESubPDUType.None)
                    {
                        GenerateSignalPack(kMatrixData, virtualCode, addCodeLine, busCfgSignalInstance, function,
                                           relatedFrameCacheVariable, indentation, fibexPlusMode, accessorObj);


                    }
                    else
                    {
                        // nothing to do here.
                        // signal will be packed per sub frame in frame cache update.
                    }

                }

            }

            // The triggering type is queried again with the same arguments, and the second stage
            // below switches on this result.
            frameTriggeringType = FrameRelatedChecker.GetFrameTriggeringType(kMatrixData, relatedKMatrixFrame, relatedFrameCacheVariable, EFrameDirection.TX, accessorObj);

            // In the second stage, for the listed types, the multiplexed signals and nData are
            // packed and the twin frames are flagged. EventAndChanged, handled in the first
            // switch, has no case here, so none of this is emitted for it.
            switch (frameTriggeringType)
            {
                case EFrameTriggeringType.Cyclic:
                case EFrameTriggeringType.Event:
                case EFrameTriggeringType.EventRepeating:
                case EFrameTriggeringType.CyclicAndEvent:
                case EFrameTriggeringType.CyclicAndEventRepeating:
                case EFrameTriggeringType.CyclicAndChanged:
                case EFrameTriggeringType.CyclicAndEventAndChanged:
                case EFrameTriggeringType.CyclicIfActive:
                case EFrameTriggeringType.EventChangedRepeating:
                    // Only multiplexed frames get the switch on nData. Others go straight to the
                    // twin frame update.
                    if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() > 0)
                    {
                        // multiplexer code
                        IObjectBase kMatrixMux = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).First();
                        
                        // switch code
                        codeLine = "switch(" + nDataStr + ")";
                        // At run time, only the sub frame whose switch code equals the nData
                        // chosen above has its signals packed.
                        addCodeLine(codeLine, indentation);
                        
                        // switch block open
                        addCodeLine("{", indentation++);

                        // Sub frames with SubPDUType None get no case label, since their signals
                        // were packed in the earlier pass. For example, a sub frame with switch
                        // code 3 yields "case (3):", then its signal packing, then "break;".
                        foreach (IObjectBase kMatrixSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(kMatrixMux))
                        {
                            // Not None multiplexed type must have a switch code.
                            if (accessorObj.KMatrixSubFrameIfc.Data.SubPDUType.GetValue(kMatrixSubFrame).Value != ESubPDUType.None)
                            {
                                // switch code
                                string switchCode = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(kMatrixSubFrame).Value.ToString();
                                codeLine = "case (" + switchCode + "):";
                                addCodeLine(codeLine, indentation++);

                                // signal packing per sub frame.
                                foreach (IObjectBase kMatrixSignalInstance in accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(kMatrixSubFrame))
                                {
                                    // Each K-Matrix signal instance of the sub frame is matched to
                                    // this frame's bus configuration signal instance whose first
                                    // ECUSignalInstanceRef child is the same object. A signal with
                                    // no match in this frame is not packed.
                                    IObjectBase relatedBusCfgSignalInstance = null;

                                    foreach (IObjectBase busCfgSignalInstance in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(relatedbusCfgFrame))
                                    {
                                        if (accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(busCfgSignalInstance).First() == kMatrixSignalInstance)
                                        {
                                            relatedBusCfgSignalInstance = busCfgSignalInstance;
                                            break;
                                        }
                                    }

                                    if (relatedBusCfgSignalInstance != null)
                                    {
                                        GenerateSignalPack(kMatrixData, virtualCode, addCodeLine, relatedBusCfgSignalInstance,
                                           function, relatedFrameCacheVariable, indentation, fibexPlusMode, accessorObj);
                                    }
                                }

                                // case block close
                                addCodeLine("break;", indentation--);
                            }
                        }

                        // switch block close
                        addCodeLine("}", indentation--);

                        // The multiplexer's endianness, length and bit position decide where and
                        // how nData is written into the cache data buffer.
                        EEndianessType endianess = accessorObj.KMatrixFrameMultiplexerIfc.Data.Endianess.GetValue(kMatrixMux).Value;

                        uint size = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(kMatrixMux).Value, provider);
                        string sizeString = size.ToString();

                        string channel = relatedFrameCacheVariable.Identifier + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.DataType).Data.Identifier;
                        // The bit position is converted through its string form with the en-US
                        // provider. CorrectStartBitPosition may change it through the ref
                        // parameter, depending on length and endianness, and the changed value is
                        // the one emitted.
                        uint startBitPosition = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.BitPosition.GetValue(kMatrixMux).Value.ToString(), provider);
                        // It is strange but required for PDU GW
                        CorrectStartBitPosition(kMatrixData, ref startBitPosition, size, endianess, accessorObj);
                        
                        string startBitPositionString = startBitPosition.ToString();

                        // Endianness selects the macro. For example, a little-endian multiplexer
                        // of length 4 with a corrected start bit of 8 gives
                        // "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE( <cache>.<Data>, nData, 8, 4 );",
                        // written after the sub frame signals.
                        if (endianess == EEndianessType.LittleEndian)
                        {
                            codeLine = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE( " + channel + ", " + nDataStr + ", " + startBitPositionString + ", " + sizeString + " );";
                        }
                        else
                        {
                            codeLine = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHEBE( " + channel + ", " + nDataStr + ", " + startBitPositionString + ", " + sizeString + " );";
                        }
                        addCodeLine(codeLine, indentation);



                    }
                    // This runs for every listed type, multiplexed or not. When the frame is also
                    // received internally, the generated code sets RxUpdate to 1 on the twin frame
                    // and, if it exists, on the second channel twin.
                    if (FrameRelatedChecker.IsFrameInternalReceived(relatedbusCfgFrame, virtualCode.BusCfgData, accessorObj))
                    {
                        codeLine = relatedFrameCacheVariable.TwinFrame + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.TwinFrame.DataType).RxUpdate + " = 1;";
                        addCodeLine(codeLine, indentation);
                        if (relatedFrameCacheVariable.SecondChannelTwinFrame != null)
                        {
                            codeLine = relatedFrameCacheVariable.SecondChannelTwinFrame + "." + ((HALdsftcomFrame)relatedFrameCacheVariable.SecondChannelTwinFrame.DataType).RxUpdate + " = 1;";
                            addCodeLine(codeLine, indentation);
                        }
                    }
                    break;
                // For other triggering types, no second stage is emitted.
                default:
                    break;
            }

        }



        #endregion

    }
}
