/*
 * Static read-only queries over the bus configuration and K-matrix object model, used by the code
 * builders to decide what to generate. Each method takes a root, frame or signal instance plus the
 * BDASAccessors bundle. It navigates relations through the typed interfaces and reduces the result
 * to a flag, an enum value or a list. The methods hold no state, so they can be called in any
 * order. Several of them assume a relation has at least one child and take that child with
 * First().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.DefaultImpl;

using torneTec.FlexRayMM.FTComCodeGenerator;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.FlexRayMM.Data.Bus;
using TorneTec.Hbc.MetaModel;	
using TorneTec.Hbc.Services;
using TorneTec.Hbc.Data;
using TorneTec.FlexRayMM.Data.Descriptions;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using TorneTec.FlexRayMM.Data.KMatrix;
	
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
	internal static class DataStructureAnalyzer
	{
		/// <summary>
		/// Compares the first IsChildOfBusCfgSignal child of the tested instance with the first
		/// child of every other instance in the list, and stops at the first match. The tested
		/// instance itself is skipped by reference, so a list holding only that instance yields
		/// false. A non-null but empty child sequence makes First() throw.
		/// </summary>
		internal static bool HILSignalIsUsedMultipleTimes( IList< IObjectBase> AllHILSignalsInstances, IObjectBase HILSignalInstanceToTest, BDASAccessors accessorObj)
		{
			bool isUsedMultipleTimes = false;

			IEnumerable<IObjectBase> SignalInstancesClilds = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(HILSignalInstanceToTest);

			foreach( IObjectBase signalInstance in AllHILSignalsInstances)
			{
				if ( signalInstance != HILSignalInstanceToTest)
				{
					IEnumerable<IObjectBase> CurrentSignalInstancesChild = accessorObj.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgSignal.Children(signalInstance);

					if ( (SignalInstancesClilds != null) && (CurrentSignalInstancesChild != null) && (CurrentSignalInstancesChild.First() == SignalInstancesClilds.First()) )
					{
						isUsedMultipleTimes = true;
                        break;
					}
				}
			}
			return isUsedMultipleTimes;
		}


		/// <summary>
		/// An unset nullable flag counts as not PDU based, so a missing property yields false
		/// rather than an exception.
		/// </summary>
		internal static bool CheckPDUMode( IObjectBase root, BDASAccessors accessorObj)
		{	
			bool returnValue = false;

            Nullable<bool> value = accessorObj.KMatrixRootIfc.Data.ECUNetworkFileIsPDUBased.GetValue(root);
			if ( value.HasValue)
			{
                returnValue = accessorObj.KMatrixRootIfc.Data.ECUNetworkFileIsPDUBased.GetValue(root).Value;
			}			
			return returnValue;
		}

		internal static bool HasTransmissionModes( IKMatrixData kMatrixData, BDASAccessors accessorObj)
		{
			IKMatrixTransmissionModeDeclaration tmd = kMatrixData.Entities.TransmissionModeDeclaration;
			bool hasTm = tmd.TopNodes.Any();
			return hasTm;
		}

		/// <summary>
		/// The condition groups as (FIBEX and version 3.0.0 or 3.1.0) or AUTOSAR. FIBEX 3.1.0 and
		/// any AUTOSAR file therefore give false, while FIBEX with another version string, or any
		/// other format, keeps the default true. The comparisons are exact string matches, so a
		/// version of 3.1 does not match.
		/// </summary>
		internal static bool ShallStartBitPositionBeCorrected(IObjectBase root, BDASAccessors accessorObj)
		{
			bool startBitPositionShallBeCorrected = true;

			string fileFormat  = accessorObj.KMatrixRootIfc.Data.ECUNetworkFileFormat.GetValue(root);
			string fileVersion = accessorObj.KMatrixRootIfc.Data.ECUNetworkFileVersion.GetValue(root);

			if ( (fileFormat.CompareTo("FIBEX") == 0) && ((fileVersion.CompareTo("3.0.0") == 0) || ( fileVersion.CompareTo("3.1.0") == 0)) 
				 || (fileFormat.CompareTo("AUTOSAR") == 0) )
			{
				startBitPositionShallBeCorrected = false ;
			}
			return startBitPositionShallBeCorrected;
		}

		/// <summary>
		/// Walks three relation levels, from frame to E2E signal IPDUs to protections to
		/// descriptions, and flattens every description found into one list in traversal order.
		/// Returns an empty list when the frame has none. A description reached through two
		/// protections appears twice.
		/// </summary>
		internal static IList<IObjectBase> GetE2EProtectionDescription(IObjectBase ECUFrame, BDASAccessors accessorObj)
		{
			IList<IObjectBase> EndToEndDescriptions = new List<IObjectBase>();

			IEnumerable<IObjectBase> EndToEndSignalsIPDU = accessorObj.KMatrixFrameIfc.Relations.IsChildOfKMatrixEndToEndProtectionSignalIPDU.Children(ECUFrame);
			foreach (IObjectBase e2eSignalIpdu in EndToEndSignalsIPDU)
			{
				IEnumerable<IObjectBase> e2eProtections = accessorObj.KMatrixE2ESignalIPDU.Relations.IsChildOfKMatrixEndToEndProtection.Children(e2eSignalIpdu);
				foreach (IObjectBase e2eProtection in e2eProtections)
				{
					IEnumerable<IObjectBase> e2eDescriptions = accessorObj.KMatrixE2EProtection.Relations.IsParentOfKMatrixEndToEndDescription.Children(e2eProtection);
					foreach (IObjectBase e2eDescription in e2eDescriptions)
					{
						EndToEndDescriptions.Add(e2eDescription);
					}
				}
			}
			return EndToEndDescriptions;
		}

		/// <summary>
		/// True only for the exact format string AUTOSAR, which is also one of the conditions that
		/// make ShallStartBitPositionBeCorrected return false.
		/// </summary>
		internal static bool ShallAutosarPDUStartBitPositionUsed(IObjectBase root, BDASAccessors accessorObj)
		{
			bool startBitPositionUsed = false;

			string fileFormat = accessorObj.KMatrixRootIfc.Data.ECUNetworkFileFormat.GetValue(root);

			if ( fileFormat.CompareTo("AUTOSAR") == 0)
			{
				startBitPositionUsed = true ;
			}
			return startBitPositionUsed;
		}

		/// <summary>
		/// Takes the first project settings child of the root and unwraps its nullable enum with
		/// Value. The root must therefore have project settings and the property must be set,
		/// otherwise an exception is thrown.
		/// </summary>
		internal static EPhysicalDataTypeConversionLayer CheckPhysicalDataTypeConversionLayer(IObjectBase root, BDASAccessors accessorObj)
		{	
			IObjectBase projectSettings = accessorObj.BusCfgRootIfc.Relations.IsParentOfBusCfgProjectSettings.Children(root).First();
			return accessorObj.BusCfgDataPrjSettingsIfc.Data.PhysicalDataTypeConversionLayer.GetValue(projectSettings).Value;			
		}

		/// <summary>
		/// True only when the PreparedForMultipleBussesOnCN flag is set to true and a non-zero
		/// ConfigurationId is present. For example, flag true with id 0 or no id gives false, and
		/// flag true with id 5 gives true. An unset or false flag gives false whatever the id.
		/// </summary>
		internal static bool IsConfigurationPreparedForMultipleBussesOnCN(IObjectBase root, BDASAccessors accessorObj)
		{
			bool returnValue = false;

			IObjectBase projectSettings = accessorObj.BusCfgRootIfc.Relations.IsParentOfBusCfgProjectSettings.Children(root).First();

			Nullable<bool> prepareForMultipleBussesOnCN = accessorObj.BusCfgDataPrjSettingsIfc.Data.PreparedForMultipleBussesOnCN.GetValue(projectSettings);

			if (prepareForMultipleBussesOnCN.HasValue)
			{
				if (accessorObj.BusCfgDataPrjSettingsIfc.Data.PreparedForMultipleBussesOnCN.GetValue(projectSettings).Value)
				{

					Nullable<UInt32> cnConfigID = accessorObj.BusCfgDataPrjSettingsIfc.Data.ConfigurationId.GetValue(projectSettings);
					if (cnConfigID.HasValue)
					{
						returnValue = Convert.ToUInt32(accessorObj.BusCfgDataPrjSettingsIfc.Data.ConfigurationId.GetValue(projectSettings).Value) != 0;
					}

				}
			}
			return returnValue;

		}

	}

}
