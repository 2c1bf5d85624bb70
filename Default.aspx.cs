/*
 * Serves the login page: on the first load it runs a chain of startup checks against a remote data
 * service, then stores feature settings in Session and shows the database connection and program
 * version. The web service version, database version, application version and settings checks each
 * stop the load on failure by filling div_error and hiding div_main; a failed module registration
 * check redirects instead. Every query and version lookup goes through the wrappers below, which
 * call either the substitute proxy or the signed web service, and each SQL string is sent with an
 * MD5 hash of its text plus the shared secret. The login button checks credentials through the
 * same wrappers, stores the user and source number in Session and redirects to the start page.
 * Page_Load must set useWsSubstitude before any wrapper runs, because the field starts as false on
 * every new page instance.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Text;

public partial class _Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	/// <summary>
	/// Set only in Page_Load, and only when the UseWsSubstitude app setting is exactly "true";
	/// otherwise it stays false and every wrapper uses webService.
	/// </summary>
	private bool useWsSubstitude;
	/// <summary>
	/// Both proxies are constructed for every page instance, even though each request uses only one
	/// of them.
	/// </summary>
	private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
	private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();
	/// <summary>
	/// Static, so it is read once per application domain; GetMd5Hash appends it to every string it
	/// hashes.
	/// </summary>
	private static string secret = ConfigurationManager.AppSettings["SharedSecret"];

	/// <summary>
	/// Hashes the ASCII bytes of input followed by secret and returns the 16-byte digest as 32
	/// lowercase hex characters; the wrappers send this value alongside the SQL text it was
	/// computed from. Under ASCII encoding, non-ASCII characters turn into '?' before hashing.
	/// </summary>
	private static string GetMd5Hash(string input)
	{
		// Create a new instance of the MD5 object
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		// Compute hash from the bytes of the input string
		byte[] data = md5.ComputeHash(Encoding.ASCII.GetBytes(input + secret));
		// Create a new StringBuilder to collect the bytes and create a string 
		StringBuilder sBuilder = new StringBuilder();

		// Loop through each byte of the hashed data, format each one as a hexadecimal string.
		for (int i = 0; i < data.Length; i++)
		{
			// "x2" pads each byte to two digits, e.g. 10 becomes "0a", so the output length is
			// fixed at 32.
			sBuilder.Append(data[i].ToString("x2"));
		}

		// Return the hexadecimal string
		return sBuilder.ToString();
	}

	/// <summary>
	/// Returns the error string on every failure path; on success it fills Session["user"] and
	/// Session["source"] and redirects, so btn_login_Click only ever sees a returned string on
	/// failure.
	/// </summary>
	private string CheckLogin(string username, string password)
	{
		// The same message is returned for every failure, so the caller cannot tell which step
		// failed.
		string result = "ERROR Ukendt Bruger-navn eller Adgangskode!";

		// Hack-check
		if (username.IndexOf("'") >= 0 || password.IndexOf("'") >= 0)
		{
			// An apostrophe in either field ends the attempt here, before either value is placed
			// inside the quoted literals of the query.
			return result;
		}

		string sql;
		DataSet result_data;

		// A match needs the userid, the stored password text and active = '1'; the hash is
		// computed from this exact string, so any change to it must happen before GetMd5Hash is
		// called.
		sql = "SELECT ver_login.userid FROM ver_login WHERE ver_login.userid ='" + username + 
			"' AND ver_login.password ='" + password + "' AND ver_login.active = '1'";
		result_data = GetDataFromService(sql, GetMd5Hash(sql));
		// The service reports a failed query as a DataSet named ERROR rather than by throwing.
		if (result_data.DataSetName == "ERROR")
		{
			return result;
		}

		// No row means an unknown user, a wrong password or an inactive account.
		if (result_data.Tables[0].Rows.Count == 0)
		{
			return result;
		}

		// Only the first row's first column is kept.
		Session["user"] = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		// If this second lookup fails, Session["user"] is already set even though the error string
		// is returned.
		sql = "SELECT increment.last_used FROM increment WHERE increment.table_name = 'source'";
		result_data = GetDataFromService(sql, GetMd5Hash(sql));
		if (result_data.DataSetName == "ERROR")
		{
			return result;
		}

		if (result_data.Tables[0].Rows.Count == 0)
		{
			return result;
		}

		Session["source"] = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		// Response.Redirect(string) ends the response, so on success the return below is not
		// reached.
		Response.Redirect("~/Rotte_start.aspx");

		return result;
	}

	/// <summary>
	/// Shows the first line of Version.txt verbatim; GetApplVersionNumber parses the same line.
	/// </summary>
	private void SetProgVers()
	{
		TextFromToFile.TextFromFile tf;

		tf = new TextFromToFile.TextFromFile(Page, "");

		ArrayList al = tf.GetTextFromFileAsArray("Version.txt", false);
		// First line of file is always Version number
		div_progVers.InnerText = al[0].ToString();
	}

	/// <summary>
	/// Any exception from the proxy redirects a normal request to ServiceNotAvailable.aspx, and
	/// Redirect ends that response; during a callback no redirect happens and the ArgumentException
	/// reaches the caller. The other wrappers below follow the same pattern.
	/// </summary>
	private string ConnectedToDB()
	{
		try
		{
			if (useWsSubstitude)
			{
				return wsSubstitute.ConnectedToDB();
			}
			else
			{
				return webService.ConnectedToDB();
			}
		}
		catch
		{
			if (!IsCallback)
			{
				Response.Redirect("~/ServiceNotAvailable.aspx");
			}
			throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket." + "\n" + "Prøv venligst igen senere."));
		}
	}

	/// <summary>
	/// Has no catch of its own; IsWsVersionOK catches its failures.
	/// </summary>
	private string GetWsVersion()
	{
		if (useWsSubstitude)
		{
			return wsSubstitute.GetWsVersion();
		}
		else
		{
			return webService.GetWsVersion();
		}
	}

	/// <summary>
	/// Single-statement read through whichever proxy useWsSubstitude selects.
	/// </summary>
	private DataSet GetDataFromService(string sql, string hash)
	{
		try
		{
			if (useWsSubstitude)
			{
				return wsSubstitute.Get(sql, hash);
			}
			else
			{
				return webService.Get(sql, hash);
			}
		}
		catch
		{
			if (!IsCallback)
			{
				Response.Redirect("~/ServiceNotAvailable.aspx");
			}
			throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket." + "\n" + "Prøv venligst igen senere."));
		}
	}

	/// <summary>
	/// Sends several statements in one call; the hash covers them concatenated in array order, and
	/// callers read Tables[i] as the result of sql[i].
	/// </summary>
	private DataSet GetMultipleDataFromService(string[] sql, string hash)
	{
		try
		{
			if (useWsSubstitude)
			{
				return wsSubstitute.GetMultiple(sql, hash);
			}
			else
			{
				return webService.GetMultiple(sql, hash);
			}
		}
		catch
		{
			if (!IsCallback)
			{
				Response.Redirect("~/ServiceNotAvailable.aspx");
			}
			throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket." + "\n" + "Prøv venligst igen senere."));
		}
	}

	/// <summary>
	/// Write call; the int result is ignored by LogApplVersion, its only caller here.
	/// </summary>
	private int SetDataToService(string sql, string hash)
	{
		try
		{
			if (useWsSubstitude)
			{
				return wsSubstitute.Set(sql, hash);
			}
			else
			{
				return webService.Set(sql, hash);
			}
		}
		catch
		{
			if (!IsCallback)
			{
				Response.Redirect("~/ServiceNotAvailable.aspx");
			}
			throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket." + "\n" + "Prøv venligst igen senere."));
		}
	}

	/// <summary>
	/// Needs at least three dot-separated integers; e.g. "1.1.3" gives 1*1000000 + 1*1000 + 3 =
	/// 1001003. Ordering holds only while the minor and patch parts stay below 1000.
	/// </summary>
	private int GetVersionAsInt(string strVersion)
	{
		string[] strVersions = strVersion.Split('.');
		return int.Parse(strVersions[0]) * 1000000 + int.Parse(strVersions[1]) * 1000 + int.Parse(strVersions[2]);
	}

	/// <summary>
	/// If GetWsVersion throws, the default "1.0.0" (1000000) is compared instead; that is below
	/// "1.1.3" (1001003), so an unreachable service fails this check.
	/// </summary>
	private bool IsWsVersionOK(string neededVersion)
	{
		string ws_used_version = "1.0.0";

		try
		{
			ws_used_version = GetWsVersion();
		}
		catch { /* ignore error */ }

		int needed_version_no = GetVersionAsInt(neededVersion);
		int used_version_no = GetVersionAsInt(ws_used_version);

		if (used_version_no < needed_version_no)
		{
			// On failure the error block is shown and the main form hidden with inline styles;
			// Page_Load then returns early.
			div_error.InnerHtml = "ERROR:<br />" +
				"Web service versionen er forældet!<br />" +
				"Denne version af sitet skal bruge en web service med versionsnummer " + neededVersion +
				" eller nyere.";
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Pads to four parts with zeros and ignores any beyond the fourth, e.g. "11.1" gives
	/// {11,1,0,0} and "11.1.0.2.7" gives {11,1,0,2}; a non-numeric part throws FormatException.
	/// </summary>
	private int[] GetDBVersionAsIntArray(string dbVersion)
	{
		int[] vers = { 0, 0, 0, 0 };
		string[] strVersions = dbVersion.Split('.');

		int len = strVersions.Length;
		if (len > 4)
		{
			len = 4;
		}

		for (int i = 0; i < len; i++)
		{
			vers[i] = int.Parse(strVersions[i]);
		}

		return vers;
	}

	/// <summary>
	/// The first differing part decides. With current "11.2.0" and required "11.1.0", part 0 is
	/// equal and at part 1, 2 &gt; 1 returns true; with current "10.9.9" the result is false at
	/// part 0.
	/// </summary>
	private bool IsCurrentDBVersionSufficient(string currentDBVersion, string requiredDBVersion)
	{
		// Check required database version
		int[] requiredVers = GetDBVersionAsIntArray(requiredDBVersion);
		// Check current database version
		int[] currentVers = GetDBVersionAsIntArray(currentDBVersion);

		// Loop from most significant part (at start) to least significant part
		for (int i = 0; i < 4; i++)
		{
			if (requiredVers[i] != currentVers[i])
			{
				// If the both values are NOT equal!
				// Which is highest?
				if (requiredVers[i] > currentVers[i])
				{
					// If the current versionnumber insufficient
					return false;
				}
				else if (requiredVers[i] < currentVers[i])
				{
					// If the current versionnumber sufficient
					return true;
				}
			}
		}
		// If the loop ended, without returning,... the version numbers are equal
		// ...and the Db Version is sufficient
		return true;
	}

	/// <summary>
	/// Rows[0] requires programsetup to hold a databasever row.
	/// </summary>
	private bool IsDBVersionOK(string neededVersion)
	{
		string sql = "SELECT programsetup.value FROM programsetup WHERE programsetup.parm = 'databasever'";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		object[] vals = result_data.Tables[0].Rows[0].ItemArray;
		string currentDBVersion = vals[0].ToString();

		bool version_ok = IsCurrentDBVersionSufficient(currentDBVersion, neededVersion);

		if (!version_ok)
		{
			div_error.InnerHtml = "ERROR:<br />" +
				"Databaseversionen er forældet!<br />" +
				"Den nuværende databaseversion er " + currentDBVersion + "<br />" +
				"Denne version af sitet skal bruge en database med versionsnummer " + neededVersion +
				" eller nyere.";
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Runs four lookups in one call and checks them in order: active web-default types, missing
	/// general settings, and the map API key setting, which is checked only when Google Maps is on.
	/// </summary>
	private bool IsSettingsOK()
	{
		string[] sqlArr = new string[4];
		sqlArr[0] = "SELECT" +
					"\t" + "(CASE WHEN EXISTS (SELECT ver_types.type_id FROM ver_types WHERE ver_types.systype = '0' AND ver_types.web_default = '1' AND ver_types.active = '1') THEN '1' ELSE '0' END) report_web_default," +
					" " + "(CASE WHEN EXISTS (SELECT ver_types.type_id FROM ver_types WHERE ver_types.systype = '2' AND ver_types.web_default = '1' AND ver_types.active = '1') THEN '1' ELSE '0' END) inspec_web_default";
		// Lists only rows that exist with a NULL value; a code with no web_settings row at all
		// yields nothing and passes this check.
		sqlArr[1] = "SELECT settings_name FROM web_settings WHERE module_code = 'ROTTER' AND settings_value IS NULL AND settings_code IN ('01','06','08','09', '10', '12', '13') ORDER BY settings_code";
		sqlArr[2] = "SELECT COALESCE((SELECT value FROM programsetup WHERE parm = 'ver_google_maps'), 'off')";
		sqlArr[3] = "SELECT settings_name FROM web_settings WHERE module_code = 'ROTTER' AND settings_value IS NULL AND settings_code IN ('05') ORDER BY settings_code";

		// Concatenated without separators in array order; reordering or adding a statement changes
		// the hash.
		string hashStr = sqlArr[0] + sqlArr[1] + sqlArr[2] + sqlArr[3];
		DataSet ds = GetMultipleDataFromService(sqlArr, GetMd5Hash(hashStr));

		// Table 0 always has one row holding two '1'/'0' flags built by the CASE expressions.
		string hasReportWebDefault = ds.Tables[0].Rows[0].ItemArray[0].ToString();
		string hasInspectionWebDefault = ds.Tables[0].Rows[0].ItemArray[1].ToString();

		// Check if web_default settings are valid
		if (hasReportWebDefault == "0" || hasInspectionWebDefault == "0")
		{
			string errstr = "";

			if (hasReportWebDefault == "0")
			{
				errstr += " * Der findes ingen aktiv WEB default kode med systemtypen 'Anmeldelse' i Stamdata -&gt; Rotter -&gt; Typer.<br />";
			}

			if (hasInspectionWebDefault == "0")
			{
				errstr += " * Der findes ingen aktiv WEB default kode med systemtypen 'Besøg' i Stamdata -&gt; Rotter -&gt; Typer.<br />";
			}

			div_error.InnerHtml = "ERROR:<br />" + 
				errstr;
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}
		// First table DataSet Tables[0] is used for checking if ReportWebDefault and InspectionWebDefault Settings are valid

		// Check if the rest of the Settings are defined.
		if (ds.Tables[1].Rows.Count > 0)
		{
			string errstr = "";

			for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
			{
				errstr += " * " + ds.Tables[1].Rows[i].ItemArray[0].ToString() + "<br />";
			}

			div_error.InnerHtml = "ERROR:<br />" +
				"Følgende opsætningsparametre er ikke defineret:<br />" + errstr;
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}
		// Second table DataSet Tables[1] is used for checking if the rest of the settings are valid

		// Next meassure only needs to be did if google maps support is on
		if (ds.Tables[2].Rows[0].ItemArray[0].ToString().ToLower().Equals("on") == false)
		{
			// Any value other than "on" (case-insensitive), including the 'off' default, accepts
			// the settings without checking code 05.
			return true;
		}

		// Code 05 is the value GetGoogleMapsEnabled later uses as the API key.
		if (ds.Tables[3].Rows.Count > 0)
		{
			string errstr = "";

			for (int i = 0; i < ds.Tables[3].Rows.Count; i++)
			{
				errstr += " * " + ds.Tables[3].Rows[i].ItemArray[0].ToString() + "<br />";
			}

			div_error.InnerHtml = "ERROR:<br />" +
				"Følgende opsætningsparametre er ikke defineret:<br />" + errstr;
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}
		// Fourth table DataSet Tables[3] is used for checking if the parameters required for google maps are valid

		return true;
	}

	/// <summary>
	/// Pairs the 'SOURCE' increment row with the app_modules row for appl and accepts only when the
	/// stored four-character app_key equals the last four digits of 421105 + last_used² − key. E.g.
	/// last_used = 10 gives 421105 + 100 − 8667 = 412538, so app_key must be 2538. Parse errors or
	/// a result shorter than four digits fall into the catch and give false.
	/// </summary>
	private bool IsModuleRegistered()
	{
		string appl = "webratcom";
		string key = "8667";

		try
		{
			string sql = "SELECT increment.last_used, app_modules.app_key FROM increment, app_modules WHERE increment.table_name = 'SOURCE' AND app_modules.app_module = '" + appl + "'";
			DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
			if (result_data.Tables[0].Rows.Count == 0)
			{
				return false;
			}

			object[] vals = result_data.Tables[0].Rows[0].ItemArray;
			// The key is compared by its four-character text length, so "0538" passes and then
			// parses to 538.
			if (vals[1].ToString().Length != 4)
			{
				return false;
			}

			int last_used = int.Parse(vals[0].ToString());
			int app_key = int.Parse(vals[1].ToString());
			string x = (421105 + (last_used * last_used) - int.Parse(key)).ToString();
			int crypt = int.Parse(x[x.Length - 4].ToString() + x[x.Length - 3].ToString() + x[x.Length - 2].ToString() + x[x.Length - 1].ToString());

			if (crypt != app_key)
			{
				return false;
			}
			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Returns {"true", map id, API key} only when the default map id is U32 or U33
	/// (case-insensitive), the key is longer than 20 characters and ver_google_maps is "on";
	/// otherwise {"false", "", ""}. Tables 0 and 2 must each hold a row.
	/// </summary>
	private string[] GetGoogleMapsEnabled()
	{
		string[] result = { "false", "", "" };

		string[] sql = new string[3];
		sql[0] = "SELECT app_value FROM app_settings WHERE app_section = 'GeoView' AND app_key = 'default_map_id'";
		sql[1] = "SELECT COALESCE((SELECT value FROM programsetup WHERE parm = 'ver_google_maps'), 'off')";
		sql[2] = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '05'";
		DataSet ds = GetMultipleDataFromService(sql, GetMd5Hash(sql[0] + sql[1] + sql[2]));

		string mapId = ds.Tables[0].Rows[0].ItemArray[0].ToString().ToUpper();
		string gmaps = ds.Tables[1].Rows[0].ItemArray[0].ToString().ToLower();
		string apiKey = ds.Tables[2].Rows[0].ItemArray[0].ToString();

		if (mapId.Equals("U32") || mapId.Equals("U33"))
		{
			if (apiKey.Length > 20 && gmaps.Equals("on"))
			{
				result[0] = "true";
				result[1] = mapId;
				result[2] = apiKey;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns setting 12 as stored when it parses to an integer from 20 to 90, otherwise "40";
	/// e.g. "60" gives "60", while "95" and "abc" give "40". TryParse accepts surrounding
	/// whitespace, which stays in the returned text.
	/// </summary>
	private string GetMapSizeProcent()
	{
		string sql = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '12'";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string result = result_data.Tables[0].Rows[0].ItemArray[0].ToString();
		int mapSizeProcent = 0;

		if (int.TryParse(result, out mapSizeProcent) == false)
		{
			return "40";
		}

		if (mapSizeProcent < 20 || mapSizeProcent > 90)
		{
			return "40";
		}

		return result;
	}

	/// <summary>
	/// Lowercases the value and accepts a fixed set of yes-words in Danish and English plus "on"
	/// and "1"; any other value, including an empty one, gives false.
	/// </summary>
	private bool IsFlagOn(string flag)
	{
		flag = flag.ToLower();
		bool result = false;

		switch (flag)
		{
			case "ja":
				result = true;
				break;
			case "j":
				result = true;
				break;
			case "sand":
				result = true;
				break;
			case "yes":
				result = true;
				break;
			case "y":
				result = true;
				break;
			case "true":
				result = true;
				break;
			case "on":
				result = true;
				break;
			case "1":
				result = true;
				break;
		}

		return result;
	}

	/// <summary>
	/// COALESCE turns a missing row into 'nej', so there is always a row and an absent setting
	/// reads as "false"; the result is a string because Page_Load stores it in Session.
	/// </summary>
	private string GetResetPrintIconEnabled()
	{
		string result = "false";
		string sql = "SELECT COALESCE((SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '06'), 'nej')";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string flag = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		if (IsFlagOn(flag))
		{
			result = "true";
		}

		return result;
	}

	/// <summary>
	/// Same scheme for setting code 13.
	/// </summary>
	private string GetResetPrintIconOnNewVisitEnabled()
	{
		string result = "false";
		string sql = "SELECT COALESCE((SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '13'), 'nej')";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string flag = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		if (IsFlagOn(flag))
		{
			result = "true";
		}

		return result;
	}

	/// <summary>
	/// Same scheme for setting code 10.
	/// </summary>
	private string GetShowPlannedVisitsSplashEnabled()
	{
		string result = "false";
		string sql = "SELECT COALESCE((SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '10'), 'nej')";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string flag = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		if (IsFlagOn(flag))
		{
			result = "true";
		}

		return result;
	}

	/// <summary>
	/// Same check as IsModuleRegistered for module "RH"; e.g. last_used = 10 gives 421105 + 100 −
	/// 8272 = 412933, so app_key must be 2933. Returns text for Session.
	/// </summary>
	private string GetRHIntegrationEnabled()
	{
		string appl = "RH";
		string key = "8272";

		try
		{
			string sql = "SELECT increment.last_used, app_modules.app_key FROM increment, app_modules WHERE increment.table_name = 'SOURCE' AND app_modules.app_module = '" + appl + "'";
			DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
			if (result_data.Tables[0].Rows.Count == 0)
			{
				return "false";
			}

			object[] vals = result_data.Tables[0].Rows[0].ItemArray;
			if (vals[1].ToString().Length != 4)
			{
				return "false";
			}

			int last_used = int.Parse(vals[0].ToString());
			int app_key = int.Parse(vals[1].ToString());
			string x = (421105 + (last_used * last_used) - int.Parse(key)).ToString();
			int crypt = int.Parse(x[x.Length - 4].ToString() + x[x.Length - 3].ToString() + x[x.Length - 2].ToString() + x[x.Length - 1].ToString());

			if (crypt != app_key)
			{
				return "false";
			}
			return "true";
		}
		catch
		{
			return "false";
		}
	}

	/// <summary>
	/// Same flag scheme, read from app_settings instead of web_settings.
	/// </summary>
	private string GetVisitDateTimeEnabled()
	{
		string result = "false";
		string sql = "SELECT COALESCE((SELECT app_value FROM app_settings WHERE app_section = 'Rotter' AND app_key = 'desiredStampEnabled'), 'nej')";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string flag = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		if (IsFlagOn(flag))
		{
			result = "true";
		}

		return result;
	}

	/// <summary>
	/// Requires a 'source' row; LogApplAndDbVersion parses this value as an int.
	/// </summary>
	private string GetServerNumber()
	{
		string sql = "SELECT last_used FROM increment WHERE table_name = 'source'";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		return result_data.Tables[0].Rows[0].ItemArray[0].ToString();
	}

	/// <summary>
	/// Expects a line of the form "Version 1.2.3"; Split(' ')[1] gives "1.2.3", and a line without
	/// a space throws.
	/// </summary>
	private string GetApplVersionNumber()
	{
		TextFromToFile.TextFromFile tf = new TextFromToFile.TextFromFile(Page, "");
		ArrayList al = tf.GetTextFromFileAsArray("Version.txt", false);
		// First line of file is always Version number
		// --> Remember that version.txt contains 'Version N.N.N'
		return (al[0].ToString().Split(' '))[1];
	}

	private string GetDbVersionNumber()
	{
		string sql = "SELECT value FROM programsetup WHERE parm = 'databasever'";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		return result_data.Tables[0].Rows[0].ItemArray[0].ToString();
	}

	/// <summary>
	/// Does nothing, so the outcomes of the logging calls begun below are never read.
	/// </summary>
	protected void AsyncCallbackMethod(IAsyncResult asyncResult)
	{
	}

	/// <summary>
	/// The four lookups run before the try, so their failures propagate; only the news-service
	/// calls are guarded, and a failing int.Parse there is swallowed.
	/// </summary>
	private void LogApplAndDbVersion(string applId)
	{
		bool isRegistered = IsModuleRegistered();
		string serverNo = GetServerNumber();
		string applVersion = GetApplVersionNumber();
		string dbVersion = GetDbVersionNumber();

		// LOG newest versions on central news service
		try
		{
			NewsReference.Service_GENews newsRef = new NewsReference.Service_GENews();
			newsRef.Url = "http://news.example/Service_GENews.asmx";
			// A registered module is logged as active, otherwise as inactive; the database version
			// is logged in both cases.
			if (isRegistered)
			{
				newsRef.BeginLogActiveApplicationVersion(int.Parse(serverNo), applId, applVersion, new AsyncCallback(AsyncCallbackMethod), newsRef);
			}
			else
			{
				newsRef.BeginLogInactiveApplicationVersion(int.Parse(serverNo), applId, applVersion, new AsyncCallback(AsyncCallbackMethod), newsRef);
			}
			newsRef.BeginLogDatabaseVersion(int.Parse(serverNo), dbVersion, new AsyncCallback(AsyncCallbackMethod), newsRef);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Sends a stored procedure call with the application id, version and "1"/"0" for registration;
	/// Page_Load runs it before IsApplVersionOK.
	/// </summary>
	private void LogApplVersion(string applId)
	{
		string appId = applId;
		string version = GetApplVersionNumber();
		string registered = "0";

		if (IsModuleRegistered())
		{
			registered = "1";
		}

		string sql = "geokon.up_geo_ext_appl_version_current '" + appId + "', '" + version + "', '" + registered + "'";
		SetDataToService(sql, GetMd5Hash(sql));
	}

	private bool IsApplVersionOK(string applId)
	{
		string appId = applId;
		string version = GetApplVersionNumber();
		// Returns '0' when this id and version are listed in the expired table, otherwise '1' from
		// COALESCE.
		string sql = "SELECT COALESCE((SELECT '0' FROM geo_ext_appl_version_expired WHERE appl_id = '" + appId + "' AND version_number = '" + version + "'), '1')";
		DataSet result_data = GetDataFromService(sql, GetMd5Hash(sql));
		string test = result_data.Tables[0].Rows[0].ItemArray[0].ToString();

		if (test.Equals("0"))
		{
			div_error.InnerHtml = "ERROR:<br />" +
				"Denne version (" + version + ") af sitet er forældet og skal opgraderes!";
			div_error.Attributes.Add("style", "display:block;");
			div_main.Attributes.Add("style", "display:none;");
			return false;
		}

		return true;
	}

	/// <summary>
	/// The proxy choice and signing policy are set on every request, postbacks included, because
	/// the login handler also calls the wrappers. The checks and Session values are set only on the
	/// first load.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (System.Configuration.ConfigurationManager.AppSettings["UseWsSubstitude"] == "true")
		{
			useWsSubstitude = true;
		}
		else
		{
			// The signing policy is applied only to the real web service, never to the substitute.
			webService.SetPolicy("Signing");
		}

		if (!IsPostBack)
		{
			// You see, this identification is case sensitive
			string applId = "web_Rottebekaempelse";

			// Check WS Version
			if (!IsWsVersionOK("1.1.3"))
			{
				return;
			}

			// Check DB Version
			if (!IsDBVersionOK("11.1.0"))
			{
				return;
			}

			// LOG latest applicationversion
			LogApplVersion(applId);

			// NOW - after LOGGING the application version, check if the Application version is OK!
			if (!IsApplVersionOK(applId))
			{
				return;
			}

			// Check Settings
			if (!IsSettingsOK())
			{
				return;
			}

			// Check registration - redirect if not registered
			if (!IsModuleRegistered())
			{
				Response.Redirect("~/ModuleNotRegistered.aspx");
				// Redirect normally ends the response; the return keeps the remaining setup from
				// running if it does not.
				return;
			}

			// Check if google maps should be supported
			Session["googleMaps"] = GetGoogleMapsEnabled();
			Session["mapOption"] = "default";

			// Get procent for map-size
			Session["mapSizeProcent"] = GetMapSizeProcent();
			// Puts the percentage in the page's hidden field.
			HiddenField_MapSizeProcent.Value = Session["mapSizeProcent"].ToString();

			// Session["googleMaps"] is the array from GetGoogleMapsEnabled; element 0 decides
			// whether the map button is shown.
			if (((string[])(Session["googleMaps"]))[0].Equals("false") == true)
			{
				div_googleMapsButton.Attributes.Add("style", "display:none;");
			}

			//Check if icon needs to be reset
			Session["ResetPrintIconEnabled"] = GetResetPrintIconEnabled();
			Session["ResetPrintIconOnNewVisitEnabled"] = GetResetPrintIconOnNewVisitEnabled();
			Session["ShowPlannedVisitsSplashEnabled"] = GetShowPlannedVisitsSplashEnabled();

			Session["RHIntegrationEnabled"] = GetRHIntegrationEnabled();
			// The info block is shown only when the RH key check passed.
			if (Session["RHIntegrationEnabled"].ToString() == "true")
			{
				div_info.Style.Add("display", "block");
			}

			Session["VisitDateTimeEnabled"] = GetVisitDateTimeEnabled();

			// Check connection to DB
			div_connectedTo.InnerText = ConnectedToDB();

			// Show "Version.txt" on browserscreen
			// First line of file is shown
			SetProgVers();
		}
	}

	/// <summary>
	/// On success CheckLogin redirects and this check is not reached; on failure the "ERROR "
	/// prefix is cut off and the rest shown, so every returned string must begin with "ERROR ".
	/// </summary>
	protected void btn_login_Click(object sender, EventArgs e)
	{
		string result = CheckLogin(tb_username.Text, tb_password.Text);
		if (result.Substring(0, "ERROR".Length) == "ERROR")
		{
			div_unknownUser.InnerText = result.Substring("ERROR ".Length);
			div_unknownUser.Style.Add("display", "block");
		}
	}
}
