/*
 * Runs one manual valve operation on the device. It switches the operating mode to hand after the
 * user confirms, shows a final value dialog modally, and then offers to switch back to automatic.
 * Both static entry points create a new instance and call work, but only the K200R152 variant
 * reads the valve application type, which may select the digital dialog. An error handler on the
 * shared adapter shows communication errors in a message box; it is detached while the dialog is
 * open and again in the finally block. Each read that returns null ends the run with false.
 */
using IXRIRIO.BaseResourceManager;
using IXRIRIO.CoreObjects;
using IXRIRIO.TV4Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// a class for functions for manual operation of the valve
    /// </summary>
    public class CFinalValueFunction
    {
        private string m_strApplicationTitle = "";

        /// <summary>
        /// Parameter identifiers passed as strings to the adapter's synchronous read and write
        /// calls.
        /// </summary>
        private const string CMD_VALVE_APPLICATION_TYPE = "73010";
        private const string CMD_OPERATING_MODE_READ = "60520";
        private const string CMD_OPERATING_MODE_WRITE = "60510";
        private const string CMD_ALLOWED_MODE_HAND = "60534";
        private const string CMD_ALLOWED_MODE_AUTO = "60533";

        /// <summary>
        /// Operating mode values: 8 is read back and written for hand mode, 16 is written for
        /// automatic mode.
        /// </summary>
        private const int DATA_HAND = 8;
        private const int DATA_AUTO = 16;

        /// <summary>
        /// Valve application type value that selects the digital dialog instead of the analog one.
        /// </summary>
        private const int VALVE_APPLICATION_TYPE_DIGITAL = 1;

        /// <summary>
        /// Set in work and released in its finally block, so each instance serves a single run. The
        /// adapter belongs to the application info, which hands it to later functions too.
        /// </summary>
        private IXRIRIO.TV4Interfaces.IEasyCommunicationAdapter m_communication = null;
        /// <summary>
        /// Both dialog types are Windows and are shown modally with ShowDialog.
        /// </summary>
        private Window m_dlgFinalValue;
        private IXRIRIO.TV4Interfaces.IMessageBoxProvider m_messageBoxProvider;

        /// <summary>
        /// start the function
        /// </summary>
        private bool work(IList<ITreeItem> a_params, IApplicationInfo a_info, bool a_bDigitalPossible)
        {
            try
            {
                m_strApplicationTitle = a_info.applicationTitle;
                // Both services are looked up by key in the application info. The error handler
                // and the dialogs use the same adapter instance.
                m_messageBoxProvider = (IMessageBoxProvider)a_info.getAdditionalValue("MessageBoxProvider");
                m_communication = (IEasyCommunicationAdapter)a_info.getAdditionalValue("EasyCommunicationAdapter");

                CStaticLanguage.rm.setLanguage(a_info.language);

                // Attached before the first read, so errors in the reads and writes before the
                // dialog are reported to the user.
                m_communication.errorResultEvent += Communication_errorResultEvent;

                bool bDigitalMode = false;
                // Only ModifyFinalValueK200R152 passes true. Otherwise the analog dialog is used
                // and the type is never read.
                if (a_bDigitalPossible == true)
                {
                    string strValveApplicationType = m_communication.readSyncWithMessageQueue(CMD_VALVE_APPLICATION_TYPE);
                    // A null read result ends the function with false; the finally block still
                    // releases the adapter.
                    if (strValveApplicationType == null)
                    {
                        return false;
                    }

                    // int.Parse throws on text that is not an integer, and the exception leaves
                    // work through the finally block.
                    int nValveApplicationType = int.Parse(strValveApplicationType);

                    // For example, a type of 1 selects the digital dialog, and any other value,
                    // such as 0, selects the analog one.
                    bDigitalMode = (nValveApplicationType == VALVE_APPLICATION_TYPE_DIGITAL);
                }

                if (bDigitalMode == true)
                {
                    m_dlgFinalValue = new CModifyFinalValueDigitalDlg(a_info);
                }
                else
                {
                    // The first two parameters are passed to the analog dialog as doubles, so the
                    // list needs at least two items here.
                    m_dlgFinalValue = new CModifyFinalValueDlg(a_info,
                        a_params[0].doubleValue,
                        a_params[1].doubleValue);
                }

                string strResult = m_communication.readSyncWithMessageQueue(CMD_OPERATING_MODE_READ);
                if (strResult == null)
                {
                    return false;
                }

                int nOperatingMode = int.Parse(strResult);

                // If the device is already in hand mode (8), the dialog opens directly, with no
                // check and no prompt.
                if (nOperatingMode != DATA_HAND)
                {
                    strResult = m_communication.readSyncWithMessageQueue(CMD_ALLOWED_MODE_HAND);
                    if (strResult == null)
                    {
                        return false;
                    }

                    int nAllowedModeHand = int.Parse(strResult);

                    // An allowed value of 0 means hand mode may not be set. The user is informed
                    // and nothing is written.
                    if (nAllowedModeHand == 0)
                    {
                        m_messageBoxProvider.Show(CStaticLanguage.rm.getString("strModeNotAllowed"),
                            CStaticLanguage.rm.getString("strModeNotAllowedDesc"),
                            m_strApplicationTitle,
                            ProviderMessageBoxButtons.OK,
                            ProviderMessageBoxIcon.Information,
                            ProviderMessageBoxDefaultButton.Button1);

                        return false;
                    }

                    // The second button, Cancel, is the default, so switching to hand mode needs
                    // an explicit OK.
                    ProviderMessageBoxResultEx mBResult = m_messageBoxProvider.Show(CStaticLanguage.rm.getString("strWriteModeHAND"),
                      CStaticLanguage.rm.getString("strWriteModeHANDDesc"),
                      m_strApplicationTitle,
                      ProviderMessageBoxButtons.OKCancel,
                      ProviderMessageBoxIcon.Question,
                      ProviderMessageBoxDefaultButton.Button2);

                    // The condition short-circuits, so the write is sent only after OK. A cancel
                    // or a failed write returns false, and the dialog is never shown.
                    if (mBResult != ProviderMessageBoxResultEx.OK ||
                        !m_communication.writeSyncWithMessageQueue(CMD_OPERATING_MODE_WRITE, DATA_HAND))
                    {
                        return false;
                    }
                }

                // Detached while the dialog runs, so errors raised on the shared adapter during
                // the dialog do not open this class's message box.
                m_communication.errorResultEvent -= Communication_errorResultEvent;

                m_dlgFinalValue.ShowDialog();

                // Reattached for the read and the optional write that follow the dialog.
                m_communication.errorResultEvent += Communication_errorResultEvent;
                
                strResult = m_communication.readSyncWithMessageQueue(CMD_ALLOWED_MODE_AUTO);
                if (strResult == null)
                {
                    return false;
                }

                int nAllowedModeAuto = int.Parse(strResult);

                // A value of 0 skips the prompt, and the run still returns true with the device
                // left in hand mode.
                if (nAllowedModeAuto != 0)
                {
                    ProviderMessageBoxResultEx mBResult = m_messageBoxProvider.Show(CStaticLanguage.rm.getString("strWriteModeAUTO"),
                        CStaticLanguage.rm.getString("strWriteModeAUTODesc"),
                        m_strApplicationTitle,
                        ProviderMessageBoxButtons.OKCancel,
                        ProviderMessageBoxIcon.Question,
                        ProviderMessageBoxDefaultButton.Button2);

                    if (mBResult == ProviderMessageBoxResultEx.OK)
                    {
                        // The result of this write is not checked, and the run returns true
                        // whether or not automatic mode was written.
                        m_communication.writeSyncWithMessageQueue(CMD_OPERATING_MODE_WRITE, DATA_AUTO);
                    }
                }
            }

            finally
            {
                // Runs on every exit, so the error handler is always detached from the adapter
                // and the adapter set to null, even after an early return or an exception.
                if (m_communication != null)
                {
                    m_communication.errorResultEvent -= Communication_errorResultEvent;

                    m_communication = null;
                }
            }

            return true;
        }

        /// <summary>
        /// event handler for a communication error
        /// </summary>
        private void Communication_errorResultEvent(object a_Sender, TV4Interfaces.IErrorEventArg a_EventArgs)
        {
            // Shows only the adapter's error text. Whether the run stops depends on the null or
            // false result checked in work.
            m_messageBoxProvider.Show(a_EventArgs.error, 
                m_strApplicationTitle, 
                ProviderMessageBoxButtons.OK, 
                ProviderMessageBoxIcon.Information);
        }

        /// <summary>
        /// start function within IXRIRIO framework
        /// </summary>
        public static CSimpleActionResult ModifyFinalValue(IList<ITreeItem> a_args, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // Each call creates a new instance because the finally block of work releases the
            // adapter. The delayed operations argument is not used.
            CFinalValueFunction finalValueModification = new CFinalValueFunction();

            return finalValueModification.work(a_args, a_info, false);
        }

        /// <summary>
        /// start function within IXRIRIO framework
        /// </summary>
        public static CSimpleActionResult ModifyFinalValueK200R152(IList<ITreeItem> a_args, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // Passes true, so the valve application type is read and may select the digital
            // dialog.
            CFinalValueFunction finalValueModification = new CFinalValueFunction();

            return finalValueModification.work(a_args, a_info, true);
        }
    }
}
