// A plain stand-in of the accounting host's COM API (views and their fields), for running the
// program here without the host. A view works on the company table named by its view ID; CS0120
// runs the SQL given to Browse. Values take their kind from the declared column type: INTEGER
// (int), BOOLEAN (bool), DATE (DateTime from yyyyMMdd, 0 is none), DECIMAL (decimal), else text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace AccpacCOMAPI
{
    public class AccpacView
    {
        private readonly AccpacSession session;
        private readonly string table;
        private readonly AccpacViewField[] key = new AccpacViewField[0];
        private AccpacView parent;
        private List<object[]> rows = new List<object[]>();
        private int row;

        public AccpacViewFields Fields { get; private set; }

        internal AccpacView(AccpacSession session, string viewID)
        {
            this.session = session;
            if (viewID == "CS0120") return;
            table = viewID;
            var fields = new List<AccpacViewField>();
            var keys = new SortedList<int, AccpacViewField>();
            using (var r = session.Command("pragma table_info(" + table + ")").ExecuteReader())
                while (r.Read())
                {
                    var field = new AccpacViewField(r.GetString(1), r.GetString(2), fields.Count + 1);
                    fields.Add(field);
                    if (r.GetInt32(5) > 0) keys.Add(r.GetInt32(5), field);
                }
            if (fields.Count == 0) throw session.Fail("View " + viewID + " does not exist.");
            Fields = new AccpacViewFields(fields);
            key = keys.Values.ToArray();
        }

        /// <summary>
        /// Works under the current record of the composed view whose key leads this view's key.
        /// </summary>
        public void Compose(AccpacView[] views)
        {
            parent = views.FirstOrDefault(v => v.key.Length < key.Length
                && v.key.Select(f => f.Name).SequenceEqual(key.Take(v.key.Length).Select(f => f.Name)));
        }

        /// <summary>
        /// Reads at once the rows that the filter (the host's syntax, quoted values) selects, in key
        /// order; CS0120 runs the filter as SQL.
        /// </summary>
        public void Browse(string filter, bool ascending)
        {
            var cmd = session.Command(filter);
            if (table != null)
                cmd.CommandText = "select * from " + table + Where(cmd, parent?.key ?? new AccpacViewField[0], filter)
                    + " order by " + string.Join(", ", key.Select(f => f.Name + (ascending ? "" : " desc")));
            Load(cmd);
        }

        public bool Fetch()
        {
            if (++row >= rows.Count) return false;
            for (int i = 0; i < rows[row].Length; i++)
                Fields.List[i].value = rows[row][i];
            return true;
        }

        /// <summary>
        /// Here every field gets a blank, zero, false or no date, whereas the host's view sets its
        /// own default values.
        /// </summary>
        public void Init()
        {
            foreach (var f in Fields.List)
                f.value = f.Convert(null);
        }

        public bool Read()
        {
            var cmd = session.Command("");
            cmd.CommandText = "select * from " + table + KeyWhere(cmd);
            Load(cmd);
            return Fetch();
        }

        public void Insert()
        {
            TakeParentKey();
            var cmd = session.Command("");
            cmd.CommandText = "insert into " + table + " (" + string.Join(", ", Fields.List.Select(f => f.Name))
                + ") values (" + string.Join(", ", Fields.List.Select(f => Param(cmd, f.Stored))) + ")";
            Run(cmd, c => c.ExecuteNonQuery());
        }

        public void Update()
        {
            var cmd = session.Command("");
            cmd.CommandText = "update " + table + " set "
                + string.Join(", ", Fields.List.Except(key).Select(f => f.Name + " = " + Param(cmd, f.Stored)))
                + KeyWhere(cmd);
            Write(cmd);
        }

        public void Delete()
        {
            var cmd = session.Command("");
            cmd.CommandText = "delete from " + table + KeyWhere(cmd);
            Write(cmd);
        }

        public void InternalSet(int value)
        {
        }

        public void Close()
        {
            rows = new List<object[]>();
        }

        private void Load(SqliteCommand cmd)
        {
            rows = Run(cmd, c =>
            {
                var list = new List<object[]>();
                using (var r = c.ExecuteReader())
                {
                    if (table == null)
                        Fields = new AccpacViewFields(Enumerable.Range(0, r.FieldCount)
                            .Select(i => new AccpacViewField(r.GetName(i), r.GetDataTypeName(i), i + 1)).ToList());
                    while (r.Read())
                        list.Add(Fields.List.Select((f, i) => f.Convert(r.IsDBNull(i) ? null
                            : f.Type.StartsWith("DATE") ? r.GetInt64(i) : r.GetValue(i))).ToArray());
                }
                return list;
            });
            row = -1;
        }

        private string KeyWhere(SqliteCommand cmd)
        {
            TakeParentKey();
            return Where(cmd, key, "");
        }

        /// <summary>
        /// Takes the key values of the composed parent's current record.
        /// </summary>
        private void TakeParentKey()
        {
            if (parent != null)
                foreach (var f in parent.key)
                    Fields[f.Name].value = f.value;
        }

        private static string Where(SqliteCommand cmd, IEnumerable<AccpacViewField> fields, string filter)
        {
            var conditions = fields.Select(f => f.Name + " = " + Param(cmd, f.Stored)).ToList();
            if (!string.IsNullOrEmpty(filter))
                conditions.Add("(" + Regex.Replace(filter, "\"([^\"]*)\"", m => Param(cmd, m.Groups[1].Value)) + ")");
            return conditions.Count == 0 ? "" : " where " + string.Join(" and ", conditions);
        }

        private static string Param(SqliteCommand cmd, object value)
        {
            string name = "@p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, value);
            return name;
        }

        private void Write(SqliteCommand cmd)
        {
            if (Run(cmd, c => c.ExecuteNonQuery()) == 0)
                throw session.Fail("Record does not exist in " + table + ".");
        }

        private T Run<T>(SqliteCommand cmd, Func<SqliteCommand, T> run)
        {
            try
            {
                return run(cmd);
            }
            catch (SqliteException ex)
            {
                throw session.Fail(ex.Message);
            }
        }
    }

    public class AccpacViewFields
    {
        internal readonly List<AccpacViewField> List;
        private readonly Dictionary<string, AccpacViewField> byName;

        internal AccpacViewFields(List<AccpacViewField> fields)
        {
            List = fields;
            byName = fields.ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);
            FieldByID = fields.ToDictionary(f => f.ID);
        }

        /// <summary>
        /// Fields by their 1-based ID, in column order.
        /// </summary>
        public Dictionary<int, AccpacViewField> FieldByID { get; }

        [IndexerName("Field")]
        public AccpacViewField this[string name] => byName[name];

        public AccpacViewField Item(string name)
        {
            return byName[name];
        }
    }

    public class AccpacViewField
    {
        internal readonly string Name;
        internal readonly string Type;
        internal readonly int ID;
        internal object value;

        internal AccpacViewField(string name, string type, int id)
        {
            Name = name;
            Type = type.ToUpperInvariant();
            ID = id;
        }

        public dynamic Value
        {
            get { return value; }
            set { this.value = Convert(value); }
        }

        /// <summary>
        /// The value as the column stores it: dates as yyyyMMdd numbers (0 for none), flags as 1/0.
        /// </summary>
        internal object Stored => value is DateTime d ? int.Parse(d.ToString("yyyyMMdd"))
            : value is bool b ? (b ? 1 : 0) : value ?? 0;

        /// <summary>
        /// Converts a database or program value to this field's kind; null gives a blank or zero.
        /// </summary>
        internal object Convert(object v)
        {
            if (Type.StartsWith("DATE"))
            {
                string s = v is DateTime d ? d.ToString("yyyyMMdd") : System.Convert.ToString(v);
                return s == "" || s == "0" ? null : (object)DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            if (Type.StartsWith("INT")) return System.Convert.ToInt32(v);
            if (Type.StartsWith("BOOL")) return System.Convert.ToBoolean(v);
            if (Type.StartsWith("DEC")) return System.Convert.ToDecimal(v);
            return System.Convert.ToString(v);
        }
    }
}
