/*
 * Drives the page end to end. Each Db.Post is one request to a new UID02603FUI with its fields in
 * the query string, and Shown reads a field back from the rendered HTML. Records carry between
 * requests only through the database, and panel state only through fields posted back. Navigation
 * here runs ascending, so FIRST gives A.
 */
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Entity;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    public class PageTests
    {
        /// <summary>
        /// Ends with the USRDF_CODE field name so a code can be appended.
        /// </summary>
        const string Key = "ROLE_CODE=R1&UID_CODE=UID02603F&USRDF_CODE=";

        public PageTests()
        {
            Db.Reset();
        }

        static void Add(params string[] codes)
        {
            // Each ADDNEW is its own request, and the tests rely on it being committed, since
            // later requests and direct SQL see it.
            foreach (string code in codes) Db.Post("ZZEventArgs=ADDNEW&" + Key + code + "&USRDF_DATA=data" + code);
        }

        static string Shown(string html, string name)
        {
            // Matches only a name attribute followed directly by its value attribute, and gives ""
            // when no such input is drawn.
            return Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void Open_DrawsAnEmptyFormWithTheLookupAndTheEvents()
        {
            // No event is posted, so the page only draws its empty form.
            string html = Db.Post("");
            foreach (string part in new[] { "name=\"USRDF_NAME01\" value=\"\"", "type=\"checkbox\" name=\"ACTIVE_BIT\"", "name=\"ZZLookup\"",
                "value=\"ZZLOOKUP_ANY_COLUMN\"", "value=\"RETRIEVE:FIRST\"", "value=\"DEFAULT\"" })
            {
                Assert.Contains(part, html);
            }
        }

        [Fact]
        public void AddNew_SavesTheForm_OrShowsWhyNot()
        {
            Assert.Equal("ADMIN", Shown(Db.Post("ZZEventArgs=ADDNEW&" + Key + "A"), "UZADD_USER"));
            Assert.Contains("USRDF_CODE DataMiss", Db.Post("ZZEventArgs=ADDNEW&" + Key));
            // GUEST is refused the add, and the error names the program.
            Assert.Contains("UID02603F NotAddnewRight", Db.Post("ZZEventArgs=ADDNEW&" + Key + "B", "GUEST"));
            Assert.Equal("A", Db.Sql("SELECT group_concat(USRDF_CODE) FROM ZNUSRDFM"));
        }

        [Fact]
        public void Retrieve_MovesThroughTheSavedRecords()
        {
            Add("B", "A", "C");
            Assert.Equal("A", Shown(Db.Post("ZZEventArgs=RETRIEVE:FIRST"), "USRDF_CODE"));
            Assert.Equal("B", Shown(Db.Post("ZZEventArgs=RETRIEVE:NEXT&" + Key + "A"), "USRDF_CODE"));
            Assert.Equal("A", Shown(Db.Post("ZZEventArgs=RETRIEVE:PREV&" + Key + "B"), "USRDF_CODE"));
            Assert.Equal("C", Shown(Db.Post("ZZEventArgs=RETRIEVE:LAST"), "USRDF_CODE"));
            // CANCEL with the posted key C is expected to show A, not C.
            Assert.Equal("A", Shown(Db.Post("ZZEventArgs=RETRIEVE:CANCEL&" + Key + "C"), "USRDF_CODE"));
            Assert.Equal("dataB", Shown(Db.Post("ZZEventArgs=RETRIEVE:KEY&" + Key + "B"), "USRDF_DATA"));
            Assert.Contains("USRDF_CODE DataEOF", Db.Post("ZZEventArgs=RETRIEVE:NEXT&" + Key + "C"));
        }

        [Fact]
        public void Lookup_FindsByColumnAnyColumnOrCode_AndActiveTabBringsItBack()
        {
            Add("A", "B");
            // ZZWebOption picks the searched column; "ataB" finding dataB shows that part of a
            // value matches.
            Assert.Equal("B", Shown(Db.Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=ataB&ZZWebOption=USRDF_DATA"), "USRDF_CODE"));
            // An empty option looks up by code and records USRDF_CODE as the panel column.
            string code = Db.Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=B&ZZWebOption=");
            Assert.Equal("B USRDF_CODE", Shown(code, "USRDF_CODE") + " " + Shown(code, "ZZPanels_column"));
            string any = Db.Post("ZZEventArgs=RETRIEVE:LOOKUP&ZZLookup=dataB&ZZWebOption=ZZLOOKUP_ANY_COLUMN");
            Assert.Equal("B", Shown(any, "USRDF_CODE"));
            // ACTIVETAB gets the lookup text and column back only from the panel values echoed by
            // the previous response.
            string tab = Db.Post("ZZEventArgs=RETRIEVE:ACTIVETAB&" + Key + "B&ZZPanels_lookup=" + Shown(any, "ZZPanels_lookup")
                + "&ZZPanels_column=" + Shown(any, "ZZPanels_column"));
            Assert.Equal("dataB", Shown(tab, "ZZLookup"));
            Assert.Contains("value=\"ZZLOOKUP_ANY_COLUMN\" selected", tab);
        }

        [Fact]
        public void Pickup_ShowsTheRecordOfThePostedKey()
        {
            Add("A", "B");
            string key = new UID02603FE { ROLE_CODE = "R1", UID_CODE = "UID02603F", USRDF_CODE = "B" }.PK_DATA;
            // URL-encoded because the key contains '=', which would otherwise split the field.
            Assert.Equal("dataB", Shown(Db.Post("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(key)), "USRDF_DATA"));
        }

        [Fact]
        public void Update_Delete_Default_AndAUserDefinedAction()
        {
            Add("A", "B", "C");
            Assert.Equal("ADMIN", Shown(Db.Post("ZZEventArgs=UPDATE&" + Key + "B&USRDF_DATA=changed"), "UZCHG_USER"));
            Assert.Equal("changed", Db.Sql("SELECT USRDF_DATA FROM ZNUSRDFM WHERE USRDF_CODE = 'B'"));
            Assert.Equal("C", Shown(Db.Post("ZZEventArgs=DELETE&" + Key + "B"), "USRDF_CODE"));
            Assert.Equal("A,C", Db.Sql("SELECT group_concat(USRDF_CODE) FROM ZNUSRDFM"));
            string defaults = Db.Post("ZZEventArgs=DEFAULT&USRDF_DATA=mine");
            // DEFAULT sets STAGEU_STATUS to OPEN and checks ACTIVE_BIT but keeps the posted
            // USRDF_DATA.
            Assert.Equal("OPEN mine", Shown(defaults, "STAGEU_STATUS") + " " + Shown(defaults, "USRDF_DATA"));
            Assert.Contains("name=\"ACTIVE_BIT\" value=\"YES\" checked", defaults);
            // APPROVE is no built-in event, so it reaches OnUserDef with "APPROVE" and "X"; no
            // error is drawn and A keeps dataA.
            Assert.DoesNotContain("class=\"error\"", Db.Post("ZZEventArgs=APPROVE:X&" + Key + "A&USRDF_DATA=other"));
            Assert.Equal("dataA", Db.Sql("SELECT USRDF_DATA FROM ZNUSRDFM WHERE USRDF_CODE = 'A'"));
        }

        /// <summary>A handler that saves, then fails before any commit.</summary>
        class FailingPage : UID02603FUI
        {
            public override void OnUserDef(string cAction_Code, string cDefined_Code)
            {
                // The save uses the request's transaction before the exception, so the count of 0
                // afterwards shows it was rolled back.
                Trans.SaveChanges(new ZNUSRDFMEntity { ROLE_CODE = "R1", UID_CODE = "UID02603F", USRDF_CODE = "X" });
                throw new LogisticException("USRDF_CODE", "Failed", "");
            }
        }

        [Fact]
        public void AnError_IsShown_AndTheWorkItLeftUncommittedRolledBack()
        {
            // The exception's Name and Logistic are rendered in the page instead of escaping
            // ProcessRequest.
            Assert.Contains("USRDF_CODE Failed", Db.Post("ZZEventArgs=FAIL", "ADMIN", new FailingPage()));
            Assert.Equal("0", Db.Sql("SELECT COUNT(*) FROM ZNUSRDFM"));
            // Without ZZSETTING the next retrieve fails in SQLite, and the page is expected to
            // show that as an error paragraph led by the program code.
            Db.Sql("DROP TABLE ZZSETTING");
            Assert.Contains("<p class=\"error\">UID02603F SqliteException", Db.Post("ZZEventArgs=RETRIEVE:FIRST"));
        }
    }
}
