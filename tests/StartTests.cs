using System.Data;
using Xunit;

[Collection("site")]
public class StartTests
{
    private readonly SiteFixture site;

    public StartTests(SiteFixture site)
    {
        this.site = site;
    }

    private string StartPage()
    {
        // A new Browser on each call, so no session or cookie carries over between checks.
        return new Browser(site).Get("Default.aspx");
    }

    [Fact]
    public void WithAllInOrderTheStartEndsOnTheLicenceCheck()
    {
        Browser browser = new Browser(site);
        string html = browser.Get("Default.aspx");
        // With the seed data as shipped, every check passes and the start redirects to the licence
        // page; the registered flag stays "0".
        Assert.Equal("/ModuleNotRegistered.aspx", browser.LastUrl);
        Assert.Contains("ikke registreret", html);
        Assert.Equal("0", site.Scalar("SELECT registered FROM geo_ext_appl_version_current WHERE appl_id = 'web_Rottebekaempelse'"));
    }

    [Fact]
    public void EachFailedCheckShowsItsError()
    {
        // Only one check is broken at a time and restored before the next, so each assertion sees
        // its own message.
        site.Exec("UPDATE programsetup SET value = '11.0.9' WHERE parm = 'databasever'");
        try { Assert.Contains("Den nuværende databaseversion er 11.0.9", StartPage()); }
        finally { site.Exec("UPDATE programsetup SET value = '11.1.0' WHERE parm = 'databasever'"); }

        site.Exec("INSERT INTO geo_ext_appl_version_expired (appl_id, version_number) VALUES ('web_Rottebekaempelse', '1.1.3')");
        try { Assert.Contains("Denne version (1.1.3) af sitet er forældet", StartPage()); }
        finally { site.Exec("DELETE FROM geo_ext_appl_version_expired"); }

        site.Exec("UPDATE web_settings SET settings_value = NULL WHERE settings_code = '08'");
        try { Assert.Contains("Følgende opsætningsparametre er ikke defineret:<br /> * Emne for kvittering for kloakfejl", StartPage()); }
        finally { site.Exec("UPDATE web_settings SET settings_value = 'Kloakfejl registreret ved rottebesøg' WHERE settings_code = '08'"); }

        site.Exec("UPDATE ver_types SET web_default = '0' WHERE systype = '2'");
        try { Assert.Contains("WEB default kode med systemtypen 'Besøg'", StartPage()); }
        finally { site.Exec("UPDATE ver_types SET web_default = '1' WHERE type_id = '11'"); }
    }

    [Fact]
    public void LoginLandsOnTheMainPageOrSaysTheUserIsUnknown()
    {
        Browser browser = new Browser(site);
        Assert.Contains("Ukendt Bruger-navn eller Adgangskode!", browser.Login("test", "wrong"));
        // The same browser can still log in after a failed attempt, and the redirect ends on the
        // main page.
        browser.Login();
        Assert.Equal("/Rotte_start.aspx", browser.LastUrl);
    }

    [Fact]
    public void TheSoapClientAnswersThroughTheStandInService()
    {
        WebReference.Service_GeoEnvironWse client = new WebReference.Service_GeoEnvironWse();
        client.Url = "http://127.0.0.1:" + site.Port + "/GeoEnviron/Service_GeoEnviron.asmx";
        string insert = "INSERT INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('6000', 'Kolding')";
        // The hash uses the same secret that SiteFixture wrote into Web.config; Set answers 0 on
        // success.
        Assert.Equal(0, client.Set(insert, DatabaseFixture.Hash(insert)));
        string select = "SELECT postal_codes_name FROM postal_codes WHERE postal_codes_id = '6000'";
        Assert.Equal("Kolding", client.Get(select, DatabaseFixture.Hash(select)).Tables[0].Rows[0][0]);
        // A wrong hash gives a DataSet named "ERROR" rather than an exception.
        Assert.Equal("ERROR", client.Get(select, "0").DataSetName);
        string[] names = { "site", "site" };
        string[] numbers = client.GetMultipleSeq_no(names, DatabaseFixture.Hash("sitesite"));
        // Two numbers from one sequence in a single call come back consecutive.
        Assert.Equal(int.Parse(numbers[0]) + 1, int.Parse(numbers[1]));
    }
}
