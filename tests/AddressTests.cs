/*
 * These tests exercise the address page through a signed-in browser. Each test seeds rows in the
 * shared database with the fixture's Exec. It then opens a site by posting the main page's
 * selection form and sends the page callbacks as "Name:arguments" strings. The checks cover the
 * tab-separated replies, the stored rows and the mail files. Open must run before Call, because
 * Call reuses the browser and page HTML that Open leaves in fields. Each test uses its own site,
 * report and visit numbers so its rows do not collide with those of other tests sharing the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The address page (Address.aspx) as a user reaches it: a site chosen on the main page, then the
/// page's callbacks. Test data: sites, reports, visits and combats 2000-2999.
/// </summary>
[Collection("site")]
public class AddressTests
{
    /// <summary>
    /// Shared fixture of the "site" collection; every query, insert and the mail folder go through
    /// it.
    /// </summary>
    private readonly SiteFixture site;
    /// <summary>
    /// Set by Open and used by every later Call, so a test must open a site before sending
    /// callbacks.
    /// </summary>
    private Browser browser;
    /// <summary>
    /// HTML of the address page as returned by the selection post; callbacks are sent against it.
    /// </summary>
    private string html;
    /// <summary>
    /// Day-month-year, the format the page echoes dates in; it is computed once when the class is
    /// first used.
    /// </summary>
    private static readonly string Today = DateTime.Now.ToString("dd-MM-yyyy");

    public AddressTests(SiteFixture site)
    {
        this.site = site;
    }

    // A site (road code = its number) with an estate type, as the RH validation wants it.
    private void Site(int no)
    {
        // The name is bound to both site_name and site_address, and the road code is the site
        // number as text, so a report's road_code can be checked against it.
        site.Exec("INSERT INTO site (site_seq_no, site_name, site_address, postal_codes_id, site_type_id, road_code, house_no_1, eejdnr, ekomnr) VALUES (@p0, @p1, @p1, '8000', 'rotter', @p2, 5, @p0, 751)",
            no, "Rottevej " + no, no.ToString());
        // The estate type value is the one the existing comment refers to, so that closing a
        // report on this site can pass validation.
        site.Exec("INSERT INTO rat_site (site_seq_no, rat_district, ver_firm, bbr_zone, bbr_use, bbr_drain, food_use, rh_Ejendomstype_Id) VALUES (@p0, '01', '01', '1', '120', '1', '01', 2)", no);
    }

    private void Report(int no, int siteNo, string date, string closed, string comments)
    {
        // The site number is bound to both site_seq_no and road_code. report_time is the date
        // joined to a fixed time, so the page shows 09:30 for every seeded report.
        site.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, road_code, house_no_1, report_date, report_time, init, name_type, closed, type_id, site_type_id, comments, name, telephone, contact_informer) VALUES (@p0, @p1, @p1, 5, @p2, @p2 || ' 09:30', 'test', 'e', @p3, '01', '01', @p4, 'Hans Hansen', '12345678', '0')",
            no, siteNo, date, closed, comments);
    }

    // An executed, rat-free visit with a cause (valid for RH when it also has a combat and a smoke test).
    private void Visit(int no, int report, string date, string comments)
    {
        // The visit is marked executed with nobody_home off, which is what validation counts as an
        // executed visit.
        site.Exec("INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, comments, infect_cause_type_id, resident_informed_of_poison) VALUES (@p0, @p1, @p2, @p2 || ' 13:00', '1', '0', '11', '01', '03', 'test', '0', '0', 'N', @p3, '02', '0')",
            no, report, date, comments);
    }

    /// <summary>
    /// Scalar returns DBNull for a NULL column; turning it into null lets Assert.Null check cleared
    /// columns such as closed_date.
    /// </summary>
    private object Value(string sql, params object[] values)
    {
        object value = site.Scalar(sql, values);
        return value == DBNull.Value ? null : value;
    }

    /// <summary>
    /// Signs in behind the licence check (RH integration on), chooses the site (and report, visit) on
    /// the main page as its row click does, and runs the GetSite callback that the page runs on load.
    /// </summary>
    private string[] Open(int siteNo, string report, string insp)
    {
        // A new Browser per Open, so each test signs in on its own rather than reusing another
        // test's browser.
        browser = new Browser(site);
        browser.Login("test", "test", "true");
        string start = browser.Get("Rotte_start.aspx");
        // Starts from the field dictionary Browser.Hidden reads from the main page, then
        // overwrites only the selection fields.
        Dictionary<string, string> form = Browser.Hidden(start);
        form["HiddenField_site_seq_no"] = siteNo.ToString();
        form["HiddenField_report_seq_no"] = report;
        form["HiddenField_insp_seq_no_init"] = insp;
        // Road and house fields are posted empty so the site, report and visit numbers alone carry
        // the choice.
        form["HiddenField_road_code"] = "";
        form["HiddenField_house_no_1"] = "";
        form["HiddenField_house_no_2"] = "";
        // The button's value is taken from the rendered page and HTML-decoded so the posted value
        // matches the button text, which is how WebForms tells which button raised the post.
        form["Button_Select"] = WebUtility.HtmlDecode(Regex.Match(start, "name=\"Button_Select\" value=\"([^\"]*)\"").Groups[1].Value);
        html = browser.Post("Rotte_start.aspx", form);
        // If the selection did not redirect to the address page, the callbacks that follow would
        // be sent to the wrong page.
        Assert.Equal("/Address.aspx", browser.LastUrl);
        // The page runs GetSite on load, so the first reply a test sees is the same field list the
        // page would show.
        return Call("GetSite:").Split('\t');
    }

    private string Call(string argument)
    {
        // Every callback goes against the HTML captured by Open, so state the page keeps between
        // callbacks (the chosen report or visit) carries from one Call to the next.
        return browser.CallbackOn("Address.aspx", html, argument);
    }

    private static string Join(params string[] values)
    {
        // Callbacks split their arguments on tabs, so argument lists are built the same way.
        return string.Join("\t", values);
    }

    [Fact]
    public void OpeningASiteShowsItAndItsNewestReportAndVisit()
    {
        // Two reports on one site: only the newer one gets the two visits, and the page is
        // expected to open on that report and its later visit.
        Site(2001);
        Report(2001, 2001, "2024-03-01", "0", "Rotter i kælder");
        Report(2002, 2001, "2024-05-02", "0", "Rotter ved skur");
        Visit(2001, 2002, "2024-05-03", "Første besøg");
        Visit(2002, 2002, "2024-05-10", "Andet besøg");
        // A combat, an exam and a note hang on the newest visit and report so the combat list,
        // exam list and notes field are not empty.
        site.Exec("INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, type_trap) VALUES (2001, 2002, '01', 0.5, '1', '01')");
        site.Exec("INSERT INTO ver_exam (insp_seq_no, exam_type_id) VALUES (2002, '01')");
        // The note holds markup so the test can check that the page escapes it instead of
        // rendering it.
        site.Exec("INSERT INTO ver_report_note (report_seq_no, note_date, note, note_title_seq_no) VALUES (2002, '2024-05-04', 'Ring <b>igen</b>', 1)");
        string[] f = Open(2001, "", "");
        Assert.Contains("Anmeldelser", html);
        Assert.Contains("<div id=\"div_init\" style=\"display:inline;\">test</div>", html);

        // SITE(14), REPORT list + 18 fields + notes (14-33), INSPEC list + 17 fields + combat + exam lists (34-53).
        Assert.Equal(54, f.Length);
        // Picks the address, postal code, the city looked up from it, district, the zone shown as
        // text, and two later site fields.
        Assert.Equal(new[] { "Rottevej 2001", "8000", "Aarhus C", "01", "Byzone", "Nej", "2" }, new[] { f[0], f[2], f[3], f[5], f[7], f[12], f[13] });
        // Field 14 is the report list; each row's click calls GetReport with its report number.
        Assert.Contains("recordMark\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, 'recordMark')\" onclick=\"if(!windowopen()){GetReport('2002');}", f[14]);
        Assert.Equal(new[] { "2002", "02-05-2024", "09:30", "Rotter ved skur" }, new[] { f[15], f[16], f[17], f[22] });
        Assert.Contains("04-05-2024:</div><div style=\"padding-bottom:2px;\">Ring &lt;b&gt;igen&lt;/b&gt;</div>", f[33]);   // a note shows as text
        Assert.Equal(new[] { "2002", "10-05-2024", "Andet besøg" }, new[] { f[35], f[36], f[47] });
        Assert.Contains("Difenacoum, pasta", f[52]);
        Assert.Contains("GetExam('01')", f[53]);

        // Another report: no visits, so no visit part.
        f = Call("GetReport:2001").Split('\t');
        // A report with no visits answers with the report list, 18 fields and the notes: 1 + 18 +
        // 1 = 20.
        Assert.Equal(20, f.Length);
        Assert.Equal("Rotter i kælder", f[8]);
        // After GetReport chooses a report without visits, the visit list comes back empty.
        Assert.Equal("", Call("GetInspecList:ver_inspec.comments"));
        string sorted = Call("GetReportList:ver_report.comments");
        // Sorted on comments ascending, "Rotter i kælder" comes before "Rotter ved skur" because i
        // sorts before v.
        Assert.True(sorted.IndexOf("Rotter i kælder") < sorted.IndexOf("Rotter ved skur"));
        // An ordering argument carrying a second statement gets the reply ERROR.
        Assert.Equal("ERROR", Call("GetReportList:1; DELETE FROM ver_report"));

        // Back to the main page.
        Assert.Contains("<a href=\"Rotte_start.aspx\">Tilbage til hovedsiden</a>", html);
        browser.Get("Rotte_start.aspx");
        Assert.Equal("/Rotte_start.aspx", browser.LastUrl);
    }

    [Fact]
    public void SavingTheSiteStoresDistrictFirmUseAndPropertyType()
    {
        Site(2010);
        Open(2010, "", "");
        // Four tab-separated values: district, firm, food use and an empty property type.
        string[] f = Call("GetSaveSite:" + Join("02", "02", "02", "")).Split('\t');
        Assert.Equal(new[] { "02", "02", "02", "" }, new[] { f[5], f[6], f[10], f[13] });
        // The empty property type is stored as NULL, and the row is stamped changed_by WEB.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM rat_site WHERE site_seq_no = 2010 AND rat_district = '02' AND ver_firm = '02' AND food_use = '02' AND rh_Ejendomstype_Id IS NULL AND changed_by = 'WEB'"));
    }

    [Fact]
    public void AReportIsCreatedEditedAndClosedOnlyWhenItValidates()
    {
        Site(2020);
        Open(2020, "", "");
        // Builds the 17-field GetSaveReport argument; only the date, create/update mode and closed
        // flag vary.
        Func<string, string, string, string> saveOn = (date, how, closed) => Call("GetSaveReport:"
            + Join(how, date, "10:15", "test", "n", closed, "01", "02", "Rotter på grunden", "Grethe Nabo", "11223344", "", "g@example.dk", "1", "test", "15-01-2025", "01"));
        Func<string, string, string> save = (how, closed) => saveOn(Today, how, closed);

        // A date that does not exist is refused by the database, as by SQL Server.
        Assert.Equal("ERROR: Unable to create/update report!", saveOn("31-02-2026", "create", "0"));
        // The refused create leaves no report row behind.
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM ver_report WHERE site_seq_no = 2020"));

        // Creating a report already closed is refused with a message instead of being stored.
        Assert.StartsWith("INFORMATION:\nDu forsøger at oprette en anmeldelse og afslutte den samtidigt.", save("create", "1"));
        string[] f = save("create", "0").Split('\t');
        // The reply's second field is the new report number, which later checks and the seeded
        // visit use.
        string report = f[1];
        Assert.Equal(new[] { Today, "10:15", "n", "0", "Grethe Nabo", "", "15-01-2025", "01" }, new[] { f[2], f[3], f[4], f[5], f[9], f[11], f[16], f[17] });
        // The new report takes the site's road code, which Site set to the site number.
        Assert.Equal("2020", Value("SELECT road_code FROM ver_report WHERE report_seq_no = @p0", report));

        // Closing runs the RH validation; nothing is stored when it fails.
        Assert.Equal("INFORMATION:\nDu forsøger at afslutte en anmeldelse hvor valideringen af data fejlede og derfor ikke kan indberettes til den fællesoffentlige rottedatabase.\nDine ændringer er ikke blevet gemt!\n\nValideringsfejl:\n* Der er ingen udførte besøg tilknyttet anmeldelsen. Der skal være min. ét.",
            save("update", "1"));
        // The failed close left the stored report open.
        Assert.Equal("0", Value("SELECT closed FROM ver_report WHERE report_seq_no = @p0", report));

        // Dated today in the database's year-month-day form; together with the combat and exam
        // below, this visit lets validation pass.
        Visit(2020, int.Parse(report), DateTime.Now.ToString("yyyy-MM-dd"), "Rottefri");
        site.Exec("INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, type_trap) VALUES (2020, 2020, '01', 0.5, '1', '01')");
        site.Exec("INSERT INTO ver_exam (insp_seq_no, exam_type_id) VALUES (2020, '01')");
        f = save("update", "1").Split('\t');
        // Closing sets the closed flag and fills field 18 with today's date.
        Assert.Equal(new[] { "1", Today }, new[] { f[5], f[18] });
        // A closed report gets the ext_id "Not set".
        Assert.Equal("Not set", Value("SELECT ext_id FROM ver_report WHERE report_seq_no = @p0", report));
        // Exactly one queue item for the report is queued to ROTTEH on closing.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM sfc_queueitem WHERE commandobjectid = @p0 AND queueserverid = 'ROTTEH'", report));
        // Once closed, any further update is refused.
        Assert.StartsWith("INFORMATION:\nDu forsøger at redigere en anmeldelse der er afsluttet.", save("update", "1"));
    }

    [Fact]
    public void AVisitIsSavedAndASewerDefectOrAWantedEnforcementSendsItsMail()
    {
        Site(2030);
        Report(2030, 2030, "2024-06-01", "0", "Rotter");
        Open(2030, "2030", "");
        // Builds the 23-field GetSaveInspec argument. The last three fields ask for a follow-up
        // visit and give its date and time.
        Func<string, string, string, string, string, string, string> save = (how, time, enforce, sewer, comments, followUp) =>
            Call("GetSaveInspec:" + Join(how, "03-06-2024", time, "1", "1", "11", "01", "01", "test", "0",
                enforce, sewer, comments, "01", "1", "", "", "", "", "", followUp, "10-06-2024", "09:00"));
        // Mail files already present are noted so only mails written by this save are counted.
        string[] before = Directory.GetFiles(site.MailFolder, "*.eml");

        string[] f = save("create", "08:00", "1", "P", "Hul i kloakrør", "1").Split('\t');
        Assert.Equal(new[] { "03-06-2024", "08:00", "1", "1", "P", "Hul i kloakrør" }, new[] { f[2], f[3], f[4], f[5], f[12], f[13] });
        // Both the entered visit and the follow-up visit exist.
        Assert.Equal(new[] { "2024-06-03", "2024-06-10" }, site.Query("SELECT inspec_date FROM ver_inspec WHERE report_seq_no = 2030 ORDER BY inspec_date").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString().Substring(0, 10)));
        // Only new mails naming this site's address count, since other tests write to the same
        // folder.
        string[] mails = Directory.GetFiles(site.MailFolder, "*.eml").Except(before).Select(File.ReadAllText).Where(m => m.Contains("Rottevej 2030")).ToArray();
        // Three mails: one for the wanted enforcement and two for the sewer defect, each with its
        // own recipient.
        Assert.Equal(3, mails.Length);
        Assert.Equal(new[] { "To: kloak@kommune.example", "To: miljoe@kommune.example", "To: teknik@kommune.example" }, mails.Select(m => Regex.Match(m, "^To: .*$", RegexOptions.Multiline).Value.Trim()).OrderBy(t => t));
        // The body carries HTML entities for the Danish letters, so the test matches those
        // entities.
        Assert.Equal(2, mails.Count(m => m.Contains("Subject: Kloakfejl registreret ved rottebesoeg") && m.Contains("Kloakfejl: Ja, privat") && m.Contains("Bes&oslash;gsdato: 03-06-2024")));
        Assert.Single(mails, m => m.Contains("Subject: Paabud oensket efter rottebesoeg") && m.Contains("P&aring;bud &oslash;nsket: Ja"));

        // An edit without a sewer defect value keeps the comments; a time typed with spaces around it saves without them.
        f = save("update", " 08:30 ", "0", "", "Rottespor ved trappen", "0").Split('\t');
        Assert.Equal(new[] { "08:30", "Rottespor ved trappen" }, new[] { f[3], f[13] });
        Assert.Equal("Rottespor ved trappen", Value("SELECT comments FROM ver_inspec WHERE insp_seq_no = @p0", f[1]));
    }

    [Fact]
    public void ACombatAndAnExamAreSavedAndARepeatedExamTypeIsRefused()
    {
        Site(2040);
        Report(2040, 2040, "2024-06-01", "0", "Rotter");
        Visit(2040, 2040, "2024-06-02", "Besøg");
        Open(2040, "2040", "2040");
        // The amount is given with a decimal comma; the reply is the combat list, showing the
        // product name.
        Assert.Contains("Bromadiolon, korn", Call("GetSaveCombat:" + Join("create", "02", "1,5", "1", "3", "01", "", "Ved skuret")));
        string combat = Value("SELECT combat_seq_no FROM ver_combat WHERE insp_seq_no = 2040").ToString();
        // GetCombat echoes the fields as they were saved, the comma amount included.
        Assert.Equal(Join(combat, "02", "1,5", "1", "3", "01", "", "Ved skuret"), Call("GetCombat:" + combat));
        Assert.Contains("Slagfælde", Call("GetSaveCombat:" + Join("update", "02", "2", "0", "", "02", "4", "")));
        // An amount that is not a number fails the save with this message.
        Assert.Equal("ERROR: Unable to create/update inspec!", Call("GetSaveCombat:" + Join("update", "02", "to kilo", "0", "", "02", "4", "")));
        // The failed update left the combat as the previous update stored it.
        Assert.Equal(Join(combat, "02", "2", "0", "", "02", "4", ""), Call("GetCombat:" + combat));

        Assert.Contains("Røgprøve", Call("GetSaveExam:" + Join("create", "01")));
        // A second exam of the same type on one visit is refused.
        Assert.Equal("ERROR: Undersøgelse eksisterer allerede!", Call("GetSaveExam:" + Join("create", "01")));
        Assert.Equal("01", Call("GetExam:01"));
        // Updating the current exam to another type replaces it, so the old type no longer shows
        // in the list.
        string exams = Call("GetSaveExam:" + Join("update", "02"));
        Assert.Contains("TV-inspektion af kloak", exams);
        Assert.DoesNotContain("Røgprøve", exams);
    }

    [Fact]
    public void AClosedReportReopensOnlyWithinTheAllowedDays()
    {
        Site(2050);
        // The older report was created long enough ago that it may not be reopened; the second was
        // created two days ago.
        Report(2050, 2050, "2024-01-10", "1", "Gammel");
        Report(2051, 2050, DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"), "1", "Ny");
        site.Exec("UPDATE ver_report SET closed_date = '2024-02-01' WHERE report_seq_no IN (2050, 2051)");
        Open(2050, "2050", "");
        Assert.Equal("INFORMATION:\nDet er ikke tilladt at genåbne afsluttede anmeldelser mere end 30 dage efter at anmeldelsen er oprettet.",
            Call("GetReopenReport:"));
        // While the chosen report is closed, a new visit on it is refused, and the report stays
        // closed.
        Assert.StartsWith("INFORMATION:\nDu forsøger at oprette et besøg til en anmeldelse der er afsluttet.",
            Call("GetSaveInspec:" + Join("create", Today, "", "1", "1", "11", "", "", "", "0", "0", "N", "", "", "0", "", "", "", "", "", "0", "", "")));
        Assert.Equal("1", Value("SELECT closed FROM ver_report WHERE report_seq_no = 2050"));

        // The reply is not needed; the call only makes the newer report the page's current one.
        Call("GetReport:2051");
        string[] f = Call("GetReopenReport:").Split('\t');
        // Reopening clears the closed flag and the closed-date field in the reply, and clears
        // closed_date in the row.
        Assert.Equal(new[] { "2051", "0", "" }, new[] { f[1], f[5], f[18] });
        Assert.Null(Value("SELECT closed_date FROM ver_report WHERE report_seq_no = 2051"));
    }

    [Fact]
    public void PrintingTheReportOpensPrintAspxForTheChosenReport()
    {
        Site(2060);
        Report(2060, 2060, "2024-06-01", "0", "Rotter");
        Open(2060, "2060", "");
        Assert.Equal("Hello from print", Call("GetPrint:all"));
        // The page opens Print.aspx in a new window from its print buttons.
        Assert.Contains("window.open('Print.aspx'", html);
        Assert.Contains("onclick=\"PrintReport('inspec')\"", html);
    }
}
