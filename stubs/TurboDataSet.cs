// Stand-in for the framework namespace IXRIRIO.TurboDataSet (the maker's library, not available here):
// in-memory tables of strings, read from a plain XML file of
// <Table name="..."><Column name="..." /> ... <Row><Item>...</Item> ... </Row></Table> elements.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace IXRIRIO.TurboDataSet
{
    public class CTurboDataSet
    {
        private readonly List<CTurboDataTable> m_tables = new List<CTurboDataTable>();

        /// <summary>
        /// Adds the file's tables; one of the same name that was read before is replaced.
        /// </summary>
        public void readXml(string a_strFile)
        {
            foreach (XElement xmlTable in XDocument.Load(a_strFile).Root.Elements("Table"))
            {
                CTurboDataTable table = new CTurboDataTable((string)xmlTable.Attribute("name"));
                foreach (XElement xmlColumn in xmlTable.Elements("Column"))
                    table.addColumn((string)xmlColumn.Attribute("name"));
                foreach (XElement xmlRow in xmlTable.Elements("Row"))
                    table.addRow(xmlRow.Elements("Item").Select(item => item.Value).ToArray());

                m_tables.RemoveAll(old => old.name == table.name);
                addTable(table);
            }
        }

        /// <summary>
        /// The table of that name, or null.
        /// </summary>
        public CTurboDataTable getTable(string a_strName)
        {
            return m_tables.Find(table => table.name == a_strName);
        }

        public void addTable(CTurboDataTable a_table)
        {
            m_tables.Add(a_table);
        }
    }

    public class CTurboDataTable
    {
        private readonly List<string> m_columns = new List<string>();
        private readonly List<string[]> m_rows = new List<string[]>();

        public CTurboDataTable(string a_strName)
        {
            name = a_strName;
        }

        public string name { get; private set; }

        public void addColumn(string a_strName)
        {
            m_columns.Add(a_strName);
        }

        public void addRow(string[] a_items)
        {
            m_rows.Add(a_items);
        }

        /// <summary>
        /// The index of the column of that name, or -1.
        /// </summary>
        public int indexOfColumn(string a_strName)
        {
            return m_columns.IndexOf(a_strName);
        }

        public string getItem(int a_nColumn, int a_nRow)
        {
            return m_rows[a_nRow][a_nColumn];
        }

        public int getRowCount()
        {
            return m_rows.Count;
        }
    }
}
