// Stand-in for the framework namespace IXRIRIO.TV4Interfaces (the maker's library, not available here):
// the host's communication adapter and message box, and the operating mode, as interfaces the host
// implements. Nothing here talks to a device.
using System;
using IXRIRIO.BaseInterfacesAndTypes;

namespace IXRIRIO.TV4Interfaces
{
    public interface IErrorEventArg
    {
        string error { get; }
    }

    public interface IReadItemEventArg
    {
        string Value { get; }
        int intValue { get; }
    }

    public interface IWriteItemEventArg
    {
    }

    public delegate void ErrorEventHandler(object a_sender, IErrorEventArg a_eventArgs);
    public delegate void ReadResultEventHandler(object a_sender, IReadItemEventArg a_eventArgs);
    public delegate void WriteResultEventHandler(object a_sender, IWriteItemEventArg a_eventArgs);

    /// <summary>
    /// The host's link to the device: asynchronous reads and writes report through the events, raised
    /// through invokeObject; the synchronous calls wait for the answer (null or false on an error).
    /// </summary>
    public interface IEasyCommunicationAdapter : IDisposable
    {
        IInvokeObject invokeObject { set; }

        event ErrorEventHandler errorResultEvent;
        event ReadResultEventHandler readAsyncResultEvent;
        event WriteResultEventHandler writeAsyncResultEvent;

        void readAsync(string a_strId);
        void writeAsync(string a_strId, object a_value);

        string readSyncWithMessageQueue(string a_strId);
        bool writeSyncWithMessageQueue(string a_strId, object a_value);
    }

    public enum ProviderMessageBoxButtons
    {
        OK,
        OKCancel
    }

    public enum ProviderMessageBoxIcon
    {
        Error,
        Information,
        Question
    }

    public enum ProviderMessageBoxDefaultButton
    {
        Button1,
        Button2
    }

    public enum ProviderMessageBoxResultEx
    {
        OK,
        Cancel
    }

    /// <summary>
    /// The host's message box.
    /// </summary>
    public interface IMessageBoxProvider
    {
        ProviderMessageBoxResultEx Show(string a_strText, string a_strDetail, string a_strTitle, ProviderMessageBoxButtons a_buttons, ProviderMessageBoxIcon a_icon, ProviderMessageBoxDefaultButton a_defaultButton);
        ProviderMessageBoxResultEx Show(string a_strText, string a_strTitle, ProviderMessageBoxButtons a_buttons, ProviderMessageBoxIcon a_icon);
    }

    /// <summary>
    /// The host's operating mode; user level 2 is the service level.
    /// </summary>
    public interface IOperatingMode
    {
        int getUserLevel();
    }
}
