/*
 * Each data and mail method first checks the caller's hash against an MD5 of its inputs joined
 * together plus a shared secret, then works on a connection it opens itself through the provider
 * factory that the "GeoEnviron" connection string names. Failures come back as marker values
 * instead of exceptions: a data set named "ERROR", a negative code, "ERROR" as the first element,
 * or false. The single-item methods wrap their multi-item versions, so both share the hash and
 * transaction rules. ConnectedToDB and GetWsVersion take no hash.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;

namespace WsGESubstitute
{
    /// <summary>
    /// Does in-process what the GeoEnviron web service does: checks each request's hash,
    /// runs the SQL against the database named by connection string "GeoEnviron" and sends mail.
    /// </summary>
    public class Service_Substitute
    {
        /// <summary>
        /// Read once, when the type is first used, so a changed setting is seen only after the app
        /// domain restarts.
        /// </summary>
        private static string secret = ConfigurationManager.AppSettings["SharedSecret"];
        private static string wsVersion = "1.1.3";

        /// <summary>
        /// Gets one table of data.
        /// </summary>
        public DataSet Get(string sql, string hash)
        {
            // The one result table is named "Table0" by GetMultiple.
            return GetMultiple(new string[] { sql }, hash);
        }

        /// <summary>
        /// Gets one table of data for each statement.
        /// </summary>
        public DataSet GetMultiple(string[] sql, string hash)
        {
            DataSet dataSet = new DataSet();
            // The statements are joined with no separator before hashing, e.g. {"SELECT 1",
            // "SELECT 2"} hashes "SELECT 1SELECT 2" plus the secret, so the client must hash the
            // same concatenation.
            if (!IsHashOK(string.Concat(sql), hash))
            {
                // Callers detect both a hash mismatch and a database error by DataSetName being
                // "ERROR".
                dataSet.DataSetName = "ERROR";
                return dataSet;
            }
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // One adapter is reused, and its SelectCommand is swapped for each statement.
                    DbDataAdapter adapter = Factory.CreateDataAdapter();
                    for (int i = 0; i < sql.Length; i++)
                    {
                        DbCommand command = connection.CreateCommand();
                        command.CommandText = sql[i];
                        adapter.SelectCommand = command;
                        // Tables are named by position, e.g. three statements give Table0, Table1
                        // and Table2.
                        adapter.Fill(dataSet, "Table" + i.ToString());
                    }
                }
            }
            catch
            {
                // A fresh set is made so that tables already filled before the failure are not
                // returned.
                dataSet = new DataSet();
                dataSet.DataSetName = "ERROR";
            }
            return dataSet;
        }

        /// <summary>
        /// Runs one statement. Returns 0 on success, a negative code on failure.
        /// </summary>
        public int Set(string sql, string hash)
        {
            return SetMultiple(new string[] { sql }, hash);
        }

        /// <summary>
        /// Runs the statements in one transaction. Returns 0 on success, a negative code on failure.
        /// </summary>
        public int SetMultiple(string[] sql, string hash)
        {
            // Codes: -1 for a hash mismatch, -2 for any database error, 0 for success.
            if (!IsHashOK(string.Concat(sql), hash))
            {
                return -1;
            }
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string statement in sql)
                    {
                        DbCommand command = connection.CreateCommand();
                        command.Transaction = transaction;
                        command.CommandText = statement;
                        command.ExecuteNonQuery();
                    }
                    // Commit is reached only when every statement has run; on an exception the
                    // using block disposes the uncommitted transaction, which rolls back all
                    // statements.
                    transaction.Commit();
                }
                return 0;
            }
            catch
            {
                return -2;
            }
        }

        /// <summary>
        /// Gets the next number of the named sequence, or "ERROR".
        /// </summary>
        public string GetSeq_no(string tableName, string hash)
        {
            // The failure array from GetMultipleSeq_no always has at least one element, so [0] is
            // either the number or "ERROR".
            return GetMultipleSeq_no(new string[] { tableName }, hash)[0];
        }

        /// <summary>
        /// Gets the next number of each named sequence; a repeated name gets distinct numbers.
        /// On failure the first element is "ERROR".
        /// </summary>
        public string[] GetMultipleSeq_no(string[] tablesName, string hash)
        {
            // Math.Max makes failure[0] exist even for an empty array, e.g. three names give
            // {"ERROR", null, null} and none gives {"ERROR"}.
            string[] failure = new string[Math.Max(tablesName.Length, 1)];
            failure[0] = "ERROR";
            if (!IsHashOK(string.Concat(tablesName), hash))
            {
                return failure;
            }
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    string[] numbers = new string[tablesName.Length];
                    for (int i = 0; i < tablesName.Length; i++)
                    {
                        // The increment and the read run in the same transaction, so a repeated
                        // name is incremented twice: {"a", "a"} with last_used 5 gives "6" and
                        // "7".
                        DbCommand update = CreateCommand(connection, transaction, "UPDATE increment SET last_used = last_used + 1 WHERE table_name = @table_name", tablesName[i]);
                        // A count other than 1 means the name has no row or several; returning
                        // before Commit lets disposal roll back the increments made for earlier
                        // names.
                        if (update.ExecuteNonQuery() != 1)
                        {
                            return failure;
                        }
                        DbCommand select = CreateCommand(connection, transaction, "SELECT last_used FROM increment WHERE table_name = @table_name", tablesName[i]);
                        numbers[i] = Convert.ToString(select.ExecuteScalar());
                    }
                    transaction.Commit();
                    return numbers;
                }
            }
            catch
            {
                return failure;
            }
        }

        /// <summary>
        /// Names the database the service is connected to.
        /// </summary>
        public string ConnectedToDB()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionSettings.ConnectionString;
            // The builder's indexer throws when the connection string has no "Data Source" key.
            string dataSource = builder["Data Source"].ToString();
            // The text after the last '|' is taken, and the file name without its extension is
            // returned, e.g. "|DataDirectory|geoenviron.db" gives "geoenviron"; with no '|',
            // LastIndexOf gives -1 and the whole value is used.
            return Path.GetFileNameWithoutExtension(dataSource.Substring(dataSource.LastIndexOf('|') + 1));
        }

        public string GetWsVersion()
        {
            return wsVersion;
        }

        /// <summary>
        /// Sends an html mail through System.Net.Mail. Without a pickup folder in the mail
        /// settings, a pickup delivery lands in pickupFolder.
        /// </summary>
        public bool SendMail(string from, string to, string subject, byte[] body, string hash, string pickupFolder)
        {
            // ASCII decoding turns each non-ASCII byte into '?', both in the hashed text and in
            // the mail body.
            string bodyString = Encoding.ASCII.GetString(body);
            // From, to, subject and body are joined without separators before hashing.
            if (!IsHashOK(from + to + subject + bodyString, hash))
            {
                return false;
            }
            try
            {
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress(from);
                    message.To.Add(to);
                    message.Subject = subject;
                    message.Body = bodyString;
                    message.IsBodyHtml = true;
                    // Host and other delivery settings not set below come from the configuration.
                    SmtpClient client = new SmtpClient();
                    SmtpSection settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                    if (settings != null && settings.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                    {
                        // Mono's SmtpClient does not take the delivery method from the mail settings.
                        string folder = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                        client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        // An empty pickup location in the settings falls back to the folder the
                        // caller passed.
                        client.PickupDirectoryLocation = string.IsNullOrEmpty(folder) ? pickupFolder : folder;
                        // The pickup folder is created if it is absent, so the send does not fail
                        // on a missing directory.
                        Directory.CreateDirectory(client.PickupDirectoryLocation);
                    }
                    client.Send(message);
                }
                return true;
            }
            catch
            {
                // A malformed address and a failed send both end here as false.
                return false;
            }
        }

        private static ConnectionStringSettings ConnectionSettings
        {
            get { return ConfigurationManager.ConnectionStrings["GeoEnviron"]; }
        }

        private static DbProviderFactory Factory
        {
            // The provider name in the connection string picks the factory, so the same code runs
            // against any registered provider.
            get { return DbProviderFactories.GetFactory(ConnectionSettings.ProviderName); }
        }

        private static DbConnection OpenConnection()
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = ConnectionSettings.ConnectionString;
            // The connection is returned open, and the caller owns and disposes it.
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, string sql, string tableName)
        {
            DbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = sql;
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@table_name";
            parameter.Value = tableName;
            command.Parameters.Add(parameter);
            return command;
        }

        private static bool IsHashOK(string input, string hash)
        {
            MD5 md5Hasher = MD5.Create();
            // The secret is appended after the input, and both are encoded as ASCII before
            // hashing.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input + secret));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, giving 32 characters in all.
                sBuilder.Append(data[i].ToString("x2"));
            }
            // The comparison is exact and case-sensitive, so an uppercase hex hash never matches.
            return sBuilder.ToString() == hash;
        }
    }
}
