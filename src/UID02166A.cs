using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 作業的進入點: ASP.NET hands each request of UID02166A.aspx (web.config) to the screen's action.
    /// </summary>
    public class UID02166A : IHttpHandler
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            UID02166AUI oUID02166AUI = new UID02166AUI();
            oUID02166AUI.OnInit(objHttpContext);
            oUID02166AUI.Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            oUID02166AUI.Render(objTextWriter);
            objTextWriter.Flush();
        }
    }
}
