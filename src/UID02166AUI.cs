/*
 * Drives a web page that maintains ZNCFGTBM code rows. It turns the request into calls on the
 * UID02166AM model and pushes the model's results into the UID02166AV view. OnInit must run before
 * Process, because Process opens a writable StreamContext with the DbName that OnInit copies from
 * the view and shares it with the model. The default, add, update and delete handlers commit only
 * when the returned entity has no exceptions. Retrieve refreshes only on a "Verified" status, and
 * user-defined actions never commit. Every handler ends by copying the returned exceptions to the
 * view.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 使用者權限規則代碼維護作業(查詢，新增，修改，刪除)
    /// </summary>
    public class UID02166AUI : BaseAction
    {
        #region 程式業務層與介面層使用的的物件宣告
        /// <summary>
        /// Tag passed to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02166AC";
        private const string IXLELIN_EDITION = "MIN";
                        //字義名稱電文用的事件物件
        private XEventArgs _XEventArgs = new XEventArgs();
        //字義名稱資料庫操作類別的物件宣告
        private UID02166AM _UID02166AM = new UID02166AM();

        /// <summary>
        /// These hold the quick-lookup text and column for the current request; LOOKUP fills them
        /// from the posted form and ACTIVETAB from the saved panel values.
        /// </summary>
        WebLookup objWebLookup = new WebLookup();
        WebOption oWebOption = new WebOption();
        WebCellsPanel oWebWxfPanel = new WebCellsPanel();

        private ZZCaptions _Captions = new ZZCaptions();

        //字義名稱畫面物件宣告
        private UID02166AV _UID02166AV = new UID02166AV();
        #endregion

        #region 函數區
        /// <summary>
        /// 依編碼代碼檢視明細內容
        /// </summary>
        /// <param name="cDefined_Code">查詢動作代碼(LOOKUP, PICKUP, ACTIVETAB 等)</param>
        public override void OnRetrieve(string cDefined_Code)
        {
            // Set before any branch so the model's Retrieves sees which action asked. Codes such
            // as NEXT match none of the branches below and send the view's entity unchanged.
            _XEventArgs.UDEF_CODE    = cDefined_Code;

            // The view's entity is the model input. PICKUP and ACTIVETAB overwrite only its
            // VART_CODE, while LOOKUP and any other code leave it as it is.
            UID02166AE oUID02166AE = this._UID02166AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // The posted lookup text and column reach the model's Data as column -> text.
                objWebLookup.Text = ZZGeneral.XRequest("Txt_Quick_Lookup");
                oWebOption.Text = ZZGeneral.XRequest("Txt_Quick_Field");
                _XEventArgs.Data[oWebOption.Text] = objWebLookup.Text;
                //獲得 未點選Tab時,尋找條件lookup
                if (oWebOption.Text != "")
                {
                    // Both inner branches and the outer else store the posted text and column
                    // unchanged, so the panel always holds what was posted; the sentinel
                    // ZZLOOKUP_ANY_COLUMN is kept as the column value itself.
                    if (oWebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _UID02166AV.ZZPanels["UID02166A","lookup"]     = objWebLookup.Text;
                        _UID02166AV.ZZPanels["UID02166A","column"]     = "ZZLOOKUP_ANY_COLUMN";
                    }
                    else
                    {
                        _UID02166AV.ZZPanels["UID02166A","lookup"]     = objWebLookup.Text;
                        _UID02166AV.ZZPanels["UID02166A","column"]     = oWebOption.Text;
                    }
                }
                else
                {
                //獲得 已點選Tab時,若是點回原來Tab 尋找條件 lookup
                    _UID02166AV.ZZPanels["UID02166A","lookup"]        = objWebLookup.Text;                  
                    _UID02166AV.ZZPanels["UID02166A","column"]        = oWebOption.Text;   
                }
               
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split into pairs on '|', and each pair into key and value on '=',
                // with DecodeBase64 set. Only the VART_CODE entry is used to choose the row.
                Spliter sOption = new Spliter(_UID02166AV.ZZEventOpts );
                sOption.Separator  = '|'; 
                sOption.Separatorb = '=';
                sOption.DecodeBase64 = true;sOption.Split();   
                oUID02166AE.VART_CODE = sOption["VART_CODE"];

            }
            else if (cDefined_Code == "ACTIVETAB")
            { 
      
                // Reads back the lookup text, column, stage, view status and code kept in the
                // panel context under UID02166A, so returning to this tab repeats the earlier
                // query and record.
                objWebLookup.Text                     = _UID02166AV.ZZPanels["UID02166A","lookup"]; 
                oWebOption.Text                       = _UID02166AV.ZZPanels["UID02166A","column"]; 
                _UID02166AV.ZZEventStage              = _UID02166AV.ZZPanels["UID02166A","stage"];
			    oWebWxfPanel.VIEW_STATUS              = _UID02166AV.ZZPanels.getVContexts("UID02166A","view_status");
				oUID02166AE.VART_CODE                 = _UID02166AV.ZZPanels["UID02166A","XVART_CODE"];
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
            // One model call serves every retrieve code. The event args carry UDEF_CODE, plus the
            // column-to-text entry for LOOKUP, while the entity carries the code to look up.
            UID02166AE oUID02166AE_Out = _UID02166AM.Retrieves(this._XEventArgs, oUID02166AE);
            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + oUID02166AE_Out.DATA_STATUS_CODE);
            foreach (LogisticException e in oUID02166AE_Out.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + oUID02166AE_Out.Exceptions.Count);
            ZZTrace.Debug(ZFILE_NAME,oUID02166AE_Out.VART_CODE );

            // Both branches apply the same rule: the view takes the returned entity and the event
            // status and stage only when DATA_STATUS_CODE is exactly "Verified". Otherwise the
            // previous entity stays on screen, and the returned exceptions are still shown.
            if (cDefined_Code == "LOOKUP")
            {   //lookup 查詢資料顯示 
                if (oUID02166AE_Out.DATA_STATUS_CODE == "Verified")
                {   //刷新畫面顯示
                    _UID02166AV.Entity             = oUID02166AE_Out;
                    _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                    _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;                    
                }
            }
            else
            {   // next pre refresh new add
                if (oUID02166AE_Out.DATA_STATUS_CODE == "Verified")
                {   //刷新畫面顯示
                    _UID02166AV.Entity                = oUID02166AE_Out;
                    _UID02166AV.ZZVIEW_STATUS_CODE    = _UID02166AV.ZZEventStatus;
                    _UID02166AV.ZZVIEW_STAGEU_CODE    = _UID02166AV.ZZEventStage;
                }
            }
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE_Out.Exceptions;

        }

        /// <summary>
        /// 設定預設值
        /// </summary>
        public override void OnDefault()
        {
            // Default values come from the model. Commit runs only when no exceptions came back,
            // and the returned exceptions replace the view's list either way.
            UID02166AE oUID02166AE_Out = _UID02166AM.Default(_UID02166AV.Entity);

            if (oUID02166AE_Out.Exceptions.Count == 0)
            {
                this.Trans.Commit();
                _UID02166AV.Entity             = oUID02166AE_Out;
                _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;
            }
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE_Out.Exceptions;

        }

        /// <summary>
        /// 將畫面輸入的值更新到DB
        /// </summary>
        public override void OnUpdate()
        {
            // Update and AddNew follow the same path: a model call, then a trace of the status and
            // of each exception, then commit and refresh only on an empty exception list. On
            // failure nothing is committed here, and the entity on screen keeps the user's input.
            UID02166AE oUID02166AE_Out = _UID02166AM.Update(_UID02166AV.Entity);
            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + oUID02166AE_Out.DATA_STATUS_CODE);
            foreach (LogisticException e in oUID02166AE_Out.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + oUID02166AE_Out.Exceptions.Count);

            if (oUID02166AE_Out.Exceptions.Count == 0)
            {
                this.Trans.Commit();
                _UID02166AV.Entity             = oUID02166AE_Out;
                _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;
            }               
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE_Out.Exceptions;
        }

        /// <summary>
        /// 將畫面輸入的值新增到DB
        /// </summary>
        public override void OnAddNew()
        {
            UID02166AE oUID02166AE_Out = _UID02166AM.AddNew(_UID02166AV.Entity);
            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + oUID02166AE_Out.DATA_STATUS_CODE);
            foreach (LogisticException e in oUID02166AE_Out.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + oUID02166AE_Out.Exceptions.Count);

            if (oUID02166AE_Out.Exceptions.Count == 0)
            {
                this.Trans.Commit();
                _UID02166AV.Entity             = oUID02166AE_Out;
                _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;
            }               
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE_Out.Exceptions;
     }

        /// <summary>
        /// 刪除DB內的字義代碼資訊
        /// </summary>
        public override void OnDelete()
        {
            UID02166AE oUID02166AE_Out = _UID02166AM.Delete(_UID02166AV.Entity);

            // On success the delete is committed before the refresh. The exceptions from the
            // delete are assigned last, replacing any list that OnRetrieve set on the view.
            if (oUID02166AE_Out.Exceptions.Count == 0)
            {
                // The refresh calls OnRetrieve with NEXT, which matches none of its branches, so
                // the deleted entity still held by the view goes to Retrieves as is.
                this.Trans.Commit();
                //刷新畫面顯示
                OnRetrieve("NEXT");
                _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;
            }
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE_Out.Exceptions;
        }

        /// <summary>
        /// Forwards a page-defined action to the model with the action code, defined code, current
        /// view status and sender UID02166A. Unlike the other handlers that write, it never calls
        /// Commit, and on success it only refreshes the entity and the status and stage codes.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            this._XEventArgs.UDEF_CODE           = cDefined_Code;
            this._XEventArgs.Events              = cAction_Code;
            this._XEventArgs.STATUS_CODE         = this._UID02166AV.ZZVIEW_STATUS_CODE;
            this._XEventArgs.Sender              = "UID02166A";
            UID02166AE oUID02166AE = _UID02166AM.UserDefine(this._XEventArgs, _UID02166AV.Entity);

            if (oUID02166AE.Exceptions.Count == 0)
            {
                _UID02166AV.Entity             = oUID02166AE;
                _UID02166AV.ZZVIEW_STATUS_CODE = _UID02166AV.ZZEventStatus;
                _UID02166AV.ZZVIEW_STAGEU_CODE = _UID02166AV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            //顯示例外訊息
            _UID02166AV.Exceptions = oUID02166AE.Exceptions;
        }

        /// <summary>
        /// 作業起始之進入點
        /// </summary>
        public override void Process()
        {
            try
            {
                // DbName must already have been set by OnInit. The same writable StreamContext
                // goes to the model before Initialize, so the model's work and the handlers'
                // Commit calls use one context.
                this.Trans                = new StreamContext(this.DbName);
                this.Trans.Writeable      = true;
                _UID02166AM.Trans         = this.Trans;
                _UID02166AM.ZZLiveBlock   = _UID02166AV.ZZLiveBlock;  
                _UID02166AM.Initialize();
                base.Process();
                ZZTrace.Debug(ZFILE_NAME,"Process");
            }
            catch (LogisticException oLogisticExcp)
            {
                // A LogisticException is added to the view's exceptions and then rolled back; any
                // other exception is only logged, so the page shows no message for it.
                _UID02166AV.Exceptions.Add(oLogisticExcp);
                ZZTrace.Error(ZFILE_NAME, oLogisticExcp);
                try
                {
                    // A failing rollback is logged and swallowed so the finally block can still
                    // close the context.
                    this.Trans.RollBack();
                }
                catch (Exception err)
                {
                    ZZTrace.Error(ZFILE_NAME, err);
                }
            }
            catch (Exception oExcp)
            {
                ZZTrace.Error(ZFILE_NAME, oExcp);
                try
                {
                    this.Trans.RollBack();
                }
                catch (Exception err)
                {
                    ZZTrace.Error(ZFILE_NAME, err);
                }
            }
            finally
            {
                 // Runs after success and after either kind of failure.
                 this.Trans.Close();
                 ZZTrace.Debug(ZFILE_NAME,"Finally");
            }
        }

        /// <summary>
        /// 將畫面傳入進來的參數賦值到畫面變數中
        /// </summary>
        /// <param name="objHttpContext">為Http內的參數，裡面有傳入進來的值</param>
        public override void OnInit(HttpContext objHttpContext)
        {
            // The view reads the request first, because DbName, the event args, the view status
            // and the logon id are all copied from it afterwards; setValue runs once those copies
            // are made.
            _UID02166AV.OnInit(objHttpContext);
            this.DbName                    = _UID02166AV.DbName;
            //電文物件
            this.ZZEventArgs                     = _UID02166AV.ZZEventArgs;
            //畫面狀態的傳遞
            this.ZZVIEW_STATUS_CODE = _UID02166AV.ZZVIEW_STATUS_CODE;
            _UID02166AM.ZZLOGON_ID = _UID02166AV.ZZLOGON_ID;
            //將頁面Request傳入Client端Rendering到View端上
            _UID02166AV.setValue();
        }

        /// <summary>
        /// 將伺服器端執行完的值render到當下的HtmlRenderTextWriter中
        /// </summary>
        /// <param name="objTextWriter">為HttpResponse的物件</param>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            // The view's getValue runs before its Render, mirroring the setValue call that ends
            // OnInit.
            _UID02166AV.getValue();
            _UID02166AV.Render(objTextWriter);
        }

        #endregion
    }
}
