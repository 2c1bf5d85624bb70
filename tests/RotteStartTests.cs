/*
 * Tests the main page Rotte_start.aspx through a logged-in Browser, mostly by callbacks. A
 * callback's argument is a command name, a colon and tab-separated fields; the answer is
 * tab-separated, usually a header and then list HTML. xUnit builds a new instance for each test,
 * so the constructor seeds the Data rows before every test and Dispose deletes them after it.
 * Helpers build the GetList argument and read checkbox ids, element text and input values out of
 * markup, and the tests compare those with expected strings and with database rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main page Rotte_start.aspx: lists, assigning, quick visit, print, opening an address, map.</summary>
[Collection("site")]
public class RotteStartTests : IDisposable
{
    private const string Page = "Rotte_start.aspx";
    /// <summary>
    /// Newest report first; styles 102 and 108 make the text sort in date and time order.
    /// </summary>
    private const string ByDate = "CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC";
    private readonly SiteFixture site;

    // One site (district 1000, firm 01, byzone) with four reports:
    // 1001 open, unassigned, no visits; 1002 open, mine, alarm site type, planned visit 1001;
    // 1003 closed, executed visit 1002; 1004 open, unassigned, printed, planned visit 1003.
    // Two addresses on road 1001: no. 1 (the site) and no. 3B (no site).
    private static readonly string[] Data =
    {
        "INSERT INTO ver_login (userid, password, active, namefirm, rh_Bekaempelsesudfoerende_Id) VALUES ('u1000', 'p1000', '1', 'Rotte Testbruger', 1)",
        "INSERT INTO rat_district (code, name) VALUES ('1000', 'Distrikt 1000')",
        "INSERT INTO road_codes (road_code, road_name_1) VALUES ('1001', 'Rottestien')",
        "INSERT INTO site (site_seq_no, site_name, site_address, postal_codes_id, site_type_id, road_code, house_no_1, eejdnr) VALUES (1001, 'Rottestien 1', 'Rottestien 1', '8000', 'rotter', '1001', 1, 1001)",
        "INSERT INTO rat_site (site_seq_no, rat_district, ver_firm, bbr_zone, rh_Ejendomstype_Id) VALUES (1001, '1000', '01', '1', 2)",
        "INSERT INTO addr_entry (road_code, road_name, house_no_1, eejdnr, site_name, site_address, postal_codes_id) VALUES ('1001', 'Rottestien', 1, '1001', 'Rottestien 1', 'Rottestien 1', '8000')",
        "INSERT INTO addr_entry (road_code, road_name, house_no_1, house_no_2, eejdnr, site_name, site_address, postal_codes_id) VALUES ('1001', 'Rottestien', 3, 'B', '1003', 'Rottestien 3B', 'Rottestien 3B', '8000')",
        "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, closed, site_type_id, name, responsible_userid) VALUES (1001, 1001, '1991-03-01', '1991-03-01 10:00', '0', '01', 'Anna', NULL)",
        "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, closed, site_type_id, name, responsible_userid) VALUES (1002, 1001, '1991-03-02', '1991-03-02 10:00', '0', '02', 'Bent', 'u1000')",
        "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, closed, site_type_id, name, responsible_userid) VALUES (1003, 1001, '1991-03-03', '1991-03-03 10:00', '1', '01', 'Carl', 'u1000')",
        "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, closed, site_type_id, name, responsible_userid, report_printed_date) VALUES (1004, 1001, '1991-03-04', '1991-03-04 10:00', '0', '01', 'Dora', NULL, '1991-03-05')",
        "INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, inspec_time, executed) VALUES (1001, 1002, '1991-04-01', '1991-04-01 09:00', '0')",
        "INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, inspec_time, executed) VALUES (1002, 1003, '1991-04-02', '1991-04-02 09:00', '1')",
        "INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, inspec_time, executed) VALUES (1003, 1004, '1991-04-03', '1991-04-03 09:00', '0')",
    };

    public RotteStartTests(SiteFixture site)
    {
        this.site = site;
        foreach (string sql in Data)
        {
            site.Exec(sql);
        }
    }

    public void Dispose()
    {
        // The subquery reads ver_inspec, so the exam and combat rows must go before the visits are
        // deleted, or it would find nothing.
        string visits = "(SELECT insp_seq_no FROM ver_inspec WHERE report_seq_no BETWEEN 1000 AND 1999)";
        site.Exec("DELETE FROM ver_exam WHERE insp_seq_no IN " + visits);
        site.Exec("DELETE FROM ver_combat WHERE insp_seq_no IN " + visits);
        site.Exec("DELETE FROM ver_inspec WHERE report_seq_no BETWEEN 1000 AND 1999");
        site.Exec("DELETE FROM ver_report WHERE report_seq_no BETWEEN 1000 AND 1999");
        // Every report, including the bulk rows one test adds, lies in 1000 to 1999 and is deleted
        // just above.
        site.Exec("DELETE FROM site WHERE site_seq_no BETWEEN 1000 AND 1999");
        site.Exec("DELETE FROM rat_site WHERE site_seq_no BETWEEN 1000 AND 1999");
        site.Exec("DELETE FROM addr_entry WHERE road_code BETWEEN '1000' AND '1999'");
        site.Exec("DELETE FROM road_codes WHERE road_code BETWEEN '1000' AND '1999'");
        site.Exec("DELETE FROM rat_district WHERE code = '1000'");
        site.Exec("DELETE FROM ver_login WHERE userid = 'u1000'");
    }

    /// <summary>
    /// Posts the test login form directly with an empty view state; each named setting is posted as
    /// "true". The login must land on the main page or the test stops here.
    /// </summary>
    private Browser LoginAs(params string[] settings)
    {
        Browser browser = new Browser(site);
        Dictionary<string, string> form = new Dictionary<string, string> {
            { "__VIEWSTATE", "" }, { "tb_username", "u1000" }, { "tb_password", "p1000" }, { "btn_login", "Log på" }, { "rh", "false" } };
        foreach (string setting in settings)
        {
            form[setting] = "true";
        }
        browser.Post("TestLogin.aspx", form);
        Assert.Equal("/" + Page, browser.LastUrl);
        return browser;
    }

    /// <summary>The 12 GetList fields: list, order, address filters [2..5], then dates, district, firm, zone, show all.</summary>
    private static string List(string name, string orderBy, string zone = "Alle", string showAll = "0", string firm = "Alle", string address = "")
    {
        // Postal code 8000, a date range covering the seeded year and district 1000 are fixed. For
        // example, List("Mine anmeldelser", ByDate) ends with "Alle\tAlle\t0" for firm, zone and
        // show all.
        return "GetList:" + string.Join("\t", name, orderBy, "Alle", "Alle", "8000", address, "01-01-1991", "31-12-1991", "1000", firm, zone, showAll);
    }

    private static string Ids(string listHtml)
    {
        // Captures the report seq no and, when present, the visit part, so
        // CheckBox_0#1001#1002#1001 gives "1002#1001"; results are joined with spaces in page
        // order.
        return string.Join(" ", Regex.Matches(listHtml, "id=\"CheckBox_\\d+#\\d+#(\\d+)(#\\d+)?\"").Cast<Match>().Select(m => m.Groups[1].Value + m.Groups[2].Value));
    }

    private static string Text(string html, string id)
    {
        // Takes the text of the element with that id up to the first '<'; empty when there is no
        // such element.
        return Regex.Match(html, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value;
    }

    private static string Value(string html, string id)
    {
        // Finds the input tag first and then its value attribute, so attribute order does not
        // matter; empty when either is missing.
        return Regex.Match(Regex.Match(html, "<input[^>]* id=\"" + id + "\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value;
    }

    [Fact]
    public void FirstLoadFillsTheListsShowsTheSplashCountsAndRestoresTheLastList()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // An unexecuted visit dated today on report 1002, the one assigned to u1000, so the "mine"
        // count is 1.
        site.Exec("INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, executed) VALUES (1004, 1002, @p0, '0')", today);
        string html = LoginAs("splash").Get(Page);
        Assert.Contains("<option value=\"1000\">Distrikt 1000</option>", html);
        Assert.Contains("<option value=\"01\">Difenacoum, pasta</option>", html);
        Assert.Contains("<option selected=\"selected\" value=\"u1000\">u1000 - Rotte Testbruger</option>", html);
        // With no stored list, the date filter starts at the first of January of the current year.
        Assert.Equal("01-01-" + DateTime.Now.Year, Value(html, "TextBox_DateFrom"));
        Assert.Equal("true", Value(html, "HiddenField_ShowPlannedVisitsSplashEnabled"));
        Assert.Equal("1", Text(html, "div_plannedVisitsMine"));
        // Other rows in the shared database also count, so only the change in these two numbers is
        // checked.
        int notDistributed = int.Parse(Text(html, "div_plannedVisitsNotDistributed")), all = int.Parse(Text(html, "div_plannedVisitsAll"));

        // A visit today on the unassigned report 1004 raises the not-distributed and all counts by
        // one but leaves "mine" at 1.
        site.Exec("INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, executed) VALUES (1005, 1004, @p0, '0')", today);
        Browser browser = LoginAs("splash");
        html = browser.Get(Page);
        Assert.Equal("1", Text(html, "div_plannedVisitsMine"));
        Assert.Equal(notDistributed + 1, int.Parse(Text(html, "div_plannedVisitsNotDistributed")));
        Assert.Equal(all + 1, int.Parse(Text(html, "div_plannedVisitsAll")));

        // After this list callback, loading the page again restores the list with its district,
        // zone, dates and show-all box, and no longer enables the splash.
        browser.Callback(Page, List("Akutte anmeldelser", ByDate, "b", "1"));
        html = browser.Get(Page);
        Assert.Equal("Akutte anmeldelser (1 af 1)", Text(html, "panelHeadText_Anmeldelse"));
        Assert.Contains("id=\"CheckBox_0#1001#1002\"", html);
        Assert.Contains("<option selected=\"selected\" value=\"1000\">Distrikt 1000</option>", html);
        Assert.Contains("<option selected=\"selected\" value=\"b\">Byzone</option>", html);
        Assert.Equal("01-01-1991", Value(html, "TextBox_DateFrom"));
        Assert.Matches("id=\"CheckBox_ShowAll\" type=\"checkbox\" name=\"CheckBox_ShowAll\" checked=\"checked\"", html);
        Assert.Equal("", Value(html, "HiddenField_ShowPlannedVisitsSplashEnabled"));
    }

    [Fact]
    public void EachListShowsItsRowsUnderTheFiltersAndSortsByTheClickedHeader()
    {
        Browser browser = LoginAs();
        string visits = "CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC";
        // Each row gives a list name, its order-by text and the expected ids in order; visit lists
        // give report#visit.
        string[,] lists =
        {
            { "Uafsluttede anmeldelser", ByDate, "1004 1002 1001" },
            { "Afsluttede anmeldelser", ByDate, "1003" },
            { "Nye anmeldelser", ByDate, "1001" },
            { "Anmeldelser med planlagte besøg", ByDate, "1004 1002" },
            { "Akutte anmeldelser", "CONVERT(VARCHAR, ver_report.report_date, 102), CONVERT(VARCHAR, ver_report.report_time, 108)", "1002" },
            { "Ufordelte anmeldelser", ByDate, "1004 1001" },
            { "Mine anmeldelser", ByDate, "1002" },
            { "Planlagte besøg", visits, "1002#1001 1004#1003" },
            { "Mine planlagte besøg", visits, "1002#1001" },
            { "Ufordelte planlagte besøg", visits, "1004#1003" },
            { "Udførte besøg", visits, "1003#1002" },
        };
        for (int i = 0; i < lists.GetLength(0); i++)
        {
            // Splits only at the first tab, so the header is separated from all of the list HTML.
            string[] answer = browser.Callback(Page, List(lists[i, 0], lists[i, 1], "b")).Split(new[] { '\t' }, 2);
            int n = lists[i, 2].Split(' ').Length;
            // Header "name (shown af total)"; every list here is under the cap, so both numbers
            // are the same.
            Assert.Equal(lists[i, 0] + " (" + n + " af " + n + ")", answer[0]);
            Assert.Equal(lists[i, 2], Ids(answer[1]));
        }
        // Report numbers are shown with a dot as thousands separator.
        Assert.Contains("Anmeld.nr.: 1.004", browser.Callback(Page, List("Uafsluttede anmeldelser", ByDate)));
        // Sorting by the report's name gives ascending report numbers, since the seeded names rise
        // with them.
        Assert.Equal("1001 1002 1004", Ids(browser.Callback(Page, List("Uafsluttede anmeldelser", "ver_report.name"))));

        // Two addresses with four reports. The address that has a site calls TransferExisting with
        // empty house fields; the one without a site calls TransferNew with its road and house
        // numbers.
        string addresses = browser.Callback(Page, List("Adresse", "addr.road_name, addr.house_no_1, addr.house_no_2", address: "Rottestien"));
        Assert.StartsWith("Adresse (2 med 4 anmeldelser)\t", addresses);
        Assert.Contains("TransferExisting('1001', '', '')", addresses);
        Assert.Contains("TransferNew('1001', '3', 'B')", addresses);

        // The site lies in zone 1 with firm 01, so zone "l" and firm "Ingen" each leave the list
        // empty with the "Intet resultat!" text.
        Assert.Equal("Uafsluttede anmeldelser (0 af 0)\tIntet resultat!", browser.Callback(Page, List("Uafsluttede anmeldelser", ByDate, "l")));
        Assert.Equal("Uafsluttede anmeldelser (0 af 0)\tIntet resultat!", browser.Callback(Page, List("Uafsluttede anmeldelser", ByDate, firm: "Ingen")));

        string html = browser.Get(Page); // a page state before the long list, whose view state would be too long to post
        // The recursive CTE adds reports 1010 to 1157, that is 148 rows, which with the three open
        // seeded reports makes 151.
        site.Exec("WITH RECURSIVE n(i) AS (SELECT 1010 UNION ALL SELECT i + 1 FROM n WHERE i < 1157) " +
                  "INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, closed, site_type_id) SELECT i, 1001, '1991-01-02', '0', '01' FROM n");
        // Without show all the list stops at 150 rows while the header still gives the total of
        // 151.
        Assert.StartsWith("Uafsluttede anmeldelser (150 af 151)\t", browser.CallbackOn(Page, html, List("Uafsluttede anmeldelser", ByDate)));
        Assert.StartsWith("Uafsluttede anmeldelser (151 af 151)\t", browser.CallbackOn(Page, html, List("Uafsluttede anmeldelser", ByDate, showAll: "1")));
    }

    [Fact]
    public void CheckedReportsAreAssignedToMeToTheChosenUserOrToNoneButNotWhenOneIsClosed()
    {
        Browser browser = LoginAs();
        browser.Callback(Page, List("Uafsluttede anmeldelser", ByDate));
        // The answer is a message, then the refreshed list header and rows; the assigned reports
        // are stamped changed_by WEB.
        string answer = browser.Callback(Page, "GetAssignToMe:\tCheckBox_0#1001#1004\tCheckBox_2#1001#1001");
        Assert.StartsWith("Anmeldelserne blev tildelt til dig.\tUafsluttede anmeldelser (3 af 3)\t", answer);
        Assert.Equal(2L, site.Scalar("SELECT COUNT(*) FROM ver_report WHERE report_seq_no IN (1001, 1004) AND responsible_userid = 'u1000' AND changed_by = 'WEB'"));

        Assert.StartsWith("Uafsluttede anmeldelser (3 af 3)\t", browser.Callback(Page, "GetAssignTo:test\tCheckBox_0#1001#1004"));
        Assert.Equal("test", site.Scalar("SELECT responsible_userid FROM ver_report WHERE report_seq_no = 1004"));
        // "Ingen" as the user clears the responsible user.
        browser.Callback(Page, "GetAssignTo:Ingen\tCheckBox_0#1001#1004\tCheckBox_1#1001#1002");
        Assert.Equal(0L, site.Scalar("SELECT COUNT(responsible_userid) FROM ver_report WHERE report_seq_no IN (1002, 1004)"));

        // Report 1003 is closed, so the whole request is refused and open report 1001 keeps u1000
        // as well.
        Assert.Equal("ERROR: 1 af de valgte anmeldelser er afsluttet og ansvarlig kan derfor ikke ændres!",
            browser.Callback(Page, "GetAssignTo:test\tCheckBox_0#1001#1001\tCheckBox_1#1001#1003"));
        Assert.Equal("u1000", site.Scalar("SELECT responsible_userid FROM ver_report WHERE report_seq_no = 1001"));
    }

    private static string Visit(string sewerDefect, string amount, string exam, string close, string estateType = "2")
    {
        // Only the sewer defect, amount, exam, close flag and property type vary; the other fields
        // are fixed.
        return "GetSaveQuickInspection:" + string.Join("\t", "17-05-1991", "u1000", "1", "01", "01", sewerDefect, "01", amount, "01", "2", exam, close, "01", "1", "Kvik besøg", "", "", estateType);
    }

    [Fact]
    public void AQuickVisitIsSavedWithCombatExamClosingPrintResetAndSewerDefectMail()
    {
        Browser browser = LoginAs("resetPrintOnNewVisit");
        browser.Callback(Page, List("Uafsluttede anmeldelser", ByDate));
        // The initialize answer gives the report, today's date, the user and two more fields.
        Assert.Equal("1004\t" + DateTime.Now.ToString("dd-MM-yyyy") + "\tu1000\t1\t2", browser.Callback(Page, "GetInitializeQuickInspection:1001\t1004"));
        // "1x" is not a number, so nothing is saved.
        Assert.Equal("ERROR: Ugyldig talværdi!", browser.Callback(Page, Visit("P", "1x", "01", "1")));

        // A snapshot of the mail folder, so only mails written by this save are counted.
        string[] before = Directory.GetFiles(site.MailFolder, "*.eml");
        Assert.StartsWith("Uafsluttede anmeldelser (2 af 2)\t", browser.Callback(Page, Visit("P", "0,5", "01", "1")));
        // DBNull joins as empty text: the report is closed, assigned to u1000, and the printed
        // date that was set is cleared by the resetPrintOnNewVisit setting.
        Assert.Equal("1|u1000|", string.Join("|", site.Query("SELECT closed, responsible_userid, report_printed_date FROM ver_report WHERE report_seq_no = 1004").Rows[0].ItemArray));
        object visit = site.Scalar("SELECT insp_seq_no FROM ver_inspec WHERE report_seq_no = 1004 AND inspec_date = '1991-05-17' AND executed = '1' AND nobody_home = '0' AND sewer_defect = 'P' AND comments = 'Kvik besøg'");
        Assert.NotNull(visit);
        // "0,5" is read with a comma decimal and stored as 0.5.
        Assert.Equal(0.5, Convert.ToDouble(site.Scalar("SELECT amount FROM ver_combat WHERE insp_seq_no = @p0 AND no_traps_set = 2 AND depot = '0'", visit)));
        Assert.Equal("01", site.Scalar("SELECT exam_type_id FROM ver_exam WHERE insp_seq_no = @p0", visit));
        string[] mails = Directory.GetFiles(site.MailFolder, "*.eml").Except(before).ToArray();
        // Sewer defect "P" sends two mails, each naming the address and visit date.
        Assert.Equal(2, mails.Length);
        Assert.All(mails, mail => Assert.Contains("Adresse: Rottestien 1, 8000 Aarhus C<br />Bes&oslash;gsdato: 17-05-1991", File.ReadAllText(mail)));

        browser.Callback(Page, "GetInitializeQuickInspection:1001\t1001");
        // Sewer defect "N", amount "0", no exam and no closing, with an empty property type.
        Assert.StartsWith("Uafsluttede anmeldelser (2 af 2)\t", browser.Callback(Page, Visit("N", "0", "Ingen", "0", "")));
        Assert.Equal(DBNull.Value, site.Scalar("SELECT rh_Ejendomstype_Id FROM rat_site WHERE site_seq_no = 1001"));   // the empty property type
        visit = site.Scalar("SELECT insp_seq_no FROM ver_inspec WHERE report_seq_no = 1001 AND sewer_defect = 'N'");
        // A combat row is still written with amount 0, while exam "Ingen" writes no exam row.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM ver_combat WHERE insp_seq_no = @p0", visit));
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM ver_exam WHERE insp_seq_no = @p0", visit));
        Assert.Equal("0", site.Scalar("SELECT closed FROM ver_report WHERE report_seq_no = 1001"));
        // The "N" visit sends no further mail.
        Assert.Equal(2 + before.Length, Directory.GetFiles(site.MailFolder, "*.eml").Length);
    }

    [Fact]
    public void ThePageLinksToBothCampaignPagesAndBack()
    {
        string html = LoginAs().Get(Page);
        Assert.Contains("href=\"Kampagne.aspx\"", html);
        Assert.Contains("href=\"Kampagne2.aspx\"", html);
        Assert.Contains("href=\"Default.aspx\"", html);
    }

    [Fact]
    public void TheMapButtonIsHiddenWhileMapsAreOffButGetMapStoresTheSelection()
    {
        Browser browser = LoginAs();
        Assert.Contains("<div id=\"div_Button_DisplayMap\" style=\"display:none;\">", browser.Get(Page));
        // The callback still answers SUCCES, followed by a second field, even though the map
        // button is hidden.
        Assert.Equal("SUCCES\t40", browser.Callback(Page, "GetMap:default\tCheckBox_0#1001#1004"));
    }
}
