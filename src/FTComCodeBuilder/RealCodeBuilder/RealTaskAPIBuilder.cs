/*
 * Generates C source text for the body of a FlexRay communication task function, handing each line
 * with its indentation to the AddCodeLine callback. GenerateFTComTaskAPIBody is the single
 * internal entry: it reads the current cycle counter into locals, emits the transmit section, then
 * the receive section, and finally increments the task chain counter when one exists. The transmit
 * path runs GenerateTXPart, GenerateTXPartProECU, then the cyclic, event and cyclic-event
 * builders, all of which end in GenerateSendFrame. The receive path runs GenerateRXPart and the
 * cyclic, event and mixed receive builders, all of which end in GenerateReceiveFrame with its
 * controller assignment, buffer fetch and unpacking. Model data comes from BDASAccessors relations
 * and from FrameVariable caches. Braces are emitted as text, so every helper that opens a block
 * either closes it or returns the deeper indentation through ref for its caller to close.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
    using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
    using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
    using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
    using TorneTec.DataAccessInterface;
    using TorneTec.Hbc.Data;
    
    using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
    using IBusCfgAbstractPortData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgAbstractPortData;
	using IBusCfgAbstractPortRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgAbstractPortRelations;
    using IBusCfgClusterData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgClusterData;
    using IIBusCfgFrameIfc = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgFrameIfc;
    using IObjectBase = TorneTec.Hbc.Data.IObjectBase;
    
	using IKMatrixAbstractFrameData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixAbstractFrameData;
    using IKMatrixAbstractFrameRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixAbstractFrameRelations;
    using IKMatrixClusterData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixClusterData;
    using IKMatrixFrameData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameData;
    using IKMatrixFrameIfc = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameIfc;
    using IKMatrixFrameMultiplexerIfc = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameMultiplexerIfc;
    using IKMatrixFrameRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameRelations;
    using IKMatrixLPDUIfc = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixLPDUIfc;
    using IKMatrixSignaInstanceRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixSignaInstanceRelations;
    using IKMatrixSubFrameIfc = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixSubFrameIfc;
    using IKMatrixSubFrameRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixSubFrameRelations;
    using IBusCfgCcBufferData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgCcBufferData;
    using IBusCfgCcBufferRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgCcBufferRelations;
    using IBusCfgCommunicationControllerData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgCommunicationControllerData;
    using IBusCfgCommunicationTaskData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgCommunicationTaskData;
    using IBusCfgEcuData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgEcuData;
    using IBusCfgFrameData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgFrameData;
    using IBusCfgFrameRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgFrameRelations;
    using IBusCfgHIFFrameData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgHIFFrameData;
    using IBusCfgHIFFrameRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgHIFFrameRelations;
    using IBusCfgInPortData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgInPortData;
    using IBusCfgInPortRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgInPortRelations;
    using IBusCfgSignalData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgSignalData;
    using IBusCfgSignalInstanceData = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgSignalInstanceData;
    using IBusCfgSignalInstanceRelations = torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgSignalInstanceRelations;

	/// <summary>
	/// Stateless static builder: everything it needs arrives as arguments, and its only output is
	/// the lines passed to addCodeLine. Indentation is an int threaded through the calls. Some
	/// helpers take it by ref because they deliberately leave a C block open for the caller to
	/// close, so the opening and closing braces can sit in different methods.
	/// </summary>
	internal static class RealTaskAPIBuilder
    {
        #region Internal Methods

        /// <summary>
        /// Builds the whole task function body. When the function has a task chain counter and its
        /// frame caches carry counter values, the TX and RX code is split into one "if ( counter ==
        /// value )" block per distinct value. Otherwise each section is emitted once with a null
        /// counter value, which disables all counter filtering further down. The counter increment
        /// is emitted last, so TX and RX code in one call compare against the same counter value.
        /// </summary>
        internal static void GenerateFTComTaskAPIBody(IBusCfgData busCfgData, IKMatrixData kMatrixData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComTaskAPI function, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
            String str;

            VirtualFTComCode.Function function2;
            VirtualFTComCode.Variable curr_cycle_lo_value, curr_cycle_hi_value;

            // Holds the distinct task chain counter values found on the frame caches, as boxed
            // UInt32. The list is filled and sorted once for the out frames and again for the in
            // frames, and is cleared before each use.
            ArrayList clusterCycleLength = new ArrayList();

            VirtualFTComCode.Variable temp64_specialVariable; function.LocalVariablesCollection.TryGetValue("temp64", out temp64_specialVariable);

            // TryGetValue leaves curr_cycle_lo_value null when the function declares no such
            // local. No read line is emitted then, and the null reference is still passed on to
            // the TX and RX generators as the low cycle variable.
            if (function.LocalVariablesCollection.TryGetValue("curr_cycle_lo_value", out curr_cycle_lo_value))
            {
                // The multi-bus check picks between two HAL getters. The cluster-specific getter
                // takes the identifier of a cluster cycle global variable as its argument, while
                // the single-bus getter is called with no argument.
                if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(((IAbstractBusEntity)busCfgData.Entities.Root).TopNodes.First(), accessorObj))
                {
                    String clusterCycle_Variable = null;

                    // Takes the first global variable whose data type is HALdsflexrayClusterCycle.
                    // If no global matches, clusterCycle_Variable stays null and GetCallString
                    // receives null.
                    foreach (VirtualFTComCode.Variable globalVariable in function.GlobalVariablesCollection.Values)
                    {
                        if (globalVariable.DataType is HALdsflexrayClusterCycle)
                        {
                            clusterCycle_Variable = globalVariable.Identifier;
                            break;
                        }
                    }

                    // The HAL element is looked up by its key in virtualCode.HALElements and cast
                    // to Function. The key must be present there and must map to a Function,
                    // otherwise the lookup or the cast fails.
                    function2 = (VirtualFTComCode.Function)virtualCode.HALElements["DSFRAL_GET_CLUSTER_CYCLE_VALUE_LO"];
                    str = curr_cycle_lo_value.Identifier + " = " + function2.GetCallString(clusterCycle_Variable);
                }
                else
                {
                    function2 = (VirtualFTComCode.Function)virtualCode.HALElements["DSFRAL_GET_CYCLE_VALUE_LO"];
                    str = curr_cycle_lo_value.Identifier + " = " + function2.GetCallString(null);
                }

                // The cycle values are read once, at the top of the body, before any TX or RX
                // code, so every later cycle comparison in the generated function works on the
                // same snapshot.
                addCodeLine(str, indentation);
            }

            // Same pattern as the low part: an optional local, a choice between the
            // cluster-specific and the plain HAL getter, and one assignment line.
            if (function.LocalVariablesCollection.TryGetValue("curr_cycle_hi_value", out curr_cycle_hi_value))
            {
                if (DataStructureAnalyzer.IsConfigurationPreparedForMultipleBussesOnCN(((IAbstractBusEntity)busCfgData.Entities.Root).TopNodes.First(), accessorObj))
                {
                    String clusterCycle_Variable = null;

                    foreach (VirtualFTComCode.Variable globalVariable in function.GlobalVariablesCollection.Values)
                    {
                        if (globalVariable.DataType is HALdsflexrayClusterCycle)
                        {
                            clusterCycle_Variable = globalVariable.Identifier;
                            break;
                        }
                    }

                    function2 = (VirtualFTComCode.Function)virtualCode.HALElements["DSFRAL_GET_CLUSTER_CYCLE_VALUE_HI"];
                    str = curr_cycle_hi_value.Identifier + " = " + function2.GetCallString(clusterCycle_Variable);
                }
                else
                {
                    function2 = (VirtualFTComCode.Function)virtualCode.HALElements["DSFRAL_GET_CYCLE_VALUE_HI"];
                    str = curr_cycle_hi_value.Identifier + " = " + function2.GetCallString(null);
                }

                addCodeLine(str, indentation);
            }

            clusterCycleLength.Clear();

            // Collects the counter value of each out frame cache without duplicates. For example,
            // frames with values 2, 0 and 2 give the list [0, 2]. The indexer needs every out
            // frame cache to hold an entry keyed by this counter's identifier.
            if (null != function.RelatedTaskChainCounter)
            {
                foreach (FrameVariable outFrameCache in function.RelatedOutFrameCache)
                {
                    UInt32 numberOfCalls = outFrameCache.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier];

                    if (!clusterCycleLength.Contains(numberOfCalls))
                        clusterCycleLength.Add(numberOfCalls);
                }
            }

            // Sorting makes the per-value blocks appear in ascending order. With values [0, 2] the
            // output is "if ( ctr == 0 ) { TX for 0 }" followed by "if ( ctr == 2 ) { TX for 2 }".
            if (clusterCycleLength.Count > 0)
            {
                clusterCycleLength.Sort();

                foreach (UInt32 clusterCycleValue in clusterCycleLength)
                {
                    str = "if ( " + function.RelatedTaskChainCounter.Identifier + " == " + clusterCycleValue.ToString() + " )";

                    addCodeLine(str, indentation);
                    // The post-increment writes the brace at the outer level and indents the block
                    // content one level deeper. The pre-decrement on the closing brace restores
                    // the level before the brace is written.
                    addCodeLine("{", indentation++);

                    // The UInt32 is boxed into the Object parameter taskChainCounterValue. The
                    // helpers unbox it with a (UInt32) cast, so it has to stay a boxed UInt32.
                    GenerateTXPart(busCfgData, virtualCode, curr_cycle_lo_value, curr_cycle_hi_value, addCodeLine, function, clusterCycleValue, indentation, XCPMode, accessorObj);

                    addCodeLine("}", --indentation);
                }
            }
            else
            {
                // Passing null means there is no counter filtering:
                // AtLeastOneFrameWithAssignedTaskChainCounterValueExists returns true for null,
                // and the per-frame counter checks are skipped.
                GenerateTXPart(busCfgData, virtualCode, curr_cycle_lo_value, curr_cycle_hi_value, addCodeLine, function, null, indentation, XCPMode, accessorObj);
            }

            clusterCycleLength.Clear();

            if (null != function.RelatedTaskChainCounter)
            {
                // Same collection for the in frame caches. Each of them must also hold an entry
                // for the counter identifier.
                foreach (FrameVariable inFrameCache in function.RelatedInFrameCache)
                {
                    UInt32 numberOfCalls = inFrameCache.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier];

                    if (!clusterCycleLength.Contains(numberOfCalls))
                        clusterCycleLength.Add(numberOfCalls);
                }
            }

            if (clusterCycleLength.Count > 0)
            {
                clusterCycleLength.Sort();

                foreach (UInt32 clusterCycleValue in clusterCycleLength)
                {
                    str = "if ( " + function.RelatedTaskChainCounter.Identifier + " == " + clusterCycleValue.ToString() + " )";

                    addCodeLine(str, indentation);
                    addCodeLine("{", indentation++);

                    GenerateRXPart(virtualCode, curr_cycle_lo_value, curr_cycle_hi_value, addCodeLine, function, clusterCycleValue, indentation, XCPMode, accessorObj);

                    addCodeLine("}", --indentation);
                }
            }
            else
            {
                // Without counter values the whole RX section is emitted once, unguarded by any
                // counter comparison.
                GenerateRXPart(virtualCode, curr_cycle_lo_value, curr_cycle_hi_value, addCodeLine, function, null, indentation, XCPMode, accessorObj);
            }

            // The increment is emitted after both sections. Within one run of the generated
            // function the TX and RX blocks therefore see the same value, and the next run sees it
            // raised by one.
            if (function.RelatedTaskChainCounter != null)
            {
                str = function.RelatedTaskChainCounter.Identifier + " += 1;";
                addCodeLine(str, indentation);
            }
        }



        #endregion
        #region Private Methods


        /// <summary>
        /// Appends to relatedFrameCaches every frame cache from functionRelatedFrameCaches whose
        /// ControlVariables contain controlVariable. Input order is kept, and a frame cache is
        /// added only once even if several of its control variables compare equal.
        /// </summary>
        private static void CollectTaskChainCorresponingFrames(VirtualFTComCode.Variable controlVariable,
			IList<FrameVariable> functionRelatedFrameCaches, IList<FrameVariable> relatedFrameCaches )
		{
			foreach (FrameVariable functionRelatedFrameCache in functionRelatedFrameCaches)
			{
                foreach (GlobalVariable controlVar in functionRelatedFrameCache.ControlVariables)
                {
					// The Contains check on the output list prevents duplicates when the same
					// frame cache matches more than once.
					if ( controlVar == controlVariable && !relatedFrameCaches.Contains(functionRelatedFrameCache) )
					{
						relatedFrameCaches.Add( functionRelatedFrameCache );
					}
                }
			}
		}


		/// <summary>
		/// Decides whether a control variable guards at least one frame under the given counter
		/// value. With a null value the answer is always true. Otherwise the frames of the given
		/// direction that carry controlVariable are collected, and the result is true as soon as
		/// one of them is assigned exactly this counter value.
		/// </summary>
		private static bool AtLeastOneFrameWithAssignedTaskChainCounterValueExists(VirtualFTComCode.Variable controlVariable,
			VirtualFTComCode.EDirection direction, FTComTaskAPI function, VirtualFTComCode.Variable taskChainCounter, Object taskChainCounterValue, BDASAccessors accessorObj )
		{
            bool foundFrame = false;

			if ( taskChainCounterValue != null )
			{
				IList<FrameVariable> relatedFrameCaches = new List<FrameVariable>();

				// Only SEND and RECEIVE fill the list. Any other direction leaves it empty, so the
				// method returns false.
				if ( direction == VirtualFTComCode.EDirection.SEND )
				{
					CollectTaskChainCorresponingFrames( controlVariable, function.RelatedOutFrameCache, relatedFrameCaches );
				}
				if ( direction == VirtualFTComCode.EDirection.RECEIVE )
				{
					CollectTaskChainCorresponingFrames( controlVariable, function.RelatedInFrameCache, relatedFrameCaches );
				}

                foreach (FrameVariable frameCache in relatedFrameCaches)
				{
                    // Frames without an entry for this counter identifier are skipped by
                    // ContainsKey. The (UInt32) cast unboxes the value and requires it to be a
                    // boxed UInt32.
                    if ( frameCache.RelatedTaskChainCounterValue.ContainsKey( taskChainCounter.Identifier ) &&
                        frameCache.RelatedTaskChainCounterValue[taskChainCounter.Identifier] == (UInt32)taskChainCounterValue )
					{
                        foundFrame = true;
                        break;
					} 
				}
			}
			else
			{
				// A null counter value disables filtering, so every control variable counts as
				// having a frame.
				foundFrame = true;
			}

			return foundFrame;

		}

		
		/********************************************************************************************************************/
		/*******************************             TASK API                      ******************************************/
		/********************************************************************************************************************/
		
