// Stand-in for the maker's Dot.StreamObject data layer, which no package registry serves: entities
// mapped by [AttributeMapping], read and written on SQLite (Mono.Data.Sqlite); every value goes to
// SQL as a parameter and a column name only after it is found among the mapped columns.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    public class EntityObject
    {
        /// <summary>True once the object was read from or saved to the database.</summary>
        public bool Verified { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string Name { get; set; }
    }

    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    /// <summary>Table and columns of an entity type, read off its [AttributeMapping] properties.</summary>
    internal class Mapping
    {
        internal string Table;
        internal Dictionary<string, PropertyInfo> Columns = new Dictionary<string, PropertyInfo>();

        internal static Mapping Of(Type type)
        {
            Mapping map = new Mapping();
            foreach (PropertyInfo p in type.GetProperties())
            {
                AttributeMapping a = (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
                if (a == null) continue;
                map.Table = a.TableName;
                map.Columns[a.ColumnName] = p;
            }
            return map;
        }

        /// <summary>"TABLE.COLUMN" or "COLUMN" to a mapped column, else a LogisticException.</summary>
        internal string Column(string name)
        {
            int dot = name.LastIndexOf('.');
            string column = name.Substring(dot + 1);
            if (!Columns.ContainsKey(column) || (dot >= 0 && name.Substring(0, dot) != Table))
            {
                throw new LogisticException(name, "ColumnNotFd", Table);
            }
            return column;
        }
    }

    public class Condition
    {
        internal List<Tuple<string, string, object>> Terms = new List<Tuple<string, string, object>>();
        internal List<Condition> Children = new List<Condition>();

        public void Equals(string column, string value) { Add(column, "=", value); }
        public void GreaterThan(string column, string value) { Add(column, ">", value); }
        public void LessThan(string column, string value) { Add(column, "<", value); }
        /// <summary>The column contains the value.</summary>
        public void Expression(string column, string value) { Add(column, "LIKE", "%" + value + "%"); }

        /// <summary>A child; the children of a condition are ORed together as one more AND term.</summary>
        public Condition NewCondition()
        {
            Condition child = new Condition();
            Children.Add(child);
            return child;
        }

        internal void Add(string column, string op, object value)
        {
            if (!string.IsNullOrEmpty(column)) Terms.Add(Tuple.Create(column, op, value));
        }

        internal string ToSql(Mapping map, List<object> values)
        {
            List<string> parts = new List<string>();
            foreach (Tuple<string, string, object> t in Terms)
            {
                values.Add(t.Item3);
                parts.Add(map.Column(t.Item1) + " " + t.Item2 + " @p" + (values.Count - 1));
            }
            List<string> any = Children.Select(c => c.ToSql(map, values)).Where(s => s != "").ToList();
            if (any.Count > 0) parts.Add("((" + string.Join(") OR (", any) + "))");
            return string.Join(" AND ", parts);
        }
    }

    public class CriteriaRetrieve
    {
        internal Type EntityType;
        internal Condition Root = new Condition();
        internal List<KeyValuePair<string, bool>> Orders = new List<KeyValuePair<string, bool>>();

        public CriteriaRetrieve(Type entityType)
        {
            EntityType = entityType;
        }

        /// <summary>Rows read at most; 0 reads all.</summary>
        public int Top { get; set; }

        public Condition NewCondition()
        {
            return Root;
        }

        public void OrderBy(string column, bool ascending)
        {
            Orders.Add(new KeyValuePair<string, bool>(column, ascending));
        }
    }

    public class StreamContext
    {
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private bool _Writeable;
        /// <summary>Values that a statement built elsewhere (ZZQLite) hands to QueryRows.Open.</summary>
        internal List<object> Parameters = new List<object>();

        public StreamContext(string dbName)
        {
            _Connection = new SqliteConnection(ConfigurationManager.ConnectionStrings[dbName].ConnectionString);
            _Connection.Open();
        }

        /// <summary>True begins a transaction; work not committed is rolled back at Close.</summary>
        public bool Writeable
        {
            get { return _Writeable; }
            set
            {
                _Writeable = value;
                if (value && _Transaction == null) _Transaction = _Connection.BeginTransaction();
            }
        }

        /// <summary>Commits, and stays usable: a new transaction begins while Writeable.</summary>
        public void Commit()
        {
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
            Writeable = _Writeable;
        }

        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            _Connection.Close();
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            return RetrieveEntitys<EntityObject>(criteria);
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            Mapping map = Mapping.Of(criteria.EntityType);
            List<object> values = new List<object>();
            string where = criteria.Root.ToSql(map, values);
            string sql = "SELECT " + string.Join(", ", map.Columns.Keys) + " FROM " + map.Table
                + (where == "" ? "" : " WHERE " + where)
                + (criteria.Orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", criteria.Orders.Select(o => map.Column(o.Key) + (o.Value ? " ASC" : " DESC"))))
                + (criteria.Top > 0 ? " LIMIT " + criteria.Top : "");
            List<T> entitys = new List<T>();
            foreach (DataRow row in Query(sql, values).Rows)
            {
                T entity = (T)Activator.CreateInstance(criteria.EntityType);
                Fill(entity, map, row);
                entitys.Add(entity);
            }
            return entitys;
        }

        /// <summary>The first entity that the criteria find, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return RetrieveEntitys(criteria).FirstOrDefault();
        }

        /// <summary>Fills the entity from the row with its primary key; Verified when found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            Mapping map = Mapping.Of(entity.GetType());
            List<object> values = new List<object>();
            DataTable rows = Query("SELECT " + string.Join(", ", map.Columns.Keys) + " FROM " + map.Table + KeyWhere(map, entity, values), values);
            if (rows.Rows.Count > 0) Fill(entity, map, rows.Rows[0]);
        }

        /// <summary>UPDATE by primary key when Verified, else INSERT.</summary>
        public void SaveChanges(EntityObject entity)
        {
            Mapping map = Mapping.Of(entity.GetType());
            List<string> columns = map.Columns.Keys.ToList();
            List<object> values = columns.Select(c => map.Columns[c].GetValue(entity)).ToList();
            if (entity.Verified)
            {
                Execute("UPDATE " + map.Table + " SET " + string.Join(", ", columns.Select((c, i) => c + " = @p" + i)) + KeyWhere(map, entity, values), values);
            }
            else
            {
                Execute("INSERT INTO " + map.Table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values);
            }
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            Mapping map = Mapping.Of(entity.GetType());
            List<object> values = new List<object>();
            Execute("DELETE FROM " + map.Table + KeyWhere(map, entity, values), values);
            entity.Verified = false;
        }

        /// <summary>The primary-key columns of a table, from SQLite's catalog.</summary>
        internal List<string> PrimaryKeys(string table)
        {
            return Query("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", new object[] { table }).Rows
                .Cast<DataRow>().Select(r => (string)r[0]).ToList();
        }

        internal DataTable Query(string sql, IList<object> values)
        {
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i), typeof(object));
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    table.Rows.Add(row);
                }
                return table;
            }
        }

        /// <summary>The first value of the first row as text, or null when there is no row.</summary>
        internal string Scalar(string sql, params object[] values)
        {
            DataTable rows = Query(sql, values);
            return rows.Rows.Count == 0 ? null : Convert.ToString(rows.Rows[0][0], CultureInfo.InvariantCulture);
        }

        private void Execute(string sql, IList<object> values)
        {
            using (SqliteCommand command = Command(sql, values)) command.ExecuteNonQuery();
        }

        private SqliteCommand Command(string sql, IList<object> values)
        {
            SqliteCommand command = new SqliteCommand(sql, _Connection, _Transaction);
            for (int i = 0; i < values.Count; i++)
            {
                object value = values[i];
                if (value is bool) value = (bool)value ? 1 : 0;
                if (value is DateTime) value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        private string KeyWhere(Mapping map, EntityObject entity, List<object> values)
        {
            List<string> keys = PrimaryKeys(map.Table);
            int first = values.Count;
            values.AddRange(keys.Select(k => map.Columns[k].GetValue(entity)));
            return " WHERE " + string.Join(" AND ", keys.Select((k, i) => k + " = @p" + (first + i)));
        }

        private static void Fill(EntityObject entity, Mapping map, DataRow row)
        {
            foreach (KeyValuePair<string, PropertyInfo> c in map.Columns)
            {
                if (row[c.Key] != DBNull.Value) c.Value.SetValue(entity, Convert.ChangeType(row[c.Key], c.Value.PropertyType, CultureInfo.InvariantCulture));
            }
            entity.Verified = true;
        }
    }

    /// <summary>Rows of a statement whose values wait as parameters on the shared StreamContext.</summary>
    public class QueryRows
    {
        private StreamContext _Context;
        private DataTable _Rows;
        private int _Position;

        public QueryRows(StreamContext context)
        {
            _Context = context;
        }

        public string CommandText { get; set; }
        /// <summary>Rows read at most; 0 reads all.</summary>
        public int Top { get; set; }

        public void Open()
        {
            _Rows = _Context.Query(CommandText, _Context.Parameters);
            _Context.Parameters = new List<object>();
            _Position = 0;
        }

        public bool EOF
        {
            get { return _Position >= _Rows.Rows.Count || (Top > 0 && _Position >= Top); }
        }

        public object this[int index]
        {
            get { return _Rows.Rows[_Position][index]; }
        }

        public void MoveNext()
        {
            _Position++;
        }

        public void Close()
        {
            _Rows = null;
        }
    }

    /// <summary>A result grid: one column per declared mapping and PK_DATA, read back through Table.</summary>
    public class Wxf
    {
        public DataTable Table = new DataTable();
        private DataRow _Row;

        public void XDeclareStart()
        {
            Table = new DataTable();
        }

        public void XDeclare(AttributeMapping mapping)
        {
            Table.Columns.Add(mapping.Name, typeof(object));
        }

        public void XDeclareFinal()
        {
            Table.Columns.Add("PK_DATA", typeof(string));
        }

        public void AddNew()
        {
            _Row = Table.NewRow();
        }

        public object this[string name]
        {
            set { _Row[name] = value ?? DBNull.Value; }
        }

        public string PK_DATA
        {
            set { _Row["PK_DATA"] = value; }
        }

        public void Update()
        {
            Table.Rows.Add(_Row);
        }
    }

    /// <summary>Splits "NAME=value" parts (each Base64 when DecodeBase64) joined by Separator.</summary>
    public class Spliter
    {
        private string _Text;
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string part in _Text.Split(Separator))
            {
                string item = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
                int at = item.IndexOf(Separatorb);
                if (at >= 0) _Values[item.Substring(0, at)] = item.Substring(at + 1);
            }
        }

        /// <summary>The value of a part, "" when absent.</summary>
        public string this[string name]
        {
            get
            {
                string value;
                return _Values.TryGetValue(name, out value) ? value : "";
            }
        }
    }
}
