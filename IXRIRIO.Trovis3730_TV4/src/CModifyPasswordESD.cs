using System;
using System.Collections.Generic;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.CoreObjects;
using IXRIRIO.StandardTrovisCommonTools3;
using IXRIRIO.TV4Interfaces;

namespace IXRIRIO.Trovis3730_TV4
{
  /// <summary>
  /// Dialog to enter a new password
  /// </summary>
  internal class CModifyPasswordESD
  {
    private CEditPasswordDlg m_dlgEditPasswort = null;

    private IApplicationInfo m_appInfo;

    /// <summary>
    /// Esd function to handle a modify request for a password communication object in a device
    /// </summary>
    /// <param name="a_data">communication object to write</param>
    /// <param name="a_info">Info for communication object, Dialog etc.</param>
    /// <returns>
    /// True if successfull
    /// False otherwise
    /// </returns>
    internal bool work(IList<ITreeItem> a_data, IApplicationInfo a_info)
    {
      CStaticLanguage.rm.setLanguage(a_info.language);

      m_appInfo = a_info;
      m_dlgEditPasswort = new CEditPasswordDlg();

      // Expects at least five items: text, title, range minimum and maximum, and the target of the
      // write.
      m_dlgEditPasswort.Text = a_data[0].Value;
      m_dlgEditPasswort.Title = a_data[1].Value;

      m_dlgEditPasswort.setRange(a_data[2].intValue, a_data[3].intValue);

      if (m_dlgEditPasswort.ShowDialog() == true)
      {
        string strPassword = m_dlgEditPasswort.rawValue;

        IEasyCommunicationAdapter ctrlEasyCommunicationAdapter = a_info.getAdditionalValue("EasyCommunicationAdapter") as IEasyCommunicationAdapter;

        // The write runs synchronously, with its error events raised through the password dialog's
        // dispatcher.
        ctrlEasyCommunicationAdapter.invokeObject = (CWPFInvokeWrapper)m_dlgEditPasswort;
        ctrlEasyCommunicationAdapter.errorResultEvent += new ErrorEventHandler(m_communication_errorResultEvent);

        bool bResult = ctrlEasyCommunicationAdapter.writeSyncWithMessageQueue(a_data[4].Value, strPassword);

        // Detached before returning; the adapter belongs to the application info, which hands it
        // to later dialogs too, so it is not disposed here.
        ctrlEasyCommunicationAdapter.errorResultEvent -= new ErrorEventHandler(m_communication_errorResultEvent);

        return bResult;
      }

      return false;
    }

    /// <summary>
    /// Show a error box  with the error text
    /// </summary>
    /// <param name="a_Sender"></param>
    /// <param name="a_EventArgs"></param>
    private void m_communication_errorResultEvent(Object a_Sender, IErrorEventArg a_EventArgs)
    {
      // The error text is split into message text and hyperlink text for the message box.
      CEdit.splitMessageBoxText(a_EventArgs.error, out string strMessageBoxText, out string strHyperinkText);
      CMessageBox.get(m_appInfo).Show(strMessageBoxText, strHyperinkText, m_appInfo.applicationTitle, ProviderMessageBoxButtons.OK, ProviderMessageBoxIcon.Error, ProviderMessageBoxDefaultButton.Button1);
    }
  }
}
