// Stand-in for the framework namespace IXRIRIO.BaseInterfacesAndTypes (the maker's library, not
// available here): the invoke interface and, for the chart part, the host's connection types.
using System;

namespace IXRIRIO.BaseInterfacesAndTypes
{
    /// <summary>
    /// Runs a delegate on the thread that owns an object.
    /// </summary>
    public interface IInvokeObject
    {
        bool isInvokeRequired { get; }
        object invoke(Delegate a_method, params object[] a_args);
    }
}
