/*
 * Checks that the T-SQL the pages build gives the expected rows when run through
 * Service_Substitute against the database fixture. Each test seeds rows with DatabaseFixture.Exec.
 * It then calls a page's non-public GetSql_* method by reflection on a page object built without
 * running any constructor. The resulting SQL goes to service.Get or service.Set together with
 * DatabaseFixture.Hash of the same text, and the test asserts on the returned table or on a
 * follow-up query.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using WsGESubstitute;
using Xunit;

/// <summary>
/// The T-SQL constructs the pages send, built by the pages' own SQL methods and run through the
/// substitute on the SQL Server stand-in, checked by the rows that come back.
/// </summary>
[Collection("database")]
public class RewriteTests
{
    private readonly DatabaseFixture db;
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own substitute.
    /// </summary>
    private readonly Service_Substitute service = new Service_Substitute();
    /// <summary>
    /// Today's date in the yyyy-MM-dd form that the stamped printed date is expected to start with.
    /// </summary>
    private static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

    public RewriteTests(DatabaseFixture db)
    {
        this.db = db;
    }

    // The page's constructor would start ASP.NET's configuration; its SQL methods need no state.
    private static object Page<T>()
    {
        // Skips constructors and field initializers alike, so every field of the page stays at its
        // default.
        return FormatterServices.GetUninitializedObject(typeof(T));
    }

    private static string Sql(object page, string method, params object[] args)
    {
        // Takes the first non-public instance method with that name and argument count; the
        // arguments are passed as one object array.
        MethodInfo info = page.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length);
        return (string)info.Invoke(page, args);
    }

    private DataTable Get(string sql)
    {
        // The hash is computed from the exact text sent, so sql and its hash must come from the
        // same string.
        DataSet ds = service.Get(sql, DatabaseFixture.Hash(sql));
        // The substitute reports a failure as a data set named "ERROR", so this fails the test
        // before Tables[0] is read.
        Assert.NotEqual("ERROR", ds.DataSetName);
        return ds.Tables[0];
    }

    [Fact]
    public void ConvertStylesSortAndFormatDatesAndTimes()
    {
        db.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, type_id, closed) VALUES " +
            "(9001, 9000, '2026-03-05', '2026-03-05 08:07:00', '01', '0'), (9002, 9000, '2026-11-20', '2026-11-20 14:30:00', '01', '1')");
        // Styles 102 and 108 turn the date and time into text that sorts in date and time order,
        // so DESC puts report 9002 first.
        DataTable rows = Get(Sql(Page<Address>(), "GetSql_select_report_list", "9000",
            "CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC"));
        // DBNull is turned into "" so the row can be compared with plain values; the date comes
        // out as dd-MM-yyyy and the time as HH:mm.
        Assert.Equal(new object[] { 9002L, "20-11-2026", "14:30", "Anmeldelse", "", "Ja" }, rows.Rows[0].ItemArray.Select(v => v is DBNull ? "" : v));
        Assert.Equal("05-03-2026", rows.Rows[1][1]);
        Assert.Equal("08:07", rows.Rows[1][2]);
    }

    [Fact]
    public void IsNullTopOneAndGetDateFindTheSitesPostalTownAndProtection()
    {
        // One protection row has ended and one is open; the firm expected at index 12 comes from
        // the open one.
        db.Exec("INSERT INTO site (site_seq_no, site_address, postal_codes_id) VALUES (9010, 'Skovvej 1', '8000');" +
            "INSERT INTO rat_site (site_seq_no, bbr_zone) VALUES (9010, '2');" +
            "INSERT INTO rat_secure (code, site_seq_no, from_date, to_date) VALUES ('01', 9010, '2020-01-01', '2021-01-01'), ('02', 9010, '2025-01-01', NULL)");
        object[] site = Get(Sql(Page<Address>(), "GetSql_select_site", "9010")).Rows[0].ItemArray;
        Assert.Equal("Aarhus C", site[3]);
        Assert.Equal("Landzone", site[7]);
        Assert.Equal("Rottefirmaet ApS", site[12]);
    }

    [Fact]
    public void YearAndMonthPickTheCampaignSeason()
    {
        db.Exec("INSERT INTO site (site_seq_no, site_address, postal_codes_id) VALUES (9020, 'Engvej 2', '8000');" +
            "INSERT INTO rat_site (site_seq_no, bbr_zone, vermin_disp) VALUES (9020, '2', '0');" +
            "INSERT INTO rat_campaign (camp_seq_no, site_seq_no, visit_date) VALUES (9020, 9020, '2026-04-10');" +
            "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date) VALUES (9021, 9020, '2025-06-01')");
        string order = "site.postal_codes_id";
        // A campaign visit in a spring month of the searched year matches with flag "1" and season
        // "Forår"; the next two calls show that "Efterår" and flag "0" each find nothing.
        DataTable spring = Get(Sql(Page<Kampagne>(), "GetSql_select_adresse", "2026", "1", "Forår", "engvej", "", "", order));
        Assert.Equal(new object[] { 9020L, "Engvej 2", DBNull.Value, "8000", "Aarhus C", 1L, 0L }, spring.Rows[0].ItemArray);
        Assert.Equal(0, Get(Sql(Page<Kampagne>(), "GetSql_select_adresse", "2026", "1", "Efterår", "engvej", "", "", order)).Rows.Count);
        Assert.Equal(0, Get(Sql(Page<Kampagne>(), "GetSql_select_adresse", "2026", "0", "Forår", "engvej", "", "", order)).Rows.Count);
    }

    [Fact]
    public void QualifiedSetTargetsAndGetDateStampThePrintedDate()
    {
        db.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date) VALUES (9031, 9030, '2026-01-01'), (9032, 9030, '2026-01-01')");
        // The cast keeps the string array a single argument instead of letting params spread it
        // into the argument list.
        string sql = Sql(Page<Print>(), "GetSql_update_ver_report", (object)new[] { "9031" });
        // Set is expected to return 0 for this update.
        Assert.Equal(0, service.Set(sql, DatabaseFixture.Hash(sql)));
        DataTable rows = Get("SELECT report_printed_date, changed_by FROM ver_report WHERE report_seq_no IN (9031, 9032) ORDER BY report_seq_no");
        Assert.StartsWith(Today, rows.Rows[0][0].ToString());
        Assert.Equal("WEB", rows.Rows[0][1]);
        // Only report 9031 was named, so 9032 keeps a null printed date.
        Assert.Equal(DBNull.Value, rows.Rows[1][0]);
    }

    [Fact]
    public void StringPlusConcatenates()
    {
        DataTable rows = Get(Sql(Page<Address>(), "GetSql_select_caseOfficer_list", true));
        // A row whose first column is "test - " plus more, next to "test", shows that string +
        // concatenates the parts.
        Assert.Contains(rows.Rows.Cast<DataRow>(), r => r[0].ToString().StartsWith("test - ") && r[1].ToString() == "test");
    }
}
