// Stand-in for the maker's missing framework (Ixlelin.Framework, .Util and .Business): a small working
// replacement with the members the screen calls. The look-ups read their tables (stubs/framework.sql);
// the sign-in (XLiveManagement) and the permissions (ZZDocsPermission, ZZDataPermission) are plain
// stand-ins that read the local sign-in's rows and grant nothing beyond them.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// Named text values (a row, an option list, event data); a missing name reads as "".
	/// </summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string name]
		{
			get { string v; return TryGetValue(name, out v) && v != null ? v : ""; }
			set { base[name] = value; }
		}

		public string getValue(string name)
		{
			return this[name];
		}

		public int getInteger(string name)
		{
			int i;
			int.TryParse(this[name], out i);
			return i;
		}

		public bool getBoolean(string name)
		{
			return XConvert.IsTrue(this[name]);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static bool IsDateTime(string text)
		{
			DateTime d;
			return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
		}

		public static bool IsBoolean(string text)
		{
			return new[] { "TRUE", "FALSE", "YES", "NO", "Y", "N", "1", "0" }.Contains(text);
		}

		public static bool IsNumeric(string text)
		{
			double d;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
		}

		/// <summary>
		/// A value of the current request (query, then form), "" when there is none.
		/// </summary>
		public static string XRequest(string name)
		{
			return HttpContext.Current.Request[name] ?? "";
		}

		private static string _DbName;

		/// <summary>
		/// The database file that appSettings DbName names, relative to the application's folder; read once,
		/// as the configuration stays while the application runs.
		/// </summary>
		public static string DbName()
		{
			return _DbName ?? (_DbName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"]));
		}
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(object value)
		{
			return value == null || value.ToString() == "";
		}
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				Console.Error.WriteLine(file + ": " + text);
			}
		}

		public static void Error(string file, Exception error)
		{
			Console.Error.WriteLine(file + ": " + error);
		}
	}

	/// <summary>
	/// Splits "part|part" into NAME=value pairs; with DecodeBase64 each whole part is the Base64 of its pair.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		private VContexts _Values = new VContexts();

		public Spliter(string text)
		{
			_Text = text;
		}

		public char Separator { get; set; }
		public char Separatorb { get; set; }
		public bool DecodeBase64 { get; set; }

		public void Split()
		{
			foreach (string part in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int i = pair.IndexOf(Separatorb);
				if (i > 0)
				{
					_Values[pair.Substring(0, i)] = pair.Substring(i + 1);
				}
			}
		}

		public string this[string name]
		{
			get { return _Values[name]; }
		}
	}

	public class XConvert
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }

		public string ToString(string value)
		{
			return value ?? "";
		}

		public string ToString(bool value)
		{
			return value.ToString();
		}

		public bool ToBoolean(string value)
		{
			return IsTrue(value);
		}

		/// <summary>
		/// "" for a date that was never set.
		/// </summary>
		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		internal static bool IsTrue(string value)
		{
			return new[] { "TRUE", "YES", "Y", "1" }.Contains((value ?? "").ToUpperInvariant());
		}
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

	/// <summary>
	/// List data: the declared columns, and the rows, each with its PK_DATA.
	/// </summary>
	public class Wxf
	{
		private Dictionary<string, object> _Row;

		internal List<AttributeMapping> Columns { get; private set; } = new List<AttributeMapping>();
		internal List<Dictionary<string, object>> Rows { get; private set; } = new List<Dictionary<string, object>>();

		/// <summary>
		/// Starts the declaration of the columns.
		/// </summary>
		public void XDeclareStart()
		{
			Columns = new List<AttributeMapping>();
		}

		public void XDeclare(AttributeMapping column)
		{
			Columns.Add(column);
		}

		/// <summary>
		/// Ends the declaration; the rows start empty.
		/// </summary>
		public void XDeclareFinal()
		{
			Rows = new List<Dictionary<string, object>>();
		}

		public void AddNew()
		{
			_Row = new Dictionary<string, object>();
		}

		public object this[string name]
		{
			set { _Row[name] = value; }
		}

		public string PK_DATA
		{
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			Rows.Add(_Row);
		}
	}

	public class ZZSetting
	{
		public string ZZLOGON_ID { get; set; }
		public StreamContext Trans { get; set; }

		/// <summary>
		/// The value of the active ZNCFGTBM variable of that code as true or false, else of the default.
		/// </summary>
		public bool getBoolean(string code, string defaultValue)
		{
			return XConvert.IsTrue(XSetting.getInstance(Trans.DbName).Value(Trans, code) ?? defaultValue);
		}
	}

	/// <summary>
	/// The variables of one database, cached as they are read until Clear.
	/// </summary>
	public class XSetting
	{
		private static Dictionary<string, XSetting> _Instances = new Dictionary<string, XSetting>();
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public static XSetting getInstance(string dbName)
		{
			lock (_Instances)
			{
				XSetting setting;
				if (!_Instances.TryGetValue(dbName, out setting))
				{
					_Instances[dbName] = setting = new XSetting();
				}
				return setting;
			}
		}

		public void Clear()
		{
			lock (_Values)
			{
				_Values.Clear();
			}
		}

		internal string Value(StreamContext trans, string code)
		{
			lock (_Values)
			{
				string value;
				if (!_Values.TryGetValue(code, out value))
				{
					List<VContexts> rows = trans.Query("SELECT VART_VALUE FROM ZNCFGTBM WHERE VART_CODE = @p0 AND ACTIVE_BIT = 1", code);
					_Values[code] = value = rows.Count == 0 ? null : rows[0]["VART_VALUE"];
				}
				return value;
			}
		}
	}
}

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";

		public string DbName
		{
			get { return Trans.DbName; }
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
		public int Top { get; set; }
		public VContexts Data { get; private set; } = new VContexts();
	}

	/// <summary>
	/// A screen's action: ASP.NET's request goes to OnInit, Process and Render.
	/// </summary>
	public abstract class BaseAction
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public abstract void OnInit(HttpContext context);
		public abstract void OnRetrieve(string definedCode);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string actionCode, string definedCode);
		public abstract void Render(HtmlTextWriter writer);

		/// <summary>
		/// Dispatches the posted event. "" is the first request, so that a link opens its record; an event
		/// that is none of the framework's goes to OnUserDef, as ACTION or ACTION:DEFINED_CODE.
		/// </summary>
		public virtual void Process()
		{
			switch (ZZEventArgs)
			{
			case "":
			case "FIRST":
			case "LAST":
			case "NEXT":
			case "PREV":
			case "CANCEL":
			case "LOOKUP":
			case "PICKUP":
			case "ACTIVETAB":
				OnRetrieve(ZZEventArgs);
				break;
			case "DEFAULT":
				OnDefault();
				break;
			case "ADDNEW":
				OnAddNew();
				break;
			case "UPDATE":
				OnUpdate();
				break;
			case "DELETE":
				OnDelete();
				break;
			default:
				int i = ZZEventArgs.IndexOf(':');
				OnUserDef(i < 0 ? ZZEventArgs : ZZEventArgs.Substring(0, i), i < 0 ? "" : ZZEventArgs.Substring(i + 1));
				break;
			}
		}
	}
}

