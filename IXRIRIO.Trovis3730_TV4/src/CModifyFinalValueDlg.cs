/*
 * Lets the user pick a value on a slider bounded by the caller's minimum and maximum, write it to
 * the device, and watch the device's current position value. Reading runs as a loop: each read
 * result starts a 200 ms one-shot timer, and each tick sends the next read. A write starts a chain
 * of three writes (final value, then status quality set to good, then limit set to 0), and each
 * step is sent from the previous step's result. Two fields record the outstanding read and write
 * commands. Closing is put off until both are idle, and the next result handler then calls Close
 * again.
 */
using System;
using System.Windows;
using IXRIRIO.PureBaseTools;
using IXRIRIO.CoreObjects;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.StandardTrovisCommonTools3;
using IXRIRIO.TV4Interfaces;
using System.Windows.Threading;

namespace IXRIRIO.Trovis3730_TV4
{
  /// <summary>
  /// Interaction logic for CModifyFinalValueDlg.xaml
  /// </summary>
  public partial class CModifyFinalValueDlg : Window
  {
    private IEasyCommunicationAdapter m_communication;

    private string m_strApplicationTitle;
    /// <summary>
    /// Holds the command of the read in flight, or CMD_NO when none is pending. Window_Closing
    /// checks it to decide whether the window may close.
    /// </summary>
    private int m_nReadCommandInQueue;
    private int m_nWriteCommandInQueue;
    /// <summary>
    /// Once set, every result handler and the timer tick call Close instead of sending the next
    /// command.
    /// </summary>
    private bool m_bClosing;
    private DispatcherTimer m_ctrlTimer;
    private IMessageBoxProvider m_messageBoxProvider;

    public CModifyFinalValueDlg(IApplicationInfo a_info, double a_fMin, double a_fMax)
    {
      InitializeComponent();

      m_strApplicationTitle = a_info.applicationTitle;
      m_messageBoxProvider = (IMessageBoxProvider)a_info.getAdditionalValue("MessageBoxProvider");
      m_communication = (IEasyCommunicationAdapter)a_info.getAdditionalValue("EasyCommunicationAdapter");

      CStaticLanguage.rm.setLanguage(a_info.language);

      // The timer works as a one-shot. The tick disables it, and a read result or the end of a
      // write chain enables it again, so reads are spaced about 200 ms after each result rather
      // than at a fixed rate.
      m_ctrlTimer = new DispatcherTimer(DispatcherPriority.Normal);
      m_ctrlTimer.Interval = TimeSpan.FromMilliseconds(200);
      m_ctrlTimer.Tick += new EventHandler(m_ctrlTimer_Tick);

      this.Title = CStaticLanguage.rm.getString("CModifyFinalValueDlg");
      CStaticLanguage.rm.translateControl(this);

      this.Owner = Application.Current.MainWindow;
      this.Icon = Application.Current.MainWindow.Icon;

      m_ctrlValueSlider.Minimum = a_fMin;
      m_ctrlValueSlider.Maximum = a_fMax;
    }

    private void m_ctrlTimer_Tick(object sender, EventArgs e)
    {
      // Disabled first so that only one read is sent per tick.
      m_ctrlTimer.IsEnabled = false;

      m_ctrlDeviceErrorImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceUpdateImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceImage.Visibility = Visibility.Visible;
      if (m_bClosing)
      {
        Close();
      }
      else
      {
        m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE;
        m_communication.readAsync(CMD_FINAL_POSITION_VALUE.ToString());
      }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The handlers are attached here and detached in Window_Closing, but only when no command is
      // pending. This way a result that arrives after closing still reaches a live handler.
      m_communication.readAsyncResultEvent += new ReadResultEventHandler(Communication_readAsyncResultEvent);
      m_communication.writeAsyncResultEvent += new WriteResultEventHandler(Communication_writeAsyncResultEvent);
      m_communication.errorResultEvent += new ErrorEventHandler(Communication_errorResultEvent);
      m_communication.invokeObject = (CWPFInvokeWrapper)this;

      m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE;
      m_communication.readAsync(CMD_FINAL_POSITION_VALUE.ToString());
    }

