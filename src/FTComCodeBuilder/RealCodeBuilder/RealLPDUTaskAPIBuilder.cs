/*
 * Generates, line by line through the AddCodeLine delegate, the C code body of one FTCom task
 * function that sends and receives FlexRay LPDUs and the IPDUs packed inside them.
 * GenerateFTComTaskAPIBody first emits reads of the current cycle counters. It then emits the
 * transmit part and the receive part, each either once or once per distinct task chain counter
 * value inside an if on that counter, and finally emits the counter increment. On the transmit
 * side, LPDUs are grouped under their ECU tx-enable variables and guarded by a cycle repetition
 * test before they are packed, copied to the controller buffer, committed and unlocked. On the
 * receive side, a controller and buffer are selected at run time, the LPDU is fetched from the
 * buffer or from an internal twin copy, and each IPDU is unpacked together with its update bit,
 * multiplexer switch code and signals. Indentation is passed by value to most helpers and by ref
 * to those whose braces the caller closes, such as GenerateSendLPDU.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.Hbc.Data;


namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
   /// <summary>
   /// Has no fields. Every method reads the model objects it is given and emits text through
   /// addCodeLine, so the only state carried between calls is the indentation value each method
   /// hands on.
   /// </summary>
   internal static class RealLPDUTaskAPIBuilder
   {
      #region  GenerateFTComTaskAPIBody

      /// <summary>
      /// Entry point for one task function. The order of emission is fixed: cycle reads come first
      /// because the TX and RX cycle tests compare against those locals, then TX, then RX, and the
      /// task chain counter increment comes last, so every counter comparison within one run sees
      /// the value the run started with.
      /// </summary>
      internal static void GenerateFTComTaskAPIBody(IBusCfgData busCfgData, IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine,
         FTComTaskAPI function, Int32 indentation, Boolean XCPMode, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;
         Function FunctionTemp;
         Variable CurrCycleLoValue, curr_cycle_hi_value;

         // Null when the function has no task chain counter. In that case both the TX part and the
         // RX part are emitted once, without any counter filtering.
         Variable TaskChainCounter = function.RelatedTaskChainCounter;
         // ArrayList of boxed UInt32 values. Contains compares by value, and Sort works because
         // every entry is a UInt32. The list is cleared and reused for the RX pass.
         ArrayList TXTaskChainCounterValueCache = new ArrayList();
         Variable temp64;

         function.LocalVariablesCollection.TryGetValue("temp64", out temp64);

         // Each cycle read is emitted only if the function declares the matching local. The low
         // read and the high read are checked independently, so either one can appear without the
         // other.
         if (function.LocalVariablesCollection.TryGetValue("curr_cycle_lo_value", out CurrCycleLoValue))
         {
            // With a configuration prepared for multiple busses on the node, the cluster-cycle HAL
            // function is called with a cluster-cycle global as its argument. Otherwise the plain
            // HAL function is called with a null argument. First() throws if the configuration
            // root has no top node.
            if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(busCfgData.Entities.Root.TopNodes.First(), accessorObj))
            {
               //obtain clustercycle global var identifier
               string globalVarClusterCycle = null;
               // Takes the first global variable whose data type is the cluster-cycle HAL type. If
               // there is none, the identifier stays null and null is passed to GetCallString.
               foreach (Variable var in function.GlobalVariablesCollection.Values)
               {
                  if (var.DataType is HALdsflexrayClusterCycle)
                  {
                     globalVarClusterCycle = var.Identifier;
                     break;
                  }
               }
               // The HAL function is looked up by name in virtualCode.HALElements and cast to
               // Function. The emitted line assigns its call string to the local's identifier.
               FunctionTemp = (Function) virtualCode.HALElements["DSFRAL_GET_CLUSTER_CYCLE_VALUE_LO"];
               GeneratedCodeLine = CurrCycleLoValue.Identifier + " = " + FunctionTemp.GetCallString(globalVarClusterCycle);
            }
            else
            {
               FunctionTemp = (Function) virtualCode.HALElements["DSFRAL_GET_CYCLE_VALUE_LO"];
               GeneratedCodeLine = CurrCycleLoValue.Identifier + " = " + FunctionTemp.GetCallString(null);
            }
            addCodeLine(GeneratedCodeLine, indentation);
         }
         {
            // Same choice as for the low value, made again for the high value with the _HI HAL
            // elements.
            if (function.LocalVariablesCollection.TryGetValue("curr_cycle_hi_value", out curr_cycle_hi_value))
            {
               if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(busCfgData.Entities.Root.TopNodes.First(), accessorObj))
               {
                  //obtain clustercycle global var identifier
                  string globalVarClusterCycle = null;
                  foreach (Variable var in function.GlobalVariablesCollection.Values)
                  {
                     if (var.DataType is HALdsflexrayClusterCycle)
                     {
                        globalVarClusterCycle = var.Identifier;
                        break;
                     }
                  }
                  FunctionTemp = (Function) virtualCode.HALElements["DSFRAL_GET_CLUSTER_CYCLE_VALUE_HI"];
                  GeneratedCodeLine = curr_cycle_hi_value.Identifier + " = " + FunctionTemp.GetCallString(globalVarClusterCycle);
               }
               else
               {
                  FunctionTemp = (Function) virtualCode.HALElements["DSFRAL_GET_CYCLE_VALUE_HI"];
                  GeneratedCodeLine = curr_cycle_hi_value.Identifier + " = " + FunctionTemp.GetCallString(null);
               }
               addCodeLine(GeneratedCodeLine, indentation);
            }

            // Now Generation of source code for all different t/k values the found TXF are using

            TXTaskChainCounterValueCache.Clear();
            // Gathers the distinct counter values used by outgoing frames. The indexer is read
            // without a ContainsKey check, so every out frame cache is expected to hold an entry
            // for this counter's identifier.
            if (TaskChainCounter != null)
            {
               foreach (FrameVariable TXFCache in function.RelatedOutFrameCache)
               {
                  UInt32 cache_bc = TXFCache.RelatedTaskChainCounterValue[TaskChainCounter.Identifier];
                  if (!TXTaskChainCounterValueCache.Contains(cache_bc))
                  {
                     TXTaskChainCounterValueCache.Add(cache_bc);
                  }
               }
            }
            if (TXTaskChainCounterValueCache.Count > 0)
            {
               // Worked example: out frames with values 2, 0 and 2 give the cache [2, 0], which
               // sorts to [0, 2]. Two blocks are then emitted, 'if ( counter == 0 )' and 'if (
               // counter == 2 )', each holding the TX part filtered to that value.
               TXTaskChainCounterValueCache.Sort();
               foreach (UInt32 Bc in TXTaskChainCounterValueCache)
               {
                  GeneratedCodeLine = "if ( " + TaskChainCounter.Identifier + " == " + Bc + " )";
                  addCodeLine(GeneratedCodeLine, indentation);
                  // Postfix ++ emits the brace at the current depth and indents the lines that
                  // follow. The matching close decrements before emitting, so the '{' and the '}'
                  // line up.
                  addCodeLine("{", indentation++);
                  GenerateTXPart(busCfgData, virtualCode, CurrCycleLoValue, curr_cycle_hi_value, addCodeLine, function, Bc, indentation, accessorObj);
                  addCodeLine("}", indentation = indentation - 1);
               }
            }
            else
            {
               // Without any counter values (no counter, or no out frames) the TX part is emitted
               // once with a null value, which turns off all counter filtering further down.
               GenerateTXPart(busCfgData, virtualCode, CurrCycleLoValue, curr_cycle_hi_value, addCodeLine, function, null, indentation, accessorObj);
            }


            // The list is reset and refilled from the incoming frame caches, so the same list also
            // serves the RX pass.
            TXTaskChainCounterValueCache.Clear();
            if (TaskChainCounter != null)
            {
               foreach (FrameVariable RXFCache in function.RelatedInFrameCache)
               {
                  UInt32 cache_bc = RXFCache.RelatedTaskChainCounterValue[TaskChainCounter.Identifier];
                  if (!TXTaskChainCounterValueCache.Contains(cache_bc))
                  {
                     TXTaskChainCounterValueCache.Add(cache_bc);
                  }
               }
            }
            if (TXTaskChainCounterValueCache.Count > 0)
            {
               TXTaskChainCounterValueCache.Sort();
               foreach (UInt32 Bc in TXTaskChainCounterValueCache)
               {
                  GeneratedCodeLine = "if ( " + TaskChainCounter.Identifier + " == " + Bc + " )";
                  addCodeLine(GeneratedCodeLine, indentation);
                  addCodeLine("{", indentation++);
                  // RX blocks use the same sorted-value scheme as TX, but they also pass
                  // kMatrixData and XCPMode, which the unpacking needs.
                  GenerateRXPart(kMatrixData, virtualCode, CurrCycleLoValue, curr_cycle_hi_value, addCodeLine, function, Bc, indentation,XCPMode, accessorObj);
                  addCodeLine("}", indentation = indentation - 1);
               }
            }
            else
            {
               GenerateRXPart(kMatrixData, virtualCode, CurrCycleLoValue, curr_cycle_hi_value, addCodeLine, function, null, indentation, XCPMode, accessorObj);
            }

            // Emitted outside every counter block, after both parts, so the generated counter
            // increases by exactly one per task call.
            if (function.RelatedTaskChainCounter != null)
            {
               GeneratedCodeLine = function.RelatedTaskChainCounter.Identifier + " += 1;";
               addCodeLine(GeneratedCodeLine, indentation); //include increment of linker variable iof tasch chain counter.
            }
         }

      }
      #endregion

      #region  CollectTaskChainCorresponding Frames

      /// <summary>
      /// Appends to relatedFrameCaches each frame cache whose ControlVariables include
      /// controlVariable, in source order and without duplicates. The list passed in is extended,
      /// not replaced.
      /// </summary>
      private static void CollectTaskChainCorresponingFrames(Variable controlVariable, IList<FrameVariable> functionRelatedFrameCaches, IList<FrameVariable> relatedFrameCaches)
      {
         foreach (FrameVariable frameCache in functionRelatedFrameCaches)
         {
            foreach (GlobalVariable gv in frameCache.ControlVariables)
            {
               if (gv == controlVariable && !relatedFrameCaches.Contains(frameCache))
               {
                  relatedFrameCaches.Add(frameCache);
               }
            }
         }
      }


      /// <summary>
      /// Tells whether a control variable gets a block for the given counter value. A null value
      /// means no counter filtering and yields true. Otherwise it returns true only if a frame of
      /// the given direction that uses this control variable carries exactly that counter value.
      /// Any direction other than SEND or RECEIVE collects no frames and yields false.
      /// </summary>
      private static Boolean AtLeastOneFrameWithAssignedTaskChainCounterValueExists(Variable controlVariable, EDirection direction, FTComTaskAPI function, Variable taskChainCounter,
      Object taskChainCounterValue)
      {
         Boolean result = false;
         if (taskChainCounterValue != null)
         {
            IList<FrameVariable> relatedFrameCaches = new List<FrameVariable>();

            if (direction == EDirection.SEND)
            {
               CollectTaskChainCorresponingFrames(controlVariable, function.RelatedOutFrameCache, relatedFrameCaches);
            }

            if (direction == EDirection.RECEIVE)
            {
               CollectTaskChainCorresponingFrames(controlVariable, function.RelatedInFrameCache, relatedFrameCaches);
            }

            foreach (FrameVariable frameCache in relatedFrameCaches)
            {
               // ContainsKey skips frames that have no entry for this counter. The unboxing cast
               // needs taskChainCounterValue to be a boxed UInt32, which is what
               // GenerateFTComTaskAPIBody passes in.
               if (frameCache.RelatedTaskChainCounterValue.ContainsKey(taskChainCounter.Identifier) &&
                   frameCache.RelatedTaskChainCounterValue[taskChainCounter.Identifier] == (UInt32) taskChainCounterValue)
               {
                  result = true;
                  break;
               }
            }
         }
         else
         {
            result = true;
         }

         return result;
      }

      #endregion

      #region  GenerateSendLPDU

      /// <summary>
      /// Emits the send sequence for one LPDU: an opening brace, the pack call into the frame
      /// cache, the copy to the controller buffer, the commit and the unlock. The opening brace is
      /// left open for the caller to close, which is why indentation is passed by ref. Only the
      /// extra brace of the dynamic branch is closed here.
      /// </summary>
      private static void GenerateSendLPDU(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, LPDUVariable LPDUCache, FTComTaskAPI function, ref Int32 indentation,
      BDASAccessors accessorObj)
      {
         IObjectBase BusCfgLPDUObject = LPDUCache.RelatedLPDU;
         // Each navigation step takes the First child. LINQ First throws when the relation is
         // empty, so the LPDU needs an ECU LPDU, a CC buffer and a controller before send code can
         // be emitted.
         IObjectBase ECULPDUObject = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(BusCfgLPDUObject).First();
         IObjectBase CCBufferObject = accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgCCBuffer.Children(BusCfgLPDUObject).First();
         IObjectBase CCObject = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(CCBufferObject).First();
         // The controller variable is looked up in RelatedCCVariables by the controller's short
         // name. The buffer number comes from the nullable attribute's Value, which throws if the
         // attribute is unset.
         String ControllerIdentifier = LPDUCache.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(CCObject)].Identifier;
         String BufferIdentifier = accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(CCBufferObject).Value.ToString();
         String LPDUIdentifier = LPDUCache.Identifier + "." + ((HALdsftcomLPDU) LPDUCache.DataType).Data.Identifier;
         String DataLengthIdentifier = LPDUCache.Identifier + "." + ((HALdsftcomLPDU) LPDUCache.DataType).PayloadLength.Identifier;

         String DVPropertyIdentifier = null;

         string GeneratedCodeLine;

         Boolean dynamicMode = false;

         GeneratedCodeLine = "{";
         addCodeLine(GeneratedCodeLine, indentation++);
         // The pack call is emitted before the copy, so the copy macro in the generated code reads
         // the freshly packed frame cache.
         LPDUCache.RelatedLPDUPack.GenerateCall(addCodeLine, indentation, "nData");


         // Static frames use the plain copy macro. Dynamic frames use the DYN variant, which also
         // takes the slot id. In both cases the ECU LPDU short name is appended as a C comment.
         if (!accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject).Value)
         {
            GeneratedCodeLine = "DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( " + ControllerIdentifier + ", " + BufferIdentifier + ", " + LPDUIdentifier + ", " + DataLengthIdentifier + " ); /* " +
                                accessorObj.KMatrixShortNameAccessor.GetValue(ECULPDUObject) + " */";
            addCodeLine(GeneratedCodeLine, indentation);
         }
         else
         {
            // If this LPDU is a Dynamic one we have to check if the LPDU won't be send with payload length zero size.
            DVPropertyIdentifier = accessorObj.KMatrixLPDUIfc.Data.SlotId.GetValue(ECULPDUObject).Value.ToString();
            // The brace opened right after the consistency check encloses the dynamic copy, the
            // commit and the unlock. dynamicMode records that this brace must be closed at the
            // end.
            RealChecksBuilder.GenerateConsistencyCheck(virtualCode, addCodeLine, ControllerIdentifier, BufferIdentifier, indentation);
            GeneratedCodeLine = "{";
            addCodeLine(GeneratedCodeLine, indentation++);
            // This is a Dynamic LPDU Frame.
            GeneratedCodeLine = "DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( " + ControllerIdentifier + ", " + BufferIdentifier + ", " + LPDUIdentifier + ", " + DVPropertyIdentifier + ", " +
                                DataLengthIdentifier + " ); /* " + accessorObj.KMatrixShortNameAccessor.GetValue(ECULPDUObject) + " */";
            addCodeLine(GeneratedCodeLine, indentation);
            dynamicMode = true;
         }
         // Commit and unlock are emitted in this order after the copy for both kinds of frame, at
         // whatever depth the branch above left.
         GeneratedCodeLine = "DSFRAL_COMMIT_BUFFER(" + ControllerIdentifier + ", " + BufferIdentifier + ");";
         addCodeLine(GeneratedCodeLine, indentation);

         GeneratedCodeLine = "DSFRAL_UNLOCK_BUFFER(" + ControllerIdentifier + ", " + BufferIdentifier + ");";
         addCodeLine(GeneratedCodeLine, indentation);

         if (dynamicMode)
         {
            addCodeLine("}", indentation = indentation - 1);
         }
      }

      #endregion

      #region  GenerateTXPartProLPDU

      /// <summary>
      /// Emits the guarded send for one LPDU inside its tx-enable block. With a counter value, the
      /// LPDU is first checked against that value through its IPDUs, and an LPDU without IPDUs is
      /// emitted for every value. The emitted code tests the cycle against the LPDU's base cycle
      /// and repetition, stores the result of the commit condition check in nData, and uses
      /// GenerateSendLPDU as the body of 'if (nData &lt; 50)'.
      /// </summary>
      private static void GenerateTXPartProLPDU(VirtualFTComCode.VirtualFTComCode virtualCode, LPDUVariable LPDUCache, Variable CycleLo, Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function,
      Object taskChainCounterValue, Int32 indentation, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;

         IObjectBase BusCfgLPDUObject = LPDUCache.RelatedLPDU;
         IObjectBase ECULPDUObject = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(BusCfgLPDUObject).First();
         IObjectBase relatedTask = function.relatedTask;
         // The en-US culture makes Convert.ToUInt32 independent of the machine's regional
         // settings.
         IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");


         Boolean createLPDUTXDecision = true;

         // Example: for value 1, IPDUs carrying 0 and 1 give true through the second IPDU. IPDUs
         // that carry only 0 give false, and nothing is emitted for this LPDU inside that counter
         // block.
         if (taskChainCounterValue != null )
         {
             if (LPDUCache.IPDUVariables.Count > 0)
             {
                 createLPDUTXDecision = false;
                 foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                 {
                     if (frameVar.RelatedTaskChainCounterValue.ContainsKey(function.RelatedTaskChainCounter.Identifier) &&
                            frameVar.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier] == (UInt32)taskChainCounterValue)
                     {
                         createLPDUTXDecision = true;
                     }
                 }
             }
         }
         if (createLPDUTXDecision)
         {

             // The emitted test reads '(cycleLo - base) % repetition == 0'. With base 1 and
             // repetition 4 it holds in cycles 1, 5, 9 and so on, so the LPDU is sent every fourth
             // cycle at its configured offset.
             GeneratedCodeLine = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare(accessorObj.KMatrixLPDUIfc.Relations.IsParentOfKMatrixFrame.Children(ECULPDUObject).First(), relatedTask, accessorObj) + ") % " +
                                 Convert.ToUInt32(accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(ECULPDUObject).Value, Culture) + " == 0)";
            addCodeLine(GeneratedCodeLine, indentation);
            addCodeLine("{", indentation++);
            // nData is declared inside the braces opened just above, so each LPDU block gets its
            // own variable.
            addCodeLine("UInt32 nData  = 0;", indentation);
            GeneratedCodeLine = "nData = " + LPDUCache.RelatedCommitConditionCheck.GetCallString(CycleLo.Identifier, CycleHi.Identifier);
            addCodeLine(GeneratedCodeLine, indentation);

            // No brace is emitted after this if. The '{' that GenerateSendLPDU emits first becomes
            // its body, and the first '}' below closes it.
            GeneratedCodeLine = "if (nData < 50) ";
            addCodeLine(GeneratedCodeLine, indentation);

            GenerateSendLPDU(virtualCode, addCodeLine, LPDUCache, function, ref indentation, accessorObj);

            // Closes the send block that GenerateSendLPDU left open, at the depth it passed back
            // through ref. The next '}' closes the cycle test.
            addCodeLine("}", indentation = indentation - 1);

            addCodeLine("}", indentation = indentation - 1);
         }
      }
      #endregion

      #region  GenerateTXPart

      /// <summary>
      /// Groups transmit code by ECU tx-enable variable. It collects the distinct
      /// dsftcom_ECU_tx_enable variables of the outgoing frames in first-seen order. For each one
      /// that has frames for the current counter value, it emits 'if ( var == 1 )' around every
      /// outgoing LPDU that the variable controls. An LPDU controlled by two such variables is
      /// emitted in both blocks.
      /// </summary>
      private static void GenerateTXPart(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, Variable CycleLo, Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function,
      Object taskChainCounterValue, Int32 indentation, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;
         IList<GlobalVariable> TXControlVariableCache = new List<GlobalVariable>();

         foreach (FrameVariable TXFCache in function.RelatedOutFrameCache)
         {
            foreach (GlobalVariable gv in TXFCache.ControlVariables)
            {
               EVariableType varType = gv.VariableType;
               if (varType == EVariableType.dsftcom_ECU_tx_enable && !TXControlVariableCache.Contains(gv))
               {
                  TXControlVariableCache.Add(gv);
               }
            }
         }
         foreach (GlobalVariable TXControl in TXControlVariableCache)
         {
            // When no frame with this variable carries the counter value, the whole block is
            // skipped, its if included, so no empty blocks are emitted.
            if (AtLeastOneFrameWithAssignedTaskChainCounterValueExists(TXControl, EDirection.SEND, function, function.RelatedTaskChainCounter, taskChainCounterValue))
            {
               GeneratedCodeLine = "if ( " + TXControl.Identifier + " == 1 )";
               addCodeLine(GeneratedCodeLine, indentation);
               addCodeLine("{", indentation++);
               // LPDUs are visited in the order of RelatedOutLPDUCache, and only those whose
               // ControlVariables contain this tx-enable variable produce code.
               foreach (LPDUVariable outLPDUCache in function.RelatedOutLPDUCache)
               {
                  if (outLPDUCache.ControlVariables.Contains(TXControl))
                  {
                     GenerateTXPartProLPDU(virtualCode, outLPDUCache, CycleLo, CycleHi, addCodeLine, function, taskChainCounterValue, indentation, accessorObj);
                  }
               }
               addCodeLine("}", indentation = indentation - 1);
            }
         }
      }
      #endregion

      #region  GenerateRXPart

      /// <summary>
      /// Lists the distinct CC membership numbers of those in-ports of the LPDU that belong to the
      /// given task. The list is always created, so an LPDU with no matching in-port yields an
      /// empty list. Membership values are converted with the en-US culture.
      /// </summary>
      private static void GetRXMemberships(IObjectBase task, IObjectBase PDU, out IList<int> membershipList, BDASAccessors accessorObj)
      {
         membershipList = new List<int>();
         IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");
         foreach (IObjectBase InPort in accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgInPort.Children(PDU))
         {
            IEnumerable<IObjectBase> ingoingTask = accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(InPort);
            if (ingoingTask.Count() > 0 && ingoingTask.Contains(task))
            {
               Int32 Membership = Convert.ToInt32(accessorObj.BusCfgInPortIfc.Data.CCMembership.GetValue(InPort).Value, culture);
               if (!membershipList.Contains(Membership))
               {
                  membershipList.Add(Membership);
               }
            }
         }
      }

      /// <summary>
      /// Emits an if/else-if chain that picks the controller and buffer at run time. There is one
      /// branch per RX-capable CC buffer whose controller shares a membership with the task's
      /// in-ports. Each branch tests that the controller is normal-active, then assigns nBuffer and
      /// pCtrl. Returns true when at least one branch was written, which tells the caller to follow
      /// the chain with 'else'.
      /// </summary>
      private static Boolean GenerateLPDUCCRXAssignment(AddCodeLine addCodeLine, FTComTaskAPI function, LPDUVariable LPDUCache, Int32 indentation, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;
         IObjectBase relatedTask = function.relatedTask;
         IObjectBase BusCfgLPDUObject = LPDUCache.RelatedLPDU;
         Boolean anelse = false;
         Variable nBufferGetBufferNo;
         Variable pCtrlGetCtrlRef;

         function.LocalVariablesCollection.TryGetValue("nBuffer", out nBufferGetBufferNo);
         function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrlGetCtrlRef);

         foreach (IObjectBase ccBuffer in accessorObj.BusCfgLPDUIfc.Relations.IsChildOfBusCfgCCBuffer.Children(BusCfgLPDUObject))
         {
            EBufferDirection? lpduDirection = accessorObj.BusCfgCcBufferIfc.Data.BufferDirection.GetValue(ccBuffer);
            // A buffer qualifies when the underlying value of its direction is 0 or when it is
            // RX_BUFFER. Any other direction produces no branch.
            if (lpduDirection.Value == 0 ||
                accessorObj.BusCfgCcBufferIfc.Data.BufferDirection.GetValue(ccBuffer).Value == EBufferDirection.RX_BUFFER)
            {
               IList<Int32> LPDUMembershipsList = new List<int>();
               IObjectBase CCObj = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(ccBuffer).First();

               LPDUMembershipsList = GlobalParameters.FastGetMembershipIdsByController(CCObj);

               IList<Int32> membershipList;
               GetRXMemberships(relatedTask, BusCfgLPDUObject, out membershipList, accessorObj);
               // Walks the controller's memberships in list order and stops at the first one the
               // task also uses, so each buffer gives at most one branch even when several
               // memberships match. Example: controller memberships [1, 2] and task memberships
               // [2, 3] give one branch, through membership 2.
               foreach (Int32 membership in LPDUMembershipsList)
               {
                  if (membershipList.Contains(membership))
                  {
                     String Controller = LPDUCache.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(CCObj)].Identifier;

                     // The first branch gets a bare if and sets anelse. Every later branch is
                     // prefixed with 'else ', so at run time only the first normal-active
                     // controller in the chain is selected.
                     if (anelse)
                     {
                        GeneratedCodeLine = "else ";
                     }
                     else
                     {
                        GeneratedCodeLine = "";
                        anelse = true;
                     }

                     GeneratedCodeLine = GeneratedCodeLine + "if (DSFRAL_GET_PROT_STAT( " + Controller + " ) == DSFLEXRAY_PROT_STAT_NORM_ACTIVE )";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("{", indentation++);

                     // nBuffer and pCtrl are written by string concatenation of the Variable
                     // objects fetched from LocalVariablesCollection.
                     GeneratedCodeLine = nBufferGetBufferNo + " = " + accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(ccBuffer).Value + ";";
                     addCodeLine(GeneratedCodeLine, indentation);
                     GeneratedCodeLine = pCtrlGetCtrlRef + " = " + Controller + ";";
                     addCodeLine(GeneratedCodeLine, indentation);

                     addCodeLine("}", indentation = indentation - 1);

                     break;
                  }
               }
            }
         }

         return anelse;
      }
      /// <summary>
      /// Emits the read of one LPDU from the buffer chosen earlier in nBuffer and pCtrl, followed
      /// by status evaluation. The emitted structure is an optional cycle-rx-enable guard, a status
      /// reset, then 'if buffer full' with a copy. A successful copy leads to the frame status
      /// check and the RX update flags, and a failed copy leads to access-error status. Static
      /// frames also get an else for an empty buffer, which still reads the slot status.
      /// </summary>
      private static void GenerateLPDUFetchFromBuffer(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComTaskAPI function, LPDUVariable LPDUCache, Int32 indentation,Boolean XCPMode, BDASAccessors accessorObj)
      {
         Variable nBufferGetBufferNo, pCtrlGetCtrlRef;
         String GeneratedCodeLine;
         IObjectBase BusCfgLPDUObject = LPDUCache.RelatedLPDU;
         IObjectBase ECULPDUObject = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(BusCfgLPDUObject).First();

         // Both flags hold the same IsDynamicFlexRayFrame value. dynamicMode controls the
         // empty-buffer branch at the end, and dynamicHasNullFrameFlag controls the extra
         // buffer-full check and its closing brace.
         bool dynamicMode = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject).Value;

         Boolean dynamicHasNullFrameFlag = false;
         dynamicHasNullFrameFlag = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject).Value;

         String channel = CommonDMChecker.GetFlexRayChannelNameOf(BusCfgLPDUObject);

         String channelConstant;

         // Channel A maps to the constant 0 and any other channel name maps to 1. The constant is
         // passed to the frame status check macro.
         if (channel.Equals("A"))
         {
            channelConstant = "0";
         }
         else
         {
            channelConstant = "1";
         }

         String LPDUIdentifier, LPDUDataLength, LPDURXSlotStatusSpec, LPDURXStatusIdentifier, LPDURXStatusFrameRXStatusReg, LPDURXStatusFrameRXStatusBit;
         // For an LPDU used in both directions, all receive-side names come from its twin LPDU.
         // Otherwise they come from the LPDU itself.
         if (LPDUCache.GlobalDirection == EDirection.BOTH)
         {
            LPDUIdentifier = LPDUCache.TwinLPDU + "." + ((HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType).Data;
            LPDUDataLength = LPDUCache.TwinLPDU + "." + ((HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType).PayloadLength;
            LPDURXSlotStatusSpec = LPDUCache.TwinLPDU + "." + ((HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType).RxSlotStatus;
            LPDURXStatusIdentifier = LPDUCache.TwinLPDU.Identifier + "." + ((HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType).RxStatus.Identifier;
            LPDURXStatusFrameRXStatusReg = LPDURXStatusIdentifier + ".FrameRXStatus_reg";
            LPDURXStatusFrameRXStatusBit = LPDURXStatusIdentifier + ".FrameRXStatus_bit";
         }
         else
         {
            LPDUIdentifier = LPDUCache + "." + ((HALdsftcomLPDU) LPDUCache.DataType).Data;
            LPDUDataLength = LPDUCache + "." + ((HALdsftcomLPDU) LPDUCache.DataType).PayloadLength;
            LPDURXSlotStatusSpec = LPDUCache + "." + ((HALdsftcomLPDU) LPDUCache.DataType).RxSlotStatus;
            LPDURXStatusIdentifier = LPDUCache.Identifier + "." + ((HALdsftcomLPDU) LPDUCache.DataType).RxStatus.Identifier;
            LPDURXStatusFrameRXStatusReg = LPDURXStatusIdentifier + ".FrameRXStatus_reg";
            LPDURXStatusFrameRXStatusBit = LPDURXStatusIdentifier + ".FrameRXStatus_bit";
         }

         function.LocalVariablesCollection.TryGetValue("nBuffer", out nBufferGetBufferNo);

         function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrlGetCtrlRef);

         Variable controlVaribaleForCycle = null;

         // take the first Cycle-RX-Variable found
         if (!accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject).Value)
         {
            // Only static LPDUs are searched for a cycle-rx-enable variable, and the loop stops at
            // the first dsftcom_cyc_rx_enable it finds. Dynamic LPDUs never get this guard.
            foreach (GlobalVariable controlVar in LPDUCache.ControlVariables)
            {
               EVariableType varType = controlVar.VariableType;
               if (varType == EVariableType.dsftcom_cyc_rx_enable)
               {
                  controlVaribaleForCycle = controlVar;
               }
               if (controlVaribaleForCycle != null)
               {
                  break;
               }
            }
         }

         // The guard brace opened here is closed at the very end of the method, under the same
         // condition.
         if (controlVaribaleForCycle != null)
         {
            GeneratedCodeLine = "if ( " + controlVaribaleForCycle.Identifier + " == 1 )";
            addCodeLine(GeneratedCodeLine, indentation);
            addCodeLine("{", indentation++);
         }


         // generate Status Initialization

         if (!(Boolean) accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject))
         {
            // Static frames reset the whole status register to not-received before the buffer
            // test. Dynamic frames clear only the Vce bit here and set not-received inside the
            // buffer-full branch.
            GeneratedCodeLine = LPDURXStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_NOT_RECEIVED + ";";
            addCodeLine(GeneratedCodeLine, indentation);
         }
         else
         {
            GeneratedCodeLine = LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Vce.Identifier + " = 0;";

            addCodeLine(GeneratedCodeLine, indentation);
         }


         // The buffer-full test chooses between the copy path and, for static frames only, the
         // empty-buffer path emitted near the end.
         GeneratedCodeLine = "if (DSFRAL_CHECK_RX_BUFFER_FULL( " + pCtrlGetCtrlRef + ", " + nBufferGetBufferNo + " ) == 1 )";
         addCodeLine(GeneratedCodeLine, indentation);
         addCodeLine("{", indentation++);
         if ((Boolean) accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject))
         {
            GeneratedCodeLine = LPDURXStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_NOT_RECEIVED + ";";
            addCodeLine(GeneratedCodeLine, indentation);
         }

         // IPDUVariables[0] is read directly, so the LPDU needs at least one IPDU here. The copy
         // mode below is decided from this first IPDU alone.
         FrameVariable firstIPDUCache = LPDUCache.IPDUVariables[0];
         IObjectBase firstIPDUFrame = firstIPDUCache.RelatedFrame;
         IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");
         // The two triggering types differ only in the fifth argument, 1 or 0. For the XCP case to
         // choose the DYN copy, both must avoid every type listed in the condition.
         EFrameTriggeringType TMStaticFrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(virtualCode.KMatrixData, firstIPDUFrame, firstIPDUCache,
            EFrameDirection.UNKNOWN, 1, accessorObj);
         EFrameTriggeringType TMDynamicFrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(virtualCode.KMatrixData, firstIPDUFrame, firstIPDUCache,
            EFrameDirection.UNKNOWN, 0, accessorObj);

         // The DYN copy with the configured payload length is chosen when the first IPDU has a
         // frame length getter, or when XCPMode is on, the frame is an XCP frame and neither
         // triggering type is FOURTH, SIXTEENTH, DOUBLE_SIXTEENTH, EIGHTH, QUAD or DOUBLE_EIGHTH.
         // Every other case uses the plain copy.
         if (firstIPDUCache.RelatedFrameLengthGet != null ||
             (XCPMode && FrameRelatedChecker.IsXCPFrame(firstIPDUFrame, accessorObj) &&
              TMStaticFrameTriggeringType != EFrameTriggeringType.FOURTH && TMStaticFrameTriggeringType != EFrameTriggeringType.SIXTEENTH &&
              TMStaticFrameTriggeringType != EFrameTriggeringType.DOUBLE_SIXTEENTH && TMStaticFrameTriggeringType != EFrameTriggeringType.EIGHTH &&
              TMStaticFrameTriggeringType != EFrameTriggeringType.QUAD && TMStaticFrameTriggeringType != EFrameTriggeringType.DOUBLE_EIGHTH &&
              TMDynamicFrameTriggeringType != EFrameTriggeringType.FOURTH && TMDynamicFrameTriggeringType != EFrameTriggeringType.SIXTEENTH &&
              TMDynamicFrameTriggeringType != EFrameTriggeringType.DOUBLE_SIXTEENTH && TMDynamicFrameTriggeringType != EFrameTriggeringType.EIGHTH &&
              TMDynamicFrameTriggeringType != EFrameTriggeringType.QUAD && TMDynamicFrameTriggeringType != EFrameTriggeringType.DOUBLE_EIGHTH))
         {
            String LPDUPayloadLength = Convert.ToString(accessorObj.KMatrixLPDUIfc.Data.PayloadLength.GetValue(ECULPDUObject).Value, Culture);
            GeneratedCodeLine = "if (DSFRAL_COPY_DYN_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrlGetCtrlRef + ", " + nBufferGetBufferNo + ", " + LPDUIdentifier + ", &" + LPDURXSlotStatusSpec + ", " +
                                LPDUPayloadLength + ", &" + LPDUDataLength + " ) == DSFRAL_NO_ERROR)";
            addCodeLine(GeneratedCodeLine, indentation);
         }
         else
         {
            GeneratedCodeLine = "if (DSFRAL_COPY_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrlGetCtrlRef + ", " + nBufferGetBufferNo + ", " + LPDUIdentifier + ", &" + LPDURXSlotStatusSpec + ", " +
                                LPDUDataLength + " ) == DSFRAL_NO_ERROR)";
            addCodeLine(GeneratedCodeLine, indentation);
         }
         addCodeLine("{", indentation++);

         // Inside a successful copy, the RX update flags are set only when the frame status check
         // returns false, through the generated '!' test. Any other result goes to the else branch
         // with invalid-frame handling.
         GeneratedCodeLine = "if ( !DSFRAL_CHECK_FRAME_STATUS_EXT( " + pCtrlGetCtrlRef + ", " + channelConstant + ", " + LPDURXSlotStatusSpec + ", &" + LPDURXStatusIdentifier + " ) )";
         addCodeLine(GeneratedCodeLine, indentation);
         addCodeLine("{", indentation++);

         foreach (FrameVariable IPDUCache in LPDUCache.IPDUVariables)
         {
            GlobalVariable updateFalgVar = null;
            GlobalVariable updateElseFlagVar = null;
            String updateFlag;
            FrameVariable TXF;

            // For a bidirectional IPDU, the twin frame owns the receive-side control variables and
            // the RxUpdate flag.
            if (IPDUCache.GlobalDirection == EDirection.BOTH)
            {
               TXF = IPDUCache.TwinFrame;
            }
            else
            {
               TXF = IPDUCache;
            }

            // When several variables of one type exist, the last one found is used.
            foreach (GlobalVariable receiveControlVariable in TXF.ControlVariables)
            {
               if (receiveControlVariable.VariableType == EVariableType.dsftcom_et_rx_enable)
               {
                  updateFalgVar = receiveControlVariable;
               }

               if (receiveControlVariable.VariableType == EVariableType.dsftcom_cyc_rx_enable)
               {
                  updateElseFlagVar = receiveControlVariable;
               }
            }

            // Example: an event-triggered enable alone gives 'upd = et;', a cyclic enable alone
            // gives 'upd = cyc;', and both give 'upd = et | cyc;'. The flag therefore takes the OR
            // of the enables present.
            updateFlag = TXF + "." + ((HALdsftcomFrame) TXF.DataType).RxUpdate;

            // If neither enable variable exists, no line is emitted for this PDU.
            if (updateFalgVar != null && updateElseFlagVar == null)
            {
               GeneratedCodeLine = updateFlag + " = " + updateFalgVar.Identifier + ";";
            }

            if (updateFalgVar == null && updateElseFlagVar != null)
            {
               GeneratedCodeLine = updateFlag + " = " + updateElseFlagVar.Identifier + ";";
            }

            if (updateFalgVar != null && updateElseFlagVar != null)
            {
               GeneratedCodeLine = updateFlag + " = " + updateFalgVar.Identifier + " | " + updateElseFlagVar.Identifier + ";";
            }

            if (updateFalgVar != null || updateElseFlagVar != null)
            {
               addCodeLine(GeneratedCodeLine, indentation);
            }
         }



         addCodeLine("}", indentation = indentation - 1);


         // Else of the frame status check: messages are marked not received, the invalid-frame
         // hook receives the Vce, Bviol, ContentError and SyntaxError bits, and the null-frame
         // counter is incremented when it exists.
         addCodeLine("else", indentation);
         addCodeLine("{", indentation++);
         // Must stay paired with the '} ' that is emitted under the same flag after this block,
         // because CheckBufferFullLPDU receives indentation by ref.
         if(dynamicHasNullFrameFlag)
         {
            FrameRelatedChecker.CheckBufferFullLPDU(addCodeLine, LPDUCache, LPDURXStatusFrameRXStatusBit, LPDURXStatusFrameRXStatusReg,ref indentation);
         }
         foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
         {
            if (frameVar.RelatedFrameMsgsStatusUpdate != null)
            {
               frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
            }
         }
         RealFrameRelatedAPIBuilder.GenerateCallEHFrameInvalid(virtualCode, addCodeLine, pCtrlGetCtrlRef.Identifier, nBufferGetBufferNo.Identifier,
            LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Vce.Identifier,
            LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Bviol.Identifier,
            LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).ContentError.Identifier,
            LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).SyntaxError.Identifier, indentation);


         Variable frameCount;
         // The null-frame counter code is emitted only if a variable with the computed identifier
         // exists in VariablesContainer and is also one of this LPDU's StatusVariables.
         if(virtualCode.VariablesContainer.TryGetValue(FrameRelatedChecker.GetNFrameCounterIdentifier(LPDUCache, virtualCode), out frameCount))
         {
            if (LPDUCache.StatusVariables.Contains(frameCount))
            {
               GeneratedCodeLine = "if ( " + LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).NullFrameRcv.Identifier + " )";
               addCodeLine(GeneratedCodeLine, indentation);
               addCodeLine("{", indentation++);
               GeneratedCodeLine = frameCount.Identifier + " += 1;";
               addCodeLine(GeneratedCodeLine, indentation);
               addCodeLine("}", indentation = indentation - 1);
             }
         }

         addCodeLine("}", indentation = indentation - 1);
         if(dynamicHasNullFrameFlag)
         {
            addCodeLine("} ", indentation = indentation - 1);
         }
         // Closes the successful-copy block. The else that follows, emitted only when some IPDU
         // has a status update call, marks a failed copy as an access error.
         addCodeLine("}", indentation = indentation - 1);

         // Computed once here and reused by the static empty-buffer branch below.
         Boolean updateStatusCounterExists = false;
         foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
         {
            if (frameVar.RelatedFrameMsgsStatusUpdate != null)
            {
               updateStatusCounterExists = true;
               break;
            }
         }
         if (updateStatusCounterExists)
         {
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);
            foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
            {
               if (frameVar.RelatedFrameMsgsStatusUpdate != null)
               {
                  frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");
               }
            }
            GeneratedCodeLine = LPDURXStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_ACCESS_ERROR + ";";
            addCodeLine(GeneratedCodeLine, indentation);
            addCodeLine("}", indentation = indentation - 1);
         }

         // Closes the buffer-full block.
         addCodeLine("}", indentation = indentation - 1);


         // Static frames only: for an empty buffer the copy is still called with length 0, so the
         // slot status is refreshed. The status check then runs unconditionally, followed by the
         // same invalid-frame and null-frame handling as above.
         if (!dynamicMode)
         {
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);

            GeneratedCodeLine = "if (DSFRAL_COPY_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrlGetCtrlRef + ", " + nBufferGetBufferNo + ", " + LPDUIdentifier + ", &" + LPDURXSlotStatusSpec + ", 0 ) == DSFRAL_NO_ERROR)";
            addCodeLine(GeneratedCodeLine, indentation);
            addCodeLine("{", indentation++);


            foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
            {
               if (frameVar.RelatedFrameMsgsStatusUpdate != null)
               {
                  frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
               }
            }
            GeneratedCodeLine = "DSFRAL_CHECK_FRAME_STATUS_EXT( " + pCtrlGetCtrlRef + ", " + channelConstant + ", " + LPDURXSlotStatusSpec + ", &" + LPDURXStatusIdentifier + " );";
            addCodeLine(GeneratedCodeLine, indentation);

            RealFrameRelatedAPIBuilder.GenerateCallEHFrameInvalid(virtualCode, addCodeLine, pCtrlGetCtrlRef.Identifier, nBufferGetBufferNo.Identifier,
               LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Vce.Identifier,
               LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Bviol.Identifier,
               LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).ContentError.Identifier,
               LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).SyntaxError.Identifier, indentation);


            if (virtualCode.VariablesContainer.TryGetValue(FrameRelatedChecker.GetNFrameCounterIdentifier(LPDUCache, virtualCode), out frameCount))
            {
               if (LPDUCache.StatusVariables.Contains(frameCount))
               {
                  GeneratedCodeLine = "if ( " + LPDURXStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).NullFrameRcv.Identifier + " )";
                  addCodeLine(GeneratedCodeLine, indentation);
                  addCodeLine("{", indentation++);
                  GeneratedCodeLine = frameCount.Identifier + " += 1;";
                  addCodeLine(GeneratedCodeLine, indentation);
                  addCodeLine("}", indentation = indentation - 1);
               }
            }


            addCodeLine("}", indentation = indentation - 1);


            // Failure of the zero-length copy gets access-error handling, as in the buffer-full
            // branch.
            if (updateStatusCounterExists)
            {
               addCodeLine("else", indentation);
               addCodeLine("{", indentation++);
               foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
               {
                  if (frameVar.RelatedFrameMsgsStatusUpdate != null)
                  {
                     frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");
                  }
                  GeneratedCodeLine = LPDURXStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_ACCESS_ERROR + ";";
                  addCodeLine(GeneratedCodeLine, indentation);
               }
               addCodeLine("}", indentation = indentation - 1);
            }

            addCodeLine("}", indentation = indentation - 1);
         }

         // Closes the cycle-rx-enable guard opened near the start, under the same condition.
         if (controlVaribaleForCycle != null)
         {
            addCodeLine("}", indentation = indentation - 1);
         }
      }

      #endregion

      #region  GetIPDUPositions

      /// <summary>
      /// Finds where an IPDU sits inside its LPDU. It takes the first absolutely scheduled timing
      /// shared by the IPDU's ECU frame and the LPDU's ECU LPDU, and reads the update bit position,
      /// byte position and endianness from it. Without such a timing the defaults stay: position 0,
      /// update bit -1 and little endian. The -1 tells GenerateIPDUFromLPDUUnpack that there is no
      /// update bit.
      /// </summary>
      private static void GetIPDUPositions(IKMatrixData kMatrixData, LPDUVariable LPDUCache, FrameVariable IPDUCache, out UInt16 IPDUPosition, out Int16 IPDUUpdateBitPosition,
      out EEndianessType IPDUEndianness, BDASAccessors accessorObj)
      {
         IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");

         IObjectBase BusCfgLPDUObject = LPDUCache.RelatedLPDU;
         IObjectBase ECULPDUObject = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(BusCfgLPDUObject).First();
         IObjectBase BusCfgFrameObject = IPDUCache.RelatedFrame;
         IObjectBase ECUFrameObject = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(BusCfgFrameObject).First();

         IPDUUpdateBitPosition = -1;
         IPDUPosition = 0;
         IPDUEndianness = EEndianessType.LittleEndian;

         foreach (IObjectBase ECUFrameAbsTiming in accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(ECUFrameObject))
         {
            if (accessorObj.KMatrixLPDUIfc.Relations.IsParentOfKMatrixAbsolutelyScheduledTiming.Children(ECULPDUObject).Contains(ECUFrameAbsTiming))
            {
               IPDUUpdateBitPosition = Convert.ToInt16(accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUUpdateBitPosition.GetValue(ECUFrameAbsTiming).Value, Culture);
               IPDUPosition = Convert.ToUInt16(accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUPosition.GetValue(ECUFrameAbsTiming).Value, Culture);
               IPDUEndianness = accessorObj.KMatrixAbsolutelyScheduledTimingIfc.Data.PDUEndianess.GetValue(ECUFrameAbsTiming).Value;
               UInt32 payloadLength = Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(ECUFrameObject), Culture); // in bytes
               // The byte position is corrected in bits against the frame payload size in bits,
               // then truncated back to bytes. Example: position 3 gives 24 bits, and a corrected
               // 24 gives 3 again. A corrected 27 would also give 3, because of integer division.
               UInt32 fromPositionInBits = Convert.ToUInt32(IPDUPosition * 8);
               RealFrameRelatedAPIBuilder.CorrectPDUStartBitPosition(kMatrixData, ref fromPositionInBits, payloadLength * 8, IPDUEndianness, accessorObj);
               IPDUPosition = Convert.ToUInt16(fromPositionInBits / 8);
               break;
            }
         }
      }

      #endregion

      #region  GenerateIPDUFromLPDUUnpack

      /// <summary>
      /// Emits the extraction of one IPDU from its LPDU's data. The steps are the PDU update bit,
      /// the payload copy at the IPDU's byte offset, the multiplexer switch code if there is one,
      /// and then either status and CRC handling or the XCP receive part. The IPDU's direction
      /// alone decides whether twin names are used, and in that case both the LPDU names and the
      /// IPDU names come from the twins.
      /// </summary>
      internal static void GenerateIPDUFromLPDUUnpack(IKMatrixData kMatrixData, AddCodeLine addCodeLine, LPDUVariable LPDUCache, FrameVariable IPDUCache, UInt16 IPDUPosition,
      Int16 IPDUUpdateBitPosition, EEndianessType IPDUEndianness, Int32 indentation, Boolean XCPMode, BDASAccessors accessorObj)
      {
         IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");
         IObjectBase ksystem = kMatrixData.Entities.Cluster.TopNodes.First();

         // The bit counting policy of the first cluster node decides whether the update bit
         // position needs converting.
         EBitCountingPolicyType bcp = accessorObj.KMatrixClusterIfc.Data.BitCountingPolicy.GetValue(ksystem).Value;

         String LPDUIdentifier, IPDUIdentifier, IPDULengthIdentifier, IPDUUpdateIdentifier, IPDURawStatusIdentifier, IPDUSwitchCode;
         String GeneratedCodeLine;

         String fromPosition = IPDUPosition.ToString(Culture);

         if (IPDUCache.GlobalDirection == EDirection.BOTH)
         {
            LPDUIdentifier = LPDUCache.TwinLPDU.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).Data.Identifier;
            IPDUIdentifier = IPDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.TwinFrame.DataType ).Data.Identifier;
            IPDULengthIdentifier = IPDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.TwinFrame.DataType ).PayloadLength.Identifier;
            IPDUUpdateIdentifier = IPDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.TwinFrame.DataType ).PDUUpdate.Identifier;
            IPDURawStatusIdentifier = IPDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.TwinFrame.DataType ).RawStatus.Identifier;
            IPDUSwitchCode = IPDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.TwinFrame.DataType ).SwitchCode.Identifier;
         }
         else
         {
            LPDUIdentifier = LPDUCache.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data.Identifier;
            IPDUIdentifier = IPDUCache.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.DataType ).Data.Identifier;
            IPDULengthIdentifier = IPDUCache.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.DataType ).PayloadLength.Identifier;
            IPDUUpdateIdentifier = IPDUCache.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.DataType ).PDUUpdate.Identifier;
            IPDURawStatusIdentifier = IPDUCache.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.DataType ).RawStatus.Identifier;
            IPDUSwitchCode = IPDUCache.Identifier + "." + ( (HALdsftcomFrame) IPDUCache.DataType ).SwitchCode.Identifier;
         }


         // With an update bit present, a scoped UInt8 nData receives one bit, unpacked
         // little-endian at that position from the LPDU data, and is copied into PDUUpdate. The
         // surrounding braces limit nData to this block, so the multiplexer block below can
         // declare its own nData.
         if (IPDUUpdateBitPosition != -1)
         {
            if (bcp == EBitCountingPolicyType.SAWTOOTH)
            {
               IPDUUpdateBitPosition = Convert.ToInt16(RealSignalDataTypeRelatedBuilder.ConvertSawtoothVSMonotone(Convert.ToUInt32(IPDUUpdateBitPosition)));
            }
            String UpdateBitPosition = IPDUUpdateBitPosition.ToString(Culture);

            addCodeLine("{", indentation++);

            BasicDataType genericDataTypeUInt8 = new BasicDataType("UInt8", 8);
            Variable variableNData = new Variable(genericDataTypeUInt8, "nData", 0);

            GeneratedCodeLine = variableNData.GetDeclarationString() + ";";
            addCodeLine(GeneratedCodeLine, indentation);

            GeneratedCodeLine = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE(" + LPDUIdentifier + ", " + variableNData + ", " + UpdateBitPosition + ", " + 1 + ");";
            addCodeLine(GeneratedCodeLine, indentation);

            GeneratedCodeLine = IPDUUpdateIdentifier + " = " + variableNData + ";";
            addCodeLine(GeneratedCodeLine, indentation);


            addCodeLine("}", indentation = indentation - 1);
         }
         else
         {
            // Without an update bit, the PDU is always treated as updated.
            GeneratedCodeLine = IPDUUpdateIdentifier + " = 1;";
            addCodeLine(GeneratedCodeLine, indentation);
         }

         // IgnoreUpdateBit defaults to true when the frame attribute is unset, so the update-bit
         // guard below is emitted only when the attribute is explicitly false.
         Boolean IgnoreUpdateBit = true;
         Boolean? newIgnoreUpdateBit = accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(IPDUCache.RelatedFrame);
         if (newIgnoreUpdateBit != null)
         {
            newIgnoreUpdateBit = accessorObj.BusCfgFrameIfc.Data.IgnoreUpdateBit.GetValue(IPDUCache.RelatedFrame);
            IgnoreUpdateBit = Convert.ToBoolean(newIgnoreUpdateBit.Value);
         }
         if (!IgnoreUpdateBit)
         {
            GeneratedCodeLine = "if ( " + IPDUUpdateIdentifier + " == 1 )";
            addCodeLine(GeneratedCodeLine, indentation);
            addCodeLine("{", indentation++);
         }

         // Copies IPDU-length bytes starting fromPosition bytes into the LPDU data. Example:
         // position 4 emits 'memcpy( <ipdu data>, (UInt8*)((UInt8*)<lpdu data> + 4), <ipdu
         // length>);'.
         String IPDUData = IPDUIdentifier;
         GeneratedCodeLine = "memcpy( ";
         GeneratedCodeLine = GeneratedCodeLine + IPDUData + ", ";
         GeneratedCodeLine = GeneratedCodeLine + "(UInt8*)((UInt8*)" + LPDUIdentifier + " + " + fromPosition + "), " + IPDULengthIdentifier + ");";


         addCodeLine(GeneratedCodeLine, indentation);

         IObjectBase ECUTarget = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(IPDUCache.RelatedFrame).First();


         // Only the first multiplexer of the ECU frame is used. Its switch value is unpacked from
         // the IPDU data after the payload copy above, not from the LPDU data.
         if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ECUTarget).Count() > 0)
         {
            // fetch the multiplexor value from the container
            IObjectBase ECUTargetMultiplexer = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(ECUTarget).First();


            EEndianessType Endianess = accessorObj.KMatrixFrameMultiplexerIfc.Data.Endianess.GetValue(ECUTargetMultiplexer).Value;


            UInt32 MultiplexerLength = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(ECUTargetMultiplexer).Value);

            String MultiplexerLengthText = accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(ECUTargetMultiplexer).ToString();
            String MultiplexerValue = "nData";
            // The start bit is corrected for the multiplexer's length and endianness before it is
            // emitted. The length is emitted from the attribute's text form.
            UInt32 MultiplexerStartBit = Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.BitPosition.GetValue(ECUTargetMultiplexer).ToString(), Culture);
            RealFrameRelatedAPIBuilder.CorrectStartBitPosition(kMatrixData, ref MultiplexerStartBit, MultiplexerLength, Endianess, accessorObj);
            String MultiplexerStartBitText = MultiplexerStartBitText = MultiplexerStartBit.ToString();


            addCodeLine("{", indentation++);

            // The declared type is the smallest that holds the multiplexer length: up to 8 bits
            // gives UInt8, 9 to 16 bits gives UInt16, and more gives UInt32. Example: a 12-bit
            // multiplexer gets UInt16.
            if (MultiplexerLength > 16)
            {
               GeneratedCodeLine = "UInt32 " + MultiplexerValue + " = 0;";
               addCodeLine(GeneratedCodeLine, indentation);
            }
            else
            {
               if (MultiplexerLength > 8)
               {
                  GeneratedCodeLine = "UInt16 " + MultiplexerValue + " = 0;";
                  addCodeLine(GeneratedCodeLine, indentation);
               }
               else
               {
                  GeneratedCodeLine = "UInt8 " + MultiplexerValue + " = 0;";
                  addCodeLine(GeneratedCodeLine, indentation);
               }
            }
            // generate native due unpacking
            if (Endianess == EEndianessType.LittleEndian)
            {
               GeneratedCodeLine = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( " + IPDUIdentifier + ", " + MultiplexerValue + ", " + MultiplexerStartBitText + ", " + MultiplexerLengthText + " );";
            }
            else
            {
               GeneratedCodeLine = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHEBE( " + IPDUIdentifier + ", " + MultiplexerValue + ", " + MultiplexerStartBitText + ", " + MultiplexerLengthText + " );";
            }

            addCodeLine(GeneratedCodeLine, indentation);

            // The switch code is always stored as UInt32, whatever width nData had.
            GeneratedCodeLine = IPDUSwitchCode + " = (UInt32)" + MultiplexerValue + ";";
            addCodeLine(GeneratedCodeLine, indentation);

            addCodeLine("}", indentation = indentation - 1);
         }


         // When XCPMode is off, or the frame is not an XCP frame, the emitted code gets the RX
         // status update call, a raw status of OK and the CRC receive code. XCP frames in XCP mode
         // get only the XCP receive part, which takes indentation by ref.
         if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(IPDUCache.RelatedFrame, accessorObj))
         {
            IPDUCache.RelatedFrameMsgsRXStatusUpdate.GenerateCall(addCodeLine, indentation, null);

            GeneratedCodeLine = IPDURawStatusIdentifier + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_OK + ";";
            addCodeLine(GeneratedCodeLine, indentation);
            RealCRCRelatedBuilder.GenerateCRCRXFunction(addCodeLine, indentation, IPDUCache, accessorObj);
         } else
         {
            RealXCPRelatedBuilder.GenerateXCPRXPart(addCodeLine,IPDUCache, ref indentation, accessorObj);            
         }

         // Closes the update-bit guard, under the same IgnoreUpdateBit condition that opened it.
         if (!IgnoreUpdateBit)
         {
            addCodeLine("}", indentation = indentation - 1);
         }
      }

      #endregion

      #region  GenerateLPDUUnpackProIPDU

      /// <summary>
      /// Emits, for each IPDU of an LPDU, a guarded block. The block merges the LPDU status into
      /// the IPDU status, unpacks the IPDU when its RX update flag is set, and unpacks the
      /// function's input signals. unpackSignalsOnly skips the status and payload part and leaves
      /// only the signals.
      /// </summary>
      private static void GenerateLPDUUnpackProIPDU(IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComTaskAPI function,
      LPDUVariable LPDUCache, Boolean unpackSignalsOnly, Int32 indentation, Boolean XCPMode, Boolean unpackOnlyInternalPDUs, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;

         foreach (FrameVariable PDUCache in LPDUCache.IPDUVariables)
         {
            GlobalVariable updateControlVariable = null;
            GlobalVariable updateElseControlVariable = null;
            Boolean CreateAccessConditionDecision = false;
            Boolean CreateAccessConditionDecisionElse = false;
            Boolean thenORelse = false;

            // With unpackOnlyInternalPDUs set, only receive-direction IPDUs that have a twin frame
            // are processed. Every other IPDU is skipped entirely, braces included.
            if (!unpackOnlyInternalPDUs || ( unpackOnlyInternalPDUs && PDUCache.GlobalDirection == EDirection.RECEIVE && PDUCache.TwinFrame != null ))
            {


               EFrameTriggeringType TMStaticFrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(virtualCode.KMatrixData, PDUCache.RelatedFrame, PDUCache,
                  EFrameDirection.UNKNOWN, 1, accessorObj);
               EFrameTriggeringType TMDynamicFrameTriggeringType = FrameRelatedChecker.GetTMSpecificFrameTriggeringType(virtualCode.KMatrixData, PDUCache.RelatedFrame, PDUCache,
                  EFrameDirection.UNKNOWN, 0, accessorObj);


               // Both switches test the same two triggering types, so for one IPDU either every
               // enable variable selects the combined '||' form or each selects its own if.
               // DOUBLE, DOUBLE_FOURTH, DOUBLE_EIGHTH and EIGHTH lead to the combined form when
               // found in either triggering type.
               foreach (GlobalVariable controlVariable in PDUCache.ControlVariables)
               {
                  switch (controlVariable.VariableType)
                  {
                     case EVariableType.dsftcom_cyc_rx_enable:

                        switch (TMStaticFrameTriggeringType)
                        {
                           case EFrameTriggeringType.DOUBLE:
                           case EFrameTriggeringType.DOUBLE_FOURTH:
                           case EFrameTriggeringType.DOUBLE_EIGHTH:
                           case EFrameTriggeringType.EIGHTH:
                              {
                                 updateControlVariable = controlVariable;
                                 thenORelse = true;
                                 break;
                              }
                           default:
                              {
                                 switch (TMDynamicFrameTriggeringType)
                                 {
                                    case EFrameTriggeringType.DOUBLE:
                                    case EFrameTriggeringType.DOUBLE_FOURTH:
                                    case EFrameTriggeringType.DOUBLE_EIGHTH:
                                    case EFrameTriggeringType.EIGHTH:
                                       {
                                          updateControlVariable = controlVariable;
                                          thenORelse = true;
                                          break;
                                       }
                                    default:
                                       {
                                          updateControlVariable = controlVariable;
                                          CreateAccessConditionDecision = true;
                                          break;
                                       }
                                 }
                                 break;
                              }
                        }


                        break;
                     case EVariableType.dsftcom_et_rx_enable:
                        switch (TMStaticFrameTriggeringType)
                        {
                           case EFrameTriggeringType.DOUBLE:
                           case EFrameTriggeringType.DOUBLE_FOURTH:
                           case EFrameTriggeringType.DOUBLE_EIGHTH:
                           case EFrameTriggeringType.EIGHTH:
                              {
                                 updateElseControlVariable = controlVariable;
                                 thenORelse = true;
                                 break;
                              }
                           default:
                              {
                                 switch (TMDynamicFrameTriggeringType)
                                 {
                                    case EFrameTriggeringType.DOUBLE:
                                    case EFrameTriggeringType.DOUBLE_FOURTH:
                                    case EFrameTriggeringType.DOUBLE_EIGHTH:
                                    case EFrameTriggeringType.EIGHTH:
                                       {
                                          updateElseControlVariable = controlVariable;
                                          thenORelse = true;
                                          break;
                                       }
                                    default:
                                       {
                                          updateElseControlVariable = controlVariable;
                                          CreateAccessConditionDecisionElse = true;
                                          break;
                                       }
                                 }
                                 break;
                              }
                        }
                        break;
                  }
               }



               // When both separate flags are set, the two ifs are emitted back to back without
               // braces, so in the generated code the second if is the body of the first and both
               // variables must be 1. With no enable variable at all, no condition is emitted and
               // the block below runs unconditionally.
               if (CreateAccessConditionDecision)
               {
                  GeneratedCodeLine = "if ( " + updateControlVariable.Identifier + " == 1 )";
                  addCodeLine(GeneratedCodeLine, indentation);
               }

               if (CreateAccessConditionDecisionElse)
               {
                  GeneratedCodeLine = "if ( " + updateElseControlVariable.Identifier + " == 1 )";
                  addCodeLine(GeneratedCodeLine, indentation);
               }

               // The combined condition spans two lines. The postfix ++ indents the continuation
               // line, and the postfix -- restores the depth afterwards.
               if (thenORelse)
               {
                  GeneratedCodeLine = "if ( " + updateElseControlVariable.Identifier + " == 1 ||";
                  addCodeLine(GeneratedCodeLine, indentation++);
                  GeneratedCodeLine = updateControlVariable.Identifier + " == 1 )";
                  addCodeLine(GeneratedCodeLine, indentation--);
               }

               addCodeLine("{", indentation++);

               // IPDUs that are not in the function's input frame cache still get their braces,
               // but nothing inside them.
               if (function.RelatedInFrameCache.Contains(PDUCache))
               {


                  if (!unpackSignalsOnly)
                  {
                     String LPDUStatus, LPDUStatusFrameRXStatusReg;
                     if (LPDUCache.GlobalDirection == EDirection.BOTH)
                     {
                        LPDUStatus = LPDUCache.TwinLPDU.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).RxStatus.Identifier;
                        LPDUStatusFrameRXStatusReg = LPDUStatus + ".FrameRXStatus_reg";
                     }
                     else
                     {
                        LPDUStatus = LPDUCache.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.Identifier;
                        LPDUStatusFrameRXStatusReg = LPDUStatus + ".FrameRXStatus_reg";
                     }

                     String IPDUUpdateFlag, IPDURXCounter, IPDURxStatus, IPDURxStatusFrameRXStatusReg, IPDURxStatusFrameRXStatusBit;
                     if (PDUCache.GlobalDirection == EDirection.BOTH)
                     {
                        IPDUUpdateFlag = PDUCache.TwinFrame + "." + ( (HALdsftcomFrame) PDUCache.TwinFrame.DataType ).RxUpdate;
                        IPDURXCounter = PDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) PDUCache.TwinFrame.DataType ).RxCounter.Identifier;
                        IPDURxStatus = PDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) PDUCache.TwinFrame.DataType ).RxStatus.Identifier;
                     }
                     else
                     {
                        IPDUUpdateFlag = PDUCache + "." + ( (HALdsftcomFrame) PDUCache.DataType ).RxUpdate;
                        IPDURXCounter = PDUCache.Identifier + "." + ( (HALdsftcomFrame) PDUCache.DataType ).RxCounter.Identifier;
                        IPDURxStatus = PDUCache.Identifier + "." + ( (HALdsftcomFrame) PDUCache.DataType ).RxStatus.Identifier;
                     }

                     IPDURxStatusFrameRXStatusReg = IPDURxStatus + ".FrameRXStatus_reg";
                     IPDURxStatusFrameRXStatusBit = IPDURxStatus + ".FrameRXStatus_bit";

                     // C operator precedence makes this '(ipdu & 0x00000040) | lpdu'. Of the old
                     // IPDU status only the 0x00000040 bit survives, and all LPDU status bits are
                     // merged in.
                     GeneratedCodeLine = IPDURxStatusFrameRXStatusReg + " = " + IPDURxStatusFrameRXStatusReg + " & 0x00000040" + " | " + LPDUStatusFrameRXStatusReg + ";";
                     addCodeLine(GeneratedCodeLine, indentation);

                     if (PDUCache.GlobalDirection == EDirection.BOTH)
                     {
                        IPDURxStatus = PDUCache.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) PDUCache.TwinFrame.DataType ).RxStatus.Identifier;
                        IPDURxStatusFrameRXStatusReg = IPDURxStatus + ".FrameRXStatus_reg";
                     }
                     else
                     {
                        IPDURxStatus = PDUCache.Identifier + "." + ( (HALdsftcomFrame) PDUCache.DataType ).RxStatus.Identifier;
                        IPDURxStatusFrameRXStatusReg = IPDURxStatus + ".FrameRXStatus_reg";
                     }

                     // Encode RX Status informations...


                     Variable IPDUNullFrameIndicator;
                     Variable IPDUFrameRXStatusErrorStatus;

                     if (PDUCache.GlobalDirection == EDirection.BOTH)
                     {
                        IPDUFrameRXStatusErrorStatus = PDUCache.TwinFrame.RelatedRXFrameErrorStatusVariable;
                        IPDUNullFrameIndicator = PDUCache.TwinFrame.RelatedRXNullFrameIndicatorVariable;
                     }
                     else
                     {
                        IPDUFrameRXStatusErrorStatus = PDUCache.RelatedRXFrameErrorStatusVariable;
                        IPDUNullFrameIndicator = PDUCache.RelatedRXNullFrameIndicatorVariable;
                     }

                     // The null-frame indicator receives the masked status shifted right by 17
                     // bits. The line is emitted only if such an indicator variable exists.
                     if (IPDUNullFrameIndicator != null)
                     {
                        GeneratedCodeLine = IPDUNullFrameIndicator + " = ((" + IPDURxStatusFrameRXStatusReg + " & " + EHALdsftcomRxFrameStatus.DSFTCOM_NULL_FRAME_RECEIVED + ") >> 17);";
                        addCodeLine(GeneratedCodeLine, indentation);
                     }

                     // The RX counter is incremented whenever the Vce bit of the IPDU status is
                     // set, independently of the update flag.
                     GeneratedCodeLine = "if ( " + IPDURxStatusFrameRXStatusBit + "." + ( (HALdsflexrayFrameRXStatus) ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.DataType ).Vce.Identifier +
                                         " )";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("{", indentation++);
                     GeneratedCodeLine = IPDURXCounter + " += 1;";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("}", indentation = indentation - 1);



                     // The update flag is cleared before unpacking, so each setting of the flag
                     // leads to exactly one unpack of the payload.
                     GeneratedCodeLine = "if ( " + IPDUUpdateFlag + " == 1 )";
                     addCodeLine(GeneratedCodeLine, indentation);

                     addCodeLine("{", indentation++);
                     GeneratedCodeLine = IPDUUpdateFlag + " = 0;";
                     addCodeLine(GeneratedCodeLine, indentation);

                     UInt16 IPDUPosition;
                     Int16 IPDUUpdateBitPosition;
                     EEndianessType IPDUEndianness;

                     GetIPDUPositions(kMatrixData, LPDUCache, PDUCache, out IPDUPosition, out IPDUUpdateBitPosition, out IPDUEndianness, accessorObj);
                     GenerateIPDUFromLPDUUnpack(kMatrixData, addCodeLine, LPDUCache, PDUCache, IPDUPosition, IPDUUpdateBitPosition, IPDUEndianness, indentation, XCPMode, accessorObj);
                     addCodeLine("}", indentation = indentation - 1);

                     // The error status variable receives the lower 16 bits of the IPDU status
                     // register.
                     if (IPDUFrameRXStatusErrorStatus != null)
                     {
                        GeneratedCodeLine = IPDUFrameRXStatusErrorStatus + " = " + IPDURxStatusFrameRXStatusReg + " & 0x0000ffff;";
                        addCodeLine(GeneratedCodeLine, indentation);
                     }

                  }


                  // LPDUSignals holds all non-null signal instances of the frame, so
                  // HILSignalIsUsedMultipleTimes can compare each signal against the whole frame
                  // before its unpack code is emitted.
                  List<IObjectBase> LPDUSignals = new List<IObjectBase>();
                  foreach (IObjectBase signal in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(PDUCache.RelatedFrame))
                  {
                      if (signal != null)
                      {
                          LPDUSignals.Add(signal);
                      }
                  }

                  // Only signals also listed among the function's input signal instances are
                  // unpacked. This runs whether or not unpackSignalsOnly is set.
                  foreach (IObjectBase LPDUSignal in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(PDUCache.RelatedFrame))
                  {
                      if (function.RelatedInSignalInstance.Contains(LPDUSignal))
                      {
                          Boolean createSignalValueCollector = DataStructureAnalyzer.HILSignalIsUsedMultipleTimes(LPDUSignals, LPDUSignal, accessorObj);

                          RealFrameRelatedAPIBuilder.GenerateSignalUnpack(virtualCode, addCodeLine, LPDUSignal, function, PDUCache, indentation, true, createSignalValueCollector, accessorObj);
                      }
                  }

               }
               addCodeLine("}", indentation = indentation - 1);
            }
         }
      }


      /// <summary>
      /// Emits the receive code for every input LPDU of the function, each inside its cycle test.
      /// For each LPDU it chooses one of three paths from the flags of the function's input frame
      /// cache: reading from a controller buffer, copying from an internal twin LPDU, or unpacking
      /// signals only.
      /// </summary>
      private static void GenerateRXPart(IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, Variable CycleLo, Variable CycleHi, AddCodeLine addCodeLine,
      FTComTaskAPI function, Object taskChainCounterValue, Int32 indentation, Boolean XCPMode, BDASAccessors accessorObj)
      {
         String GeneratedCodeLine;
         IObjectBase BusCfgLPDUObject = null;
         IObjectBase relatedTask;
         IObjectBase ECULPDUObject;
         Variable nBufferGetBufferNo, pCtrlGetCtrlRef;

         relatedTask = function.relatedTask;

         function.LocalVariablesCollection.TryGetValue("nBuffer", out nBufferGetBufferNo);
         function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrlGetCtrlRef);

         IFormatProvider Culture = CultureInfo.GetCultureInfo("en-US");

         foreach (LPDUVariable LPDUCache in function.RelatedInLPDUCache)
         {
            Boolean createLPDURXDecision = true;
            // Same counter filter as on the TX side: with a value, an LPDU that has IPDUs is kept
            // only if one of its IPDUs carries that value.
            if (taskChainCounterValue != null)
            {
               if (LPDUCache.IPDUVariables.Count > 0)
               {
                  createLPDURXDecision = false;
                  foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                  {
                     if (frameVar.RelatedTaskChainCounterValue.ContainsKey(function.RelatedTaskChainCounter.Identifier) &&
                            frameVar.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier] == (UInt32)taskChainCounterValue)
                     {
                         createLPDURXDecision = true;
                     }
                  }
               }
            }
            
            if (createLPDURXDecision)
            {
               BusCfgLPDUObject = LPDUCache.RelatedLPDU;
               ECULPDUObject = accessorObj.BusCfgLPDUIfc.Relations.ECULPDURef.Children(BusCfgLPDUObject).First();
               // Same cycle test as for TX, '(cycleLo - base) % repetition == 0', but with the RX
               // base cycle.
               GeneratedCodeLine = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetRXBCToCompare(accessorObj.KMatrixLPDUIfc.Relations.IsParentOfKMatrixFrame.Children(ECULPDUObject).First(), relatedTask, accessorObj) + ") % " +
                                   Convert.ToUInt32(accessorObj.KMatrixLPDUIfc.Data.CycleRepetition.GetValue(ECULPDUObject).Value, Culture) + " == 0)";
               addCodeLine(GeneratedCodeLine, indentation);
               addCodeLine("{", indentation++);
               Int32 positionInCache = -1;
               IObjectBase BusCfgFrameObject = null;
               // positionInCache ends at the first cached IPDU whose CopyBufferToFrameCache flag
               // is false, or else at the last cached IPDU, so the buffer path is taken only when
               // every cached IPDU has the flag. Example: flags true, false, true stop at the
               // second IPDU, and the buffer path is skipped.
               foreach (FrameVariable PDUCache in LPDUCache.IPDUVariables)
               {
                  if (function.RelatedInFrameCache.Contains(PDUCache))
                  {
                     positionInCache = function.RelatedInFrameCache.IndexOf(PDUCache);
                     BusCfgFrameObject = PDUCache.RelatedFrame;
                     if (!function.CopyBufferToFrameCache[positionInCache])
                     {
                        break;
                     }
                  }
               }

               if (function.CopyBufferToFrameCache[positionInCache])
               {
                  // The controller chain comes first. Its trailing else block is the fallback when
                  // no controller is normal-active, and it ends by setting pCtrl to NULL so the
                  // fetch below is skipped.
                  Boolean anelse = GenerateLPDUCCRXAssignment(addCodeLine, function, LPDUCache, indentation, accessorObj);
                  if (anelse)
                  {
                     addCodeLine("else", indentation);
                  }
                  addCodeLine("{", indentation++);
                  // For internally received frames, the fallback copies the local twin LPDU when
                  // its update flag is set and marks the status VCE_OK. Static frames also get an
                  // else that marks messages not received and the slot empty.
                  if (FrameRelatedChecker.IsFrameInternalReceived(BusCfgFrameObject, virtualCode.BusCfgData, accessorObj))
                  {
                     String LPDUIdentifier, LPDULocalCopyIdentifier, LPDULocalCopyLengthIdentifier, LPDULocalCopyUpdateIdentifier, LPDULocalCopyStatusIdentifier,
                        LPDULocalCopyStatusFrameRXStatusReg;
                     // A receive LPDU copies from its twin into itself. An LPDU in any other
                     // direction copies from itself into the twin. Length, update flag and status
                     // are always taken from the destination side.
                     if (LPDUCache.GlobalDirection == EDirection.RECEIVE)
                     {
                        LPDUIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data;
                        LPDULocalCopyIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data;
                        LPDULocalCopyLengthIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).PayloadLength;
                        LPDULocalCopyUpdateIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxUpdate;
                        LPDULocalCopyStatusIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.Identifier;
                        LPDULocalCopyStatusFrameRXStatusReg = LPDULocalCopyStatusIdentifier + ".FrameRXStatus_reg";
                     }
                     else
                     {
                        LPDUIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).Data;
                        LPDULocalCopyIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data;
                        LPDULocalCopyLengthIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).PayloadLength;
                        LPDULocalCopyUpdateIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).RxUpdate;
                        LPDULocalCopyStatusIdentifier = LPDUCache.TwinLPDU.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).RxStatus.Identifier;
                        LPDULocalCopyStatusFrameRXStatusReg = LPDULocalCopyStatusIdentifier + ".FrameRXStatus_reg";
                     }

                     GeneratedCodeLine = "if ( " + LPDULocalCopyUpdateIdentifier + " == 1 )";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("{", indentation++);
                     GeneratedCodeLine = LPDULocalCopyUpdateIdentifier + " = 0;";
                     addCodeLine(GeneratedCodeLine, indentation);
                     GeneratedCodeLine = "memcpy( ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDUIdentifier + ", ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDULocalCopyIdentifier + ", ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDULocalCopyLengthIdentifier + ");";
                     addCodeLine(GeneratedCodeLine, indentation);
                     GeneratedCodeLine = LPDULocalCopyStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("}", indentation = indentation - 1);

                     Boolean dynamicMode = (Boolean) accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject);
                     if (!dynamicMode)
                     {
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);

                        foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                        {
                           if (frameVar.RelatedFrameMsgsStatusUpdate != null)
                           {
                              frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
                           }
                        }

                        GeneratedCodeLine = LPDULocalCopyStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_EMPTY_SLOT + ";";
                        addCodeLine(GeneratedCodeLine, indentation);
                        addCodeLine("}", indentation = indentation - 1);
                     }
                  }
                  else
                  {
                     // The frame is not received internally and no controller is normal-active, so
                     // messages are set to access error and the LPDU status to CC not
                     // synchronized.
                     String LPDURXStatusIdentifier, LPDURXStatusFrameRXStatusReg;
                     LPDURXStatusIdentifier = LPDUCache.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.Identifier;
                     LPDURXStatusFrameRXStatusReg = LPDURXStatusIdentifier + ".FrameRXStatus_reg";

                     foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                     {
                        if (frameVar.RelatedFrameMsgsStatusUpdate != null)
                        {
                           frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");
                        }
                     }

                     GeneratedCodeLine = LPDURXStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_CC_NOT_SYNCHRONIZED + ";";
                     addCodeLine(GeneratedCodeLine, indentation);
                  }

                  GeneratedCodeLine = pCtrlGetCtrlRef + " = NULL;";
                  addCodeLine(GeneratedCodeLine, indentation);
                  addCodeLine("}", indentation = indentation - 1);



                  // An empty line is emitted, then the fetch guarded by pCtrl, which is NULL only
                  // after the fallback has run.
                  addCodeLine("", indentation);
                  addCodeLine("if ( " + pCtrlGetCtrlRef + " != NULL )", indentation);
                  addCodeLine("{", indentation++);
                  GenerateLPDUFetchFromBuffer(virtualCode, addCodeLine, function, LPDUCache, indentation, XCPMode, accessorObj);
                  addCodeLine("}", indentation = indentation - 1);



                  // Full unpack, with status and payload, for every IPDU of the LPDU after the
                  // fetch.
                  GenerateLPDUUnpackProIPDU(kMatrixData, virtualCode, addCodeLine, function, LPDUCache, false, indentation, XCPMode, false, accessorObj);
               }
               else if (function.CopyInternalFrameCache[positionInCache])
               {
                  // Internal-copy path, taken when the buffer flag is false and
                  // CopyInternalFrameCache is set at the same position. Without a twin LPDU,
                  // nothing is emitted inside the cycle block.
                  if (LPDUCache.TwinLPDU != null)
                  {
                     Boolean incPosSet = false;
                     String LPDUIdentifier, LPDUTwinLPDUIdentifier, LPDUTwinLPDULengthIdentifier, LPDULengthIdentifier, LPDUTwinLPDUUpdateIdentifier;
                     String LPDULocalCopyStatusIdentifier, PDUUpdateIdentifier, LPDULocalCopyStatusFrameRXStatusReg;

                     // For a bidirectional LPDU, the twin LPDU is the copy destination and this
                     // LPDU is the source. Otherwise the roles swap. The update flag, the status
                     // and incPosSet are always taken from the destination side.
                     if (LPDUCache.GlobalDirection == EDirection.BOTH)
                     {
                        LPDUIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).Data;
                        LPDUTwinLPDUIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data;
                        LPDUTwinLPDULengthIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).PayloadLength;
                        LPDULengthIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).PayloadLength;
                        LPDUTwinLPDUUpdateIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).RxUpdate;

                        if (LPDUCache.TwinLPDU.IPDUVariables[0].RelatedFrameLengthGet != null)
                        {
                           incPosSet = true;
                        }
                        LPDULocalCopyStatusIdentifier = LPDUCache.TwinLPDU.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).RxStatus.Identifier;
                        LPDULocalCopyStatusFrameRXStatusReg = LPDULocalCopyStatusIdentifier + ".FrameRXStatus_reg";
                     }
                     else
                     {
                        LPDUIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).Data;
                        LPDUTwinLPDUIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).Data;
                        LPDUTwinLPDULengthIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).PayloadLength;
                        LPDULengthIdentifier = LPDUCache.TwinLPDU + "." + ( (HALdsftcomLPDU) LPDUCache.TwinLPDU.DataType ).PayloadLength;
                        LPDUTwinLPDUUpdateIdentifier = LPDUCache + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxUpdate;

                        if (LPDUCache.IPDUVariables[0].RelatedFrameLengthGet != null)
                        {
                           incPosSet = true;
                        }
                        LPDULocalCopyStatusIdentifier = LPDUCache.Identifier + "." + ( (HALdsftcomLPDU) LPDUCache.DataType ).RxStatus.Identifier;
                        LPDULocalCopyStatusFrameRXStatusReg = LPDULocalCopyStatusIdentifier + ".FrameRXStatus_reg";
                     }

                     // Emitted unconditionally, before the update-flag test, so every PDUUpdate
                     // reads 0 when no new copy arrives.
                     foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                     {
                        if (frameVar.GlobalDirection == EDirection.BOTH)
                        {
                           PDUUpdateIdentifier = frameVar.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) frameVar.TwinFrame.DataType ).PDUUpdate.Identifier;
                        }
                        else
                        {
                           PDUUpdateIdentifier = frameVar.Identifier + "." + ( (HALdsftcomFrame) frameVar.DataType ).PDUUpdate.Identifier;
                        }
                        GeneratedCodeLine = PDUUpdateIdentifier + " = 0;";
                        addCodeLine(GeneratedCodeLine, indentation);
                     }
                     GeneratedCodeLine = "if ( " + LPDUTwinLPDUUpdateIdentifier + " == 1 )";
                     addCodeLine(GeneratedCodeLine, indentation);
                     addCodeLine("{", indentation++);
                     GeneratedCodeLine = LPDUTwinLPDUUpdateIdentifier + " = 0;";
                     addCodeLine(GeneratedCodeLine, indentation);
                     // Example: a source length of 7 sets the destination length to 7 + 7 % 2 = 8,
                     // and 8 bytes are copied. A length of 6 stays 6.
                     if (incPosSet)
                     {
                        // The length is rounded up to an even count before the memcpy and set
                        // again afterwards. These two emitted lines must stay paired around the copy.
                        GeneratedCodeLine = LPDUTwinLPDULengthIdentifier + " = " + LPDULengthIdentifier + " + " + LPDULengthIdentifier + " % 2;";
                        addCodeLine(GeneratedCodeLine, indentation);
                     }
                     GeneratedCodeLine = "memcpy( ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDUIdentifier + ", ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDUTwinLPDUIdentifier + ", ";
                     GeneratedCodeLine = GeneratedCodeLine + LPDUTwinLPDULengthIdentifier + ");";
                     addCodeLine(GeneratedCodeLine, indentation);
                     if (incPosSet)
                     {
                        GeneratedCodeLine = LPDUTwinLPDULengthIdentifier + " = " + LPDULengthIdentifier + " + " + LPDULengthIdentifier + " % 2;";
                        addCodeLine(GeneratedCodeLine, indentation);
                     }
                     GeneratedCodeLine = LPDULocalCopyStatusFrameRXStatusReg + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
                     addCodeLine(GeneratedCodeLine, indentation);
                     // The unpack restricted to internal IPDUs (receive direction with a twin
                     // frame) runs only inside the update-flag block, so nothing is unpacked
                     // without a new copy.
                     GenerateLPDUUnpackProIPDU(kMatrixData, virtualCode, addCodeLine, function, LPDUCache, false, indentation, XCPMode, true, accessorObj);

                     addCodeLine("}", indentation = indentation - 1);
                     // Static LPDUs get an else for a missing copy. Each internal IPDU is marked
                     // not received and its status register set to empty slot, and its error
                     // status variable, if present, receives the lower 16 bits of that register.
                     Boolean dynamicFlag = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(ECULPDUObject).Value;
                     if (dynamicFlag == false)
                     {
                        addCodeLine("else", indentation);
                        addCodeLine("{", indentation++);

                        // Attach some code for internal null frame support
                        Variable nframeIndicator;


                        foreach (FrameVariable frameVar in LPDUCache.IPDUVariables)
                        {
                           if (frameVar.GlobalDirection == EDirection.RECEIVE && frameVar.TwinFrame != null)
                           {
                              if (frameVar.RelatedFrameMsgsStatusUpdate != null)
                              {
                                 frameVar.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
                              }

                              nframeIndicator = null;
                              // flags already ends with the semicolon that completes the
                              // assignment emitted below.
                              String flags = "";
                              if (frameVar.GlobalDirection == EDirection.BOTH)
                              {
                                 GeneratedCodeLine = frameVar.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) frameVar.TwinFrame.DataType ).RxStatus.Identifier + ".FrameRXStatus_reg = " +
                                                     EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_EMPTY_SLOT + ";";
                                 addCodeLine(GeneratedCodeLine, indentation);
                                 nframeIndicator = frameVar.TwinFrame.RelatedRXFrameErrorStatusVariable;
                                 flags = frameVar.TwinFrame.Identifier + "." + ( (HALdsftcomFrame) frameVar.TwinFrame.DataType ).RxStatus.Identifier +
                                         ".FrameRXStatus_reg  & 0x0000ffff;";
                              }
                              else
                              {
                                 GeneratedCodeLine = frameVar.Identifier + "." + ( (HALdsftcomFrame) frameVar.DataType ).RxStatus.Identifier + ".FrameRXStatus_reg = " +
                                                     EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_EMPTY_SLOT + ";";
                                 addCodeLine(GeneratedCodeLine, indentation);
                                 nframeIndicator = frameVar.RelatedRXFrameErrorStatusVariable;
                                 flags = frameVar.Identifier + "." + ( (HALdsftcomFrame) frameVar.DataType ).RxStatus.Identifier + ".FrameRXStatus_reg  & 0x0000ffff;";
                              }
                              if (nframeIndicator != null)
                              {
                                 GeneratedCodeLine = nframeIndicator + " = " + flags;
                                 addCodeLine(GeneratedCodeLine, indentation);
                              }
                           }
                        }
                        addCodeLine("}", indentation = indentation - 1);
                     }
                  }
               }
               else
               {
                  // With neither copy flag set, only the function's input signals are unpacked,
                  // without any status or payload handling.
                  GenerateLPDUUnpackProIPDU(kMatrixData, virtualCode, addCodeLine, function, LPDUCache, true, indentation, XCPMode, false, accessorObj);
               }
            }
            // Closes the cycle-test block opened for this LPDU, under the same condition.
            if (createLPDURXDecision)
            {
               addCodeLine("}", indentation = indentation - 1);
            }
         }
      }

      #endregion
    }
}
