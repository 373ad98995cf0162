/*
 * Builds one web panel for a single ZNCFGTBM record (VART_CODE, VART_NAME01, VART_CLASS_CODE,
 * VART_TP_CODE, VART_VALUE, ACTIVE_BIT) and renders it through a Window. OnInit must run first: it
 * reads window status into the string properties, opens the StreamContext that every helper
 * shares, and builds the panels, the lookup, the form fields, the custom-defined fields, the
 * permission-gated captions and the Wxf grid. setValue copies form text into the entity and
 * getValue copies the entity back into the controls. Render then attaches the toolbar, writes the
 * view codes back into the status and hands everything to Window.Render.
 */
using Dot.StreamObject;
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Collections.Generic;


using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel {
	/// <summary>
	/// Holds one UID02166AE entity and the controls bound to it. OnInit, setValue, getValue and
	/// Render all work on the same field instances, so the controls configured in OnInit are the
	/// ones later read and written.
	/// </summary>
	public class UID02166AV {
		
		#region "Member Variable"
		
		/// <summary>
		/// Used only as the tag for the trace call in OnInit.
		/// </summary>
		private const string ZFILE_NAME = "UID02166AV";
		/// <summary>
		/// Handed to _WebCellsPanel.ZZMUKI_EDITION when the grid is set up.
		/// </summary>
		const string IXLELIN_EDITION = "MIN";
		
		/// <summary>
		/// Null until OnInit creates it and registers it with oWindow.
		/// </summary>
		private XForm oXForm;
		/// <summary>
		/// Null until OnInit opens it with DbName. It is then shared by _Convert, _DocsPermission,
		/// the tab, lookup, option, dependency, custom-field and toolbar helpers.
		/// </summary>
		private StreamContext Trans;
		/// <summary>
		/// The instance created here is replaced in OnInit by the panels that dbTab builds.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();

		private XEventArgs objXEventArgs = new XEventArgs();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
	
		/// <summary>
		/// Key/value window status. OnInit reads the event and view keys from it, setValue checks
		/// "IsPostBack", and Render writes the view codes back before passing it to oWindow.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		
		/// <summary>
		/// Result grid named "Wxf", fed by query QID02166A with 15 rows per page.
		/// </summary>
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

		/// <summary>
		/// Read-only captions: getValue fills their Text from the entity. OnInit adds them to the
		/// form only when the security-code access check passes.
		/// </summary>
		private WebCaption objZNCFGTBM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objZNCFGTBM_UZADD_DATE = new WebCaption();
		private WebCaption objZNCFGTBM_UZADD_USER = new WebCaption();
		private WebCaption objZNCFGTBM_UZCHG_DATE = new WebCaption();
		private WebCaption objZNCFGTBM_UZCHG_USER = new WebCaption();
		private WebCaption objZNCFGTBM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objZNCFGTBM_USTAGE_CODE = new WebCaption();

		/// <summary>
		/// Hidden field for the UXDIR code. It is placed on the form with STATUS_CODE "HIDDEN".
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objZNCFGTBM_XUID_CODE = new WebCaption();

		/// <summary>
		/// One control per custom-field row, appended in row order. Nothing clears the list, so
		/// each OnInit call adds a further set.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Public so callers can add errors. Render passes this same list to oWindow.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		
		private string _ATVT_CODE = "";
		private string UID_CODE = "UID02166A";
		private string _DbName = "";
		
		/// <summary>
		/// Starts as "NONE". Render passes it to the toolbar builder.
		/// </summary>
		private string _DATA_STATUS = "NONE";
		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		
		//-------- Block & Application Variable---------//
		private UID02166AE _UID02166AEntity = new UID02166AE();
		//-------- Block & Application Variable---------//
		
		private WebTextBox objZNCFGTBM_VART_CODE = new WebTextBox();
		/// <summary>
		/// The six editable controls. OnInit configures them, setValue reads them and getValue
		/// writes them.
		/// </summary>
		private WebTextBox objZNCFGTBM_VART_NAME01 = new WebTextBox();
		private WebOption objZNCFGTBM_VART_CLASS_CODE = new WebOption();
		private WebOption objZNCFGTBM_VART_TP_CODE = new WebOption();
		private WebTextBox objZNCFGTBM_VART_VALUE = new WebTextBox();
		private WebCheckBox objZNCFGTBM_ACTIVE_BIT = new WebCheckBox();
		
		#endregion
		
		#region "Public Functions"
		
		/// <summary>
		/// Copies the submitted form values into the entity, converting each value through
		/// _Convert.
		/// </summary>
		public void setValue() {
			_UID02166AEntity.VART_CODE = _Convert.ToString(objZNCFGTBM_VART_CODE.Text);
			// An empty "IsPostBack" marks a first load. On a first load, a non-empty request value
			// lnk_ZNCFGTBM_VART_CODE overrides the text box. For example, with an empty box and
			// lnk_ZNCFGTBM_VART_CODE=ABC, VART_CODE becomes "ABC".
			if (_STATUS_DATA["IsPostBack"] == "") {
				if (ZZGeneral.XRequest("lnk_ZNCFGTBM_VART_CODE") != "") {
					_UID02166AEntity.VART_CODE = ZZGeneral.XRequest("lnk_ZNCFGTBM_VART_CODE");
				}
			}
			_UID02166AEntity.VART_NAME01 = _Convert.ToString(objZNCFGTBM_VART_NAME01.Text);
			_UID02166AEntity.VART_CLASS_CODE = _Convert.ToString(objZNCFGTBM_VART_CLASS_CODE.Text);
			_UID02166AEntity.VART_TP_CODE = _Convert.ToString(objZNCFGTBM_VART_TP_CODE.Text);
			_UID02166AEntity.VART_VALUE = _Convert.ToString(objZNCFGTBM_VART_VALUE.Text);
			// The checkbox state arrives as text. getValue writes it back with ToString, so the
			// two directions round-trip through _Convert.
			_UID02166AEntity.ACTIVE_BIT = _Convert.ToBoolean(objZNCFGTBM_ACTIVE_BIT.Text);
		}
		/// <summary>
		/// Pushes the entity into the controls. It also publishes the code to the panels so other
		/// parts of the window can read it.
		/// </summary>
		public void getValue() {
			// Stored under panel "UID02166A", key "XVART_CODE".
			objWebPanels["UID02166A", "XVART_CODE"] = _Convert.ToString(_UID02166AEntity.VART_CODE);
			objZNCFGTBM_VART_CODE.Text = _Convert.ToString(_UID02166AEntity.VART_CODE);
			objZNCFGTBM_VART_NAME01.Text = _Convert.ToString(_UID02166AEntity.VART_NAME01);
			objZNCFGTBM_VART_CLASS_CODE.Text = _Convert.ToString(_UID02166AEntity.VART_CLASS_CODE);
			objZNCFGTBM_VART_TP_CODE.Text = _Convert.ToString(_UID02166AEntity.VART_TP_CODE);
			objZNCFGTBM_VART_VALUE.Text = _Convert.ToString(_UID02166AEntity.VART_VALUE);
			objZNCFGTBM_ACTIVE_BIT.Text = _Convert.ToString(_UID02166AEntity.ACTIVE_BIT);

			// The audit and security captions are assigned straight from the entity without
			// _Convert. USECURITY_RIGHT is the only one turned into text with ToString.
			objZNCFGTBM_USECURITY_CODE1.Text = _UID02166AEntity.USECURITY_CODE1;
			objZNCFGTBM_USECURITY_CODE2.Text = _UID02166AEntity.USECURITY_CODE2;
			objZNCFGTBM_USECURITY_CODE3.Text = _UID02166AEntity.USECURITY_CODE3;
			objZNCFGTBM_USECURITY_CODE4.Text = _UID02166AEntity.USECURITY_CODE4;
			objZNCFGTBM_USECURITY_CODE5.Text = _UID02166AEntity.USECURITY_CODE5;
			objZNCFGTBM_USECURITY_CODE6.Text = _UID02166AEntity.USECURITY_CODE6;
			objZNCFGTBM_USECURITY_RIGHT.Text = _UID02166AEntity.USECURITY_RIGHT.ToString();
			objZNCFGTBM_UZADD_DATE.Text = _UID02166AEntity.UZADD_DATE;
			objZNCFGTBM_UZADD_USER.Text = _UID02166AEntity.UZADD_USER;
			objZNCFGTBM_UZCHG_DATE.Text = _UID02166AEntity.UZCHG_DATE;
			objZNCFGTBM_UZCHG_USER.Text = _UID02166AEntity.UZCHG_USER;
		}

		/// <summary>
		/// Wires the whole panel. The order matters: the status must be loaded before its keys are
		/// read, Trans must exist before any helper gets it, and every control must be added before
		/// the dependencies and oWindow.OnInit run.
		/// </summary>
		public void OnInit(HttpContext objHttpContext) {
			UID_CODE = "UID02166A";
			// DbName is set first because StreamContext, XLiveManagement, the captions, the lookup
			// and the form all take it.
			DbName = ZZGeneral.DbName();
			// Must run before the reads below, which otherwise get no values.
			_STATUS_DATA.OnInit(objHttpContext);
			
			// Records which screen and query this status belongs to.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02166A";
			
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			//------------------------ OnInit ---------------------//
			Trans = new StreamContext(DbName);

			ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
			XLiveManagement objLiveManagement = XLiveManagement.getInstance();
			objLiveManagement.DbName = DbName;
			// The logon id is resolved from the live block. The permission check further down uses
			// it.
			ZZLOGON_ID = objLiveManagement.ZZLOGON_ID(ZZLiveBlock);
			// A language already in the status wins. The live-block language is used only when the
			// status value is empty.
			if (LOGON_LANG == "") {
				LOGON_LANG = objLiveManagement.LOGON_LANG(ZZLiveBlock);
			}
			
			_Convert.ZZLiveBlock = ZZLiveBlock ;
			_Convert.Trans = Trans;
						
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;

			_DocsPermission.Trans = Trans;

			// dbTab builds the panel set for this UID, and that set replaces objWebPanels before
			// it is added to the window.
			dbTab objTab = new dbTab();
			objTab.UID_CODE = UID_CODE;
			objTab.Trans = Trans;
			objTab.Create();
			objWebPanels = objTab.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			
			// Used only to read the ZZLOOKUP_ANY_COLUMN setting below.
			ZZSetting objSetting = new ZZSetting();
			objSetting.Trans = Trans;

			//=-=-=-=-=-= Look upppppp =-=-=-=-=-=-//
			_Captions.LoadCaption();

			// Quick-search field list for the lookup.
			objWebOption.Name = "Txt_Quick_Field";
			objWebOption.STATUS_CODE = "VIEW";
			objWebOption.VIEW_STATUS_CODE = "VIEW";

			// "YES" is passed as the fallback. When the setting is true, an any-column choice is
			// added as the first entry and the option's status codes become "HIDDEN".
			bool ZZLOOKUP_ANY_COLUMN = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
			if (ZZLOOKUP_ANY_COLUMN) {
            	objWebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				objWebOption.STATUS_CODE = "HIDDEN";
				objWebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			
        	// Each searchable column is keyed as table.column and labelled with the same caption
        	// as its form field.
        	objWebOption.Add("ZNCFGTBM.VART_CODE", _Captions.Caption(UID_CODE, "lbl_VART_CODE"));
        	objWebOption.Add("ZNCFGTBM.VART_NAME01", _Captions.Caption(UID_CODE, "lbl_VART_NAME01"));
        	objWebOption.Add("ZNCFGTBM.VART_CLASS_CODE", _Captions.Caption(UID_CODE, "lbl_VART_CLASS_CODE"));
        	objWebOption.Add("ZNCFGTBM.VART_TP_CODE", _Captions.Caption(UID_CODE, "lbl_VART_TP_CODE"));
        	objWebOption.Add("ZNCFGTBM.VART_VALUE", _Captions.Caption(UID_CODE, "lbl_VART_VALUE"));
			
            // The lookup runs query QDD02166A and offers the options built above.
            objWebLookup.UGET_CODE = "QDD02166A";
			objWebLookup.Trans = Trans;
			objWebLookup.DbName = DbName;
			objWebLookup.XWebOption = objWebOption;
			oWindow.AddLookUp(objWebLookup);
			
			// One XOption instance is reused: set OPT_CODE, call Process, then read Option before
			// the next code is set.
			XOption objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans = Trans;

			XDepend objXDepend = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;
			
			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;

			//=-=-=-=-=-= Web Table ZNCFGTBM =-=-=-=-=-=-//
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;

	    	// Each field follows the same pattern and is added to oXForm. The Index values 105000,
	    	// 106000 and 110000–113000 leave gaps between fields; custom fields take their ORDINAL
	    	// instead.
	    	objZNCFGTBM_VART_CODE.Name = "Txt_ZNCFGTBM_VART_CODE";
	    	objZNCFGTBM_VART_CODE.OnBlurEvents = "";
	    	objZNCFGTBM_VART_CODE.Length = 25; 
	    	objZNCFGTBM_VART_CODE.Height = 0; 
	    	objZNCFGTBM_VART_CODE.Decimal_Point = 0; 
	    	// VART_CODE, VART_CLASS_CODE and VART_TP_CODE get "ADDNEW". VART_VALUE and ACTIVE_BIT
	    	// get "ADDNEW,UPDATE", and VART_NAME01 gets an empty code.
	    	objZNCFGTBM_VART_CODE.STATUS_CODE = "ADDNEW";
	    	objZNCFGTBM_VART_CODE.Compulsory = true; 
	    	objZNCFGTBM_VART_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_VART_CODE"); 
	    	objZNCFGTBM_VART_CODE.COLSPAN = 1; 
	    	objZNCFGTBM_VART_CODE.ROWSPAN = 1; 
	    	objZNCFGTBM_VART_CODE.Index = 105000; 
	    	objZNCFGTBM_VART_CODE.NEW_LINE = true; 
	    	objZNCFGTBM_VART_CODE.NEW_CELL = true; 
	    	objZNCFGTBM_VART_CODE.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_VART_CODE);

	    	objZNCFGTBM_VART_NAME01.Name = "Txt_ZNCFGTBM_VART_NAME01";
	    	objZNCFGTBM_VART_NAME01.OnBlurEvents = "";
	    	objZNCFGTBM_VART_NAME01.Length = 40; 
	    	objZNCFGTBM_VART_NAME01.Height = 0; 
	    	objZNCFGTBM_VART_NAME01.Decimal_Point = 0; 
	    	objZNCFGTBM_VART_NAME01.STATUS_CODE = "";
	    	objZNCFGTBM_VART_NAME01.Compulsory = true; 
	    	objZNCFGTBM_VART_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_VART_NAME01"); 
	    	objZNCFGTBM_VART_NAME01.COLSPAN = 1; 
	    	objZNCFGTBM_VART_NAME01.ROWSPAN = 1; 
	    	objZNCFGTBM_VART_NAME01.Index = 106000; 
	    	objZNCFGTBM_VART_NAME01.NEW_LINE = true; 
	    	objZNCFGTBM_VART_NAME01.NEW_CELL = true; 
	    	objZNCFGTBM_VART_NAME01.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_VART_NAME01);

	    	objZNCFGTBM_VART_CLASS_CODE.Name = "Txt_ZNCFGTBM_VART_CLASS_CODE";
	    	objZNCFGTBM_VART_CLASS_CODE.OnBlurEvents = "";
	    	objZNCFGTBM_VART_CLASS_CODE.Length = 10; 
	    	objZNCFGTBM_VART_CLASS_CODE.Height = 0; 
	    	objZNCFGTBM_VART_CLASS_CODE.Decimal_Point = 0; 
	    	objZNCFGTBM_VART_CLASS_CODE.STATUS_CODE = "ADDNEW";
	    	objZNCFGTBM_VART_CLASS_CODE.Compulsory = true; 
	    	objZNCFGTBM_VART_CLASS_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_VART_CLASS_CODE"); 
	    	objZNCFGTBM_VART_CLASS_CODE.COLSPAN = 1; 
	    	objZNCFGTBM_VART_CLASS_CODE.ROWSPAN = 1; 
	    	objZNCFGTBM_VART_CLASS_CODE.Index = 110000; 
	    	objZNCFGTBM_VART_CLASS_CODE.NEW_LINE = true; 
	    	objZNCFGTBM_VART_CLASS_CODE.NEW_CELL = true; 
	    	objZNCFGTBM_VART_CLASS_CODE.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_VART_CLASS_CODE);

			// Loads the choices for the class drop-down from option set OPT_VART_CLASS.
			objXOption.OPT_CODE = "OPT_VART_CLASS";
			objXOption.Process();
			objZNCFGTBM_VART_CLASS_CODE.Option = objXOption.Option;

	    	objZNCFGTBM_VART_TP_CODE.Name = "Txt_ZNCFGTBM_VART_TP_CODE";
	    	objZNCFGTBM_VART_TP_CODE.OnBlurEvents = "";
	    	objZNCFGTBM_VART_TP_CODE.Length = 10; 
	    	objZNCFGTBM_VART_TP_CODE.Height = 0; 
	    	objZNCFGTBM_VART_TP_CODE.Decimal_Point = 0; 
	    	objZNCFGTBM_VART_TP_CODE.STATUS_CODE = "ADDNEW";
	    	objZNCFGTBM_VART_TP_CODE.Compulsory = true; 
	    	objZNCFGTBM_VART_TP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_VART_TP_CODE"); 
	    	objZNCFGTBM_VART_TP_CODE.COLSPAN = 1; 
	    	objZNCFGTBM_VART_TP_CODE.ROWSPAN = 1; 
	    	objZNCFGTBM_VART_TP_CODE.Index = 111000; 
	    	objZNCFGTBM_VART_TP_CODE.NEW_LINE = true; 
	    	objZNCFGTBM_VART_TP_CODE.NEW_CELL = true; 
	    	objZNCFGTBM_VART_TP_CODE.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_VART_TP_CODE);

			// Reuses objXOption. Option was read above before OPT_CODE changes here.
			objXOption.OPT_CODE = "OPT_VART_TP_CODE";
			objXOption.Process();
			objZNCFGTBM_VART_TP_CODE.Option = objXOption.Option;

	    	objZNCFGTBM_VART_VALUE.Name = "Txt_ZNCFGTBM_VART_VALUE";
	    	objZNCFGTBM_VART_VALUE.OnBlurEvents = "";
	    	objZNCFGTBM_VART_VALUE.Length = 25; 
	    	objZNCFGTBM_VART_VALUE.Height = 0; 
	    	objZNCFGTBM_VART_VALUE.Decimal_Point = 0; 
	    	objZNCFGTBM_VART_VALUE.STATUS_CODE = "ADDNEW,UPDATE";
	    	objZNCFGTBM_VART_VALUE.Compulsory = true; 
	    	objZNCFGTBM_VART_VALUE.Caption = _Captions.Caption(UID_CODE, "lbl_VART_VALUE"); 
	    	objZNCFGTBM_VART_VALUE.COLSPAN = 1; 
	    	objZNCFGTBM_VART_VALUE.ROWSPAN = 1; 
	    	objZNCFGTBM_VART_VALUE.Index = 112000; 
	    	objZNCFGTBM_VART_VALUE.NEW_LINE = true; 
	    	objZNCFGTBM_VART_VALUE.NEW_CELL = true; 
	    	objZNCFGTBM_VART_VALUE.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_VART_VALUE);

	    	objZNCFGTBM_ACTIVE_BIT.Name = "Txt_ZNCFGTBM_ACTIVE_BIT";
	    	objZNCFGTBM_ACTIVE_BIT.OnBlurEvents = "";
	    	// The checkbox has no text length, so Length is 0.
	    	objZNCFGTBM_ACTIVE_BIT.Length = 0; 
	    	objZNCFGTBM_ACTIVE_BIT.Height = 0; 
	    	objZNCFGTBM_ACTIVE_BIT.Decimal_Point = 0; 
	    	objZNCFGTBM_ACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
	    	objZNCFGTBM_ACTIVE_BIT.Compulsory = true; 
	    	objZNCFGTBM_ACTIVE_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_BIT"); 
	    	objZNCFGTBM_ACTIVE_BIT.COLSPAN = 1; 
	    	objZNCFGTBM_ACTIVE_BIT.ROWSPAN = 1; 
	    	objZNCFGTBM_ACTIVE_BIT.Index = 113000; 
	    	objZNCFGTBM_ACTIVE_BIT.NEW_LINE = true; 
	    	objZNCFGTBM_ACTIVE_BIT.NEW_CELL = true; 
	    	objZNCFGTBM_ACTIVE_BIT.LINE_REVEAL = false;
    		oXForm.AddObject(objZNCFGTBM_ACTIVE_BIT);

			// Adds one control per custom-field definition for this UID.
			objZZCDF.Process();
			foreach (VContexts oSelect in objZZCDF.ZZCDFS) {
				
				// Maps CDF_TP_CODE to a control: "D" gives a date box, "L" a checkbox and "N" a
				// float box. Any other value, including empty, gives a text box.
				if (oSelect.getValue("CDF_TP_CODE") == "D") {
					_ZZCDFElect.Add(new WebDateBox());
				}
				else if (oSelect.getValue("CDF_TP_CODE") == "L") {
					_ZZCDFElect.Add(new WebCheckBox());
				}
				else if(oSelect.getValue("CDF_TP_CODE") == "N") {
					_ZZCDFElect.Add(new WebFloatBox());
				}
				else {
					_ZZCDFElect.Add(new WebTextBox());
				}

				// i is the index of the control just appended.
				int i = _ZZCDFElect.Count-1;
				_ZZCDFElect[i].Name = "Txt_CDF_" + oSelect.getValue("CDF_CODE");
				_ZZCDFElect[i].Length = oSelect.getInteger("CDF_LENGTH");
		    	_ZZCDFElect[i].Height = 1;
		    	_ZZCDFElect[i].Decimal_Point = oSelect.getInteger("DECIMAL_POINT"); 
		    	_ZZCDFElect[i].STATUS_CODE = oSelect.getValue("STATUS_CODE");
		    	// A nullable column gives a non-compulsory field, and a non-nullable one a
		    	// compulsory field.
		    	_ZZCDFElect[i].Compulsory = !oSelect.getBoolean("COLUMN_NULLABLE"); 
		    	// A non-empty LABEL_ID is resolved through the captions. Otherwise CDF_NAME01 is
		    	// shown as it stands.
		    	if (oSelect.getValue("LABEL_ID") != "") {
		    		_ZZCDFElect[i].Caption = _Captions.Caption(UID_CODE, oSelect.getValue("LABEL_ID")); 
		    	}
		    	else {
		    		_ZZCDFElect[i].Caption = oSelect.getValue("CDF_NAME01"); 
		    	}
		    	_ZZCDFElect[i].COLSPAN = 1; 
		    	_ZZCDFElect[i].ROWSPAN = 1; 
		    	_ZZCDFElect[i].Index = oSelect.getInteger("ORDINAL"); 
		    	_ZZCDFElect[i].NEW_LINE = true; 
		    	_ZZCDFElect[i].NEW_CELL = true;
		    	_ZZCDFElect[i].LINE_REVEAL = false;
				oXForm.AddObject(_ZZCDFElect[i]);
			}

			// Security codes, rights, stage and add/change audit captions join the form only when
			// this check is true. getValue still sets their Text either way.
			if (_DocsPermission.AccessRight(UID_CODE,ZZLOGON_ID, "SECURITY_CODE") == true) {
				objZNCFGTBM_USECURITY_CODE1.NEW_LINE = true; 
				objZNCFGTBM_USECURITY_CODE1.Name = "Txt_ZNCFGTBM_USECURITY_CODE1"; 
				objZNCFGTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE1);
				objZNCFGTBM_USECURITY_CODE2.Name = "Txt_ZNCFGTBM_USECURITY_CODE2"; 
				objZNCFGTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE2);
				objZNCFGTBM_USECURITY_CODE3.NEW_LINE = true; 
				objZNCFGTBM_USECURITY_CODE3.Name = "Txt_ZNCFGTBM_USECURITY_CODE3"; 
				objZNCFGTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE3);
				objZNCFGTBM_USECURITY_CODE4.Name = "Txt_ZNCFGTBM_USECURITY_CODE4"; 
				objZNCFGTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE4);
				objZNCFGTBM_USECURITY_CODE5.NEW_LINE = true; 
				objZNCFGTBM_USECURITY_CODE5.Name = "Txt_ZNCFGTBM_USECURITY_CODE5"; 
				objZNCFGTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE5);
				objZNCFGTBM_USECURITY_CODE6.Name = "Txt_ZNCFGTBM_USECURITY_CODE6"; 
				objZNCFGTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE6);
				objZNCFGTBM_USECURITY_RIGHT.NEW_LINE = true; 
				objZNCFGTBM_USECURITY_RIGHT.Name = "Txt_ZNCFGTBM_USECURITY_RIGHT"; 
				objZNCFGTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT"); 
				oXForm.AuthObject(objZNCFGTBM_USECURITY_RIGHT);
				// Unlike its neighbours, USTAGE_CODE does not start a new line.
				objZNCFGTBM_USTAGE_CODE.NEW_LINE = false; 
				objZNCFGTBM_USTAGE_CODE.Name = "Txt_ZNCFGTBM_USTAGE_CODE"; 
				objZNCFGTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE"); 
				oXForm.AuthObject(objZNCFGTBM_USTAGE_CODE);
				objZNCFGTBM_UZADD_DATE.NEW_LINE = true; 
				objZNCFGTBM_UZADD_DATE.Name = "Txt_ZNCFGTBM_UZADD_DATE"; 
				objZNCFGTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE"); 
				oXForm.AuthObject(objZNCFGTBM_UZADD_DATE);
				objZNCFGTBM_UZADD_USER.Name = "Txt_ZNCFGTBM_UZADD_USER"; 
				objZNCFGTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER"); 
				oXForm.AuthObject(objZNCFGTBM_UZADD_USER);
				objZNCFGTBM_UZCHG_DATE.NEW_LINE = true; 
				objZNCFGTBM_UZCHG_DATE.Name = "Txt_ZNCFGTBM_UZCHG_DATE"; 
				objZNCFGTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE"); 
				oXForm.AuthObject(objZNCFGTBM_UZCHG_DATE);
				objZNCFGTBM_UZCHG_USER.Name = "Txt_ZNCFGTBM_UZCHG_USER"; 
				objZNCFGTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER"); 
				oXForm.AuthObject(objZNCFGTBM_UZCHG_USER);
			}

			// Hidden and given Index 102002, which is below every fixed field.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			// Added outside the permission check, so it is always on the form, showing UID_CODE.
			objZNCFGTBM_XUID_CODE.NEW_LINE = true; 
			objZNCFGTBM_XUID_CODE.Name = "Txt_ZNCFGTBM_XUID_CODE"; 
			objZNCFGTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE"); 
            objZNCFGTBM_XUID_CODE.Text = UID_CODE;
			oXForm.AuthObject(objZNCFGTBM_XUID_CODE);
			
			// The returned caption is not used.
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");

			// Dependencies are processed after all fields, including the custom ones, have been
			// added, then attached to the form.
			objXDepend.Process();
			
			//=-=-=-=-=-= Web Table ZNCFGTBM =-=-=-=-=-=-//
			oXForm.AddXDepend(objXDepend.Depends);
			// The form is complete at this point, and is registered with the window.
			oWindow.AddWebForm(oXForm);

			//=-=-=-=-=-= ZWxf =-=-=-=-=-=-//
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			// The grid panel's OnInit runs after its name, UID, query, status, render flag and
			// page size are set. WxfLook_Up is set after that call.
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE; 
			_WebCellsPanel.USQL_CODE = "QID02166A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true; 
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// The check reads USQL_CODE after _WebCellsPanel.OnInit has run. The grid is added to
			// the window only when the code is non-empty.
			if (_WebCellsPanel.USQL_CODE != "") {
				oWindow.AddWxfPanel(_WebCellsPanel);
			}
			//=-=-=-=-=-= ZWxf =-=-=-=-=-=-//

			oWindow.DbName = DbName;
			// Runs last, after the panels, lookup, form and grid have all been added to the
			// window.
			oWindow.OnInit(objHttpContext);

		}
		
        /// <summary>
        /// Needs OnInit to have run, since it uses Trans, oWindow, objWebPanels and _WebCellsPanel
        /// as OnInit left them.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter) {
            
        	// Publishes the grid's view status and the current stage on panel UID02166A.
        	objWebPanels.setValue("UID02166A","view_status",_WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02166A","stage"] = ZZVIEW_STAGEU_CODE;
            
			// Builds the "UPDATE;" toolbar for the current DATA_STATUS. Its XWebBTNS is the button
			// set the window shows.
			dbToolbar objToolbar = new dbToolbar();
			objToolbar.BTNS_CODE = "UPDATE;";
			objToolbar.UID_CODE = UID_CODE;
			objToolbar.Trans = Trans;
        	objToolbar.DATA_STATUS = DATA_STATUS;
			objToolbar.Process();
        	objWebBTNS = objToolbar.XWebBTNS;

	    	// Builds the FUNS button set for codes UID02166A_FUNS and Basic_VFS.
	    	ZZBTNS objZZBTNS = new ZZBTNS();
			objZZBTNS.BTNS_CODE = "UID02166A_FUNS;Basic_VFS";
			objZZBTNS.UID_CODE = UID_CODE;
			objZZBTNS.BTN_CLASS_CODE = "FUNS";
			objZZBTNS.Trans = Trans;
			objZZBTNS.Process();
			if (objZZBTNS.BTNS != null) {
			}
			
	    	// Builds the PRINT button set for ADVANCE and UID02166A, filtered by the current view
	    	// stage.
	    	ZZBTNS objZZBTNSZZ = new ZZBTNS();
			objZZBTNSZZ.BTNS_CODE = "ADVANCE;UID02166A";
			objZZBTNSZZ.UID_CODE = UID_CODE;
			objZZBTNSZZ.BTN_CLASS_CODE = "PRINT";
			objZZBTNSZZ.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objZZBTNSZZ.Trans = Trans;
			objZZBTNSZZ.Process();
			if (objZZBTNSZZ.BTNS != null) {
			}
			
        	// Only the toolbar buttons from dbToolbar are added to the window.
        	oWindow.AddToolBar(objWebBTNS);

			// The stage caption shows the current view stage, not a value from the entity.
			objZNCFGTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

			// The view codes are written back into the status, which oWindow receives below as
			// WindowsStatus.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

			// The grid gets the same Trans and view codes as the window before rendering.
			_WebCellsPanel.Trans = Trans; 
	        _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE; 
	        _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
	        
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = UID_CODE;
			oWindow.Template = "";
			oWindow.Trans = Trans;
			// Shares this object's exception list with the window rather than a copy of it.
			oWindow.Exceptions = this.Exceptions;
			// Rendering happens last, after every property above is set.
			oWindow.Render(objTextWriter);
		
        }

		
		#endregion
		
		#region "Component Property"
		
		//-------- Block & Application Variable---------//
		public UID02166AE Entity {
			// Replacing Entity swaps the object that setValue fills and getValue reads.
			get { return _UID02166AEntity; }
			set { _UID02166AEntity = value; }
		}
		public WebPanels ZZPanels {
			// Setting this before OnInit has no lasting effect, because OnInit replaces
			// objWebPanels with the panels that dbTab builds.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}
		public string DbName {
			// OnInit overwrites this with ZZGeneral.DbName().
			get { return _DbName; }
			set { _DbName = value; }
		}
		public string ZZLiveBlock {
			// Filled from the status in OnInit and passed to _Convert and oWindow.
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}
		public string ZZLOGON_ID {
			// Resolved from the live block in OnInit. It is the user id given to the access-right
			// check.
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}
		public string ZZEventOpts {
			// Filled from the "ZZEventOpts" status key in OnInit.
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}
		public string ZZVIEW_STATUS_CODE {
			// Filled from the status in OnInit. Render writes it back into the status and passes
			// it to oWindow and the grid.
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}
		public string ZZVIEW_STAGEU_CODE {
			// Also read by Render for the PRINT buttons, the stage caption and the panel's "stage"
			// value.
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}
		public string ZZEventStatus {
			// The event status, stage and arguments are read from the status in OnInit.
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}
		public string ZZEventStage {
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}
		public string ZZEventArgs {
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}
		public string LOGON_LANG {
			// Empty here means OnInit falls back to the live-block language.
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}
		
		public string ATVT_CODE {
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}
		public string DATA_STATUS {
			// Read by Render when building the toolbar.
			get { return _DATA_STATUS; }
			set { _DATA_STATUS = value; }
		}
		#endregion
		
	}
	
}
