using IXRIRIO.BaseResourceManager;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.CoreObjects;
using IXRIRIO.PureBaseTools;
using IXRIRIO.TV4Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Interaction logic for CModifyFinalValueDigitalDlg.xaml
    /// </summary>
    public partial class CModifyFinalValueDigitalDlg : Window
    {
        private IXRIRIO.TV4Interfaces.IEasyCommunicationAdapter m_communication;
        private string m_strApplicationTitle;
        /// <summary>
        /// These fields hold the command still awaiting a reply, with CMD_NO meaning idle;
        /// Window_Closing uses them to put off closing until replies arrive.
        /// </summary>
        private int m_nReadCommandInQueue = CMD_NO;
        private int m_nWriteCommandInQueue = CMD_NO;
        private bool m_bClosing = false;

        private DispatcherTimer m_ctrlTimer;
        private IMessageBoxProvider m_messageBoxProvider;

        private const int CMD_NO = 0;

        private const int CMD_STATUS_QUALITY = 166811;
        private const int CMD_LIMIT = 166812;
        private const int CMD_FINAL_VALUE_D = 166820;

        private const int CMD_FINAL_POSITION_VALUE_D = 10912;

        private const int DATA_VALVE_CLOSE = 0;
        private const int DATA_VALVE_OPEN = 1;

        private const string DATA_NO = "0";
        private const string DATA_YES = "1";
        private const string DATA_BAD = "28";
        private const string DATA_GOOD = "208";

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="a_info">information about the application</param>
        public CModifyFinalValueDigitalDlg(IApplicationInfo a_info)
        {
            InitializeComponent();

            m_strApplicationTitle = a_info.applicationTitle;

            m_messageBoxProvider = (IMessageBoxProvider)a_info.getAdditionalValue("MessageBoxProvider");
            m_communication = (IEasyCommunicationAdapter)a_info.getAdditionalValue("EasyCommunicationAdapter");

            CStaticLanguage.rm.setLanguage(a_info.language);

            m_ctrlTimer = new DispatcherTimer(DispatcherPriority.Normal);
            // A new read is started 200 ms after each result, and the timer turns itself off on
            // each tick, so at most one read is waiting at a time.
            m_ctrlTimer.Interval = TimeSpan.FromMilliseconds(200);
            m_ctrlTimer.Tick += m_ctrlTimer_Tick;

            Title = CStaticLanguage.rm.getString("CModifyFinalValueDlg");
            CStaticLanguage.rm.translateControl(this);

            Owner = System.Windows.Application.Current.MainWindow;
            Icon = System.Windows.Application.Current.MainWindow.Icon;
        }

        /// <summary>
        /// handle event when timer occurs
        /// </summary>
        /// <param name="sender">sender of this event</param>
        /// <param name="e">event arguments</param>
        private void m_ctrlTimer_Tick(object sender, EventArgs e)
        {
            // The timer is turned off first so a slow reply cannot cause a second read to overlap.
            m_ctrlTimer.IsEnabled = false;

            m_ctrlDeviceErrorImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceUpdateImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceImage.Visibility = Visibility.Visible;

            if (m_bClosing == true)
            {
                // The close was put off earlier while a command was still waiting; it is tried
                // again now.
                Close();
            }
            else
            {
                m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE_D;
                m_communication.readAsync(CMD_FINAL_POSITION_VALUE_D.ToString());
            }
        }

        /// <summary>
        /// handle event when window is loading
        /// </summary>
        /// <param name="sender">sender of this event</param>
        /// <param name="e">event arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_communication.readAsyncResultEvent += Communication_readAsyncResultEvent;
            m_communication.writeAsyncResultEvent += Communication_writeAsyncResultEvent;
            m_communication.errorResultEvent += Communication_errorResultEvent;

            // Results are passed back through this window, so the handlers run on the UI thread.
            m_communication.invokeObject = (CWPFInvokeWrapper)this;

            m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE_D;
            m_communication.readAsync(CMD_FINAL_POSITION_VALUE_D.ToString());
        }

        /// <summary>
        /// Event that occurs when an error occurs in the easy communication API
        /// </summary>
        /// <param name="a_Sender">sender of the event</param>
        /// <param name="a_EventArgs">the error event arguments</param>
        private void Communication_errorResultEvent(object a_Sender, TV4Interfaces.IErrorEventArg a_EventArgs)
        {
            // After an error nothing is waiting any more, so the fields are cleared before Close
            // can be tried again.
            m_nReadCommandInQueue = CMD_NO;
            m_nWriteCommandInQueue = CMD_NO;

            m_ctrlDeviceErrorImage.ToolTip = a_EventArgs.error;

            m_ctrlDeviceImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceUpdateImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceErrorImage.Visibility = Visibility.Visible;

            if (m_bClosing == true)
            {
                Close();
            }
            else
            {
                // The write button is enabled again after an error, and reading starts over at
                // once without waiting for the timer.
                m_ctrlWriteButton.IsEnabled = true;

                m_nReadCommandInQueue = CMD_FINAL_POSITION_VALUE_D;
                m_communication.readAsync(CMD_FINAL_POSITION_VALUE_D.ToString());
            }
        }

        /// <summary>
        /// Event that occurs when a read was successfull
        /// </summary>
        /// <param name="a_Sender">sender of the event</param>
        /// <param name="a_ReadEventArgs">event arguments with read results</param>
        private void Communication_readAsyncResultEvent(object a_Sender, TV4Interfaces.IReadItemEventArg a_ReadEventArgs)
        {
            m_nReadCommandInQueue = CMD_NO;

            // Only 0 and 1 are known positions; any other value is shown as undefined.
            switch (a_ReadEventArgs.intValue)
            {
                case DATA_VALVE_CLOSE:
                    {
                        m_ctrlCurrentValueTextBox.Text = CStaticLanguage.rm.getString("strValveClose");
                        break;
                    }

                case DATA_VALVE_OPEN:
                    {
                        m_ctrlCurrentValueTextBox.Text = CStaticLanguage.rm.getString("strValveOpen");
                        break;
                    }

                default:
                    {
                        m_ctrlCurrentValueTextBox.Text = CStaticLanguage.rm.getString("strValveUndefined");
                        break;
                    }
            }

            m_ctrlDeviceImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceErrorImage.Visibility = Visibility.Hidden;
            m_ctrlDeviceUpdateImage.Visibility = Visibility.Visible;

            if (m_bClosing == true)
            {
                Close();
            }
            else if (m_nWriteCommandInQueue == CMD_NO)
            {
                // Polling continues only while the window is not closing and no write chain is
                // running; the chain's last step restarts it.
                m_ctrlTimer.IsEnabled = true;
            }
        }

        /// <summary>
        /// Event that occurs when a successful write command was executed
        /// </summary>
        /// <param name="a_Sender">sender of the event</param>
        /// <param name="a_EventArgs">event arguments with write results</param>
        private void Communication_writeAsyncResultEvent(object a_Sender, TV4Interfaces.IWriteItemEventArg a_EventArgs)
        {
            // The writes run as a chain: final value, then status quality set to good, then the
            // limit set to 0; only the last step enables the button and the timer again.
            switch (m_nWriteCommandInQueue)
            {
                case CMD_STATUS_QUALITY:
                    {
                        m_nWriteCommandInQueue = CMD_LIMIT;
                        m_communication.writeAsync(CMD_LIMIT.ToString(), 0);
                        break;
                    }

                case CMD_LIMIT:
                    {
                        m_nWriteCommandInQueue = CMD_NO;
                        m_ctrlWriteButton.IsEnabled = true;
                        m_ctrlTimer.IsEnabled = true;
                        break;
                    }

                case CMD_FINAL_VALUE_D:
                    {
                        m_nWriteCommandInQueue = CMD_STATUS_QUALITY;
                        m_communication.writeAsync(CMD_STATUS_QUALITY.ToString(), DATA_GOOD);
                        break;
                    }
            }

            if (m_bClosing == true)
            {
                Close();
            }
        }

        /// <summary>
        /// Handle click on write button.
        /// </summary>
        /// <param name="sender">The sender of the click event.</param>
        /// <param name="e">The click event arguments.</param>
        private void m_ctrlWriteButton_Click(object sender, RoutedEventArgs e)
        {
            // The button and the timer are turned off so that a read or a second write cannot
            // start while the chain is running.
            m_ctrlWriteButton.IsEnabled = false;
            m_ctrlTimer.IsEnabled = false;

            m_nWriteCommandInQueue = CMD_FINAL_VALUE_D;

            if (m_ctrlCloseRadioButton.IsChecked == true)
            {
                m_communication.writeAsync(CMD_FINAL_VALUE_D.ToString(), DATA_VALVE_CLOSE);
            }
            else
            {
                m_communication.writeAsync(CMD_FINAL_VALUE_D.ToString(), DATA_VALVE_OPEN);
            }
        }

        /// <summary>
        /// Handle event when window is closing.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set before the check so that a pending command's handler will call Close again when
            // it finishes.
            m_bClosing = true;

            if (m_nWriteCommandInQueue != CMD_NO || m_nReadCommandInQueue != CMD_NO)
            {
                // there are commands on their way, so cancel closing
                e.Cancel = true;
                return;
            }

            // no more command to be done, so dialog could be closed
            m_communication.readAsyncResultEvent -= Communication_readAsyncResultEvent;
            m_communication.writeAsyncResultEvent -= Communication_writeAsyncResultEvent;
            m_communication.errorResultEvent -= Communication_errorResultEvent;

            // Setting this to null stops the adapter from calling back into this window once the
            // handlers are gone.
            m_communication.invokeObject = null;
        }
    }
}