/************************************* Help Tx - Functions  ***********************************************/       
		/*
			This function generates the TX Part for the send process
		*/
        private static void GenerateSendFrame(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FrameVariable frameCache, FTComTaskAPI function, ref int indentation, VirtualFTComCode.Variable xcp_commit, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // Emits the code that copies one out frame cache into its controller buffer, commits
            // it and unlocks the buffer. The First() calls need each bus configuration frame to
            // have a KMatrix frame, a CC buffer and a controller. The output always contains one
            // more opening brace than closing brace, and indentation comes back one level deeper
            // through ref, so each caller must emit the matching closing brace.
            IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IObjectBase relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();
            IObjectBase relatedCommunicationTask = function.relatedTask;
            IObjectBase relatedBusCfgCcBuffer = accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(relatedBusCfgFrame).First();
            IObjectBase relatedBusCfgCommController = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(relatedBusCfgCcBuffer).First();
            // RelatedCCVariables is keyed by the controller's short name. The identifier found
            // there is the controller argument in every DSFRAL macro emitted below.
            String cc_Variable = frameCache.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(relatedBusCfgCommController)].Identifier;

            String str;

            // The buffer number becomes a decimal literal in the generated macro calls. For
            // example, buffer 12 turns into the argument "12".
            UInt32 bufferIndex = (UInt32)accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(relatedBusCfgCcBuffer);
            String msgBufferIndex_Variable = bufferIndex.ToString();

            String frameData_Variable, frameLength_Variable;

            // Builds member access paths of the form "cache.member" from the HALdsftcomFrame
            // layout. They name the payload array and the payload length passed to the copy
            // macros.
            frameData_Variable      = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).Data.Identifier;
            frameLength_Variable    = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength.Identifier;

             // Selects the guard around the send. A non-null xcp_commit tests that flag, together
             // with CommitEnable when a software enable exists. Otherwise a software enable alone
             // tests CommitEnable. With neither there is no guard. The closing brace at the end
             // uses the same condition.
             if (xcp_commit != null)
             {
                 if (frameCache.RelatedFrameSWEnable != null)
                 {
                     str = "if ( " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).CommitEnable.Identifier + " == 1 &&";
                     // The condition spans two lines. The ++ and -- place the second line one
                     // level deeper as a continuation, then the brace returns to the original
                     // level.
                     addCodeLine(str, indentation++);
                     str = xcp_commit + " == 1 )";
                     addCodeLine(str, indentation--);
                     addCodeLine("{", indentation++);
                 }
                 else
                 {
                     str = "if ( " + xcp_commit + " == 1 )";
                     addCodeLine(str, indentation);
                     addCodeLine("{", indentation++);
                 }
             }
             else if (frameCache.RelatedFrameSWEnable != null)
             {
                 // With a manipulation control variable, the generated code copies CommitEnable
                 // into a local FrameCommitEnable. The manipulation function is then called with
                 // the addresses of the control variable and of that local, and the local is
                 // tested, so the manipulation result, not the raw flag, decides the send.
                 if (frameCache.RelatedTXFrameEnableManipulationControlVariable != null)
                 {
                     VirtualFTComCode.BasicDataType uint32DataType = (VirtualFTComCode.BasicDataType)virtualCode.HALElements["UInt32"];
                     VirtualFTComCode.Variable frameCommitVariable = new VirtualFTComCode.Variable(uint32DataType, "FrameCommitEnable", 0);
                     addCodeLine(frameCommitVariable.GetDeclarationString() + ";" , indentation);

                     str = frameCommitVariable + " = " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CommitEnable.Identifier + ";";
                     addCodeLine(str, indentation);

                     VirtualFTComCode.ManipulationControlVariable controlVariable = frameCache.RelatedTXFrameEnableManipulationControlVariable;
					 VirtualFTComCode.ManipulationDataVariable dataVariable = (VirtualFTComCode.ManipulationDataVariable)frameCache.RelatedTXFrameEnableManipulationDataVariable;
                     VirtualFTComCode.DataManipulationAPI manipulationFunction = dataVariable.RelatedManipulationAPIFunction;
                     String srcAddressIndentifier = "&" + controlVariable.Identifier;
                     String destAddressIndentifier = "&" + frameCommitVariable.Identifier;

                     manipulationFunction.GenerateCall(addCodeLine, indentation, srcAddressIndentifier, destAddressIndentifier);

                     str = "if( " + frameCommitVariable + " != 0 )";
                     addCodeLine(str, indentation);
                 }
                 else
                 {
                     str = "if ( " + frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).CommitEnable.Identifier + " == 1 )";
                     addCodeLine(str, indentation);
                 }
                 addCodeLine("{", indentation++);
             }

            // XCP frames in XCP mode skip the pack call, the raw-access TX hook and the CRC TX
            // step. For every other frame these run in this order before the buffer copy.
            if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
            {
                frameCache.RelatedFramePack.GenerateCall(addCodeLine, indentation, null);

                RealRawAccessRelatedBuilder.GenerateRAWTXFunction(addCodeLine, indentation, frameCache);

                RealCRCRelatedBuilder.GenerateCRCTXFunction( virtualCode, addCodeLine, indentation, frameCache, accessorObj );
            }

            // ADHOC and MIXED triggering use the plain copy macro. All other triggering types use
            // the dynamic copy macro, which also takes the slot id and is preceded by a
            // consistency check.
            if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.ADHOC ||
                (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.MIXED))
            {
                // This brace is the one left open for the caller. The commit and unlock lines
                // below are written inside it.
                addCodeLine("{", indentation++);

                // The KMatrix frame short name is appended as a trailing C comment, so each copy
                // call in the output can be traced back to its frame.
                str = "DSFRAL_COPY_FRAME_CACHE_TO_CNI_BUFFER( " + cc_Variable + ", " +
                                                                  msgBufferIndex_Variable + ", " +
                                                                  frameData_Variable + ", " +
                                                                  frameLength_Variable + " ); /* " +
                                                                  accessorObj.KMatrixShortNameAccessor.GetValue(relatedKMatrixFrame) + " */";

                addCodeLine(str, indentation);
            }
            else
            {
                String slotId_Variable;
                // The slot id is read from the KMatrix frame, cast to Int32 and written as a
                // decimal literal.
                Int32 kMatrix_SlotId = (Int32)accessorObj.KMatrixFrameIfc.Data.SlotId.GetValue(relatedKMatrixFrame);

                slotId_Variable = kMatrix_SlotId.ToString();

                if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                {
                    // The consistency check is emitted before the open brace and only for frames
                    // that are not XCP frames in XCP mode.
                    RealChecksBuilder.GenerateConsistencyCheck(virtualCode, addCodeLine, cc_Variable, msgBufferIndex_Variable, indentation);
                }

                addCodeLine("{", indentation++);
            
                str = "DSFRAL_COPY_DYN_FRAME_CACHE_TO_CNI_BUFFER( " + cc_Variable + ", " +
                                                                      msgBufferIndex_Variable + ", " +
                                                                      frameData_Variable + ", " +
                                                                      slotId_Variable + ", " +                                                  
                                                                      frameLength_Variable + " ); /* " +
                                                                      accessorObj.KMatrixShortNameAccessor.GetValue(relatedKMatrixFrame) + " */";

                addCodeLine(str, indentation);
            }

            // Commit and unlock are emitted after the copy in both branches, using the same
            // controller and buffer literals as the copy macro.
            str = "DSFRAL_COMMIT_BUFFER(" + cc_Variable + ", " +
                                            msgBufferIndex_Variable + ")";

            addCodeLine(str, indentation);

            str = "DSFRAL_UNLOCK_BUFFER(" + cc_Variable + ", " +
                                            msgBufferIndex_Variable + ")";
            addCodeLine(str, indentation);

             // Closes the guard opened at the top under the same condition. The block opened
             // before the copy stays open.
             if (xcp_commit != null || frameCache.RelatedFrameSWEnable != null)
             {
                 addCodeLine("}", --indentation);
             }

        }

