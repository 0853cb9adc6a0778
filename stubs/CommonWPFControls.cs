// Stand-in for the framework namespace IXRIRIO.CommonWPFControls (the maker's library, not available
// here): the numeric slider of the dialogs and the dispatcher wrapper.
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using IXRIRIO.BaseInterfacesAndTypes;

namespace IXRIRIO.CommonWPFControls
{
    /// <summary>
    /// A slider whose value moves in steps of minStepSize.
    /// </summary>
    public class CNumericSlider : Slider
    {
        public double minStepSize
        {
            get { return TickFrequency; }
            set
            {
                TickFrequency = value;
                SmallChange = value;
                IsSnapToTickEnabled = true;
            }
        }
    }

    /// <summary>
    /// Runs delegates through the dispatcher of a WPF element.
    /// </summary>
    public class CWPFInvokeWrapper : IInvokeObject
    {
        private readonly Dispatcher m_dispatcher;

        private CWPFInvokeWrapper(Dispatcher a_dispatcher)
        {
            m_dispatcher = a_dispatcher;
        }

        public static explicit operator CWPFInvokeWrapper(DispatcherObject a_object)
        {
            return new CWPFInvokeWrapper(a_object.Dispatcher);
        }

        public bool isInvokeRequired
        {
            get { return !m_dispatcher.CheckAccess(); }
        }

        public object invoke(Delegate a_method, params object[] a_args)
        {
            return m_dispatcher.Invoke(a_method, a_args);
        }
    }
}