namespace Ixlelin.Framework
{
	public class ZZCaptions
	{
		private Dictionary<string, string> _Captions = new Dictionary<string, string>();

		public string DbName { get; set; }

		public void LoadCaption()
		{
			foreach (VContexts row in new StreamContext(DbName).Query("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
			{
				_Captions[row["UID_CODE"] + "/" + row["LABEL_ID"]] = row["CAPTION"];
			}
		}

		/// <summary>
		/// The caption of a screen's label, else the label itself.
		/// </summary>
		public string Caption(string uid, string label)
		{
			string caption;
			return _Captions.TryGetValue(uid + "/" + label, out caption) ? caption : label;
		}
	}

	public class XOption
	{
		public string UID_CODE { get; set; }
		public string OPT_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public VContexts Option { get; private set; } = new VContexts();

		/// <summary>
		/// Loads the option list of OPT_CODE as value -> text into a new Option.
		/// </summary>
		public void Process()
		{
			Option = new VContexts();
			foreach (VContexts row in Trans.Query("SELECT OPT_VALUE, OPT_TEXT FROM ZZOPTION WHERE OPT_CODE = @p0 ORDER BY ORDINAL", OPT_CODE))
			{
				Option[row["OPT_VALUE"]] = row["OPT_TEXT"];
			}
		}
	}

	public class ZZDefault
	{
		public string UID_CODE { get; set; }
		public string ZZLiveBlock { get; set; }
		public string ZZLOGON_ID { get; set; }
		public StreamContext Trans { get; set; }

		/// <summary>
		/// The configured default of the screen's column, else the value passed in.
		/// </summary>
		public string getDefault(string column, string value)
		{
			List<VContexts> rows = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
			return rows.Count == 0 ? value : rows[0]["DEFAULT_VALUE"];
		}

		public bool getDefault(string column, bool value)
		{
			return XConvert.IsTrue(getDefault(column, value.ToString()));
		}
	}

	/// <summary>
	/// The custom field rows of a screen, in ORDINAL order.
	/// </summary>
	public class ZZCDF
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	public class ZZSQLStatement
	{
		public StreamContext Trans { get; set; }
		public string UID_CODE { get; set; }
		public string ZZLiveBlock { get; set; }
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; private set; }

		/// <summary>
		/// Loads the columns of the list query of a USQL code.
		/// </summary>
		public void Process(string usqlCode)
		{
			oZZQLite = new ZZQLite(Trans, Restrict);
			foreach (VContexts row in Trans.Query("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
			{
				oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = row["TABLE_NAME"], ColumnName = row["COLUMN_NAME"], Name = row["COLUMN_NAME"] });
			}
		}
	}

