/*
 * Carries one record and the page's control state between an HTTP post and the HTML page sent
 * back. OnInit must run first: it keeps the request that every later read uses and copies the ZZ
 * fields and panel state out of it, and setValue then copies the record into Entity. getValue
 * draws Entity, Exceptions and the ZZ state into a shared buffer that Render wraps in a page, so
 * getValue must precede Render. Hidden fields written by getValue are what OnInit reads on the
 * next post.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// View of UID02603F: reads the posted form into the entity, and draws the entity, its errors and
    /// the hidden ZZ state as one HTML form that posts to itself.
    /// </summary>
    public class UID02603FV
    {
        /// <summary>
        /// Options of the ZZWebOption select, in this order; the leading "" draws an empty option,
        /// which is the one selected on a first visit, since Posted also turns an absent
        /// ZZWebOption into "".
        /// </summary>
        private static readonly string[] LOOKUP_COLUMNS = { "", "ROLE_CODE", "UID_CODE", "USRDF_CODE", "USRDF_DATA", "STAGEU_STATUS", "USRDF_NAME01", "ZZLOOKUP_ANY_COLUMN" };
        /// <summary>
        /// Every button is named ZZEventArgs, so a post carries only the pressed one's value;
        /// pressing Enter in a text box submits as the first, RETRIEVE:FIRST.
        /// </summary>
        private static readonly string[] EVENTS = { "RETRIEVE:FIRST", "RETRIEVE:PREV", "RETRIEVE:NEXT", "RETRIEVE:LAST", "RETRIEVE:CANCEL",
            "RETRIEVE:LOOKUP", "RETRIEVE:ACTIVETAB", "RETRIEVE:KEY", "ADDNEW", "UPDATE", "DELETE", "DEFAULT" };
        /// <summary>
        /// Each key travels as the hidden field ZZPanels_ plus the key and is stored under page key
        /// UID02603F.
        /// </summary>
        private static readonly string[] PANEL_KEYS = { "lookup", "column", "stage", "view_status" };

        private HttpRequest _Request;
        /// <summary>
        /// Filled by getValue, which empties it first; Render only copies it out.
        /// </summary>
        private StringBuilder _Html = new StringBuilder();

        public UID02603FE Entity = new UID02603FE();
        public List<LogisticException> Exceptions = new List<LogisticException>();
        public ZZPanels ZZPanels = new ZZPanels();
        public string DbName;
        /// <summary>Taken from the request: a stand-in for sign-in.</summary>
        public string ZZLOGON_ID;
        public string ZZLiveBlock;
        public string ZZEventArgs;
        public string ZZEventOpts;
        public string ZZEventStatus;
        public string ZZEventStage;
        public string ZZVIEW_STATUS_CODE;
        public string ZZVIEW_STAGEU_CODE;
        public string ZZLookup;
        public string ZZWebOption;

        /// <summary>
        /// HttpRequest's indexer searches query string, form, cookies and server variables, so a
        /// name can be filled from any of them; a name found nowhere gives "" instead of null.
        /// </summary>
        private string Posted( string cName )
        {
            return _Request[cName] ?? "";
        }

        public void OnInit( HttpContext objHttpContext )
        {
            _Request = objHttpContext.Request;
            DbName = ConfigurationManager.AppSettings["DbName"];
            ZZLOGON_ID = Posted("ZZLOGON_ID");
            ZZLiveBlock = Posted("ZZLiveBlock");
            ZZEventArgs = Posted("ZZEventArgs");
            ZZEventOpts = Posted("ZZEventOpts");
            ZZEventStatus = Posted("ZZEventStatus");
            ZZEventStage = Posted("ZZEventStage");
            ZZVIEW_STATUS_CODE = Posted("ZZVIEW_STATUS_CODE");
            ZZVIEW_STAGEU_CODE = Posted("ZZVIEW_STAGEU_CODE");
            ZZLookup = Posted("ZZLookup");
            ZZWebOption = Posted("ZZWebOption");
            foreach( string key in PANEL_KEYS ) {
                ZZPanels["UID02603F", key] = Posted("ZZPanels_" + key);
            }
        }

        /// <summary>The posted fields into Entity.</summary>
        public void setValue()
        {
            Entity.ROLE_CODE = Posted("ROLE_CODE");
            Entity.UID_CODE = Posted("UID_CODE");
            Entity.USRDF_CODE = Posted("USRDF_CODE");
            Entity.USRDF_DATA = Posted("USRDF_DATA");
            Entity.STAGEU_STATUS = Posted("STAGEU_STATUS");
            Entity.USRDF_NAME01 = Posted("USRDF_NAME01");
            // Only the exact text YES sets the bit: an unticked checkbox posts nothing, which
            // Posted turns into "" and so false.
            Entity.ACTIVE_BIT = Posted("ACTIVE_BIT") == "YES";
        }

        /// <summary>
        /// Hidden fields get no label and ignore cExtra, e.g. " checked" or " readonly"; only
        /// cValue is attribute-encoded, cName goes in as given.
        /// </summary>
        private void Input( string cName, string cValue, string cType, string cExtra )
        {
            _Html.AppendFormat(cType == "hidden" ? "<input type=\"{1}\" name=\"{0}\" value=\"{2}\">\n"
                : "<label>{0} <input type=\"{1}\" name=\"{0}\" value=\"{2}\"{3}></label><br>\n", cName, cType, HttpUtility.HtmlAttributeEncode(cValue), cExtra);
        }

        /// <summary>Entity, Exceptions and the ZZ state into the form that Render draws.</summary>
        public void getValue()
        {
            // Clearing first lets getValue run again without doubling the form.
            _Html.Clear();
            Input("ROLE_CODE", Entity.ROLE_CODE, "text", "");
            Input("UID_CODE", Entity.UID_CODE, "text", "");
            Input("USRDF_CODE", Entity.USRDF_CODE, "text", "");
            Input("USRDF_DATA", Entity.USRDF_DATA, "text", "");
            Input("STAGEU_STATUS", Entity.STAGEU_STATUS, "text", "");
            Input("USRDF_NAME01", Entity.USRDF_NAME01, "text", "");
            // The value is always YES, matching the test in setValue; Entity.ACTIVE_BIT only
            // decides the tick.
            Input("ACTIVE_BIT", "YES", "checkbox", Entity.ACTIVE_BIT ? " checked" : "");
            // Readonly inputs still post back, but setValue reads none of these four.
            Input("UZADD_DATE", Entity.UZADD_DATE, "text", " readonly");
            Input("UZADD_USER", Entity.UZADD_USER, "text", " readonly");
            Input("UZCHG_DATE", Entity.UZCHG_DATE, "text", " readonly");
            Input("UZCHG_USER", Entity.UZCHG_USER, "text", " readonly");
            Input("ZZLookup", ZZLookup, "text", "");
            _Html.Append("<select name=\"ZZWebOption\">");
            foreach( string column in LOOKUP_COLUMNS ) {
                _Html.AppendFormat("<option value=\"{0}\"{1}>{0}</option>", column, column == ZZWebOption ? " selected" : "");
            }
            _Html.Append("</select>\n");
            foreach( string ev in EVENTS ) {
                _Html.AppendFormat("<button name=\"ZZEventArgs\" value=\"{0}\">{0}</button>\n", ev);
            }
            // Each field from here on is read again by OnInit on the next post.
            Input("ZZLOGON_ID", ZZLOGON_ID, "hidden", "");
            Input("ZZLiveBlock", ZZLiveBlock, "hidden", "");
            Input("ZZEventStatus", ZZEventStatus, "hidden", "");
            Input("ZZEventStage", ZZEventStage, "hidden", "");
            Input("ZZVIEW_STATUS_CODE", ZZVIEW_STATUS_CODE, "hidden", "");
            Input("ZZVIEW_STAGEU_CODE", ZZVIEW_STAGEU_CODE, "hidden", "");
            foreach( string key in PANEL_KEYS ) {
                Input("ZZPanels_" + key, ZZPanels["UID02603F", key], "hidden", "");
            }
            // Each error becomes one paragraph of its Name, Logistic and Refx, HTML-encoded.
            foreach( LogisticException err in Exceptions ) {
                _Html.AppendFormat("<p class=\"error\">{0} {1} {2}</p>\n", HttpUtility.HtmlEncode(err.Name), HttpUtility.HtmlEncode(err.Logistic), HttpUtility.HtmlEncode(err.Refx));
            }
        }

        public void Render( HtmlTextWriter objTextWriter )
        {
            // The form posts back to UID02603F.aspx; its body is whatever getValue last built, or
            // empty if it never ran.
            objTextWriter.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>UID02603F</title></head><body>\n<form method=\"post\" action=\"UID02603F.aspx\">\n");
            objTextWriter.Write(_Html.ToString());
            objTextWriter.Write("</form></body></html>\n");
        }
    }
}
