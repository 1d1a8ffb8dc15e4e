/*
 * Emits C source lines for runtime data checks into the generated FTCom code, each wrapped in an
 * #ifdef on a configuration macro whose name carries the configuration-id postfix. Both methods
 * look up that macro and the fault-reporting HAL defines by name in the virtual code containers,
 * so those entries must exist beforehand. Indentation is passed by value. The post-increment on
 * the opening brace and the explicit decrement on the closing brace put the body one level deeper
 * and the braces at the outer level.
 */
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using TorneTec.FlexRayMM.Data.MessageManager;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
	internal static class RealChecksBuilder
	{
		/// <summary>
		/// Generates a test that the message's MemTest member still equals the memtest number
		/// define, and reports corruption with the message name as a quoted string argument. A null
		/// message produces no lines at all.
		/// </summary>
		internal static void GenerateIntegrityCheck( VirtualFTComCode.VirtualFTComCode virtualCode,
													 AddCodeLine addCodeLine,
													 MessageVariable message,
													 int indentation )
		{
			if ( message != null )
			{
				string MemtestDefineName = "DATA_INTEGRITY_CHECK";

				MemtestDefineName += CommonDMChecker.GetConfigIdAsVariablePostfix( virtualCode.BusCfgData );

				VirtualFTComCode.Define IntCheckDefine = virtualCode.ConfigMacrosContainer[ MemtestDefineName ];

				addCodeLine( "#ifdef " + IntCheckDefine.Identifier, indentation ); 

					VirtualFTComCode.Define memtestDefine = (Define)(virtualCode.HALElements["DSFTCOM_MEMTESTNUMBER"]);

					VirtualFTComCode.Define IntFaultDefine   = (Define)(virtualCode.HALElements["DSFRAL_EH_FTCNI_CORRUPTED"]);


					addCodeLine( "if ( " + message.Identifier + "." + ((VirtualFTComCode.MessageType)message.DataType).MemTest.Identifier + " != " + memtestDefine.Identifier + " )", indentation); 
						addCodeLine( "{", indentation++ );

							IntFaultDefine.GenerateCall( addCodeLine, indentation, new string[] { "\"" + message.Identifier + "\""}  );

						addCodeLine( "}", indentation =  indentation -1);

				addCodeLine( "#endif", indentation ); 
			}
		}

		/// <summary>
		/// The emitted code ends with an else inside the #ifdef. When the macro is defined,
		/// whatever statement is emitted next becomes the branch taken for an empty TX buffer.
		/// Without the macro, that statement stands alone and runs unconditionally.
		/// </summary>
		internal static void GenerateConsistencyCheck( VirtualFTComCode.VirtualFTComCode virtualCode,
													   AddCodeLine addCodeLine,
													   string pController, 
													   string nBuffer,
													   int indentation)
		{
			string MemtestDefineName = "DATA_CONSISTENCY_CHECK";

			MemtestDefineName += CommonDMChecker.GetConfigIdAsVariablePostfix( virtualCode.BusCfgData );

			VirtualFTComCode.Define ConsCheckDefine = virtualCode.ConfigMacrosContainer[ MemtestDefineName ];

			addCodeLine( "#ifdef " + ConsCheckDefine.Identifier, indentation ); 

				VirtualFTComCode.Define consFaultDefine   = (Define)(virtualCode.HALElements["DSFRAL_EH_BUFFER_FULL"]);


				addCodeLine( "if ( !DSFRAL_CHECK_TX_BUFFER_EMPTY( " + pController + ", " + nBuffer + " ) ) ", indentation ); 
					addCodeLine( "{", indentation++ );

						consFaultDefine.GenerateCall( addCodeLine, indentation, new string[] { pController , nBuffer } );

					addCodeLine( "}", indentation =  indentation -1);

					addCodeLine( "else", indentation ); 

			addCodeLine( "#endif", indentation ); 
						
		}
	}
}
