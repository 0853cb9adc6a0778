// Stand-in for the framework namespace IXRIRIO.StandardTrovisCommonTools3 (the maker's library, not
// available here): access to the host's message box.
using IXRIRIO.CoreObjects;
using IXRIRIO.TV4Interfaces;

namespace IXRIRIO.StandardTrovisCommonTools3
{
    public static class CMessageBox
    {
        /// <summary>
        /// The message box that the host put into the application info under "MessageBoxProvider".
        /// </summary>
        public static IMessageBoxProvider get(IApplicationInfo a_info)
        {
            return (IMessageBoxProvider)a_info.getAdditionalValue("MessageBoxProvider");
        }
    }
}
