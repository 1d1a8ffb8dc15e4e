/*
 * Generates C source lines that write signal update bits into a frame cache.
 * GenerateAllSignalsUpdateBitSet walks the bus configuration signal instances under the function's
 * frame. It hands each one to GenerateSignalUpdateBitSet, together with the identifier of the
 * function's "updateBitIsOne" parameter and the CHECK_UPDATE_BIT_VALUE option. For each signal
 * instance, that method follows relations to the signal, the K-matrix signal instance and the
 * signal definitions. It works out the update bit's start bit, corrected for endianness and for
 * any enclosing subframe, finds the matching message variable in the frame cache, and emits an
 * nData assignment followed by a one-bit pack macro call. All output goes through the addCodeLine
 * delegate.
 */
using System;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Filters;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessDataModel;
using torneTec.Bus.Common.BusDataInfraStructure;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data.Filter;
using System.Globalization;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.VirtualFTComCode;
    static partial class RealFrameRelatedAPIBuilder
    {

        /// <summary>
        /// Generates code for setting all signal update bit in Frame.
        /// </summary>
        /// <param name="kMatrixData">The parameter kMatrixData.</param>
        /// <param name="virtualCode">The parameter virtualCode.</param>
        /// <param name="addCodeLine">The parameter addCodeLine.</param>
        /// <param name="function">This SetAllSignalBit function expects a frame cache variable parameter.</param>
        /// <param name="indentation">The parameter indentation.</param>
        /// <param name="fibexPlusMode">The parameter to represent whether fibex plus mode is selected by user.</param>
        /// <param name="accessorObj">The parameter accessorObj.</param>
        private static void GenerateAllSignalsUpdateBitSet(IKMatrixData kMatrixData, VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
           FrameRelatedAPI function, int indentation, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            // The frame cache supplies the frame whose signal instances are enumerated. The
            // "updateBitIsOne" parameter's identifier becomes the runtime value tested in the
            // generated code.
            FrameVariable frameCache = function.RelatedFrameCacheVariable;
            IObjectBase relatedFrame = frameCache.RelatedFrame;
            Variable updateBitIsOne;
            function.ParametersCollection.TryGetValue("updateBitIsOne", out updateBitIsOne);

            // Signal instances are the children of the frame through
            // IsParentOfBusCfgSignalInstance, and each gets its own block of generated lines. If
            // the frame has none, nothing is emitted.
            var hilsignalInstances = accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(relatedFrame);
            foreach (IObjectBase hilSignalInstance in hilsignalInstances)
            {
                GenerateSignalUpdateBitSet(hilSignalInstance, updateBitIsOne.Identifier, frameCache, kMatrixData,
                    addCodeLine, indentation, "CHECK_UPDATE_BIT_VALUE" , accessorObj);
            }
        }

        /// <summary>
        /// Generates Code for Signle update bit
        /// </summary>
        /// <param name="HILSignalInstance"></param>
        /// <param name="updateBitValueString"></param>
        /// <param name="FrameCache"></param>
        /// <param name="kMatrixData"></param>
        /// <param name="addCodeLine"></param>
        /// <param name="indentation"></param>
        /// <param name="generationOption"></param>
        /// <param name="accessorObj"></param>
        private static void GenerateSignalUpdateBitSet(IObjectBase HILSignalInstance, string updateBitValueString, FrameVariable FrameCache,
            IKMatrixData kMatrixData, AddCodeLine addCodeLine, int indentation, string generationOption, BDASAccessors accessorObj)
        {
            // A fixed en-US culture is used to parse the update bit position text, so the result
            // does not depend on the machine's current culture.
            IFormatProvider cultureProvider;
            cultureProvider = CultureInfo.GetCultureInfo("en-US");
            // get signal instance
            IObjectBase hilSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstance).First();

            // get kmatrix signal instance
            IObjectBase kMatrixSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();

            // get signal 

            IObjectBase hilSignalDef = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(hilSignal).First();

            // get signal 
            IObjectBase kMatrixSignal = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(hilSignalDef).First();

            // get endianess
            EEndianessType? endianess = accessorObj.KMatrixSignaInstancelIfc.Data.Endianess.GetValue(kMatrixSignalInstance); ;
            // The signal instance's endianness drives two things: the correction of the update bit
            // position and the choice between the little-endian and big-endian pack macro.
            EEndianessType endian = endianess.Value;
            String variable = null;
            string generatedOption = "";

            // The pack target is the cache variable plus its frame data member. For example, cache
            // identifier "c" and data identifier "d" give "c.d".
            string cacheName = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Data.Identifier;
            string comment = " /* Set signal update bit */";

            // Only signal instances that have an update bit produce code; all others are skipped
            // silently.
            if (SignalDataTypeChecker.HasSignalInstanceAnUpdateBit(HILSignalInstance , accessorObj))
            {
                // Calculate updateBitStartBit position 
                UInt32 updateBitStartBit = Convert.ToUInt32(accessorObj.KMatrixSignaInstancelIfc.Data.UpdateBitPosition.GetValue(kMatrixSignalInstance).ToString(), cultureProvider);

                // Correct Endianess of booleans
                CorrectStartBitPosition(kMatrixData, ref updateBitStartBit, Convert.ToUInt32(1), endian ,accessorObj);

                //Check if a signal is in the subframe
                if (accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kMatrixSignalInstance).Count() > 0)
                {
                    // get kmatrixsubframe

                    IObjectBase kMatrixSubFrame = accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kMatrixSignalInstance).First();

                    // A subframe's bit position is corrected over its full length, with its own
                    // endianness. The corrected value is then added as an offset. For example, an
                    // update bit corrected to 3 inside a subframe corrected to 16 lands at 19.
                    UInt32 startBitSubFrame = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.BitPosition.GetValue(kMatrixSubFrame).Value);
                    EEndianessType endianSubFrame = accessorObj.KMatrixSubFrameIfc.Data.Endianess.GetValue(kMatrixSubFrame).Value;
                    UInt32 lengthSubFrs = Convert.ToUInt32(accessorObj.KMatrixSubFrameIfc.Data.Length.GetValue(kMatrixSubFrame).Value);

                    CorrectStartBitPosition(kMatrixData, ref startBitSubFrame, lengthSubFrs, endianSubFrame, accessorObj);

                    updateBitStartBit += startBitSubFrame;
                }

                String startBit = updateBitStartBit.ToString();

                // The first message variable whose related signal is the same object as hilSignal
                // wins. Its update bit member becomes the variable name.
                foreach (MessageVariable messageVariable in FrameCache.MessageVariables)
                {
                    if (messageVariable.RelatedHILSignal == hilSignal)
                    {
                        variable = messageVariable.Identifier + "." + ((MessageType)messageVariable.DataType).UpdateBit.Identifier;
                        break;
                    }
                }
                // If no message variable matches the signal, no code is emitted for this instance.
                if (variable != null)
                {
                    // With CHECK_UPDATE_BIT_VALUE, nData is normalised: 0 stays 0 and any other
                    // value becomes 1. Any other option copies the value into nData unchanged.
                    if (generationOption == "CHECK_UPDATE_BIT_VALUE")
                    {
                        generatedOption = "if (" + updateBitValueString + " == 0)";
                        addCodeLine(generatedOption, indentation);
                        // The post-increment writes the brace at the outer level and the body one
                        // level deeper. The later "indentation -= 1" restores the level before the
                        // closing brace, so the else block lines up with the if.
                        addCodeLine("{", indentation++);
                        addCodeLine("nData = 0;", indentation);
                        addCodeLine("}", indentation -= 1);
                        generatedOption = "else";
                        addCodeLine(generatedOption, indentation);
                        addCodeLine("{", indentation++);
                        addCodeLine("nData = 1;", indentation);
                        addCodeLine("}", indentation -= 1);
                    }
                    else
                    { addCodeLine("nData = " + updateBitValueString + ";", indentation); }

                    // The macro packs exactly one bit of nData at startBit. The macro is chosen by
                    // the signal instance's endianness, not the subframe's.
                    if (endian == EEndianessType.LittleEndian)
                    {
                        generatedOption = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHELE(" + cacheName + ", nData," + startBit + ", 1);";
                    }
                    else
                    {
                        generatedOption = "DSFRAL_PACK_MESSAGE_TO_FRAME_CACHEBE(" + cacheName + ", nData," + startBit + ", 1);";
                    }
                    // The fixed trailing C comment is appended, so every emitted pack call is
                    // labelled in the generated source.
                    generatedOption = generatedOption + comment;
                    addCodeLine(generatedOption, indentation);
                }
            }
        }
    }
}
