// Stands in for the Welririx framework (Welririx.Core.Data), which can't be had.
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator { EqualTo, Containing }

    // A condition on the value that a common ID ("TWVehicleReg.Contact.Identity.LastName") names.
    public class IDOperativeByCommonID
    {
        private readonly string m_strCommonID;
        private readonly ComparisonOperator m_enmOperator;
        private readonly string m_strValue;
        private bool m_bWildCard;

        public IDOperativeByCommonID(string p_strFamily, string p_strCommonID, ComparisonOperator p_enmOperator, object p_objValue)
        {
            m_strCommonID = p_strCommonID;
            m_enmOperator = p_enmOperator;
            m_strValue = Converter.CastToString(p_objValue);
        }

        public IDOperativeByCommonID CheckWildCard()
        {
            m_bWildCard = true;
            return this;
        }

        internal bool Matches(object p_objComponent)
        {
            object l_objValue = BusinessComponent.GetPath(p_objComponent, m_strCommonID.Substring(m_strCommonID.IndexOf('.') + 1));
            string l_strValue = l_objValue is DateTime && (DateTime)l_objValue == NullDefault.DateTimeDefault ? NullDefault.StringDefault : Converter.CastToString(l_objValue);
            if (m_enmOperator == ComparisonOperator.EqualTo)
            {
                return m_strValue == "null" ? l_strValue.Length == 0 : string.Equals(l_strValue, m_strValue, StringComparison.OrdinalIgnoreCase);
            }
            string l_strPattern = Regex.Escape(m_strValue);
            return Regex.IsMatch(l_strValue, m_bWildCard ? l_strPattern.Replace(@"\*", ".*") : l_strPattern, RegexOptions.IgnoreCase);
        }
    }//IDOperativeByCommonID

    public class DBOperativeCollection : Collection<IDOperativeByCommonID>
    {
    }//DBOperativeCollection
}
