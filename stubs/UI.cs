// Stand-in for the maker's web framework (Ixlelin.Framework.UI), which no package registry serves:
// BaseAction is the IHttpHandler that ASP.NET calls and sends the posted event to its handlers;
// the panels hold only the state that the page reads and writes.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
    public class BaseAction : IHttpHandler
    {
        public string DbName { get; set; }
        public StreamContext Trans { get; set; }
        /// <summary>The posted event: "ACTION" or "ACTION:CODE".</summary>
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            objTextWriter.Flush();
        }

        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

        /// <summary>Sends ZZEventArgs to its handler; no event does nothing.</summary>
        public virtual void Process()
        {
            string[] args = (ZZEventArgs ?? "").Split(new[] { ':' }, 2);
            string code = args.Length > 1 ? args[1] : "";
            switch (args[0])
            {
                case "": break;
                case "RETRIEVE": OnRetrieve(code); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(args[0], code); break;
            }
        }
    }

    public class WebLookup
    {
    }

    public class WebOption
    {
    }

    public class ZZCaptions
    {
    }

    public class WebCellsPanel
    {
        public string VIEW_STATUS { get; set; }
    }

    /// <summary>A view's panel state by program and key; "" when unset.</summary>
    public class ZZPanels
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string uid, string key]
        {
            get
            {
                string value;
                return _Values.TryGetValue(uid + ":" + key, out value) ? value : "";
            }
            set { _Values[uid + ":" + key] = value ?? ""; }
        }

        public string getVContexts(string uid, string key)
        {
            return this[uid, key];
        }
    }
}
