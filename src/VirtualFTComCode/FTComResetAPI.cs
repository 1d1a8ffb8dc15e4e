using System.Collections.Generic;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
  /// <summary>
  /// Represents the reset function of the generated code.
  /// </summary>
  internal class FTComResetAPI : Function
  {
    /// <summary>
    /// Creates a new instance of the FTComResetAPI class.
    /// </summary>
    /// <param name="type">The type of the function</param>
    /// <param name="identifier">The name of the function</param>
    /// <param name="order">The number of the order for the function</param>
    public FTComResetAPI(DataType type, string identifier, int order)
      : base(type, identifier, order)
    {
      // Created in the constructor so the cache is never null, even when no frame variable is ever
      // added.
      m_RelatedFrameCache = new List<FrameVariable>();
    }

    #region Fields

    /// <summary>
    /// Caches the reset handler related frame variables.
    /// </summary>
    private IList<FrameVariable> m_RelatedFrameCache;

    #endregion

    #region GlobalVariables

    /// <summary>
    /// Adds the passed frame var to the cache of reset handler related frame variables.
    /// </summary>
    /// <param name="frameVariable">The frame var to be added.</param>
    public void AddRelatedFrameCache(FrameVariable frameVariable)
    {
      // Null and duplicate entries are not checked here, so the same frame variable can be listed
      // more than once.
      m_RelatedFrameCache.Add(frameVariable);
    }

    /// <summary>
    /// Retrieves a list of reset handler related frames.
    /// </summary>
    public IList<FrameVariable> RelatedFrameCache
    {
      // Returns the live list, not a copy, so callers can add or remove entries directly without
      // going through AddRelatedFrameCache.
      get { return m_RelatedFrameCache; }
    }

    #endregion
  }
}
