/*
 * Unit tests of ValidateReport, Common and MinMaxXY on hand-built DataTables, with no database or
 * site. The validators read tables by position, so each test builds its DataSet in the order that
 * validator expects. The row builders give valid rows whose column layout is noted above each one;
 * fault tests then change single cells to trigger single messages.
 */
using System;
using System.Data;
using Xunit;

public class ValidateTests
{
    /// <summary>
    /// Columns are named c0, c1 and so on and typed object. Their count comes from the first row,
    /// or is 12 when there are no rows, so Table() is an empty table with 12 columns.
    /// </summary>
    private static DataTable Table(params object[][] rows)
    {
        DataTable table = new DataTable();
        int columns = rows.Length > 0 ? rows[0].Length : 12;
        for (int i = 0; i < columns; i++)
        {
            table.Columns.Add("c" + i, typeof(object));
        }
        foreach (object[] row in rows)
        {
            table.Rows.Add(row);
        }
        return table;
    }

    private static DataSet Set(params DataTable[] tables)
    {
        // Tables are added in the order given; that order is the layout each validator is handed.
        DataSet dataSet = new DataSet();
        foreach (DataTable table in tables)
        {
            dataSet.Tables.Add(table);
        }
        return dataSet;
    }

    // site & report: 2 report date, 4 road code, 5 house no, 6 postal code, 7 open enforcements
    private static object[] SiteAndReport() { return new object[] { 1, 2, "2026-01-01", "", "101", "3", "8000", "0" }; }
    // inspec: 2 date, 3/4 infect + mapping, 5/6 cause + mapping, 7/8 combat flag + reason, 9/10 smoke test + reason, 11 infected
    private static object[] Inspec(string infected) { return new object[] { 1, 1, "2026-01-02", "1", "1", "2", "2", "1", "", "1", "", infected }; }
    // combat: 2 date, 3/4 trap + mapping, 5 poison flag, 6/7 agent + mapping, 8/9 form + mapping, 10 amount
    private static object[] Combat(string amount) { return new object[] { 1, 1, "02-01-2026", "1", "1", "1", "1", "1", "1", "1", amount }; }

    [Fact]
    public void AddressReportWithCompleteDataIsValid()
    {
        Exception ex;
        // Tables in order: an id pair, site and report, visit, and control. An amount of "1,5"
        // uses a decimal comma.
        DataSet ds = Set(Table(new object[] { 1, 3 }), Table(SiteAndReport()), Table(Inspec("0")), Table(Combat("1,5")));
        Assert.True(new ValidateReport().IsReportValid_Address(ds, out ex));
        Assert.Null(ex);
    }

    [Fact]
    public void AddressReportListsEachFault()
    {
        Exception ex;
        object[] siteAndReport = SiteAndReport();
        // Each edit aims at one asserted message: empty road code, two open enforcements, an
        // infected visit with control flag "0", amount "0", and an empty second cell in the first
        // table.
        siteAndReport[4] = "";
        siteAndReport[7] = "2";
        object[] inspec = Inspec("1");
        inspec[7] = "0";
        DataSet ds = Set(Table(new object[] { 1, "" }), Table(siteAndReport), Table(inspec), Table(Combat("0")));
        Assert.False(new ValidateReport().IsReportValid_Address(ds, out ex));
        Assert.Contains("Ejendomstype er ikke angivet", ex.Message);
        Assert.Contains("Ejendommen har ingen vejkode.", ex.Message);
        Assert.Contains("håndhævelser der ikke er afsluttet", ex.Message);
        Assert.Contains("ikke er foretaget bekæmpelse ved besøg 1", ex.Message);
        Assert.Contains("sidst udførte besøg står ikke til \"rottefri\"", ex.Message);
        Assert.Contains("Mængden skal være større end 0 kg.", ex.Message);
    }

    [Fact]
    public void AddressReportWithoutVisitsIsRefused()
    {
        Exception ex;
        // Empty values in the first row, plus visit and control tables with no rows.
        DataSet ds = Set(Table(new object[] { "", "" }), Table(SiteAndReport()), Table(), Table());
        Assert.False(new ValidateReport().IsReportValid_Address(ds, out ex));
        Assert.Contains("rat_site eksisterer ikke", ex.Message);
        Assert.Contains("Der er ingen udførte besøg", ex.Message);
    }

