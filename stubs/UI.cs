// Stand-in for the maker's missing page framework (Ixlelin.Framework.UI): a plain HTML page with no
// script. One form posts back to the page; buttons submit it with their event in the query.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	internal static class Html
	{
		internal static string Enc(string text)
		{
			return HttpUtility.HtmlEncode(text ?? "");
		}

		internal static string Hidden(string name, string value)
		{
			return "<input type=\"hidden\" name=\"" + Enc(name) + "\" value=\"" + Enc(value) + "\">";
		}

		/// <summary>
		/// A button that submits the form with the event (ZZEventArgs, ZZEventStatus, ZZEventOpts) in the query.
		/// </summary>
		internal static string Button(string path, string args, string status, string opts, string caption)
		{
			string query = "?ZZEventArgs=" + HttpUtility.UrlEncode(args) + "&ZZEventStatus=" + HttpUtility.UrlEncode(status)
				+ (opts == "" ? "" : "&ZZEventOpts=" + HttpUtility.UrlEncode(opts));
			return "<button type=\"submit\" formaction=\"" + Enc(path + query) + "\">" + Enc(caption) + "</button>";
		}
	}

	/// <summary>
	/// A labelled form control named by Name. STATUS_CODE lists the view statuses it can be edited in
	/// ("" = any, "HIDDEN" = hidden); in any other status it is read-only or disabled and still posts its value.
	/// </summary>
	public class AComponent
	{
		public string Name { get; set; } = "";
		public string OnBlurEvents { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Caption { get; set; } = "";
		public string Text { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool Compulsory { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }

		internal virtual string Value
		{
			get { return Text; }
		}

		internal virtual string Input(bool editable)
		{
			return Input("text", editable);
		}

		internal string Input(string type, bool editable)
		{
			return "<input type=\"" + type + "\" name=\"" + Html.Enc(Name) + "\" id=\"" + Html.Enc(Name) + "\" value=\"" + Html.Enc(Text) + "\""
				+ (Length > 0 ? " size=\"" + Length + "\"" : "") + (editable ? "" : " readonly") + ">";
		}
	}

	public class WebTextBox : AComponent
	{
	}

	public class WebDateBox : AComponent
	{
		internal override string Input(bool editable)
		{
			return Input("date", editable);
		}
	}

	public class WebFloatBox : AComponent
	{
		internal override string Input(bool editable)
		{
			return Input("number\" step=\"any", editable);
		}
	}

	public class WebHideBox : AComponent
	{
	}

	public class WebCaption : AComponent
	{
		internal override string Input(bool editable)
		{
			return "<span id=\"" + Html.Enc(Name) + "\">" + Html.Enc(Text) + "</span>";
		}
	}

	/// <summary>
	/// Posts "True" when checked.
	/// </summary>
	public class WebCheckBox : AComponent
	{
		internal override string Input(bool editable)
		{
			bool on = XConvert.IsTrue(Text);
			return "<input type=\"checkbox\" name=\"" + Html.Enc(Name) + "\" id=\"" + Html.Enc(Name) + "\" value=\"True\""
				+ (on ? " checked" : "") + (editable ? ">" : " disabled>" + (on ? Html.Hidden(Name, "True") : ""));
		}
	}

	/// <summary>
	/// A select of its options (value -> text).
	/// </summary>
	public class WebOption : AComponent
	{
		public VContexts Option { get; set; } = new VContexts();
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";

		public void Add(string value, string text)
		{
			Option[value] = text;
		}

		/// <summary>
		/// With no value, the first option, as a browser would post it.
		/// </summary>
		internal override string Value
		{
			get { return Text != "" || Option.Count == 0 ? Text : Option.Keys.First(); }
		}

		internal override string Input(bool editable)
		{
			StringBuilder html = new StringBuilder("<select name=\"" + Html.Enc(Name) + "\" id=\"" + Html.Enc(Name) + "\"" + (editable ? ">" : " disabled>"));
			foreach (KeyValuePair<string, string> option in Option)
			{
				html.Append("<option value=\"" + Html.Enc(option.Key) + "\"" + (option.Key == Value ? " selected" : "") + ">" + Html.Enc(option.Value) + "</option>");
			}
			return html.Append("</select>" + (editable ? "" : Html.Hidden(Name, Value))).ToString();
		}
	}

	/// <summary>
	/// The quick lookup: the text (Txt_Quick_Lookup) and the column (XWebOption, Txt_Quick_Field).
	/// </summary>
	public class WebLookup
	{
		public string UGET_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public string DbName { get; set; }
		public WebOption XWebOption { get; set; } = new WebOption();
		public string Text { get; set; } = "";
	}

	/// <summary>
	/// The screen's panels (a tab each) and their values; string values travel in hidden fields.
	/// </summary>
	public class WebPanels
	{
		internal List<string> Codes = new List<string>();
		internal Dictionary<string, object> Values = new Dictionary<string, object>();

		public string this[string panel, string name]
		{
			get { object v; return Values.TryGetValue(panel + ":" + name, out v) && v is string ? (string)v : ""; }
			set { Values[panel + ":" + name] = value; }
		}

		public void setValue(string panel, string name, VContexts value)
		{
			Values[panel + ":" + name] = value;
		}

		public VContexts getVContexts(string panel, string name)
		{
			object v;
			return Values.TryGetValue(panel + ":" + name, out v) && v is VContexts ? (VContexts)v : new VContexts();
		}
	}

	/// <summary>
	/// The page's status values: those set here, else the request's.
	/// </summary>
	public class XStatus
	{
		private HttpRequest _Request;
		internal VContexts Values = new VContexts();

		public void OnInit(HttpContext context)
		{
			_Request = context.Request;
		}

		public string this[string name]
		{
			get { return Values.ContainsKey(name) ? Values[name] : _Request[name] ?? ""; }
			set { Values[name] = value; }
		}
	}

	/// <summary>
	/// Buttons: rows of the buttons table (ZZBTN) of one or more button sets.
	/// </summary>
	public class WebBTNS : List<VContexts>
	{
		internal static WebBTNS Load(StreamContext trans, string btnsCodes, string classCode)
		{
			WebBTNS buttons = new WebBTNS();
			foreach (string code in btnsCodes.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				buttons.AddRange(trans.Query("SELECT * FROM ZZBTN WHERE BTNS_CODE = @p0 AND (@p1 = '' OR BTN_CLASS_CODE = @p1) ORDER BY ORDINAL", code, classCode));
			}
			return buttons;
		}
	}

	public class dbToolbar
	{
		public string BTNS_CODE { get; set; }
		public string UID_CODE { get; set; }
		public string DATA_STATUS { get; set; }
		public StreamContext Trans { get; set; }
		public WebBTNS XWebBTNS { get; private set; }

		public void Process()
		{
			XWebBTNS = WebBTNS.Load(Trans, BTNS_CODE, "");
		}
	}

	public class ZZBTNS
	{
		public string BTNS_CODE { get; set; }
		public string UID_CODE { get; set; }
		public string BTN_CLASS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public WebBTNS BTNS { get; private set; }

		public void Process()
		{
			BTNS = WebBTNS.Load(Trans, BTNS_CODE, BTN_CLASS_CODE);
		}
	}

	public class dbTab
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; private set; }

		/// <summary>
		/// The screen's one panel, named by its UID.
		/// </summary>
		public void Create()
		{
			Panels = new WebPanels();
			Panels.Codes.Add(UID_CODE);
		}
	}

	/// <summary>
	/// Field dependencies are client-side behaviour that this plain page has no script for: Process loads none.
	/// </summary>
	public class XDepend
	{
		public string UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> Depends { get; private set; } = new List<VContexts>();

		public void Process()
		{
			Depends = new List<VContexts>();
		}
	}

	public class XForm
	{
		internal List<AComponent> Objects = new List<AComponent>();
		internal List<AComponent> Auths = new List<AComponent>();
		internal List<VContexts> Depends = new List<VContexts>();

		public string UID_CODE { get; set; }
		public string DbName { get; set; }

		public void AddObject(AComponent component)
		{
			Objects.Add(component);
		}

		public void AuthObject(AComponent component)
		{
			Auths.Add(component);
		}

		public void AddXDepend(List<VContexts> depends)
		{
			Depends = depends;
		}
	}

	/// <summary>
	/// The list: a page of rows from the screen's own Search (BLogic Ixlelin.UserPanel.UID_CODE + "M" with the
	/// entity UID_CODE + "E"), each with a button that picks it. VIEW_STATUS keeps the quick lookup's column
	/// and text of the request, which filter the rows when WxfLook_Up is on.
	/// </summary>
	public class WebCellsPanel
	{
		public string ZZMUKI_EDITION { get; set; }
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; }
		public bool IsRender { get; set; }
		public bool WxfLook_Up { get; set; }
		public int PageSize { get; set; }
		public StreamContext Trans { get; set; }
		public string VIEW_STATUS_CODE { get; set; }
		public string VIEW_STAGEU_CODE { get; set; }
		public VContexts VIEW_STATUS { get; set; } = new VContexts();

		public void OnInit(HttpContext context)
		{
			VIEW_STATUS = new VContexts();
			VIEW_STATUS["ColumnName1"] = context.Request[Window.LookupField] ?? "";
			VIEW_STATUS["Value1"] = context.Request[Window.LookupText] ?? "";
		}

		internal void Render(StringBuilder html, string path, string liveBlock, ZZCaptions captions)
		{
			if (!IsRender)
			{
				return;
			}
			Type logicType = Find("Ixlelin.UserPanel." + UID_CODE + "M"), entityType = Find("Ixlelin.UserPanel." + UID_CODE + "E");
			BLogic logic = (BLogic)Activator.CreateInstance(logicType);
			logic.Trans = Trans;
			logic.ZZLiveBlock = liveBlock;
			logic.ZZLOGON_ID = XLiveManagement.getInstance().ZZLOGON_ID(liveBlock);
			logicType.GetMethod("Initialize").Invoke(logic, null);
			XEventArgs args = new XEventArgs();
			args.Top = PageSize;
			if (WxfLook_Up)
			{
				args.Data["ColumnName1"] = VIEW_STATUS["ColumnName1"];
				args.Data["Value1"] = VIEW_STATUS["Value1"];
			}
			object entity = logicType.GetMethod("Search").Invoke(logic, new object[] { args, Activator.CreateInstance(entityType) });
			Wxf wxf = (Wxf)entityType.GetProperty("Wxf").GetValue(entity, null);
			html.Append("<table id=\"" + Html.Enc(Name) + "\"><tr><th></th>");
			foreach (AttributeMapping column in wxf.Columns)
			{
				html.Append("<th>" + Html.Enc(captions.Caption(UID_CODE, "lbl_" + column.Name)) + "</th>");
			}
			html.Append("</tr>");
			foreach (Dictionary<string, object> row in wxf.Rows)
			{
				html.Append("<tr><td>" + Html.Button(path, "PICKUP", "VIEW", (string)row["PK_DATA"], captions.Caption(UID_CODE, "lbl_PICKUP")) + "</td>");
				foreach (AttributeMapping column in wxf.Columns)
				{
					html.Append("<td>" + Html.Enc(Convert.ToString(row[column.Name])) + "</td>");
				}
				html.Append("</tr>");
			}
			html.Append("</table>");
		}

		private static Type Find(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
		}
	}

	/// <summary>
	/// The page: one form that posts to the page's path, with the status and panel values in hidden fields,
	/// a tab button per panel, the toolbar, the quick lookup, the exceptions, the form's controls in Index
	/// order, then its AuthObject captions, and the list.
	/// </summary>
	public class Window
	{
		internal const string LookupField = "Txt_Quick_Field";
		internal const string LookupText = "Txt_Quick_Lookup";

		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup = new WebLookup();
		private XForm _Form = new XForm();
		private WebCellsPanel _List;
		private WebBTNS _Buttons = new WebBTNS();

		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string DbName { get; set; }
		public string UID_CODE { get; set; } = "";
		public string Template { get; set; }
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

		public void AddPanels(WebPanels panels)
		{
			_Panels = panels;
		}

		public void AddLookUp(WebLookup lookup)
		{
			_Lookup = lookup;
		}

		public void AddWebForm(XForm form)
		{
			_Form = form;
		}

		public void AddWxfPanel(WebCellsPanel list)
		{
			_List = list;
		}

		public void AddToolBar(WebBTNS buttons)
		{
			_Buttons = buttons;
		}

		/// <summary>
		/// Fills the form's controls, the quick lookup and the panel values from the request.
		/// </summary>
		public void OnInit(HttpContext context)
		{
			HttpRequest request = context.Request;
			foreach (AComponent component in _Form.Objects)
			{
				component.Text = request[component.Name] ?? "";
			}
			_Lookup.Text = request[LookupText] ?? "";
			_Lookup.XWebOption.Text = request[LookupField] ?? "";
			foreach (string key in request.QueryString.AllKeys.Concat(request.Form.AllKeys))
			{
				string[] name = (key ?? "").Split(':');
				if (name.Length == 3 && name[0] == "ZZPanel")
				{
					_Panels[name[1], name[2]] = request[key];
				}
			}
		}

		public void Render(HtmlTextWriter writer)
		{
			string status = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE, path = HttpContext.Current.Request.Path;
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = DbName;
			captions.LoadCaption();
			StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html.Enc(captions.Caption(UID_CODE, UID_CODE))
				+ "</title></head><body><form method=\"post\" action=\"" + Html.Enc(path) + "\">");
			WindowsStatus["ZZLiveBlock"] = ZZLiveBlock;
			WindowsStatus["LOGON_LANG"] = LOGON_LANG;
			WindowsStatus["IsPostBack"] = "True";
			foreach (KeyValuePair<string, string> value in WindowsStatus.Values)
			{
				html.Append(Html.Hidden(value.Key, value.Value));
			}
			foreach (KeyValuePair<string, object> value in _Panels.Values.Where(v => v.Value is string))
			{
				html.Append(Html.Hidden("ZZPanel:" + value.Key, (string)value.Value));
			}
			html.Append("<div id=\"tabs\">");
			foreach (string code in _Panels.Codes)
			{
				html.Append(Html.Button(path, "ACTIVETAB", "VIEW", "", captions.Caption(UID_CODE, code)));
			}
			html.Append("</div><div id=\"toolbar\">");
			foreach (VContexts button in _Buttons.Where(b => b["SHOW_STATUS"] == "" || b["SHOW_STATUS"].Split(',').Contains(status)))
			{
				html.Append(Html.Button(path, button["EVENT_ARGS"], button["EVENT_STATUS"], "", button["CAPTION"]));
			}
			html.Append("</div><div id=\"lookup\">" + Field(_Lookup.XWebOption, status) + "<input type=\"text\" name=\"" + LookupText + "\" value=\""
				+ Html.Enc(_Lookup.Text) + "\">" + Html.Button(path, "LOOKUP", "VIEW", "", captions.Caption(UID_CODE, "lbl_LOOKUP")) + "</div><ul id=\"exceptions\">");
			foreach (LogisticException exception in Exceptions)
			{
				html.Append("<li>" + Html.Enc(exception.Name) + " " + Html.Enc(exception.Logistic) + " " + Html.Enc(exception.Refx) + "</li>");
			}
			html.Append("</ul><div id=\"form\">");
			foreach (AComponent component in _Form.Objects.OrderBy(c => c.Index).Concat(_Form.Auths))
			{
				html.Append(Field(component, status));
			}
			html.Append("</div>");
			if (_List != null)
			{
				_List.Render(html, path, ZZLiveBlock, captions);
			}
			writer.Write(html.Append("</form></body></html>").ToString());
		}

		private static string Field(AComponent component, string status)
		{
			if (component is WebHideBox || component.STATUS_CODE == "HIDDEN")
			{
				return Html.Hidden(component.Name, component.Value);
			}
			bool editable = component.STATUS_CODE == "" || component.STATUS_CODE.Split(',').Contains(status);
			return "<div><label for=\"" + Html.Enc(component.Name) + "\">" + Html.Enc(component.Caption) + (component.Compulsory ? " *" : "") + "</label> "
				+ component.Input(editable) + "</div>";
		}
	}
}
