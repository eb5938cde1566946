// Stands in for the Welririx framework (Welririx.Core), which can't be had.
using System;
using System.Configuration;
using System.Globalization;
using System.Resources;

namespace Welririx.Core
{
    public enum ResultSeverity { Success, NoDataFound, Error }

    // The outcome of an operation; + keeps the most severe of the two.
    public class Result
    {
        public Result(object p_objSource, long p_lCode, ResultSeverity p_enmSeverity, string p_strMessage)
        {
            Code = p_lCode;
            Severity = p_enmSeverity;
            Message = p_strMessage;
        }

        public static Result Success { get { return new Result(null, 0L, ResultSeverity.Success, NullDefault.StringDefault); } }
        public static Result NoDataFound { get { return new Result(null, 0L, ResultSeverity.NoDataFound, "No data found."); } }

        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Message { get; private set; }
        public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }
        public bool IsNoDataFound { get { return Severity == ResultSeverity.NoDataFound; } }

        public static Result operator +(Result p_objLeft, Result p_objRight) => p_objRight.Severity > p_objLeft.Severity ? p_objRight : p_objLeft;
    }//Result

    public static class NullDefault
    {
        public const string StringDefault = "";
        public const int IntDefault = 0;
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }//NullDefault

    public static class Converter
    {
        public static string CastToString(object p_objValue) => p_objValue == null || p_objValue is DBNull ? NullDefault.StringDefault : Convert.ToString(p_objValue, CultureInfo.InvariantCulture);

        public static int CastToInt(object p_objValue) => (int)CastToLong(p_objValue);

        public static long CastToLong(object p_objValue)
        {
            double l_dblValue = CastToDouble(p_objValue);
            return l_dblValue == Math.Floor(l_dblValue) ? (long)l_dblValue : NullDefault.IntDefault;
        }

        public static double CastToDouble(object p_objValue)
        {
            double l_dblValue;
            return double.TryParse(CastToString(p_objValue), NumberStyles.Float, CultureInfo.InvariantCulture, out l_dblValue) ? l_dblValue : NullDefault.IntDefault;
        }
    }//Converter

    public interface IComponent
    {
    }//IComponent

    public static class ServerApplication
    {
        public static object NewComponent(string p_strMoniker, object p_objUser)
        {
            foreach (System.Reflection.Assembly l_objAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type l_objType = l_objAssembly.GetType(p_strMoniker);
                if (l_objType != null)
                {
                    return Activator.CreateInstance(l_objType);
                }
            }
            return null;
        }//NewComponent

        public static class Strings
        {
            public static string LoadLocalString(string p_strID, object p_objSource)
            {
                Type l_objType = p_objSource.GetType();
                return new ResourceManager(l_objType.FullName, l_objType.Assembly).GetString(p_strID, CultureInfo.InvariantCulture);
            }

            public static Result LoadLocalString(ref string p_strText, object p_objSource, string p_strID)
            {
                try
                {
                    p_strText = LoadLocalString(p_strID, p_objSource);
                }
                catch (MissingManifestResourceException l_objException)
                {
                    return new Result(p_objSource, 1L, ResultSeverity.Error, l_objException.Message);
                }
                return p_strText == null ? new Result(p_objSource, 1L, ResultSeverity.Error, "No text for " + p_strID + ".") : Result.Success;
            }
        }//Strings

        public static class SysConfig
        {
            public static int MaximumUnPagedLookups => Converter.CastToInt(ConfigurationManager.AppSettings["MaximumUnPagedLookups"] ?? "500");
        }//SysConfig
    }//ServerApplication
}
