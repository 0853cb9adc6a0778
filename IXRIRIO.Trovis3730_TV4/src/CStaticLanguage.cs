using IXRIRIO.BaseResourceManager;
using IXRIRIO.CommonWPFControls;

namespace IXRIRIO.Trovis3730_TV4
{
  /// <summary>
  /// Statische Klasse zum Verwalten der Sprache und der LanguageRessource
  /// </summary>
  public class CStaticLanguage
  {
    /// <summary>
    /// Die Sprache
    /// </summary>
    private static CWPFLanguageResourceManager m_rm;
    
    /// <summary>
    /// Konstruktor 
    /// </summary>
    static CStaticLanguage()
    {
      // Runs once on first use; every dialog then shares this manager, so setLanguage from one
      // caller changes the language for all of them.
      m_rm = new CWPFLanguageResourceManager("Trovis3730_TV4_Languages.xml");
    }

    /// <summary>
    /// Die Sprache
    /// </summary>
    public static CWPFLanguageResourceManager rm
    {
      get
      {
        return m_rm; ;
      }
    }
  }
}
