/*
 * Calls Service_Substitute in-process against a fresh SQLite database built from db/schema.sql and
 * db/seed.sql, with no web server involved. Each call is signed with Hash, an MD5 of its arguments
 * joined with the test secret. The tests check correct results, and check that a wrong hash or bad
 * SQL gives the service's failure value ("ERROR" name or text, a negative count, or false) without
 * writing anything.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;
using WsGESubstitute;
using Xunit;

/// <summary>
/// A fresh database made from db/ for the in-process substitute (App.config names it |DataDirectory|geoenviron.db).
/// </summary>
public class DatabaseFixture
{
    /// <summary>
    /// A new folder per fixture. The collection fixture is built once, so every test in "database"
    /// shares this one file.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "rotte-db-" + Guid.NewGuid().ToString("N"));

    public DatabaseFixture()
    {
        Directory.CreateDirectory(Folder);
        // Sets the value that |DataDirectory| in the substitute's connection string resolves to.
        AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "geoenviron.db")))
        {
            connection.Open();
            foreach (string file in new[] { "schema.sql", "seed.sql" })
            {
                // Each file is sent whole as one command text: schema first, then seed.
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(SiteFixture.Repo, "db", file)), connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>Runs plain SQLite SQL on the database (test data).</summary>
    public void Exec(string sql)
    {
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "geoenviron.db")))
        using (SqliteCommand command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    public static string Hash(string input)
    {
        // Example: Hash("abc") is the MD5 of the ASCII bytes of "abctest-secret", written as 32
        // lowercase hex digits. Encoding.ASCII turns characters such as Ø into '?' before hashing.
        byte[] data = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(input + "test-secret"));
        return string.Concat(data.Select(b => b.ToString("x2")));
    }
}

[CollectionDefinition("database")]
public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
{
}

[Collection("database")]
public class SubstituteTests
{
    private readonly DatabaseFixture db;
    /// <summary>
    /// xUnit builds the test class again for every test, so each test gets its own service object
    /// over the shared database.
    /// </summary>
    private readonly Service_Substitute service = new Service_Substitute();

    public SubstituteTests(DatabaseFixture db)
    {
        this.db = db;
    }

    /// <summary>
    /// These helpers sign the statement with its own hash; tests call service directly when they
    /// want a wrong one.
    /// </summary>
    private DataSet Get(string sql) { return service.Get(sql, DatabaseFixture.Hash(sql)); }
    private int Set(string sql) { return service.Set(sql, DatabaseFixture.Hash(sql)); }

    [Fact]
    public void GetAnswersOneTableAndRefusesAWrongHash()
    {
        string sql = "SELECT userid FROM ver_login WHERE userid = 'TEST' AND active = '1'";
        DataSet ds = Get(sql);
        Assert.NotEqual("ERROR", ds.DataSetName);
        Assert.Equal("test", ds.Tables[0].Rows[0][0]);
        // A single trailing space changes the hash, so the call is refused.
        Assert.Equal("ERROR", service.Get(sql, DatabaseFixture.Hash(sql + " ")).DataSetName);
        Assert.Equal("ERROR", Get("SELECT nothing FROM no_table").DataSetName);
    }

    [Fact]
    public void GetMultipleAnswersOneTablePerStatement()
    {
        string[] sql = { "SELECT parm FROM programsetup WHERE parm = 'databasever'", "SELECT COUNT(*) FROM web_settings" };
        // Several statements are signed as one string, their plain concatenation in order.
        DataSet ds = service.GetMultiple(sql, DatabaseFixture.Hash(sql[0] + sql[1]));
        Assert.Equal(2, ds.Tables.Count);
        Assert.Equal("databasever", ds.Tables[0].Rows[0][0]);
        Assert.True(Convert.ToInt32(ds.Tables[1].Rows[0][0]) >= 13);
    }

    [Fact]
    public void SetWritesAndAWrongHashWritesNothing()
    {
        string insert = "INSERT INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('7100', 'Vejle')";
        // Refused with a negative result, and the following query confirms no row was written.
        Assert.True(service.Set(insert, "0") < 0);
        Assert.Equal(0, Get("SELECT * FROM postal_codes WHERE postal_codes_id = '7100'").Tables[0].Rows.Count);
        Assert.Equal(0, Set(insert));
        Assert.Equal("Vejle", Get("SELECT postal_codes_name FROM postal_codes WHERE postal_codes_id = '7100'").Tables[0].Rows[0][0]);
    }

    [Fact]
    public void SetMultipleIsAllOrNothing()
    {
        string[] sql = { "INSERT INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('7120', 'Vejle Ø')", "INSERT INTO no_table VALUES (1)" };
        // The second statement fails, and the check below shows the first insert was not kept
        // either.
        Assert.True(service.SetMultiple(sql, DatabaseFixture.Hash(sql[0] + sql[1])) < 0);
        Assert.Equal(0, Get("SELECT * FROM postal_codes WHERE postal_codes_id = '7120'").Tables[0].Rows.Count);
        sql[1] = "UPDATE postal_codes SET postal_codes_name = 'Vejle Øst' WHERE postal_codes_id = '7120'";
        Assert.Equal(0, service.SetMultiple(sql, DatabaseFixture.Hash(sql[0] + sql[1])));
        Assert.Equal("Vejle Øst", Get("SELECT postal_codes_name FROM postal_codes WHERE postal_codes_id = '7120'").Tables[0].Rows[0][0]);
    }

    [Fact]
    public void SequencesGiveDistinctNumbersAndRefuseAWrongHashOrName()
    {
        int first = int.Parse(service.GetSeq_no("ver_report", DatabaseFixture.Hash("ver_report")));
        string[] names = { "ver_report", "ver_report", "ver_inspec" };
        // Names are hashed concatenated. The two "ver_report" requests continue from first, giving
        // first + 1 and first + 2; the "ver_inspec" number is not checked.
        string[] numbers = service.GetMultipleSeq_no(names, DatabaseFixture.Hash("ver_reportver_reportver_inspec"));
        Assert.Equal(new[] { first + 1, first + 2 }, numbers.Take(2).Select(int.Parse));
        Assert.Equal("ERROR", service.GetSeq_no("ver_report", "0"));
        // With a wrong hash, the first element of the array is "ERROR".
        Assert.Equal("ERROR", service.GetMultipleSeq_no(names, "0")[0]);
        Assert.Equal("ERROR", service.GetSeq_no("no_sequence", DatabaseFixture.Hash("no_sequence")));
    }

    [Fact]
    public void ConnectedToDBAndVersion()
    {
        Assert.Equal("geoenviron", service.ConnectedToDB());
        Assert.True(new Version(service.GetWsVersion()) >= new Version("1.1.3"));
    }

    [Fact]
    public void SendMailLeavesAReadableMailAndRefusesAWrongHash()
    {
        // Single() below fails if a file is not exactly one, so this also proves the refused call
        // left no mail file.
        string folder = Path.Combine(db.Folder, "mail");
        byte[] body = Encoding.ASCII.GetBytes("Kloakfejl p&aring; Vejlevej 1");
        // The mail hash covers sender, recipient, subject and body text, in that order.
        string hash = DatabaseFixture.Hash("a@kommune.example" + "b@kommune.example" + "Kloak" + "Kloakfejl p&aring; Vejlevej 1");
        Assert.False(service.SendMail("a@kommune.example", "b@kommune.example", "Kloak", body, "0", folder));
        Assert.True(service.SendMail("a@kommune.example", "b@kommune.example", "Kloak", body, hash, folder));
        string mail = File.ReadAllText(Directory.GetFiles(folder, "*.eml").Single());
        Assert.Contains("To: b@kommune.example", mail);
        Assert.Contains("Kloakfejl p&aring; Vejlevej 1", mail);
    }
}
