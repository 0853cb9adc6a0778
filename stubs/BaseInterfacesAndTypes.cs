// Stand-in for the framework namespace IXRIRIO.BaseInterfacesAndTypes (the maker's library, not
// available here): the invoke interface, the host's connection to the device and the service interface
// (SIF) that the chart controls implement for the host. Nothing here talks to a device.
using System;
using System.Collections.Generic;
using System.IO;
using IXRIRIO.CoreObjects;
using IXRIRIO.TroFileManager;
using IXRIRIO.TurboDataSet;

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

    /// <summary>
    /// Result of reading one device parameter; NO_ERROR and SCE_RW_OK are both success.
    /// </summary>
    public enum RWParameterErrorEnum
    {
        NO_ERROR = 0,
        SCE_RW_OK = NO_ERROR
    }

    /// <summary>
    /// Bits of a communication result.
    /// </summary>
    public static class Result
    {
        public const byte OPERATION_OK = 0;
        public const byte ERROR = 1;
    }

    /// <summary>
    /// One device parameter of a read group; the connection fills data and errorEnum and then stamps it.
    /// </summary>
    public class CReadWriteParameter
    {
        public string id { get; set; }
        public long timeStamp { get; set; }
        public string data { get; set; }
        public RWParameterErrorEnum errorEnum { get; set; }
    }

    /// <summary>
    /// The host's connection to the device: groups of parameters read once or cyclically.
    /// </summary>
    public interface IClientConnection
    {
        void readGroupAsync(string a_strGroupId, CReadWriteParameter[] a_parameters);
        void readGroupCyclicRegister(string a_strGroupId, IList<CReadWriteParameter> a_parameters);
        void clearGroup(string a_strGroupId);
    }

    public delegate void progressDelegate(int a_nProgress, bool a_bErrors);
    public delegate void WM_UpdateDelegate(EventArgs a_eventArgs, object a_sif);
    public delegate void WM_PrintDelegate(EventArgs a_eventArgs, object a_sif);

    /// <summary>
    /// What the host calls on a service interface control.
    /// </summary>
    public interface IfSIF4Extended : IDisposable
    {
        WM_UpdateDelegate WM_UpdateEvent { get; set; }
        WM_PrintDelegate WM_PrintEvent { get; set; }
        IInvokeObject invokeObject { get; }
        RWParameterErrorEnum errorEnum { get; }

        object create(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo);
        void show();
        void hide();
        void updateToSIF(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo);
        void updateFromSIF(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo);
        object getMinPrintSize();
        void print(object a_graphics, object a_rect);
        bool read(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo, progressDelegate a_progressDelegate);
        int getReadItemCount();
        bool write(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo, progressDelegate a_progressDelegate);
        int getWriteItemCount();
        void setOperatingMode(bool a_bOnline);
        void setLanguage(string a_strLanguage);
        void setCommunication(IClientConnection a_connection);
        void readFromFile(CTroFile a_file);
        void writeToFile(CTroFile a_file);
        bool checkModified();
        void reinitialize();
        void exportToDataSet(CTurboDataSet a_dataSet);
        void readFromStream(Stream a_stream);
        void writeToStream(Stream a_stream);
    }
}
