/*
 * Writes the C body of FTCom status API functions by dispatching on each function's API type.
 */
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.RealCodeBuilder
{
	internal static class RealStatusAPIBuilder
	{
		/// <summary>
		/// Returns the related status variable directly, giving a one-line body of the form return
		/// identifier;.
		/// </summary>
		private static void GenerateFTComStatusGetNullCounter( AbstractGenerator.Interfaces.AddCodeLine addCodeLine, FTComStatusAPI function, int indentation )
		{
			Variable neededVariable  = function.RelatedStatusVariable;

			string code = "return " + neededVariable.Identifier + ";";

			addCodeLine(code, indentation);
		}

		internal static void GenerateFTComStatusAPIBody( AbstractGenerator.Interfaces.AddCodeLine addCodeLine, FTComStatusAPI function, int indentation )
		{
			EFTComStatusAPIType totalAPIType = function.APIFunctionType;

			// Only GetNullCounter is handled; any other API type leaves the body empty.
			switch (totalAPIType)
			{
				case EFTComStatusAPIType.GetNullCounter :
				{
					GenerateFTComStatusGetNullCounter(addCodeLine, function, indentation);
				}
				break;
			}
		}
	}
}
