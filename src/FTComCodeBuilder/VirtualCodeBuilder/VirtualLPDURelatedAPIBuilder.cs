namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
  using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
  
  /// <summary>
  /// Creates VirtualFTComCode class for the particular element which includes the information about the functions, variables, structures, enumerations, macros, ...
  /// </summary>
  internal class VirtualLPDURelatedAPIBuilder
  {

    #region internal methods




    /// <summary>
    /// Builds the internal pack API for an LPDU that is sent
    /// </summary>
    /// <param name="virtualCode">The virtual code to be updated</param>
    /// <param name="LPDUCacheVariable">The LPDU cache variable the API belongs to</param>
    /// <param name="fibexPlusMode">The fibex plus mode</param>
    /// <param name="accessorObj">The bus data access accessors</param>
    internal static void TXLPDUPack(VirtualFTComCode virtualCode, LPDUVariable LPDUCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
    {
      // Only sending LPDUs get a pack routine; for a receive-only LPDU nothing is built and
      // RelatedLPDUPack keeps whatever value it had before.
      if (LPDUCacheVariable.GlobalDirection == EDirection.SEND ||
       LPDUCacheVariable.GlobalDirection == EDirection.BOTH)
      {
        // The pack routine returns void and its name is built from the prefix "dsftcom_pack_LPDU_"
        // and the LPDU cache variable; the HAL element "void" must already be registered, or the
        // dictionary lookup throws.
        LPDURelatedAPI relatedLPDUPack = VirtualAPIBuilder.CreateLPDUAPI(virtualCode, (DataType)virtualCode.m_HALElements["void"], "dsftcom_pack_LPDU_", torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.ELPDURelatedAPIType.InternalPackLPDU, LPDUCacheVariable, 1, accessorObj);
        DataType tempType1 = (DataType)virtualCode.HALElements["UInt32"];
        // The single UInt32 parameter "pack_mode" is added after creation, so it becomes the only
        // parameter unless CreateLPDUAPI already added some.
        Variable tempVariable1 = new Variable(tempType1, "pack_mode", 0);
        relatedLPDUPack.ParametersCollection.Add(tempVariable1.Identifier, tempVariable1);
        // The routine is emitted as inline, so the generated C code defines it where it is used
        // rather than as a separately linked function.
        relatedLPDUPack.IsInline = true;
        LPDUCacheVariable.RelatedLPDUPack = relatedLPDUPack;
      }
    }




    /// <summary>
    /// Builds the internal commit condition check API for an LPDU that is sent
    /// </summary>
    /// <param name="virtualCode">The virtual code to be updated</param>
    /// <param name="LPDUCacheVariable">The LPDU cache variable the API belongs to</param>
    /// <param name="fibexPlusMode">The fibex plus mode</param>
    /// <param name="accessorObj">The bus data access accessors</param>
    internal static void TXLPDUCommitConditionCheck(VirtualFTComCode virtualCode, LPDUVariable LPDUCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
    {
      // Uses the same send-or-both test as TXLPDUPack, so an LPDU that has a commit condition
      // check also has a pack routine.
      if (LPDUCacheVariable.GlobalDirection == EDirection.SEND ||
         LPDUCacheVariable.GlobalDirection == EDirection.BOTH)
      {
        // The check routine returns a UInt32, which is the type of the "Commit" local declared
        // below.
        LPDURelatedAPI relatedLPDUConditionCheck = VirtualAPIBuilder.CreateLPDUAPI(virtualCode, (DataType)virtualCode.m_HALElements["UInt32"], "dsftcom_commit_condition_check_LPDU_", torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.ELPDURelatedAPIType.InternalCommitConditionCheck, LPDUCacheVariable, 1, accessorObj);
        DataType tempType1 = (DataType)virtualCode.HALElements["UInt32"];
        // The current cycle value is passed as two UInt32 halves, low first and then high; the
        // signature sorts parameters by order, so the high half gets order 1 to follow the low.
        Variable tempVariable1 = new Variable(tempType1, "curr_cycle_lo_value", 0);
        relatedLPDUConditionCheck.ParametersCollection.Add(tempVariable1.Identifier, tempVariable1);
        tempType1 = (DataType)virtualCode.HALElements["UInt32"];
        tempVariable1 = new Variable(tempType1, "curr_cycle_hi_value", 1);
        relatedLPDUConditionCheck.ParametersCollection.Add(tempVariable1.Identifier, tempVariable1);

        // "Commit" has no initial value here, so the generated body must assign it before it is
        // read.
        Variable tempVariable2 = new Variable((DataType)virtualCode.HALElements["UInt32"], "Commit", 0);
        relatedLPDUConditionCheck.LocalVariablesCollection.Add(tempVariable2.Identifier, tempVariable2);
        Variable tempVariable3 = new Variable((DataType)virtualCode.HALElements["UInt8"], "UpdateBitInBufferIsOne", 0);
        // The static keyword carries the ends with a space because it is written directly in front
        // of the type.
        tempVariable3.Keyword = "static ";
        // The "0" initializer applies once, to the first call only, because the variable is
        // static. After that, UpdateBitInBufferIsOne keeps its value from one call of the check
        // routine to the next.
        tempVariable3.RequiresInitialization = true;
        tempVariable3.InitValue = "0";
        relatedLPDUConditionCheck.LocalVariablesCollection.Add(tempVariable3.Identifier, tempVariable3);
        relatedLPDUConditionCheck.IsInline = true;

        LPDUCacheVariable.RelatedCommitConditionCheck = relatedLPDUConditionCheck;
      }
    }


    #endregion



    #region constructors

    /// <summary>
    /// Standard constructor.
    /// </summary>
    public VirtualLPDURelatedAPIBuilder()
    {
    }


    #endregion

  }
}
