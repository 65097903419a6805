/*
 * Tests the UID02603FM model directly against a database rebuilt before every test. Each test
 * opens its model through Db.Model and closes its transaction at the end. Errors turns failures
 * into "Name Logistic" strings, so an empty string means the call raised nothing.
 */
using System.Data;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    public class ModelTests
    {
        public ModelTests()
        {
            Db.Reset();
        }

        static UID02603FE Entity(string role, string uid, string code)
        {
            // The data comes from the code, so "A" gives "dataA" and a read-back can be matched to
            // its record.
            return new UID02603FE { ROLE_CODE = role, UID_CODE = uid, USRDF_CODE = code, USRDF_DATA = "data" + code };
        }

        static XEventArgs Args(string code)
        {
            return new XEventArgs { UDEF_CODE = code };
        }

        static string Errors(UID02603FE entity)
        {
            // Each exception becomes its Name and Logistic joined by a space, several are
            // separated by ", ", and none give "".
            return string.Join(", ", entity.Exceptions.Select(e => e.Name + " " + e.Logistic));
        }

        [Fact]
        public void AddNew_SavesOnce_AndRefusesMissingKeysAndUnknownPrograms()
        {
            UID02603FM model = Db.Model("ADMIN");
            Assert.Empty(model.AddNew(Entity("R1", "UID02603F", "A")).Exceptions);
            // Only this first record is committed; the failing adds save nothing, as the count of
            // 1 after Close shows.
            model.Trans.Commit();
            UID02603FE read = model.Retrieves(Args("KEY"), new UID02603FE { ROLE_CODE = "R1", UID_CODE = "UID02603F", USRDF_CODE = "A" });
            // Reading back by key is expected to give the status Verified, the saved data and a
            // stored ZSECURITY_RIGHT of 50.
            Assert.Equal("Verified dataA 50", read.DATA_STATUS_CODE + " " + read.USRDF_DATA + " " + Db.Sql("SELECT ZSECURITY_RIGHT FROM ZNUSRDFM"));
            Assert.Equal("USRDF_CODE DataExist", Errors(model.AddNew(Entity("R1", "UID02603F", "A"))));
            Assert.Equal("ROLE_CODE DataMiss", Errors(model.AddNew(Entity(" ", "UID02603F", "B"))));
            Assert.Equal("UID_CODE DataNotFd", Errors(model.AddNew(Entity("R1", "UID09999F", "B"))));
            model.Trans.Close();
            Assert.Equal("1", Db.Sql("SELECT COUNT(*) FROM ZNUSRDFM"));
        }

        [Fact]
        public void Retrieves_IsBlankOnAnEmptyTable_AndTheSettingTurnsTheOrder()
        {
            // With NO for ADMIN the order runs descending: among B, A and C, FIRST yields C, NEXT
            // from C yields B, and PREV from C runs past the start.
            Db.Sql("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
            UID02603FM model = Db.Model("ADMIN");
            // On an empty table FIRST raises DataBlank instead of returning a record.
            Assert.Equal("USRDF_CODE DataBlank", Errors(model.Retrieves(Args("FIRST"), new UID02603FE())));
            foreach (string code in new[] { "B", "A", "C" }) model.AddNew(Entity("R1", "UID02603F", code));
            Assert.Equal("C", model.Retrieves(Args("FIRST"), new UID02603FE()).USRDF_CODE);
            Assert.Equal("B", model.Retrieves(Args("NEXT"), Entity("R1", "UID02603F", "C")).USRDF_CODE);
            Assert.Equal("USRDF_CODE DataBOF", Errors(model.Retrieves(Args("PREV"), Entity("R1", "UID02603F", "C"))));
            model.Trans.Close();
        }

        [Fact]
        public void Retrieves_RefusesALookupColumnThatIsNotMapped()
        {
            UID02603FM model = Db.Model("ADMIN");
            XEventArgs args = Args("LOOKUP");
            args.Data["LOOKUP_DATA"] = "A";
            // This names no mapped column and carries extra SQL text; the model must throw
            // ColumnNotFd rather than use it.
            args.Data["LOOKUP_COLUMN_NAME"] = "USRDF_CODE = USRDF_CODE OR 1";
            Assert.Equal("ColumnNotFd", Assert.Throws<LogisticException>(() => model.Retrieves(args, new UID02603FE())).Logistic);
            model.Trans.Close();
        }

        [Fact]
        public void UpdateAndDelete_FindNoRecordThatIsMissingOrAboveTheUsersSecurityRight()
        {
            // Written straight to the table with a right of 90, which the model never set.
            Db.Sql("INSERT INTO ZNUSRDFM (ROLE_CODE, UID_CODE, USRDF_CODE, ZSECURITY_RIGHT) VALUES ('R1', 'UID02603F', 'HIGH', 90)");
            UID02603FM model = Db.Model("ADMIN");
            Assert.Equal("USRDF_CODE DataNotFd", Errors(model.Update(Entity("R1", "UID02603F", "NONE"))));
            Assert.Equal("USRDF_CODE DataNotFd", Errors(model.Delete(Entity("R1", "UID02603F", "HIGH"))));
            // The record stays readable by key, but with the status Unproven, and the commit below
            // still leaves its row.
            Assert.Equal("Unproven", model.Retrieves(Args("KEY"), Entity("R1", "UID02603F", "HIGH")).DATA_STATUS_CODE);
            model.Trans.Commit();
            model.Trans.Close();
            Assert.Equal("1", Db.Sql("SELECT COUNT(*) FROM ZNUSRDFM"));
        }

        [Fact]
        public void Search_GivesARowPerMatchingRecord_WhoseKeySplitsBack()
        {
            UID02603FM model = Db.Model("ADMIN");
            model.AddNew(Entity("R1", "UID02603F", "A"));
            model.AddNew(Entity("R1", "UID02603F", "B"));
            model.AddNew(Entity("R2", "UID02603F", "C"));
            XEventArgs args = new XEventArgs { Top = 10 };
            // T1 names the column and V1 the value of one search condition, here ROLE_CODE equal
            // to R1.
            args.Data["T1"] = "ZNUSRDFM.ROLE_CODE";
            args.Data["V1"] = "R1";
            DataTable rows = model.Search(args, new UID02603FE()).Wxf.Table;
            string keys = string.Join(" ", rows.Rows.Cast<DataRow>().Select(row =>
            {
                // PK_DATA holds NAME=value pairs separated by '|' with Base64 values, so splitting
                // gives back the three key fields.
                Spliter key = new Spliter((string)row["PK_DATA"]) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
                key.Split();
                return key["ROLE_CODE"] + "/" + key["UID_CODE"] + "/" + key["USRDF_CODE"] + "/" + row["USRDF_DATA"];
            }).OrderBy(k => k));
            Assert.Equal("R1/UID02603F/A/dataA R1/UID02603F/B/dataB", keys);
            // Eleven more R1 records make thirteen, so Top set to 12 must cut the result to 12
            // rows.
            foreach (char code in "DEFGHIJKLMN") model.AddNew(Entity("R1", "UID02603F", code.ToString()));
            args.Top = 12;
            Assert.Equal(12, model.Search(args, new UID02603FE()).Wxf.Table.Rows.Count);
            model.Trans.Close();
        }
    }
}
