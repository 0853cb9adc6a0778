// Stand-in for the framework namespace IXRIRIO.PureBaseTools (the maker's library, not available here).
namespace IXRIRIO.PureBaseTools
{
    public delegate void MethodInvoker();
}
