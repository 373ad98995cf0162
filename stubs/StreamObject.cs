// Stand-in for the maker's missing data layer (Dot.StreamObject) and entity library (Ixlelin.Entity):
// a small working replacement on SQLite through Mono.Data.Sqlite, with the members the screen calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
	/// <summary>
	/// Ties a property to a table column; Name names a column of a list query.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";

		/// <summary>
		/// The mapped properties of an entity type.
		/// </summary>
		internal static List<PropertyInfo> Of(Type type)
		{
			return type.GetProperties().Where(p => p.IsDefined(typeof(AttributeMapping), false)).ToList();
		}

		internal static string Column(PropertyInfo property)
		{
			return Safe(((AttributeMapping)property.GetCustomAttributes(typeof(AttributeMapping), false)[0]).ColumnName);
		}

		internal static string Table(Type type)
		{
			return Safe(((AttributeMapping)Of(type)[0].GetCustomAttributes(typeof(AttributeMapping), false)[0]).TableName);
		}

		/// <summary>
		/// A table or column name (COLUMN or TABLE.COLUMN) goes into SQL text, since names cannot be parameters.
		/// </summary>
		internal static string Safe(string name)
		{
			if (!Regex.IsMatch(name ?? "", @"^[A-Za-z_]\w*(\.[A-Za-z_]\w*)?$"))
			{
				throw new ArgumentException("Not a column name: " + name);
			}
			return name;
		}

		/// <summary>
		/// SQL that is true where any of the columns contains the text of the parameter.
		/// </summary>
		internal static string Contains(IEnumerable<string> columns, string parameter)
		{
			return "(" + string.Join(" OR ", columns.Select(c => "instr(lower(" + c + "), lower(" + parameter + ")) > 0")) + ")";
		}
	}

	public class EntityObject
	{
		/// <summary>
		/// True once the entity was read from or saved to its table.
		/// </summary>
		public bool Verified { get; set; }
	}

	/// <summary>
	/// A connection to one database file. A writeable context keeps one connection and transaction from its
	/// first use until Commit, RollBack or Close; any other opens and closes a connection for each call, so it
	/// holds no lock between calls.
	/// </summary>
	public class StreamContext
	{
		private SqliteConnection _Conn;
		private SqliteTransaction _Tx;

		/// <summary>
		/// Parameter values that a query builder bound to its SQL text, taken by QueryRows.
		/// </summary>
		internal Dictionary<string, List<object>> Bound = new Dictionary<string, List<object>>();

		public StreamContext(string dbName)
		{
			DbName = dbName;
		}

		internal string DbName { get; private set; }

		public bool Writeable { get; set; }

		internal T Run<T>(string sql, IList<object> args, Func<SqliteCommand, T> work)
		{
			SqliteConnection conn = _Conn;
			if (conn == null)
			{
				conn = new SqliteConnection("Data Source=" + DbName + ";Default Timeout=30");
				conn.Open();
				if (Writeable)
				{
					_Conn = conn;
					_Tx = conn.BeginTransaction();
				}
			}
			try
			{
				using (SqliteCommand cmd = conn.CreateCommand())
				{
					cmd.Transaction = _Tx;
					cmd.CommandText = sql;
					for (int i = 0; args != null && i < args.Count; i++)
					{
						object v = args[i];
						if (v is DateTime)
						{
							v = (DateTime)v == DateTime.MinValue ? null : ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
						}
						cmd.Parameters.AddWithValue("@p" + i, v is bool ? ((bool)v ? 1 : 0) : v ?? DBNull.Value);
					}
					return work(cmd);
				}
			}
			finally
			{
				if (conn != _Conn)
				{
					conn.Dispose();
				}
			}
		}

		/// <summary>
		/// The rows of a query, each as column -> text; the arguments are @p0, @p1, ...
		/// </summary>
		internal List<VContexts> Query(string sql, params object[] args)
		{
			return Run(sql, args, cmd =>
			{
				List<VContexts> rows = new List<VContexts>();
				using (SqliteDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						VContexts row = new VContexts();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
						}
						rows.Add(row);
					}
				}
				return rows;
			});
		}

		internal int Execute(string sql, params object[] args)
		{
			return Run(sql, args, cmd => cmd.ExecuteNonQuery());
		}

		internal List<string> PrimaryKey(string table)
		{
			return Query("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", table).Select(r => r["name"]).ToList();
		}

		public void Commit()
		{
			if (_Tx != null)
			{
				_Tx.Commit();
			}
			End();
		}

		public void RollBack()
		{
			if (_Tx != null)
			{
				_Tx.Rollback();
			}
			End();
		}

		/// <summary>
		/// Ends the context; work not committed is rolled back.
		/// </summary>
		public void Close()
		{
			RollBack();
		}

		private void End()
		{
			if (_Conn != null)
			{
				_Conn.Dispose();
			}
			_Conn = null;
			_Tx = null;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return Select(criteria).Cast<T>().ToList();
		}

		/// <summary>
		/// The first entity that meets the criteria, or null.
		/// </summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			return Select(criteria).FirstOrDefault();
		}

		/// <summary>
		/// Reads the row of the entity's primary key into it; Verified tells whether there was one.
		/// </summary>
		public EntityObject RetrieveEntity(EntityObject entity)
		{
			List<object> args = new List<object>();
			List<VContexts> rows = Query("SELECT * FROM " + AttributeMapping.Table(entity.GetType()) + KeyWhere(entity, args), args.ToArray());
			return rows.Count == 0 ? entity : Fill(entity, rows[0]);
		}

		/// <summary>
		/// Inserts an entity that was never read or saved, else updates its row.
		/// </summary>
		public void SaveChanges(EntityObject entity)
		{
			List<PropertyInfo> mapped = AttributeMapping.Of(entity.GetType());
			List<object> args = mapped.Select(p => p.GetValue(entity, null)).ToList();
			string table = AttributeMapping.Table(entity.GetType());
			if (entity.Verified)
			{
				string set = string.Join(", ", mapped.Select((p, i) => AttributeMapping.Column(p) + " = @p" + i));
				Execute("UPDATE " + table + " SET " + set + KeyWhere(entity, args), args.ToArray());
			}
			else
			{
				Execute("INSERT INTO " + table + " (" + string.Join(", ", mapped.Select(AttributeMapping.Column)) + ") VALUES ("
					+ string.Join(", ", mapped.Select((p, i) => "@p" + i)) + ")", args.ToArray());
			}
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<object> args = new List<object>();
			Execute("DELETE FROM " + AttributeMapping.Table(entity.GetType()) + KeyWhere(entity, args), args.ToArray());
		}

		private string KeyWhere(EntityObject entity, List<object> args)
		{
			List<string> terms = new List<string>();
			foreach (string key in PrimaryKey(AttributeMapping.Table(entity.GetType())))
			{
				terms.Add(key + " = @p" + args.Count);
				args.Add(AttributeMapping.Of(entity.GetType()).First(p => AttributeMapping.Column(p) == key).GetValue(entity, null));
			}
			return " WHERE " + string.Join(" AND ", terms);
		}

		private List<EntityObject> Select(CriteriaRetrieve criteria)
		{
			List<object> args = new List<object>();
			string sql = criteria.Sql(args);
			return Query(sql, args.ToArray()).Select(row => Fill((EntityObject)Activator.CreateInstance(criteria.EntityType), row)).ToList();
		}

		private static EntityObject Fill(EntityObject entity, VContexts row)
		{
			foreach (PropertyInfo p in AttributeMapping.Of(entity.GetType()))
			{
				string v = row[AttributeMapping.Column(p)];
				object value = v;
				if (p.PropertyType == typeof(bool))
				{
					value = XConvert.IsTrue(v);
				}
				else if (p.PropertyType == typeof(int))
				{
					value = v == "" ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
				}
				else if (p.PropertyType == typeof(DateTime))
				{
					value = v == "" ? DateTime.MinValue : DateTime.Parse(v, CultureInfo.InvariantCulture);
				}
				p.SetValue(entity, value, null);
			}
			entity.Verified = true;
			return entity;
		}
	}

	/// <summary>
	/// What to read of an entity's table: its condition, order and at most Top rows (0 = all).
	/// </summary>
	public class CriteriaRetrieve
	{
		private Condition _Condition;
		private List<string> _Order = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		internal Type EntityType { get; private set; }

		public int Top { get; set; }

		public Condition NewCondition()
		{
			return _Condition = new Condition(EntityType);
		}

		public void OrderBy(string column, bool ascending)
		{
			_Order.Add(AttributeMapping.Safe(column) + (ascending ? " ASC" : " DESC"));
		}

		internal string Sql(List<object> args)
		{
			string where = _Condition == null ? "" : _Condition.Sql(args);
			return "SELECT * FROM " + AttributeMapping.Table(EntityType) + (where == "" ? "" : " WHERE " + where)
				+ (_Order.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Order)) + (Top > 0 ? " LIMIT " + Top : "");
		}
	}

	/// <summary>
	/// Its terms are ANDed; the sub-conditions opened by NewCondition are ORed together.
	/// </summary>
	public class Condition
	{
		private Type _EntityType;
		private List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
		private List<Condition> _Subs = new List<Condition>();

		internal Condition(Type entityType)
		{
			_EntityType = entityType;
		}

		public void Equals(string column, string value)
		{
			Add(AttributeMapping.Safe(column) + " = @@", value);
		}

		public void GreaterThan(string column, string value)
		{
			Add(AttributeMapping.Safe(column) + " > @@", value);
		}

		public void LessThan(string column, string value)
		{
			Add(AttributeMapping.Safe(column) + " < @@", value);
		}

		/// <summary>
		/// The column contains the text; the column ZZLOOKUP_ANY_COLUMN stands for any mapped column.
		/// </summary>
		public void Expression(string column, string text)
		{
			IEnumerable<string> columns = column == "ZZLOOKUP_ANY_COLUMN"
				? AttributeMapping.Of(_EntityType).Select(AttributeMapping.Column) : new[] { AttributeMapping.Safe(column) };
			Add(AttributeMapping.Contains(columns, "@@"), text);
		}

		public Condition NewCondition()
		{
			Condition sub = new Condition(_EntityType);
			_Subs.Add(sub);
			return sub;
		}

		private void Add(string template, object value)
		{
			_Terms.Add(new KeyValuePair<string, object>(template, value));
		}

		internal string Sql(List<object> args)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> term in _Terms)
			{
				parts.Add(term.Key.Replace("@@", "@p" + args.Count));
				args.Add(term.Value);
			}
			List<string> subs = _Subs.Select(s => s.Sql(args)).Where(s => s != "").ToList();
			if (subs.Count > 0)
			{
				parts.Add("((" + string.Join(") OR (", subs) + "))");
			}
			return string.Join(" AND ", parts);
		}
	}

	/// <summary>
	/// The rows of a query, read at Open (at most Top; 0 = all) so that no reader stays open.
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Position;

		public QueryRows(StreamContext trans)
		{
			_Trans = trans;
		}

		public string CommandText { get; set; } = "";

		public int Top { get; set; }

		public void Open()
		{
			List<object> args;
			_Trans.Bound.TryGetValue(CommandText, out args);
			_Rows = _Trans.Run(CommandText, args, cmd =>
			{
				List<object[]> rows = new List<object[]>();
				using (SqliteDataReader reader = cmd.ExecuteReader())
				{
					while ((Top == 0 || rows.Count < Top) && reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						rows.Add(values);
					}
				}
				return rows;
			});
			_Position = 0;
		}

		public bool EOF
		{
			get { return _Position >= _Rows.Count; }
		}

		public object this[int index]
		{
			get { return _Rows[_Position][index]; }
		}

		public void MoveNext()
		{
			_Position++;
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}
}

namespace Ixlelin.Entity
{
	using Dot.StreamObject;

	/// <summary>
	/// The mapped columns of ZNCFGTBM that the screen's logic reads and sets; LOGON_ID and ROLE_CODE keep
	/// the table's defaults.
	/// </summary>
	public class ZNCFGTBMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CODE")]
		public string VART_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_NAME01")]
		public string VART_NAME01 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CLASS_CODE")]
		public string VART_CLASS_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_TP_CODE")]
		public string VART_TP_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_VALUE")]
		public string VART_VALUE { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ACTIVE_BIT")]
		public bool ACTIVE_BIT { get; set; }
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";
		[AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
