/*
 * Converts column values to plain strings, ints and doubles, with a default wherever the value is
 * null or DBNull. The reader methods fetch by ordinal and use the same test as ToAString, which
 * also serves DataRow values.
 */
using System;
using System.Data;

namespace TraceManager
{
    /// <summary>
    /// Null-safe reads of database and grid values: DBNull or null gives "", 0 or 0.0.
    /// </summary>
    public static class DataAdaptor
    {
        public static string GetAString(IDataRecord reader, int nOrdinal)
        {
            return ToAString(reader.GetValue(nOrdinal));
        }

        public static int GetAInt(IDataRecord reader, int nOrdinal)
        {
            object value = reader.GetValue(nOrdinal);
            // Other values go through Convert, so a non-numeric string throws, and a double such
            // as 2.5 rounds to even, giving 2.
            return (value == null || value is DBNull) ? 0 : Convert.ToInt32(value);
        }

        public static double GetADouble(IDataRecord reader, int nOrdinal)
        {
            object value = reader.GetValue(nOrdinal);
            return (value == null || value is DBNull) ? 0 : Convert.ToDouble(value);
        }

        public static string ToAString(object value)
        {
            return (value == null || value is DBNull) ? string.Empty : Convert.ToString(value);
        }
    }
}
