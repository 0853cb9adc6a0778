// Stand-in for the host program, which hands these objects to the module's functions: a tree item, the
// application info and the operating mode, as the example and the tests use them.
using System.Collections.Generic;
using System.Globalization;
using IXRIRIO.CoreObjects;
using IXRIRIO.TV4Interfaces;

namespace IXRIRIO.Host
{
    /// <summary>
    /// A parameter whose value is kept as text; numbers are read and written with the invariant culture.
    /// </summary>
    public class CTreeItem : ITreeItem
    {
        public string Value { get; set; }

        public int intValue
        {
            get { return int.Parse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture); }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public double doubleValue
        {
            get { return double.Parse(Value, NumberStyles.Float, CultureInfo.InvariantCulture); }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public TParameterFlags parameterFlags { get; set; }

        public string unit { get; set; }

        public string defaultValue { get; set; }
    }

    public class CApplicationInfo : IApplicationInfo
    {
        private readonly Dictionary<string, object> m_additionalValues = new Dictionary<string, object>();

        public string language { get; set; }

        public string applicationTitle { get; set; }

        public void setAdditionalValue(string a_strName, object a_value)
        {
            m_additionalValues[a_strName] = a_value;
        }

        /// <summary>
        /// The object stored under that name, or null.
        /// </summary>
        public object getAdditionalValue(string a_strName)
        {
            object value;
            return m_additionalValues.TryGetValue(a_strName, out value) ? value : null;
        }
    }

    public class COperatingMode : IOperatingMode
    {
        public int userLevel { get; set; }

        public int getUserLevel()
        {
            return userLevel;
        }
    }
}