    [Fact]
    public void QuickInspecChecksMappingsAmountAndSmokeTestReason()
    {
        Exception ex;
        // quick: 0 infect map, 1 cause map, 2 trap map, 3 poison, 4 agent map, 5 form map, 6 smoke test, 7 infected
        DataTable quick = Table(new object[] { "", "1", "1", "1", "1", "1", "0", "1" });
        DataSet ds = Set(Table(SiteAndReport()), Table(Inspec("0")), Table(Combat("2")), quick);
        // First call: blank infect mapping, infected "1", amount "0" and smoke test "0" with no
        // reason. Second call: empty amount with reason "3" gives the "not filled" message
        // instead.
        Assert.False(new ValidateReport().IsReportValid_QuickInspec(ds, "0", "", out ex));
        Assert.Contains("valgt befængt i Kvik besøg mangler", ex.Message);
        Assert.Contains("Befængt i Kvik besøg står ikke til \"rottefri\".", ex.Message);
        Assert.Contains("Mængde er udfyldt med 0 kg. eller mindre i Kvik besøg", ex.Message);
        Assert.Contains("ikke en røgprøve", ex.Message);
        Assert.False(new ValidateReport().IsReportValid_QuickInspec(ds, "", "3", out ex));
        Assert.Contains("Mængde er ikke udfyldt i Kvik besøg.", ex.Message);

        DataTable fine = Table(new object[] { "1", "1", "1", "1", "1", "1", "0", "0" });
        // All mappings set, not infected, amount "2.5" with a decimal point, reason given: valid.
        Assert.True(new ValidateReport().IsReportValid_QuickInspec(Set(Table(SiteAndReport()), Table(Inspec("0")), Table(Combat("2")), fine), "2.5", "3", out ex));
    }

    [Fact]
    public void CampaignQuickInspecChecksTheSite()
    {
        Exception ex;
        // Road code "101" is set while house number and postal code are empty, so only those two
        // site messages appear.
        DataTable site = Table(new object[] { 1, 2, "101", "", "" });
        DataTable quick = Table(new object[] { "1", "1", "1", "0", "", "", "1", "0" });
        Assert.False(new ValidateReport().IsReportValid_CampaignQuickInspec(Set(Table(new object[] { 1, 3 }), site, quick), "0", "", out ex));
        Assert.Contains("Ejendommen har intet husnummer.", ex.Message);
        Assert.Contains("Ejendommen har intet postnummer.", ex.Message);
        Assert.DoesNotContain("vejkode", ex.Message);
    }

    [Fact]
    public void CommonEscapesTagsAndFillsEmptyCells()
    {
        object[] cells = { "<b>", "", 5 };
        Common.ConvertExtraHTMLTagsFromData(ref cells);
        Common.FillEmptyCells(ref cells);
        // The tag is escaped, the empty string becomes "&nbsp;", and the integer 5 becomes the
        // string "5"; both helpers change the array through ref.
        Assert.Equal(new object[] { "&lt;b&gt;", "&nbsp;", "5" }, cells);
    }

    [Fact]
    public void MinMaxXYGrowsTheBoxAndAddsTheBuffer()
    {
        MinMaxXY box = new MinMaxXY();
        box.Add(500, 6000);
        box.Add(400, 6100);
        box.Add(450, 5900);
        // X values 400 to 500 and Y values 5900 to 6100, widened by 10 on each side, come back as
        // min X, max X, min Y, max Y.
        Assert.Equal(new double[] { 390, 510, 5890, 6110 }, box.Extract(10));

        box = new MinMaxXY();
        // An X of 0 still counts as a point here: with buffer 0 the box is exactly 0 to 400 by
        // 6000 to 6100.
        box.Add(0, 6000);
        box.Add(400, 6100);
        Assert.Equal(new double[] { 0, 400, 6000, 6100 }, box.Extract(0));
    }
}