    private void Communication_errorResultEvent(object a_Sender, IErrorEventArg a_EventArgs)
    {
      // Clearing both markers aborts any running write chain. Polling then restarts immediately
      // without the timer delay, and the write button is enabled for another try.
      m_nReadCommandInQueue = CMD_NO;
      m_nWriteCommandInQueue = CMD_NO;

      m_ctrlDeviceErrorImage.ToolTip = a_EventArgs.error;
      m_ctrlDeviceImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceUpdateImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceErrorImage.Visibility = Visibility.Visible;
      if (m_bClosing)
      {
        Close();
      }
      else
      {
        m_ctrlWriteButton.IsEnabled = true;
        m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE;
        m_communication.readAsync(CMD_FINAL_POSITION_VALUE.ToString());
      }
    }

    private void Communication_readAsyncResultEvent(object a_Sender, IReadItemEventArg a_ReadEventArgs)
    {
      m_nReadCommandInQueue = CMD_NO;
      m_ctrlCurrentValueTextBox.Text = a_ReadEventArgs.Value;

      m_ctrlDeviceImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceErrorImage.Visibility = Visibility.Hidden;
      m_ctrlDeviceUpdateImage.Visibility = Visibility.Visible;
      if (m_bClosing)
      {
        Close();
      }
      else if (m_nWriteCommandInQueue == CMD_NO)
      {
        // Restarts the 200 ms delay before the next position read, unless a write chain is
        // running; its limit step restarts polling.
        m_ctrlTimer.IsEnabled = true;
      }
    }

    private void Communication_writeAsyncResultEvent(object a_Sender, IWriteItemEventArg a_EventArgs)
    {
      // The chain runs as follows: the button sends CMD_FINAL_VALUE; its result sends
      // CMD_STATUS_QUALITY with DATA_GOOD; that result sends CMD_LIMIT with 0; the last result
      // re-enables the button and the polling timer. Results with no pending write change nothing.
      switch (m_nWriteCommandInQueue)
      {
      case CMD_STATUS_QUALITY:
        m_nWriteCommandInQueue = CMD_LIMIT;
        m_communication.writeAsync(CMD_LIMIT.ToString(), 0);
        break;
      case CMD_LIMIT:
        m_nWriteCommandInQueue = CMD_NO;
        m_ctrlWriteButton.IsEnabled = true;
        m_ctrlTimer.IsEnabled = true;
        break;
      case CMD_FINAL_VALUE:
        m_nWriteCommandInQueue = CMD_STATUS_QUALITY;
        m_communication.writeAsync(CMD_STATUS_QUALITY.ToString(), DATA_GOOD);
        break;
      default:
        break;
      }

      if (m_bClosing)
      {
        Close();
      }
    }

    private void m_ctrlWriteButton_Click(object sender, RoutedEventArgs e)
    {
      // Stopping the timer keeps a new read from starting. A read already in flight still
      // completes, but its handler will not re-arm the timer while a write is pending.
      m_ctrlWriteButton.IsEnabled = false;

      m_ctrlTimer.IsEnabled = false;
      m_nWriteCommandInQueue = CMD_FINAL_VALUE;
      m_communication.writeAsync(CMD_FINAL_VALUE.ToString(), m_ctrlValueSlider.Value);
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      m_bClosing = true;

      // If a command is pending, closing is cancelled and m_bClosing stays set. The handler for
      // that command's result then calls Close, which comes back here with both markers at CMD_NO.
      if ((m_nWriteCommandInQueue == CMD_NO) && (m_nReadCommandInQueue == CMD_NO))
      {
        m_communication.readAsyncResultEvent -= new ReadResultEventHandler(Communication_readAsyncResultEvent);
        m_communication.writeAsyncResultEvent -= new WriteResultEventHandler(Communication_writeAsyncResultEvent);
        m_communication.errorResultEvent -= new ErrorEventHandler(Communication_errorResultEvent);
        m_communication.invokeObject = null;
      }
      else
      {
        e.Cancel = true;
      }
    }

    #region Constants

    private const int CMD_NO = 0;

    private const int CMD_STATUS_QUALITY = 61311;
    private const int CMD_LIMIT = 61312;
    private const int CMD_FINAL_VALUE = 61320;
    private const int CMD_FINAL_POSITION_VALUE = 61720;

    private const string DATA_NO = "0";
    private const string DATA_YES = "1";
    private const string DATA_BAD = "28";
    private const string DATA_GOOD = "208";

    #endregion
  }
}
