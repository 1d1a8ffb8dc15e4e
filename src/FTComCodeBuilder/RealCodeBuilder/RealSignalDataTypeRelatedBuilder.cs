/*
 * Builds lines of generated C-style code for FlexRay signal handling: value conversions, masks,
 * copies and 64-bit constants. Most methods start from a MessageVariable's RelatedHILSignal and
 * follow two relations, the ECU signal reference and then its KMatrix coding child, taking the
 * first child each time. They then read coding data such as bit length, invalid value, N0/N1
 * factors and conversion type. Some methods return the code as a string; others pass each line and
 * its indentation to the AddCodeLine delegate. GetCodedConversionCode and
 * GetPhysicalConversionCode choose by conversion type between the plain copy builder and the
 * linear formula builders.
 */
using System;
using System.Linq;

//Assembly import for using some types in Interfaces namespace 
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

//Assembly import for using some types in AbstractGenerator.Interfaces namespace
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;

//Assembly import for using some types in DataAccessInterface namespace
using TorneTec.Hbc.Data;

using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

//Assembly import for using some types in BasicDataStructureInterfaces namespace
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

using System.Globalization;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    //This class has static methods for building real signal data type related code.
    internal static class RealSignalDataTypeRelatedBuilder
    {
        #region Internal Methods
        //This method returns the calculatedCodedInvalidValue according to the bitLength. 
        internal static object GetCalculatedCodedInvalidValue(MessageVariable message, BDASAccessors accessorObj)
        {
            // Fixed en-US culture so parsing and formatting always use '.' as the decimal
            // separator, since the resulting text is pasted into generated source.
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            IObjectBase busCfgSignalObj = message.RelatedHILSignal;
            // First() throws InvalidOperationException when the relation has no child, so a signal
            // without an ECU signal or KMatrix coding aborts generation here.
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
            object calcCodedInvalidValue;
            //Bitlength should be set for cearting a proper mask. 
            int bitLength = Convert.ToInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(KMatrixSignalObj).Value, culInfo);
            // Outside the 64-bit branch below, this stored object is returned unchanged. The
            // branch replaces it with a decimal.
            calcCodedInvalidValue = accessorObj.KMatrixCodingIfc.Data.CalculatedCodedInvalidValue.GetValue(KMatrixSignalObj);
            // If the hbc object invalid value is bigger than the coded length
            // use a 64-bit invalid value for comparison.
            if (SignalDataTypeChecker.Is64bitMessage(message) && bitLength < 64)
            {
                // Builds a mask with the low bitLength bits set, for example bitLength 12 gives
                // 0xFFF. Because bitLength is below 64 here, the shift never reaches the width of
                // ulong.
                ulong calcMask = 0;
                for (int i = 0; i < bitLength; i++)
                {
                    calcMask |= ((ulong)1) << i;
                }
                
                // Parsing with NumberStyles.Float also accepts exponent text. ANDing with the mask
                // keeps only the coded bits, so a stored -1 with bitLength 8 becomes 255.
                calcCodedInvalidValue = Convert.ToDecimal(
                    long.Parse(calcCodedInvalidValue.ToString(), NumberStyles.Float,culInfo) 
                    & (long)calcMask
                    , culInfo );
            }
            return calcCodedInvalidValue;
        }

        //This method generates a code for the assignment of a 64 bit value.
        internal static void Generate64bitValueAssignment(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, object[] variables, decimal nValue, int indentation)
        {
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            // The number is split into two 32-bit halves, emitted as decimal text, because the
            // generated UInt64 is assigned through its low and high fields.
            string lineToFormatted;
            UInt32 nLoPart;
            string sLoPart;
            UInt32 nHiPart;
            string sHiPart;
            
            // with encoders this decimal value can be negative and it
            // needs to be converted to a ulong
            if (nValue < 0) 
            {
                UInt32 ui32 = Convert.ToUInt32(Convert.ToInt64(nValue, culInfo) & 0xffffffff);
                nLoPart = ui32;
                sLoPart = nLoPart.ToString();
                int i32 = Convert.ToInt32(Convert.ToInt64(nValue, culInfo) >> 32);
                sHiPart = i32.ToString();
            }
            else 
            {
                // Non-negative values go through ulong. For 4294967301 (0x1_00000005) the low half
                // is "5" and the high half is "1". Convert.ToUInt64 throws OverflowException for
                // values of 2^64 or more.
                UInt32 ui32 = Convert.ToUInt32(Convert.ToUInt64(nValue, culInfo) & 0xffffffff);
                nLoPart = ui32;
                sLoPart = nLoPart.ToString();
                UInt32 ui322 = Convert.ToUInt32(Convert.ToUInt64(nValue, culInfo) >> 32);
                nHiPart = ui322;
                sHiPart = nHiPart.ToString();
            }
            
            // The HAL type named UInt64 is later cast to Structure and must provide fields "low"
            // and "high", or GetField cannot supply their identifiers.
            DataType dataType = (DataType)(virtualCode.HALElements["UInt64"]);
            Variable toCopyIntoProtRegData = new Variable(dataType, "nData");
            addCodeLine("{", indentation++);
            lineToFormatted = toCopyIntoProtRegData.GetDeclarationString() + ";";
            addCodeLine(lineToFormatted, indentation);
            lineToFormatted = toCopyIntoProtRegData.Identifier + "." + ((Structure)toCopyIntoProtRegData.DataType).GetField("low").Identifier + " = (UInt32)" + sLoPart + ";";
            addCodeLine(lineToFormatted, indentation);
            lineToFormatted = toCopyIntoProtRegData.Identifier + "." + ((Structure)toCopyIntoProtRegData.DataType).GetField("high").Identifier + " = (UInt32)" + sHiPart + ";";
            addCodeLine(lineToFormatted, indentation);
            // Emits one copy macro per target, using each object's ToString() as the C expression.
            // With an empty array only the declaration and the two assignments are emitted.
            foreach (object variable in variables)
            {
                lineToFormatted = "DSFRAL_INITCOPY64TOARR8( &" + toCopyIntoProtRegData.Identifier + ", " + variable.ToString() + " );";
                addCodeLine(lineToFormatted, indentation);
            }
            addCodeLine("}", --indentation);
        }
        //This method generates a code for the check of a 64 bit value.
        internal static void Generate64bitValueCheck(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, MessageVariable message, decimal nValue, int indentation, uint CodedLength)
        {
            UInt32 nLoPart;
            string sLoPart;
            int nHiPart;
            string sHiPart;
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            // with encoders this decimal value can be negative and it
            // needs to be converted to a ulong
            ulong nBits = nValue < 0 ? unchecked((ulong)Convert.ToInt64(nValue, culInfo)) : Convert.ToUInt64(nValue, culInfo);
            // nBits holds the raw 64-bit pattern, with the same two's complement handling as the
            // assignment method. For -2 the low half is "4294967294".
            nLoPart = Convert.ToUInt32(nBits & 0xffffffff);
            sLoPart = nLoPart.ToString();
            // The high half is printed as a signed int. A value whose bit 63 is set therefore
            // appears as a negative literal; for example, high bits 0x80000000 print
            // "-2147483648".
            nHiPart = unchecked((int)(nBits >> 32));
            sHiPart = nHiPart.ToString();
            string lineToFormatted;
            DataType dataType = (DataType)(virtualCode.HALElements["UInt64"]);
            // These Variable objects only supply identifiers. No declaration for n64bitData,
            // rg64bitDataArray or nData is emitted here, so the surrounding generated code must
            // provide them.
            DataType dataArray8Type = (DataType)(virtualCode.HALElements["UInt8"]);
            Variable toCopy64bitData = new Variable(dataType, "n64bitData");
            Variable rg64bitData = new Variable(dataArray8Type, "rg64bitDataArray");
            // Copy the protocol data into a 64 bit local variable               
            if (CodedLength > 32)
            {
                // The copy macro is picked by coded length: above 32 uses the 64-bit macro, 17 to
                // 32 the 32-bit one, 9 to 16 the 16-bit one, and 8 or less (including 0) the 8-bit
                // one. For example, CodedLength 20 emits DSFRAL_COPY32TOARR8.
                lineToFormatted = "DSFRAL_COPY64TOARR8( &nData, " + rg64bitData.Identifier + " );";
                addCodeLine(lineToFormatted, indentation);
            }
            else if (CodedLength > 16)
            {
                lineToFormatted = "DSFRAL_COPY32TOARR8( &nData, " + rg64bitData.Identifier + " );";
                addCodeLine(lineToFormatted, indentation);
            }
            else if (CodedLength > 8)
            {
                lineToFormatted = "DSFRAL_COPY16TOARR8( &nData, " + rg64bitData.Identifier + " );";
                addCodeLine(lineToFormatted, indentation);
            }
            else
            {
                lineToFormatted = "DSFRAL_COPY8TOARR8( &nData, " + rg64bitData.Identifier + " );";
                addCodeLine(lineToFormatted, indentation);
            }
            // Loads the constant into n64bitData half by half so that it can be compared against
            // the byte array.
            lineToFormatted = toCopy64bitData.Identifier + "." + ((Structure)toCopy64bitData.DataType).GetField("low").Identifier + " = (UInt32)" + sLoPart + ";";
            addCodeLine(lineToFormatted, indentation);
            lineToFormatted = toCopy64bitData.Identifier + "." + ((Structure)toCopy64bitData.DataType).GetField("high").Identifier + " = (UInt32)" + sHiPart + ";";
            addCodeLine(lineToFormatted, indentation);
            // Do the comparison of nValue with the n64bitData.
            lineToFormatted = "if ( DSFRAL_COMPAREARR8WITH64(" + rg64bitData.Identifier + ", &" + toCopy64bitData.Identifier + ") )";
            // The emitted if has no body or braces, so the next line the caller adds becomes the
            // statement run on a match.
            addCodeLine(lineToFormatted, indentation--);
        }
        //This method returns code line which is for type conversion into coded value.
        internal static string GetPhysicalToCodedConversionCode(MessageVariable Message, string source, string destination, BDASAccessors accessorObj)
        {
            // The coding defines physical = coded * N1 + N0, as GetCodedToPhysicalConversionCode
            // shows, so this method emits coded = (physical - N0) / N1.
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            IObjectBase busCfgSignalObj = Message.RelatedHILSignal;
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
            // N0 (offset) and N1 (factor) are stored as strings. If either is missing, generation
            // stops with IncompletedCodeGenerationException.
            if (accessorObj.KMatrixCodingIfc.Data.N0.GetValue(KMatrixSignalObj) == null || accessorObj.KMatrixCodingIfc.Data.N1.GetValue(KMatrixSignalObj) == null)
            {
                throw new IncompletedCodeGenerationException();
            }
            // double.Parse throws FormatException if the stored text is not a number.
            double n0 = double.Parse(accessorObj.KMatrixCodingIfc.Data.N0.GetValue(KMatrixSignalObj), NumberStyles.Float, culInfo);
            double n1 = double.Parse(accessorObj.KMatrixCodingIfc.Data.N1.GetValue(KMatrixSignalObj), NumberStyles.Float, culInfo);
            string lineToBeFormatted;
            // Identity scaling needs only a cast to the coded type. This branch runs before the
            // 64-bit check, so 64-bit messages are allowed here.
            if (n0 == 0 && n1 == 1)
            {
                // The cast uses the message type's Value.DataType text, not PhysicalDataType,
                // because the destination holds the coded value.
                lineToBeFormatted = destination + " = (" + ((MessageType)Message.DataType).Value.DataType + ") (" + source + ");";
            }
            else
            {
                string sFormattedSecondPart;
                string sFormattedDividerValue;
                // A negative factor is turned into a positive divider by negating the source and
                // keeping the offset's sign. For N1 = -0.5, N0 = 10 and physical 4, the result is
                // (-4 + 10) / 0.5 = 12, and 12 * -0.5 + 10 = 4 confirms it.
                if (n1 < 0)
                {
                    sFormattedDividerValue = Math.Abs(n1).ToString("E", culInfo);
                    if (n0 > 0)
                    {
                        sFormattedSecondPart = "+ " + n0.ToString("E", culInfo);
                    }
                    else
                    {
                        n0 = Math.Abs(n0);
                        sFormattedSecondPart = "- " + n0.ToString("E", culInfo);
                    }
                    //Add '-' because physical value is set as minus.
                    source = "-" + source;
                }
                else
                {
                    // Positive factor: the offset is subtracted, written with its sign moved into
                    // the operator. N0 = -3 becomes "+ 3.000000E+000".
                    sFormattedDividerValue = n1.ToString("E", culInfo);
                    if (n0 > 0)
                    {
                        sFormattedSecondPart = "- " + n0.ToString("E", culInfo);
                    }
                    else
                    {
                        n0 = Math.Abs(n0);
                        sFormattedSecondPart = "+ " + n0.ToString("E", culInfo);
                    }
                }

                if (!sFormattedSecondPart.Contains(".") && !sFormattedSecondPart.ToUpper().Contains("E"))
                {
                    sFormattedSecondPart += ".0";
                }
                if (!sFormattedDividerValue.Contains(".") && !sFormattedDividerValue.ToUpper().Contains("E"))
                {
                    sFormattedDividerValue += ".0";
                }

                // Only identity scaling is supported for 64-bit messages. Any non-trivial linear
                // coding on them aborts generation.
                if (SignalDataTypeChecker.Is64bitMessage(Message))
                {
                    throw new IncompletedCodeGenerationException();
                }

                //To round value, if variable of coded value datatype is int(ex. c1, c2), (int)(+0.5) is required.
                if (SignalDataTypeChecker.IsMsgAFloatVariable(Message))
                {
                    // Float destinations take the quotient directly, with no rounding.
                    lineToBeFormatted = destination + " = (" + ((MessageType)Message.DataType).Value.DataType + ")( ((Float64)(" + source + ") " + sFormattedSecondPart + " ) / ( " + sFormattedDividerValue + " ));";
                }
                else
                {
                    // The emitted (numerator > 0) is 1 or 0, so 0.5 is added for positive results
                    // and subtracted otherwise, and the integer cast then rounds half away from
                    // zero. Numerator 7 over divider 2 gives 3.5 + 1 - 0.5 = 4, and -7 gives -4.
                    // The divider is always positive, so the sign of the numerator is the sign of
                    // the result.
                    lineToBeFormatted = destination + " = (" + ((MessageType)Message.DataType).Value.DataType + ")( ((Float64)(" + source + ") " + sFormattedSecondPart + " ) / ( " + sFormattedDividerValue + " ) + ((Float64)(" + source + ") " + sFormattedSecondPart + " > 0 ) - 0.5 );";
                }
            }
            return lineToBeFormatted;
        }
        //This method returns code line which is for type conversion into physical value. 
        internal static string GetCodedToPhysicalConversionCode(MessageVariable Message, string source, string destination, BDASAccessors accessorObj)
        {
            // Same lookup and N0/N1 validation as the physical-to-coded builder, but this emits
            // physical = coded * N1 + N0.
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            IObjectBase busCfgSignalObj = Message.RelatedHILSignal;
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
          
            if (accessorObj.KMatrixCodingIfc.Data.N0.GetValue(KMatrixSignalObj) == null || accessorObj.KMatrixCodingIfc.Data.N1.GetValue(KMatrixSignalObj) == null)
            {
                throw new IncompletedCodeGenerationException();
            }
            double n0 = double.Parse(accessorObj.KMatrixCodingIfc.Data.N0.GetValue(KMatrixSignalObj), NumberStyles.Float, culInfo);
            double n1 = double.Parse(accessorObj.KMatrixCodingIfc.Data.N1.GetValue(KMatrixSignalObj), NumberStyles.Float, culInfo);
            string lineToBeFormatted;
            if (n0 == 0 && n1 == 1)
            {
                // Identity scaling is a cast to the physical type's identifier, allowed even for
                // 64-bit messages.
                lineToBeFormatted = destination + " = (" + Message.PhysicalDataType.Identifier + ")(" + source + ");";
            }
            else
            {
                string sFormattedSecondPart;
                //Make a string for scale factor and offset in case that offset is not zero. 
                if (n0 < 0)
                {
                    //Addition or minus sign will be shown in the next line, so '-' sign is removed by using Abs method.
                    n0 = Math.Abs(n0);
                    // The offset's sign moves into the operator so the emitted text reads "-
                    // 1.000000E+000" rather than "+ -1.000000E+000".
                    sFormattedSecondPart = "- " + n0.ToString("E", culInfo);
                }
                else
                {
                    sFormattedSecondPart = "+ " + n0.ToString("E", culInfo);
                }
                // Non-identity conversion of 64-bit messages is unsupported and aborts generation.
                if (SignalDataTypeChecker.Is64bitMessage(Message))
                {
                    throw new IncompletedCodeGenerationException();
                }

                //To round value, if variable of Physical Value datatype is int(ex. c1, c2), (int)(+0.5) is required.
                if (!SignalDataTypeChecker.IsPhysicalMsgAFloatVariable(Message))
                {
                    // Integer physical types use the same half-away-from-zero rounding trick,
                    // tested on the unrounded result. Coded 5 with N1 0.5 and N0 -1 gives 1.5 + 1
                    // - 0.5 = 2.
                    lineToBeFormatted = destination + " = (" + Message.PhysicalDataType.Identifier + ")((Float64)(" + source + ") * (" + n1.ToString("E", culInfo) + ") " + sFormattedSecondPart + " + ((Float64)(" + source + ") * (" + n1.ToString("E", culInfo) + ") " + sFormattedSecondPart + " > 0 ) - 0.5 );";
                }
                else
                {
                    lineToBeFormatted = destination + " = (" + Message.PhysicalDataType.Identifier + ")((Float64)(" + source + ") * (" + n1.ToString("E", culInfo) + ") " + sFormattedSecondPart + ");";
                }
            }
            return lineToBeFormatted;
        }
        //This method returns code line which is processed according to CodedToPhysConversionType. 
        internal static string GetCodedConversionCode(MessageVariable MsgVariable, Variable sourceVariable, Variable destinationVariable, BDASAccessors accessorObj)
        {
            // Returns null when the conversion type is missing, Unknown or anything other than
            // OneToOne, Bit24Conversion or Linear, so callers must expect null.
            string conversionCode = null;
            IObjectBase busCfgSignalObj = MsgVariable.RelatedHILSignal;
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
            ECodedToPhysConversionType CodedToPhysConversionType = ECodedToPhysConversionType.Unknown;
            if (accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignalObj) != null)
            {
                CodedToPhysConversionType = accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignalObj).Value;
            }
            if (CodedToPhysConversionType == ECodedToPhysConversionType.OneToOne || CodedToPhysConversionType == ECodedToPhysConversionType.Bit24Conversion)
            {
                // OneToOne and Bit24Conversion need no scaling, only a possibly cast copy.
                conversionCode = GetSignalVariableCopyCode(MsgVariable, sourceVariable, destinationVariable);
            }
            else if (CodedToPhysConversionType == ECodedToPhysConversionType.Linear)
            {
                // Both operands are fields of the message variable, written as "message.field". In
                // the Linear case the source is treated as physical and the destination as coded.
                string source = MsgVariable.Identifier + "." + sourceVariable.Identifier;
                string destination = MsgVariable.Identifier + "." + destinationVariable.Identifier;
                conversionCode = GetPhysicalToCodedConversionCode(MsgVariable, source, destination, accessorObj);
            }
            return conversionCode;
        }
        //This method creates so called CodedBitMask, which is for making bigger data type with 
        //appropriate number of 'bit' for desired value to MSGBYTE datatype. 
        internal static void GenerateCodedBitMask(AddCodeLine addCodeLine, MessageVariable MsgVariable, Variable destinationVariable, int indentation, BDASAccessors accessorObj)
        {
            CultureInfo culInfo = CultureInfo.GetCultureInfo("en-US");
            IObjectBase busCfgSignalObj = MsgVariable.RelatedHILSignal;
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
            // The .Value access throws if the coding has no bit length.
            UInt32 codedBitLength = Convert.ToUInt32(accessorObj.KMatrixCodingIfc.Data.CodedBitLength.GetValue(KMatrixSignalObj).Value, culInfo);
            UInt32 calcOverBitLength;
            // Only unsigned-integer message types get a mask. For every other type the excess is
            // forced to 0 and nothing is emitted.
            if (SignalDataTypeChecker.IsMsgAnUIntVariable(MsgVariable))
            {
                calcOverBitLength = SignalDataTypeChecker.GetSignalDataTypeLength(MsgVariable) - codedBitLength;
            }
            else
            {
                calcOverBitLength = 0;
            }
            // When the coded length fills the whole type, the mask would keep every bit, so no
            // line is emitted.
            if (calcOverBitLength > 0)
            {
                // 2^codedBitLength - 1 sets the coded bits. A 12-bit signal in a 16-bit field
                // emits "message.dest &= 0xFFF;", with uppercase hex and no leading zeros.
                ulong codedMask = Convert.ToUInt64(Math.Pow(2, codedBitLength)) - 1;
                string lineToFormatted = MsgVariable.Identifier + "." + destinationVariable.Identifier;
                addCodeLine(lineToFormatted + " &= 0x" + codedMask.ToString("X") + ";", indentation);
            }
        }
        //This method returns code line which is for type conversion into Physical value. 
        internal static string GetPhysicalConversionCode(MessageVariable MsgVariable, Variable sourceVariable, Variable destinationVariable, BDASAccessors accessorObj)
        {
            // Mirrors GetCodedConversionCode, but in the Linear case the source is treated as
            // coded and the destination as physical.
            string conversionCode = null;
            IObjectBase busCfgSignalObj = MsgVariable.RelatedHILSignal;
            IObjectBase ecuSignalObj = accessorObj.BusCfgSignaIfc.Relations.ECUSignalRef.Children(busCfgSignalObj).First();
            IObjectBase KMatrixSignalObj = accessorObj.KMatrixSignalIfc.Relations.IsParentOfKMatrixCoding.Children(ecuSignalObj).First();
            //CodedToPhysConversionType is an enumeration that describes the type of conversion between coded value and physical value.
            ECodedToPhysConversionType CodedToPhysConversionType = ECodedToPhysConversionType.Unknown;
            if (accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignalObj) != null)
            {
                CodedToPhysConversionType = accessorObj.KMatrixCodingIfc.Data.CodedToPhysConversionType.GetValue(KMatrixSignalObj).Value;
                
            }
            if (CodedToPhysConversionType == ECodedToPhysConversionType.OneToOne || CodedToPhysConversionType == ECodedToPhysConversionType.Bit24Conversion)
            {
                //OneToOne and bit24conversion don't require start and scale factor value, but only value assignment.
                conversionCode = GetSignalVariableCopyCode(MsgVariable, sourceVariable, destinationVariable);
            }
            else if (CodedToPhysConversionType == ECodedToPhysConversionType.Linear)
            {
                string source = MsgVariable.Identifier + "." + sourceVariable.Identifier;
                string destination = MsgVariable.Identifier + "." + destinationVariable.Identifier;
                // Returns the coded-to-physical formula string. Any conversion type not handled
                // above leaves the result null.
                conversionCode = GetCodedToPhysicalConversionCode(MsgVariable, source, destination, accessorObj);
            }
            return conversionCode;
        }
        //This method copies variable as it is. 
        internal static string GetSignalVariableCopyCode(MessageVariable MsgVariable, Variable sourceVariable, Variable destinationVariable)
        {
            string conversionCode;
            string castString = null;
            string source = MsgVariable.Identifier + "." + sourceVariable.Identifier;
            string destination = MsgVariable.Identifier + "." + destinationVariable.Identifier;
            // A cast to the destination's type is emitted only when the two DataType objects
            // compare unequal.
            if (sourceVariable.DataType != destinationVariable.DataType)
            {
                castString = destinationVariable.DataType.Identifier;
            }
            if (!SignalDataTypeChecker.Is64bitMessage(MsgVariable))
            {
                if (castString != null)
                {
                    conversionCode = destination + " = (" + castString + ")" + source + ";";
                }
                else
                {
                    conversionCode = destination + " = " + source + ";";
                }
            }
            else
            {  
                // 64-bit messages are copied as a raw 64-bit word through pointer casts, and any
                // type cast is ignored. The destination's address is taken, but the source
                // expression is cast directly, so the source must already evaluate to an address.
                conversionCode = "*(UInt64*)&" + destination + " = *(UInt64*)" + source + ";";
            }
            return conversionCode;
        }
        /// <summary>
        /// Reverses the bit position within its group of eight while keeping the group. The group
        /// start (p - p % 8) is kept and 7 - p % 8 is added, so 0 maps to 7, 7 to 0 and 10 to 13.
        /// Applying it twice returns the original position.
        /// </summary>
        internal static UInt32 ConvertSawtoothVSMonotone(UInt32 positionToBeConverted)
        {
            UInt32 convertedPosition = (positionToBeConverted - (positionToBeConverted % 8)) + ((8 - ((positionToBeConverted % 8) + 1)));
            return convertedPosition;
        }
        #endregion
    }
}
