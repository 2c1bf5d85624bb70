/*
 * Builds a throwaway copy of the site under the temp folder, starts it through run.sh, and waits
 * until it answers. Tests can then drive it as a browser and read or change its SQLite database
 * directly. SiteFixture copies the web, stub and db folders and points both Web.config files at
 * one chosen port and the test secret; on Dispose it stops the site and deletes the copy. xUnit
 * builds it once for the "site" collection. Each Browser holds its own cookies, so each instance
 * is a separate session, and it builds callback posts from the hidden fields of a page it has
 * already fetched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Starts a fresh copy of the site and the GeoEnviron stand-in (run.sh, on free ports) on a fresh
/// copy of the database, once for all the tests of the "site" collection.
/// </summary>
public class SiteFixture : IDisposable
{
    /// <summary>
    /// Static, so DatabaseFixture can read the repository path without starting a site; FindRepo
    /// walks up from the test binaries until it finds the project file.
    /// </summary>
    public static readonly string Repo = FindRepo();
    /// <summary>
    /// A new folder for every fixture, so a leftover copy from an earlier run never collides with
    /// this one.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "rotte-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Chosen once; both config rewrites and Browser.Url use this same value.
    /// </summary>
    public readonly int Port = FreePort();
    public string DbFile { get { return Path.Combine(Root, "web/App_Data/geoenviron.db"); } }
    public string MailFolder { get { return Path.Combine(Root, "web/Config"); } }

    public SiteFixture()
    {
        // The skip name applies only at the top level of each tree, because the recursive calls
        // pass null; so web/App_Data and stubs/GeoEnviron/bin are left out.
        CopyDir(Path.Combine(Repo, "web"), Path.Combine(Root, "web"), "App_Data");
        CopyDir(Path.Combine(Repo, "stubs/GeoEnviron"), Path.Combine(Root, "stubs/GeoEnviron"), "bin");
        CopyDir(Path.Combine(Repo, "db"), Path.Combine(Root, "db"), null);
        File.Copy(Path.Combine(Repo, "run.sh"), Path.Combine(Root, "run.sh"));
        // Overwrites any TestLogin.aspx already in the copy; Browser.Login posts to this page.
        File.Copy(Path.Combine(Repo, "tests/site/TestLogin.aspx"), Path.Combine(Root, "web/TestLogin.aspx"), true);
        foreach (string config in new[] { Path.Combine(Root, "web/Web.config"), Path.Combine(Root, "stubs/GeoEnviron/Web.config") })
        {
            // Both configs get the same port and secret, and the secret matches the one
            // DatabaseFixture.Hash signs with.
            File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8080", "127.0.0.1:" + Port).Replace("YOUR_SHARED_SECRET", "test-secret"));
        }
        // Runs "/usr/bin/env NOBUILD=1 PORT=… FCGI_PORT=… bash run.sh", so the settings reach
        // run.sh as environment variables; FastCGI gets a second free port.
        Run("bash", "run.sh", "NOBUILD=1 PORT=" + Port + " FCGI_PORT=" + FreePort());
        // Polls up to 120 times, one second apart. Errors such as a refused connection while the
        // site starts are swallowed, and only a page containing the expected text counts as
        // started.
        for (int i = 0; i < 120; i++)
        {
            try
            {
                if (new Browser(this).Get("ServiceNotAvailable.aspx").Contains("Rottebekæmpelse")) return;
            }
            catch (Exception) { }
            Thread.Sleep(1000);
        }
        // After about two minutes it gives up and includes the FastCGI log in the message.
        throw new Exception("The site did not start: " + File.ReadAllText(Path.Combine(Root, ".run/fastcgi.log")));
    }

    public void Dispose()
    {
        // No environment is passed here, so the command is just "bash run.sh stop"; a failed
        // delete of the copy is ignored.
        Run("bash", "run.sh stop", "");
        try { Directory.Delete(Root, true); } catch (Exception) { }
    }

    /// <summary>Runs plain SQLite SQL on the site's database (test data).</summary>
    public void Exec(string sql, params object[] values)
    {
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = Command(connection, sql, values))
        {
            command.ExecuteNonQuery();
        }
    }

    public DataTable Query(string sql, params object[] values)
    {
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = Command(connection, sql, values))
        {
            DataTable table = new DataTable();
            // Loads every row before the connection is disposed, so the returned table stays
            // usable.
            table.Load(command.ExecuteReader());
            return table;
        }
    }

    /// <summary>
    /// Returns the first column of the first row as stored, with no conversion; StartTests compares
    /// it with the string "0".
    /// </summary>
    public object Scalar(string sql, params object[] values)
    {
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = Command(connection, sql, values))
        {
            return command.ExecuteScalar();
        }
    }

    private SqliteConnection Open()
    {
        // Each call opens its own connection and disposes it at once, so nothing stays open
        // between calls.
        SqliteConnection connection = new SqliteConnection("Data Source=" + DbFile);
        connection.Open();
        return connection;
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
    {
        SqliteCommand command = new SqliteCommand(sql, connection);
        // Example: Exec("UPDATE t SET a = @p0 WHERE id = @p1", "x", 5) binds @p0 = "x" and @p1 =
        // 5.
        for (int i = 0; i < values.Length; i++)
        {
            command.Parameters.AddWithValue("@p" + i, values[i]);
        }
        return command;
    }

    private void Run(string file, string args, string env)
    {
        ProcessStartInfo info = new ProcessStartInfo("/usr/bin/env", env + " " + file + " " + args);
        info.WorkingDirectory = Root;
        info.UseShellExecute = false;
        // WaitForExit only waits for run.sh itself to return; the polling loop in the constructor
        // is what waits for the site.
        using (Process process = Process.Start(info))
        {
            process.WaitForExit();
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped right away so run.sh can
        // bind that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static void CopyDir(string from, string to, string skip)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string dir in Directory.GetDirectories(from))
        {
            if (Path.GetFileName(dir) != skip)
            {
                CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)), null);
            }
        }
    }

    private static string FindRepo()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Rottebekaempelse.csproj")))
        {
            // TrimEnd makes GetDirectoryName step up one level rather than only drop a trailing
            // slash.
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        }
        return dir;
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture>
{
}

/// <summary>
/// A user's browser: a cookie jar, page GETs and POSTs, and client callbacks as WebForm_DoCallback sends them.
/// </summary>
public class Browser
{
    private readonly SiteFixture site;
    private readonly HttpClient client;
    public string LastUrl;

    public Browser(SiteFixture site)
    {
        this.site = site;
        // With a per-instance cookie container, a Login session is kept only by that Browser.
        // Redirects are followed by default, so Read sees the final page.
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        client.Timeout = TimeSpan.FromSeconds(120);
    }

    public string Get(string page)
    {
        return Read(client.GetAsync(Url(page)).Result);
    }

    public string Post(string page, IDictionary<string, string> form)
    {
        // FormUrlEncodedContent refuses a long view state; encode the form as a browser does.
        string body = string.Join("&", form.Select(field => WebUtility.UrlEncode(field.Key) + "=" + WebUtility.UrlEncode(field.Value)));
        return Read(client.PostAsync(Url(page), new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result);
    }

    /// <summary>Signs in behind the licence check, through _Default's own login handler.</summary>
    public string Login(string user = "test", string password = "test", string rh = "false")
    {
        return Post("TestLogin.aspx", new Dictionary<string, string> {
            { "__VIEWSTATE", "" }, { "tb_username", user }, { "tb_password", password },
            { "btn_login", "Log på" }, { "rh", rh } });
    }

    /// <summary>GETs the page (or reuses its last state) and posts one callback; returns the answer after "0|", or "e..." on a server error.</summary>
    public string Callback(string page, string argument)
    {
        // Fetches the page first so the callback carries that page's current hidden fields; use
        // CallbackOn to reuse HTML you already have.
        string html = Get(page);
        return CallbackOn(page, html, argument);
    }

    public string CallbackOn(string page, string html, string argument)
    {
        Dictionary<string, string> form = Hidden(html);
        // "__Page" addresses the page itself. An answer starting "0|" has the prefix removed, e.g.
        // "0|ok" becomes "ok"; any other answer comes back whole.
        form["__CALLBACKID"] = "__Page";
        form["__CALLBACKPARAM"] = argument;
        string answer = Post(page, form);
        return answer.StartsWith("0|") ? answer.Substring(2) : answer;
    }

    public static Dictionary<string, string> Hidden(string html)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        // Matches only hidden inputs written in this exact attribute order whose names are "__"
        // plus capitals, such as __VIEWSTATE. Values are HTML-decoded because Post encodes them
        // again.
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        {
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        }
        return form;
    }

    private string Url(string page)
    {
        return "http://127.0.0.1:" + site.Port + "/" + page;
    }

    private string Read(HttpResponseMessage response)
    {
        // The path of the final request after redirects, without host or query.
        LastUrl = response.RequestMessage.RequestUri.AbsolutePath;
        return response.Content.ReadAsStringAsync().Result;
    }
}
