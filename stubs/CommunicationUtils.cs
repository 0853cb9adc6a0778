// Stand-in for the framework namespace IXRIRIO.CommunicationUtils (the maker's library, not available here).
using System;

namespace IXRIRIO.CommunicationUtils
{
    /// <summary>
    /// A communication call that failed.
    /// </summary>
    public class CGetLastErrorException : Exception
    {
        public CGetLastErrorException(string a_strMessage) : base(a_strMessage)
        {
        }
    }
}
