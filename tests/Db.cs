using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>A fresh database from db/schema.sql, and the model and the page joined as the program joins them.</summary>
    static class Db
    {
        /// <summary>
        /// Once loaded, ASP.NET on Mono reads settings only from a hosted site's Web.config; outside such a
        /// host the tests' own .config (a copy of the settings in web/Web.config) is put back.
        /// </summary>
        static Db()
        {
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object own = system.GetValue(null);
            new HttpRequest("", "http://127.0.0.1/", "");
            system.SetValue(null, own);
        }

        public static void Reset()
        {
            File.Delete("test.db");
            Sql(File.ReadAllText("schema.sql"));
        }

        public static string Sql(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=test.db"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection)) return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>The model as UID02603FUI.Process sets it up.</summary>
        public static UID02603FM Model(string logon)
        {
            UID02603FM model = new UID02603FM { Trans = new StreamContext("Ixlelin"), ZZLOGON_ID = logon };
            model.Trans.Writeable = true;
            model.Initialize();
            return model;
        }

        /// <summary>One request to the page, as ASP.NET hands it over; the form's fields travel in the query.</summary>
        public static string Post(string fields, string logon = "ADMIN", IHttpHandler page = null)
        {
            StringWriter output = new StringWriter();
            HttpRequest request = new HttpRequest("UID02603F.aspx", "http://127.0.0.1/UID02603F.aspx", "ZZLOGON_ID=" + logon + "&" + fields);
            (page ?? new UID02603FUI()).ProcessRequest(new HttpContext(request, new HttpResponse(output)));
            return output.ToString();
        }
    }
}