/************************************* Cyclic Tx - Functions  ****************************************/		        
		/********************************************************************************************************************/
		/*                                             Cyclic Tx                                                            */
		/********************************************************************************************************************/
				
		private static void GenerateDynamicCyclicCountersCheck(IKMatrixData kMatrixData, IBusCfgData busCfgData, AddCodeLine addCodeLine, FrameVariable frameCache, FTComTaskAPI function, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, ref int indentation, BDASAccessors accessorObj )
        {
			// Emits a due check for a cyclic frame: the stored next cycle, held as a hi and lo
			// pair in the cache, must be at or before the current cycle, and FrameEnable must be
			// non-zero. Inside the check, the stored next cycle is moved forward by the frame's
			// repetition expressed in cycles. The block opened for the check is never closed here
			// on either exit, so indentation returns one level deeper through ref.
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
            IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IObjectBase relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();
            // The cluster is the first top node of the bus configuration cluster entities. GdCycle
            // is read from it further down.
            IObjectBase cluster = ((IAbstractBusEntity)busCfgData.Entities.Cluster).TopNodes.First();
            
			String str;

			VirtualFTComCode.BasicDataType uint32DataType = new VirtualFTComCode.BasicDataType("UInt32", 32);
            // The generated code declares a local FrameEnable and loads it from the cache's Enable
            // member. The optional manipulation call below can overwrite it before it is tested.
            VirtualFTComCode.Variable frameEnableVariable = new VirtualFTComCode.Variable(uint32DataType, "FrameEnable", 0);

			addCodeLine( frameEnableVariable.GetDeclarationString() + ";", indentation );

            str = frameEnableVariable + " = " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).Enable.Identifier + ";";
			addCodeLine( str, indentation );

			// The manipulation function receives the addresses of the control variable and of the
			// FrameEnable local, so it can replace the enable value used in the due check.
			if (frameCache.RelatedTXFrameEnableManipulationControlVariable != null)
            {
                VirtualFTComCode.ManipulationControlVariable controlVariable = frameCache.RelatedTXFrameEnableManipulationControlVariable;
                VirtualFTComCode.ManipulationDataVariable dataVariable = (VirtualFTComCode.ManipulationDataVariable)frameCache.RelatedTXFrameEnableManipulationDataVariable;
                VirtualFTComCode.DataManipulationAPI manipulationFunction = dataVariable.RelatedManipulationAPIFunction;
                String srcAddressIndentifier = "&" + controlVariable.Identifier;
                String destAddressIndentifier = "&" + frameEnableVariable.Identifier;

                manipulationFunction.GenerateCall(addCodeLine, indentation, srcAddressIndentifier, destAddressIndentifier);
            }

            // The condition is due when hi is lower, or when hi is equal and lo is not greater.
            // For example, stored (3, 10) against current (3, 12) is due, while stored (4, 0)
            // against current (3, 63) is not.
            str = "if ( ( " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleHiValue.Identifier + " < " + CycleHi.Identifier + " ||";

			addCodeLine( str, indentation );
			// The +3 aligns the continuation lines under the opening "if". The inner line is
			// written one level deeper again, and the -3 below restores the base level for the
			// brace.
			indentation += 3;

            str = " ( " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleHiValue.Identifier + " == " + CycleHi.Identifier + " &&";
			addCodeLine( str, indentation++ );

            str = " " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleLoValue.Identifier + " <= " + CycleLo.Identifier + " ) ) &&";
			addCodeLine( str, indentation-- );

            str = frameEnableVariable.Identifier + " != 0 ) ";
			addCodeLine( str, indentation ); 

			indentation = indentation - 3;
			
			addCodeLine( "{", indentation++ );

			// The cycle length is GdCycle divided by 1000. It is the unit in which repeating time
			// ranges are expressed as cycle counts below.
			Double cycleDuration = accessorObj.KMatrixClusterIfc.Data.GdCycle.GetValue(cluster).Value / 1000;

			// Multiplexed frames get their advance step per subframe from a switch on the current
			// switch code. This path returns early and never reaches the frame-level computation
			// below.
			if ( FrameRelatedChecker.GetFrameTriggeringType_WoT(kMatrixData, relatedKMatrixFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.MULTIPLEXED ||
					FrameRelatedChecker.GetFrameTriggeringType_WoT(kMatrixData, relatedKMatrixFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_MULTIPLEXED )
			{
				if ( accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).Count() > 0 )
				{
					IObjectBase relatedKMatrixMuxFrame = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).First();

					String switchCode_Variable = "nData";

					UInt32 muxLength = System.Convert.ToUInt32( accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(relatedKMatrixMuxFrame), usFormatInfo );
					String srcSwitch_Variable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).SwitchCode.Identifier;

					String variableType;

					// The width of the nData local follows the multiplexer length in bits. For
					// example, 4 gives UInt8, 12 gives UInt16 and 20 gives UInt32.
					if ( muxLength > 16 )
						variableType = "UInt32";
					else if ( muxLength > 8 )
						variableType = "UInt16";
					else
						variableType = "UInt8";

					str = variableType + " " + switchCode_Variable + ";";
					addCodeLine( str, indentation );

					// The switch code stored in the cache is copied into nData. The switch below
					// reads nData, so an override can take effect without touching the cache.
					str = switchCode_Variable + " = (" + variableType + ")" + srcSwitch_Variable + ";";
					addCodeLine( str, indentation );
                    

                    // With a TX frame-enable manipulation whose data type has a constant switch
                    // code, the generated code replaces nData with that constant. This happens
                    // only when the source switch is 1 and the constant frame enable is non-zero.
                    if (frameCache.RelatedTXFrameEnableManipulationControlVariable != null &&
                       ((dsftcomFrameEnableManipulationData)frameCache.RelatedTXFrameEnableManipulationDataVariable.DataType).ConstantSwitchCode != null)
					{                        
                        str = "if (" + RealDataManipulationLayerBuilder.GetSourceSwitchIdentifier(frameCache.RelatedTXFrameEnableManipulationControlVariable, ".") + " == 1 &&";
                        addCodeLine(str, indentation++);
                        str = RealDataManipulationLayerBuilder.GetConstantFrameEnableIdentifier(frameCache.RelatedTXFrameEnableManipulationDataVariable, ".") + " != 0)";
                        addCodeLine(str, indentation--);
                        addCodeLine("{", indentation++);

						str = switchCode_Variable + " = (" + variableType + ")" + 
													RealDataManipulationLayerBuilder.GetConstantFrameEnableMuxSwitchIdentifier(frameCache.RelatedTXFrameEnableManipulationDataVariable, ".") + ";";
						addCodeLine( str, indentation );
											
						addCodeLine("}", --indentation);
					}

					// Only subframes whose triggering is CYCLIC, CYCLIC_EVENT or MIXED_CYCLIC get
					// a case. A switch code without a case leaves the stored next cycle unchanged.
					str = "switch(" + switchCode_Variable + ")";
					addCodeLine( str, indentation );
					addCodeLine( "{", indentation++ );

					foreach ( IObjectBase kMatrixSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(relatedKMatrixMuxFrame) )
                    {
                        if ((FrameRelatedChecker.GetFrameTriggeringType_WoT(kMatrixData, kMatrixSubFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC) ||
                            (FrameRelatedChecker.GetFrameTriggeringType_WoT(kMatrixData, kMatrixSubFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_EVENT) ||
                            (FrameRelatedChecker.GetFrameTriggeringType_WoT(kMatrixData, kMatrixSubFrame, frameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.MIXED_CYCLIC))
						{
                            String subFrameCode = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(kMatrixSubFrame).Value.ToString();

							str = "case (" + subFrameCode + "):";
							addCodeLine( str, indentation++ );

							Double subFrameCycleDuration;
							// The parameter name is taken from the bus configuration frame for the
							// SEND direction. "RepeatingTimeRange" selects the first channel's
							// value, and any other name selects RepeatingTimeRangeCh2.
							String repeatingTimeRangeParameterName = FrameRelatedChecker.GetFrameRepeatingTimeRangeParameterName_WoT(relatedBusCfgFrame, EFrameDirection.SEND);

							if (repeatingTimeRangeParameterName.Equals("RepeatingTimeRange"))
							{
								subFrameCycleDuration = ((IKMatrixAbstractFrameData)accessorObj.KMatrixFrameIfc.Data).RepeatingTimeRange.GetValue(kMatrixSubFrame).Value * 1000;
							}
							else
							{
								subFrameCycleDuration = ((IKMatrixAbstractFrameData)accessorObj.KMatrixFrameIfc.Data).RepeatingTimeRangeCh2.GetValue(kMatrixSubFrame).Value * 1000;
							}

							// Converts the repeating time range into a cycle count.
							// Convert.ToUInt32 on a double rounds to the nearest integer, with
							// ties going to even. For example, GdCycle 5000 gives a cycle length
							// of 5, and RepeatingTimeRange 0.02 gives 20, so the step is 4 cycles.
							UInt32 subFrameCycleMacrotick = System.Convert.ToUInt32(subFrameCycleDuration / cycleDuration, usFormatInfo);

							str = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleHiValue.Identifier + " = ";
							addCodeLine( str, indentation++ );

							// The low part wraps at 64 and carries into the high part. For
							// example, CycleLo 62 plus step 4 gives 66: hi becomes CycleHi + 1,
							// because the cast truncates 66/64, and lo becomes 66 % 64 = 2.
							str = CycleHi.Identifier + "+ (UInt32)( ( (Float64)" + CycleLo.Identifier + "+ " + subFrameCycleMacrotick + ") / 64 );";
							addCodeLine( str, indentation-- );

							str = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleLoValue.Identifier + " = ";
							addCodeLine( str, indentation++ );

							str = "( " + CycleLo + " + " + subFrameCycleMacrotick + " ) % 64;";
							addCodeLine( str, indentation-- );

							str = "break;";
							// The post-decrement after break takes the output back from case level
							// to switch level for the next case label.
							addCodeLine( str, indentation-- );
						}
					}

					// Closes the switch. The early return leaves the due-check block open, as on
					// the non-multiplexed path, so the caller's closing brace fits both exits.
					addCodeLine( "}", --indentation );
					return;
				}
			}

            // Non-multiplexed frames use one step for the whole frame, taken from the frame's
            // repeating time range. The channel choice and the rounding are the same as for
            // subframes.
            String frameRepeatingTimeRangeParameterName = FrameRelatedChecker.GetFrameRepeatingTimeRangeParameterName_WoT(relatedBusCfgFrame, EFrameDirection.SEND);

			Double frameCycleDuration;
			if (frameRepeatingTimeRangeParameterName.Equals("RepeatingTimeRange"))
			{
                frameCycleDuration = (Double)((IKMatrixAbstractFrameData)accessorObj.KMatrixFrameIfc.Data).RepeatingTimeRange.GetValue(relatedKMatrixFrame) * 1000;
			}
			else
			{
                frameCycleDuration = (Double)((IKMatrixAbstractFrameData)accessorObj.KMatrixFrameIfc.Data).RepeatingTimeRangeCh2.GetValue(relatedKMatrixFrame) * 1000;
			}
			UInt32 frameCycleMacrotick;

			// The same conversion as above: the time range times 1000, divided by the cycle
			// length, then rounded to UInt32.
			frameCycleMacrotick = System.Convert.ToUInt32( frameCycleDuration / cycleDuration, usFormatInfo );

			str = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleHiValue.Identifier + " = ";
			addCodeLine( str, indentation++ );

			// The same hi and lo update as in the multiplexed case, using the frame-level step.
			str = CycleHi.Identifier + "+ (UInt32)( ( (Float64)" + CycleLo.Identifier + "+ " + frameCycleMacrotick + ") / 64 );";
			addCodeLine( str, indentation-- );

			str = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).CycleLoValue.Identifier + " = ";
			addCodeLine( str, indentation++ );

			str = "( " + CycleLo + " + " + frameCycleMacrotick + " ) % 64;";
			addCodeLine( str, indentation-- );
		}

        /// <summary>
        /// Wraps a send in the cyclic due check. Indentation is taken by value, so the deeper level
        /// handed back by the two ref helpers stays local. This method closes every block they
        /// leave open and returns with its caller's level unchanged.
        /// </summary>
        private static void GenerateSendCyclicDynamicFrame(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FrameVariable frameCache, FTComTaskAPI function, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, int indentation, VirtualFTComCode.Variable xcp_commit, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // XCP frames in XCP mode get no due check. Their send is emitted directly inside
            // whatever conditions the caller has already written.
            Boolean countersCheck = !XCPMode || !FrameRelatedChecker.IsXCPFrame(frameCache.RelatedFrame, accessorObj);
            if (countersCheck)
            {
                GenerateDynamicCyclicCountersCheck(virtualCode.KMatrixData, busCfgData, addCodeLine, frameCache, function, CycleLo, CycleHi, ref indentation, accessorObj);

                // The blank line separates the counter update from the send code in the output.
                addCodeLine("", indentation);
            }

            // The block left open by GenerateSendFrame is closed here, and the counter check's
            // block where it was opened (an XCP frame in XCP mode has none).
            GenerateSendFrame(virtualCode, addCodeLine, frameCache, function, ref indentation, xcp_commit, XCPMode, accessorObj);

            addCodeLine("}", --indentation);

            if (countersCheck)
            {
                addCodeLine("}", --indentation);
            }
        }

		/*
			This function generates the TX Part for the CYCLIC process
		*/
        private static void GenerateCyclicTxPart(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.GlobalVariable EcuTxEnable, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, Object taskChainCounterValue, int indentation, Boolean XCPMode, VirtualFTComCode.Variable CycTxCtrlVar, BDASAccessors accessorObj)
        {
            // Emits the TX code for one cyclic enable variable. It only looks at out frames that
            // carry both this ECU's TX enable and that cyclic variable. ADHOC and MIXED frames are
            // sent whenever the cycle repetition matches, and are filtered by the counter value
            // when one is given. CYCLIC and MULTIPLEXED frames are sent on a repetition match only
            // after the stored next-cycle due check passes.
            string str;
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );

            IObjectBase communicationTask = function.relatedTask;

            /* 1. Check all Frames */
			IObjectBase relatedBusCfgFrame, relatedKMatrixFrame;

            foreach (FrameVariable outFrameCache in function.RelatedOutFrameCache)
            {
                relatedBusCfgFrame = outFrameCache.RelatedFrame;
                relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

                // Both control variables are required. A frame under a different ECU or cyclic
                // enable variable is handled by another call.
                if (outFrameCache.ControlVariables.Contains(EcuTxEnable) && outFrameCache.ControlVariables.Contains(CycTxCtrlVar))
                {
                    /* 2. Check all Cyclic Enable */
                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.ADHOC ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.MIXED)
                    {
                        // XCP frames whose cache direction is BOTH are wrapped in an XCPEnable
                        // test. The same condition closes that wrapper after the send.
                        if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && outFrameCache.GlobalDirection == EDirection.BOTH)
                        {
                            String xcpEnable_Variable = outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).XCPEnable.Identifier;
                            str = "if ( " + xcpEnable_Variable + " == 1 )";

                            addCodeLine(str, indentation);
                            addCodeLine("{", indentation++);
                        }

                        // Under a counter value, only frames assigned exactly that value produce
                        // code, so each frame is sent in a single counter branch.
                        if (taskChainCounterValue != null)
                        {
                                if ((UInt32)taskChainCounterValue == outFrameCache.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier])
                                {
                                // Sends when the cycle lies on the frame's repetition grid,
                                // measured from the offset returned by
                                // TimingAnalyzer.GetTXBCToCompare. For example, offset 1 and
                                // repetition 4 match cycles 1, 5, 9 and so on, since for CycleLo 9
                                // the test is (9 - 1) % 4 == 0.
                                str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare(relatedKMatrixFrame, communicationTask, accessorObj) + ") % " + System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedKMatrixFrame), usFormatInfo) + " == 0)";

                                    addCodeLine(str, indentation);
                                    addCodeLine("{", indentation++);

                                    VirtualFTComCode.Variable xcpCommit = null;
                                    if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                                    {
                                    // For XCP frames in XCP mode, the XCP TX helper emits its part
                                    // and returns the commit variable. GenerateSendFrame then uses
                                    // it as the send guard.
                                    xcpCommit = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, outFrameCache, ref indentation, 2, accessorObj);
                                    }

								    GenerateSendFrame(virtualCode, addCodeLine, outFrameCache, function, ref indentation, xcpCommit, XCPMode, accessorObj);

                                // The first brace closes the block GenerateSendFrame left open,
                                // and the second closes the cycle-repetition test.
                                addCodeLine("}", --indentation);
                                    addCodeLine("}", --indentation);
                                }
                            }
                            else
                            {
                            // Same emission as the filtered case, used when no counter value is
                            // given.
                            str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare(relatedKMatrixFrame, communicationTask, accessorObj) + ") % " + System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedKMatrixFrame), usFormatInfo) + " == 0)";

                                addCodeLine(str, indentation);
                                addCodeLine("{", indentation++);

                                VirtualFTComCode.Variable xcpCommit = null;
                                if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                                {
                                xcpCommit = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, outFrameCache, ref indentation, 2, accessorObj);
                                }

							    GenerateSendFrame(virtualCode, addCodeLine, outFrameCache, function, ref indentation, xcpCommit, XCPMode, accessorObj);

                            addCodeLine("}", --indentation);
                                addCodeLine("}", --indentation);
                            }
                        if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && outFrameCache.GlobalDirection == EDirection.BOTH)
                            {
                                addCodeLine("}", --indentation);
                            }
                    }
                }

                // The same frame is checked again for CYCLIC or MULTIPLEXED triggering. Since a
                // frame has only one triggering type, at most one of the two blocks produces code
                // for it, and this block has no counter-value filter.
                if (outFrameCache.ControlVariables.Contains(EcuTxEnable) && outFrameCache.ControlVariables.Contains(CycTxCtrlVar))
                {
                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.MULTIPLEXED)
                    {
                        /* 3. Dynamic check for the cyclic tx on every cycle */
                        if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && outFrameCache.GlobalDirection == EDirection.BOTH)
                        {
                            String xcpEnable_Variable = outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).XCPEnable.Identifier;
                            str = "if ( " + xcpEnable_Variable + " == 1 )";

                            addCodeLine(str, indentation);
                            addCodeLine("{", indentation++);
                        }

                        // Same repetition test, using the nullable's Value for the repetition.
                        str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare(relatedKMatrixFrame, communicationTask, accessorObj) + ") % " + System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedKMatrixFrame).Value, usFormatInfo) + " == 0)";

                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        VirtualFTComCode.Variable xcpCommit = null;
                        if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                        {
                        xcpCommit = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, outFrameCache, ref indentation, 1, accessorObj);
                        }

                        // Indentation is passed by value, so GenerateSendCyclicDynamicFrame closes
                        // its own due-check and send blocks, and the level here is unchanged
                        // afterwards.
                        GenerateSendCyclicDynamicFrame(busCfgData, virtualCode, addCodeLine, outFrameCache, function, CycleLo, CycleHi,
                                                        indentation, xcpCommit, XCPMode, accessorObj);

                        // Closes the cycle-repetition test. The XCPEnable wrapper, if opened, is
                        // closed next.
                        addCodeLine("}", --indentation);

                    if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && outFrameCache.GlobalDirection == EDirection.BOTH)
                        {
                            addCodeLine("}", --indentation);
                        }
                    }
                }
            }
        }

        /********************************************************************************************************************/
        /*                                             Event Tx                                                             */
        /********************************************************************************************************************/

        /*
            This function generates the TX Part for the event process
        */
        private static void GenerateEventTxPart(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.GlobalVariable EcuTxEnable, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, int indentation, Boolean XCPMode, VirtualFTComCode.Variable EtTxCtrlVar, BDASAccessors accessorObj)
        {
            // Emits event TX code for every out frame under one event enable variable. The shared
            // indentation is passed by ref, and each per-frame call returns it at the same level
            // because its braces balance. This path takes no counter value.
            foreach (FrameVariable outFrameCache in function.RelatedOutFrameCache)
            {
				GenerateEventTxFramePart( addCodeLine, virtualCode, EcuTxEnable, CycleLo, function, outFrameCache, ref indentation, XCPMode, EtTxCtrlVar, accessorObj );
            }
        }

		/// <summary>
		/// Handles a single frame with EVENT or EVENT_MULTIPLEXED triggering that carries both the
		/// ECU TX enable and the given event control variable. The send happens on a repetition
		/// match, and, without XCP, only if the cache's Commit flag is set. The generated code then
		/// clears Commit and marks TxStatus as waiting for transmission.
		/// </summary>
		private static void GenerateEventTxFramePart(AddCodeLine addCodeLine, VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.GlobalVariable EcuTxEnable, VirtualFTComCode.Variable CycleLo, FTComTaskAPI function, FrameVariable FrameCache, ref int indentation, Boolean XCPMode, VirtualFTComCode.Variable EtTxCtrlVar, BDASAccessors accessorObj )
        {
            string str;
            IObjectBase communicationTask = function.relatedTask;
            IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );

			IObjectBase relatedBusCfgFrame = FrameCache.RelatedFrame;
            IObjectBase relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

			if ( FrameCache.ControlVariables.Contains(EcuTxEnable) && FrameCache.ControlVariables.Contains(EtTxCtrlVar) )
            {
                if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, FrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.EVENT ||
                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, FrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.EVENT_MULTIPLEXED)
                {
                    if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && FrameCache.GlobalDirection == EDirection.BOTH)
                    {
                        String xcpEnable_Variable = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).XCPEnable.Identifier;
                        str = "if ( " + xcpEnable_Variable + " == 1 )";

                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);
                    }

					// The same repetition test as the cyclic path: the offset comes from
					// GetTXBCToCompare and the modulus from the frame's CycleRepetition.
					str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare( relatedKMatrixFrame, communicationTask, accessorObj ) + ") % " + System.Convert.ToUInt32( accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedKMatrixFrame).Value, usFormatInfo ) + " == 0)";
                    
                    addCodeLine(str, indentation);
                    addCodeLine("{", indentation++);

                    VirtualFTComCode.Variable xcpCommit = null;
                    if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                    {
                        // A non-null XCP commit variable replaces the Commit check entirely.
                        // GenerateSendFrame then receives it as its guard.
                        xcpCommit = RealXCPRelatedBuilder.GenerateXCPTXPart(addCodeLine, FrameCache, ref indentation, 0, accessorObj);
                    }

                    if (xcpCommit == null)
                    {
                        // With a commit manipulation, a FrameCommit local is loaded from Commit.
                        // The event switch code check is emitted first, then the manipulation call
                        // writes to the local, and the local decides the send.
                        if (FrameCache.RelatedTXFrameCommitManipulationControlVariable != null)
                        {
                            VirtualFTComCode.BasicDataType uint32DataType = (VirtualFTComCode.BasicDataType)virtualCode.HALElements["UInt32"];
                            VirtualFTComCode.Variable frameCommitVariable = new VirtualFTComCode.Variable(uint32DataType, "FrameCommit", 0);
                            addCodeLine(frameCommitVariable.GetDeclarationString() + ";", indentation);

                            str = frameCommitVariable + " = " + FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Commit.Identifier + ";";
                            addCodeLine(str, indentation);

                            VirtualFTComCode.ManipulationControlVariable controlVariable = FrameCache.RelatedTXFrameCommitManipulationControlVariable;
                            VirtualFTComCode.ManipulationDataVariable dataVariable = (VirtualFTComCode.ManipulationDataVariable)FrameCache.RelatedTXFrameCommitManipulationDataVariable;
                            VirtualFTComCode.DataManipulationAPI manipulationFunction = dataVariable.RelatedManipulationAPIFunction;
                            String srcAddressIndentifier = "&" + controlVariable.Identifier;
                            String destAddressIndentifier = "&" + frameCommitVariable.Identifier;

                            RealDataManipulationLayerBuilder.GenerateEventMuxSwitchCodeCheck(virtualCode.KMatrixData, relatedBusCfgFrame, FrameCache, addCodeLine, dataVariable, ref indentation, false, accessorObj);

                            manipulationFunction.GenerateCall(addCodeLine, indentation, srcAddressIndentifier, destAddressIndentifier);

                            str = "if( " + frameCommitVariable + " != 0 )";
                        }
                        else
                        {
                        // Without manipulation, the raw Commit flag has to equal 1.
                        str = "if( " + FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Commit.Identifier + " == 1 )";
                        }

                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);
                    }

					GenerateSendFrame(virtualCode, addCodeLine, FrameCache, function, ref indentation, xcpCommit, XCPMode, accessorObj);

                    // Clearing Commit after the send means one commit request leads to exactly one
                    // send. The clear is emitted only on the non-XCP path.
                    if (xcpCommit == null)
                    {
                        str = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).Commit.Identifier + " = 0;";
                        addCodeLine(str, indentation);
                    }

                    // TxStatus is set in both paths, inside the repetition block, right after the
                    // send code.
                    str = FrameCache.Identifier + "." + ((HALdsftcomFrame)FrameCache.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_TX;";
                    addCodeLine(str, indentation);

                    // These closing braces match, in order, the commit test (when it was opened),
                    // the block left open by GenerateSendFrame and the repetition test.
                    if (xcpCommit == null)
                    {
                    addCodeLine("}", --indentation);
                    }

                    addCodeLine("}", --indentation);

                    addCodeLine("}", --indentation);

                    if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && FrameCache.GlobalDirection == EDirection.BOTH)
                    {
                        addCodeLine("}", --indentation);
                    }
                }
            }
        }


		/*
			This function generates send process, if the send process 
			is triggered by a cyclic and an event call at once
		*/
        private static void GenerateCyclicEventTxPart(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.GlobalVariable EcuTxEnable, VirtualFTComCode.Variable EtTxEnable, VirtualFTComCode.Variable CycTxEnable,
                                                        VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // Emits TX code for frames with CYCLIC_EVENT or CYCLIC_MULTIPLEXED triggering. They
            // must carry the ECU TX enable, the event enable and the cyclic enable. On a
            // repetition match, an event commit sends at once and also runs the cyclic due-check
            // update. Without a commit, the generated else branch performs the ordinary cyclic
            // due-check send.
            string str;
            IObjectBase communicationTask = function.relatedTask;
            IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );

            /*******************************************************************************/
            /*                  Check all Cyclic and Event Frames                          */
            /*******************************************************************************/
			IObjectBase relatedBusCfgFrame, relatedKMatrixFrame;

            foreach (FrameVariable outFrameCache in function.RelatedOutFrameCache)
            {
                relatedBusCfgFrame = outFrameCache.RelatedFrame;
                relatedKMatrixFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

                // XCP frames in XCP mode are sent through the event frame path instead.
                // EcuTxEnable is passed in both control-variable slots, so only its membership is
                // checked there.
                if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                {
					GenerateEventTxFramePart( addCodeLine, virtualCode, EcuTxEnable, CycleLo, function, outFrameCache, ref indentation, XCPMode, EcuTxEnable, accessorObj );
                }
                else if (outFrameCache.ControlVariables.Contains(EcuTxEnable) && outFrameCache.ControlVariables.Contains(EtTxEnable) && outFrameCache.ControlVariables.Contains(CycTxEnable))
                {
                    /* 2. Check all Cyclic-Event Enable */
                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_EVENT ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_MULTIPLEXED)
                    {
                        str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetTXBCToCompare(relatedKMatrixFrame, communicationTask, accessorObj) + ") % " + System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedKMatrixFrame).Value, usFormatInfo) + " == 0)";
                                                        
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        /* 3. if commit enable variable exist check commit variable */
                        if (outFrameCache.RelatedTXFrameCommitManipulationControlVariable != null)
                        {
                            VirtualFTComCode.BasicDataType uint32DataType = (VirtualFTComCode.BasicDataType)virtualCode.HALElements["UInt32"];
                            VirtualFTComCode.Variable frameCommitVariable = new VirtualFTComCode.Variable(uint32DataType, "FrameCommit", 0);
                            addCodeLine(frameCommitVariable.GetDeclarationString() + ";" , indentation);

                            str = frameCommitVariable + " = " + outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).Commit.Identifier + ";";
                            addCodeLine(str, indentation);

							VirtualFTComCode.ManipulationControlVariable controlVariable = outFrameCache.RelatedTXFrameCommitManipulationControlVariable;
							VirtualFTComCode.ManipulationDataVariable dataVariable = (VirtualFTComCode.ManipulationDataVariable)outFrameCache.RelatedTXFrameCommitManipulationDataVariable;
							VirtualFTComCode.DataManipulationAPI manipulationFunction = dataVariable.RelatedManipulationAPIFunction;
							String srcAddressIndentifier = "&" + controlVariable.Identifier;
							String destAddressIndentifier = "&" + frameCommitVariable.Identifier;

                            RealDataManipulationLayerBuilder.GenerateEventMuxSwitchCodeCheck(virtualCode.KMatrixData, relatedBusCfgFrame, outFrameCache, addCodeLine, dataVariable, ref indentation, false, accessorObj);

                            VirtualFTComCode.ManipulationDataVariable constantfeDataVariable = (VirtualFTComCode.ManipulationDataVariable)outFrameCache.RelatedTXFrameEnableManipulationDataVariable;
                            RealDataManipulationLayerBuilder.GenerateCyclicMuxSwitchCodeCheck(virtualCode.KMatrixData, relatedBusCfgFrame, outFrameCache, addCodeLine, constantfeDataVariable, ref indentation, accessorObj);

                            manipulationFunction.GenerateCall(addCodeLine, indentation, srcAddressIndentifier, destAddressIndentifier);

                            // The event send needs the event enable to be 1 and the commit value,
                            // manipulated or raw, to be set.
                            str = "if( " + EtTxEnable.Identifier + " == 1 && " + frameCommitVariable + " != 0 )";
                        }
                        else
                        {
                            str = "if ( " + EtTxEnable.Identifier + " == 1 && " +
                                    outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).Commit.Identifier + " == 1 )";
                        }
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

						// No XCP commit is passed, so GenerateSendFrame adds no guard of its own
						// here.
						GenerateSendFrame(virtualCode, addCodeLine, outFrameCache, function, ref indentation, null, XCPMode, accessorObj);

                        // As in the pure event path, the generated code clears Commit and sets
                        // TxStatus after the send.
                        str = outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).Commit.Identifier + " = 0;";
                        addCodeLine(str, indentation);

                        str = outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).TxStatus.Identifier + " = DSFTCOM_DYN_FRAME_WAITING_FOR_TX;";
                        addCodeLine(str, indentation);

						addCodeLine( "" , indentation );

                        // CYCLIC_MULTIPLEXED frames, and CYCLIC_EVENT frames that have a
                        // multiplexer, get a step after the event send: when Enable is 1, the
                        // generated code copies CyclicSwitchCode back into SwitchCode.
                        if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_MULTIPLEXED ||
                            (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedKMatrixFrame, outFrameCache, EFrameDirection.SEND, accessorObj) == EFrameTriggeringType.CYCLIC_EVENT &&
                                accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedKMatrixFrame).Count() > 0))
                        {
                            str = "if ( " + outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).Enable.Identifier + " == 1 ) ";
							addCodeLine( str, indentation );
							addCodeLine( "{", indentation++ );

							str = outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).SwitchCode.Identifier + " = " + outFrameCache.Identifier + "." + ((HALdsftcomFrame)outFrameCache.DataType).CyclicSwitchCode.Identifier + ";";
							addCodeLine( str, indentation );

							addCodeLine( "}", --indentation );
                        }

                        addCodeLine( "", indentation );
                        // The due check runs after the event send. When the stored next cycle has
                        // already been reached, it moves that cycle forward by the frame's step.
                        GenerateDynamicCyclicCountersCheck(virtualCode.KMatrixData, busCfgData, addCodeLine, outFrameCache, function, CycleLo, CycleHi, ref indentation, accessorObj);

                        // The three braces close the due-check block, the block left open by
                        // GenerateSendFrame and the event commit test, in that order, so the
                        // following else binds to the commit test.
                        addCodeLine("}", --indentation);

                        addCodeLine("}", --indentation);

                        addCodeLine("}", --indentation);

                        // The cyclic send runs only in the else branch, so a single pass never
                        // performs both an event send and an ordinary cyclic send for the frame.
                        str = "else if ( " + CycTxEnable.Identifier + " == 1 )";
                        addCodeLine(str, indentation);

						addCodeLine("{", indentation++);
                        GenerateSendCyclicDynamicFrame(busCfgData, virtualCode, addCodeLine, outFrameCache, function, CycleLo, CycleHi,
                                                        indentation, null, XCPMode, accessorObj );

						addCodeLine("}", --indentation);
					
                        // Closes the cycle-repetition test opened at the top of this frame's code.
                        addCodeLine("}", --indentation);
                    }
                }
            }
        }
        /********************************************************************************************************************/
        /*                                             Cyclic and Event Tx Part                                             */
        /********************************************************************************************************************/
        private static void GenerateTXPartProECU(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.GlobalVariable EcuTxEnable, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, Object taskChainCounterValue, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // Sorts the cyclic and event TX enable variables of the frames under one ECU TX
            // enable, then emits the cyclic, event and mixed sections in that order. For example,
            // frame A (CYCLIC, cyc1) and frame B (CYCLIC_EVENT, cyc1 and et1) give a cyc1 section,
            // no event section, and a mixed section for the pair cyc1 and et1.
            string str;

            IList<VirtualFTComCode.GlobalVariable> cyclicTxEnableList = new List<VirtualFTComCode.GlobalVariable>();
            IList<VirtualFTComCode.GlobalVariable> eventTxEnableList = new List<VirtualFTComCode.GlobalVariable>();

            Boolean o_cyclic = false, o_events = false, o_mixed = false;

            foreach (FrameVariable outFrameCache in function.RelatedOutFrameCache)
            {
                // Only frames carrying this ECU TX enable take part. Variable types other than the
                // two TX enable kinds are ignored by the switch.
                if (outFrameCache.ControlVariables.Contains(EcuTxEnable))
                {
                    foreach (VirtualFTComCode.GlobalVariable controlvariable in outFrameCache.ControlVariables)
                    {
                        switch (controlvariable.VariableType)
                        {
                            case VirtualFTComCode.EVariableType.dsftcom_cyc_tx_enable:
                                {
                                    // CYCLIC_EVENT and CYCLIC_MULTIPLEXED frames mark the mixed
                                    // section. The variable still enters the cyclic list, which
                                    // also feeds the mixed cross product.
                                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_EVENT &&
                                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_MULTIPLEXED)
                                    {
                                        if (!cyclicTxEnableList.Contains(controlvariable))
                                            cyclicTxEnableList.Add(controlvariable);

                                        o_cyclic = true;
                                    }
                                    else
                                    {
                                    if (!cyclicTxEnableList.Contains(controlvariable))
                                        cyclicTxEnableList.Add(controlvariable);
                                    o_mixed = true;
                                }
                                break;
                                }

                            case VirtualFTComCode.EVariableType.dsftcom_et_tx_enable:
                                {
                                    // Four triggering types count as mixed for event variables.
                                    // All other types mark the pure event section. Both kinds go
                                    // into the same deduplicated event list.
                                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_EVENT &&
                                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_MULTIPLEXED &&
                                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.MIXED_CYCLIC &&
                                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, outFrameCache.RelatedFrame, outFrameCache, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.MIXED_EVENT)
                                    {
                                        o_events = true;
                                        if (!eventTxEnableList.Contains(controlvariable))
                                            eventTxEnableList.Add(controlvariable);
                                    }
                                    else
                                    {
                                        if (!eventTxEnableList.Contains(controlvariable))
                                            eventTxEnableList.Add(controlvariable);
                                        o_mixed = true;
                                    }
                                    break;
                                }
                        }
                    }
                }
            }

            // A cyclic variable gets an "if ( var == 1 )" block only if at least one of its frames
            // matches the current counter value, which avoids emitting empty blocks.
            if (o_cyclic)
            {
                foreach (VirtualFTComCode.GlobalVariable cyclicTxEnableVariable in cyclicTxEnableList)
                {
                    if (AtLeastOneFrameWithAssignedTaskChainCounterValueExists(cyclicTxEnableVariable, VirtualFTComCode.EDirection.SEND, function, function.RelatedTaskChainCounter, taskChainCounterValue, accessorObj))
                    {
                        str = "if ( " + cyclicTxEnableVariable.Identifier + " == 1 )";
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        GenerateCyclicTxPart(busCfgData, virtualCode, EcuTxEnable, CycleLo, CycleHi, addCodeLine, function, taskChainCounterValue, indentation, XCPMode, cyclicTxEnableVariable, accessorObj);

                        addCodeLine("}", --indentation);
                    }
                }
            }

            // The event section has no counter filter. It loops over every collected event
            // variable, and frames with other triggering types produce nothing inside
            // GenerateEventTxFramePart.
            if (o_events)
            {
                foreach (VirtualFTComCode.GlobalVariable eventTxEnableVariable in eventTxEnableList)
                {
                    str = "if ( " + eventTxEnableVariable.Identifier + " == 1 )";
                    addCodeLine(str, indentation);
                    addCodeLine("{", indentation++);

                    GenerateEventTxPart(virtualCode, EcuTxEnable, CycleLo, CycleHi, addCodeLine, function, indentation, XCPMode, eventTxEnableVariable, accessorObj);

                    addCodeLine("}", --indentation);
                }
            }

            // Tries every pair of cyclic and event variable. Pairs that no single frame carries
            // produce no code, because GenerateCyclicEventTxPart requires all three enables on the
            // frame.
            if (o_mixed)
            {
                foreach (VirtualFTComCode.GlobalVariable cyclicTxEnableVariable in cyclicTxEnableList)
                {
                    foreach (VirtualFTComCode.GlobalVariable eventTxEnableVariable in eventTxEnableList)
                    {
                        GenerateCyclicEventTxPart(busCfgData, virtualCode, EcuTxEnable, eventTxEnableVariable, cyclicTxEnableVariable, CycleLo, CycleHi, addCodeLine, function, indentation, XCPMode, accessorObj);
                    }
                }
            }
        }

        /*
			This function is entry for generation the body of the tx task chain counter settting function.
		*/
        private static void GenerateTXPart(IBusCfgData busCfgData, VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, Object taskChainCounterValue, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // TX entry per counter value. It collects the distinct ECU TX enable variables of all
            // out frames in frame order, and wraps each one's code in "if ( var == 1 )", provided
            // some frame under it matches the counter value.
            string str;

            IList<VirtualFTComCode.GlobalVariable> TxENableList = new List<VirtualFTComCode.GlobalVariable>();

            foreach (FrameVariable outFrameCacheIterator in function.RelatedOutFrameCache)
            {
                foreach (VirtualFTComCode.GlobalVariable controlvariable in outFrameCacheIterator.ControlVariables)
                {
                    // Only dsftcom_ECU_tx_enable variables are collected here. Cyclic and event
                    // enables are sorted later, per ECU, in GenerateTXPartProECU.
                    switch (controlvariable.VariableType)
                    {
                        case VirtualFTComCode.EVariableType.dsftcom_ECU_tx_enable:
                            {
                                if (!TxENableList.Contains(controlvariable))
                                    TxENableList.Add(controlvariable);
                                break;
                            }
                    }
                }
            }

            foreach (VirtualFTComCode.GlobalVariable TxENableVariable in TxENableList)
            {
                // Skipping ECU enables that have no frame for this counter value keeps empty ECU
                // blocks out of each counter branch.
                if (AtLeastOneFrameWithAssignedTaskChainCounterValueExists(TxENableVariable, VirtualFTComCode.EDirection.SEND, function, function.RelatedTaskChainCounter, taskChainCounterValue, accessorObj))
                {
                    str = "if ( " + TxENableVariable.Identifier + " == 1 )";
                    addCodeLine(str, indentation);
                    addCodeLine("{", indentation++);

                    GenerateTXPartProECU(busCfgData, virtualCode, TxENableVariable, CycleLo, CycleHi, addCodeLine, function, taskChainCounterValue, indentation, XCPMode, accessorObj);

                    addCodeLine("}", --indentation);
                }
            }
        }


            /********************************************************************************************************************/
        /*                                                  RX - Part                                                       */
        /********************************************************************************************************************/
    /*
        This Help Function gets all membership ids for a given task and a given frame in HIL direction

    */
        private static void GetRXMemberships(IObjectBase task, IObjectBase HILFrame, out IList<Int32> membershipList, BDASAccessors accessorObj)
        {
            // Fills membershipList with the distinct CCMembership values of the in ports on the
            // frame that belong to the given task. The out parameter is always a new list, and it
            // stays empty when the task has no in port on the frame.
            Int32 mId;
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );

            membershipList = new List<Int32>();

            IEnumerable<IObjectBase> communicationTasks;

            foreach (IObjectBase inPort in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgInPort.Children(HILFrame))
            {
                communicationTasks = accessorObj.BusCfgInPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(inPort);

                // The task must be one of the in port's communication tasks. Ports of other tasks
                // do not contribute memberships.
                if ( communicationTasks.Count() > 0 && communicationTasks.Contains(task) )
                {
                    // CCMembership is converted with en-US formatting, so textual values parse the
                    // same way under any current culture.
                    mId = System.Convert.ToInt32( accessorObj.BusCfgInPortIfc.Data.CCMembership.GetValue(inPort), usFormatInfo );

                    if (!membershipList.Contains(mId))
                        membershipList.Add(mId);
                }
            }
        }


		/// <summary>
		/// Emits an if / else-if chain that selects the receive buffer at runtime. Each Receive or
		/// broadcast CC buffer of the frame whose controller shares a membership with the task
		/// becomes one branch. The branch tests that controller for normal active protocol state,
		/// then sets nBuffer and pCtrl. The caller appends the final else that clears pCtrl.
		/// </summary>
		private static void GenerateFrameCCRXAssignment(AddCodeLine addCodeLine, FTComTaskAPI function, FrameVariable FrameCache, int indentation, BDASAccessors accessorObj)
		{
			String str;

			IObjectBase communicationTask = function.relatedTask;
			IObjectBase relatedBusCfgFrame = FrameCache.RelatedFrame;

			// The first emitted branch starts with "if", and every later one starts with "else
			// if". Controller B's branch therefore only runs when controller A's test failed.
			Boolean activeExists = false;

            // nBuffer and pCtrl are locals of the generated function, looked up by name. The
            // generated statements assign to them and read them back.
            VirtualFTComCode.Variable nBuffer_specialVariable; function.LocalVariablesCollection.TryGetValue("nBuffer", out nBuffer_specialVariable);
            VirtualFTComCode.Variable pCtrl_specialVariable;   function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrl_specialVariable);

			foreach (IObjectBase hifFrame in accessorObj.BusCfgFrameIfc.Relations.IsChildOfBusCfgCCBuffer.Children(relatedBusCfgFrame))
			{
                IList<Int32> membershipIds;
                // Buffers whose direction is neither Receive nor Message_BCast are skipped, so
                // transmit-only buffers never become receive sources.
                if (accessorObj.BusCfgCcBufferIfc.Data.BufferDirection.GetValue(hifFrame).Value != EBufferDirection.Receive &&
                    accessorObj.BusCfgCcBufferIfc.Data.BufferDirection.GetValue(hifFrame).Value != EBufferDirection.Message_BCast) continue;

				IList<Int32> controllerMemberships = new List<Int32>();
                IObjectBase commController = accessorObj.BusCfgCcBufferIfc.Relations.IsChildOfBusCfgCommunicationController.Children(hifFrame).First();

                // The controller's membership ids come from GlobalParameters and are matched
                // against the task's ids for this frame.
                controllerMemberships = GlobalParameters.FastGetMembershipIdsByController(commController);
				
				GetRXMemberships(communicationTask, relatedBusCfgFrame, out membershipIds, accessorObj);

				// The break after the first common membership ensures that each buffer produces at
				// most one branch.
				foreach (int controllerMembershipId in controllerMemberships)
				{
					if (membershipIds.Contains(controllerMembershipId))
					{
						String communicationController = FrameCache.RelatedCCVariables[accessorObj.BusCfgShortNameAccessor.GetValue(commController)].Identifier;

						if (activeExists)
						{
							str = "else ";
						}
						else
						{
							str = "";
							activeExists = true;
						}

                        // The runtime test compares the protocol state of that controller with
                        // DSFLEXRAY_PROT_STAT_NORM_ACTIVE. Only an active controller supplies the
                        // buffer.
                        str = str + "if (DSFRAL_GET_PROT_STAT( " + communicationController + " ) == DSFLEXRAY_PROT_STAT_NORM_ACTIVE )";
						addCodeLine(str, indentation);
						addCodeLine("{", indentation++);

						// The buffer number is written as a literal. pCtrl gets the controller
						// variable used in the test, so later macros read from the same
						// controller.
						str = nBuffer_specialVariable + " = " + accessorObj.BusCfgCcBufferIfc.Data.BufferNumber.GetValue(hifFrame).Value.ToString() + ";";
						addCodeLine(str, indentation);

						str = pCtrl_specialVariable + " = " + communicationController + ";";
						addCodeLine(str, indentation);

						addCodeLine("}", --indentation);
						break;
					}
				}
			}
		}

        /// <summary>
        /// Emits the raw-level unpack of a received frame. If the frame has a multiplexer, its
        /// switch code is extracted first. Then the message RX status update call, the raw status
        /// set to OK and the CRC RX step follow. The multiplexer part is wrapped in its own block,
        /// so the nData local exists only there.
        /// </summary>
        private static void GenerateRawUnpack(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation, FrameVariable frameCache, FTComTaskAPI function, BDASAccessors accessorObj)
        {
            String str;

            VirtualFTComCode.Variable nBuffer_specialVariable;  function.LocalVariablesCollection.TryGetValue("nBuffer", out nBuffer_specialVariable);
            VirtualFTComCode.Variable pCtrl_specialVariable; function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrl_specialVariable);

            IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

            String frameData_Variable, dynFrameStatus_Variable, newCycleRXStatus;

            // For a cache with direction BOTH, data, raw status and switch code are taken from the
            // twin frame. For any other direction they come from the cache itself.
            if (frameCache.GlobalDirection == EDirection.BOTH)
            {
                frameData_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;
                dynFrameStatus_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RawStatus;
                newCycleRXStatus = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.DataType).SwitchCode;
            }
            else
            {
                frameData_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;
                dynFrameStatus_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RawStatus;
                newCycleRXStatus = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).SwitchCode;
            }

            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedECUFrame).Count() > 0)
            {
                IObjectBase relatedKMatrixMuxFrame = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedECUFrame).First();
                EEndianessType endianness = accessorObj.KMatrixFrameMultiplexerIfc.Data.Endianess.GetValue(relatedKMatrixMuxFrame).Value;
                UInt32 muxLength = System.Convert.ToUInt32( accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(relatedKMatrixMuxFrame), usFormatInfo );
                String dataLength = accessorObj.KMatrixFrameMultiplexerIfc.Data.Length.GetValue(relatedKMatrixMuxFrame).Value.ToString();
                String switchCode_Variable = "nData";

                // The bit position from the KMatrix multiplexer is corrected in place by
                // CorrectStartBitPosition, which takes the multiplexer length and endianness,
                // before it is written into the unpack macro.
                UInt32 startPosition = System.Convert.ToUInt32(accessorObj.KMatrixFrameMultiplexerIfc.Data.BitPosition.GetValue(relatedKMatrixMuxFrame).Value.ToString(), usFormatInfo);
                RealFrameRelatedAPIBuilder.CorrectStartBitPosition(virtualCode.KMatrixData, ref startPosition, muxLength, endianness, accessorObj);

                String startPosition_Variable = startPosition.ToString();

                addCodeLine("{", indentation++);

                // The width of nData follows the multiplexer length in bits: more than 16 bits
                // gives UInt32, more than 8 gives UInt16, otherwise UInt8.
                if (muxLength > 16)
                {
                    str = "UInt32 " + switchCode_Variable + " = 0;";
                    addCodeLine(str, indentation);
                }
                else if (muxLength > 8)
                {
                    str = "UInt16 " + switchCode_Variable + " = 0;";
                    addCodeLine(str, indentation);
                }
                else
                {
                    str = "UInt8 " + switchCode_Variable + " = 0;";
                    addCodeLine(str, indentation);
                }

                // Little endianness selects the ...LE unpack macro, and every other value selects
                // the ...BE macro. Both take the same four arguments.
                if (endianness == EEndianessType.Little)
                {
                    str = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHELE( " + frameData_Variable + ", " +
                                                                            switchCode_Variable + ", " +
                                                                            startPosition_Variable + ", " +
                                                                            dataLength + " );";
                }
                else
                {
                    str = "DSFRAL_UNPACK_MESSAGE_FROM_FRAME_CACHEBE( " + frameData_Variable + ", " +
                                                                            switchCode_Variable + ", " +
                                                                            startPosition_Variable + ", " +
                                                                            dataLength + " );";
                }
                addCodeLine(str, indentation);

                // The extracted switch code is stored in the SwitchCode member. Signal unpacking
                // later compares against that member to pick the active subframe.
                str = newCycleRXStatus + " = (UInt32)" + switchCode_Variable + ";";
                addCodeLine(str, indentation);
            }

            frameCache.RelatedFrameMsgsRXStatusUpdate.GenerateCall(addCodeLine, indentation, null);

            // Concatenating an enum value writes the member's name, so the generated line assigns
            // the C constant with the same name.
            str = dynFrameStatus_Variable + " = " + EHALRawDataStatus.DSFTCOM_RAW_DATA_OK + ";";
            addCodeLine(str, indentation);

            RealCRCRelatedBuilder.GenerateCRCRXFunction(addCodeLine, indentation, frameCache, accessorObj);

            // Closes the block opened for the multiplexer. The status update and CRC calls
            // therefore run inside it when a multiplexer exists.
            if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedECUFrame).Count() > 0)
            {
                addCodeLine("}", --indentation);
            }
        }

		/*
			This function generates the functions, which are from the HAL for the frame fetch
		*/
        private static void GenerateFrameFetchFromBuffer(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FTComTaskAPI function, FrameVariable frameCache, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
			// Emits the HAL code that reads a frame from the controller buffer chosen by pCtrl and
			// nBuffer. When the buffer is full, it copies the buffer and then checks the frame
			// status. A clean status leads to unpacking; otherwise error handling and counters
			// follow, and a failed copy is flagged as an access error. For ADHOC and MIXED frames,
			// a non-full buffer is still copied with length 0 so that its status is evaluated.
			String str;

            IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

            String frameData_Variable, frameLength_Variable, rxslot_Variable, frameRXStatus_Variable, frameRXStatus_regVariable, frameRXStatus_bitVariable, frameRXCounter_Variable;
            Boolean isDynLPDU = false;
            // Whether the LPDU is dynamic decides, further down, whether the buffer-full handling
            // from FrameRelatedChecker is added to the error branch.
            IObjectBase relatedKMatrixLPDU = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixLPDU.Children(relatedECUFrame).First();
			isDynLPDU = accessorObj.KMatrixLPDUIfc.Data.IsDynamicFlexRayFrame.GetValue(relatedKMatrixLPDU).Value;

			String strChannel;
			// The channel argument of the status check is "0" for channel A and "1" for any other
			// channel name.
			if (CommonDMChecker.GetFlexRayChannelNameOf(relatedBusCfgFrame).Equals("A"))
			{
				strChannel = "0";
			}
			else
			{
				strChannel = "1";
			}
            // For a cache with direction BOTH, every buffer field comes from the twin frame,
            // matching the choice made in GenerateRawUnpack.
            if (frameCache.GlobalDirection == EDirection.BOTH)
            {
                frameData_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;
                frameLength_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;
                rxslot_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxSlotStatus;
                frameRXStatus_Variable = frameCache.TwinFrame.Identifier + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxStatus.Identifier;
                frameRXStatus_regVariable = frameRXStatus_Variable + ".FrameRXStatus_reg";
                frameRXStatus_bitVariable = frameRXStatus_Variable + ".FrameRXStatus_bit";
                frameRXCounter_Variable = frameCache.TwinFrame.Identifier + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxCounter.Identifier;
            }
            else
            {
                frameData_Variable      = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;
                frameLength_Variable    = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength;
                rxslot_Variable         = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxSlotStatus;
                frameRXStatus_Variable  = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RxStatus.Identifier;
                frameRXStatus_regVariable = frameRXStatus_Variable + ".FrameRXStatus_reg";
                frameRXStatus_bitVariable = frameRXStatus_Variable + ".FrameRXStatus_bit";
                frameRXCounter_Variable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RxCounter.Identifier;
            }

            VirtualFTComCode.Variable nBuffer_specialVariable; function.LocalVariablesCollection.TryGetValue("nBuffer", out nBuffer_specialVariable);
            VirtualFTComCode.Variable pCtrl_specialVariable; function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrl_specialVariable);

			// ADHOC and MIXED frames reset the RX status before the buffer-full test, so the reset
			// also covers the non-full branch. All other frames reset it inside the full branch.
			if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.ADHOC ||
                FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MIXED)
			{
				str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_NOT_RECEIVED + ";";
                addCodeLine(str, indentation);
            }

            str = "if (DSFRAL_CHECK_RX_BUFFER_FULL( " + pCtrl_specialVariable + ", " + nBuffer_specialVariable + " ) == 1 )";
            addCodeLine(str, indentation);
            addCodeLine("{", indentation++);

            if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.ADHOC &&
                FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.MIXED)
            {
                str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_NOT_RECEIVED + ";";
                addCodeLine(str, indentation);
            }

            // The dynamic copy, which takes a maximum length and writes the actual length back, is
            // used when the cache has a length getter. It is also used for XCP frames in XCP mode
            // whose triggering is neither ADHOC nor MIXED.
            if (frameCache.RelatedFrameLengthGet != null || (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) &&
                (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedBusCfgFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.ADHOC &&
                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedBusCfgFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.MIXED)))
            {
                // The KMatrix payload length is passed as the upper limit for the copy, formatted
                // with en-US.
                String payloadLengh = System.Convert.ToString(accessorObj.KMatrixFrameIfc.Data.PayloadLength.GetValue(relatedECUFrame).Value, usFormatInfo);

                str = "if (DSFRAL_COPY_DYN_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrl_specialVariable + ", " +
                                                                        nBuffer_specialVariable + ", " +
                                                                        frameData_Variable + ", &" +
                                                                        rxslot_Variable + ", " +
                                                                        payloadLengh + ", &" +
                                                                        frameLength_Variable + " ) == DSFRAL_NO_ERROR)";
                addCodeLine(str, indentation);
            }
            else
            {
                str = "if (DSFRAL_COPY_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrl_specialVariable + ", " +
                                                                    nBuffer_specialVariable + ", " +
                                                                    frameData_Variable + ", &" +
                                                                    rxslot_Variable + ", " +
                                                                     frameLength_Variable + " ) == DSFRAL_NO_ERROR)";

                addCodeLine(str, indentation);
            }
            addCodeLine("{", indentation++);

            // A zero result from the extended status check is treated as valid and leads to
            // unpacking. A non-zero result takes the else branch with error handling.
            str = "if ( !DSFRAL_CHECK_FRAME_STATUS_EXT( " + pCtrl_specialVariable + ", " + 
                                                            strChannel + ", " 
                                                            + rxslot_Variable + ", &" +
                                                            frameRXStatus_Variable + " ) )";
            addCodeLine(str, indentation);
            addCodeLine("{", indentation++);

			if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
            {
                GenerateRawUnpack(virtualCode, addCodeLine, indentation, frameCache, function, accessorObj);
            }
            else
            {
                // XCP frames in XCP mode hand the received data to the XCP RX helper instead of
                // the raw unpack.
                RealXCPRelatedBuilder.GenerateXCPRXPart(addCodeLine, frameCache, ref indentation, accessorObj);
            }

            addCodeLine("}", --indentation);
            addCodeLine("else", indentation);
            addCodeLine("{", indentation++);

            if (isDynLPDU)
            {
                // The buffer-full handling is added only for dynamic LPDUs. The extra closing
                // brace emitted further down is tied to this same isDynLPDU condition.
                FrameRelatedChecker.CheckBufferFull(addCodeLine, frameCache, frameRXStatus_bitVariable, frameRXStatus_regVariable, ref indentation);
            }

            if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
            {
                frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
            }

            // The error hook receives pCtrl, nBuffer and four status bits: Vce, Bviol,
            // ContentError and SyntaxError.
            RealFrameRelatedAPIBuilder.GenerateCallEHFrameInvalid(virtualCode, addCodeLine, pCtrl_specialVariable.Identifier, nBuffer_specialVariable.Identifier, 
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Vce.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Bviol.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).ContentError.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).SyntaxError.Identifier,
                                                                    indentation);

            VirtualFTComCode.Variable nFrameCounter_Variable;
            // The null frame counter is incremented only if it exists in VariablesContainer under
            // the frame's identifier, appears in the frame's StatusVariables and the frame is not
            // an XCP frame in XCP mode.
            if (virtualCode.VariablesContainer.TryGetValue(FrameRelatedChecker.GetNFrameCounterIdentifier(frameCache, virtualCode), out nFrameCounter_Variable))
            {
                if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                {
                    if (frameCache.StatusVariables.Contains(nFrameCounter_Variable))
                    {
                        str = "if ( " + frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).NullFrameRcv.Identifier + " )";
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        str = nFrameCounter_Variable.Identifier + " += 1;";
                        addCodeLine(str, indentation);

                        addCodeLine("}", --indentation);
                    }
                }
            }

                // Closes the block that belongs to the CheckBufferFull call, under the same
                // isDynLPDU condition.
                if (isDynLPDU)
                {
                    addCodeLine("} ", --indentation);
                }

            addCodeLine("}", --indentation);

            // The RX counter is emitted after the valid and invalid branches, still inside the
            // successful-copy block. It counts whenever the Vce bit is set.
            str = "if ( " + frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Vce.Identifier + " )";
            addCodeLine(str, indentation);
            addCodeLine("{", indentation++);

            str = frameRXCounter_Variable + " += 1;";
            addCodeLine(str, indentation);

            addCodeLine("}", --indentation);

            addCodeLine("}", --indentation);

            // A failed copy marks the messages and the frame status as access errors. XCP frames
            // in XCP mode get no else branch at all.
            if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
            {
                addCodeLine("else", indentation);
                addCodeLine("{", indentation++);

                frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");

                str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_ACCESS_ERROR + ";";
                addCodeLine(str, indentation);

                addCodeLine("}", --indentation);
            }

            addCodeLine("}", --indentation);

            // The else of the buffer-full test exists only for ADHOC and MIXED frames. It copies
            // with length 0 and evaluates the status, so the error hook and the counters still run
            // when the buffer is not reported full.
            if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.ADHOC ||
                FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MIXED)
			{
				addCodeLine("else", indentation);
				addCodeLine("{", indentation++);

                str = "if (DSFRAL_COPY_CNI_BUFFER_TO_FRAME_CACHE(" + pCtrl_specialVariable + ", " +
                                                                   nBuffer_specialVariable + ", " +
                                                                   frameData_Variable + ", &" +
                                                                   rxslot_Variable + ", 0 ) == DSFRAL_NO_ERROR)";

				addCodeLine(str, indentation);
				addCodeLine("{", indentation++);

				if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
				{
                    frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");
				}

				// The result of the status check is ignored here. The call only fills the status
				// structure that the lines below test.
				str = "DSFRAL_CHECK_FRAME_STATUS_EXT( " + pCtrl_specialVariable + ", " +
															strChannel + ", " + 
															rxslot_Variable + ", &" +
															frameRXStatus_Variable + " );";

				addCodeLine(str, indentation);

				RealFrameRelatedAPIBuilder.GenerateCallEHFrameInvalid(virtualCode, addCodeLine, pCtrl_specialVariable.Identifier, nBuffer_specialVariable.Identifier, 
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Vce.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Bviol.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).ContentError.Identifier,
                                                                    frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).SyntaxError.Identifier,
                                                                    indentation);

				VirtualFTComCode.Variable nFrameCounter_Variable1;
				if (virtualCode.VariablesContainer.TryGetValue(FrameRelatedChecker.GetNFrameCounterIdentifier(frameCache, virtualCode), out nFrameCounter_Variable1))
				{
					if(!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
					{
                        if (frameCache.StatusVariables.Contains(nFrameCounter_Variable1))
						{
							str = "if ( " + frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).NullFrameRcv.Identifier + " )";
							addCodeLine(str, indentation);
							addCodeLine("{", indentation++);

							str = nFrameCounter_Variable1.Identifier + " += 1;";
							addCodeLine(str, indentation);

							addCodeLine("}", --indentation);
						}
					}
				}

				str = "if ( " + frameRXStatus_bitVariable + "." + ((HALdsflexrayFrameRXStatus)((HALdsftcomFrame)frameCache.DataType).RxStatus.DataType).Vce.Identifier + " )";
				addCodeLine(str, indentation);
				addCodeLine("{", indentation++);

				str = frameRXCounter_Variable + " += 1;";
				addCodeLine(str, indentation);

				addCodeLine("}", --indentation);

				addCodeLine("}", --indentation);

				if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
				{
					addCodeLine("else", indentation);
					addCodeLine("{", indentation++);

					frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");

					str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_ACCESS_ERROR + ";";
					addCodeLine(str, indentation);

					addCodeLine("}", --indentation);
				}

				addCodeLine("}", --indentation);
			}	
			
        }

        /// <summary>
        /// Emits the signal unpack calls for the signals of one frame that this task receives.
        /// Signals placed directly in the frame come first. Multiplexed signals follow, each group
        /// wrapped in a test of the cache's SwitchCode against the subframe's switch code.
        /// </summary>
        private static void GenerateSignalUnpack(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, int indentation, FTComTaskAPI function, FrameVariable frameCache, BDASAccessors accessorObj)
        {
            String str;

            IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

            foreach (IObjectBase busCfgSignal in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(relatedBusCfgFrame))
            {
                IObjectBase kMatrixSignal = accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(busCfgSignal).First();

				// test for frame multiplexer
				// skip signal, if not directly contained by the frame
				if ( accessorObj.KMatrixSignaInstancelIfc.Relations.IsChildOfKMatrixSubFrame.Children(kMatrixSignal).Count() == 0 )
				{
					// Only signal instances listed in the function's RelatedInSignalInstance are
					// unpacked. Other signals of the frame are left untouched.
					if (function.RelatedInSignalInstance.Contains(busCfgSignal))
					{
						RealFrameRelatedAPIBuilder.GenerateSignalUnpack(virtualCode, addCodeLine, busCfgSignal, function, frameCache, indentation, false, false, accessorObj );
					}
				}
            }


            /********************************************************************************/
            /*                    Generate Multiplexer Signals                              */
            /********************************************************************************/
			if (accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedECUFrame).Count() > 0)
            {
                IObjectBase relatedKMatrixMuxFrame = accessorObj.KMatrixFrameIfc.Relations.IsParentOfKMatrixFrameMultiplexer.Children(relatedECUFrame).First();

                foreach (IObjectBase kMatrixSubFrame in accessorObj.KMatrixFrameMultiplexerIfc.Relations.IsParentOfKMatrixSubFrame.Children(relatedKMatrixMuxFrame))
                {
                    // The flag opens the SwitchCode test on the first relevant signal of a
                    // subframe. A subframe without relevant signals emits nothing.
                    Boolean first = false;

                    foreach (IObjectBase kMatrixSignal in accessorObj.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(kMatrixSubFrame))
                    {
                        IObjectBase busCfgSignal = null;
                        // Finds the bus configuration signal instance whose ECU reference is this
                        // KMatrix signal by scanning every signal instance of the frame. The cost
                        // grows with subframe signals times frame signals.
                        foreach (IObjectBase tmpBusCfgSignal in accessorObj.BusCfgFrameIfc.Relations.IsParentOfBusCfgSignalInstance.Children(relatedBusCfgFrame))
                        {
                            if (accessorObj.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(tmpBusCfgSignal).First() == kMatrixSignal)
                            {
                                busCfgSignal = tmpBusCfgSignal;
                                break;
                            }
                        }

                        if (busCfgSignal != null)
                        {
                            if (function.RelatedInSignalInstance.Contains(busCfgSignal))
                            {
                                if (!first)
                                {
                                    String switchCode_String = accessorObj.KMatrixSubFrameIfc.Data.SwitchCode.GetValue(kMatrixSubFrame).Value.ToString();

                                    str = "if ( " + frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).SwitchCode.Identifier + " == " + switchCode_String + " )";
                                    addCodeLine(str, indentation);

                                    addCodeLine("{", indentation++);

                                    first = true;
                                }

                                RealFrameRelatedAPIBuilder.GenerateSignalUnpack(virtualCode, addCodeLine, busCfgSignal, function, frameCache, indentation, false, false, accessorObj);
                            }
                        }
                    }

                    // Closes the subframe's switch-code block only if one was opened.
                    if (first)
                    {
                        addCodeLine("}", --indentation);
                    }
                }
            }
        }

		/// <summary>
		/// Emits the reception of one in frame on its cycle repetition grid. Depending on the
		/// function's per-frame flags, the data comes either from a controller buffer, chosen at
		/// runtime by GenerateFrameCCRXAssignment, or from an internal copy out of the twin cache.
		/// The frame's status variables are then updated and its signals unpacked.
		/// </summary>
		private static void GenerateReceiveFrame(VirtualFTComCode.VirtualFTComCode virtualCode, AddCodeLine addCodeLine, FrameVariable frameCache, FTComTaskAPI function, VirtualFTComCode.Variable CycleLo, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
		{
			String str;

			IObjectBase relatedBusCfgFrame = frameCache.RelatedFrame;
            IObjectBase relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children(relatedBusCfgFrame).First();

            VirtualFTComCode.Variable nBuffer_specialVariable;  function.LocalVariablesCollection.TryGetValue("nBuffer", out nBuffer_specialVariable);
            VirtualFTComCode.Variable pCtrl_specialVariable;	function.LocalVariablesCollection.TryGetValue("pCtrl", out pCtrl_specialVariable);

			// The frame's position in RelatedInFrameCache indexes the parallel lists
			// CopyBufferToFrameCache and CopyInternalFrameCache, so the frame must be in that
			// list.
			int i = function.RelatedInFrameCache.IndexOf( frameCache );
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );

            IObjectBase communicationTask = function.relatedTask;

            // The same repetition test as on the TX side, but the offset comes from
            // GetRXBCToCompare.
            str = "if ((" + CycleLo.Identifier + " - " + TimingAnalyzer.GetRXBCToCompare(relatedECUFrame, communicationTask, accessorObj) + ") % " + System.Convert.ToUInt32(accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(relatedECUFrame).Value, usFormatInfo) + " == 0)";
			addCodeLine( str, indentation );
            addCodeLine("{", indentation++);

            if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && frameCache.GlobalDirection == EDirection.BOTH)
            {
                String xcpEnable_Variable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).XCPEnable.Identifier;
                str = "if ( " + xcpEnable_Variable + " == 1 )";

                addCodeLine(str, indentation);
                addCodeLine("{", indentation++);
            }

			// This branch emits the controller selection chain, an else branch for when no
			// controller is selected, and finally the buffer fetch guarded by pCtrl being
			// non-NULL.
			if (function.CopyBufferToFrameCache[i])
			{
				/*********************************************************************/
				/*              FRAME - CC RX - Assignment                           */
				/*********************************************************************/
				GenerateFrameCCRXAssignment(addCodeLine, function, frameCache, indentation, accessorObj);

				/*********************************************************************/
				/*              FETCH Frame from Com. Cnt. Buffer                    */
				/*********************************************************************/
				addCodeLine("else", indentation);
				// The else branch runs when no controller was active. An internally received frame
				// can then still be taken from the twin cache; otherwise the frame is marked as
				// not synchronized.
				addCodeLine("{", indentation++);

                if (FrameRelatedChecker.IsFrameInternalReceived(relatedBusCfgFrame, virtualCode.BusCfgData, accessorObj))
                {
                    String frameData_Variable, frameLength_Variable, rxupdate_Variable, frameRXStatus_regVariable, CNIBufferVariable, frameRXCounter_Variable;

                    // For a RECEIVE cache, data is copied from the twin's data into the cache
                    // itself. For any other direction the roles swap, and the twin's fields are
                    // the destination.
                    if (frameCache.GlobalDirection == EDirection.RECEIVE)
                    {
                        frameData_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;

                        CNIBufferVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;

                        frameLength_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength;
                        rxupdate_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxUpdate;
                        frameRXStatus_regVariable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxStatus + ".FrameRXStatus_reg";
                        frameRXCounter_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxCounter;
                    }
                    else
                    {
                        frameData_Variable = frameCache.TwinFrame  + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;

                        CNIBufferVariable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;

                        frameLength_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;
                        rxupdate_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxUpdate;
                        frameRXStatus_regVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxStatus + ".FrameRXStatus_reg";
                        frameRXCounter_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxCounter;
                    }

                    str = "if ( " + rxupdate_Variable + " == 1 )";
                    addCodeLine(str, indentation);
                    addCodeLine("{", indentation++);

                    // With a twin frame and a length getter, the destination length is first set
                    // to the twin's length, so memcpy copies exactly the bytes that were sent.
                    if (frameCache.TwinFrame != null && frameCache.RelatedFrameLengthGet != null)
                    {
                        String frameSizeVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;
                        str = frameLength_Variable + " = " + frameSizeVariable + ";";
                        addCodeLine(str, indentation);
                    }

                    str = "memcpy( ";
                    str += frameData_Variable + ", ";
                    str += CNIBufferVariable + ", ";
                    str += frameLength_Variable + ");";
                    addCodeLine(str, indentation);

                    if (frameCache.TwinFrame != null && frameCache.RelatedFrameLengthGet != null)
                    {
                        String frameSizeVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;

                        // After the copy, the length is rounded up to an even number: 7 becomes 7
                        // + 1 = 8, while 8 stays 8 + 0 = 8.
                        str = frameLength_Variable + " = " + frameSizeVariable + " + " + frameSizeVariable + " % 2;";
                        addCodeLine(str, indentation);
                    }

                    // An internal copy reports VCE_OK and increments the RX counter. The raw
                    // unpack then runs, and the rxupdate flag is cleared last so the same data is
                    // not copied twice.
                    str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
                    addCodeLine(str, indentation);

                    str = frameRXCounter_Variable + " += 1;";
                    addCodeLine(str, indentation);

                    GenerateRawUnpack(virtualCode, addCodeLine, indentation, frameCache, function, accessorObj);

                    str = rxupdate_Variable + " = 0;";
                    addCodeLine(str, indentation);

                    addCodeLine("}", --indentation);

                    // Only ADHOC and MIXED frames mark the messages as not received and the slot
                    // as empty when no update is pending.
                    if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.ADHOC ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MIXED)
					{
						addCodeLine("else", indentation);
						addCodeLine("{", indentation++);

                        frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");

                        str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_EMPTY_SLOT + ";";
						addCodeLine(str, indentation);

						addCodeLine("}", --indentation);
					}
                }
                else
                {
                    // Frames that are not received internally are marked as access error with
                    // status CC_NOT_SYNCHRONIZED, unless they are XCP frames in XCP mode.
                    if (!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
                    {
                        frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_ACCESS_ERROR");

                        str = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RxStatus.Identifier + ".FrameRXStatus_reg = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_CC_NOT_SYNCHRONIZED + ";";
                        addCodeLine(str, indentation);
                    }
                }

				// Clearing pCtrl in the else branch means pCtrl stays non-NULL only when a
				// controller branch assigned it.
				str = pCtrl_specialVariable + " = NULL;";
				addCodeLine(str, indentation);

				addCodeLine("}", --indentation);

				/*********************************************************************/
				/*              SEND Frame to Task Cache                             */
				/*********************************************************************/
				addCodeLine("", indentation);
				// The buffer fetch runs only when a controller was selected, so it never reads
				// through a NULL pCtrl.
				str = "if ( " + pCtrl_specialVariable + " != NULL )";
				addCodeLine(str, indentation);
				addCodeLine("{", indentation++);

				GenerateFrameFetchFromBuffer(virtualCode, addCodeLine, function, frameCache, indentation, XCPMode, accessorObj);

				addCodeLine("}", --indentation);
			}
			else if (function.CopyInternalFrameCache[i])
			{
                // Internal copy without any controller path. The direction rules, length handling
                // and status updates are the same as in the internally received case above.
                String frameData_Variable, CNIBuffer_Variable, frameLength_Variable, rxupdate_Variable, frameRXStatus_regVariable, frameRXCounter_Variable;

                if (frameCache.GlobalDirection == EDirection.RECEIVE)
                {
                    frameData_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;

                    CNIBuffer_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;

                    frameLength_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).PayloadLength;

                    rxupdate_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxUpdate;

                    frameRXStatus_regVariable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RxStatus.Identifier + ".FrameRXStatus_reg";

                    frameRXCounter_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).RxCounter;
                }
                else
                {
                    frameData_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).Data;

                    CNIBuffer_Variable = frameCache + "." + ((HALdsftcomFrame)frameCache.DataType).Data;

                    frameLength_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;

                    rxupdate_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxUpdate;

                    frameRXStatus_regVariable = frameCache.TwinFrame.Identifier + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxStatus.Identifier + ".FrameRXStatus_reg";

                    frameRXCounter_Variable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxCounter;
                }

                str = "if ( " + rxupdate_Variable + " == 1 )";
                addCodeLine(str, indentation);
                addCodeLine("{", indentation++);

                if (frameCache.TwinFrame != null && frameCache.RelatedFrameLengthGet != null)
                {
                    String frameSizeVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;
                    str = frameLength_Variable + " = " + frameSizeVariable + ";";
                    addCodeLine(str, indentation);
                }

                str = "memcpy( ";
                str += frameData_Variable + ", ";
                str += CNIBuffer_Variable + ", ";
                str += frameLength_Variable + ");";

                addCodeLine(str, indentation);

                if (frameCache.TwinFrame != null && frameCache.RelatedFrameLengthGet != null)
                {
                    String frameSizeVariable = frameCache.TwinFrame + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).PayloadLength;

                    str = frameLength_Variable + " = " + frameSizeVariable + " + " + frameSizeVariable + " % 2;";
                    addCodeLine(str, indentation);
                }

                str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_VCE_OK + ";";
                addCodeLine(str, indentation);

                str = frameRXCounter_Variable + " += 1;";
                addCodeLine(str, indentation);

                GenerateRawUnpack(virtualCode, addCodeLine, indentation, frameCache, function, accessorObj);

                str = rxupdate_Variable + " = 0;";
                addCodeLine(str, indentation);

                addCodeLine("}", --indentation);

				if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.ADHOC ||
                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, frameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MIXED)
				{
					addCodeLine("else", indentation);
					addCodeLine("{", indentation++);

                    frameCache.RelatedFrameMsgsStatusUpdate.GenerateCall(addCodeLine, indentation, "DSFTCOM_MSG_NOT_RECEIVED");

					str = frameRXStatus_regVariable + " = " + EHALdsftcomRxFrameStatus.DSFTCOM_FRAME_EMPTY_SLOT + ";";
					addCodeLine(str, indentation);

					addCodeLine("}", --indentation);
				}
			}

            VirtualFTComCode.Variable nRXStatus_preVariable, nRXCounter_preVariable; VirtualFTComCode.Variable nullFrameIndication_preVariable;

            String frameRXStatus_Variable;
            // For a cache with direction BOTH, the status source and the derived error and
            // null-frame variables come from the twin frame.
            if (frameCache.GlobalDirection == EDirection.BOTH)
            {
                frameRXStatus_Variable = frameCache.TwinFrame.Identifier + "." + ((HALdsftcomFrame)frameCache.TwinFrame.DataType).RxStatus.Identifier;

                nRXStatus_preVariable = frameCache.TwinFrame.RelatedRXFrameErrorStatusVariable;
                nullFrameIndication_preVariable = frameCache.TwinFrame.RelatedRXNullFrameIndicatorVariable;
            }
            else
            {
                frameRXStatus_Variable = frameCache.Identifier + "." + ((HALdsftcomFrame)frameCache.DataType).RxStatus.Identifier;

                nRXStatus_preVariable = frameCache.RelatedRXFrameErrorStatusVariable;
                nullFrameIndication_preVariable = frameCache.RelatedRXNullFrameIndicatorVariable;
            }

            String frameRXStatusReg_Variable = frameRXStatus_Variable + ".FrameRXStatus_reg";

            if (nRXStatus_preVariable != null)
            {
                // Keeps the low 16 bits of the status register. For example, 0x00030005 becomes
                // 0x0005.
                str = nRXStatus_preVariable + " = " + frameRXStatusReg_Variable + " & 0x0000ffff;";
                addCodeLine(str, indentation);
            }

            if (nullFrameIndication_preVariable != null)
            {
                // The null-frame indication masks the register with the
                // DSFTCOM_NULL_FRAME_RECEIVED flag and shifts the result right by 17.
                str = nullFrameIndication_preVariable + " = ((" + frameRXStatusReg_Variable + " & " + EHALdsftcomRxFrameStatus.DSFTCOM_NULL_FRAME_RECEIVED + ") >> 17);";
                addCodeLine(str, indentation);
            }

			// Signal unpacking is skipped for XCP frames in XCP mode.
			if(!XCPMode || !FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj))
			{
					GenerateSignalUnpack(virtualCode, addCodeLine, indentation, function, frameCache, accessorObj);
			}
			
            if (XCPMode && FrameRelatedChecker.IsXCPFrame(relatedBusCfgFrame, accessorObj) && frameCache.GlobalDirection == EDirection.BOTH)
            {
                addCodeLine("}", --indentation);
            }

			// Closes the cycle repetition block opened at the start of the method.
			addCodeLine("}", --indentation);
		}

        /*
			This function generates the RX Part only for the Cyclic Channel
		*/
		private static void GenerateCyclicRxPart(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, Object taskChainCounterValue, int indentation, Boolean XCPMode, VirtualFTComCode.Variable CycRxCtrlVar, BDASAccessors accessorObj)
		{
			// Emits reception for in frames that carry the given cyclic RX enable. ADHOC and MIXED
			// frames are filtered by the counter value when one is given. CYCLIC and MULTIPLEXED
			// frames are received on every call, each under its own repetition test.
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
			IObjectBase communicationTask = function.relatedTask;

			IObjectBase relatedECUFrame;

            foreach (FrameVariable inFrameCache in function.RelatedInFrameCache)
			{
				if (inFrameCache.ControlVariables.Contains(CycRxCtrlVar))
				{
					relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children((IObjectBase)inFrameCache.RelatedFrame).First();

					if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.ADHOC ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MIXED)
					{
						if ( taskChainCounterValue != null)
                        {
							// The indexer needs the frame's entry for the counter identifier.
							// Frames assigned another value produce no code in this counter
							// branch.
							if (inFrameCache.RelatedTaskChainCounterValue[function.RelatedTaskChainCounter.Identifier] == (UInt32)taskChainCounterValue)
							{
								GenerateReceiveFrame(virtualCode, addCodeLine, inFrameCache, function, CycleLo, indentation, XCPMode, accessorObj);
							} 
                        }
						else
						{
							GenerateReceiveFrame(virtualCode, addCodeLine, inFrameCache, function, CycleLo, indentation, XCPMode, accessorObj);
						}
					}
                    else if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.CYCLIC ||
                             FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.MULTIPLEXED)
					{
						GenerateReceiveFrame(virtualCode, addCodeLine, inFrameCache, function, CycleLo, indentation, XCPMode, accessorObj);
					}
				}
			}
		}

		/*
			This function generates the RX Part for the event channel
		*/
		private static void GenerateEventRxPart(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, int indentation, Boolean XCPMode, VirtualFTComCode.Variable EtRxCtrlVar, BDASAccessors accessorObj)
		{
			// Emits reception for EVENT and EVENT_MULTIPLEXED in frames that carry the given event
			// RX enable. There is no counter filtering and no extra guard, because the caller
			// already wraps this in the enable test.
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
            IObjectBase communicationTask = function.relatedTask;

            IObjectBase relatedECUFrame;

            foreach (FrameVariable inFrameCache in function.RelatedInFrameCache)
			{
				if (inFrameCache.ControlVariables.Contains(EtRxCtrlVar))
				{
					relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children((IObjectBase)inFrameCache.RelatedFrame).First();

					if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.EVENT ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.EVENT_MULTIPLEXED)
					{
                        GenerateReceiveFrame(virtualCode, addCodeLine, inFrameCache, function, CycleLo, indentation, XCPMode, accessorObj);
					}
				}
			}
		}

		/*
			This function generates the RX Part for the combination of cyclic and event reception.
		*/
        private static void GenerateCyclicEventRxPart(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable EtRxEnable, VirtualFTComCode.Variable CycRxEnable,
			                                          VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
		{
			// Emits reception for CYCLIC_EVENT and CYCLIC_MULTIPLEXED in frames that carry both
			// enables. The frame is received when either enable is 1, so a single receive block
			// serves both triggers.
			String str;
			IFormatProvider usFormatInfo = CultureInfo.GetCultureInfo( "en-US" );
            IObjectBase communicationTask = function.relatedTask;
			IObjectBase relatedECUFrame;

            foreach (FrameVariable inFrameCache in function.RelatedInFrameCache)
			{
				if (inFrameCache.ControlVariables.Contains(EtRxEnable) && inFrameCache.ControlVariables.Contains(CycRxEnable))
				{
                    relatedECUFrame = accessorObj.BusCfgFrameIfc.Relations.ECUFrameRef.Children((IObjectBase)inFrameCache.RelatedFrame).First();

					if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.CYCLIC_EVENT ||
                        FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, relatedECUFrame, inFrameCache, EFrameDirection.RECEIVE, accessorObj) == EFrameTriggeringType.CYCLIC_MULTIPLEXED)
					{
						// Unlike the TX side, the two enables are combined with OR. Either enable
						// alone is enough to read the frame.
						str = "if ( " + EtRxEnable.Identifier + " == 1 || " + CycRxEnable.Identifier + " == 1 )";
						addCodeLine(str, indentation);
						addCodeLine("{", indentation++);

						GenerateReceiveFrame(virtualCode, addCodeLine, inFrameCache, function, CycleLo, indentation, XCPMode, accessorObj);

						addCodeLine("}", --indentation);
					}
				}
			}
		}

        /*
			This function is entry for generation the body of the rx task chain counter setting function.
		*/
        private static void GenerateRXPart(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.Variable CycleLo, VirtualFTComCode.Variable CycleHi, AddCodeLine addCodeLine, FTComTaskAPI function, Object taskChainCounterValue, int indentation, Boolean XCPMode, BDASAccessors accessorObj)
        {
            // RX entry per counter value. It sorts the cyclic and event RX enable variables of the
            // in frames the same way as the TX side, then emits cyclic, event and mixed sections.
            // There is no ECU-level enable on the receive side, so the sections are emitted
            // directly at the caller's level.
            String str;

            IList<VirtualFTComCode.GlobalVariable> cyclicRxEnableList = new List<VirtualFTComCode.GlobalVariable>();
            IList<VirtualFTComCode.GlobalVariable> eventRxEnableList = new List<VirtualFTComCode.GlobalVariable>();

            Boolean o_cyclic = false, o_events = false, o_mixed = false;

            foreach (FrameVariable inFrameCacheIterator in function.RelatedInFrameCache)
            {
                foreach (VirtualFTComCode.GlobalVariable controlvariable in inFrameCacheIterator.ControlVariables)
                {
                    switch (controlvariable.VariableType)
                    {
                        case VirtualFTComCode.EVariableType.dsftcom_cyc_rx_enable:
                            {
                                // CYCLIC_EVENT and CYCLIC_MULTIPLEXED frames mark the mixed
                                // section, while other frames mark the pure cyclic section. Both
                                // kinds share one deduplicated list.
                                if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.CYCLIC_EVENT &&
                                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.RECEIVE, accessorObj) != EFrameTriggeringType.CYCLIC_MULTIPLEXED)
                                {
                                    o_cyclic = true;
                                    if (!cyclicRxEnableList.Contains(controlvariable))
                                        cyclicRxEnableList.Add(controlvariable);
                                }
                                else
                                {
                                    if (!cyclicRxEnableList.Contains(controlvariable))
                                        cyclicRxEnableList.Add(controlvariable);
                                    o_mixed = true;
                                }
                                break;
                            }

                        case VirtualFTComCode.EVariableType.dsftcom_et_rx_enable:
                            {
                                // Four triggering types count as mixed for event RX variables, and
                                // this check passes SEND as the direction.
                                if (FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_EVENT &&
                                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.CYCLIC_MULTIPLEXED &&
                                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.MIXED_CYCLIC &&
                                    FrameRelatedChecker.GetFrameTriggeringType_WoT(virtualCode.KMatrixData, inFrameCacheIterator.RelatedFrame, inFrameCacheIterator, EFrameDirection.SEND, accessorObj) != EFrameTriggeringType.MIXED_EVENT)
                                {
                                    o_events = true;
                                    if (!eventRxEnableList.Contains(controlvariable))
                                        eventRxEnableList.Add(controlvariable);
                                }
                                else
                                {
                                    if (!eventRxEnableList.Contains(controlvariable))
                                        eventRxEnableList.Add(controlvariable);
                                    o_mixed = true;
                                }
                                break;
                            }
                    }
                }
            }

            if (o_cyclic)
            {
                foreach (VirtualFTComCode.GlobalVariable cyclicRxEnableVariable in cyclicRxEnableList)
                {
                    // As on the TX side, a cyclic RX variable only gets its block if at least one
                    // of its frames matches the current counter value.
                    if (AtLeastOneFrameWithAssignedTaskChainCounterValueExists(cyclicRxEnableVariable, VirtualFTComCode.EDirection.RECEIVE, function, function.RelatedTaskChainCounter, taskChainCounterValue, accessorObj))
                    {
                        str = "if ( " + cyclicRxEnableVariable.Identifier + " == 1 )";
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        GenerateCyclicRxPart(virtualCode, CycleLo, CycleHi, addCodeLine, function, taskChainCounterValue, indentation, XCPMode, cyclicRxEnableVariable, accessorObj);

                        addCodeLine("}", --indentation);
                    }
                }
            }

            // Event RX sections are emitted for every collected event variable, with no counter
            // filter.
            if (o_events)
            {
                foreach (VirtualFTComCode.GlobalVariable eventRxEnableVariable in eventRxEnableList)
                {
                    {
                        str = "if ( " + eventRxEnableVariable.Identifier + " == 1 )";
                        addCodeLine(str, indentation);
                        addCodeLine("{", indentation++);

                        GenerateEventRxPart(virtualCode, CycleLo, CycleHi, addCodeLine, function, indentation, XCPMode, eventRxEnableVariable, accessorObj);

                        addCodeLine("}", --indentation);
                    }
                }
            }

            // Tries every pair of cyclic and event RX variable. Only frames that carry both
            // variables of a pair produce code.
            if (o_mixed)
            {
                foreach (VirtualFTComCode.GlobalVariable cyclicRxEnableVariable in cyclicRxEnableList)
                {
                    foreach (VirtualFTComCode.GlobalVariable eventRxEnableVariable in eventRxEnableList)
                    {
                        GenerateCyclicEventRxPart(virtualCode, eventRxEnableVariable, cyclicRxEnableVariable, CycleLo, CycleHi, addCodeLine, function, indentation, XCPMode, accessorObj);
                    }
                }
            }
        }
        #endregion
    }
}
