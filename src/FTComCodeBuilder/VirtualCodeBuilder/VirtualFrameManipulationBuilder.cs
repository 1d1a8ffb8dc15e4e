/*
 * Builds the virtual code model for per-frame manipulation in the generated FlexRay communication
 * code: shared C structure types, per-frame volatile control and data variables, and the
 * manipulation API functions that use them. Every name gets the configuration-id postfix from
 * CommonDMChecker, so several bus configurations can coexist in one VirtualFTComCode. Structures
 * and APIs are created once per name and later requests reuse them. Variables are added to
 * VariablesContainer on every call. The internal entry points are called per frame:
 * control-variable generators create the shared control structure that the data-variable
 * generators and the API builders later look up by name.
 */
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using System;
using System.Linq;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.VirtualFTComCode;
    /// <summary>
    /// Stateless helper; all state lives in the VirtualFTComCode passed to each method, mainly its
    /// StructuresContainer, APIContainer and VariablesContainer dictionaries keyed by identifier.
    /// </summary>
    static class VirtualFrameManipulationBuilder
    {

        #region Private Utility Functions

        /// <summary>
        /// Reports whether the frame's K-matrix counterpart has at least one multiplexer child. The
        /// enable and commit builders use this to choose between the plain data structure and the
        /// variant with switch-code fields.
        /// </summary>
        private static bool GetIsFrameMultiplexed(FrameVariable frame, BDASAccessors accessorObj)
        {
            bool isMultiplexed = false;
			// The bus-configuration frame is the starting point; the K-matrix frame is reached
			// through its ECU frame reference.
			IObjectBase busCfgFrame = frame.RelatedFrame;
			// Only the first referenced K-matrix frame is checked. LINQ First throws
			// InvalidOperationException if the relation yields no children, so a frame without a
			// K-matrix reference is not tolerated here.
			IObjectBase kmatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busCfgFrame).First();

			// Any count above zero marks the frame as multiplexed; the count is not used
			// otherwise.
			if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(kmatrixFrame).Count() > 0)            
			{
                isMultiplexed = true;
            }

            return isMultiplexed;
        }

        #endregion

        #region Virtual Code Builder Properties

        #region Constant Manipulation Control Structure names
        /// <summary>
        /// Base name of the single control structure type. The five per-manipulation names below
        /// all return it, so every kind of frame manipulation shares one control structure layout.
        /// </summary>
        static private string ConstantManipulationControlStructName
        {
            get
            {
                return "DsFtcomConstantManipulationControl";
            }
        }

        /// <summary>
        /// Kept separate from the base name so each manipulation kind looks up its control type
        /// through its own name, even though all of them resolve to the same string.
        /// </summary>
        static private string FrameCRCManipulationConstantControlStructName
        {
            get
            {
                return ConstantManipulationControlStructName;
            }
        }

        static private string FrameEnableManipulationConstantControlStructName
        {
            get
            {
                return ConstantManipulationControlStructName;
            }
        }

        static private string TMSelectorManipulationConstantControlStructName
        {
            get
            {
                return ConstantManipulationControlStructName;
            }
        }

        static private string FrameCommitManipulationConstantControlStructName
        {
            get
            {
                return ConstantManipulationControlStructName;
            }
        }

        static private string PDUUpdateBitManipulationConstantControlStructName
        {
            get
            {
                return ConstantManipulationControlStructName;
            }
        }

        #endregion

        #region Manipulation Data Structure names

        /// <summary>
        /// Each data-structure name below is the base of a StructuresContainer key. The
        /// configuration-id postfix is appended before every lookup or insert.
        /// </summary>
        static private string FrameCRCManipulationDataStructName
        {
            get
            {
                return "DsFtcomCRCManipulationData";
            }
        }

        static private string FrameEnableManipulationDataStructName
        {
            get
            {
                return "DsFtcomFrameEnableManipulationData";
            }
        }

        static private string TMSelectorManipulationDataStructName
        {
            get
            {
                return "DsFtcomTMSelectorManipulationData";
            }
        }

        static private string FrameCommitManipulationDataStructName
        {
            get
            {
                return "DsFtcomFrameCommitManipulationData";
            }
        }

        /// <summary>
        /// Used in place of the plain enable name when GetIsFrameMultiplexed is true, so both
        /// layouts can exist side by side under different keys.
        /// </summary>
        static private string FrameEnableManipulationDataStructNameWithSwitchCode
        {
            get
            {
                return "DsFtcomFrameEnableManipulationDataWithSwitchCode";
            }
        }

        /// <summary>
        /// Multiplexed counterpart of the commit data structure name, chosen the same way as the
        /// enable variant.
        /// </summary>
        static private string FrameCommitManipulationDataStructNameWithSwitchCode
        {
            get
            {
                return "DsFtcomFrameCommitManipulationDataWithSwitchCode";
            }
        }

        static private string PDUUpdateBitManipulationDataStructName
        {
            get
            {
                return "DsFtcomPDUUpdateBitManipulationData";
            }
        }

        #endregion

        #endregion

        #region Virtual Code Builder Utility Functions

        /// <summary>
        /// Builds the frame-specific middle part of every per-frame variable name from the K-matrix
        /// frame's slot id, base cycle and cycle repetition, then appends a channel postfix.
        /// Example: slot 12, base cycle 0, repetition 4 in non-PDU mode gives "12_0_4" followed by
        /// the channel postfix.
        /// </summary>
        internal static string GetPDUIdentifierPostfix(FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            string identifier;
            var relatedBusCfgFrame = frameVariable.RelatedFrame;

			// Same lookup as in GetIsFrameMultiplexed; First throws if the bus-configuration frame
			// has no ECU frame reference.
			IObjectBase kmatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();


			// Slot, base cycle and repetition alone appear in non-PDU mode.
			if (PDUMode == false)                                                                       
			{
				identifier = accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(kmatrixFrame).ToString()
					+ "_" + accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(kmatrixFrame).ToString()
					+ "_" + accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(kmatrixFrame).ToString();
			}
			else
			{
				// In PDU mode the K-matrix short name is prepended, e.g. a short name "Frm" with
				// slot 12, base 0, repetition 4 gives "Frm_12_0_4". This keeps names distinct when
				// several PDUs share the same slot timing.
				identifier = accessorObj.KMatrixShortNameAccessor.GetValue(kmatrixFrame)
					            + "_" + accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(kmatrixFrame).ToString()
					            + "_" + accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(kmatrixFrame).ToString()
					            + "_" + accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(kmatrixFrame).ToString();
			}

			//Write channel position as postfix.
			if (frameVariable.GlobalDirection == EDirection.SEND || frameVariable.GlobalDirection == EDirection.BOTH)
            {
                // SEND and BOTH pass true to the channel postfix helper; every other direction,
                // including RECEIVE, passes false. The helper decides how the flag changes the
                // postfix.
                identifier += CommonDMChecker.GetFlexRayChannelPostfix(relatedBusCfgFrame, true);
            }
            else
            {
                identifier += CommonDMChecker.GetFlexRayChannelPostfix(relatedBusCfgFrame, false);            
            }
			return identifier;
        }

        #region Volatile Variable Name

        /// <summary>
        /// The prefix depends on direction. Only RECEIVE yields "DsFtcomRxFrame_"; SEND and BOTH
        /// both give "DsFtcomTxFrame_". Example: a sending frame with postfix "Control" becomes
        /// "DsFtcomTxFrame_12_0_4&lt;channel&gt;_CRCManipulationControl" before callers add the
        /// configuration-id postfix.
        /// </summary>
        static string FrameCRCManipulationVariableName(FrameVariable frameVariable, string postfix, bool PDUMode, BDASAccessors accessorObj)
        {
            // Generate frame name
            string identifier = "DsFtcom";
            if (frameVariable.GlobalDirection == EDirection.RECEIVE)
            {
                identifier += "RxFrame_";
            }
            else
            {
                identifier += "TxFrame_";
            }

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_CRCManipulation";
            // The postfix ("Control" or "Data" from the callers below) distinguishes the control
            // variable from the data variable of the same frame and manipulation kind.
            identifier += postfix;

            return identifier;
        }

        /// <summary>
        /// Unlike the CRC name, the Tx prefix is fixed regardless of the frame's direction; the
        /// existing comment marks these as send-side variables.
        /// </summary>
        static string FrameEnableManipulationVariableName(FrameVariable frameVariable, string postfix, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only send level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomTxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_EnableManipulation";
            identifier += postfix;

            return identifier;
        }

        /// <summary>
        /// Same pattern as the enable name, with "_PDUTMManipulation" as the manipulation tag.
        /// </summary>
        static string TMSelectorManipulationVariableName(FrameVariable frameVariable, string postfix, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only send level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomTxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_PDUTMManipulation";
            identifier += postfix;

            return identifier;
        }

        /// <summary>
        /// Same pattern with "_CommitManipulation"; the full name ends with "Control" or "Data" and
        /// then the configuration-id postfix added by the caller.
        /// </summary>
        static string FrameCommitManipulationVariableName(FrameVariable frameVariable, string postfix, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only send level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomTxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_CommitManipulation";
            identifier += postfix;

            return identifier;
        }

        /// <summary>
        /// Same pattern with "_PDUUpdateBitManipulation"; used by both the control-variable and the
        /// data-variable generator for the update bit.
        /// </summary>
        static string PDUUpdateBitManipulationVariableName(FrameVariable frameVariable, string postfix, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only send level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomTxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_PDUUpdateBitManipulation";
            identifier += postfix;

            return identifier;
        }

        /// <summary>
        /// No postfix parameter here: a frame gets a single null-frame indicator variable, not a
        /// control/data pair. The Rx prefix is fixed whatever the frame's direction.
        /// </summary>
        static string NullFrameIndicatorVariableName(FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only receive level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomRxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_NullFrameIndicator";

            return identifier;
        }

        /// <summary>
        /// Same shape as the null-frame indicator name, tagged "_ErrorStatus"; also takes no
        /// postfix and always uses the Rx prefix.
        /// </summary>
        static string RXFrameErrorStatusVariableName(FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            //Only receive level manipulation variables
            // Generate frame name
            string identifier = "DsFtcomRxFrame_";

            // Get identifier
            identifier += GetPDUIdentifierPostfix(frameVariable, PDUMode, accessorObj);

            // Modify identifier
            identifier += "_ErrorStatus";

            return identifier;
        }

        #endregion

        #endregion

        #region Manipulation Data Structure Generators

        /// <summary>
        /// Creates the shared control structure once per bus configuration. It has three members:
        /// two UInt32 switch values and a volatile void pointer to the manipulation data. Later
        /// calls find the key and do nothing.
        /// </summary>
        static void GenerateConstantManipulationControlStructure(VirtualFTComCode virtualCode)
        {
            // HALElements must already contain "UInt32" and "void" entries of type BasicDataType;
            // the casts fail otherwise.
            BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
            BasicDataType VoidDataType = (BasicDataType)virtualCode.HALElements["void"];
            // The literal here equals ConstantManipulationControlStructName, so the key matches
            // the lookups done by the control-variable generators and
            // GenerateFrameManipulationAPI.
            string StructName = "DsFtcomConstantManipulationControl" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                // The members are attached through dedicated properties rather than a generic
                // list, so the structure type defines which members exist.
                dsftcomDataElementManipulationControl dataElementManipulationControl = new dsftcomDataElementManipulationControl(StructName, 0);

                curVariable = new Variable(UInt32DataType, "source_switch", 0);
                dataElementManipulationControl.SourceSwitch = curVariable;
                
                // The third constructor argument is fixed per member here (0, 3, 7) instead of
                // coming from a running counter as in the data structures below.
                curVariable = new Variable(UInt32DataType, "last_valid_source_switch", 3);
                dataElementManipulationControl.LastValidSourceSwitch = curVariable;

                // A void pointer lets one control layout refer to any of the different
                // manipulation data structures.
                curVariable = new Variable(VoidDataType, "manipulation_data", 7);
                curVariable.IsVolatile = true;
                curVariable.IsPointer = true;
                dataElementManipulationControl.ManipulationData = curVariable;

                // Keyed by the structure's Identifier, which is the same StructName checked above.
                virtualCode.m_StructuresContainer.Add(dataElementManipulationControl.Identifier, dataElementManipulationControl);
            }
        }

        /// <summary>
        /// Creates the CRC data structure once per configuration with two UInt32 members, type and
        /// enable.
        /// </summary>
        static void GenerateCRCManipulationDataStructure(VirtualFTComCode virtualCode)
        {
            dsftcomCRCManipulationData dataStruct;
            string StructName = FrameCRCManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                int currentMemAlignment = 0;
                BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
                dataStruct = new dsftcomCRCManipulationData(StructName, 0);

                // Post-increment: constant_crc_type gets 0 and the counter moves to 1, which
                // constant_crc_enable then receives.
                curVariable = new Variable(UInt32DataType, "constant_crc_type", currentMemAlignment++);
                dataStruct.ConstantCRCType = curVariable;

                curVariable = new Variable(UInt32DataType, "constant_crc_enable", currentMemAlignment);
                dataStruct.ConstantCRCEnable = curVariable;

                virtualCode.StructuresContainer.Add(dataStruct.Identifier, dataStruct);
            }
        }

        /// <summary>
        /// Builds one of two enable data layouts. The multiplexed variant has the extra switch-code
        /// fields and a different name, so each layout gets its own StructuresContainer entry and
        /// is created at most once per configuration.
        /// </summary>
        static void GenerateFrameEnableManipulationDataStructure(VirtualFTComCode virtualCode, bool isMultiplexed)
        {
            //Only send level manipulation variables
            dsftcomFrameEnableManipulationData dataStruct;
            string StructName;
            if (isMultiplexed)
            {
                StructName = FrameEnableManipulationDataStructNameWithSwitchCode;
            }
            else
            {
                StructName = FrameEnableManipulationDataStructName;
            }
            // The isMultiplexed choice must match the one made in
            // GenerateFrameEnableManipulationDataVariable, which rebuilds the same name to look
            // the structure up.
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                int currentMemAlignment = 0;
                BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
                dataStruct = new dsftcomFrameEnableManipulationData(StructName, 0);

                // constant_enable gets 0; the counter becomes 1.
                curVariable = new Variable(UInt32DataType, "constant_enable", currentMemAlignment++);
                dataStruct.ConstantEnable = curVariable;

                if (isMultiplexed)
                {
                    // Both switch-code members are passed the counter value 1, because it is not
                    // advanced after the first of them.
                    curVariable = new Variable(UInt32DataType, "constant_switch_code", currentMemAlignment);
                    dataStruct.ConstantSwitchCode = curVariable;

                    curVariable = new Variable(UInt32DataType, "last_valid_constant_switch_code", currentMemAlignment);
                    dataStruct.LastValidConstantSwitchCode = curVariable;
                }
                virtualCode.StructuresContainer.Add(dataStruct.Identifier, dataStruct);
            }
        }

        /// <summary>
        /// Creates the TM-selector data structure with a single UInt32 constant_value member at 0.
        /// </summary>
        static void GenerateTMSelectorManipulationDataStructure(VirtualFTComCode virtualCode)
        {
            //Only send level manipulation variables
            dsftcomTMSelectorManipulationData dataStruct;
            string StructName = TMSelectorManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                int currentMemAlignment = 0;
                BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
                dataStruct = new dsftcomTMSelectorManipulationData(StructName, 0);

                curVariable = new Variable(UInt32DataType, "constant_value", currentMemAlignment++);
                dataStruct.ConstantValue = curVariable;
                
                virtualCode.StructuresContainer.Add(dataStruct.Identifier, dataStruct);
            }
        }

        /// <summary>
        /// Mirrors the enable builder: a commit flag plus, for multiplexed frames only, the two
        /// switch-code members, under a name that depends on isMultiplexed.
        /// </summary>
        static void GenerateFrameCommitManipulationDataStructure(VirtualFTComCode virtualCode, bool isMultiplexed)
        {
            //Only send level manipulation variables
            dsftcomFrameCommitManipulationData dataStruct;
            string StructName;
            if (isMultiplexed)
            {
                StructName = FrameCommitManipulationDataStructNameWithSwitchCode;
            }
            else
            {
                StructName = FrameCommitManipulationDataStructName;
            }
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                int currentMemAlignment = 0;
                BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
                dataStruct = new dsftcomFrameCommitManipulationData(StructName, 0);

                // constant_commit gets 0; the two switch-code members below then both receive 1.
                curVariable = new Variable(UInt32DataType, "constant_commit", currentMemAlignment++);
                dataStruct.ConstantCommit = curVariable;

                if (isMultiplexed)
                {
                    curVariable = new Variable(UInt32DataType, "constant_switch_code", currentMemAlignment);
                    dataStruct.ConstantSwitchCode = curVariable;

                    curVariable = new Variable(UInt32DataType, "last_valid_constant_switch_code", currentMemAlignment);
                    dataStruct.LastValidConstantSwitchCode = curVariable;
                }
                virtualCode.StructuresContainer.Add(dataStruct.Identifier, dataStruct);
            }
        }

        /// <summary>
        /// Creates the PDU update-bit data structure with three UInt32 members: value at 0, then
        /// enable and old_constant_enable both at 1.
        /// </summary>
        static void GeneratePDUUpdateBitManipulationDataStructure(VirtualFTComCode virtualCode)
        {
            dsftcomPDUUpdateBitManipulationData dataStruct;
            string StructName = PDUUpdateBitManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.m_StructuresContainer.ContainsKey(StructName))
            {
                Variable curVariable;
                int currentMemAlignment = 0;
                BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
                dataStruct = new dsftcomPDUUpdateBitManipulationData(StructName, 0);

                curVariable = new Variable(UInt32DataType, "constant_value", currentMemAlignment++);
                dataStruct.ConstantValue = curVariable;

                curVariable = new Variable(UInt32DataType, "constant_enable", currentMemAlignment);
                dataStruct.ConstantEnable = curVariable;

                curVariable = new Variable(UInt32DataType, "old_constant_enable", currentMemAlignment);
                dataStruct.OldConstantEnable = curVariable;

                virtualCode.StructuresContainer.Add(dataStruct.Identifier, dataStruct);
            }
        }

        #endregion

        #region Manipulation API Generators

        /// <summary>
        /// Returns the internal function that receives a pointer to the shared control structure,
        /// creating it on first use per configuration and otherwise returning the stored instance.
        /// </summary>
        static DataManipulationAPI GenerateConstantManipulationControlInternalFunction(VirtualFTComCode virtualCode, EDataManipulationAPIType dataManipulationAPIType)
        {
            DataManipulationAPI res;
            string identifier = null;
            Variable curVariable;
            DataType ManipulationControlType = null;
            BasicDataType VoidDataType = (BasicDataType)virtualCode.HALElements["void"];
            EDataManipulationAPIType ConstantManipulationType = dataManipulationAPIType;

            // Only InternalConstantManipulationControl sets the function name and the control
            // parameter type.
            switch (ConstantManipulationType)
            {
                case EDataManipulationAPIType.InternalConstantManipulationControl:
                    identifier = "dsftcom_constant_manipulation_control";
                    // The control structure is looked up, not created.
                    // GenerateConstantManipulationControlStructure must already have run for this
                    // configuration, which happens inside the control-variable generators, so
                    // those must be called before any data-variable generator.
                    ManipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                default:
                    break;
            }

            identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            // The existence check makes the API a per-configuration singleton, shared by every
            // frame.
            if (!virtualCode.APIContainer.ContainsKey(identifier))
            {
                res = new DataManipulationAPI(VoidDataType, identifier, 0, dataManipulationAPIType);

                // The single parameter is a volatile pointer to the control structure.
                curVariable = new ManipulationControlVariable(ManipulationControlType, "pManipulationControl", 0);
                curVariable.IsPointer = true;
                curVariable.IsVolatile = true;
                res.ParametersCollection.Add(curVariable.Identifier, curVariable);

                virtualCode.APIContainer.Add(res.Identifier, res);
            }
            else
            {
                // The stored entry is cast back to DataManipulationAPI; the APIContainer entry
                // under this key is expected to be one.
                res = (DataManipulationAPI)virtualCode.APIContainer[identifier];
            }
            
            return res;
        }

        /// <summary>
        /// Returns the manipulation API for one manipulation kind, creating it on first use per
        /// configuration. All five kinds take the shared control structure as first parameter; the
        /// pointer parameters that follow depend on the kind. dataType becomes the type of the
        /// pManipulationData local variable.
        /// </summary>
        static DataManipulationAPI GenerateFrameManipulationAPI(VirtualFTComCode virtualCode, DataType dataType, EDataManipulationAPIType dataManipulationAPIType)
        {
            DataManipulationAPI res;
            string identifier = null;
            Variable curVariable, curVariable0;
            DataType manipulationControlType = null;
            BasicDataType voidDataType = (BasicDataType)virtualCode.HALElements["void"];
            Variable curLocalVariable;
            BasicDataType uint32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];
            EDataManipulationAPIType constantManipulationType = dataManipulationAPIType;

            // Every case uses the same control structure, so only the function name differs
            // between kinds. As above, the structure must already be present in
            // StructuresContainer.
            switch (constantManipulationType)
            {
                case EDataManipulationAPIType.ConstantFrameCommitManipulation:
                    identifier = "dsftcom_frame_commit_manipulation";
                    manipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                case EDataManipulationAPIType.ConstantFrameEnableManipulation:
                    identifier = "dsftcom_frame_enable_manipulation";
                    manipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                case EDataManipulationAPIType.ConstantFrameCRCManipulation:
                    identifier = "dsftcom_frame_crc_manipulation";
                    manipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                case EDataManipulationAPIType.ConstantPDUUpdateBitManipulation:
                    identifier = "dsftcom_pdu_update_bit_manipulation";
                    manipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                case EDataManipulationAPIType.ConstantTMSelectorManipulation:
                    identifier = "dsftcom_tm_selector_manipulation";
                    manipulationControlType = virtualCode.StructuresContainer[ConstantManipulationControlStructName + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData)];
                    break;
                default:
                    break;
            }

            identifier += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            // The key does not depend on dataType. For enable and commit, whichever data layout
            // (plain or multiplexed) is passed first fixes the local variable's type; later calls
            // with the other layout return the stored API unchanged.
            if (!virtualCode.APIContainer.ContainsKey(identifier))
            {
                res = new DataManipulationAPI(voidDataType, identifier, 0, dataManipulationAPIType);

                curVariable = new ManipulationControlVariable(manipulationControlType, "pManipulationControl", 0);
                curVariable.IsPointer = true;
                curVariable.IsVolatile = true;
                res.ParametersCollection.Add(curVariable.Identifier, curVariable);
                // Commit, enable and TM selector each get one pValue pointer parameter.
                if (dataManipulationAPIType == EDataManipulationAPIType.ConstantFrameCommitManipulation || dataManipulationAPIType == EDataManipulationAPIType.ConstantFrameEnableManipulation ||
                    dataManipulationAPIType == EDataManipulationAPIType.ConstantTMSelectorManipulation)
                {
                    curVariable = new Variable(uint32DataType, "pValue", 1);
                    curVariable.IsPointer = true;
                    curVariable.IsVolatile = true;
                    res.ParametersCollection.Add(curVariable.Identifier, curVariable);
                }
                // CRC manipulation takes an enable pointer and a type pointer, matching the two
                // CRC data-structure members.
                if (dataManipulationAPIType == EDataManipulationAPIType.ConstantFrameCRCManipulation)
                {
                    curVariable = new Variable(uint32DataType, "pEnable", 1);
                    curVariable.IsPointer = true;
                    curVariable.IsVolatile = true;
                    res.ParametersCollection.Add(curVariable.Identifier, curVariable);
                    curVariable0 = new Variable(uint32DataType, "pType", 1);
                    curVariable0.IsPointer = true;
                    curVariable0.IsVolatile = true;
                    res.ParametersCollection.Add(curVariable0.Identifier, curVariable0);
                }
                // The update bit takes enable and value pointers. Both are added after
                // pManipulationControl.
                if (dataManipulationAPIType == EDataManipulationAPIType.ConstantPDUUpdateBitManipulation)
                {
                    curVariable = new Variable(uint32DataType, "pEnable", 1);
                    curVariable.IsPointer = true;
                    curVariable.IsVolatile = true;
                    res.ParametersCollection.Add(curVariable.Identifier, curVariable);
                    curVariable0 = new Variable(uint32DataType, "pValue", 1);
                    curVariable0.IsPointer = true;
                    curVariable0.IsVolatile = true;
                    res.ParametersCollection.Add(curVariable0.Identifier, curVariable0);
                }

                // The data pointer is declared as a local variable, not as a parameter; only its
                // type comes from the caller.
                curLocalVariable = new ManipulationDataVariable(dataType, "pManipulationData", 0);
                curLocalVariable.IsPointer = true;
                res.LocalVariablesCollection.Add(curLocalVariable.Identifier, curLocalVariable);

                virtualCode.APIContainer.Add(res.Identifier, res);
            }
            else
            {
                res = (DataManipulationAPI)virtualCode.APIContainer[identifier];
            }
            
            return res;
        }

        /// <summary>
        /// Creates and registers one volatile control variable per frame for CRC manipulation. The
        /// call ensures the shared control structure exists first, so later API builders can find
        /// it. Example name: "DsFtcomTxFrame_12_0_4&lt;channel&gt;_CRCManipulationControl" plus the
        /// configuration-id postfix.
        /// </summary>
        internal static ManipulationControlVariable GenerateFrameCRCManipulationControlVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationControlVariable Variable;
            DataType ManipulationControlType;

            string CompVariableName = FrameCRCManipulationVariableName(frameVariable, "Control", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = FrameCRCManipulationConstantControlStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // Must run before the lookup on the next line; that lookup expects the structure to be
            // present.
            GenerateConstantManipulationControlStructure(virtualCode);
            ManipulationControlType = virtualCode.StructuresContainer[StructName];
            Variable = new ManipulationControlVariable(ManipulationControlType, CompVariableName, 0);
            Variable.IsVolatile = true;

            // Registered under its generated name; a second call for the same frame and
            // configuration produces the same identifier again.
            virtualCode.VariablesContainer.Add(Variable.Identifier, Variable);
            return Variable;
        }

        /// <summary>
        /// Same pattern as the CRC control variable, with the enable name. Because all control
        /// names resolve to one structure, the resulting type is identical.
        /// </summary>
        internal static ManipulationControlVariable GenerateFrameEnableManipulationControlVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationControlVariable Variable;
            DataType ManipulationControlType;

            string CompVariableName = FrameEnableManipulationVariableName(frameVariable, "Control", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = FrameEnableManipulationConstantControlStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            GenerateConstantManipulationControlStructure(virtualCode);
            ManipulationControlType = virtualCode.StructuresContainer[StructName];
            Variable = new ManipulationControlVariable(ManipulationControlType, CompVariableName, 0);
            Variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(Variable.Identifier, Variable);
            return Variable;
        }

        /// <summary>
        /// TM-selector control variable, built the same way as the other control variables.
        /// </summary>
        internal static ManipulationControlVariable GenerateTMSelectorManipulationControlVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationControlVariable Variable;
            DataType ManipulationControlType;

            string CompVariableName = TMSelectorManipulationVariableName(frameVariable, "Control", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = TMSelectorManipulationConstantControlStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            GenerateConstantManipulationControlStructure(virtualCode);
            ManipulationControlType = virtualCode.StructuresContainer[StructName];
            Variable = new ManipulationControlVariable(ManipulationControlType, CompVariableName, 0);
            Variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(Variable.Identifier, Variable);
            return Variable;
        }

        /// <summary>
        /// Commit control variable. Like the others, it creates the shared control structure if
        /// this is the first call for the configuration.
        /// </summary>
        internal static ManipulationControlVariable GenerateFrameCommitManipulationControlVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationControlVariable Variable;
            DataType ManipulationControlType;

            string CompVariableName = FrameCommitManipulationVariableName(frameVariable, "Control", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = FrameCommitManipulationConstantControlStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            GenerateConstantManipulationControlStructure(virtualCode);
            ManipulationControlType = virtualCode.StructuresContainer[StructName];
            Variable = new ManipulationControlVariable(ManipulationControlType, CompVariableName, 0);
            Variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(Variable.Identifier, Variable);
            return Variable;
        }

        /// <summary>
        /// Control variable for the PDU update bit; same steps as the other control-variable
        /// generators.
        /// </summary>
        internal static ManipulationControlVariable GeneratePDUUpdateBitManipulationControlVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationControlVariable variable;
            DataType ManipulationControlType;

            string CompVariableName = PDUUpdateBitManipulationVariableName(frameVariable, "Control", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = PDUUpdateBitManipulationConstantControlStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            GenerateConstantManipulationControlStructure(virtualCode);
            ManipulationControlType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationControlVariable(ManipulationControlType, CompVariableName, 0);
            variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        #region Functions For Frame CRC Manipulation
        /// <summary>
        /// Creates a frame's CRC data variable and wires it into the API chain. The variable points
        /// to the CRC manipulation API, and that API points to the shared internal control
        /// function. Neither API is created here if it already exists, so all frames of a
        /// configuration share the same two functions.
        /// </summary>
        internal static ManipulationDataVariable GenerateFrameCRCManipulationDataVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationDataVariable variable;
            DataType ManipulationDataType;

            string CompVariableName = FrameCRCManipulationVariableName(frameVariable, "Data", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = FrameCRCManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // Ensures the CRC data structure exists before it is looked up by name.
            GenerateCRCManipulationDataStructure(virtualCode);
            ManipulationDataType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationDataVariable(ManipulationDataType, CompVariableName, 0);
            variable.IsVolatile = true;

            // The internal control function looks up the control structure, so a control-variable
            // generator must already have run for this configuration.
            DataManipulationAPI InternalConstantManipulationControl = GenerateConstantManipulationControlInternalFunction(virtualCode, EDataManipulationAPIType.InternalConstantManipulationControl);
            DataManipulationAPI ConstantFrameCRCManipulation = GenerateFrameManipulationAPI(virtualCode, ManipulationDataType, EDataManipulationAPIType.ConstantFrameCRCManipulation);
            // Set on every call. Because the API instance is shared, this reassigns the same link
            // each time.
            ConstantFrameCRCManipulation.RelatedManipulationControlAPIFunction = InternalConstantManipulationControl;
            variable.RelatedManipulationAPIFunction = ConstantFrameCRCManipulation;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// TM-selector data variable, linked to the TM-selector API and through it to the internal
        /// control function.
        /// </summary>
        internal static ManipulationDataVariable GenerateTMSelectorManipulationDataVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationDataVariable variable;
            DataType ManipulationDataType;

            string CompVariableName = TMSelectorManipulationVariableName(frameVariable, "Data", PDUMode, accessorObj);

            // The structure is created before the name postfix is appended; the two steps are
            // independent, so this order has no effect on the result.
            GenerateTMSelectorManipulationDataStructure(virtualCode);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = TMSelectorManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            ManipulationDataType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationDataVariable(ManipulationDataType, CompVariableName, 0);
            variable.IsVolatile = true;
            DataManipulationAPI InternalConstantManipulationControl = GenerateConstantManipulationControlInternalFunction(virtualCode, EDataManipulationAPIType.InternalConstantManipulationControl);
            DataManipulationAPI ConstantTMSelectorManipulation = GenerateFrameManipulationAPI(virtualCode, ManipulationDataType, EDataManipulationAPIType.ConstantTMSelectorManipulation);
            ConstantTMSelectorManipulation.RelatedManipulationControlAPIFunction = InternalConstantManipulationControl;
            variable.RelatedManipulationAPIFunction = ConstantTMSelectorManipulation;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// Enable data variable. The data layout depends on whether the frame is multiplexed, so
        /// multiplexed and plain frames in one configuration get different structure types but
        /// share one enable API.
        /// </summary>
        internal static ManipulationDataVariable GenerateFrameEnableManipulationDataVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationDataVariable variable;
            DataType ManipulationDataType;

            string CompVariableName = FrameEnableManipulationVariableName(frameVariable, "Data", PDUMode, accessorObj);
            // check if the frame is multiplexed
            bool isMultiplexed = GetIsFrameMultiplexed(frameVariable, accessorObj);

            GenerateFrameEnableManipulationDataStructure(virtualCode, isMultiplexed);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName;
            // Must select the same name as GenerateFrameEnableManipulationDataStructure did for
            // the same isMultiplexed value, or the lookup below would not find the structure just
            // created.
            if (isMultiplexed)
            {
                StructName = FrameEnableManipulationDataStructNameWithSwitchCode;
            }
            else
            {
                StructName = FrameEnableManipulationDataStructName;
            }
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            ManipulationDataType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationDataVariable(ManipulationDataType, CompVariableName, 0);
            variable.IsVolatile = true;
            DataManipulationAPI InternalConstantManipulationControl = GenerateConstantManipulationControlInternalFunction(virtualCode, EDataManipulationAPIType.InternalConstantManipulationControl);
            // If the enable API already exists, the passed data type is ignored and the stored API
            // is returned.
            DataManipulationAPI ConstantFrameEnableManipulation = GenerateFrameManipulationAPI(virtualCode, ManipulationDataType, EDataManipulationAPIType.ConstantFrameEnableManipulation);
            ConstantFrameEnableManipulation.RelatedManipulationControlAPIFunction = InternalConstantManipulationControl;
            variable.RelatedManipulationAPIFunction = ConstantFrameEnableManipulation;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// Commit data variable, handled like the enable one: multiplexing decides the data layout,
        /// and one commit API serves all frames of the configuration.
        /// </summary>
        internal static ManipulationDataVariable GenerateFrameCommitManipulationDataVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationDataVariable variable;
            DataType ManipulationDataType;

            string CompVariableName = FrameCommitManipulationVariableName(frameVariable, "Data", PDUMode, accessorObj);
            // check if the frame is multiplexed
            bool isMultiplexed = GetIsFrameMultiplexed(frameVariable, accessorObj);

            // Creates the commit data structure for this layout if it is not yet present.
            GenerateFrameCommitManipulationDataStructure(virtualCode, isMultiplexed);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName;
            // Same layout choice as in GenerateFrameCommitManipulationDataStructure; both must
            // agree for the lookup to succeed.
            if (isMultiplexed)
            {
                StructName = FrameCommitManipulationDataStructNameWithSwitchCode;
            }
            else
            {
                StructName = FrameCommitManipulationDataStructName;
            }
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            ManipulationDataType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationDataVariable(ManipulationDataType, CompVariableName, 0);
            variable.IsVolatile = true;
            DataManipulationAPI InternalConstantManipulationControl = GenerateConstantManipulationControlInternalFunction(virtualCode, EDataManipulationAPIType.InternalConstantManipulationControl);
            DataManipulationAPI ConstantFrameCommitManipulation = GenerateFrameManipulationAPI(virtualCode, ManipulationDataType, EDataManipulationAPIType.ConstantFrameCommitManipulation);
            ConstantFrameCommitManipulation.RelatedManipulationControlAPIFunction = InternalConstantManipulationControl;
            variable.RelatedManipulationAPIFunction = ConstantFrameCommitManipulation;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// PDU update-bit data variable, linked to its API and the internal control function like
        /// the other data variables.
        /// </summary>
        internal static ManipulationDataVariable GeneratePDUUpdateBitManipulationDataVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            ManipulationDataVariable variable;
            DataType ManipulationDataType;

            string CompVariableName = PDUUpdateBitManipulationVariableName(frameVariable, "Data", PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            string StructName = PDUUpdateBitManipulationDataStructName;
            StructName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            // Must precede the lookup on the next line.
            GeneratePDUUpdateBitManipulationDataStructure(virtualCode);
            ManipulationDataType = virtualCode.StructuresContainer[StructName];
            variable = new ManipulationDataVariable(ManipulationDataType, CompVariableName, 0);
            variable.IsVolatile = true;

            DataManipulationAPI internalConstantManipulationControl = GenerateConstantManipulationControlInternalFunction(virtualCode, EDataManipulationAPIType.InternalConstantManipulationControl);
            DataManipulationAPI constantPDUUpdateBitManipulation = GenerateFrameManipulationAPI(virtualCode, ManipulationDataType, EDataManipulationAPIType.ConstantPDUUpdateBitManipulation);
            constantPDUUpdateBitManipulation.RelatedManipulationControlAPIFunction = internalConstantManipulationControl;
            variable.RelatedManipulationAPIFunction = constantPDUUpdateBitManipulation;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }
        #endregion

        /// <summary>
        /// The null-frame indicator is a plain volatile UInt32 variable with no structure type and
        /// no API link.
        /// </summary>
        internal static Variable GenerateNullFrameIndicatorVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            Variable variable;

            BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];

            string CompVariableName = NullFrameIndicatorVariableName(frameVariable, PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            variable = new Variable(UInt32DataType, CompVariableName, 0);
            variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// Receive error status, also a plain volatile UInt32 named with the fixed Rx prefix.
        /// </summary>
        internal static Variable GenerateRXFrameErrorStatusVariable(VirtualFTComCode virtualCode, FrameVariable frameVariable, bool PDUMode, BDASAccessors accessorObj)
        {
            Variable variable;
            BasicDataType UInt32DataType = (BasicDataType)virtualCode.HALElements["UInt32"];

            string CompVariableName = RXFrameErrorStatusVariableName(frameVariable, PDUMode, accessorObj);
            CompVariableName += CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);

            variable = new Variable(UInt32DataType, CompVariableName, 0);
            variable.IsVolatile = true;

            virtualCode.VariablesContainer.Add(variable.Identifier, variable);
            return variable;
        }

        /// <summary>
        /// Registers a parameterless reset API once per configuration. Repeated calls find the key
        /// and add nothing.
        /// </summary>
        internal static void GenerateManipulationResetAPI(VirtualFTComCode virtualCode)
        {
            string identifier = "dsftcom_frame_manipulation_reset" + CommonDMChecker.GetConfigIdAsVariablePostfix(virtualCode.BusCfgData);
            if (!virtualCode.APIContainer.ContainsKey(identifier))
            {
                DataManipulationAPI res;
                BasicDataType VoidDataType = (BasicDataType)virtualCode.HALElements["void"];

                res = new DataManipulationAPI(VoidDataType, identifier, 0, EDataManipulationAPIType.InternalFrameManipulationReset);

                virtualCode.APIContainer.Add(res.Identifier, res);
            }
        }
        #endregion
    }
}