	/// <summary>
	/// A list query: its columns, "column contains value" clauses and at most Restrict rows. Make binds the
	/// values to the SQL text on the context, for QueryRows to pass as parameters.
	/// </summary>
	public class ZZQLite
	{
		private StreamContext _Trans;
		private int _Restrict;
		private List<string> _Where = new List<string>();
		private List<object> _Args = new List<object>();

		internal ZZQLite(StreamContext trans, int restrict)
		{
			_Trans = trans;
			_Restrict = restrict;
		}

		public List<AttributeMapping> AttributeMappings { get; private set; } = new List<AttributeMapping>();
		public string SQLStatement { get; private set; } = "";

		/// <summary>
		/// The column (COLUMN, TABLE.COLUMN or ZZLOOKUP_ANY_COLUMN for any column) contains the value;
		/// skipped when either is empty.
		/// </summary>
		public void AddXWhereClause(string connector, string column, string value)
		{
			if (column == "" || value == "")
			{
				return;
			}
			List<string> columns = AttributeMappings.Where(a => column == "ZZLOOKUP_ANY_COLUMN" || column == a.ColumnName || column == a.TableName + "." + a.ColumnName)
				.Select(a => AttributeMapping.Safe(a.TableName + "." + a.ColumnName)).ToList();
			if (columns.Count == 0)
			{
				throw new ArgumentException("Not a column of the query: " + column);
			}
			_Where.Add(AttributeMapping.Contains(columns, "@p" + _Args.Count));
			_Args.Add(value);
		}

		public void Make()
		{
			SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(a => AttributeMapping.Safe(a.TableName + "." + a.ColumnName)))
				+ " FROM " + AttributeMapping.Safe(AttributeMappings[0].TableName) + (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where))
				+ " ORDER BY 1" + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			_Trans.Bound[SQLStatement] = _Args;
		}
	}

	public class ZZCOLUMN
	{
		private Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();

		public StreamContext Trans { get; set; }
		public bool PK_COLUMN_BIT { get; private set; }

		/// <summary>
		/// Reads whether the column is in its table's primary key.
		/// </summary>
		public void getDefault(string table, string column)
		{
			if (!_Keys.ContainsKey(table))
			{
				_Keys[table] = Trans.PrimaryKey(table);
			}
			PK_COLUMN_BIT = _Keys[table].Contains(column);
		}
	}

	/// <summary>
	/// Plain stand-in for the sign-in service: the live sessions table (ZZLIVE) gives a live block's logon and
	/// language; an unknown live block has no logon.
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public string DbName { get; set; }

		public string ZZLOGON_ID(string liveBlock)
		{
			return Live(liveBlock)["LOGON_ID"];
		}

		public string LOGON_LANG(string liveBlock)
		{
			return Live(liveBlock)["LOGON_LANG"];
		}

		private VContexts Live(string liveBlock)
		{
			return new StreamContext(DbName).Query("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", liveBlock).FirstOrDefault() ?? new VContexts();
		}
	}

	/// <summary>
	/// Plain stand-in for the screen rights: a logon has a right on a screen when the rights table (ZZRIGHT) holds it.
	/// </summary>
	public class ZZDocsPermission
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }

		public bool AccessRight(string uid, string logon, string right)
		{
			return Trans.Query("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logon, right).Count > 0;
		}
	}

	/// <summary>
	/// Plain stand-in for the data security: the logon's data authority on a table (ZZDATA_AUTH) limits the rows
	/// to those that carry each security code the logon has a value for.
	/// </summary>
	public class ZZDataPermission
	{
		public string ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public string TABLE_NAME { get; set; }
		public string ZZLOGON_ID { get; set; }
		public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = Trans.Query("SELECT * FROM ZZDATA_AUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
		}

		public void AccessCondition(Condition condition)
		{
			for (int i = 1; i <= 6; i++)
			{
				if (ACCESS_AUTH["SECURITY_CODE" + i] != "")
				{
					condition.Equals("ZSECURITY_CODE" + i, ACCESS_AUTH["SECURITY_CODE" + i]);
				}
			}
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
}
