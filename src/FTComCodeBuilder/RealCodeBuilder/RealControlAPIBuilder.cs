/*
 * Builds the C bodies of the membership and FTCom control functions as text. Each line goes
 * through the AddCodeLine delegate the caller supplies, together with its indentation level. The
 * two internal entry points switch on the API type of a MembershipControlAPI or FTComControlAPI
 * and route to one private generator per type, while the membership status body is a single
 * return. The generators read slot ID lists, slot function dictionaries and control variables from
 * the API object. The ECU transmit start path also walks every variable of the virtual code and
 * queries the bus model through BDASAccessors. Control variables on two channels are paired by the
 * _chA, _chB and _chAB parts of their identifiers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.Comparer;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    /// <summary>
    /// This class is responsible for gernerate the real source code of the Control API
    /// including Membership and FTComControl API
    /// </summary>
    static class RealControlAPIBuilder
    {
        #region Methods

        #region MembershipStatus

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Membership Status API
        /// </summary>
        /// <param name="virtualCode">a reference to the virtual code object</param>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to a Membership Status API</param>
        /// <param name="indentation">a number represents the indentation</param>
        internal static void GenerateMSStatusAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
            MembershipStatusAPI function, int indentation)
        {
            // The generated body only returns the status variable; for example, a status
            // identifier msStatus yields return(msStatus); and virtualCode is not read at all.
            string code = "return(" + function.MembershipStatusIdentifier + ");";
            addCodeLine(code, indentation);
        }
        #endregion

        #region MembershipControl

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Membership Control API
        /// </summary>
        /// <param name="virtualCode">a reference to the virtual code object</param>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to a Membership Control API</param>
        /// <param name="indentation">a number represents the indentation</param>
        internal static void GenerateMSControlAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
            MembershipControlAPI function, int indentation)
        {
            // Only the two buffer based types produce code; any other APIFunctionType value falls
            // through the switch and leaves the function body empty. virtualCode is not passed on
            // to either generator.
            switch (function.APIFunctionType)
            {
                case EMSControlAPIType.BuffBasedMembershipStart:
                    // Start and stop get the same arguments; each generator reads every slot list
                    // and dictionary it needs from the MembershipControlAPI itself.
                    GenerateMSControlBuffBasedStart(addCodeLine, function, indentation);
                    break;
                case EMSControlAPIType.BuffBasedMembershipStop:
                    GenerateMSControlBuffBasedStop(addCodeLine, function, indentation);
                    break;
            }
        }

        /// <summary>
        /// This function is responsible for gernerate the real source code of the MS Control Start API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to a Membership Control API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateMSControlBuffBasedStart(AddCodeLine addCodeLine, MembershipControlAPI function, int indentation)
        {
            string code;
            // These strings are written verbatim into the generated C code. The flag starts at 1
            // there and is cleared by any failing slot, so its value after the slot loop decides
            // between DSFTCOM_MS_ENABLED and DSFTCOM_MS_ENABLE_NOK.
            string slotEnableSuccsessfullFlag = "slotEnableSuccsessfullFlag";
            string slotEnableSuccsessfullFlagSignature = "UInt32 ";
            string hardwareEnableStatus = "hardwareEnableStatus";
            string hardwareEnableStatusSignature = "UInt32 ";
            Dictionary<int, FTComSlotEnableAPI> slotStartFuncDictionary;
            // IsMultiChannel picks between two output shapes. Mono channel uses one hardware
            // status variable and the AB dictionaries; multi channel uses hardwareEnableStatus_ChA
            // and _ChB with the per channel dictionaries.
            bool isMonoChannel = !(function.IsMultiChannel);

            // To get the MSControl enable variable
            GlobalVariable membershipControlVariable = (GlobalVariable)function.RelatedMembershipControlVariable;

            // The explicit cast throws InvalidCastException if the related variable is another
            // Variable type, while null passes through; with no control variable nothing is
            // emitted and the generated body stays empty.
            if (membershipControlVariable != null)
            {
                int slotId;
                #region Monochannel
                // Mono channel output: two declarations, one extern per hardware enable function,
                // then if (ms != DSFTCOM_MS_ENABLED) { per slot: status = hwEnable(); if OK {
                // swEnable(); slotStatus = ENABLED; } else { flag = 0; } then ms set from flag },
                // and finally return(ms).
                if (isMonoChannel)
                {
                    code = hardwareEnableStatusSignature + hardwareEnableStatus + ";";
                    addCodeLine(code, indentation);
                    code = slotEnableSuccsessfullFlagSignature + slotEnableSuccsessfullFlag + " = 1;";
                    addCodeLine(code, indentation);
                    // Empty strings passed to the delegate only separate the declaration, extern
                    // and logic blocks in the generated file.
                    addCodeLine(string.Empty, indentation);

                    // Slot IDs are unsigned in the model and compared after a cast to int. An
                    // extern is written only for static segment slots, with an ID up to and
                    // including NumberOfStaticSlotIds, that also have a hardware enable function;
                    // with 60 static slots, slots 12 and 60 qualify and 61 does not.
                    slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionary;
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {
                        slotId = (int)tmp;
                        if (slotId <= function.NumberOfStaticSlotIds &&
                               slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                        {
                            // The declaration says the function takes no arguments and returns
                            // UInt32, matching how its result is stored in hardwareEnableStatus
                            // and compared with DSFRCHI_SLOT_ENABLE_OK further down.
                            code = "extern UInt32 " + slotStartFuncDictionary[slotId].Identifier + "(void);";

                            addCodeLine(code, indentation);
                        }
                    }
                    addCodeLine(string.Empty, indentation);


                    // The whole enable sequence is guarded, so an already enabled membership
                    // returns its state without any slot function being called again.
                    code = "if ( " + membershipControlVariable.Identifier + " != DSFTCOM_MS_ENABLED )";
                    addCodeLine(code, indentation);
                    // The delegate gets the level before the post increment, so at indentation 1
                    // the brace is written at 1 and the body at 2; each matching "}" call pre
                    // decrements, writing the closing brace back at 1.
                    addCodeLine("{", indentation++);
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {

                        slotId = (int)tmp;
                        // The dictionary local is reset to the hardware dictionary on each pass
                        // because further down in the same pass it is switched to the FTCom
                        // software dictionary.
                        slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionary;
                        if (slotId <= function.NumberOfStaticSlotIds)
                        {
                            if (slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                // The hardware enable call comes first and an if is opened on its
                                // result. The next block adds the software call, closes this brace
                                // and adds the else branch that clears the flag.
                                code = hardwareEnableStatus + " = " + slotStartFuncDictionary[slotId].Identifier + "();";
                                addCodeLine(code, indentation);

                                code = "if ( " + hardwareEnableStatus + " == DSFRCHI_SLOT_ENABLE_OK ) ";
                                addCodeLine(code, indentation);
                                addCodeLine("{", indentation++);
                            }
                            // The software enable call sits inside the hardware success branch, so
                            // the FTCom slot is marked DSFTCOM_SLOT_ENABLED only after the
                            // hardware returned DSFRCHI_SLOT_ENABLE_OK.
                            slotStartFuncDictionary = function.DsftcomSlotEnableFunctionDictionary;
                            if (slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                // GenerateCall writes the call statement for this slot's FTCom
                                // enable function at the current level, with null as its last
                                // argument.
                                slotStartFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStartFuncDictionary[slotId].SlotEnableStatusVariableName +
                                       " = DSFTCOM_SLOT_ENABLED; ";
                                addCodeLine(code, indentation);
                                addCodeLine("}", indentation = indentation - 1);
                                // Any hardware enable result other than DSFRCHI_SLOT_ENABLE_OK
                                // lands here and sets the shared flag to 0. Later slots are still
                                // tried, so one failure does not stop the remaining enables.
                                addCodeLine("else", indentation);
                                addCodeLine("{", indentation++);
                                addCodeLine(slotEnableSuccsessfullFlag + " = 0;", indentation);
                                addCodeLine("}", indentation = indentation - 1);
                            }

                        }

                    }

                    // After all slots, a flag still at 1 means every hardware enable succeeded and
                    // the membership variable becomes DSFTCOM_MS_ENABLED. A single failure gives
                    // DSFTCOM_MS_ENABLE_NOK, and because the guard tests only for ENABLED, the
                    // next call runs the sequence again.
                    addCodeLine(string.Empty, indentation);
                    addCodeLine("if (" + slotEnableSuccsessfullFlag + " == 1)", indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_ENABLED;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    addCodeLine("else", indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_ENABLE_NOK;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    // Closes the guard opened before the slot loop, bringing indentation back to
                    // the level the method was called with.
                    addCodeLine("}", indentation = indentation - 1);

                    // The return is emitted outside the guard, so the generated function returns
                    // the membership variable whether or not the guarded block ran.
                    code = "return(" + membershipControlVariable.Identifier + ");";
                    addCodeLine(code, indentation);

                }
                #endregion
                #region Multichannel
                else
                {
                    // Channel status variables are declared only for channels that have transmit
                    // slots, and every later use of _ChA or _ChB is filtered by the same Count
                    // tests. With slots on ChA only, just hardwareEnableStatus_ChA exists.
                    if (function.RelatedTxSlotIdsChA.Count > 0)
                    {
                        code = hardwareEnableStatusSignature + hardwareEnableStatus + "_ChA;";
                        addCodeLine(code, indentation);
                    }
                    if (function.RelatedTxSlotIdsChB.Count > 0)
                    {
                        code = hardwareEnableStatusSignature + hardwareEnableStatus + "_ChB;";
                        addCodeLine(code, indentation);
                    }
                    // The flag declaration and its start value of 1 are the same as in the mono
                    // channel path.
                    code = slotEnableSuccsessfullFlagSignature + slotEnableSuccsessfullFlag + " = 1;";
                    addCodeLine(code, indentation);
                    addCodeLine(string.Empty, indentation);

                    if (function.RelatedTxSlotIdsChA.Count > 0)
                    {
                        // Externs are built per channel from that channel's hardware dictionary
                        // and slot list, using the same static slot and key filter as the mono
                        // channel path.
                        slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionaryChA;
                        foreach (uint tmp in function.RelatedTxSlotIdsChA)
                        {
                            slotId = (int)tmp;
                            if (slotId <= function.NumberOfStaticSlotIds &&
                                   slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                code = "extern UInt32 " + slotStartFuncDictionary[slotId].Identifier + "(void);";
                                addCodeLine(code, indentation);
                            }
                        }

                    }
                    if (function.RelatedTxSlotIdsChB.Count > 0)
                    {
                        // ChB gets its own pass over its own slot list. A slot present on both
                        // channels therefore gets two externs, one for each channel's hardware
                        // function.
                        slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionaryChB;
                        foreach (uint tmp in function.RelatedTxSlotIdsChB)
                        {
                            slotId = (int)tmp;
                            if (slotId <= function.NumberOfStaticSlotIds &&
                                   slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                code = "extern UInt32 " + slotStartFuncDictionary[slotId].Identifier + "(void);";

                                addCodeLine(code, indentation);
                            }
                        }
                    }
                    addCodeLine(string.Empty, indentation);


                    // Same guard as mono channel: the slot sequence runs only while the membership
                    // is not yet DSFTCOM_MS_ENABLED.
                    code = "if ( " + membershipControlVariable.Identifier + " != DSFTCOM_MS_ENABLED )";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    // The loop runs over the combined AB list, so each slot goes through both
                    // channel checks, and the per channel dictionaries decide which calls appear.
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {

                        slotId = (int)tmp;
                        if (slotId <= function.NumberOfStaticSlotIds)
                        {
                            // A channel with slots but no hardware function for this slot gets
                            // DSFRCHI_SLOT_ENABLE_OK assigned directly, so it counts as success in
                            // the combined test below. A null dictionary emits no assignment for
                            // that channel.
                            if (function.RelatedTxSlotIdsChA.Count > 0)
                            {
                                slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionaryChA;
                                if (slotStartFuncDictionary != null)
                                {
                                    if (slotStartFuncDictionary.ContainsKey(slotId))
                                    {
                                        // The ChA hardware result goes into its own status
                                        // variable, so the ChB call below cannot overwrite it
                                        // before the combined test.
                                        code = hardwareEnableStatus + "_ChA = " + slotStartFuncDictionary[slotId].Identifier + "();";
                                        addCodeLine(code, indentation);
                                    }
                                    else
                                    {
                                        code = hardwareEnableStatus + "_ChA =  DSFRCHI_SLOT_ENABLE_OK;";
                                        addCodeLine(code, indentation);
                                    }
                                }
                            }
                            if (function.RelatedTxSlotIdsChB.Count > 0)
                            {
                                slotStartFuncDictionary = function.DsfriSlotEnableFunctionDictionaryChB;
                                if (slotStartFuncDictionary != null)
                                {
                                    if (slotStartFuncDictionary.ContainsKey(slotId))
                                    {
                                        code = hardwareEnableStatus + "_ChB = " + slotStartFuncDictionary[slotId].Identifier + "();";
                                        addCodeLine(code, indentation);
                                    }
                                    else
                                    {
                                        code = hardwareEnableStatus + "_ChB =  DSFRCHI_SLOT_ENABLE_OK;";
                                        addCodeLine(code, indentation);
                                    }
                                }
                            }
                            // The test covers whichever channels have slots. Both channels give an
                            // && of the two statuses, only ChB tests _ChB, and every other case
                            // tests _ChA, including the case where only ChA has slots.
                            if (function.RelatedTxSlotIdsChA.Count > 0 && function.RelatedTxSlotIdsChB.Count > 0)
                            {
                                code = "if ( ( " + hardwareEnableStatus + "_ChA == DSFRCHI_SLOT_ENABLE_OK ) && ( " + hardwareEnableStatus + "_ChB == DSFRCHI_SLOT_ENABLE_OK ))";
                            }
                            else if (function.RelatedTxSlotIdsChA.Count == 0 && function.RelatedTxSlotIdsChB.Count > 0)
                            {
                                code = "if (" + hardwareEnableStatus + "_ChB == DSFRCHI_SLOT_ENABLE_OK )";
                            }
                            else
                            {
                                code = "if (" + hardwareEnableStatus + "_ChA == DSFRCHI_SLOT_ENABLE_OK )";
                            }
                            addCodeLine(code, indentation);
                            addCodeLine("{", indentation++);
                            // code is cleared so that it ends up holding the last status
                            // assignment built. ChB is checked after ChA, so when both
                            // dictionaries hold the slot both calls are emitted and the ChB
                            // assignment is the one written; when neither holds it, an empty line
                            // is written.
                            code = "";
                            slotStartFuncDictionary = function.DsftcomSlotEnableFunctionDictionaryChA;
                            if (slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                
                                // Both software enable calls sit inside the hardware success
                                // branch at the same level, one for each channel whose FTCom
                                // dictionary holds the slot.
                                slotStartFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStartFuncDictionary[slotId].SlotEnableStatusVariableName + " = DSFTCOM_SLOT_ENABLED; ";
                            }
                            slotStartFuncDictionary = function.DsftcomSlotEnableFunctionDictionaryChB;
                            if (slotStartFuncDictionary != null && slotStartFuncDictionary.ContainsKey(slotId))
                            {
                                slotStartFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStartFuncDictionary[slotId].SlotEnableStatusVariableName + " = DSFTCOM_SLOT_ENABLED; ";
                            }
                            addCodeLine(code, indentation);
                            addCodeLine("}", indentation = indentation - 1);
                            // When the combined hardware test fails, the else branch clears the
                            // flag, as in the mono channel path.
                            addCodeLine("else", indentation);
                            addCodeLine("{", indentation++);
                            addCodeLine(slotEnableSuccsessfullFlag + " = 0;", indentation);
                            addCodeLine("}", indentation = indentation - 1);
                        }

                    }

                    // The result handling after the loop is the same as in mono channel: ENABLED
                    // when the flag stayed 1, ENABLE_NOK otherwise, then the membership variable
                    // is returned.
                    addCodeLine(string.Empty, indentation);
                    addCodeLine("if (" + slotEnableSuccsessfullFlag + " == 1)", indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_ENABLED;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    addCodeLine("else", indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_ENABLE_NOK;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    addCodeLine("}", indentation = indentation - 1);

                    code = "return(" + membershipControlVariable.Identifier + ");";
                    addCodeLine(code, indentation);
                }
                #endregion
            }
        }

        /// <summary>
        /// This function is responsible for gernerate the real source code of the MS Control Stop API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to a Membership Control API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateMSControlBuffBasedStop(AddCodeLine addCodeLine, MembershipControlAPI function, int indentation)
        {
            string code;
            // The locals keep the start path's names, but the emitted flag is named
            // slotDisableSuccsessfullFlag. It starts at 1 and is cleared whenever a hardware
            // disable does not return DSFRCHI_SLOT_DISABLE_OK.
            string slotEnableSuccsessfullFlag = "slotDisableSuccsessfullFlag";
            string slotEnableSuccsessfullFlagSignature = "UInt32 ";
            string hardwareEnableStatus = "hardwareEnableStatus";
            string hardwareEnableStatusSignature = "UInt32 ";
            Dictionary<int, FTComSlotEnableAPI> slotStopFuncDictionary;
            bool isMonoChannel = !(function.IsMultiChannel);

            // To get the MSControl enable variable
            GlobalVariable membershipControlVariable = (GlobalVariable)function.RelatedMembershipControlVariable;

            // As in the start path, a missing membership control variable leaves the generated
            // body empty.
            if (membershipControlVariable != null)
            {
                int slotId;
                #region Monochannel
                if (isMonoChannel)
                {
                    code = hardwareEnableStatusSignature + hardwareEnableStatus + ";";
                    addCodeLine(code, indentation);
                    code = slotEnableSuccsessfullFlagSignature + slotEnableSuccsessfullFlag + " = 1;";
                    addCodeLine(code, indentation);
                    addCodeLine(string.Empty, indentation);

                    // Externs are written for the hardware disable functions of static slots that
                    // have one, using the same slot filter as enabling.
                    slotStopFuncDictionary = function.DsfriSlotDisableFunctionDictionary;
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {
                        slotId = (int)tmp;
                        if (slotId <= function.NumberOfStaticSlotIds &&
                               slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                        {
                            code = "extern UInt32 " + slotStopFuncDictionary[slotId].Identifier + "(void);";

                            addCodeLine(code, indentation);
                        }
                    }


                    // The guard skips the whole sequence once the membership is
                    // DSFTCOM_MS_DISABLED; any other value, including DSFTCOM_MS_DISABLE_NOK, runs
                    // it again.
                    code = "if ( " + membershipControlVariable.Identifier + " != DSFTCOM_MS_DISABLED )";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {
                        slotId = (int)tmp;

                        if (slotId <= function.NumberOfStaticSlotIds)
                        {

                            // The order is reversed compared with starting. The FTCom software
                            // disable is called and the slot marked DSFTCOM_SLOT_DISABLED first,
                            // then the hardware disable is called inside the if condition, and
                            // only its failure clears the flag.
                            slotStopFuncDictionary = function.DsftcomSlotDisableFunctionDictionary;
                            if (slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                            {
                                slotStopFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStopFuncDictionary[slotId].SlotEnableStatusVariableName + " = DSFTCOM_SLOT_DISABLED;";
                                addCodeLine(code, indentation);

                                // The hardware disable function is read by indexer without a
                                // ContainsKey check. Every slot found in the FTCom disable
                                // dictionary must also be a key of
                                // DsfriSlotDisableFunctionDictionary, or KeyNotFoundException is
                                // thrown while generating.
                                code = "if ( DSFRCHI_SLOT_DISABLE_OK != " + function.DsfriSlotDisableFunctionDictionary[slotId].Identifier + "() ) ";
                                addCodeLine(code, indentation);
                                addCodeLine("{", indentation++);
                                addCodeLine(slotEnableSuccsessfullFlag + " = 0;", indentation);
                                addCodeLine("}", indentation = indentation - 1);
                            }

                        }

                    }

                    addCodeLine(string.Empty, indentation);
                    // The generated test treats any nonzero flag as success; with the values 0 and
                    // 1 used here it decides the same way as the start path's == 1 test.
                    code = "if (" + slotEnableSuccsessfullFlag + ")";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_DISABLED;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    code = "else";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    // A failed hardware disable on any slot leaves the membership at
                    // DSFTCOM_MS_DISABLE_NOK, which the guard above treats as not yet disabled.
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_DISABLE_NOK;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    addCodeLine("}", indentation = indentation - 1);

                    code = "return(" + membershipControlVariable.Identifier + ");";
                    addCodeLine(code, indentation);

                }
                #endregion
                #region Multichannel
                else
                {
                    // Channel status declarations follow the same Count tests as in the start
                    // path, although the disable sequence below calls the hardware functions
                    // directly inside if conditions.
                    if (function.RelatedTxSlotIdsChA.Count > 0)
                    {
                        code = hardwareEnableStatusSignature + hardwareEnableStatus + "_ChA;";
                        addCodeLine(code, indentation);
                    }
                    if (function.RelatedTxSlotIdsChB.Count > 0)
                    {
                        code = hardwareEnableStatusSignature + hardwareEnableStatus + "_ChB;";
                        addCodeLine(code, indentation);
                    }
                    code = slotEnableSuccsessfullFlagSignature + slotEnableSuccsessfullFlag + " = 1;";
                    addCodeLine(code, indentation);
                    addCodeLine(string.Empty, indentation);

                    if (function.RelatedTxSlotIdsChA.Count > 0)
                    {
                        // The ChA and ChB extern passes mirror the start path but read the
                        // hardware disable dictionaries.
                        slotStopFuncDictionary = function.DsfriSlotDisableFunctionDictionaryChA;
                        foreach (uint tmp in function.RelatedTxSlotIdsChA)
                        {
                            slotId = (int)tmp;
                            if (slotId <= function.NumberOfStaticSlotIds &&
                                   slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                            {
                                code = "extern UInt32 " + slotStopFuncDictionary[slotId].Identifier + "(void);";
                                addCodeLine(code, indentation);
                            }
                        }

                    }
                    if (function.RelatedTxSlotIdsChB.Count > 0)
                    {
                        slotStopFuncDictionary = function.DsfriSlotDisableFunctionDictionaryChB;
                        foreach (uint tmp in function.RelatedTxSlotIdsChB)
                        {
                            slotId = (int)tmp;
                            if (slotId <= function.NumberOfStaticSlotIds &&
                                   slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                            {
                                code = "extern UInt32 " + slotStopFuncDictionary[slotId].Identifier + "(void);";

                                addCodeLine(code, indentation);
                            }
                        }
                    }
                    addCodeLine(string.Empty, indentation);


                    // Same guard as the mono channel stop: the slot sequence is skipped once the
                    // membership is DSFTCOM_MS_DISABLED.
                    code = "if ( " + membershipControlVariable.Identifier + " != DSFTCOM_MS_DISABLED )";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    foreach (uint tmp in function.RelatedTxSlotIdsAB)
                    {
                        slotId = (int)tmp;
                        if (slotId <= function.NumberOfStaticSlotIds)
                        {
                            // For each static slot, the FTCom disable calls for ChA and then ChB
                            // are emitted. code keeps the last status assignment built and is
                            // written once, before the hardware check.
                            code = "";
                            slotStopFuncDictionary = function.DsftcomSlotDisableFunctionDictionaryChA;
                            if (slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                            {
                                slotStopFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStopFuncDictionary[slotId].SlotEnableStatusVariableName + " = DSFTCOM_SLOT_DISABLED;";
                                
                            }
                            slotStopFuncDictionary = function.DsftcomSlotDisableFunctionDictionaryChB;
                            if (slotStopFuncDictionary != null && slotStopFuncDictionary.ContainsKey(slotId))
                            {
                                slotStopFuncDictionary[slotId].GenerateCall(addCodeLine, indentation, null);
                                code = slotStopFuncDictionary[slotId].SlotEnableStatusVariableName + " = DSFTCOM_SLOT_DISABLED;";
                            }
                            addCodeLine(code, indentation);
                            // The hardware check depends on which channels have slots and a
                            // disable function for this slot. Both give one if that joins the two
                            // failure tests with ||, so either failure clears the flag; otherwise
                            // only ChB or only ChA is called. Under C short circuit evaluation,
                            // the ChB function runs only when the ChA disable returned
                            // DSFRCHI_SLOT_DISABLE_OK.
                            if ((function.RelatedTxSlotIdsChA.Count > 0 && function.RelatedTxSlotIdsChB.Count > 0) &&
                                function.DsfriSlotDisableFunctionDictionaryChA.ContainsKey(slotId) && function.DsfriSlotDisableFunctionDictionaryChB.ContainsKey(slotId))
                            {
                                code = "if ( ( DSFRCHI_SLOT_DISABLE_OK != " + function.DsfriSlotDisableFunctionDictionaryChA[slotId].Identifier + "() ) || ( DSFRCHI_SLOT_DISABLE_OK != " + function.DsfriSlotDisableFunctionDictionaryChB[slotId].Identifier + "() ) )";
                            }
                            else if ((function.RelatedTxSlotIdsChB.Count > 0) && (function.DsfriSlotDisableFunctionDictionaryChB.ContainsKey(slotId)))
                            {
                                code = "if ( DSFRCHI_SLOT_DISABLE_OK != " + function.DsfriSlotDisableFunctionDictionaryChB[slotId].Identifier + "() ) ";
                            }
                            else if ((function.RelatedTxSlotIdsChA.Count > 0) && (function.DsfriSlotDisableFunctionDictionaryChA.ContainsKey(slotId)))
                            {
                                code = "if ( DSFRCHI_SLOT_DISABLE_OK != " + function.DsfriSlotDisableFunctionDictionaryChA[slotId].Identifier + "() ) ";
                            }
                            addCodeLine(code, indentation);
                            addCodeLine("{", indentation++);
                            // Whichever condition was chosen, its failure branch clears the flag,
                            // which later selects DSFTCOM_MS_DISABLE_NOK.
                            addCodeLine(slotEnableSuccsessfullFlag + " = 0;", indentation);
                            addCodeLine("}", indentation = indentation - 1);
                        }

                    }

                    addCodeLine(string.Empty, indentation);
                    // The result handling matches the mono channel stop: DISABLED while the flag
                    // is nonzero, DISABLE_NOK otherwise, then the membership variable is returned.
                    code = "if (" + slotEnableSuccsessfullFlag + ")";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_DISABLED;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    code = "else";
                    addCodeLine(code, indentation);
                    addCodeLine("{", indentation++);
                    code = membershipControlVariable.Identifier + " = DSFTCOM_MS_DISABLE_NOK;";
                    addCodeLine(code, indentation);
                    addCodeLine("}", indentation = indentation - 1);
                    addCodeLine("}", indentation = indentation - 1);

                    code = "return(" + membershipControlVariable.Identifier + ");";
                    addCodeLine(code, indentation);
                }
                #endregion
            }
        }

        #endregion


        #region FTComControl API

        #region Entry function

        /// <summary>
        /// This function is responsible for gernerate the real source code of the FTComControl Control API
        /// </summary>
        /// <param name="virtualCode">a reference to the virtual code object</param>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to a FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        /// <param name="accessorObj">an object which provides access to model data</param>
        internal static void GenerateFTComControlAPIBody(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
            FTComControlAPI function, int indentation, BDASAccessors accessorObj)
        {
            // Ten API types are routed. Only the dynamic event transmit stop and the ECU transmit
            // start generators receive virtualCode, and only ECU transmit start receives
            // accessorObj; any other value produces an empty body.
            switch (function.APIFunctionType)
            {
                case EFTComControlAPIType.CycRxStart:
                    GenerateFTComControlCycRxStart(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.CycRxStop:
                    GenerateFTComControlCycRxStop(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.CycTxStart:
                    GenerateFTComControlCycTxStart(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.CycTxStop:
                    GenerateFTComControlCycTxStop(addCodeLine, function, indentation);
                    break;


                case EFTComControlAPIType.DynEventRxStart:
                    GenerateFTComControlDynEventRxStart(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.DynEventRxStop:
                    GenerateFTComControlDynEventRxStop(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.DynEventTxStart:
                    GenerateFTComControlDynEventTxStart(addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.DynEventTxStop:
                    // Dynamic event transmit stop needs virtualCode because it resets the Commit
                    // and TxStatus fields of the frame variables the control variable governs.
                    GenerateFTComControlDynEventTxStop(virtualCode, addCodeLine, function, indentation);
                    break;

                case EFTComControlAPIType.ECUTxStart:
                    // ECU transmit start needs both the virtual code and the model accessors,
                    // because it resets frames and signals using triggering types and default
                    // values read from the bus configuration.
                    GenerateFTComControlECUTxStart(virtualCode, addCodeLine, function, indentation, accessorObj);
                    break;

                case EFTComControlAPIType.ECUTxStop:
                    GenerateFTComControlECUTxStop(addCodeLine, function, indentation);
                    break;

            }
        }

        #endregion

        #region ControlAPI

        #region Cycle Rx Start

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Cyclic Reception Start API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlCycRxStart(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;


            if (FTComControlVariable != null)
            {
                // Start variants write 1 and stop variants write 0 to the control variable, and
                // the same value is passed as text to the second channel assignment below.
                string assignmentSrting = FTComControlVariable.Identifier + " = 1;";
                addCodeLine(assignmentSrting, indentation);

                // The partner lookup runs only when the variable is linked to counterparts on
                // another channel. Starting rx_chA, linked to rx_chB and rx_chAB, emits rx_chA =
                // 1; then rx_chAB = rx_chA & rx_chB;. Starting rx_chAB emits rx_chAB = 1; rx_chA =
                // 1; rx_chB = 1;.
                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    // GetFTComControlVariables sorts the variable and its links into roles by
                    // identifier. The assignment call then needs A and B to be non-null, since
                    // both of its branches read their identifiers.
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "1", indentation);
                }
            }
        }

        #endregion

        #region Cycle Rx Stop

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Cyclic Reception Stop API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlCycRxStop(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;

            if (FTComControlVariable != null)
            {
                // Same sequence as cyclic reception start, except that 0 is written and then
                // passed on to the channel partners.
                string assignmentSrting = FTComControlVariable.Identifier + " = 0;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "0", indentation);
                }

            }
        }

        #endregion

        #region Cycle Tx Start

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Cyclic Transmission Start API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlCycTxStart(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;


            if (FTComControlVariable != null)
            {
                // Cyclic transmission start emits exactly the same lines as cyclic reception
                // start; only the control variable taken from the API object differs.
                string assignmentSrting = FTComControlVariable.Identifier + " = 1;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "1", indentation);
                }
            }
        }

        #endregion

        #region Cycle Tx Stop

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Cyclic Transmission Stop API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlCycTxStop(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;

            if (FTComControlVariable != null)
            {
                // Writes 0 and clears the single channel partners, or recomputes the AB
                // combination when a single channel variable is stopped.
                string assignmentSrting = FTComControlVariable.Identifier + " = 0;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "0", indentation);
                }

            }
        }

        #endregion

        #region DynEvent Rx Start

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Dynamic(Event) Reception Start API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlDynEventRxStart(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;


            if (FTComControlVariable != null)
            {
                // Dynamic reception start follows the same set to 1 and partner assignment steps
                // as the cyclic starts.
                string assignmentSrting = FTComControlVariable.Identifier + " = 1;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "1", indentation);
                }
            }
        }

        #endregion

        #region DynEvent Rx Stop

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Dynamic(Event) Reception Stop API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlDynEventRxStop(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;

            if (FTComControlVariable != null)
            {
                // Dynamic reception stop resets no frames; only the control variable and its
                // channel partners are written with 0.
                string assignmentSrting = FTComControlVariable.Identifier + " = 0;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "0", indentation);
                }
            }
        }

        #endregion

        #region Dynamic Event Tx Start

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Dynamic(Event) Transmission Start API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlDynEventTxStart(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;


            if (FTComControlVariable != null)
            {
                // Dynamic transmission start only sets the control variable and its partners; no
                // frame fields are touched here.
                string assignmentSrting = FTComControlVariable.Identifier + " = 1;";
                addCodeLine(assignmentSrting, indentation);

                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "1", indentation);
                }
            }
        }

        #endregion

        #region Dynamic Event Tx Stop

        /// <summary>
        /// This function is responsible for gernerate the real source code of the Dynamic(Event) Transmission Stop API
        /// </summary>
        /// <param name="virtualCode">all data extracted are stored in the virtual code object</param>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlDynEventTxStop(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            // To get the FTComControl enable variable
            GlobalVariable FTComControlVariable = (GlobalVariable)function.RelatedFTComControlVariable;


            // Unlike the other stop generators, this one first resets Commit and TxStatus of every
            // frame the variable controls, and only then clears the control variable.
            if (FTComControlVariable != null)
            {
                // Generation of all frames controlled by this variable is done here for each API.
                GenerateFrameCommitAndStatusReset(addCodeLine, virtualCode, FTComControlVariable, indentation);
                string assignmentSrting = FTComControlVariable.Identifier + " = 0;";
                addCodeLine(assignmentSrting, indentation);

                // To find if the variable has another identifier on another channel and if so do the assignment
                if (FTComControlVariable.RelatedVariableOnTheSecondChannel.Count > 0)
                {
                    //To handel normal Signal on the secondry schannel.
                    GlobalVariable FTComControlVariableA = null;
                    GlobalVariable FTComControlVariableB = null;
                    GlobalVariable FTComControlVariableAB = null;
                    GetFTComControlVariables(FTComControlVariable, out FTComControlVariableA, out FTComControlVariableB, out FTComControlVariableAB);
                    GenerateControlVariablesAssignment(addCodeLine, FTComControlVariable, FTComControlVariableA, FTComControlVariableB, FTComControlVariableAB, "0", indentation);
                    // Generation of all A/B channel frames is done here.
                    if (FTComControlVariable == FTComControlVariableAB)
                    {
                        // Only when the stopped variable is the combined _chAB one are the frames
                        // controlled by the single channel A and B variables reset as well.
                        // Stopping a single channel variable leaves the other channel's frames
                        // alone.
                        GenerateFrameCommitAndStatusReset(addCodeLine, virtualCode, FTComControlVariableA, indentation);
                        GenerateFrameCommitAndStatusReset(addCodeLine, virtualCode, FTComControlVariableB, indentation);
                    }
                }
            }
        }

        #endregion

        #region ECU Tx Start

        /// <summary>
        /// This function is responsible for gernerate the real source code of the ECU Transmission Start API
        /// </summary>
        /// <param name="virtualCode">all data extracted are stored in the virtual code object</param>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        /// <param name="accessorObj">an object which provides access to model data</param>
        private static void GenerateFTComControlECUTxStart(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
            FTComControlAPI function, int indentation, BDASAccessors accessorObj)
        {
            string code;
            Variable FTComControlVariable = function.RelatedFTComControlVariable;
            // en-US fixes the number format used when converting default values, so a decimal
            // default is parsed with a point as separator whatever the machine's regional settings
            // are.
            IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");

            if (FTComControlVariable != null)
            {
                // TxStart API generation according to activation of running
                code = "if( " + FTComControlVariable.Identifier + " == 0 )";
                addCodeLine(code, indentation);
                // Everything, including setting the control variable to 1 and calling the
                // membership function, is inside if (control == 0), so a start while already
                // running does nothing.
                addCodeLine("{", indentation++);
                // Every variable in the virtual code is scanned, in the iteration order of
                // VariablesContainer. Only frame variables whose ControlVariables list contains
                // this control variable are reset.
                foreach (Variable eachVariable in virtualCode.VariablesContainer.Values)
                {

                    if(eachVariable is FrameVariable)
                    {
                        if ((eachVariable as FrameVariable).ControlVariables.Contains(FTComControlVariable))
                        {
                            IObjectBase objectECUFrame, objectSystemFrame, objectSystemLPDU;
                            bool IsDynamicFrame;
                            // Each model lookup takes the first related object and throws
                            // InvalidOperationException when there is none. The LPDU reached from
                            // the frame supplies the IsDynamicFlexRayFrame flag used below to
                            // decide whether TxStatus is reset.
                            objectECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(
                                (eachVariable as FrameVariable).RelatedFrame).First();
                            objectSystemFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(
                                (eachVariable as FrameVariable).RelatedFrame).First();
                            objectSystemLPDU = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(objectSystemFrame).First();
                            IsDynamicFrame = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(objectSystemLPDU).Value;
                            // The triggering type selects the reset blocks below, and one type can
                            // match both lists. CycleOneOfTwoInPairEven and CycleOfTwoInPair2And3
                            // get the cycle reset and, for sending frames, the commit reset too.
                            EFrameTriggeringType frameTriggeringType = FrameRelatedChecker.GetFrameTriggeringType(virtualCode.KMatrixData,
                                                                objectECUFrame, eachVariable as FrameVariable, EFrameDirection.SEND, accessorObj);

                            // Cyclic types clear CycleLo and CycleHi. Enable is set to 0 for the
                            // two pair types and for frames that have multiplexer children, and to
                            // 1 otherwise; a CycleAll frame without a multiplexer ends with Enable
                            // = 1.
                            if (frameTriggeringType == EFrameTriggeringType.CycleAll 
                                || frameTriggeringType == EFrameTriggeringType.CycleOneOfTwoInPairEven 
                                || frameTriggeringType == EFrameTriggeringType.CycleOfTwoInPair0And1
                                || frameTriggeringType == EFrameTriggeringType.CycleOfTwoInPair2And3)
                            {
                                code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).CycleLoValue.Identifier + " = 0;";
                                addCodeLine(code, indentation);
                                code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).CycleHiValue.Identifier + " = 0;";
                                addCodeLine(code, indentation);
                                if(frameTriggeringType == EFrameTriggeringType.CycleOfTwoInPair0And1
                                    || frameTriggeringType == EFrameTriggeringType.CycleOfTwoInPair2And3)
                                {
                                    code = eachVariable.Identifier + "." + (((eachVariable as FrameVariable).DataType as HALdsftcomFrame).Enable.Identifier + " = 0;");
                                }
                                else if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(
                                     objectSystemFrame).Count() > 0)
                                {
                                    code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).Enable.Identifier + " = 0;";
                                }
                                else
                                {
                                    code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).Enable.Identifier + " = 1;";
                                }
                                addCodeLine(code, indentation);
                                addCodeLine(string.Empty, indentation);
                            }
                            if (frameTriggeringType == EFrameTriggeringType.Dynamic 
                                || frameTriggeringType == EFrameTriggeringType.CycleOneOfTwoInPairEven
                                || frameTriggeringType == EFrameTriggeringType.DynamicWithGroup
                                || frameTriggeringType == EFrameTriggeringType.CycleOfTwoInPair2And3
                                || frameTriggeringType == EFrameTriggeringType.StaticDynamic
                                || frameTriggeringType == EFrameTriggeringType.SPDynamic
                                || frameTriggeringType == EFrameTriggeringType.StaticwithSPDynamic
                                || frameTriggeringType == EFrameTriggeringType.DynamicSPDynamic)
                            {
                                // Commit is reset only for frames this node sends, or both sends
                                // and receives. TxStatus is also set to
                                // DSFTCOM_DYN_FRAME_NOT_COMMITED, but only when the LPDU is a
                                // dynamic FlexRay frame.
                                if ((eachVariable as FrameVariable).GlobalDirection == EDirection.SEND ||
                                    (eachVariable as FrameVariable).GlobalDirection == EDirection.BOTH)
                                {
                                    // Dynamic frame reset
                                    code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).Commit.Identifier + " = 0;";
                                    addCodeLine(code, indentation);
                                    if (IsDynamicFrame == true)
                                    {
                                        code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).TxStatus +
                                               " = DSFTCOM_DYN_FRAME_NOT_COMMITED;";
                                        addCodeLine(code, indentation);
                                    }
                                    addCodeLine(string.Empty, indentation);
                                }
                            }

                            //To reset Signals and Signals Group
                            foreach (Variable var in new IterSort((eachVariable as FrameVariable).MessageVariables, new CodeElementsComparer()))
                            {
                                // Message variables are visited in the order produced by IterSort
                                // with CodeElementsComparer, so the emitted reset lines follow
                                // that order; entries that are not MessageVariable are skipped.
                                if (var is MessageVariable)
                                {
                                    MessageVariable messageVariable = (MessageVariable)var;
                                    IObjectBase objectSystemSignal1 = messageVariable.RelatedHILSignal;
                                    
                                    // Only transmitting signals get a status reset to DSFTCOM_OK
                                    // and a value reset to the coded default from the bus
                                    // configuration. The status line is written only when the
                                    // message type has a Status member.
                                    if ((messageVariable.Direction == EDirection.SEND ||
                                         messageVariable.Direction == EDirection.BOTH))
                                    {
                                        if ((messageVariable.DataType as MessageType).Status != null)
                                        {
                                            code = messageVariable.Identifier + "." +
                                                   (messageVariable.DataType as MessageType).Status.Identifier +
                                                   " = DSFTCOM_OK;";
                                            addCodeLine(code, indentation);
                                        }

                                        
                                        string valueVariable = messageVariable.Identifier + "." +
                                                               (messageVariable.DataType as MessageType).Value.Identifier;
                                        // In the normal path the default is written as its text
                                        // form, so a coded default of 255 gives <message>.<value
                                        // member> = 255;. 64-bit messages take the decimal route:
                                        // Generate64bitValueAssignment receives the converted
                                        // value with the target name wrapped in an object array.
                                        if(SignalDataTypeChecker.Is64bitMessage(messageVariable) == false)
                                        {
                                            string value = Convert.ToString(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(objectSystemSignal1).ToString(),
                                                                                culture);
                                            code = valueVariable + " = " + value + ";";
                                            addCodeLine(code, indentation);
                                        }
                                        else
                                        {
                                            decimal value = Convert.ToDecimal(accessorObj.BusCfgSignaIfc.Data.CodedDefaultValue.GetValue(objectSystemSignal1),
                                                                                culture);
                                            RealSignalDataTypeRelatedBuilder.Generate64bitValueAssignment(virtualCode, addCodeLine, new object[] { valueVariable }, value, indentation);
                                        }
                                    }

                                    // RXUpdate is cleared for every message variable that has one,
                                    // whatever its direction, so receive flags start at 0 after
                                    // the transmit start.
                                    if ((messageVariable.DataType as MessageType).RXUpdate != null)
                                    {
                                        code = messageVariable.Identifier + "." + (messageVariable.DataType as MessageType).RXUpdate.Identifier + " = 0; ";
                                        addCodeLine(code, indentation);
                                    }
                                }
                            }
                        }
                    }
                }
                // The control variable is set to 1 only after all frame and signal resets, still
                // inside the == 0 guard. The linked membership control function, if any, is called
                // last, after the buffers are reset.
                code = FTComControlVariable.Identifier + " = 1;";
                addCodeLine(code, indentation);

                if (function.RelatedMembershipControlFunction != null)
                {
                    function.RelatedMembershipControlFunction.GenerateCall(addCodeLine, indentation, null);
                }
                // Closes the guard, so in the generated code the membership call runs only when
                // the control variable was 0.
                addCodeLine("}", indentation = indentation - 1);
            }
        }
        #endregion

        #region ECU Tx Stop

        /// <summary>
        /// This function is responsible for gernerate the real source code of the ECU Transmission Stop API
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="function">a reference to FTComControl API</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateFTComControlECUTxStop(AddCodeLine addCodeLine, FTComControlAPI function, int indentation)
        {
            string code;
            // To get the FTComControl enable variable
            Variable FTComControlVariable = function.RelatedFTComControlVariable;

            if (FTComControlVariable != null)
            {
                // Stopping needs no frame or signal reset: the variable is cleared without a
                // guard, and the membership control function, when linked, is called afterwards.
                code = FTComControlVariable.Identifier + " = 0;";
                addCodeLine(code, indentation);

                if (function.RelatedMembershipControlFunction != null)
                {
                    function.RelatedMembershipControlFunction.GenerateCall(addCodeLine, indentation, null);
                }
            }
        }

        #endregion


        #region Frame Commit And Status
        /// <summary>
        /// Writes Commit = 0 and TxStatus = DSFTCOM_DYN_FRAME_NOT_COMMITED for each frame variable
        /// that lists the given control variable in its ControlVariables. Frames not controlled by
        /// it produce no lines, so a variable that controls nothing emits nothing.
        /// </summary>
        private static void GenerateFrameCommitAndStatusReset(AddCodeLine addCodeLine, VirtualFTComCode.VirtualFTComCode virtualCode, GlobalVariable FTComControlVariable, int indentation)
        {
            string code;
            // TX_CONTROL_INFORM_PROC_NOK / TX_CONTROL_PREPARATION_PROC_OK_NOK / TX_CONTROL_PREPARATION_PROC_OK_OK
            foreach (Variable eachVariable in virtualCode.VariablesContainer.Values)
            {
                if (eachVariable is FrameVariable)
                {
                    if ((eachVariable as FrameVariable).ControlVariables.Contains(FTComControlVariable))
                    {
                        code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).Commit.Identifier +
                               " = 0;";
                        addCodeLine(code, indentation);
                        code = eachVariable.Identifier + "." + (eachVariable.DataType as HALdsftcomFrame).TxStatus.Identifier +
                                   " = DSFTCOM_DYN_FRAME_NOT_COMMITED;";
                        addCodeLine(code, indentation);
                    }
                }
            }
        }
        #endregion

        #endregion
        #region Assignment for API control variable in the tow seperate channel

        /// <summary>
        /// This function is responsible for generate the source code add the API contorl variable in dual channel
        /// </summary>
        /// <param name="addCodeLine">a delegate responsible for add a line of code</param>
        /// <param name="FTComControlVariable">a reference to a control variable</param>
        /// <param name="FTComControlVariableA">a reference to a control variable Ch_A</param>
        /// <param name="FTComControlVariableB">a reference to a control variable Ch_B</param>
        /// <param name="FTComControlVariableAB">a reference to a control variable Ch_AB</param>
        /// <param name="VariableValue">a string to set the identifier</param>
        /// <param name="indentation">a number represents the indentation</param>
        private static void GenerateControlVariablesAssignment(AddCodeLine addCodeLine,
            GlobalVariable FTComControlVariable, GlobalVariable FTComControlVariableA, GlobalVariable FTComControlVariableB,
            GlobalVariable FTComControlVariableAB, string VariableValue, int indentation)
        {
            string code;
            // The direction of the update depends on which variable was set. Setting the combined
            // AB variable copies the literal value to A and B, while setting A or B recomputes AB
            // as the bitwise AND of both; A = 1 with B still 0 gives AB = 0 until B is also
            // started.
            if (FTComControlVariable == FTComControlVariableAB)
            {
                code = FTComControlVariableA.Identifier + " = " + VariableValue + ";";
                addCodeLine(code, indentation);
                code = FTComControlVariableB.Identifier + " = " + VariableValue + ";";
                addCodeLine(code, indentation);
            }
            else
            {
                // In the generated code AB is recomputed from the current A and B, so the value
                // argument is not used in this branch.
                code = FTComControlVariableAB.Identifier + " = " + FTComControlVariableA.Identifier + " & " + FTComControlVariableB.Identifier + ";";
                addCodeLine(code, indentation);
            }
        }

        /// <summary>
        /// This function is responsible for generate the source code add the API contorl variable in dual channel
        /// </summary>
        /// <param name="FTComControlVariable">a reference to a control variable</param>
        /// <param name="FTComControlVariableA">a reference to a control variable Ch_A</param>
        /// <param name="FTComControlVariableB">a reference to a control variable Ch_B</param>
        /// <param name="FTComControlVariableAB">a reference to a control variable Ch_AB</param>
        private static void GetFTComControlVariables(GlobalVariable FTComControlVariable,
            out GlobalVariable FTComControlVariableA, out GlobalVariable FTComControlVariableB, out GlobalVariable FTComControlVariableAB)
        {
            // The outputs start at null and are filled by identifier pattern. The first linked
            // variable that matches a role wins, and later matches for that role are ignored.
            FTComControlVariableA = null;
            FTComControlVariableB = null;
            // The given variable is tested for the roles in the order AB, A, B. Its role decides
            // whose RelatedVariableOnTheSecondChannel list is searched for the other two; if it
            // matches none, all three outputs stay null.
            FTComControlVariableAB = GetFTComControlVariableAB(FTComControlVariable);

            if (FTComControlVariableAB != null)
            {
                // When searching from AB, ctrl_chAB linked to ctrl_chA and ctrl_chB yields A =
                // ctrl_chA and B = ctrl_chB, with AB being the variable itself.
                foreach (GlobalVariable var in FTComControlVariableAB.RelatedVariableOnTheSecondChannel)
                {
                    if (FTComControlVariableA == null)
                    {
                        FTComControlVariableA = GetFTComControlVariableA(var);
                    }
                    if (FTComControlVariableB == null)
                    {
                        FTComControlVariableB = GetFTComControlVariableB(var);
                    }
                }
            }
            else
            {
                // When the given variable is the A variable, its own links supply AB and B; a link
                // that matches neither pattern is ignored.
                FTComControlVariableA = GetFTComControlVariableA(FTComControlVariable);
                if (FTComControlVariableA != null)
                {
                    foreach (GlobalVariable var in FTComControlVariableA.RelatedVariableOnTheSecondChannel)
                    {
                        if (FTComControlVariableAB == null)
                        {
                            FTComControlVariableAB = GetFTComControlVariableAB(var);
                        }
                        if (FTComControlVariableB == null)
                        {
                            FTComControlVariableB = GetFTComControlVariableB(var);
                        }
                    }
                }
                else
                {
                    // Reached only when the variable is neither AB nor A. If it is not B either,
                    // every output remains null.
                    FTComControlVariableB = GetFTComControlVariableB(FTComControlVariable);
                    if (FTComControlVariableB != null)
                    {
                        foreach (GlobalVariable var in FTComControlVariableB.RelatedVariableOnTheSecondChannel)
                        {
                            if (FTComControlVariableAB == null)
                            {
                                FTComControlVariableAB = GetFTComControlVariableAB(var);
                            }
                            if (FTComControlVariableA == null)
                            {
                                FTComControlVariableA = GetFTComControlVariableA(var);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// This function is responsible for generate the source code add the API contorl variable Ch-AB
        /// </summary>
        /// <param name="FTComControlVariable">a reference to a control variable</param>
        /// <returns>a reference to a control variable Ch-AB</returns>
        private static GlobalVariable GetFTComControlVariableAB(GlobalVariable FTComControlVariable)
        {
            GlobalVariable function = null;
            // This is a substring test, not a suffix test: any identifier containing _chAB
            // anywhere qualifies, and the ordinal comparison is case sensitive, so _CHAB does not
            // match.
            if (FTComControlVariable.Identifier.Contains("_chAB"))
            {
                function = FTComControlVariable;
            }
            return function;
        }

        /// <summary>
        /// This function is responsible for generate the source code add the API contorl variable Ch-A
        /// </summary>
        /// <param name="FTComControlVariable">a reference to a control variable</param>
        /// <returns>a reference to a control variable Ch-A</returns>
        private static GlobalVariable GetFTComControlVariableA(GlobalVariable FTComControlVariable)
        {
            GlobalVariable function = null;
            // Because _chA is also a substring of _chAB, the second test keeps combined variables
            // out of the A role; x_chA qualifies but x_chAB does not.
            if (FTComControlVariable.Identifier.Contains("_chA") && (!(FTComControlVariable.Identifier.Contains("_chAB"))))
            {
                function = FTComControlVariable;
            }
            return function;
        }

        /// <summary>
        /// This function is responsible for generate the source code add the API contorl variable Ch-B
        /// </summary>
        /// <param name="FTComControlVariable">a reference to a control variable</param>
        /// <returns>a reference to a control variable Ch-B</returns>
        private static GlobalVariable GetFTComControlVariableB(GlobalVariable FTComControlVariable)
        {
            GlobalVariable function = null;
            // The _chAB exclusion matters only for identifiers that contain both _chB and _chAB,
            // since _chAB itself never contains _chB; x_chB qualifies and x_chAB does not.
            if (FTComControlVariable.Identifier.Contains("_chB") && (!(FTComControlVariable.Identifier.Contains("_chAB"))))
            {
                function = FTComControlVariable;
            }
            return function;
        }
        #endregion

        #endregion

        #endregion
    }
}
