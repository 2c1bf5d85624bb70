/*
 * Drives the running site the way a logged-in user would, and checks both the returned HTML and
 * the database rows the pages wrote. Each test seeds rows through the shared fixture and then acts
 * through a Browser. It either posts the main page's own form or stores a print choice with a
 * callback and then loads Print.aspx. Rows are removed in a finally block, child tables before the
 * tables they point to. The "site" collection makes xUnit run these tests one after another on one
 * shared fixture, so seeded keys must not clash with other tests in that collection.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// NyAdresse.aspx (a site made from an address of the register) and Print.aspx (the chosen reports
/// as print sheets), reached from the main page as a user reaches them.
/// </summary>
[Collection("site")]
public class NyAdressePrintTests
{
    /// <summary>
    /// Shared fixture whose Exec, Scalar and Query reach the same database the pages write to, so
    /// page effects can be checked with SQL.
    /// </summary>
    private readonly SiteFixture site;

    public NyAdressePrintTests(SiteFixture site)
    {
        this.site = site;
    }

    /// <summary>Posts the page's own form back with its button (the value the button shows).</summary>
    private static string PostButton(Browser browser, string page, string html, string button, Dictionary<string, string> fields)
    {
        // Starts from the hidden inputs of the given markup so they go back with the post; the
        // caller's fields then override any of them with the same name.
        Dictionary<string, string> form = Browser.Hidden(html);
        foreach (KeyValuePair<string, string> field in fields) form[field.Key] = field.Value;
        // ASP.NET raises a button's click only when the button's name is among the posted fields,
        // so the name is added with the value read from the markup; if the markup has no such
        // button the value is empty.
        form[button] = Regex.Match(html, "name=\"" + button + "\" value=\"([^\"]*)\"").Groups[1].Value;
        return browser.Post(page, form);
    }

    /// <summary>
    /// Loads the main page fresh on every call and posts Button_Select with the address in hidden
    /// fields. The three seq-no fields are sent empty, so only the road code and house numbers
    /// identify the choice.
    /// </summary>
    private static string SelectAddress(Browser browser, string roadCode, string houseNo1, string houseNo2)
    {
        return PostButton(browser, "Rotte_start.aspx", browser.Get("Rotte_start.aspx"), "Button_Select", new Dictionary<string, string> {
            { "HiddenField_site_seq_no", "" }, { "HiddenField_report_seq_no", "" }, { "HiddenField_insp_seq_no_init", "" },
            { "HiddenField_road_code", roadCode }, { "HiddenField_house_no_1", houseNo1 }, { "HiddenField_house_no_2", houseNo2 } });
    }

    [Fact]
    public void AnAddressWithoutSiteGetsOneSiteInItsDistrictAndOpensIt()
    {
        // Both district ranges are open-ended, so house 4 falls in both; the site is expected in
        // district 02, the range with the later start.
        site.Exec("INSERT INTO rat_district_road_code (rat_district_code, road_code, house_no_from, house_no_to) VALUES ('01', '3101', 1, NULL), ('02', '3101', 2, NULL)");
        // Register row that the created site is checked against: its name, eejdnr, use, x
        // coordinate and land register number reappear in the joined result below.
        site.Exec("INSERT INTO addr_entry (road_code, road_name, house_no_1, house_no_2, ekomnr, eejdnr, site_name, site_address, postal_codes_id, land_reg_no, land_reg_code, bbr_zone, bbr_use, bbr_drain, x_coor, y_coor) "
            + "VALUES ('3101', 'Prøvevej', 4, 'B', 751, '310004', 'Prøvegården', 'Prøvevej 4B', '8000', '31a', '310151', '1', '120', '1', 575300.5, 6223300.25)");
        try
        {
            // SUBSTR from position 8 skips the seven characters of "WROTTE-"; the GLOB keeps only
            // ids with exactly six digits after it, so the cast never meets other text.
            object last = site.Scalar("SELECT MAX(CAST(SUBSTR(site_id, 8) AS INTEGER)) FROM site WHERE site_id GLOB 'WROTTE-[0-9][0-9][0-9][0-9][0-9][0-9]'");
            // With no matching id the MAX is not a long and the count starts from 0, giving
            // WROTTE-000001; a highest number of 41 gives WROTTE-000042.
            string siteId = "WROTTE-" + ((last is long ? (long)last : 0) + 1).ToString("000000");
            Browser browser = new Browser(site);
            browser.Login();

            SelectAddress(browser, "3101", "4", "B");
            Assert.Equal("/Address.aspx", browser.LastUrl);
            // Inner joins, so a row comes back only if site, rat_site, mapsheet and land register
            // rows were all made for the address.
            DataTable made = site.Query("SELECT s.site_seq_no, s.site_id, s.site_name, s.eejdnr, r.rat_district, r.bbr_use, m.mapsheet_id, m.x_coor, l.land_reg_no "
                + "FROM site s JOIN rat_site r ON r.site_seq_no = s.site_seq_no JOIN x_site_mapsheet m ON m.site_seq_no = s.site_seq_no "
                + "JOIN x_site_land_register l ON l.site_seq_no = s.site_seq_no WHERE s.road_code = '3101' AND s.house_no_1 = 4 AND s.house_no_2 = 'B'");
            Assert.Equal(1, made.Rows.Count);
            // Skips the generated seq no. The eejdnr comes back as a long although the register
            // holds it as text, and the x coordinate comes back as a decimal.
            Assert.Equal(new object[] { siteId, "Prøvegården", 310004L, "02", "120", "U01", 575300.5m, "31a" }, made.Rows[0].ItemArray.Skip(1).ToArray());

            // The same address again: the site is reused.
            SelectAddress(browser, "3101", "4", "B");
            Assert.Equal("/Address.aspx", browser.LastUrl);
            // Still one site on the road after the second selection: no duplicate was created.
            Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM site WHERE road_code = '3101'"));

            // A site of the address that has no rat_site row yet: that site gets one.
            site.Exec("INSERT INTO addr_entry (road_code, road_name, house_no_1, ekomnr, eejdnr, site_name, site_address, postal_codes_id, land_reg_no, land_reg_code, x_coor, y_coor) "
                + "VALUES ('3101', 'Prøvevej', 6, 751, '310006', 'Prøvevej 6', 'Prøvevej 6', '8000', '31b', '310151', 575310, 6223310)");
            // A bare site with no site_id and no rat_site row, for the page to complete.
            site.Exec("INSERT INTO site (site_seq_no, site_type_id, road_code, house_no_1, ekomnr) VALUES (3150, 'rotter', '3101', 6, 751)");
            SelectAddress(browser, "3101", "6", "");
            Assert.Equal("/Address.aspx", browser.LastUrl);
            // The existing seq no now joins to a rat_site row, so the site was kept and completed
            // rather than replaced; an empty house_no_2 matches an address without a letter.
            Assert.Equal(3150L, site.Scalar("SELECT s.site_seq_no FROM site s JOIN rat_site r ON r.site_seq_no = s.site_seq_no WHERE s.road_code = '3101' AND s.house_no_1 = 6"));

            // Without an address in the session (it was cleared on the way to Address.aspx).
            Assert.Contains("ERROR: Unintended usage.", browser.Get("NyAdresse.aspx"));
            // The page answers in place with the error; the browser is not sent elsewhere.
            Assert.Equal("/NyAdresse.aspx", browser.LastUrl);
        }
        finally
        {
            // Rows the page made have unknown seq nos, so every delete is keyed on the road code
            // through the site table, dependent tables first.
            site.Exec("DELETE FROM x_site_land_register WHERE site_seq_no IN (SELECT site_seq_no FROM site WHERE road_code = '3101')");
            site.Exec("DELETE FROM x_site_mapsheet WHERE site_seq_no IN (SELECT site_seq_no FROM site WHERE road_code = '3101')");
            site.Exec("DELETE FROM rat_site WHERE site_seq_no IN (SELECT site_seq_no FROM site WHERE road_code = '3101')");
            site.Exec("DELETE FROM site WHERE road_code = '3101'");
            site.Exec("DELETE FROM addr_entry WHERE road_code = '3101'");
            site.Exec("DELETE FROM rat_district_road_code WHERE road_code = '3101'");
        }
    }

    [Fact]
    public void ThePrintPageShowsTheChosenReportsAndTheButtonStampsThem()
    {
        site.Exec("INSERT INTO site (site_seq_no, site_id, site_name, site_address, postal_codes_id, site_type_id, road_code, house_no_1, eejdnr) "
            + "VALUES (3201, 'T-3201', 'Prøvegård', 'Printvej 10', '8000', 'rotter', '3201', 10, 320010), (3202, 'T-3202', 'Printvej 12', 'Printvej 12', '8000', 'rotter', '3201', 12, 320012)");
        // The angle brackets in the comment show that Print.aspx HTML-encodes it.
        site.Exec("INSERT INTO rat_site (site_seq_no, rat_district, ver_firm, bbr_zone, comments) VALUES (3201, '01', '02', '1', 'Hund <bider>'), (3202, '02', NULL, '2', NULL)");
        site.Exec("INSERT INTO ver_report (report_seq_no, site_seq_no, report_date, report_time, init, name_type, closed, type_id, site_type_id, comments, name, telephone, contact_informer, desired_visit_date) "
            + "VALUES (3201, 3201, '2024-03-05', '2024-03-05 09:30:00', 'TST', 'e', '0', '01', '02', 'Rotter i køkkenet', 'Anna Prøve', '12345678', '1', '2024-03-07'), "
            + "(3202, 3202, '2024-04-01', '2024-04-01 13:00:00', 'TST', 'n', '1', '01', '01', 'Rotter i haven', 'Bo Nabo', '87654321', '0', NULL)");
        // An open-ended protection row on the first site, which the print sheet reports.
        site.Exec("INSERT INTO rat_secure (code, site_seq_no, from_date, to_date) VALUES ('01', 3201, '2020-01-01', NULL)");
        site.Exec("INSERT INTO ver_report_note (report_seq_no, note_date, note, note_title_seq_no) VALUES (3201, '2024-03-06', 'Ringede igen', 1)");
        site.Exec("INSERT INTO ver_inspec (insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, sewer_defect, comments) "
            + "VALUES (3201, 3201, '2024-03-08', '2024-03-08 10:15:00', '1', '0', '11', '01', '01', 'TST', 'P', 'Huller ved trappen')");
        site.Exec("INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, no_of_depot, type_trap, no_traps_set) VALUES (3201, 3201, '01', 0.5, '1', 2, '01', 3)");
        site.Exec("INSERT INTO ver_exam (insp_seq_no, exam_type_id) VALUES (3201, '01')");
        try
        {
            Browser browser = new Browser(site);
            browser.Login();
            // Before any choice is stored the page has nothing to show.
            Assert.Contains("ERROR: Nothing to print!", browser.Get("Print.aspx"));

            // Each entry is a tab, then a checkbox id in the form CheckBox_n#site#report, the same
            // ids the main page's lists carry.
            string chosen = "\tCheckBox_0#3201#3201\tCheckBox_1#3202#3202";
            // The callback only stores the choice and the mode; Print.aspx renders it on the next
            // request from the same browser.
            Assert.Equal("Hello from print", browser.Callback("Rotte_start.aspx", "GetPrint:all" + chosen));
            string all = browser.Get("Print.aspx");
            // Reports appear with dotted thousands separators and dd-MM-yyyy dates; the visit
            // count is checked together with the cell that holds it.
            foreach (string text in new[] { "Printvej 10", "Hund &lt;bider&gt;", "Ja, Kommunens rottebekæmpelse", "3.201", "05-03-2024", "Anna Prøve", "07-03-2024",
                "Ringede igen", "Besøg&nbsp;</td><td style=\"height:24px;\">1", "Huller ved trappen", "Ja, Privat", "Difenacoum, pasta", "Røgprøve", "Printvej 12", "3.202", "Bo Nabo" })
            {
                Assert.Contains(text, all);
            }
            // Two reports give exactly one page break, so a break comes between sheets and not
            // after the last.
            Assert.Equal(1, Regex.Matches(all, "page-break-after:always").Count);

            // The "inspec" mode shows the visit rows with the amount formatted in kg and a comma
            // decimal, leaves out the report notes, and includes the print script.
            Assert.Equal("Hello from print", browser.Callback("Rotte_start.aspx", "GetPrint:inspec" + chosen));
            string inspec = browser.Get("Print.aspx");
            Assert.Contains("<td>08-03-2024</td><td>TST</td><td>Rotter</td><td>Udendørs</td><td>Ja</td><td>Difenacoum, pasta</td><td>0,5 kg.</td>", inspec);
            Assert.Contains("Bo Nabo", inspec);
            Assert.DoesNotContain("Ringede igen", inspec);
            Assert.Contains("window.print()", inspec);

            // COUNT of a column counts only non-null values, so 0 means neither report had a
            // printed date before the button.
            Assert.Equal(0L, site.Scalar("SELECT COUNT(report_printed_date) FROM ver_report WHERE report_seq_no IN (3201, 3202)"));
            // Posting the print button with no extra fields stamps every chosen report and renders
            // the sheets again.
            string printed = PostButton(browser, "Print.aspx", inspec, "Button_Print", new Dictionary<string, string>());
            Assert.Contains("Bo Nabo", printed);
            Assert.Equal(2L, site.Scalar("SELECT COUNT(*) FROM ver_report WHERE report_seq_no IN (3201, 3202) AND report_printed_date IS NOT NULL AND changed_by = 'WEB'"));
        }
        finally
        {
            // Children first: exams and combats hang on the visit, and the visit and notes hang on
            // the report.
            site.Exec("DELETE FROM ver_exam WHERE insp_seq_no = 3201");
            site.Exec("DELETE FROM ver_combat WHERE combat_seq_no = 3201");
            site.Exec("DELETE FROM ver_inspec WHERE insp_seq_no = 3201");
            site.Exec("DELETE FROM ver_report_note WHERE report_seq_no = 3201");
            site.Exec("DELETE FROM ver_report WHERE report_seq_no IN (3201, 3202)");
            site.Exec("DELETE FROM rat_secure WHERE site_seq_no = 3201");
            site.Exec("DELETE FROM rat_site WHERE site_seq_no IN (3201, 3202)");
            site.Exec("DELETE FROM site WHERE site_seq_no IN (3201, 3202)");
        }
    }
}
