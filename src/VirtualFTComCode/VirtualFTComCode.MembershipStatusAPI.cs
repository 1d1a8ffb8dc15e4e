/*
 * Describes a membership status setting function in the virtual code model. It adds to the base
 * Function only a string identifier, fixed at construction and exposed read-only.
 */
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Class representing the membership status setting API.
    /// </summary>
    internal class MembershipStatusAPI : Function
    {
        #region Fields
        private string m_MembershipStatusIdentifier; 
        #endregion

        public MembershipStatusAPI(DataType type, string identifier, int order, string MembershipStatusIdentifier)
            : base(type, identifier, order)
        {
            // Stored as given with no null check; there is no setter, so it cannot change later.
            m_MembershipStatusIdentifier = MembershipStatusIdentifier;
        }

        public string MembershipStatusIdentifier
        {
            get { return m_MembershipStatusIdentifier; }
        }
    }
}
