/*
 * Generates lines of target code, through the addCodeLine delegate, that set a message variable's
 * Value from its TX sources. When the message type has a PhysValue, the emitted code tests a
 * "physical updated" flag: if it is set, the TX physical value is copied and converted to the
 * coded Value; otherwise the TX coded value is copied and converted to PhysValue. Without a
 * PhysValue, only the coded copy is emitted. Indentation is shared by ref, and each block restores
 * it when it closes.
 */
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    internal static partial class RealFrameRelatedAPIBuilder
    {

        #region Private Methods

        private static void GenerateSLValueAssignment(torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.MessageVariable MsgVariable, AddCodeLine addCodeLine, ref int indentation, bool GenerateCodedMask, BDASAccessors accessorObj)
        {
            Variable srcVariable;
            Variable dstVariable;
            string CodeLine;
            //Check if physical value exist 
            if (((MessageType)MsgVariable.DataType).PhysValue != null)
            {
                //Generate E2E & TxSL Updated Code
                string TXSLPhysValueUpdated = MsgVariable.Identifier + "." + ((MessageType)MsgVariable.DataType).TXSLPhysValueUpdated.Identifier;
                // The helper must emit the complete if-block first, because the "else" below is
                // only valid directly after its closing brace.
                GenerateCodedUpdateIfPhysicalSLWasUpdated(MsgVariable, addCodeLine, TXSLPhysValueUpdated, ref indentation, GenerateCodedMask, accessorObj);

                addCodeLine("else", indentation);
                // Post-increment puts the brace at the current level and the body one level
                // deeper; the pre-decrement at the closing brace restores it, e.g. 2 → body at 3 →
                // brace back at 2.
                addCodeLine("{", indentation++);
                srcVariable = ((MessageType)MsgVariable.DataType).TXSLValue;
                dstVariable = ((MessageType)MsgVariable.DataType).Value;
                CodeLine = RealSignalDataTypeRelatedBuilder.GetSignalVariableCopyCode(MsgVariable, srcVariable, dstVariable);
                addCodeLine(CodeLine, indentation);
                // PhysValue is derived from the Value copied just above, so this conversion has to
                // follow that copy.
                srcVariable = ((MessageType)MsgVariable.DataType).Value;
                dstVariable = ((MessageType)MsgVariable.DataType).PhysValue;
                CodeLine = RealSignalDataTypeRelatedBuilder.GetPhysicalConversionCode(MsgVariable, srcVariable, dstVariable, accessorObj);
                addCodeLine(CodeLine, indentation);
                addCodeLine("}", --indentation);
            }
            else
            {
                // With no physical value there is nothing to keep in sync, so the plain coded copy
                // is emitted without any condition.
                srcVariable = ((MessageType)MsgVariable.DataType).TXSLValue;
                dstVariable = ((MessageType)MsgVariable.DataType).Value;
                CodeLine = RealSignalDataTypeRelatedBuilder.GetSignalVariableCopyCode(MsgVariable, srcVariable, dstVariable);
                addCodeLine(CodeLine, indentation);
            }
        }

        private static void GenerateCodedUpdateIfPhysicalSLWasUpdated(torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.MessageVariable MsgVariable, AddCodeLine addCodeLine, string TXSLPhysValueUpdated, ref int indentation, bool GenerateCodedMask, BDASAccessors accessorObj)
        {
            Variable srcVariable;
            Variable dstVariable;
            string CodeLine;
            //Generate E2E & TxSL Updated Code
            addCodeLine("if ( " + TXSLPhysValueUpdated + " == 1)", indentation);
            addCodeLine("{", indentation++);
            srcVariable = ((MessageType)MsgVariable.DataType).TXSLPhysValue;
            dstVariable = ((MessageType)MsgVariable.DataType).PhysValue;
            CodeLine = RealSignalDataTypeRelatedBuilder.GetSignalVariableCopyCode(MsgVariable, srcVariable, dstVariable);
            addCodeLine(CodeLine, indentation);
            // Value is recomputed from the PhysValue copied just above, keeping both
            // representations consistent.
            srcVariable = ((MessageType)MsgVariable.DataType).PhysValue;
            dstVariable = ((MessageType)MsgVariable.DataType).Value;
            CodeLine = RealSignalDataTypeRelatedBuilder.GetCodedConversionCode(MsgVariable, srcVariable, dstVariable, accessorObj);
            addCodeLine(CodeLine, indentation);
            // The mask targets Value and is emitted inside the braces before indentation is
            // restored.
            if (GenerateCodedMask)
                RealSignalDataTypeRelatedBuilder.GenerateCodedBitMask(addCodeLine, MsgVariable, dstVariable, indentation, accessorObj);
            addCodeLine("}", --indentation);
        }
        #endregion


    }
}
