using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TorneTec.Hbc.Data;
using VFC = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    /// <summary>
    /// This class provides the utility methods for checking the signal data type.
    /// </summary>
    internal static class SignalDataTypeChecker
    {
        /// <summary>
        /// Determines whether the given signal has an update bit port. more than one update bits for a signal do not supported. 
        /// </summary>
        /// <param name="HILSignal">A HIL signal object in the FlexRayModel at workspace.</param>
        /// <param name="accessorObj">An instance of BDASAccessors class contains the predefined BDAS accessors.</param>
        /// <returns>
        /// 	<c>true</c> if the given signal has an update port; otherwise, <c>false</c>.
        /// </returns>
        internal static bool HasSignalAnUpdateBitPort(IObjectBase HILSignal, BDASAccessors accessorObj)
        {
            // Stays false when the signal has no instances. True as soon as one instance has an
            // update bit.
            bool checker = false;

            IEnumerable<IObjectBase> instancesCollection = accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal);
            foreach (IObjectBase instance in instancesCollection)
            {
                // Each call overwrites checker, so the break below is what keeps a true result.
                checker = SignalDataTypeChecker.HasSignalInstanceAnUpdateBit(instance, accessorObj);

                if (checker)
                {
                    break;
                }
            }

            return checker;
        }
        /// <summary>
        /// Determines whether the given signal instance has an update bit position.
        /// </summary>
        /// <param name="HILSignalInstance">A HIL signal instance object in the FlexRayModel at workspace.</param>
        /// <param name="accessorObj">An instance of BDASAccessors class contains the predefined BDAS accessors.</param>
        /// <returns>
        ///     <c>true</c> if the given signal instance has an update bit position; otherwise, <c>false</c>.
        /// </returns>
        internal static bool HasSignalInstanceAnUpdateBit(IObjectBase HILSignalInstance, BDASAccessors accessorObj)
        {
            bool checker = false;
            // First() throws InvalidOperationException if the instance has no ECU signal instance
            // reference.
            IObjectBase KMatrixSignalInstance = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(HILSignalInstance).First();

            //check the update bit at KMatrix signal
            short? updateBitPosition = accessorObj.KMatrixSignaInstancelIfc.Data.UpdateBitPosition.GetValue(KMatrixSignalInstance);

            // A null position means no update bit is set.
            if (updateBitPosition != null)
            {
                // Reads the value again. Only positions of 0 or more count, so a negative value is
                // treated as no update bit. For example, -1 gives false and 0 gives true.
                if (Convert.ToInt64(accessorObj.KMatrixSignaInstancelIfc.Data.UpdateBitPosition.GetValue(KMatrixSignalInstance).Value) >= 0)
                {
                    checker = true;
                }
            }

            return checker;
        }
        /// <summary>
        /// Gets a message object's signal data type length.
        /// </summary>
        /// <param name="message">A message object in the virtual code.</param>
        /// <returns>The bit length of the data type.</returns>
        internal static uint GetSignalDataTypeLength(VFC.MessageVariable message)
        {
            uint tmp;

            // A fixed en-US culture makes the conversion the same on every host culture.
            IFormatProvider provider = CultureInfo.GetCultureInfo("en-US");
            // Throws InvalidCastException if the message's data type is not a SignalCodedType.
            // Convert throws on a negative or too-large value.
            tmp = Convert.ToUInt32(((((VFC.SignalCodedType)((VFC.MessageType)message.DataType).Value.DataType)).DataType.Length), provider);

            return tmp;
        }
        /// <summary>
        /// Determines whether the given message is an unsigned variable.
        /// </summary>
        /// <param name="message">the message object in the virtual code.</param>
        /// <returns>
        ///     <c>true</c> if the given message is an unsigned variable; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsMsgAnUIntVariable(VFC.MessageVariable message)
        {
            bool checker = false;
            string type = GetSignalDataTypeDeclaration(message);

            // Compares the exact, case-sensitive identifier. Other unsigned names, such as UInt64,
            // return false.
            if (type.CompareTo("UInt8") == 0 || type.CompareTo("UInt16") == 0 || type.CompareTo("UInt32") == 0)
            {
                checker = true;
            }

            return checker;
        }
        /// <summary>
        /// Determines whether the given message is a signed variable.
        /// </summary>
        /// <param name="message">the message object in the virtual code.</param>
        /// <returns>
        ///     <c>true</c> if the given message is a signed variable; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsMsgAnIntVariable(VFC.MessageVariable message)
        {
            bool checker = false;
            string type = GetSignalDataTypeDeclaration(message);

            // Only Int8, Int16 and Int32 count. Any other identifier returns false.
            if (type.CompareTo("Int8") == 0 || type.CompareTo("Int16") == 0 || type.CompareTo("Int32") == 0)
            {
                checker = true;
            }

            return checker;
        }
        /// <summary>
        /// Determines whether the given message is a floating point variable.
        /// </summary>
        /// <param name="message">the message object in the virtual code.</param>
        /// <returns>
        ///     <c>true</c> if the given message is a floating point variable; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsMsgAFloatVariable(VFC.MessageVariable message)
        {
            bool checker = false;
            string type = GetSignalDataTypeDeclaration(message);

            if (type.CompareTo("Float32") == 0 || type.CompareTo("Float64") == 0)
            {
                checker = true;
            }

            return checker;
        }
        /// <summary>
        /// Determines whether the physical data type of the given message is a floating point type.
        /// </summary>
        /// <param name="message">the message object in the virtual code.</param>
        /// <returns>
        ///     <c>true</c> if the physical data type of the given message is a floating point type; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsPhysicalMsgAFloatVariable(VFC.MessageVariable message)
        {
            bool checker = false;
            // Returns an empty string when there is no physical data type, which makes this false.
            string type = GetPhysicalSignalDataTypeDeclaration(message);

            if (type.CompareTo("Float32") == 0 || type.CompareTo("Float64") == 0)
            {
                checker = true;
            }

            return checker;
        }
        /// <summary>
        /// Determines whether the given message has 64bit.
        /// </summary>
        /// <param name="message">the message object in the virtual code.</param>
        /// <returns>
        ///     <c>true</c> if the given message has 64bit; otherwise, <c>false</c>.
        /// </returns>
        internal static bool Is64bitMessage(VFC.MessageVariable message)
        {
            bool checker = false;

            // A 64-bit Float64 is left out, so only 64-bit integer types count. For example, a
            // 64-bit UInt64 gives true and Float64 gives false.
            if (SignalDataTypeChecker.GetSignalDataTypeLength(message) == 64u && SignalDataTypeChecker.GetSignalDataTypeDeclaration(message).CompareTo("Float64") != 0)
            {
                checker = true;
            }

            return checker;
        }
        /// <summary>
        /// Determines whether  some of  messages in the list are 64bit.
        /// </summary>
        /// <param name="relatedFrameCaches">the collection of cache variables.</param>
        /// <returns>
        ///     <c>true</c> if some of messages in the collection are 64bit; otherwise, <c>false</c>.
        /// </returns>
        internal static bool CheckIf64bitSignalExistsFrameCaches(IList<VFC.FrameVariable> relatedFrameCaches)
        {
            // Returns false for an empty list or for frames with no messages.
            bool checker = false;
            foreach (VFC.FrameVariable frame in relatedFrameCaches)
            {
                foreach (VFC.MessageVariable message in frame.MessageVariables)
                {
                    if (SignalDataTypeChecker.Is64bitMessage(message))
                    {
                        checker = true;
                        // Leaves only the inner loop, so the remaining frames are still checked
                        // even after checker is true. The result is unchanged.
                        break;
                    }
                }
            }

            return checker;
        }
        /// <summary>
        /// Determines whether any of the messages in the given cache variable are 64bit.
        /// </summary>
        /// <param name="relatedFrameCache">the frame cache variable.</param>
        /// <returns>
        ///     <c>true</c> if some of messages in the frame cache variable are 64bit; otherwise, <c>false</c>.
        /// </returns>
        internal static bool CheckIf64bitSignalExistsFrameCaches(VFC.FrameVariable relatedFrameCache)
        {
            bool checker = false;

            foreach (VFC.MessageVariable message in relatedFrameCache.MessageVariables)
            {
                if (SignalDataTypeChecker.Is64bitMessage(message))
                {
                    checker = true;
                    break;
                }
            }


            return checker;
        }
        /// <summary>
        /// Gets the signal data type declaration of the given  message object.
        /// </summary>
        /// <param name="message">The message object in the virtual code.</param>
        /// <returns>A string representation of the signal data type of the given message object.</returns>
        internal static string GetSignalDataTypeDeclaration(VFC.MessageVariable message)
        {
            string type;

            // Throws InvalidCastException if the message value's data type is not a Typedef. The
            // identifier of the type under the typedef is returned.
            DataType signalDataType = ((Typedef)((VFC.MessageType)message.DataType).Value.DataType).DataType;
            type = signalDataType.Identifier;

            return type;
        }
        /// <summary>
        /// Gets physical part signal data type declaration.
        /// </summary>
        /// <param name="message">The message object in the virtual code.</param>
        /// <returns>A string representation of the signal data type of the given message object.</returns>
        internal static string GetPhysicalSignalDataTypeDeclaration(VFC.MessageVariable message)
        {
            string type = "";

            if (message.PhysicalDataType != null)
            {
                // Throws InvalidCastException if PhysicalDataType is set but is not a Typedef.
                type = ((Typedef)message.PhysicalDataType).DataType.Identifier;
            }

            return type;
        }
        /// <summary>
        /// Determines whether the given signal has a signal read-status port.
        /// </summary>
        /// <param name="HILSignal">The HIL signal in the workspace</param>
        /// <param name="accessorObj">An instance of the BDASAccessors class for work space access</param>
        /// <returns>
        /// 	<c>true</c> if the given signal has a signal read-status port; otherwise, <c>false</c>.
        /// </returns>
        internal static bool HasSignalAReadStatusPort(IObjectBase HILSignal, BDASAccessors accessorObj)
        {
            bool checker = false;

            IEnumerable<IObjectBase> instancesCollection = accessorObj.BusCfgSignaIfc.Relations.IsParentOfBusCfgSignalInstance.Children(HILSignal);
            foreach (IObjectBase instance in instancesCollection)
            {
                // Goes through the in ports of each signal instance. One port with ReadStatusPort
                // set is enough.
                foreach (IObjectBase port in accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgInPort.Children(instance))
                {
                    // Calling .Value on the nullable result throws InvalidOperationException when
                    // the port has no value stored.
                    if (accessorObj.BusCfgInPortIfc.Data.ReadStatusPort.GetValue(port).Value)
                    {
                        checker = true;
                        break;
                    }
                }
                // Leaves the outer loop too once a read-status port is found.
                if (checker)
                {
                    break;
                }
            }
            return checker;
        }
    }
}
