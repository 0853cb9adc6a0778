// Stand-in for the framework namespace IXRIRIO.BaseResourceManager (the maker's library, not available
// here): the language manager, reading the plain language file that the module ships.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace IXRIRIO.BaseResourceManager
{
    /// <summary>
    /// Texts by language and key, from an XML file of elements &lt;Text key="..." de="..." en="..." /&gt;
    /// in the folder of the assembly that creates the manager.
    /// </summary>
    public class CWPFLanguageResourceManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> m_texts = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, string> m_currentTexts = new Dictionary<string, string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CWPFLanguageResourceManager(string a_strXmlFile)
        {
            string strPath = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), a_strXmlFile);
            foreach (XElement text in XDocument.Load(strPath).Root.Elements("Text"))
            {
                foreach (XAttribute attribute in text.Attributes())
                {
                    if (attribute.Name == "key")
                        continue;
                    if (!m_texts.ContainsKey(attribute.Name.LocalName))
                        m_texts[attribute.Name.LocalName] = new Dictionary<string, string>();
                    m_texts[attribute.Name.LocalName][(string)text.Attribute("key")] = attribute.Value;
                }
            }
            setLanguage("en");
        }

        public void setLanguage(string a_strLanguage)
        {
            if (a_strLanguage != null && m_texts.ContainsKey(a_strLanguage))
                m_currentTexts = m_texts[a_strLanguage];
        }

        /// <summary>
        /// The text in the current language, or the key itself where there is none.
        /// </summary>
        public string getString(string a_strKey)
        {
            string strText;
            return m_currentTexts.TryGetValue(a_strKey, out strText) ? strText : a_strKey;
        }

        /// <summary>
        /// Sets the text or content of each named element of the window whose name is a key.
        /// </summary>
        public void translateControl(FrameworkElement a_window)
        {
            foreach (KeyValuePair<string, string> text in m_currentTexts)
            {
                object element = a_window.FindName(text.Key);
                if (element is TextBlock)
                    ((TextBlock)element).Text = text.Value;
                else if (element is ContentControl)
                    ((ContentControl)element).Content = text.Value;
            }
        }

        public void translateObject(FrameworkElement a_window)
        {
            translateControl(a_window);
        }
    }
}
