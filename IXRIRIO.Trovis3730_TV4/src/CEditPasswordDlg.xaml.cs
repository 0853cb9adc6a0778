using IXRIRIO.BaseResourceManager;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Logic for input of a numeric value
    /// </summary>
    public partial class CEditPasswordDlg : Window
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CEditPasswordDlg()
        {
            InitializeComponent();

            // A step size of 1 keeps the slider on whole numbers, which matches rawValue
            // truncating the value to an int.
            m_ctrlValueNumericSlider.minStepSize = 1;

            CStaticLanguage.rm.translateObject(this);

            Owner = System.Windows.Application.Current.MainWindow;
            Icon = System.Windows.Application.Current.MainWindow.Icon;
        }

        /// <summary>
        /// set text
        /// </summary>
        internal string Text
        {
            set { m_ctrlNameTextBox.Text = value; }
        }

        /// <summary>
        /// retrieve the value as a string in the correct numberformat
        /// </summary>
        internal string rawValue
        {
            get 
            {
                // The cast truncates toward zero, so a value of 3.7 is returned as "3".
                return ((int)m_ctrlValueNumericSlider.Value).ToString();
            }        
        }

        /// <summary>
        /// set range
        /// </summary>
        internal void setRange(int a_nMin, int a_nMax)
        {
            m_ctrlRangeTextBox.Text = a_nMin.ToString() + ".." + a_nMax.ToString();
            m_ctrlValueNumericSlider.Minimum = a_nMin;
            m_ctrlValueNumericSlider.Maximum = a_nMax;
            // The value starts at the lower bound, so with setRange(0, 9999) the range box reads
            // "0..9999" and the slider starts at 0.
            m_ctrlValueNumericSlider.Value = a_nMin;
        }

        /// <summary>
        /// OK closes the dialog with a result of true, so that the password is written
        /// </summary>
        private void m_ctrlOkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
