/*
 * These tests cover the two campaign pages, each seeding sites numbered from 4000 to 4999 in the
 * shared database. A test signs in, loads a page and drives it with tab-separated callback
 * arguments. The checks are on the site numbers a list shows (read out by Sites), the campaign,
 * report, visit, combat and exam rows, the mails and the export file. The pages keep the last list
 * and the chosen site between callbacks, so tests run GetList, GetCreateCampaign or
 * GetNewCampaignMulti before the calls that act on them. Dispose removes every row tied to the
 * 4000 range, so each test starts without the others' sites.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The campaign pages: Kampagne2.aspx (addresses by colour) and Kampagne.aspx (by year and season).</summary>
[Collection("site")]
public class KampagneTests : IDisposable
{
    private const string Page2 = "Kampagne2.aspx";
    private const string Page1 = "Kampagne.aspx";
    private readonly SiteFixture site;

    public KampagneTests(SiteFixture site)
    {
        this.site = site;
        // xUnit builds the class once per test, so INSERT OR IGNORE lets the shared postal code
        // and road be added again without failing.
        site.Exec("INSERT OR IGNORE INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('4990', 'Kampby')");
        site.Exec("INSERT OR IGNORE INTO road_codes (road_code, road_name_1) VALUES ('4001', 'Kampagnevej')");
    }

    public void Dispose()
    {
        string reports = "(SELECT report_seq_no FROM ver_report WHERE site_seq_no BETWEEN 4000 AND 4999)";
        string visits = "(SELECT insp_seq_no FROM ver_inspec WHERE report_seq_no IN " + reports + ")";
        // Children are deleted before the rows their subqueries select on; once the visits or
        // reports were gone, their exams, combats and visits could no longer be found.
        site.Exec("DELETE FROM ver_exam WHERE insp_seq_no IN " + visits);
        site.Exec("DELETE FROM ver_combat WHERE insp_seq_no IN " + visits);
        site.Exec("DELETE FROM ver_inspec WHERE report_seq_no IN " + reports);
        site.Exec("DELETE FROM ver_report WHERE site_seq_no BETWEEN 4000 AND 4999");
        // These tables are all keyed by site number, so one range delete clears each of them.
        foreach (string table in new[] { "rat_campaign", "rat_secure", "rat_site", "site" })
        {
            site.Exec("DELETE FROM " + table + " WHERE site_seq_no BETWEEN 4000 AND 4999");
        }
    }

    // A site on road 4001 in 4990 Kampby; zone "2" is landzone; type is rh_Ejendomstype_Id (1 lists it in Kampagne2).
    private void Site(int id, string road, int house, string zone = "2", int type = 1, string district = "01")
    {
        // The name is the road plus "gården" and the house number, and the address is the road and
        // house number; road X with house 3 gives "Xgården 3" and "X 3".
        site.Exec("INSERT INTO site (site_seq_no, site_name, site_address, postal_codes_id, road_code, house_no_1, eejdnr, ekomnr) " +
                  "VALUES (@p0, @p1, @p2, '4990', '4001', @p3, @p0, 751)", id, road + "gården " + house, road + " " + house, house);
        // The cast lets ?? pick between a string and DBNull, so a null district is stored as NULL.
        site.Exec("INSERT INTO rat_site (site_seq_no, rat_district, bbr_zone, vermin_disp, rh_Ejendomstype_Id) VALUES (@p0, @p1, @p2, '0', @p3)",
                  id, (object)district ?? DBNull.Value, zone, type);
    }

    private void Visit(int id, string date)
    {
        // The campaign visit number is the site number, so a test can find the visit by either.
        site.Exec("INSERT INTO rat_campaign (camp_seq_no, site_seq_no, visit_date, init, visit_outcome, comments) VALUES (@p0, @p0, @p1, 'AB', '1', 'Tidligere')", id, date);
    }

    private static string Sites(string list)
    {
        // Reads the site numbers out of the list's row clicks in the order listed; rows calling
        // GetNewCampaign('7') then GetExistingCampaign('5') give "7,5".
        return string.Join(",", Regex.Matches(list, @"Get(?:New|Existing)Campaign\('(\d+)'\)").Cast<Match>().Select(m => m.Groups[1].Value));
    }

    private int Mails(string text)
    {
        // Counts every mail file in the folder whose text contains the string, older files
        // included, so each test uses its own road name.
        return Directory.GetFiles(site.MailFolder, "*.eml").Count(f => File.ReadAllText(f).Contains(text));
    }

    /// <summary>
    /// Recomputed on each use, so the expected date follows the clock.
    /// </summary>
    private static string Today { get { return DateTime.Now.ToString("dd-MM-yyyy"); } }

    [Fact]
    public void Kampagne2ListsByColourProtectionAddressAndDistrictAndWritesTheExportList()
    {
        Assert.Contains("ikke registreret", new Browser(site).Get(Page2));   // no user: to the start page

        Site(4101, "Listevej", 1);
        Site(4102, "Listevej", 2);
        // 4103 has no district; 4104's property type keeps it out of the list.
        Site(4103, "Listevej", 3, district: null);
        Site(4104, "Listevej", 4, type: 2);
        // 4102 is visited after the date the list is asked for, and 4103 before it.
        Visit(4102, "2025-11-01");
        Visit(4103, "2020-03-01");
        // An open-ended protection on 4102, shown with the firm name in the list.
        site.Exec("INSERT INTO rat_secure (code, site_seq_no, from_date, to_date) VALUES ('02', 4102, '2020-01-01', NULL)");
        site.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, name, telephone, mobile_phone) VALUES (4101, 4101, '2024-05-01', 'Anders And', '12345678', '87654321')");
        Browser browser = new Browser(site);
        browser.Login();
        string html = browser.Get(Page2);
        Assert.Contains("id=\"div_Button_DisplayMap\" style=\"display:none;\"", html);
        // After the date, the arguments are colour, protection, road, postal code, city prefix,
        // district, a show-all flag and an ordering.
        Func<string, string> list = args => browser.CallbackOn(Page2, html, "GetList:01-10-2025\t" + args);

        string all = list("both\tboth\tListevej\t\t\tAlle\t0\t");
        // 4104 is neither listed nor counted, so three of three.
        Assert.StartsWith("Kampagne adresser (3 af 3)\t", all);
        Assert.Equal("4101,4102,4103", Sites(all));
        // 4102, visited after the list date, is green; 4101 never visited and 4103 visited earlier
        // are red.
        Assert.Contains(">Rød<", all);
        Assert.Contains(">Grøn<", all);
        Assert.Contains("Aldrig besøgt", all);
        Assert.Contains("ShowInfoSikring(this,'Rottefirmaet ApS')", all);
        Assert.Contains("12345678 / 87654321", all);
        // The list is also written to a Latin-1 text file in the fixture's mail folder.
        string export = File.ReadAllText(Path.Combine(site.MailFolder, "tests_liste.txt"), Encoding.GetEncoding("ISO-8859-1"));
        Assert.Contains("\nListevej 1\t4990\tKampby\tRød\t\tAldrig besøgt\tNej\tAnders And\t12345678 / 87654321", export);
        Assert.Contains("\nListevej 2\t4990\tKampby\tGrøn\t", export);
        // The page links to the export under Config/, and the file can be fetched from there.
        Assert.Contains("href=\"Config/tests_liste.txt\"", browser.Get(Page2));
        Assert.Contains("Listevej 3\t4990\tKampby", browser.Get("Config/tests_liste.txt"));

        Assert.Equal("4101,4103", Sites(list("r\tboth\tListevej\t\t\tAlle\t0\t")));
        Assert.Equal("4102", Sites(list("g\tboth\tListevej\t\t\tAlle\t0\t")));
        Assert.Equal("4102", Sites(list("both\ty\tListevej\t\t\tAlle\t0\t")));
        Assert.Equal("4101,4103", Sites(list("both\tn\tListevej\t\t\tAlle\t0\t")));
        // Postal code plus the city prefix "Kampb" and district 01 leave out 4103, which has no
        // district.
        Assert.Equal("4101,4102", Sites(list("both\tboth\tListevej\t4990\tKampb\t01\t0\t")));
        // "Ingen" lists only the site without a district.
        Assert.Equal("4103", Sites(list("both\tboth\tListevej\t\t\tIngen\t0\t")));
        // Descending on protection puts the protected site first.
        Assert.StartsWith("4102,", Sites(list("both\tboth\tListevej\t\t\tAlle\t0\tsikring DESC")));
        // Ascending on visit date lists the never-visited site first, as SQLite sorts NULL first;
        // then the earlier visit and then the later.
        Assert.Equal("4101,4103,4102", Sites(list("both\tboth\tListevej\t\t\tAlle\t0\trat_campaign.visit_date")));
        Assert.Equal("Kampagne adresser (0 af 0)\tIntet resultat!", list("both\tboth\tIngenvej\t\t\tAlle\t0\t"));

        // GetMap takes the ticked checkboxes, each named index#site.
        Assert.Equal("SUCCES\t40", browser.CallbackOn(Page2, html, "GetMap:default\tCheckBox_0#4101\tCheckBox_2#4103"));

        // A recursive CTE inserts sites 4300 to 4450 inclusive, 151 addresses on one road.
        site.Exec("WITH RECURSIVE n(i) AS (SELECT 4300 UNION ALL SELECT i + 1 FROM n WHERE i < 4450) " +
                  "INSERT INTO site (site_seq_no, site_address, postal_codes_id) SELECT i, 'Mængdevej ' || i, '4990' FROM n");
        site.Exec("INSERT INTO rat_site (site_seq_no, vermin_disp, rh_Ejendomstype_Id) SELECT site_seq_no, '0', 1 FROM site WHERE site_seq_no BETWEEN 4300 AND 4450");
        // With the flag at 0 the list stops at 150 of the 151 found; at 1 it shows all 151.
        Assert.StartsWith("Kampagne adresser (150 af 151)\t", list("both\tboth\tMængdevej\t\t\tAlle\t0\t"));
        Assert.StartsWith("Kampagne adresser (151 af 151)\t", list("both\tboth\tMængdevej\t\t\tAlle\t1\t"));
        Assert.Contains("value=\"Mængdevej\"", browser.Get(Page2));   // the last list comes back with the page
    }

    [Fact]
    public void Kampagne2RegistersVisitsOnOneAndOnManyAddressesAndSavesTheQuickVisit()
    {
        Site(4201, "Markvej", 1);
        Site(4202, "Markvej", 2);
        Site(4203, "Markvej", 3);
        Site(4204, "Markvej", 4);
        Browser browser = new Browser(site);
        browser.Login();
        string html = browser.Get(Page2);
        Func<string, string> call = arg => browser.CallbackOn(Page2, html, arg);
        // A list must be run first, since the create replies return the list again.
        Assert.StartsWith("Kampagne adresser (4 af 4)\t", call("GetList:01-10-2025\tboth\tboth\tMarkvej\t\t\tAlle\t0\t"));

        // The reply holds site number, address, postal code, city and the signed-in user.
        Assert.Equal("4201\tMarkvej 1\t4990\tKampby\ttest", call("GetNewCampaign:4201"));
        Assert.Equal("ERROR", call("GetNewCampaign:4999"));
        // The create answers with the refreshed list, ending with the field "\t0".
        string created = call("GetCreateCampaign:4201\t15-11-2025\tKK\t1\tAlt vel");
        Assert.StartsWith("Kampagne adresser (4 af 4)\t", created);
        Assert.EndsWith("\t0", created);
        // The day-month-year input is stored in year-month-day form.
        Assert.Equal(1, Convert.ToInt32(site.Scalar("SELECT count(*) FROM rat_campaign WHERE site_seq_no = 4201 AND visit_date = '2025-11-15' AND init = 'KK' AND visit_outcome = '1' AND comments = 'Alt vel'")));

        // The reply holds the user and how many addresses were ticked.
        Assert.Equal("test\t2", call("GetNewCampaignMulti:\tCheckBox_0#4202\tCheckBox_3#4204"));
        Assert.StartsWith("Kampagne adresser (4 af 4)\t", call("GetCreateCampaignMulti:16-11-2025\tMM\t1\tRunde"));
        Assert.Equal(2, Convert.ToInt32(site.Scalar("SELECT count(*) FROM rat_campaign WHERE site_seq_no IN (4202, 4204) AND visit_date = '2025-11-16' AND init = 'MM' AND comments = 'Runde'")));

        // A create with this outcome answers with further fields for the quick visit form.
        string[] quick = call("GetCreateCampaign:4203\t17-11-2025\tKK\t2\tRotter i laden").Split('\t');
        Assert.Equal(new[] { "1", Today, "test" }, quick.Skip(2));
        // The {0} slot is the combat amount; the rest stays fixed for every save below.
        string save = "GetSaveQuickInspection:17-11-2025\tKK\t1\t01\t01\tP\t01\t{0}\t01\t3\t01\t0\t01\t1\tGift lagt ud\t\t2";
        // An empty amount makes the database update fail with this message.
        Assert.StartsWith("ERROR: Database could not be updated! Error code: ", call(string.Format(save, "")));
        Assert.StartsWith("Kampagne adresser (4 af 4)\t", call(string.Format(save, "2,5")));
        // One row per report with its visit, combat and exam; exactly one is expected for the
        // site.
        var report = site.Query("SELECT r.camp_seq_no, r.comments, r.init, i.sewer_defect, i.comments, CAST(c.amount AS TEXT), c.no_traps_set, c.no_of_depot, e.exam_type_id FROM ver_report r " +
                                "JOIN ver_inspec i ON i.report_seq_no = r.report_seq_no JOIN ver_combat c ON c.insp_seq_no = i.insp_seq_no " +
                                "JOIN ver_exam e ON e.insp_seq_no = i.insp_seq_no WHERE r.site_seq_no = 4203").Rows;
        Assert.Equal(1, report.Count);
        // The quick visit's report points back to the campaign visit created before it.
        Assert.Equal(site.Scalar("SELECT camp_seq_no FROM rat_campaign WHERE site_seq_no = 4203"), report[0][0]);
        // The amount typed with a decimal comma is stored as 2.5.
        Assert.Equal(new object[] { "Rotter i laden", "KK", "P", "Gift lagt ud", "2.5", 3L, 2L, "01" }, report[0].ItemArray.Skip(1));
        Assert.Equal(2, Mails("Markvej 3, 4990 Kampby"));   // one per recipient of setting 07

        // With setting 15 at 'O', the quick visit for 4202 sends no mail. The finally puts back
        // 'UPOB' even when an assert fails, since the database is shared.
        site.Exec("UPDATE web_settings SET settings_value = 'O' WHERE settings_code = '15'");
        try
        {
            call("GetCreateCampaign:4202\t18-11-2025\tKK\t3\t");
            Assert.StartsWith("Kampagne adresser", call(string.Format(save, "1")));
            Assert.Equal(0, Mails("Markvej 2, 4990 Kampby"));
        }
        finally { site.Exec("UPDATE web_settings SET settings_value = 'UPOB' WHERE settings_code = '15'"); }

        // A second browser signs in with RH integration on, so the quick visit is validated before
        // it is saved.
        Browser rh = new Browser(site);
        rh.Login("test", "test", "true");
        string rhHtml = rh.Get(Page2);
        rh.CallbackOn(Page2, rhHtml, "GetList:01-10-2025\tboth\tboth\tMarkvej\t\t\tAlle\t0\t");
        rh.CallbackOn(Page2, rhHtml, "GetCreateCampaign:4204\t19-11-2025\tKK\t3\t");
        // An invalid quick visit is refused with an information message and no report is stored
        // for the site.
        string invalid = rh.CallbackOn(Page2, rhHtml, "GetSaveQuickInspection:19-11-2025\tKK\t1\t01\t01\tN\t01\t0\t01\t\t01\t1\t01\t0\t\t\t");
        Assert.StartsWith("INFORMATION:", invalid);
        Assert.Contains("rottefri", invalid);
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM ver_report WHERE site_seq_no = 4204"));

        // A site with no house number, whose last reporter's name holds an apostrophe.
        Site(4205, "Markvej", 5);
        site.Exec("UPDATE site SET house_no_1 = NULL WHERE site_seq_no = 4205");
        site.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, name) VALUES (4205, 4205, '2024-05-01', 'Kim O''Hara')");
        call("GetCreateCampaign:4205\t20-11-2025\tKK\t2\t");
        // The new site makes five of five in the refreshed list.
        Assert.StartsWith("Kampagne adresser (5 af 5)\t", call(string.Format(save, "1")));
        // The report keeps the missing house number as NULL and has the last reporter's name in
        // parentheses at the end of its name, apostrophe intact.
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM ver_report WHERE site_seq_no = 4205 AND house_no_1 IS NULL AND name LIKE '% (Kim O''Hara)'"));
    }

    [Fact]
    public void KampagneListsByYearAndSeasonVisitedOrNot()
    {
        Assert.Contains("ikke registreret", new Browser(site).Get(Page1));   // no user: to the start page

        Site(4501, "Engvej", 1);
        Site(4502, "Engvej", 2);
        Site(4503, "Engvej", 3);
        // Zone "1" keeps 4504 out of every list below even though it has a spring visit.
        Site(4504, "Engvej", 4, zone: "1");
        Visit(4501, "2024-04-10");
        Visit(4502, "2024-09-01");
        Visit(4504, "2024-04-10");
        // Report 4503 is a second report on site 4502; the lists show a site's report year.
        site.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date) VALUES (4501, 4501, '2023-05-01'), (4502, 4502, '2024-05-01'), (4503, 4502, '2024-06-01'), (4504, 4503, '2023-06-01')");
        Browser browser = new Browser(site);
        browser.Login();
        string html = browser.Get(Page1);
        Assert.Contains("id=\"div_Button_DisplayMap\" style=\"display:none;\"", html);
        Assert.Contains("href=\"Rotte_start.aspx\"", html);
        // The arguments are year, visited flag, season, road, postal code, city prefix and
        // ordering.
        Func<string, string> list = args => browser.CallbackOn(Page1, html, "GetList:" + args);

        // Only 4501 has a spring visit in that year among the listed sites.
        string visited = list("2024\t1\tForår\tEngvej\t\t\t");
        Assert.Equal("4501", Sites(visited));
        Assert.Contains("GetExistingCampaign('4501')", visited);
        Assert.Contains(">2023</div>", visited);
        // Not visited in spring: 4502, whose visit was in autumn, and 4503.
        Assert.Equal("4502,4503", Sites(list("2024\t0\tForår\tEngvej\t\t\t")));
        Assert.Equal("4502", Sites(list("2024\t1\tEfterår\tEngvej\t\t\t")));
        // Without a road, the postal code and city prefix pick the not-visited-in-autumn sites
        // across the whole town.
        Assert.Equal("4501,4503", Sites(list("2024\t0\tEfterår\t\t4990\tKampb\t")));
        // Descending on the sixth column reverses the default order.
        Assert.Equal("4503,4502", Sites(list("2024\t0\tForår\tEngvej\t\t\t6 DESC")));
        Assert.Equal("SUCCES\t40", browser.CallbackOn(Page1, html, "GetMap:default\t100"));

        // A year that does not parse answers with "e" followed by the exception message.
        Assert.Equal("eInput string was not in a correct format.", list("20x5\t0\tForår\tEngvej\t\t\t"));   // the message, no stack trace
        Assert.Equal("Intet resultat!", list("2024\t0\tForår\tIngenvej\t\t\t"));
        // After a list with no result, GetMap has no addresses and answers with an error.
        Assert.StartsWith("ERROR Ingen lokaliteter fremsøgt!", browser.CallbackOn(Page1, html, "GetMap:default\t100"));
        Assert.Contains("value=\"Ingenvej\"", browser.Get(Page1));   // the last list comes back with the page
    }

    [Fact]
    public void KampagneOpensUpdatesAndCreatesVisitsAndSavesTheQuickVisit()
    {
        Site(4601, "Bakkevej", 1);
        Site(4602, "Bakkevej", 2);
        Site(4603, "Bakkevej", 3);
        Visit(4601, "2024-04-10");
        Browser browser = new Browser(site);
        browser.Login();
        string html = browser.Get(Page1);
        Func<string, string> call = arg => browser.CallbackOn(Page1, html, arg);
        Assert.Equal("4601", Sites(call("GetList:2024\t1\tForår\tBakkevej\t\t\t")));

        // Reply: campaign number, site number, address, name, visit date, initials, outcome,
        // postal code, city and comments.
        Assert.Equal("4601\t4601\tBakkevej 1\tBakkevejgården 1\t10-04-2024\tAB\t1\t4990\tKampby\tTidligere", call("GetExistingCampaign:4601\t2024\tForår"));
        // The visit is not in autumn, so no campaign is found for that season.
        Assert.Equal("ERROR", call("GetExistingCampaign:4601\t2024\tEfterår"));
        // The update answers with the list, and reading the visit back shows the new values.
        Assert.Equal("4601", Sites(call("GetUpdateCampaign:4601\t12-05-2024\tCD\t3\tSpor ved stald")));
        Assert.Equal("4601\t4601\tBakkevej 1\tBakkevejgården 1\t12-05-2024\tCD\t3\t4990\tKampby\tSpor ved stald", call("GetExistingCampaign:4601\t2024\tForår"));

        Assert.Equal("4602\tBakkevej 2\tBakkevejgården 2\t4990\tKampby\ttest", call("GetNewCampaign:4602"));
        Assert.Equal("ERROR", call("GetNewCampaign:4999"));
        string created = call("GetCreateCampaign:4602\t02-05-2024\tCD\t1\tOk");
        Assert.EndsWith("\t0", created);
        Assert.Equal("4601,4602", Sites(created));
        // On this page the quick-visit fields start one place earlier than on Kampagne2.
        string[] quick = call("GetCreateCampaign:4603\t03-05-2024\tCD\t2\t").Split('\t');
        Assert.Equal(new[] { "1", Today, "test" }, quick.Skip(1));

        string save = "GetSaveQuickInspection:03-05-2024\tCD\t1\t01\t01\tO\t01\t1,5\t02\t01\t0";
        // Renaming the increment row for ver_combat makes number generation fail; the finally
        // renames it back so the next save and other tests work.
        site.Exec("UPDATE increment SET table_name = 'ver_combat_x' WHERE table_name = 'ver_combat'");
        try { Assert.Equal("ERROR: seq_no for ver_inspec and/or ver_combat could not be generated!", call(save)); }
        finally { site.Exec("UPDATE increment SET table_name = 'ver_combat' WHERE table_name = 'ver_combat_x'"); }
        Assert.Equal("Success", call(save));
        var report = site.Query("SELECT r.report_date, r.init, r.closed, i.sewer_defect, i.nobody_home, c.combat_type_id, CAST(c.amount AS TEXT), c.type_trap, e.exam_type_id FROM ver_report r " +
                                "JOIN ver_inspec i ON i.report_seq_no = r.report_seq_no JOIN ver_combat c ON c.insp_seq_no = i.insp_seq_no " +
                                "JOIN ver_exam e ON e.insp_seq_no = i.insp_seq_no WHERE r.site_seq_no = 4603").Rows;
        Assert.Equal(1, report.Count);
        // The new report is open, nobody_home is off and the comma amount is stored as 1.5.
        Assert.Equal(new object[] { "2024-05-03", "CD", "0", "O", "0", "01", "1.5", "02", "01" }, report[0].ItemArray);
        Assert.Equal(2, Mails("Bakkevej 3, 4990 Kampby"));

        Site(4604, "Bakkevej", 4);
        // Saving a quick visit still works when the site has no house number.
        site.Exec("UPDATE site SET house_no_1 = NULL WHERE site_seq_no = 4604");   // no house number
        call("GetCreateCampaign:4604\t03-05-2024\tCD\t2\t");
        Assert.Equal("Success", call(save));
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM ver_report WHERE site_seq_no = 4604 AND house_no_1 IS NULL"));
    }

    [Fact]
    public void BothCampaignPagesNumberTheirVisitsFromOneCounter()
    {
        Site(4701, "Tællevej", 1);
        Site(4702, "Tællevej", 2);
        Site(4703, "Tællevej", 3);
        Site(4704, "Tællevej", 4);
        Browser browser = new Browser(site);
        browser.Login();
        string html1 = browser.Get(Page1);
        // Both pages take numbers from the rat_campaign counter: last_used 6 gives the next visit
        // 7.
        site.Exec("UPDATE increment SET last_used = 6 WHERE table_name = 'rat_campaign'");
        browser.CallbackOn(Page1, html1, "GetList:2024\t0\tForår\tTællevej\t\t\t");
        browser.CallbackOn(Page1, html1, "GetCreateCampaign:4701\t02-05-2024\tCD\t1\t");
        Assert.Equal(7L, site.Scalar("SELECT camp_seq_no FROM rat_campaign WHERE site_seq_no = 4701"));

        // After the counter is set to 16, the single create and the two multi creates on Kampagne2
        // take 17, 18 and 19.
        site.Exec("UPDATE increment SET last_used = 16 WHERE table_name = 'rat_campaign'");
        string html2 = browser.Get(Page2);
        Func<string, string> call = arg => browser.CallbackOn(Page2, html2, arg);
        call("GetList:01-10-2025\tboth\tboth\tTællevej\t\t\tAlle\t0\t");
        call("GetCreateCampaign:4702\t15-11-2025\tKK\t1\t");
        call("GetNewCampaignMulti:\tCheckBox_2#4703\tCheckBox_3#4704");
        call("GetCreateCampaignMulti:16-11-2025\tMM\t1\t");
        Assert.Equal("7,17,18,19", string.Join(",", site.Query("SELECT camp_seq_no FROM rat_campaign WHERE site_seq_no BETWEEN 4701 AND 4704 ORDER BY site_seq_no").Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
    }

    [Fact]
    public void KampagneSaysItIsNotSupportedWithRhIntegrationOn()
    {
        Browser browser = new Browser(site);
        // Signing in with RH integration on.
        browser.Login("test", "test", "true");
        string html = browser.Get(Page1);
        Assert.Contains("Denne side er ikke understøttet når integrationen til Rottehullet er slået til!", html);
        // The page shows the notice in place of its search form and keeps the link back to the
        // main page.
        Assert.DoesNotContain("id=\"TextBox_Year\"", html);
        Assert.Contains("href=\"Rotte_start.aspx\"", html);
    }
}
