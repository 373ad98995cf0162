using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02166ATests
{
	/// <summary>
	/// Drives the screen as a browser does: each request goes through the start handler, and a click posts the
	/// page's own form fields with the button's query.
	/// </summary>
	internal static class Screen
	{
		/// <summary>
		/// A new database from the two SQL scripts, then the extra SQL of a test.
		/// </summary>
		public static void NewDatabase(string sql = "")
		{
			File.Delete(ZZGeneral.DbName());
			Sql(File.ReadAllText("framework.sql") + File.ReadAllText("UID02166A.sql") + sql);
			XSetting.getInstance(ZZGeneral.DbName()).Clear();
		}

		public static void Sql(string sql)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
			{
				conn.Open();
				SqliteCommand cmd = conn.CreateCommand();
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();
			}
		}

		public static string Scalar(string sql, params object[] args)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
			{
				conn.Open();
				SqliteCommand cmd = conn.CreateCommand();
				cmd.CommandText = sql;
				for (int i = 0; i < args.Length; i++)
				{
					cmd.Parameters.AddWithValue("@p" + i, args[i]);
				}
				return System.Convert.ToString(cmd.ExecuteScalar());
			}
		}

		public static string Open(string query = "ZZLiveBlock=LOCAL")
		{
			StringWriter page = new StringWriter();
			HttpContext.Current = new HttpContext(new HttpRequest("UID02166A.aspx", "http://127.0.0.1/UID02166A.aspx", query), new HttpResponse(page));
			new UID02166A().ProcessRequest(HttpContext.Current);
			return page.ToString();
		}

		/// <summary>
		/// Clicks the nth button with the caption; changes ("NAME=value") are typed into the form first.
		/// </summary>
		public static string ClickNth(string page, string caption, int nth, params string[] changes)
		{
			Match button = Regex.Matches(page, "<button type=\"submit\" formaction=\"[^\"?]*\\?([^\"]*)\">" + Regex.Escape(caption) + "</button>").Cast<Match>().ElementAt(nth);
			Dictionary<string, string> form = Form(page);
			foreach (string change in changes)
			{
				form[change.Substring(0, change.IndexOf('='))] = change.Substring(change.IndexOf('=') + 1);
			}
			return Open(HttpUtility.HtmlDecode(button.Groups[1].Value) + string.Concat(form.Select(f => "&" + HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
		}

		public static string Click(string page, string caption, params string[] changes)
		{
			return ClickNth(page, caption, 0, changes);
		}

		/// <summary>
		/// The fields that the page's form posts.
		/// </summary>
		public static Dictionary<string, string> Form(string page)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match input in Regex.Matches(page, "<input type=\"(\\w+)\" name=\"([^\"]*)\"(?: id=\"[^\"]*\")? value=\"([^\"]*)\"([^>]*)>"))
			{
				string rest = input.Groups[4].Value;
				if (!rest.Contains("disabled") && (input.Groups[1].Value != "checkbox" || rest.Contains("checked")))
				{
					form[HttpUtility.HtmlDecode(input.Groups[2].Value)] = HttpUtility.HtmlDecode(input.Groups[3].Value);
				}
			}
			foreach (Match select in Regex.Matches(page, "<select name=\"([^\"]*)\" id=\"[^\"]*\">(.*?)</select>"))
			{
				Match selected = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\" selected>");
				form[select.Groups[1].Value] = HttpUtility.HtmlDecode(selected.Success ? selected.Groups[1].Value : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"").Groups[1].Value);
			}
			return form;
		}

		public static string Field(string page, string name)
		{
			string value;
			return Form(page).TryGetValue(name, out value) ? value : null;
		}

		public static string Code(string page)
		{
			return Field(page, "Txt_ZNCFGTBM_VART_CODE");
		}

		public static string Caption(string page, string name)
		{
			Match caption = Regex.Match(page, "<span id=\"" + name + "\">([^<]*)</span>");
			return caption.Success ? HttpUtility.HtmlDecode(caption.Groups[1].Value) : null;
		}

		/// <summary>
		/// The exceptions the page shows, each as "Name Logistic Refx".
		/// </summary>
		public static List<string> Exceptions(string page)
		{
			string list = Regex.Match(page, "<ul id=\"exceptions\">(.*?)</ul>").Groups[1].Value;
			return Regex.Matches(list, "<li>(.*?)</li>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value).Trim()).ToList();
		}

		/// <summary>
		/// The first cell of each row of the list.
		/// </summary>
		public static List<string> ListCodes(string page)
		{
			string list = Regex.Match(page, "<table id=\"Wxf\">(.*?)</table>").Groups[1].Value;
			return Regex.Matches(list, "</button></td><td>([^<]*)</td>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToList();
		}
	}
}
