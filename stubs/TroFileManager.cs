// Stand-in for the host's parameter file in IXRIRIO.TroFileManager (the maker's library, not available
// here): the file's tables and parameters, kept in memory; nothing is read from or written to disk.
using System.Collections.Generic;
using IXRIRIO.TurboDataSet;

namespace IXRIRIO.TroFileManager
{
    public enum TRO_SFUNC
    {
        TRO_SFUNC_NO_FUNC,
        TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE
    }

    public class CTroParameter
    {
        public CTroParameter(string a_strId, string a_strValue, string a_strUnit, TRO_SFUNC a_function)
        {
            id = a_strId;
            Value = a_strValue;
        }

        public string id { get; private set; }

        public string Value { get; private set; }
    }

    public class CTroParameterList
    {
        private readonly Dictionary<string, CTroParameter> m_parameters = new Dictionary<string, CTroParameter>();

        public void add(CTroParameter a_parameter)
        {
            m_parameters[a_parameter.id] = a_parameter;
        }

        /// <summary>
        /// The parameter of that ID, or null.
        /// </summary>
        public CTroParameter getByTroItem(string a_strId)
        {
            CTroParameter parameter;
            return m_parameters.TryGetValue(a_strId, out parameter) ? parameter : null;
        }
    }

    public class CTroFile
    {
        private readonly CTurboDataSet m_dataSet = new CTurboDataSet();
        private readonly CTroParameterList m_parameterData = new CTroParameterList();

        public CTurboDataSet dataSet
        {
            get { return m_dataSet; }
        }

        public CTroParameterList parameterData
        {
            get { return m_parameterData; }
        }
    }
}
