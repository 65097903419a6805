// Stand-in for the maker's Ixlelin.Framework (event arguments, business and utility parts), which no
// package registry serves: rights, data permissions, settings, defaults and queries are read from the
// ZZ tables of db/schema.sql, always with their values as parameters.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    public class XEventArgs
    {
        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
        public int Top { get; set; }
        public NameValueCollection Data = new NameValueCollection();
    }
}

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    /// <summary>Default values of a program's columns (table ZZDEFAULT).</summary>
    public class ZZDefault : BLogic
    {
        public string UID_CODE { get; set; }

        public string getDefault(string column, string current)
        {
            if (!string.IsNullOrEmpty(current)) return current;
            return Trans.Scalar("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column) ?? current;
        }

        public bool getDefault(string column, bool current)
        {
            return current || getDefault(column, "") == "YES";
        }
    }

    /// <summary>The logon user's settings (table ZZSETTING).</summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string fallback)
        {
            return (Trans.Scalar("SELECT SETTING_VALUE FROM ZZSETTING WHERE USER_ID = @p0 AND SETTING_CODE = @p1", ZZLOGON_ID, code) ?? fallback) == "YES";
        }
    }

    /// <summary>A user's rights on a program (table ZZDOCSRIGHT).</summary>
    public class ZZDocsPermission : BLogic
    {
        public bool AccessRight(string uid, string logon, string right)
        {
            return Trans.Scalar("SELECT 1 FROM ZZDOCSRIGHT WHERE USER_ID = @p0 AND UID_CODE = @p1 AND RIGHT_CODE = @p2", logon, uid, right) != null;
        }
    }

    /// <summary>
    /// The logon user's data authority on the table TABLE_NAME (table ZZDATAAUTH); a row is seen, changed or
    /// deleted only when its ZSECURITY_RIGHT is at most the user's SECURITY_RIGHT on that table.
    /// </summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; }
        public ZZAccessAuth ACCESS_AUTH = new ZZAccessAuth(null);

        public void DataAccessRight()
        {
            DataTable rows = Trans.Query("SELECT * FROM ZZDATAAUTH WHERE USER_ID = @p0 AND TABLE_NAME = @p1", new object[] { ZZLOGON_ID, TABLE_NAME });
            ACCESS_AUTH = new ZZAccessAuth(rows.Rows.Count == 0 ? null : rows.Rows[0]);
        }

        public void AccessCondition(Condition condition)
        {
            DataAccessRight();
            condition.Add("ZSECURITY_RIGHT", "<=", ACCESS_AUTH.getInteger("SECURITY_RIGHT"));
        }

        public void UpdateCondition(Condition condition)
        {
            AccessCondition(condition);
        }

        public void DeleteCondition(Condition condition)
        {
            AccessCondition(condition);
        }
    }

    public class ZZAccessAuth
    {
        private DataRow _Row;

        internal ZZAccessAuth(DataRow row)
        {
            _Row = row;
        }

        public string getValue(string name)
        {
            return _Row == null || !_Row.Table.Columns.Contains(name) ? "" : Convert.ToString(_Row[name]);
        }

        public int getInteger(string name)
        {
            int value;
            return int.TryParse(getValue(name), out value) ? value : 0;
        }
    }

    /// <summary>Reads a stored query (table ZZQUERY: its table and columns, in order) into oZZQLite.</summary>
    public class ZZSQLStatement : BLogic
    {
        public string UID_CODE { get; set; }
        public int Restrict { get; set; }
        public ZZQLite oZZQLite;

        public void Process(string qid)
        {
            oZZQLite = new ZZQLite(Trans, Restrict);
            foreach (DataRow row in Trans.Query("SELECT TABLE_NAME, COLUMN_NAME FROM ZZQUERY WHERE QID_CODE = @p0 ORDER BY SEQ_NO", new object[] { qid }).Rows)
            {
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = (string)row[0], ColumnName = (string)row[1], Name = (string)row[1] });
            }
        }
    }

    public class ZZQLite
    {
        private StreamContext _Trans;
        private int _Restrict;
        private List<string> _Where = new List<string>();
        public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
        public string SQLStatement { get; private set; }

        internal ZZQLite(StreamContext trans, int restrict)
        {
            _Trans = trans;
            _Restrict = restrict;
        }

        /// <summary>column = value, for one of the query's columns; nothing when column is empty.</summary>
        public void AddXWhereClause(string prefix, string column, string value)
        {
            if (string.IsNullOrEmpty(column)) return;
            AttributeMapping m = AttributeMappings.FirstOrDefault(x => x.ColumnName == column || x.TableName + "." + x.ColumnName == column);
            if (m == null) throw new LogisticException(column, "ColumnNotFd", "");
            _Trans.Parameters.Add(value);
            _Where.Add(m.TableName + "." + m.ColumnName + " = @p" + (_Trans.Parameters.Count - 1));
        }

        public void Make()
        {
            SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(m => m.TableName + "." + m.ColumnName))
                + " FROM " + string.Join(", ", AttributeMappings.Select(m => m.TableName).Distinct())
                + (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where))
                + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
        }
    }

    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.PrimaryKeys(table).Contains(column);
        }
    }
}

namespace Ixlelin.Framework.Util
{
    public class XConvert : Ixlelin.Framework.Business.BLogic
    {
        /// <summary>"yyyy/MM/dd HH:mm:ss", "" for an unset date.</summary>
        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }

    /// <summary>Writes to standard error; Debug only while IXLELIN_DEBUG_LOG is true.</summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + ": " + message);
        }

        public static void Error(string file, Exception error)
        {
            Console.Error.WriteLine(file + ": " + error);
        }
    }
}
