/*
 * Builds the start page for rat reports: filtered lists of reports, planned and executed visits
 * and addresses, served mostly through ASP.NET client callbacks. GetCallbackResult picks a handler
 * by the command prefix of the callback argument. The list handlers build SQL text, send it with a
 * hash of the text plus a shared secret to the data service or its substitute, and turn the
 * returned rows into HTML that goes back to the browser as tab-separated parts. GetList stores its
 * argument string in Session["listArguments"], so the assign handlers, the quick-visit save and a
 * first page load can redraw the same list afterwards. A quick visit needs
 * GetInitializeQuickInspection to put the site and report numbers in session before
 * GetSaveQuickInspection reads them back. Page_Load chooses the service, checks the session login
 * and, on the first load only, fills the dropdowns and either restores the last list or shows
 * today's planned-visit counts.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data;
using System.Configuration;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

public partial class Rotte_start : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Tells CreateList which CreateRecord_ method renders each row. Address also makes CreateList
    /// put the summed report count in the title in place of the total-count query.
    /// </summary>
    enum RecordMethod
    {
        /// <summary>
        /// Report rows with 13 columns, rendered by CreateRecord_Default; used by all report lists
        /// except the acute one.
        /// </summary>
        Default,
        /// <summary>
        /// Address rows from GetSql_adresse, rendered by CreateRecord_Address, with no checkbox
        /// column.
        /// </summary>
        Address,
        /// <summary>
        /// Acute report rows, which have a time column at index 2 and no contact column.
        /// </summary>
        AkutteAnmeldelser,
        /// <summary>
        /// Visit rows with the inspection number at index 12; the checkbox id gets a fourth '#'
        /// field.
        /// </summary>
        Besoeg
    }

    /// <summary>
    /// Default data service proxy. Every query, update and sequence-number request goes through it
    /// with a hash, unless useWsSubstitude is set. Page_Load gives it the "Signing" policy only
    /// when the substitute is not in use.
    /// </summary>
    private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
    /// <summary>
    /// Alternating row classes chosen by row index modulo 2 in CreateList: row 0 gets record1, row
    /// 1 record2, row 2 record1 again.
    /// </summary>
    private string[] cssClass = { "record1", "record2" };
    /// <summary>
    /// Alternative service with the same call shapes. It is used by every wrapper below when
    /// useWsSubstitude is true, and its SendMail also takes the server path of the Config folder.
    /// </summary>
    private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();
    /// <summary>
    /// Static, so it is read from the SharedSecret app setting once per application domain and
    /// appended to every input hashed by GetMd5Hash.
    /// </summary>
    private static string secret = ConfigurationManager.AppSettings["SharedSecret"];

    /// <summary>
    /// Created anew in Page_Load for each request, with "Log" as its folder argument.
    /// </summary>
    private TextFromToFile.TextToFile logFile;

    /// <summary>
    /// Set in Page_Load from the UseWsSubstitude app setting on each request; every service wrapper
    /// and SendMail branch on it.
    /// </summary>
    private bool useWsSubstitude = false;

    /// <summary>
    /// Client script for a callback, made in Page_Load and protected so the markup can emit it. The
    /// browser passes its argument as "Command", receives the result in CallBackHandler and errors
    /// in OnError.
    /// </summary>
    protected string _callbackstr;

    /// <summary>
    /// ASP.NET calls RaiseCallbackEvent and then GetCallbackResult within one callback request, so
    /// this field carries the argument from the first to the second.
    /// </summary>
    protected string _eventArgument = "";

    /// <summary>
    /// Creates the SQL string for the seleceted RAT_DISTRICT 
    /// </summary>
    /// <param name="rat_district_list">The rat_distrikt_ list.</param>
    /// <returns></returns>
    private string Get_rat_district_sql_string(string rat_district_list)
    {
        // The value is one of three kinds: "Alle" adds no condition, "Ingen" matches sites without
        // a district, and any other value is compared as a district code. The fragment uses the
        // rat_site alias, so callers must join that table under that name.
        string sql;

        // valgt RAT_DISTRIKT
        if (rat_district_list != "Alle")
        {
            // ingen RAT_DISTRIKT
            if (rat_district_list == "Ingen")
            {
                // Each fragment starts with AND and ends with a space, so the list builders can
                // append it right after the date range.
                sql = "AND rat_site.rat_district IS NULL ";
            }
            // specifikt RAT_DISTRIKT
            else
            {
                // For example, the value 3 gives "AND rat_site.rat_district = '3' ".
                sql = "AND rat_site.rat_district = '" + rat_district_list + "' ";
            }

            return sql;
        }

        // alle RAT_DISTRIKTer
        else
        {
            // An empty string means "no filter" here, so the three helpers can be concatenated
            // without checking which ones apply.
            return "";
        }
    }

    /// <summary>
    /// Creates the SQL string for the seleceted VER_FIRM 
    /// </summary>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <returns></returns>
    private string Get_ver_firm_sql_string(string ver_firm_list)
    {
        // Same three-way rule as the district helper, applied to the firm code on rat_site: "Alle"
        // adds nothing, "Ingen" means no firm, any other value is an exact code.
        string sql;

        // valgt firma
        if (ver_firm_list != "Alle")
        {
            // ingen firma
            if (ver_firm_list == "Ingen")
            {
                // Matches sites where no firm is recorded.
                sql = "AND rat_site.ver_firm IS NULL ";
            }
            // specifikt firma
            else
            {
                // The firm code comes from the value of a firm dropdown filled from ver_firm.
                sql = "AND rat_site.ver_firm = '" + ver_firm_list + "' ";
            }

            return sql;
        }

        // alle firmaer
        else
        {
            // No condition, so every firm and sites without a firm are all kept.
            return "";
        }
    }

    /// <summary>
    /// Creates the SQL string for the seleceted Zone
    /// </summary>
    /// <param name="zone_list">The zone_list.</param>
    /// <returns></returns>
    private string Get_zone_sql_string(string zone_list)
    {
        // The zone filter tests std00005.zone, so every caller's FROM clause joins std00005 on
        // rat_site.bbr_zone. The values b, l and i come from PopulateDropDownListZone.
        string sql;

        // valgt zone
        if (zone_list != "Alle")
        {
            // ingen zone
            if (zone_list == "Ingen")
            {
                // Sites whose zone join found no row, or whose zone is NULL, match here.
                sql = "AND std00005.zone IS NULL ";
            }
            // specifik zone
            else
            {
                // For example, the zone list value "b" gives "AND std00005.zone = 'b' ".
                sql = "AND std00005.zone = '" + zone_list + "' ";
            }

            return sql;
        }
        // alle zoner
        else
        {
            // With "Alle" the std00005 join is still made but does not filter anything.
            return "";
        }
    }

    /// <summary>
    /// Gets the SQL string for ADRESSE.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="rat_district">The rat_district.</param>
    /// <param name="ver_firm">The ver_firm.</param>
    /// <param name="postal_codes_id">The postal_codes_id.</param>
    /// <param name="site_address">The site_address.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_adresse(string orderBy, string rat_district, string ver_firm, string postal_codes_id, string site_address, bool countOnly)
    {
        // Column order is what CreateRecord_Address reads: 0 property number, 1 access address, 2
        // property name, 3 postal code, 4 town, 5 site_seq_no (empty when the address has no rat
        // site), 6 to 8 road code and house numbers, 9 open and 10 closed report counts. As SQL
        // ordinals the two counts are 10 and 11, which the address header uses to sort.
        string selectClause = "SELECT COALESCE(site.eejdnr, cast(addr.eejdnr as integer)), COALESCE(site.site_address, addr.site_address), COALESCE(site.site_name, addr.site_name), COALESCE(site.postal_codes_id, addr.postal_codes_id), postal_codes_name, site.site_seq_no, addr.road_code, addr.house_no_1, addr.house_no_2, (SELECT COUNT(*) FROM ver_report WHERE ver_report.closed = '0' AND ver_report.site_seq_no = site.site_seq_no), (SELECT COUNT(*) FROM ver_report WHERE ver_report.closed = '1' AND ver_report.site_seq_no = site.site_seq_no) ";
        // The query starts from addr_entry, so an address shows even without a site. A site is
        // joined only if its type is the first one with sys_type 'rat' and its house numbers
        // match, with two NULLs counted as equal. The postal code comes from the site when set and
        // from the address otherwise.
        string fromClause = "FROM addr_entry addr LEFT OUTER JOIN site ON (addr.road_code = site.road_code) AND (site_type_id = (SELECT TOP 1 site_type_id FROM site_type WHERE sys_type = 'rat')) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) LEFT OUTER JOIN rat_site AS rs ON rs.site_seq_no = site.site_seq_no " + " LEFT OUTER JOIN rat_district AS d ON rs.rat_district = d.code LEFT OUTER JOIN ver_firm AS vf ON rs.ver_firm = vf.code " + "LEFT OUTER JOIN postal_codes pc ON COALESCE(site.postal_codes_id, addr.postal_codes_id) = pc.postal_codes_id ";
        // This base condition drops rows with house number 0 and lets every later filter begin
        // with AND.
        string whereClause = "WHERE addr.house_no_1 <> 0 ";
        // orderBy goes into the SQL as it stands; GetList accepts it only after IsSortExpression
        // has matched it.
        string orderByClause = "ORDER BY " + orderBy;

        // rat_district valgt
        if (rat_district.Length > 0 && rat_district != "Alle")
        {
            // ingen rat_district valgt
            if (rat_district == "Ingen")
            {
                // Unlike the shared helpers, this builder treats an empty value like "Alle",
                // because the splash fields may be left unset.
                whereClause += "AND rs.rat_district IS NULL ";
            }
            // alle rat_district undtagen "Ingen"
            else
            {
                // The district code is compared on the rs alias used in this query's FROM clause.
                whereClause += "AND rs.rat_district = '" + rat_district + "' ";
            }
        }

        // ver_firm valgt
        if (ver_firm.Length > 0 && ver_firm != "Alle")
        {
            // ingen ver_firm valgt
            if (ver_firm == "Ingen")
            {
                // Addresses without a rat site also have a NULL rs.ver_firm, so they match "Ingen"
                // as well.
                whereClause += "AND rs.ver_firm IS NULL ";
            }
            // alle ver_firm undtagen "Ingen"
            else
            {
                // The firm code is compared against the joined rat_site row.
                whereClause += "AND rs.ver_firm = '" + ver_firm + "' ";
            }
        }

        // postal_codes_id valgt
        if (postal_codes_id.Length > 0 && postal_codes_id != "Alle")
        {
            // The code is compared with the site's postal code, or the address's when the site has
            // none, the same fallback as the select list.
            whereClause += "AND COALESCE(site.postal_codes_id, addr.postal_codes_id) = '" + postal_codes_id + "' ";
        }

        // site_address valgt
        if (site_address.Length > 0)
        {
            // Prefix match on the stored address. The first test removes apostrophes from it, and
            // the second also removes periods, so input typed without a period still matches an
            // address stored with one. CleanString has already removed apostrophes from the input.
            whereClause += "AND (REPLACE(addr.site_address,'''','') like '" + site_address + "%' OR REPLACE(REPLACE(addr.site_address,'.',''),'''','') like '" + site_address + "%') ";
        }

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // er evt et count ønsket
        if (countOnly)
        {
            // The count query reuses FROM and WHERE so it counts the same rows. ORDER BY is left
            // out because a single COUNT(*) has nothing to sort.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;    
        }

        // GetList builds this twice, once with countOnly false and once with true, and CreateList
        // sends both together.
        return sql;
    }

    /// <summary>
    /// Gets the SQL string for ANMELDELSE.
    /// </summary>
    /// <returns></returns>
    private string GetSql_anmeldelse()
    {
        // Returns at most 150 reports with no filter, the date in style 105 (dd-mm-yyyy), the
        // closed flag shown as Ja or Nej, ordered by report date.
        string sql = "SELECT TOP 150 CONVERT(VARCHAR(10), ver_report.report_date , 105), ver_report.report_printed, ver_report.report_time, ver_types.type_name, ver_report.comments, case ver_report.closed when 1 then 'Ja' when 0 then 'Nej' end closed, ver_report.site_seq_no, ver_report.report_seq_no FROM ver_report ";
        sql += "LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_report.type_id ";
        sql += "LEFT OUTER JOIN road_codes ON road_codes.road_code = ver_report.road_code ";
        sql += "ORDER BY ver_report.report_date";
        
        // The SQL is returned as text only; nothing is run here.
        return sql;
    }

    /// <summary>
    /// Gets the SQL string for UAFSLUTTEDE ANMELDELSER.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_uafsluttede_anmeldelser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // The date boxes hold dd-mm-yyyy and the query needs yyyy-mm-dd, so 10-05-2009 becomes
        // 2009-05-10 before it goes into BETWEEN.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Session["ResetPrintIconEnabled"] must be present, because ToString on a missing session
        // value throws.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Without "show all" the list is capped at 150 rows. The count query has no cap, so the
        // title can read "150 af 412".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // print_icon is '0' when never printed. Otherwise it is '1' when alwaysPrint is 0, and
        // when alwaysPrint is 1 it is '1' only if printed today: a report printed yesterday shows
        // the icon with the setting off and hides it with it on. The columns match
        // CreateRecord_Default: 0 icon, 1 date, 2 address, 3 postal code, 4 reporter, 5 phone, 6
        // observed type, 7 call-back Ja/Nej, 8 responsible, 9 securing firm, 10 site, 11 report,
        // 12 desired visit date.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(varchar(10), ver_report.report_date, 105), site.site_address, site.postal_codes_id, ver_report.name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), (CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        // The INNER JOIN to site drops reports without a site. rat_site and std00005 are joined
        // for the district, firm and zone fragments, and road_codes is joined for the address sort
        // expression sent by the header.
        string fromClause = "FROM ver_report INNER JOIN site on site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // Open reports (closed = 0) of site type 'rotter' inside the inclusive date range,
        // narrowed by the three optional fragments.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = 0 AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        // The sort expression comes unchanged from the header that was clicked, or from the saved
        // list arguments.
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Only FROM and WHERE are reused, so the TOP cap and the sort do not affect the total.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for AFSLUTTEDE ANMELDELSER. 
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_afsluttede_anmeldelser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion as the open-report list; input shorter than ten characters makes
        // Substring throw.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Controls the print_icon rule in the select list exactly as in the open-report query.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Same 150-row cap unless the show-all flag is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // The column layout is the same as the open-report list, since both are drawn by
        // CreateRecord_Default.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(varchar(10), ver_report.report_date, 105), site.site_address, site.postal_codes_id, ver_report.name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), (CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        string fromClause = "FROM ver_report INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // Differs from the open-report list only in closed = 1.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = 1 AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Gives the uncapped total for the title.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for NYE ANMELDELSER. 
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_nye_anmeldelser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Dates go from dd-mm-yyyy to yyyy-mm-dd as in the other lists.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Print-icon setting, read from session as in the sibling queries.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Row cap, removed when show-all is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // Same Default column layout, so CreateRecord_Default can render it.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(VARCHAR(10), ver_report.report_date , 105), site.site_address, site.postal_codes_id, ver_report.name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), (CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        string fromClause = "FROM ver_report INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // A new report is an open one that has no ver_inspec row at all, whether or not it was
        // executed.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = 0 AND not exists (SELECT 1 FROM ver_inspec WHERE ver_inspec.report_seq_no = ver_report.report_seq_no) AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        // The sort expression is appended unchanged.
        string orderByClause = "ORDER BY  " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Total for the title.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for ANMELDERSER MED PLANLAGTE BESØG.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_anmeldelser_med_planlagte_besoeg(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion as the other report lists.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Same print-icon session switch.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Row cap, removed when show-all is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // The same Default layout, split over several literals.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, " +
        "CONVERT(VARCHAR(10), ver_report.report_date , 105), site.site_address, site.postal_codes_id, ver_report.name, " + 
        "(CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone " +
        "ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), " + 
        "(CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, " + 
        "(SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        string fromClause = "FROM ver_report INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // Keeps open reports that have at least one inspection still marked executed = '0'.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = 0 " + 
        "AND exists (SELECT 1 FROM ver_inspec WHERE ver_inspec.report_seq_no = ver_report.report_seq_no AND ver_inspec.executed = '0') " + 
        "AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        // Sort taken unchanged from the request.
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Uncapped total for the title.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for AKUTTE ANMELDELSER.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_akutte_anmelderser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Same print-icon session switch.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Row cap, removed when show-all is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // The acute layout adds the report time as hh:mm (style 108 cut to five characters) at
        // index 2 and drops the call-back column. Columns 3 to 11 are address, postal code,
        // reporter, phone, observed type, responsible, securing firm, site and report, as read by
        // CreateRecord_AkutteAnmeldelser.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, " +
            "CONVERT(VARCHAR(10), ver_report.report_date, 105), CONVERT(VARCHAR(5), ver_report.report_time, 108), site.site_address, site.postal_codes_id, ver_report.name, " +
            "(CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, " +
            "Coalesce(ver_sitetype.site_type_name, ''), ver_report.responsible_userid, " +
            "(SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no ";
        // Same joins as the Default lists.
        string fromClause = "FROM ver_report INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // The test ver_sitetype.alarm = '1' also drops reports whose site type did not join,
        // because a NULL alarm fails the test.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_sitetype.alarm = '1' AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        // Sort appended unchanged.
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Uncapped total.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for PLANLAGTE BESØG. 
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_planlagte_besoeg(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // These dates filter on inspec_date, not on report_date.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Same print-icon session switch.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Row cap, removed when show-all is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // One row per inspection. Columns: 0 icon, 1 visit date, 2 time, 3 address, 4 site name, 5
        // postal code (site, then address, then '0000'), 6 town, 7 enforcement label, 8
        // responsible, 9 firm, 10 site, 11 report, 12 inspection. The label is 'Pri/Off' when open
        // enforcements exist with receiver types O and P, 'Offent.' when only O, 'Privat' when
        // only P, and empty otherwise.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105),\t CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108),  site.site_address, site.site_name, coalesce(site.postal_codes_id, addr.postal_codes_id,'0000'), Coalesce(pc.postal_codes_name,''), (CASE WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) AND EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Pri/Off' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Offent.' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Privat' ELSE '' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_inspec.insp_seq_no ";
        // Starts from ver_inspec. addr_entry is joined on road code and house numbers, with NULLs
        // counted as equal, only to fill in the postal code and town.
        string fromClause = "FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN addr_entry addr ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code LEFT OUTER JOIN postal_codes pc ON coalesce(site.postal_codes_id, addr.postal_codes_id,'0000') = pc.postal_codes_id ";
        // Unexecuted visits on open reports whose visit date falls in the range.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND ver_inspec.inspec_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        // The visit header sorts "8 DESC", which is SQL ordinal 8, the enforcement label.
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Counts inspections, not reports, so one report with two planned visits counts twice.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for UFORHDELTE ANMELDELSER.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_ufordelte_anmeldelser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        // Same print-icon session switch.
        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        // Row cap, removed when show-all is "1".
        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        // Default layout for CreateRecord_Default.
        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(varchar(10), ver_report.report_date, 105), site.site_address, site.postal_codes_id, ver_report.name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), (CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        string fromClause = "FROM ver_report INNER JOIN site on site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // Unassigned means the open report has no responsible user.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_report.responsible_userid IS NULL AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            // Uncapped total.
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for MINE ANMELDELSER.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_mine_anmeldelser(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // The logged-in user's id is compared with responsible_userid; a missing session user
        // throws here.
        string userID = Session["user"].ToString();
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(varchar(10), ver_report.report_date, 105), site.site_address, site.postal_codes_id, ver_report.name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report.telephone + ' / ' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, Coalesce(ver_sitetype.site_type_name, ''), (CASE WHEN ver_report.contact_informer = '1' THEN 'Ja' ELSE 'Nej' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_report.desired_visit_date ";
        string fromClause = "FROM ver_report INNER JOIN site on site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code ";
        // Open reports assigned to the current user within the date range.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_report.responsible_userid = '" + userID + "' AND ver_report.report_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for MINE PLANLAGTE BESØG.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_mine_planlagte_besoeg(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // The current user filters the visits by the responsible user of each report.
        string userID = Session["user"].ToString();
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105),\t CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108),  site.site_address, site.site_name, coalesce(site.postal_codes_id, addr.postal_codes_id,'0000'), Coalesce(pc.postal_codes_name,''), (CASE WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) AND EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Pri/Off' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Offent.' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Privat' ELSE '' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_inspec.insp_seq_no ";
        string fromClause = "FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN addr_entry addr ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code LEFT OUTER JOIN postal_codes pc ON coalesce(site.postal_codes_id, addr.postal_codes_id,'0000') = pc.postal_codes_id ";
        // Unexecuted visits on open reports that the current user is responsible for.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND ver_report.responsible_userid = '" + userID + "' AND ver_inspec.inspec_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for UFORDELTE PLANLAGTE BESØG.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_ufordelte_planlagte_besoeg(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion, applied to inspec_date.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105),\t CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108),  site.site_address, site.site_name, coalesce(site.postal_codes_id, addr.postal_codes_id,'0000'), Coalesce(pc.postal_codes_name,''), (CASE WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) AND EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Pri/Off' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Offent.' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Privat' ELSE '' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_inspec.insp_seq_no ";
        string fromClause = "FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN addr_entry addr ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code LEFT OUTER JOIN postal_codes pc ON coalesce(site.postal_codes_id, addr.postal_codes_id,'0000') = pc.postal_codes_id ";
        // Unexecuted visits on open reports that have no responsible user.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND ver_report.responsible_userid IS NULL AND ver_inspec.inspec_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for UDFØRTE BESØG.
    /// </summary>
    /// <param name="orderBy">The order by.</param>
    /// <param name="dateFrom">The date from.</param>
    /// <param name="dateTo">The date to.</param>
    /// <param name="rat_district_list">The rat_district_list.</param>
    /// <param name="ver_firm_list">The ver_firm_list.</param>
    /// <param name="zone_list">The zone_list.</param>
    /// <param name="showAll">The showAll.</param>
    /// <param name="countOnly">if set to <c>true</c> [count only].</param>
    /// <returns></returns>
    private string GetSql_udfoerte_besoeg(string orderBy, string dateFrom, string dateTo, string rat_district_list, string ver_firm_list, string zone_list, string showAll, bool countOnly)
    {
        // Same date conversion, applied to inspec_date.
        dateFrom = ConvertDisplayDateToSystemDate(dateFrom);
        dateTo = ConvertDisplayDateToSystemDate(dateTo);
        string alwaysPrint = "0";

        if (Session["ResetPrintIconEnabled"].ToString() == "true")
        {
            alwaysPrint = "1";
        }

        string showAllOrTop = "TOP 150 ";
        if (showAll == "1")
        {
            showAllOrTop = "";
        }

        string selectClause = "SELECT " + showAllOrTop + "(CASE WHEN report_printed_date IS NULL THEN '0' WHEN 0 = " + alwaysPrint + " THEN '1' WHEN DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) > DATEADD(dd, 0, DATEDIFF(dd, 0, report_printed_date)) THEN '0' ELSE '1' END) print_icon, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105),\t CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108),  site.site_address, site.site_name, coalesce(site.postal_codes_id, addr.postal_codes_id,'0000'), Coalesce(pc.postal_codes_name,''), (CASE WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) AND EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Pri/Off' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'O' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Offent.' WHEN EXISTS (SELECT 1 FROM ver_enforce WHERE ver_enforce.closed = '0' AND ver_enforce.receiver_type = 'P' AND ver_enforce.report_seq_no = ver_inspec.report_seq_no) THEN 'Privat' ELSE '' END), ver_report.responsible_userid, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, ver_report.site_seq_no, ver_report.report_seq_no, ver_inspec.insp_seq_no ";
        string fromClause = "FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no LEFT OUTER JOIN rat_site ON rat_site.site_seq_no = site.site_seq_no LEFT OUTER JOIN std00005 ON std00005.code = rat_site.bbr_zone LEFT OUTER JOIN addr_entry addr ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) LEFT OUTER JOIN ver_sitetype ON ver_report.site_type_id = ver_sitetype.site_type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = site.road_code LEFT OUTER JOIN postal_codes pc ON coalesce(site.postal_codes_id, addr.postal_codes_id,'0000') = pc.postal_codes_id ";
        // Executed visits in the range. There is no closed test, so visits on closed reports are
        // listed too.
        string whereClause = "WHERE site.site_type_id = 'rotter' AND ver_inspec.executed = '1' AND ver_inspec.inspec_date BETWEEN '" + dateFrom + "' AND '" + dateTo + "' " + Get_rat_district_sql_string(rat_district_list) + Get_ver_firm_sql_string(ver_firm_list) + Get_zone_sql_string(zone_list);
        string orderByClause = "ORDER BY " + orderBy;

        // default er at hente alle recorder med paging/cursor
        string sql = selectClause + fromClause + whereClause + orderByClause;

        // skal alle records hentes eller kun count
        if (countOnly)
        {
            sql = "SELECT COUNT(*) " + fromClause + whereClause;
        }

        return sql;
    }

    /// <summary>
    /// Gets the SQL string for SEWER DEFECT.
    /// </summary>
    /// <param name="insp_seq_no">The insp_seq_no.</param>
    /// <returns></returns>
    private string GetSql_select_sewerDefect(string insp_seq_no)
    {
        // Returns one row for the receipt: 0 the address or site name joined with postal code and
        // town, 1 date, 2 time, 3 the sewer_defect code as Danish text (U gives '?', unknown codes
        // give 'N/A'). CreateSewerDefectReceipt reads these four positions.
        string sql = "SELECT COALESCE(site.site_address, site.site_name) + ', ' + site.postal_codes_id + ' ' + (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id), CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), (CASE ver_inspec.sewer_defect WHEN 'U' THEN '?' WHEN 'I' THEN 'Ikke undersøgt' WHEN 'N' THEN 'Nej' WHEN 'P' THEN 'Ja, privat' WHEN 'O' THEN 'Ja, offentlig' WHEN 'B' THEN 'Ja, privat & offentlig' ELSE 'N/A' END) FROM ver_inspec JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE ver_inspec.insp_seq_no = " + insp_seq_no;

        // insp_seq_no is appended unquoted; the caller passes the number generated by the sequence
        // service.
        return sql;
    }

    /// <summary>
    /// Gets the SQL string for PLANNED VISITS on the current date
    /// </summary>
    /// <returns></returns>
    private string GetSql_select_plannedVisits(string responsible_userid)
    {
        // One row of three counts of today's unexecuted visits on open reports: the given user's,
        // the unassigned ones and all of them. Dates are compared by day after cutting off the
        // time of day.
        string sql = "SELECT (SELECT COUNT(*) FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND DATEADD(dd, 0, DATEDIFF(dd, 0, ver_inspec.inspec_date)) = DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) AND ver_report.responsible_userid = '" + responsible_userid + "'), (SELECT COUNT(*) FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND DATEADD(dd, 0, DATEDIFF(dd, 0, ver_inspec.inspec_date)) = DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())) AND ver_report.responsible_userid IS NULL), (SELECT COUNT(*) FROM ver_inspec INNER JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no INNER JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE site.site_type_id = 'rotter' AND ver_report.closed = '0' AND ver_inspec.executed = '0' AND DATEADD(dd, 0, DATEDIFF(dd, 0, ver_inspec.inspec_date)) = DATEADD(dd, 0, DATEDIFF(dd, 0, GETDATE())))";

        // SetPlannedVisitSplash reads these three counts by position.
        return sql;
    }

    /// <summary>
    /// Gets the SQL string for ver_report
    /// </summary>
    /// <returns></returns>
    private string GetSql_select_report(string report_seq_no)
    {
        // IsReportClosed reads column 4, the closed flag. Dates come back as dd-mm-yyyy and the
        // time as hh:mm.
        return "SELECT ver_report.report_seq_no, CONVERT(VARCHAR(10), ver_report.report_date, 105), CONVERT(VARCHAR(5), ver_report.report_time, 108), ver_report.name_type, ver_report.closed, ver_types.type_id, ver_sitetype.site_type_id, ver_report.comments, ver_report.name, ver_report.telephone, ver_report.mobile_phone, ver_report.email, ver_report.contact_informer, ver_report.init, ver_report.responsible_userid, CONVERT(VARCHAR(10),ver_report.desired_visit_date, 105), ver_report.desired_visit_time FROM ver_report LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_report.type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = ver_report.road_code LEFT OUTER JOIN ver_sitetype ON ver_sitetype.site_type_id = ver_report.site_type_id WHERE report_seq_no = " + report_seq_no;
    }

    /// <summary>
    /// Gets the SQL string for inspections not executed
    /// </summary>
    /// <param name="report_seq_no">The report_seq_no.</param>
    /// <returns></returns>
    private string Getsql_select_inspec_count(string report_seq_no)
    {
        // COALESCE counts an inspection with a NULL executed flag as not executed.
        return "SELECT COUNT(*) FROM ver_inspec WHERE COALESCE(ver_inspec.executed, '0') = '0' AND ver_inspec.report_seq_no = " + report_seq_no;
    }

    /// <summary>
    /// Creates the header layout for the default list.
    /// </summary>
    /// <returns></returns>
    private string CreateHeader_Default(string overskrift)
    {
        // The setting adds a "Ønsk.dato" (desired date) column and narrows the phone and observed
        // columns. CreateRecord_Default checks the same session value, so header and rows keep the
        // same widths. Each header cell passes the list name and an ORDER BY expression to
        // HentOversigtsLister, and each expression must pass IsSortExpression when it reaches
        // GetList.
        if (Session["VisitDateTimeEnabled"].ToString() == "true")
        {
            // Widths 73, 73, 146, 40, 113, 82, 106, 34, 60 and 40 match the cells in the first
            // return of CreateRecord_Default.
            return "<div style=\"cursor:default;\"><div style=\"float:left; padding-left:1px; width:19px;\"><input type=\"checkbox\" class=\"checkBox\" onclick=\"ChangeCheckBoxStatus(this)\" /></div><div style=\"float:left; padding-left:16px; padding-top:2px;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:73px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')\">Dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:73px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'CONVERT(VARCHAR, ver_report.desired_visit_date, 102) DESC')\">Ønsk.dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:146px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Adgangsadresse</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'site.postal_codes_id')\">Postnr</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:113px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.name')\">Anmelder</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:82px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.telephone')\">Tlf. / Mobil</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:106px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_sitetype.site_type_name')\">Observeret</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:34px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.contact_informer DESC')\">Ring</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:60px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.responsible_userid')\">Ansvarlig</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'sikring DESC')\">Sikring</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
        }

        // Widths 73, 146, 40, 113, 72, 191, 34, 60 and 40 match the second return of
        // CreateRecord_Default.
        return "<div style=\"cursor:default;\"><div style=\"float:left; padding-left:1px; width:19px;\"><input type=\"checkbox\" class=\"checkBox\" onclick=\"ChangeCheckBoxStatus(this)\" /></div><div style=\"float:left; padding-left:16px; padding-top:2px;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:73px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')\">Dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:146px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Adgangsadresse</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'site.postal_codes_id')\">Postnr</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:113px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.name')\">Anmelder</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:72px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.telephone')\">Tlf. / Mobil</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:191px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_sitetype.site_type_name')\">Observeret</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:34px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.contact_informer DESC')\">Ring</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:60px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.responsible_userid')\">Ansvarlig</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'sikring DESC')\">Sikring</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates the header layout for the adresse list.
    /// </summary>
    /// <returns></returns>
    private string CreateHeader_Address()
    {
        // There is no checkbox column because address rows have none. "10 desc" and "11 desc" sort
        // by the open and closed count columns of GetSql_adresse by SQL ordinal.
        return "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\">" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:80px;\" onclick=\"HentOversigtsLister('Adresse', 'addr.eejdnr')\">Ejendomsnr</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:200px;\" onclick=\"HentOversigtsLister('Adresse', 'addr.road_name, addr.house_no_1, addr.house_no_2')\">Adgangsadresse</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:200px;\" onclick=\"HentOversigtsLister('Adresse', 'addr.road_name, addr.house_no_1, addr.house_no_2')\">Ejendomsadresse</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('Adresse', 'addr.postal_codes_id')\">Postnr</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:100px;\" onclick=\"HentOversigtsLister('Adresse', 'pc.postal_codes_name')\">By</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px; text-align:right;\" onclick=\"HentOversigtsLister('Adresse', '10 desc')\">Uafsluttede</div>" +
                "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px; text-align:right;\" onclick=\"HentOversigtsLister('Adresse', '11 desc')\">Afsluttede</div>" +
                "<br style=\"clear:both;\" />" +
                "</div>";
    }

    /// <summary>
    /// Creates the header layout for the akutte anmeldelser list.
    /// </summary>
    /// <returns></returns>    
    private string CreateHeader_AkutteAnmeldelser()
    {
        // The list name is fixed to the GetList case label "Akutte anmeldelser". Date and time
        // both sort by date and then time; the CONVERT calls hold only plain arguments, which
        // IsSortExpression requires.
        return "<div style=\"cursor:default;\"><div style=\"float:left; padding-left:1px; width:19px;\"><input type=\"checkbox\" class=\"checkBox\" onclick=\"ChangeCheckBoxStatus(this)\" /></div><div style=\"float:left; padding-left:16px; padding-top:2px;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:73px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102), CONVERT(VARCHAR, ver_report.report_time, 108)')\">Dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102), CONVERT(VARCHAR, ver_report.report_time, 108)')\">Tid</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:146px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Adgangsadresse</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'site.postal_codes_id')\">Postnr</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:107px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'ver_report.name')\">Anmelder</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:82px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'ver_report.telephone')\">Tlf. / Mobil</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:181px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'ver_sitetype.site_type_name')\">Observeret</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:60px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'ver_report.responsible_userid')\">Ansvarlig</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('Akutte anmeldelser', 'sikring DESC')\">Sikring</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates the header layout for the planlagte besøg smallCheckBox list.
    /// </summary>
    /// <returns></returns>
    private string CreateHeader_Besoeg(string overskrift)
    {
        // Date and time share one sort, and both address cells sort by road name. "8 DESC" orders
        // by the enforcement label column of the visit queries.
        return "<div style=\"cursor:default;\"><div style=\"float:left; padding-left:1px; width:19px;\"><input type=\"checkbox\" class=\"checkBox\" onclick=\"ChangeCheckBoxStatus(this)\" /></div><div style=\"float:left; padding-left:16px; padding-top:2px;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')\">Besøgsdato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:38px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')\">Tid</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:186px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Adgangsadresse</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:185px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Ejendomsadresse</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'site.postal_codes_id')\">Postnr</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:100px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'pc.postal_codes_name')\">By</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:50px;\" onclick=\"HentOversigtsLister('" + overskrift + "', '8 DESC')\">Håndh.</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:60px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'ver_report.responsible_userid')\">Ansvarlig</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"HentOversigtsLister('" + overskrift + "', 'sikring')\">Sikring</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates a dot representation of a string of numbers.
    /// </summary>
    /// <param name="number">The number.</param>
    /// <returns></returns>
    private string CreateDotRepresentation(string number)
    {
        // Inserts a period between groups of three digits counted from the right: "1234567"
        // becomes "1.234.567", "123" stays "123", and an empty string gives an empty string.
        string numberWithDots = "";
        // Counts characters already placed, starting from the last one.
        int count = 0;

        // Walks from the last character towards the first, prepending each one.
        for (int i = number.Length - 1; i >= 0; i--)
        {
            numberWithDots = number[i] + numberWithDots;
            // A period goes in after every third character from the right, but not before the
            // first character. For "1234": count 2 is reached at i = 1 and gives ".234", then "1"
            // is added, giving "1.234".
            if (count % 3 == 2 && i > 0)
            {
                numberWithDots = "." + numberWithDots;
            }
            count++;
        }

        // The digits themselves are not checked; any string is grouped the same way.
        return numberWithDots;
    }

    /// <summary>
    /// Creates a record in the default list.
    /// </summary>
    /// <param name="parms">The parms.</param>
    /// <param name="cssClass">The CSS class.</param>
    /// <returns></returns>
    private string CreateRecord_Default(object[] parms, string cssClass, int i)
    {
        // Clicking a row opens the existing report with site number (10) and report number (11)
        // and an empty inspection argument.
        string transferFull = "TransferExisting('" + parms[10].ToString() + "', '" + parms[11].ToString() + "', '')";
        // The checkbox id has the form CheckBox_row#site#report. GetPrint, GetMap and the assign
        // handlers split on '#' and read fields 1 and 2, so this order must stay.
        string checkBox = "CheckBox_" + i.ToString() + "#" + parms[10].ToString() + "#" + parms[11].ToString();

        // print icon
        string printIcon = "";
        // Column 0 is the print_icon value worked out in SQL.
        if (parms[0].ToString().Equals("1"))
        {
            // Only reports whose icon value is "1" get the print image.
            printIcon = "<img alt=\"\" src=\"Images/print.png\" />";
        }

        // phone
        string phone = "<div class=\"recordCell\" style=\"width:40px;\">Nej</div>";

        // Column 9 is the securing firm's name; it is tested before Common.FillEmptyCells is
        // called.
        if (parms[9].ToString().Length > 0)
        {
            // The firm name becomes the hover text. Apostrophes are swapped for an acute accent so
            // the name cannot end the quoted script argument early.
            phone = "<div class=\"recordCell\" style=\"width:40px;\" onmouseover=\"ShowInfo(this,'" + parms[9].ToString().Replace("'", "´") + "')\" onmouseout=\"HideInfo()\">Ja</div>";
        }

        // fill empty fields
        Common.FillEmptyCells(ref parms);

        // The hover text on the date shows the report number grouped by CreateDotRepresentation,
        // e.g. 12345 shows as "Anmeld.nr.: 12.345".
        string infoRegno = "Anmeld.nr.: " + CreateDotRepresentation(parms[11].ToString());

        // Same session switch as CreateHeader_Default, so header and row agree on the desired-date
        // column.
        if (Session["VisitDateTimeEnabled"].ToString() == "true")
        {
            // ConvertDate trims column 12, the desired visit date, like the report date. The
            // inspection icon passes site and report numbers unquoted to
            // GetInitializeQuickInspection, where both are checked as numeric.
            return "<div><div style=\"float:left; width:19px;\"><input id=\"" + checkBox + "\" type=\"checkbox\" class=\"checkBox\" /></div><div style=\"float:left; width:16px; padding-top:3px;\">" + printIcon + "</div><div style=\"float:left;\" class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"if(!windowopen()){" + transferFull + ";}\"><div class=\"recordCell\" style=\"width:73px;\" onmouseover=\"ShowInfo(this,'" + infoRegno + "')\" onmouseout=\"HideInfo()\">" + ConvertDate(parms[1].ToString()) + "</div><div class=\"recordCell\" style=\"width:73px;\">" + ConvertDate(parms[12].ToString()) + "</div><div class=\"recordCell\" style=\"width:146px;\">" + parms[2].ToString() + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[3].ToString() + "</div><div class=\"recordCell\" style=\"width:113px;\">" + parms[4].ToString() + "</div><div class=\"recordCell\" style=\"width:82px;\">" + parms[5].ToString() + "</div><div class=\"recordCell\" style=\"width:106px;\">" + parms[6].ToString() + "</div><div class=\"recordCell\" style=\"width:34px;\">" + parms[7].ToString() + "</div><div class=\"recordCell\" style=\"width:60px;\">" + parms[8].ToString() + "</div>" + phone + "<br style=\"clear:both;\" /></div><div style=\"float:left; width:14px; padding-left:2px; padding-top:3px;\"><img alt=\"\" src=\"Images/inspection.png\" onclick=\"GetInitializeQuickInspection(" + parms[10].ToString() + "," + parms[11].ToString() + ");\" /></div><br style=\"clear:both;\" /></div>";
        }

        // Layout without the desired-date cell, with wider phone and observed cells to match the
        // narrower header.
        return "<div><div style=\"float:left; width:19px;\"><input id=\"" + checkBox + "\" type=\"checkbox\" class=\"checkBox\" /></div><div style=\"float:left; width:16px; padding-top:3px;\">" + printIcon + "</div><div style=\"float:left;\" class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"if(!windowopen()){" + transferFull + ";}\"><div class=\"recordCell\" style=\"width:73px;\" onmouseover=\"ShowInfo(this,'" + infoRegno + "')\" onmouseout=\"HideInfo()\">" + ConvertDate(parms[1].ToString()) + "</div><div class=\"recordCell\" style=\"width:146px;\">" + parms[2].ToString() + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[3].ToString() + "</div><div class=\"recordCell\" style=\"width:113px;\">" + parms[4].ToString() + "</div><div class=\"recordCell\" style=\"width:72px;\">" + parms[5].ToString() + "</div><div class=\"recordCell\" style=\"width:191px;\">" + parms[6].ToString() + "</div><div class=\"recordCell\" style=\"width:34px;\">" + parms[7].ToString() + "</div><div class=\"recordCell\" style=\"width:60px;\">" + parms[8].ToString() + "</div>" + phone + "<br style=\"clear:both;\" /></div><div style=\"float:left; width:14px; padding-left:2px; padding-top:3px;\"><img alt=\"\" src=\"Images/inspection.png\" onclick=\"GetInitializeQuickInspection(" + parms[10].ToString() + "," + parms[11].ToString() + ");\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates a record in the adresse list.
    /// </summary>
    /// <param name="parms">The parms.</param>
    /// <param name="cssClass">The CSS class.</param>
    /// <returns></returns>
    private string CreateRecord_Address(object[] parms, string cssClass, int i, ref int reportCount)
    {
        // A row that has a site opens it with only the site number and no report.
        string transferFull = "TransferExisting('" + parms[5].ToString() + "', '', '')";

        // An empty site_seq_no means the address has no rat site yet, so the row offers to create
        // one instead.
        if (parms[5].ToString().Length == 0)
        {
            // The road code and house numbers (6 to 8) let the new-site page prefill the address.
            transferFull = "TransferNew('" + parms[6].ToString() + "', '" + parms[7].ToString() + "', '" + parms[8].ToString() + "')";
        }
        
        // report count
        reportCount += int.Parse(parms[9].ToString()) + int.Parse(parms[10].ToString());
        
        // fill empty fields
        Common.FillEmptyCells(ref parms);

        // Columns 9 and 10 were parsed above and added to reportCount for the title. Since the
        // counts come from COUNT subqueries they are always numbers; for example rows with (2, 1)
        // and (0, 3) give a total of 6.
        return "<div class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"if(!windowopen()){" + transferFull + ";}\"><div class=\"recordCell\" style=\"width:80px;\">" + parms[0].ToString() + "</div><div class=\"recordCell\" style=\"width:200px;\">" + parms[1].ToString() + "</div><div class=\"recordCell\" style=\"width:200px;\">" + parms[2].ToString() + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[3].ToString() + "</div><div class=\"recordCell\" style=\"width:100px;\">" + parms[4].ToString() + "</div><div class=\"recordCell\" style=\"width:70px; text-align:right;\">" + parms[9].ToString() + "</div><div class=\"recordCell\" style=\"width:70px; text-align:right;\">" + parms[10].ToString() + "</div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates a record in the akutte anmeldelser list.
    /// </summary>
    /// <param name="parms">The parms.</param>
    /// <param name="cssClass">The CSS class.</param>
    /// <returns></returns>
    private string CreateRecord_AkutteAnmeldelser(object[] parms, string cssClass, int i)
    {
        // Same transfer target as the Default rows: site 10 and report 11.
        string transferFull = "TransferExisting('" + parms[10].ToString() + "', '" + parms[11].ToString() + "', '')";
        // Same three-part id that the print, map and assign handlers split.
        string checkBox = "CheckBox_" + i.ToString() + "#" + parms[10].ToString() + "#" + parms[11].ToString();

        // print icon
        string printIcon = "";
        // Print icon driven by column 0.
        if (parms[0].ToString().Equals("1"))
        {
            printIcon = "<img alt=\"\" src=\"Images/print.png\" />";
        }

        // phone
        string phone = "<div class=\"recordCell\" style=\"width:40px;\">Nej</div>";

        // Column 9 is the securing firm for the acute layout as well.
        if (parms[9].ToString().Length > 0)
        {
            // Apostrophes become acute accents inside the hover script.
            phone = "<div class=\"recordCell\" style=\"width:40px;\" onmouseover=\"ShowInfo(this,'" + parms[9].ToString().Replace("'", "´") + "')\" onmouseout=\"HideInfo()\">Ja</div>";
        }

        // fill empty fields
        Common.FillEmptyCells(ref parms);

        // regno
        string infoRegno = "Anmeld.nr.: " + CreateDotRepresentation(parms[11].ToString());

        // Column 2 already comes as hh:mm from SQL, so it is shown without ConvertTime. Widths
        // match CreateHeader_AkutteAnmeldelser.
        return "<div><div style=\"float:left; width:19px;\"><input id=\"" + checkBox + "\" type=\"checkbox\" class=\"checkBox\" /></div><div style=\"float:left; width:16px; padding-top:3px;\">" + printIcon + "</div><div style=\"float:left;\" class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"if(!windowopen()){" + transferFull + ";}\"><div class=\"recordCell\" style=\"width:73px;\" onmouseover=\"ShowInfo(this,'" + infoRegno + "')\" onmouseout=\"HideInfo()\">" + ConvertDate(parms[1].ToString()) + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[2].ToString() + "</div><div class=\"recordCell\" style=\"width:146px;\">" + parms[3].ToString() + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[4].ToString() + "</div><div class=\"recordCell\" style=\"width:107px;\">" + parms[5].ToString() + "</div><div class=\"recordCell\" style=\"width:82px;\">" + parms[6].ToString() + "</div><div class=\"recordCell\" style=\"width:181px;\">" + parms[7].ToString() + "</div><div class=\"recordCell\" style=\"width:60px;\">" + parms[8].ToString() + "</div>" + phone + "<br style=\"clear:both;\" /></div><div style=\"float:left; width:14px; padding-left:2px; padding-top:3px;\"><img alt=\"\" src=\"Images/inspection.png\" onclick=\"GetInitializeQuickInspection(" + parms[10].ToString() + "," + parms[11].ToString() + ");\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates a record in the besøg list.
    /// </summary>
    /// <param name="parms">The parms.</param>
    /// <param name="cssClass">The CSS class.</param>
    /// <returns></returns>
    private string CreateRecord_Besoeg(object[] parms, string cssClass, int i)
    {
        // Visit rows pass the inspection number (12) as the third transfer argument, so the
        // specific visit opens.
        string transferFull = "TransferExisting('" + parms[10].ToString() + "', '" + parms[11].ToString() + "', '" + parms[12].ToString() + "')";
        // The fourth '#' field holds the inspection number. Field 2 is still the report number, so
        // the assign and print handlers work on visit lists too.
        string checkBox = "CheckBox_" + i.ToString() + "#" + parms[10].ToString() + "#" + parms[11].ToString() + "#" + parms[12].ToString();

        // print icon
        string printIcon = "";
        // Print icon from column 0, which the visit queries also compute.
        if (parms[0].ToString().Equals("1"))
        {
            printIcon = "<img alt=\"\" src=\"Images/print.png\" />";
        }

        // phone
        string phone = "<div class=\"recordCell\" style=\"width:40px;\">Nej</div>";

        // Column 9 is the securing firm in the visit layout too.
        if (parms[9].ToString().Length > 0)
        {
            phone = "<div class=\"recordCell\" style=\"width:40px;\" onmouseover=\"ShowInfo(this,'" + parms[9].ToString().Replace("'", "´") + "')\" onmouseout=\"HideInfo()\">Ja</div>";
        }

        // fill empty fields
        Common.FillEmptyCells(ref parms);

        // regno
        string infoRegno = "Anmeld.nr.: " + CreateDotRepresentation(parms[11].ToString());

        // ConvertDate and ConvertTime return &nbsp; for short values, so an empty cell keeps its
        // height. Widths match CreateHeader_Besoeg.
        return "<div><div style=\"float:left; width:19px;\"><input id=\"" + checkBox + "\" type=\"checkbox\" class=\"checkBox\" /></div><div style=\"float:left; width:16px; padding-top:3px;\">" + printIcon + "</div><div style=\"float:left;\" class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"if(!windowopen()){" + transferFull + ";}\"><div class=\"recordCell\" style=\"width:70px;\" onmouseover=\"ShowInfo(this,'" + infoRegno + "')\" onmouseout=\"HideInfo()\">" + ConvertDate(parms[1].ToString()) + "</div><div class=\"recordCell\" style=\"width:38px;\">" + ConvertTime(parms[2].ToString()) + "</div><div class=\"recordCell\" style=\"width:186px;\">" + parms[3].ToString() + "</div><div class=\"recordCell\" style=\"width:185px;\">" + parms[4].ToString() + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[5].ToString() + "</div><div class=\"recordCell\" style=\"width:100px;\">" + parms[6].ToString() + "</div><div class=\"recordCell\" style=\"width:50px;\">" + parms[7].ToString() + "</div><div class=\"recordCell\" style=\"width:60px;\">" + parms[8].ToString() + "</div>" + phone + "<br style=\"clear:both;\" /></div><div style=\"float:left; width:14px; padding-left:2px; padding-top:3px;\"><img alt=\"\" src=\"Images/inspection.png\" onclick=\"GetInitializeQuickInspection(" + parms[10].ToString() + "," + parms[11].ToString() + ");\" /></div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Creates a list of records.
    /// </summary>
    /// <param name="listName">Name of the list.</param>
    /// <param name="sql">The SQL.</param>
    /// <returns></returns>
    private string CreateList(string listName, string sql, string recordHeader, RecordMethod recordMethod, string sqlTotalCount)
    {
        // The rows query and the count query go in one request; the hash covers both strings
        // joined in the same order.
        string[] sqls = { sql, sqlTotalCount };
        // Tables[0] holds the rows and Tables[1] the single count, in the order of the array.
        DataSet dsMultiple = GetMultipleDataFromService(sqls, GetMd5Hash(sql + sqlTotalCount));

        // error
        if (dsMultiple.DataSetName == "ERROR")
        {
            // Every result is the title, a tab, then the body. Page_Load splits a restored list on
            // that tab into header text and list HTML.
            return listName + " (0 af 0)" + "\t" + "ERROR";
        }

        // no result
        if (dsMultiple.Tables[0].Rows.Count == 0)
        {
            // No rows gives a zero title and a text message in place of the HTML.
            return listName + " (0 af 0)" + "\t" + "Intet resultat!";
        }

        // Filled only by CreateRecord_Address through its ref parameter.
        int reportCount = 0;
        // The header HTML starts the buffer so the column titles come before the scrolling rows.
        StringBuilder records = new StringBuilder(recordHeader);
        // Rows go into a scroll box 178 pixels high; this HTML is closed after the loop.
        records.Append("<div id=\"div_maxHeightBorder\" style=\"max-height:178px; overflow:auto; width:855px; border: #7f7db9 1px solid;\"><div style=\"width:837px;\">");

        // records
        for (int i = 0; i < dsMultiple.Tables[0].Rows.Count; i++)
        {
            // ItemArray gives the row values in select-list order, which each renderer reads by
            // position.
            object[] parms = dsMultiple.Tables[0].Rows[i].ItemArray;
            // The row values pass through Common.ConvertExtraHTMLTagsFromData before any renderer
            // reads them.
            Common.ConvertExtraHTMLTagsFromData(ref parms);

            // The enum value from GetList chooses the renderer; an enum value with no case adds
            // nothing for the row.
            switch (recordMethod)
            {
                case RecordMethod.Default:
                    // The row index makes each checkbox id unique and chooses the alternating
                    // class.
                    records.Append(CreateRecord_Default(parms, cssClass[i % 2], i));
                    break;
                case RecordMethod.Address:
                    // The address renderer adds each row's open and closed counts to reportCount.
                    records.Append(CreateRecord_Address(parms, cssClass[i % 2], i, ref reportCount));
                    break;
                case RecordMethod.AkutteAnmeldelser:
                    records.Append(CreateRecord_AkutteAnmeldelser(parms, cssClass[i % 2], i));
                    break;
                case RecordMethod.Besoeg:
                    records.Append(CreateRecord_Besoeg(parms, cssClass[i % 2], i));
                    break;
            }
        }

        // Closes the scroll box and its inner block opened before the loop.
        records.Append("</div></div>");

        // address records
        if (recordMethod == RecordMethod.Address)
        {
            // Address lists show the row count and the summed report count, e.g. "Adresse (2 med 6
            // anmeldelser)"; the count query result is not read.
            return listName + " (" + dsMultiple.Tables[0].Rows.Count.ToString() + " med " + reportCount + " anmeldelser)" + "\t" + records.ToString();
        }

        // total count
        string count = dsMultiple.Tables[1].Rows[0].ItemArray[0].ToString();

        // The total comes from the count query, e.g. "Mine anmeldelser (150 af 412)" when the row
        // cap applies.
        return listName + " (" + dsMultiple.Tables[0].Rows.Count.ToString() + " af " + count + ")" + "\t" + records.ToString();
    }

    /// <summary>
    /// Turns input plus the shared secret into a lowercase hex MD5 digest. Every service call sends
    /// this next to its data, and each caller hashes exactly the strings it sends, in the same
    /// order. Encoding.ASCII turns characters outside ASCII, such as æ, into '?' before hashing.
    /// </summary>
    private static string GetMd5Hash(string input)
    {
        // Create a new instance of the MD5 object.
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input + secret));

        // Create a new StringBuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" writes each of the 16 digest bytes as two lowercase hex digits, 32 characters
            // in all.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }

    /// <summary>
    /// Gets the data from service.
    /// </summary>
    /// <param name="sql">The SQL.</param>
    /// <returns></returns>
    private DataSet GetDataFromService(string sql, string hash)
    {
        // Any exception from the call is caught here and replaced below.
        try
        {
            // The substitute and the default proxy take the same SQL and hash.
            if (useWsSubstitude)
            {
                return wsSubstitute.Get(sql, hash);
            }
            // Returns a DataSet whose first table holds the rows.
            return webService.Get(sql, hash);
        }
        catch
        {
            // On a normal request the user is sent to an error page. Response.Redirect ends the
            // response, so the throw below only runs during a callback.
            if (!IsCallback)
            {
                // The error page path is relative to the application root.
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            // During a callback this message goes to the client error handler set up in Page_Load.
            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Gets the multiple data from service.
    /// </summary>
    /// <param name="sql">The SQL.</param>
    /// <returns></returns>
    private DataSet GetMultipleDataFromService(string[] sql, string hash)
    {
        // The SQL strings travel in one call; callers read the result tables by position in array
        // order.
        try
        {
            if (useWsSubstitude)
            {
                // Substitute path, chosen per request by Page_Load.
                return wsSubstitute.GetMultiple(sql, hash);
            }
            return webService.GetMultiple(sql, hash);
        }
        catch
        {
            // Same redirect-or-throw handling as GetDataFromService.
            if (!IsCallback)
            {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Sets the data to service.
    /// </summary>
    /// <param name="sql">The SQL.</param>
    /// <returns></returns>
    private Int32 SetDataToService(string sql, string hash)
    {
        // The callers treat a negative return value as failure.
        try
        {
            if (useWsSubstitude)
            {
                // The substitute returns the same Int32 result.
                return wsSubstitute.Set(sql, hash);
            }
            return webService.Set(sql, hash);
        }
        catch
        {
            // Same redirect-or-throw handling.
            if (!IsCallback)
            {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Sets the multiple data to service.
    /// </summary>
    /// <param name="sql">The SQL.</param>
    /// <returns></returns>
    private Int32 SetMultipleDataToService(string[] sql, string hash)
    {
        // Used only for the quick-visit batch. A negative result is shown to the user as an error
        // code.
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.SetMultiple(sql, hash);
            }
            // One call carries every statement of the batch.
            return webService.SetMultiple(sql, hash);
        }
        catch
        {
            if (!IsCallback)
            {
                // Same redirect-or-throw handling.
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            
            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Gets the SEQ_NO from the service.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <returns></returns>
    private string GetSeqNoFromService(string tableName, string hash)
    {
        // Returns a new sequence number for the named table.
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.GetSeq_no(tableName, hash);
            }
            return webService.GetSeq_no(tableName, hash);
        }
        catch
        {
            if (!IsCallback)
            {
                // Same redirect-or-throw handling.
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Gets the multiple SEQ_NOs from the service.
    /// </summary>
    /// <param name="tablesName">Names of the tables.</param>
    /// <returns></returns>
    private string[] GetMultipleSeqNoFromService(string[] tablesName, string hash)
    {
        // Returns one number per table name, in order. GetSaveQuickInspection checks the first
        // entry for the text "ERROR".
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.GetMultipleSeq_no(tablesName, hash);
            }
            return webService.GetMultipleSeq_no(tablesName, hash);
        }
        catch
        {
            if (!IsCallback)
            {
                // Same redirect-or-throw handling.
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw (new System.ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere."));
        }
    }

    /// <summary>
    /// Populate a drop down list with values.
    /// </summary>
    /// <param name="dropDownList">The drop down list.</param>
    /// <param name="sql">The SQL.</param>
    /// <param name="includeAll">if set to <c>true</c> [include all].</param>
    /// <param name="includeNone">if set to <c>true</c> [include none].</param>
    /// <param name="includeEmpty">if set to <c>true</c> [include empty].</param>
    private void PopulateDropDownList(DropDownList dropDownList, string sql, bool includeAll, bool includeNone, bool includeEmpty)
    {
        // The query must return display text in column 0 and the item value in column 1.
        DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));

        // add all
        if (includeAll)
        {
            // "Alle" is the value the SQL helpers read as "no filter".
            dropDownList.Items.Add(new ListItem("Alle", "Alle"));
        }

        // add none
        if (includeNone)
        {
            // "Ingen" is read as "no district or firm" by the filters, as "no exam" by
            // GetSaveQuickInspection and as "unassign" by GetAssignTo.
            dropDownList.Items.Add(new ListItem("Ingen", "Ingen"));
        }

        // add empty
        if (includeEmpty)
        {
            // The empty item lets optional lookups be left unset; GetSaveQuickInspection turns an
            // empty id into NULL.
            dropDownList.Items.Add(new ListItem("", ""));
        }

        // Database rows come after the fixed entries, in the order the query returns them.
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Only the first two columns are read.
            object[] parms = ds.Tables[0].Rows[i].ItemArray;
            // Text first, value second.
            dropDownList.Items.Add(new ListItem(parms[0].ToString(), parms[1].ToString()));
        }
    }
    /// <summary>
    /// Fixed zone entries. The letters are compared with std00005.zone by Get_zone_sql_string.
    /// </summary>
    private void PopulateDropDownListZone()
    {
        // "Alle" adds no zone condition.
        DropDownList_Zone_List.Items.Add(new ListItem("Alle", "Alle"));
        // "Ingen" keeps sites with no zone.
        DropDownList_Zone_List.Items.Add(new ListItem("Ingen", "Ingen"));
        // Value "b" is used in the SQL.
        DropDownList_Zone_List.Items.Add(new ListItem("Byzone", "b"));
        // Value "l" is used in the SQL.
        DropDownList_Zone_List.Items.Add(new ListItem("Landzone", "l"));
        // Value "i" is used in the SQL.
        DropDownList_Zone_List.Items.Add(new ListItem("Ikke oplyst", "i"));
    }

    /// <summary>
    /// Gets the list.
    /// </summary>
    /// <param name="arguments">The list arguments.</param>
    /// <returns></returns>
    private string GetList(string arguments)
    {
        // The argument has tab-separated fields: 0 list name, 1 ORDER BY, 2 district, 3 firm, 4
        // postal code, 5 address text, 6 and 7 dates, 8 district filter, 9 firm filter, 10 zone,
        // 11 show-all flag. Page_Load maps the same positions back to its controls.
        string returnString = "";
        // CleanString removes apostrophes and symbol characters before splitting. Tabs count as
        // whitespace and stay, so the fields survive.
        string cleanedArguments = CleanString(arguments);
        // Every list case below reads fields up to index 11, except Adresse, which reads up to 5.
        string[] param = cleanedArguments.Split('\t');
        // Filled by the chosen case; left empty for an unknown list name.
        string sql = "";
        // Count query built with the same arguments as the row query.
        string sqlTotalCount = "";

        // the sort order is placed directly in the SQL
        if (param.Length > 1 && !IsSortExpression(param[1]))
        {
            // The sort is refused before any SQL is built.
            return "Unknown argument!";
        }

        // The list name is matched exactly; each case builds the row SQL and the count SQL from
        // the same arguments.
        switch (param[0])
        {
            // The address search uses the splash fields 2 to 5 and no date range.
            case "Adresse":
                // countOnly false gives the row query with its ORDER BY.
                sql = GetSql_adresse(param[1], param[2], param[3], param[4], param[5], false);
                // countOnly true gives the matching COUNT(*) query.
                sqlTotalCount = GetSql_adresse(param[1], param[2], param[3], param[4], param[5], true);
                // The Address method makes CreateList show the summed report count.
                returnString = CreateList(param[0], sql, CreateHeader_Address(), RecordMethod.Address, sqlTotalCount);
                break;
            // The report lists use the sort plus fields 6 to 11: dates, district, firm, zone and
            // show-all.
            case "Uafsluttede anmeldelser":
                sql = GetSql_uafsluttede_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_uafsluttede_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                // The header takes the list name so its sort clicks refer to the same list.
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // Closed reports use the Default header and rows.
            case "Afsluttede anmeldelser":
                sql = GetSql_afsluttede_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_afsluttede_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // Reports without any inspection.
            case "Nye anmeldelser":
                sql = GetSql_nye_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_nye_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // Reports with an unexecuted inspection.
            case "Anmeldelser med planlagte besøg":
                sql = GetSql_anmeldelser_med_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_anmeldelser_med_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // The acute list has its own header and row layout with a time column.
            case "Akutte anmeldelser":
                sql = GetSql_akutte_anmelderser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_akutte_anmelderser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                // The acute header has the list name built in, so it takes no argument.
                returnString = CreateList(param[0], sql, CreateHeader_AkutteAnmeldelser(), RecordMethod.AkutteAnmeldelser, sqlTotalCount);
                break;
            // Visit lists use the Besoeg header and rows with the inspection number.
            case "Planlagte besøg":
                sql = GetSql_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Besoeg(param[0]), RecordMethod.Besoeg, sqlTotalCount);
                break;
            // Open reports with no responsible user.
            case "Ufordelte anmeldelser":
                sql = GetSql_ufordelte_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_ufordelte_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // Open reports of the logged-in user.
            case "Mine anmeldelser":
                sql = GetSql_mine_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_mine_anmeldelser(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Default(param[0]), RecordMethod.Default, sqlTotalCount);
                break;
            // Unexecuted visits of the logged-in user.
            case "Mine planlagte besøg":
                sql = GetSql_mine_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_mine_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Besoeg(param[0]), RecordMethod.Besoeg, sqlTotalCount);
                break;
            // Unexecuted visits on unassigned reports.
            case "Ufordelte planlagte besøg":
                sql = GetSql_ufordelte_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_ufordelte_planlagte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Besoeg(param[0]), RecordMethod.Besoeg, sqlTotalCount);
                break;
            // Executed visits, including those on closed reports.
            case "Udførte besøg":
                sql = GetSql_udfoerte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], false);
                sqlTotalCount = GetSql_udfoerte_besoeg(param[1], param[6], param[7], param[8], param[9], param[10], param[11], true);
                returnString = CreateList(param[0], sql, CreateHeader_Besoeg(param[0]), RecordMethod.Besoeg, sqlTotalCount);
                break;
            // Any other list name falls through to the same reply as a refused sort.
            default:
                returnString = "Unknown argument!";
                break;
        }

        // The raw argument string, before CleanString, is stored even for an unknown list. The
        // assign handlers, the quick-visit save and Page_Load replay it to redraw the list.
        Session["listArguments"] = arguments;

        // The title and HTML separated by a tab, or a message.
        return returnString;
    }

    /// <summary>
    /// Sets parameter to Session for printing.
    /// </summary>
    /// <param name="arguments">The arguments.</param>
    /// <returns></returns>
    private string GetPrint(string arguments)
    {
        // Field 0 is the print option; every later field is a checkbox id of the form
        // CheckBox_row#site#report.
        string[] print_all_param = arguments.Split('\t');

        // One entry per selected checkbox; a request with only the option field gives empty
        // arrays.
        string[] print_site_seq_no_array = new string[print_all_param.Length - 1];
        // Filled at the same index as the site array.
        string[] print_report_seq_no_array = new string[print_all_param.Length - 1];

        // Starts at 1 because field 0 is the option.
        for (int i = 1; i < print_all_param.Length; i++)
        {
            // Splitting the id gives "CheckBox_row", the site number and the report number; visit
            // rows add a fourth part that is not read here.
            string[] singleArg = print_all_param[i].Split('#');
            // Site number from the second id part.
            print_site_seq_no_array[i - 1] = singleArg[1];
            // Report number from the third id part.
            print_report_seq_no_array[i - 1] = singleArg[2];
        }

        // The option and both arrays are kept in session under print keys.
        Session["printOption"] = print_all_param[0];
        Session["print_site_seq_no"] = print_site_seq_no_array;
        Session["print_report_seq_no"] = print_report_seq_no_array;

        // A fixed reply text.
        return "Hello from print";
    }

    /// <summary>
    /// Sets this as responsible to the selected reports.
    /// </summary>
    /// <param name="arguments"></param>
    /// <returns></returns>
    private string GetAssignToMe(string arguments)
    {
        // split passed string
        string[] argumentsArr = arguments.Split('\t');
        // Field 0 is not read here. Report numbers come from the third '#' part of each checkbox
        // id after it, e.g. "x\tCheckBox_0#5#101\tCheckBox_1#7#102" gives "101,102".
        string report_seq_no_all = argumentsArr[1].Split('#')[2];

        // Adds each further report number after a comma.
        for (int i = 2; i < argumentsArr.Length; i++)
        {
            // Builds the comma list used in the IN clause.
            report_seq_no_all = report_seq_no_all + "," + argumentsArr[i].Split('#')[2];
        }

        // the numbers are placed directly in the SQL
        if (!IsNumericSqlValue(report_seq_no_all))
        {
            // The comma list goes into the IN clause unquoted, so only digits, commas and periods
            // are accepted.
            return "ERROR: Der opstod desværre en fejl i forsøget på at tildele anmeldelserne til dig!";
        }

        // The responsible user is always the logged-in user.
        string userid = "'" + Session["user"].ToString() + "'";
        // The change date is written as yyyy-MM-dd with no time.
        string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // Audit source marker written with every web change.
        string changed_by = "'WEB'";
        
        // One UPDATE covers all selected reports. On success the reply is the message, a tab and
        // the redrawn list, which has its own tab, so the client gets three tab-separated parts.
        string sql = "UPDATE ver_report SET responsible_userid = " + userid + ", changed = " + changed + ", changed_by = " + changed_by + " WHERE report_seq_no IN (" + report_seq_no_all + ")";
        
        //UPDATE WS
         if (SetDataToService(sql, GetMd5Hash(sql)) < 0)
         {
             // A negative count from the service means the update failed.
             return "ERROR: Der opstod desværre en fejl i forsøget på at tildele anmeldelserne til dig!";
         }

        // genindlæs liste
        return "Anmeldelserne blev tildelt til dig." + "\t" + GetList(Session["listArguments"].ToString());
    }

    /// <summary>
    /// Sets the selected userid as responsible to the selected reports.
    /// </summary>
    /// <param name="arguments"></param>
    /// <returns></returns>
    private string GetAssignTo(string arguments)
    {
        // split passed string
        string[] argumentsArr = arguments.Split('\t');
        // Same report-number extraction as GetAssignToMe; field 0 here holds the chosen user id.
        string report_seq_no_all = argumentsArr[1].Split('#')[2];

        // Collects every selected report.
        for (int i = 2; i < argumentsArr.Length; i++)
        {
            // Comma list for the IN clause.
            report_seq_no_all = report_seq_no_all + "," + argumentsArr[i].Split('#')[2];
        }

        // the numbers are placed directly in the SQL
        if (!IsNumericSqlValue(report_seq_no_all))
        {
            // Same digits-commas-periods check before the numbers go into SQL.
            return "ERROR: Der opstod desværre en fejl i forsøget på at tildele anmeldelserne!";
        }

        // tjek om der er en afsluttet anmeldelse i markeringen
        string sql_countClosedReports = "select count(*) from ver_report where coalesce(closed, '0') = '1' and report_seq_no in (" + report_seq_no_all + ")";
        // COALESCE counts a NULL closed flag as open. The count is one cell, parsed as an integer.
        int numberOfClosedReports = int.Parse(GetDataFromService(sql_countClosedReports, GetMd5Hash(sql_countClosedReports)).Tables[0].Rows[0].ItemArray[0].ToString());

        // A single closed report in the selection stops the whole assignment.
        if (numberOfClosedReports > 0)
        {
            // The message names how many of the chosen reports are closed.
            return "ERROR: " + numberOfClosedReports.ToString() + " af de valgte anmeldelser er afsluttet og ansvarlig kan derfor ikke ændres!";
        }

        // Field 0 is the value of the assign-to dropdown. Doubling apostrophes keeps it a single
        // SQL string.
        string userid = "'" + argumentsArr[0].Replace("'", "''") + "'";
        // "Ingen" is the fixed "none" entry added by PopulateDropDownList.
        if (argumentsArr[0].Equals("Ingen"))
        {
            // An unquoted NULL clears the responsible user, so the reports show again in the
            // unassigned lists.
            userid = "NULL";
        }
        // Date-only change stamp.
        string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // Same audit source marker as in GetAssignToMe.
        string changed_by = "'WEB'";
        
        // Updates all selected reports in one statement.
        string sql = "UPDATE ver_report SET responsible_userid = " + userid + ", changed = " + changed + ", changed_by = " + changed_by + " WHERE report_seq_no IN (" + report_seq_no_all + ")";
        
        //UPDATE WS
        if (SetDataToService(sql, GetMd5Hash(sql)) < 0)
        {
            // Negative result means the update failed; the list is not redrawn.
            return "ERROR: Der opstod desværre en fejl i forsøget på at tildele anmeldelserne!";
        }

        // genindlæs liste
        return GetList(Session["listArguments"].ToString());
    }

    /// <summary>
    /// Sets arguments to Session for Google Maps.
    /// </summary>
    /// <param name="arguments">The arguments.</param>
    /// <returns></returns>
    private string GetMap(string arguments)
    {
        // Same input shape as GetPrint: an option, then checkbox ids.
        string[] map_all_param = arguments.Split('\t');

        // One slot per selected checkbox.
        string[] map_site_seq_no_array = new string[map_all_param.Length - 1];
        // Report numbers parallel to the site numbers.
        string[] map_report_seq_no_array = new string[map_all_param.Length - 1];

        // Skips the option field at index 0.
        for (int i = 1; i < map_all_param.Length; i++)
        {
            // Same id split as GetPrint.
            string[] singleArg = map_all_param[i].Split('#');
            // Site number from the second id part.
            map_site_seq_no_array[i - 1] = singleArg[1];
            // Report number from the third id part.
            map_report_seq_no_array[i - 1] = singleArg[2];
        }

        // The option and arrays are kept under map keys.
        Session["mapOption"] = map_all_param[0];
        // Site numbers for the map.
        Session["map_site_seq_no"] = map_site_seq_no_array;
        // Report numbers for the map.
        Session["map_report_seq_no"] = map_report_seq_no_array;

        // The reply carries the map size from session, which must be set, or ToString throws.
        return "SUCCES" + "\t" + Session["mapSizeProcent"].ToString();
    }

    /// <summary>
    /// Checks if the report has been closed (comes from rotte standalone)
    /// </summary>
    /// <returns></returns>
    private bool IsReportClosed(string report_seq_no)
    {
        // Reuses the full report query.
        string sql = GetSql_select_report(report_seq_no);
        // The SQL and its hash are sent together.
        DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));
        // Column 4 is ver_report.closed. A report number with no row makes Rows[0] throw.
        string closed = ds.Tables[0].Rows[0].ItemArray[4].ToString();

        // Only the exact value "1" counts as closed; NULL arrives as an empty string and counts as
        // open.
        if (closed.Equals("1"))
        {
            // The report is closed.
            return true;
        }

        // Any other value counts as open.
        return false;
    }

    /// <summary>
    /// Checks if report is valid for rotte standalone integration
    /// </summary>
    /// <param name="site_seq_no">The site_seq_no.</param>
    /// <param name="report_seq_no">The report_seq_no.</param>
    /// <param name="infect_type_id">The infect_type_id.</param>
    /// <param name="infect_cause_type_id">The infect_cause_type_id.</param>
    /// <param name="trap_type">The trap_type.</param>
    /// <param name="combat_type_id">The combat_type_id.</param>
    /// <param name="amount">The amount.</param>
    /// <param name="exam_type_id">The exam_type_id.</param>
    /// <param name="reportEx">The report ex.</param>
    /// <returns></returns>
    private bool IsReportValid(string site_seq_no, string report_seq_no, string infect_type_id, string infect_cause_type_id, string trap_type, string combat_type_id, string amount, string exam_type_id, string rh_IngenRoegProeveAarsag_Id, out Exception reportEx)
    {
        // ValidateReport supplies both the four queries and the check that reads their results.
        ValidateReport validateReport = new ValidateReport();

        // hent data til validering
        string[] sql = new string[4];
        // The report's own data.
        sql[0] = validateReport.GetSql_select_report_validate_report(report_seq_no);
        // The report's inspections.
        sql[1] = validateReport.GetSql_select_inspec_validate_report(report_seq_no);
        // The report's combat records.
        sql[2] = validateReport.GetSql_select_combat_validate_report(report_seq_no);
        // The lookup rows for the types chosen in the quick-visit form.
        sql[3] = validateReport.GetSql_select_quick_validate_report(infect_type_id, infect_cause_type_id, trap_type, combat_type_id, exam_type_id);

        // The hash must cover the same strings in the same order as the array sent.
        string allSql = "";
        // Joins the four queries in array order.
        foreach (string item in sql)
        {
            // Adds each query to the hashed text.
            allSql += item;
        }
        // The four result tables come back in the order of the array, as the validator expects.
        DataSet ds = GetMultipleDataFromService(sql, GetMd5Hash(allSql));

        // The amount and the no-smoke-test reason are checked against those tables; on failure
        // reportEx carries the message.
        return validateReport.IsReportValid_QuickInspec(ds, amount, rh_IngenRoegProeveAarsag_Id, out reportEx);
    }

    /// <summary>
    /// Gets count of uexecuted inspecs for report.
    /// </summary>
    /// <param name="report_seq_no">The report_seq_no.</param>
    /// <returns></returns>
    private int GetNotExecInspecCount(string report_seq_no)
    {
        // Counts inspections whose executed flag is 0 or NULL.
        string sql = Getsql_select_inspec_count(report_seq_no);

        // The single count cell is parsed as an integer.
        return int.Parse(GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString());
    }

    /// <summary>
    /// Gets Rh-ejendomstypeId.
    /// </summary>
    /// <param name="site_seq_no">The site_seq_no.</param>
    /// <returns></returns>
    private string GetRhEjendomstypeId(string site_seq_no)
    {
        // site_seq_no is appended unquoted; GetInitializeQuickInspection checks it as numeric
        // first.
        string sql = "select rh_Ejendomstype_Id from rat_site where site_seq_no = " + site_seq_no;

        // A NULL type comes back as an empty string; a site with no rat_site row makes Rows[0]
        // throw.
        return GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString();
    }

    /// <summary>
    /// Calls for the quick inspection splash to open.
    /// </summary>
    /// <param name="arguments"></param>
    /// <returns></returns>
    private string GetInitializeQuickInspection(string arguments)
    {
        // split passed string
        string[] argumentsArr = arguments.Split('\t');

        // the numbers are placed directly in the SQL
        if (!IsNumericSqlValue(argumentsArr[0]) || !IsNumericSqlValue(argumentsArr[1]))
        {
            // Field 0 is the site number and field 1 the report number; both are used unquoted in
            // SQL below. An empty value passes IsNumericSqlValue.
            return "ERROR: Ugyldigt anmeldelsesnummer!";
        }

        // GetSaveQuickInspection reads these session values, so this call has to come first.
        Session["quickInspectionSite_seq_no"] = argumentsArr[0];
        // The report number is kept for the save step.
        Session["quickInspectionReport_seq_no"] = argumentsArr[1];

        // throw this exception if the report is closed (rotte standalone)
        if (Session["RHIntegrationEnabled"].ToString() == "true" && IsReportClosed(Session["quickInspectionReport_seq_no"].ToString()))
        {
            // Only checked when RH integration is on; because of && the report lookup is skipped
            // otherwise.
            return "INFORMATION:\nDu forsøger at oprette et Kvik besøg til en anmeldelse der er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
        }

        // The form is prefilled with today as dd-MM-yyyy, the format GetSaveQuickInspection cuts
        // apart by position.
        string currentDate = DateTime.Now.ToString("dd-MM-yyyy");
        // The current user prefills the form.
        string currentUser = Session["user"].ToString();
        // Number of visits on this report still not executed.
        int notExecInspectionCount = GetNotExecInspecCount(Session["quickInspectionReport_seq_no"].ToString());
        // The site's current property type, for the form's dropdown.
        string rhEjendomstypeId = GetRhEjendomstypeId(argumentsArr[0]);

        // Reply fields separated by tabs: report number, date, user, open-visit count, property
        // type.
        return argumentsArr[1] + "\t" + currentDate + "\t" + currentUser + "\t" + notExecInspectionCount + "\t" + rhEjendomstypeId;
    }

    /// <summary>
    /// Saves the quick inspection.
    /// </summary>
    /// <param name="arguments">The arguments.</param>
    /// <returns></returns>
    private string GetSaveQuickInspection(string arguments)
    {
        // Removes apostrophes and symbol characters, so the quoted values below contain no
        // apostrophe.
        string input = CleanString(arguments);

        // Fields: 0 date dd-mm-yyyy, 1 initials, 2 flag stored inverted as nobody_home, 3 site
        // type, 4 infection type, 5 sewer defect code, 6 combat type, 7 amount, 8 trap type, 9
        // traps set, 10 exam type, 11 close flag, 12 infection cause, 13 resident informed, 14
        // comments, 15 no-smoke-test reason, 16 depot count, 17 property type.
        string[] param = input.Split('\t');

        // closed - 0/1 --> 1/0
        if (param[2].Equals("1"))
        {
            // The form sends the opposite of nobody_home: "1" is stored as '0'.
            param[2] = "0";
        }
        else
        {
            // Any other value, including empty, is stored as '1'.
            param[2] = "1";
        }

        // the numbers are placed directly in the SQL
        if (!IsNumericSqlValue(param[7]) || !IsNumericSqlValue(param[9]) || !IsNumericSqlValue(param[16]) || !IsNumericSqlValue(param[17]))
        {
            // Fields 7, 9, 16 and 17 go into SQL unquoted, so they may hold only digits, commas
            // and periods; empty values pass and fields 9, 16 and 17 become NULL further down.
            return "ERROR: Ugyldig talværdi!";
        }

        // rhInt
        string sqlRhInt = "";
        // By default ext_id is set to itself and keeps its value.
        string extId = "ext_id";
        // With RH integration the report is checked for being closed, and closing it requires
        // validation.
        if (Session["RHIntegrationEnabled"].ToString() == "true")
        {
            // throw exception if the report is closed (rotte standalone)
            if (IsReportClosed(Session["quickInspectionReport_seq_no"].ToString()))
            {
                // Nothing is written when the report was closed in the meantime.
                return "INFORMATION:\nDu forsøger at oprette et Kvik besøg til en anmeldelse der er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
            }      

            // if report is to be closed - set type and validate
            if (param[11].Equals("1"))
            {
                // Only needed for closing: it supplies the failure message, and the insert SQL for
                // the queue item follows.
                ValidateReport validateReport = new ValidateReport();

                // Set by IsReportValid when validation fails.
                Exception reportEx;
                // throw exception if the report is not valid
                if (!IsReportValid(Session["quickInspectionSite_seq_no"].ToString(), Session["quickInspectionReport_seq_no"].ToString(), param[4], param[12], param[8], param[6], param[7], param[10], param[15], out reportEx))
                {
                    // Validation arguments: infection type, cause, trap type, combat type, amount,
                    // exam type and reason. On success ext_id gets 'Not set' where it is NULL, and
                    // a queue-item insert is prepared that runs only after the main batch
                    // succeeds.
                    return String.Format(validateReport.Message_ValidationFailed, reportEx.Message);
                }

                // set extId
                extId = "COALESCE(ext_id, 'Not set')";

                // create sfc_queueitem
                sqlRhInt = validateReport.GetSql_insert_sfc_queueitem(Session["quickInspectionReport_seq_no"].ToString());
            }
        }

        // The inspection and combat rows need new keys before the INSERTs can be built.
        string[] tables = {"ver_inspec", "ver_combat"};
        // The hash covers the two table names joined in the same order.
        string[] seq_nos = GetMultipleSeqNoFromService(tables, GetMd5Hash("ver_inspecver_combat"));

        // error getting seq_nos
        if (seq_nos[0].Equals("ERROR"))
        {
            // Only the first entry is checked for the error marker.
            return "ERROR: seq_no for ver_inspec and/or ver_combat could not be generated!";
        }

        // Report number stored by GetInitializeQuickInspection.
        string report_seq_no = Session["quickInspectionReport_seq_no"].ToString();
        // New key for the ver_inspec row.
        string inspec_seq_no = seq_nos[0];
        // New key for the ver_combat row.
        string combat_seq_no = seq_nos[1];

        // set audits
        string auditCreated = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // Rows are audited as created and changed by WEB, with dates only.
        string auditCreatedBy = "'WEB'";
        // Stamp for the ver_report update.
        string auditChanged = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // Source marker for the ver_report update.
        string auditChangedBy = "'WEB'";

        // rh-ejendomstype
        string rh_Ejendomstype_Id = param[17];
        // An empty property type clears the column.
        if (param[17].Length == 0)
        {
            // Unquoted NULL.
            rh_Ejendomstype_Id = "NULL";
        }
        // This rat_site update leads every batch. The ver_report UPDATE built next closes the
        // report, sets today's closed date, makes the current user responsible, copies
        // rh_Bekaempelsesudfoerende_Id from the user's ver_login row and writes extId; it goes
        // into the batch only when field 11 is "1".
        string sqlRhEjendomstype = "update rat_site set rh_Ejendomstype_Id = " + rh_Ejendomstype_Id + " where site_seq_no = " + Session["quickInspectionSite_seq_no"].ToString();

        // ver_report
        string sql0 = "UPDATE ver_report SET closed = '1', closed_date = '" + DateTime.Now.ToString("yyyy-MM-dd") + "', responsible_userid = '" + Session["user"].ToString() + "', ext_id = " + extId + ", rh_Bekaempelsesudfoerende_Id = (select rh_Bekaempelsesudfoerende_Id from ver_login where userid = '" + Session["user"].ToString() + "'), changed = " + auditChanged + ", changed_by = " + auditChangedBy + " WHERE report_seq_no = " + report_seq_no;

        // ver_inspec
        string inspec_date = "'" + param[0].Substring(6, 4) + "-" + param[0].Substring(3, 2) + "-" + param[0].Substring(0, 2) + "'";
        // A quick visit has no time. The date above is taken by position from field 0, so
        // 10-05-2009 becomes '2009-05-10'.
        string inspec_time = "NULL";
        // The visit is stored as already executed.
        string executed = "'1'";
        // Holds the inverted flag from field 2.
        string nobody_home = "'" + param[2] + "'";
        // The visit type is the first ver_types row with systype '2' and web_default '1', looked
        // up inside the INSERT.
        string type_id = "(SELECT TOP 1 ver_types.type_id FROM ver_types WHERE ver_types.systype = '2' AND ver_types.web_default = '1')";
        // Site type from field 3.
        string site_type_id = "'" + param[3] + "'";
        // Infection type from field 4.
        string infect_type_id = "'" + param[4] + "'";
        // Initials from field 1; changed to NULL below when empty.
        string init = "'" + param[1] + "'";
        // A quick visit never sets guidance.
        string guide = "'0'";
        // A quick visit never asks for enforcement.
        string enforce_wanted = "'0'";
        // The sewer defect code is also the value tested later for sending a receipt.
        string sewer_defect = "'" + param[5] + "'";
        // Infection cause from field 12.
        string infect_cause_type_id = "'" + param[12] + "'";
        // Whether the resident was told about poison, from field 13.
        string resident_informed_of_poison = "'" + param[13] + "'";
        // Free text from field 14, quoted after CleanString removed apostrophes.
        string comments = "'" + param[14] + "'";
        // Reason id from field 15, quoted unless empty.
        string rh_IngenRoegProeveAarsag_Id = "'" + param[15] + "'";
        // Empty text fields become unquoted NULL rather than empty strings.
        if (param[1].Length == 0)
        {
            // No initials stored.
            init = "NULL";
        }
        // Empty comments become NULL.
        if (param[14].Length == 0)
        {
            // No comment stored.
            comments = "NULL";
        }
        // Empty reason becomes NULL.
        if (param[15].Length == 0)
        {
            // No reason stored.
            rh_IngenRoegProeveAarsag_Id = "NULL";
        }

        // INSERT ... SELECT is used so the type_id subquery can sit among the plain values.
        string sql1 = "INSERT INTO ver_inspec( insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, infect_cause_type_id, resident_informed_of_poison, comments, rh_IngenRoegProeveAarsag_Id, created, created_by) SELECT " + inspec_seq_no + ", " + report_seq_no + ", " + inspec_date + ", " + inspec_time + ", " + executed + ", " + nobody_home + ", " + type_id + ", " + site_type_id + ", " + infect_type_id + ", " + init + ", " + guide + ", " + enforce_wanted + ", " + sewer_defect + ", " + infect_cause_type_id + ", " + resident_informed_of_poison + ", " + comments + ", " + rh_IngenRoegProeveAarsag_Id + ", " + auditCreated + ", " + auditCreatedBy;

        // ver_combat (always insert, even if no combat has been done)
        string combat_type_id = "'" + param[6] + "'";
        // A decimal comma becomes a period for SQL, e.g. "2,5" becomes 2.5, inserted unquoted.
        string amount = param[7].Replace(",", ".");
        // Depot is on unless the count field says otherwise below.
        string depot = "'1'";
        // Depot count from field 16, unquoted.
        string no_of_depot = param[16];
        // Trap type from field 8.
        string type_trap = "'" + param[8] + "'";
        // Traps set from field 9, unquoted.
        string no_trap_set = param[9];
        // A quick visit stores no combat comment.
        string combat_comments = "NULL";
        // No trap count becomes NULL.
        if (param[9].Length == 0)
        {
            // Unquoted NULL.
            no_trap_set = "NULL";
        }
        // No depot count turns depot off and stores NULL.
        if (param[16].Length == 0)
        {
            // Depot off.
            depot = "'0'";
            // No count stored.
            no_of_depot = "NULL";
        }
        // A count of "0" also turns depot off but keeps 0 as the count.
        if (param[16] == "0")
        {
            // Depot off with a zero count.
            depot = "'0'";
        }
        // The combat row is inserted on every save and linked to the new inspection.
        string sql2 = "INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, no_of_depot, type_trap, no_traps_set, comments, created, created_by) VALUES (" + combat_seq_no + ", " + inspec_seq_no + ", " + combat_type_id + ", " + amount + ", " + depot + ", " + no_of_depot + ", " + type_trap + ", " + no_trap_set + ", " + combat_comments + ", " + auditCreated + ", " + auditCreatedBy + ")";
        
        // ver_exam
        string exam_type_id = "'" + param[10] + "'";
        // The exam row is linked to the new inspection; it is only added to the batch when an exam
        // type is chosen.
        string sql3 = "INSERT INTO ver_exam (insp_seq_no, exam_type_id, created, created_by) VALUES (" + inspec_seq_no + ", " + exam_type_id + ", " + auditCreated + ", " + auditCreatedBy + ")";
        
        // insert into relevante table
        string[] sql;
        // The hash covers the chosen statements joined in array order.
        string hash;

        // quick inspect insert (closed)
        if (param[11].Equals("1"))
        {
            // no exam to be done
            if (param[10].Equals("Ingen"))
            {
                // Closing with no exam: rat_site update, report close, inspection, combat.
                sql = new string[4];
                // rat_site update first.
                sql[0] = sqlRhEjendomstype;
                // Report close second.
                sql[1] = sql0;
                // New inspection third.
                sql[2] = sql1;
                // New combat row last.
                sql[3] = sql2;
                // Hash over the same four strings in the same order.
                hash = GetMd5Hash(sqlRhEjendomstype + sql0 + sql1 + sql2);
            }
            // exam to be done
            else
            {
                // Closing with an exam: the four statements plus the exam insert.
                sql = new string[5];
                // rat_site update first.
                sql[0] = sqlRhEjendomstype;
                // Report close second.
                sql[1] = sql0;
                // New inspection third.
                sql[2] = sql1;
                // New combat row fourth.
                sql[3] = sql2;
                // Exam insert last.
                sql[4] = sql3;
                // Hash over the same five strings in the same order.
                hash = GetMd5Hash(sqlRhEjendomstype + sql0 + sql1 + sql2 + sql3);
            }
        }
        // quick inspect insert (keeps open)
        else
        {
            // no exam to be done
            if (param[10].Equals("Ingen"))
            {
                // Report stays open and no exam: the report UPDATE is left out.
                sql = new string[3];
                // rat_site update first.
                sql[0] = sqlRhEjendomstype;
                // New inspection second.
                sql[1] = sql1;
                // New combat row last.
                sql[2] = sql2;
                // Hash over the same three strings in the same order.
                hash = GetMd5Hash(sqlRhEjendomstype + sql1 + sql2);
            }
            // exam to be done
            else
            {
                // Report stays open with an exam.
                sql = new string[4];
                // rat_site update first.
                sql[0] = sqlRhEjendomstype;
                // New inspection second.
                sql[1] = sql1;
                // New combat row third.
                sql[2] = sql2;
                // Exam insert last.
                sql[3] = sql3;
                // Hash over the same four strings in the same order.
                hash = GetMd5Hash(sqlRhEjendomstype + sql1 + sql2 + sql3);
            }
        }
        // UPDATE INSERT WS
        int result = SetMultipleDataToService(sql, hash);

        // A negative result means the batch failed; no follow-up steps run.
        if (result < 0)
        {
            // The numeric result is shown as the error code.
            return "ERROR: Database could not be updated! Error code: " + result.ToString();
        }
        else
        {
            // hvis der var en sfc queueitem, så indsæt den
            if (sqlRhInt.Length > 0)
            {
                // The queue item is inserted only after the batch succeeded; its result is not
                // checked.
                SetDataToService(sqlRhInt, GetMd5Hash(sqlRhInt));
            }
            
            // ResetPrintIconOnNewVisit
            if (Session["ResetPrintIconOnNewVisitEnabled"].ToString() == "true")
            {
                // A new visit clears the printed date, so print_icon turns back to '0' for the
                // report.
                string sqlPrint = "UPDATE ver_report SET report_printed_date = NULL WHERE report_seq_no = " + report_seq_no;
                // Its result is not checked.
                SetDataToService(sqlPrint, GetMd5Hash(sqlPrint));
            }

            // send kvitteringsmail, hvis det skal konfigureres til at ske
            if (param[5].Length > 0 && GetSendSewerDefectValues().Contains(param[5]))
            {
                // For example, with configured values "PO" a code 'P' sends the receipt and 'N'
                // does not.
                SendSewerDefectReceipt(inspec_seq_no);
            }

            // genindlæs liste for at sikre status er opdateret
            return GetList(Session["listArguments"].ToString());
        }
    }

    /// <summary>
    /// Converts the date from database to display.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string ConvertDate(string input)
    {
        // More than nine characters keeps the first ten, so "10-05-2009 00:00" shows as
        // "10-05-2009".
        if (input.Length > 9)
        {
            return input.Substring(0, 10);
        }

        // Empty or short values give a non-breaking space so the cell keeps its height.
        return "&nbsp;";
    }

    /// <summary>
    /// Converts the time from database to display.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string ConvertTime(string input)
    {
        // Keeps hh:mm from longer time strings.
        if (input.Length > 4)
        {
            return input.Substring(0, 5);
        }

        // Short or empty time gives a non-breaking space.
        return "&nbsp;";
    }

    /// <summary>
    /// Converts the display date to system date. From DK to SQL (yyyy-mm-dd) 10-05-2009 -> 2009-05-10
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string ConvertDisplayDateToSystemDate(string input)
    {
        // Parses by position only, with no check of the separators. Input shorter than ten
        // characters makes Substring throw.
        return input.Substring(6, 4) + "-" + input.Substring(3, 2) + "-" + input.Substring(0, 2);
    }

    /// <summary>
    /// Changes the special danish char to code.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string ChangeSpecialCharToCode(string input)
    {
        // Replaces the six Danish letters with HTML entities; used on the receipt body before it
        // is ASCII-encoded.
        input = input.Replace("Æ", "&AElig;");
        input = input.Replace("æ", "&aelig;");
        input = input.Replace("Ø", "&Oslash;");
        input = input.Replace("ø", "&oslash;");
        input = input.Replace("Å", "&Aring;");
        input = input.Replace("å", "&aring;");

        // Other non-ASCII characters are left as they are.
        return input;
    }

    /// <summary>
    /// Replace Æ, Ø and Å with AE, OE and AA.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string ReplaceDanishLetters(string input)
    {
        // ASCII spellings for the receipt mail subject.
        input = input.Replace("Æ", "AE");
        input = input.Replace("æ", "ae");
        input = input.Replace("Ø", "OE");
        input = input.Replace("ø", "oe");
        input = input.Replace("Å", "AA");
        input = input.Replace("å", "aa");

        // Other characters are left unchanged.
        return input;
    }

    /// <summary>
    /// Gets a module web setting from DB.
    /// </summary>
    /// <param name="settings_code">The settings_code.</param>
    /// <returns></returns>
    private string GetWebSetting(string settings_code)
    {
        // Settings used here: 01 sender, 07 recipients, 08 subject, 09 receipt template, 15 sewer
        // defect codes that trigger a receipt.
        string sql = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '" + settings_code + "'";
        // A missing setting row makes Rows[0] throw; GetSendSewerDefectValues catches that.
        return GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString();
    }

    /// <summary>
    /// Gets Sewer defect values which should be send to receipt.
    /// </summary>
    /// <returns></returns>
    private string GetSendSewerDefectValues()
    {
        // get web_setting
        string vals = "";
        // Any failure while reading the setting leads to the default.
        try
        {
            // Upper-casing lets lower-case settings work. If the read fails, all four codes U, P,
            // O and B are returned.
            vals = GetWebSetting("15").ToUpper();
        }
        catch
        {
            // default value
            return "UPOB";
        }

        // return empty if "ALDRIG"
        if (vals.Equals("ALDRIG"))
        {
            // "ALDRIG" gives an empty set, so the Contains test in GetSaveQuickInspection never
            // matches.
            return "";
        }

        // return a string with the U, P, O and B found in the setting
        string returnVals = "";

        // add U
        if (vals.Contains("U"))
        {
            // Each letter found in the setting is added once, in the fixed order U, P, O, B; e.g.
            // "b, p" gives "PB".
            returnVals += "U";
        }

        // add P
        if (vals.Contains("P"))
        {
            // P found.
            returnVals += "P";
        }

        // add O
        if (vals.Contains("O"))
        {
            // O found.
            returnVals += "O";
        }

        // add B
        if (vals.Contains("B"))
        {
            // B found.
            returnVals += "B";
        }

        // Other characters in the setting are ignored.
        return returnVals;
    }

    /// <summary>
    /// Sets the prog vers.
    /// </summary>
    private void SetProgVers()
    {
        // The empty second argument is passed as is.
        TextFromToFile.TextFromFile textFromFile = new TextFromToFile.TextFromFile(this.Page, "");
        // Reads Version.txt as a list of lines.
        ArrayList text = textFromFile.GetTextFromFileAsArray("Version.txt", false);
        // Only the first line is shown.
        div_progVers.InnerText = text[0].ToString();
    }

    /// <summary>
    /// Determines whether Google Maps is enabled.
    /// </summary>
    /// <returns></returns>
    private bool GoogleMapsEnabled()
    {
        // check used setting for google maps
        string used = ((string[])Session["googleMaps"])[0];

        // true
        if (used.Equals("true"))
        {
            // Session["googleMaps"] must hold a string array whose first element is "true";
            // anything else hides the map button in Page_Load.
            return true;
        }

        // Any other first element turns the map off.
        return false;
    }

    /// <summary>
    /// Shows the planned visits splash.
    /// </summary>
    private void SetPlannedVisitSplash()
    {
        // Counts for the logged-in user, the unassigned reports and everyone.
        string sql = GetSql_select_plannedVisits(Session["user"].ToString());
        // One row with three count cells.
        object[] parms = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;

        // The user's own visits today.
        div_plannedVisitsMine.InnerText = parms[0].ToString();
        // Unassigned visits today.
        div_plannedVisitsNotDistributed.InnerText = parms[1].ToString();
        // All visits today.
        div_plannedVisitsAll.InnerText = parms[2].ToString();
    }

    /// <summary>
    /// Cleans the string from special characters.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private string CleanString(string input)
    {
        // Keeps letters, digits, whitespace and punctuation; symbols such as +, < or $ are
        // dropped. For example "a'b+c" becomes "abc".
        string cleanedString = "";

        // Checks one character at a time.
        for (int i = 0; i < input.Length; i++)
        {
            // '#' and ',' count as punctuation, so checkbox ids and comma lists come through
            // whole.
            if (char.IsLetter(input[i]) || char.IsNumber(input[i]) || char.IsWhiteSpace(input[i]) || char.IsPunctuation(input[i]))
            {
                // no ' in string
                if (input[i] != '\'' && input[i]  != '¿')
                {
                    // Apostrophes and '¿' are dropped even though they count as punctuation.
                    cleanedString += input[i];
                }
            }
        }

        // Result contains only the kept characters, in their original order.
        return cleanedString;
    }

    /// <summary>
    /// Checks that a value is a list of columns, numbers, CONVERT or COALESCE calls, each with an
    /// optional ASC or DESC, so it can be placed in SQL as an ORDER BY expression.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private static bool IsSortExpression(string input)
    {
        // An atom is a number or a dotted identifier such as ver_report.report_date.
        string atom = @"(?:\d+|[A-Za-z_][A-Za-z0-9_]*(?:\.[A-Za-z_][A-Za-z0-9_]*)*)";
        // CONVERT and COALESCE may hold only atoms, so "CONVERT(VARCHAR, ver_report.report_date,
        // 102)" matches but "CONVERT(VARCHAR(5), x, 108)" does not.
        string expr = @"(?:(?:CONVERT|COALESCE)\s*\(\s*" + atom + @"(?:\s*,\s*" + atom + @")*\s*\)|" + atom + ")";
        // Each term may end with ASC or DESC in any case.
        string term = expr + @"(?:\s+(?:ASC|DESC))?";
        // Anchored at both ends, with terms separated by commas; null gives false.
        return input != null && Regex.IsMatch(input, @"^\s*" + term + @"(?:\s*,\s*" + term + @")*\s*$", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Checks that a value only holds digits and separators, so it can be placed in SQL as a number.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns></returns>
    private static bool IsNumericSqlValue(string input)
    {
        // A null value is accepted.
        if (input == null)
        {
            // Accepted.
            return true;
        }

        // An empty string also passes, because the loop has nothing to check.
        foreach (char c in input)
        {
            // Digits, commas and periods are allowed, e.g. "101,102" or "2.5". A space or letter
            // fails.
            if (!char.IsDigit(c) && c != ',' && c != '.')
            {
                // First disallowed character ends the check.
                return false;
            }
        }

        // Every character was allowed.
        return true;
    }

    #region ICallbackEventHandler implementation

    /// <summary>
    /// Called before GetCallbackResult in the same request.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        // Stored for the next call.
        _eventArgument = eventArgument;
    }

    /// <summary>
    /// Chooses the handler by prefix and passes on the rest of the argument.
    /// </summary>
    string ICallbackEventHandler.GetCallbackResult()
    {
        // The reply when no prefix matches.
        string retVal = "Error in callback";
        // Argument prefixes select the handlers.
        if (_eventArgument.StartsWith("GetList:"))
        {
            // List request.
            retVal = GetList(_eventArgument.Substring("GetList:".Length));
        }
        else if (_eventArgument.StartsWith("GetPrint:"))
        {
            // Print selection.
            retVal = GetPrint(_eventArgument.Substring("GetPrint:".Length));
        }
        else if (_eventArgument.StartsWith("GetAssignToMe:"))
        {
            // Assign to the current user.
            retVal = GetAssignToMe(_eventArgument.Substring("GetAssignToMe:".Length));
        }
        else if (_eventArgument.StartsWith("GetAssignTo:"))
        {
            // Assign to a chosen user.
            retVal = GetAssignTo(_eventArgument.Substring("GetAssignTo:".Length));
        }
        else if (_eventArgument.StartsWith("GetMap:"))
        {
            // Map selection.
            retVal = GetMap(_eventArgument.Substring("GetMap:".Length));
        }
        else if (_eventArgument.StartsWith("GetInitializeQuickInspection:"))
        {
            // Open the quick-visit form.
            retVal = GetInitializeQuickInspection(_eventArgument.Substring("GetInitializeQuickInspection:".Length));
        }
        else if (_eventArgument.StartsWith("GetSaveQuickInspection:"))
        {
            // Save the quick visit.
            retVal = GetSaveQuickInspection(_eventArgument.Substring("GetSaveQuickInspection:".Length));
        }
        // Sent back to the client callback.
        return retVal;
    }

    /// <summary>
    /// Creates the sewer defect receipt.
    /// </summary>
    /// <param name="insp_seq_no"></param>
    /// <returns></returns>
    private string CreateSewerDefectReceipt(string insp_seq_no)
    {
        // data
        string sql = GetSql_select_sewerDefect(insp_seq_no);
        // One row from GetSql_select_sewerDefect, read by position.
        object[] parms = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        // Formatted address line.
        string address = parms[0].ToString();
        // Visit date as dd-mm-yyyy.
        string inspecDate = parms[1].ToString();
        // Visit time as hh:mm.
        string inspecTime = parms[2].ToString();
        // Sewer defect text.
        string sewerDefect = parms[3].ToString();

        // template
        string template = GetWebSetting("09");

        // template formatting
        template = template.Replace("#address;", address);
        // The template holds placeholders of the form #name; which are replaced with the row
        // values.
        template = template.Replace("#inspecDate;", inspecDate);
        // Time placeholder.
        template = template.Replace("#inspecTime;", inspecTime);
        // Defect text placeholder.
        template = template.Replace("#sewerDefect;", sewerDefect);
        // Entity replacement runs after the values are inserted, so Danish letters in the data are
        // covered as well.
        template = ChangeSpecialCharToCode(template);

        // HTML body of the receipt.
        return template;
    }

    /// <summary>
    /// Sends the mail.
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    /// <param name="subject">The subject.</param>
    /// <param name="body">The body.</param>
    /// <returns></returns>
    private bool SendMail(string from, string to, string subject, string body)
    {
        // ASCII turns any remaining non-ASCII character into '?'.
        byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
        // Decoding the same bytes gives the text that is hashed, so the hash matches the bytes
        // sent and not the original body.
        string bodyString = Encoding.ASCII.GetString(bodyBytes);
        // The hash covers sender, recipient, subject and body in that order.
        string hash = GetMd5Hash(from + to + subject + bodyString);

        if (useWsSubstitude)
        {
            // The substitute also gets the path of the Config folder.
            if (wsSubstitute.SendMail(from, to, subject, bodyBytes, hash, Server.MapPath("Config")))
            {
                // Sent.
                return true;
            }
            else
            {
                // Not sent.
                return false;
            }
        }
        else
        {
            // The default service takes the same data without the path.
            if (webService.SendMail(from, to, subject, bodyBytes, hash))
            {
                // Sent.
                return true;
            }
            else
            {
                // Not sent.
                return false;
            }
        }
    }

    /// <summary>
    /// Sends the sewer defect mail.
    /// </summary>
    /// <param name="body">The body.</param>
    private bool SendSewerDefectMail(string body)
    {
        // metadata
        string from = GetWebSetting("01");
        // Subject letters are swapped for ASCII spellings.
        string subject = ReplaceDanishLetters(GetWebSetting("08"));
        // Spaces are removed, so "a@x, b@x" splits into two clean addresses.
        string to = GetWebSetting("07").Replace(" ", "");

        // check if sewer defect receipt has to be not sent
        if (to.Length == 0)
        {
            // An empty recipient setting turns receipts off.
            return false;
        }

        // send mail
        string[] recipants = to.Split(',');
        // Becomes false if any single send fails.
        bool succes = true;
        // One mail per recipient.
        for (int i = 0; i < recipants.Length; i++)
        {
            // SendMail comes first in the expression, so every recipient gets a try even after a
            // failure.
            succes = SendMail(from, recipants[i], subject, body) && succes;
        }

        // True only if every send succeeded.
        return succes;
    }

    /// <summary>
    /// Sends the sewer defect receipt.
    /// </summary>
    /// <param name="insp_seq_no"></param>
    private bool SendSewerDefectReceipt(string insp_seq_no)
    {
        // Builds the body from the template and the visit row.
        string emailBody = CreateSewerDefectReceipt(insp_seq_no);
        // Sends it to the configured recipients.
        return SendSewerDefectMail(emailBody);
    }

    #endregion
    /// <summary>
    /// Runs on every request, callbacks included. It chooses the service, prepares the callback
    /// script and checks the login, and on the first load only it fills the dropdowns and restores
    /// the last list or shows the planned-visit counts.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The app setting is read on each request.
        if (ConfigurationManager.AppSettings["UseWsSubstitude"] == "true")
        {
            // Every wrapper uses the substitute from now on.
            useWsSubstitude = true;
        }
        else
        {
            // The policy is set only on the default proxy.
            this.webService.SetPolicy("Signing");
        }
        
        // The argument name "Command", the result handler and the error handler must exist in the
        // page script.
        _callbackstr = Page.ClientScript.GetCallbackEventReference(this, "Command", "CallBackHandler", "context", "OnError", false);

        // Created with the "Log" folder argument.
        logFile = new TextFromToFile.TextToFile(this.Page, "Log");
        // Sets the version text on every request.
        this.SetProgVers();

        // check session
        if ((!IsPostBack && !IsCallback) || IsPostBack)
        {
            // The enclosing condition equals IsPostBack || !IsCallback. Without a session user,
            // such requests go to the login page.
            if (Session["user"] == null)
            {
                // Login page.
                Response.Redirect("default.aspx");
            }
        }
        // A callback cannot be redirected, so the expired session is reported through the callback
        // error handler.
        if (IsCallback && Session["user"] == null)
        {
            // The message tells the user to log in again.
            throw new Exception("Sessionen er udløbet.\nGå til login siden og log på igen!");
        }

        // populate dropdown list (only first pageLoad)
        if (!IsPostBack && !IsCallback)
        {
            // splash
            PopulateDropDownList(DropDownList_District, "SELECT name, code FROM rat_district", true, true, false);
            // The district and firm lists are each filled twice, for the splash and for the list
            // filters, with "Alle" and "Ingen" first.
            PopulateDropDownList(DropDownList_Firm, "SELECT name, code FROM ver_firm WHERE systype = '1'", true, true, false);
            // Filter copy of the district list.
            PopulateDropDownList(DropDownList_District_List, "SELECT name, code FROM rat_district", true, true, false);
            // Filter copy of the firm list.
            PopulateDropDownList(DropDownList_Firm_List, "SELECT name, code FROM ver_firm WHERE systype = '1'", true, true, false);
            // Fixed zone entries.
            PopulateDropDownListZone();
            // Property types begin with an empty item so none can be chosen.
            PopulateDropDownList(DropDownList_SiteEjendomstype, "select Navn, Id from rh_Ejendomstype where Aktiv = '1' order by Indeks", false, false, true);
            // Default entries come first because of ORDER BY web_default DESC.
            PopulateDropDownList(DropDownList_InspecSiteType, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' AND ver_sitetype.report_active = '1' ORDER BY web_default DESC", false, false, false);
            // Infection types, default first.
            PopulateDropDownList(DropDownList_InspecInfectType, "SELECT infect_type_name, infect_type_id FROM ver_infect_type ORDER BY web_default DESC", false, false, false);
            // Infection causes in id order.
            PopulateDropDownList(DropDownList_InspecInfectCauseType, "SELECT infect_cause_type_name, infect_cause_type_id FROM ver_infect_cause_type ORDER BY infect_cause_type_id", false, false, false);
            // Only approved, active combat types.
            PopulateDropDownList(DropDownList_CombatType, "SELECT combat_type_name, combat_type_id FROM ver_combat_type WHERE ver_combat_type.not_approved = '0' AND ver_combat_type.active = '1' ORDER BY web_default DESC", false, false, false);
            // Only active trap types.
            PopulateDropDownList(DropDownList_CombatTypeTrap, "SELECT type_name, type_id FROM ver_type_trap WHERE ver_type_trap.active = '1' ORDER BY web_default DESC", false, false, false);
            // The "Ingen" item is the value GetSaveQuickInspection reads as "no exam".
            PopulateDropDownList(DropDownList_ExamType, "SELECT exam_type_name, exam_type_id FROM ver_exam_type ORDER BY web_default DESC", false, true, false);
            // The reason list has an empty item, saved as NULL.
            PopulateDropDownList(DropDownList_IngenRoegproeveAarsag, "select Navn, Id from rh_IngenRoegProeveAarsag where Aktiv = '1' order by Indeks", false, false, true);
            // The "Ingen" item unassigns in GetAssignTo.
            PopulateDropDownList(DropDownList_AssignTo, "SELECT userid + ' - ' + namefirm, userid FROM ver_login WHERE active = '1' ORDER BY namefirm", false, true, false);

            // select current user
            DropDownList_AssignTo.SelectedValue = Session["user"].ToString();

            // Decides from the session map setting whether the map button shows.
            if (!GoogleMapsEnabled())
            {
                // Hidden, not removed.
                div_Button_DisplayMap.Attributes.Add("style", "display:none;");
            }

            // update list
            if (Session["listArguments"] != null)
            {
                // Saved list arguments in the tab-separated layout described at GetList.
                string arguments = Session["listArguments"].ToString();
                // Split so the controls can be set back.
                string[] argumentsArr = arguments.Split('\t');

                // open list
                div_liste_box.Attributes.Add("style", "display:block;");
                // Title and HTML come back separated by one tab.
                string[] list = GetList(arguments).Split('\t');
                // Title with counts.
                panelHeadText_Anmeldelse.InnerHtml = list[0];
                // List HTML.
                div_anmeldelser.InnerHtml = list[1];

                // set check boxes
                DropDownList_District.Text = argumentsArr[2];
                // Field 3, the firm.
                DropDownList_Firm.Text = argumentsArr[3];
                // Field 4, the postal code.
                TextBox_PostalCode.Text = argumentsArr[4];
                // Field 5, the address text.
                TextBox_Address.Text = argumentsArr[5];
                // Field 6, the start date.
                TextBox_DateFrom.Text = argumentsArr[6];
                // Field 7, the end date.
                TextBox_DateTo.Text = argumentsArr[7];
                // Field 8, the district filter.
                DropDownList_District_List.Text = argumentsArr[8];
                // Field 9, the firm filter.
                DropDownList_Firm_List.Text = argumentsArr[9];
                // Field 10, the zone.
                DropDownList_Zone_List.Text = argumentsArr[10];
                // Field 11 is "1" when show-all was on.
                if (argumentsArr[11] == "1")
                {
                    // Restores the show-all box.
                    CheckBox_ShowAll.Checked = true;
                }

                // on "adresse" click hide print icon
                if (argumentsArr[0].Equals("Adresse"))
                {
                    // Address rows have no checkboxes, so the print button is hidden for them.
                    div_Button_PrintSelected.Attributes.Add("style", "float:left; display:none;");
                }
                else
                {
                    // The button shows again for report and visit lists.
                    div_Button_PrintSelected.Attributes.Add("style", "float:left; display:block;");
                }
            }
            else
            {
                // Without a saved list the date boxes cover the current calendar year.
                string year = DateTime.Now.Year.ToString();
                // Start of the year as dd-mm-yyyy, the format ConvertDisplayDateToSystemDate
                // expects.
                TextBox_DateFrom.Text = "01-01-" + year;
                // End of the year.
                TextBox_DateTo.Text = "31-12-" + year;

                // planned visits splash
                SetPlannedVisitSplash();
                // The client reads this hidden value to decide whether to show the planned-visit
                // splash.
                HiddenField_ShowPlannedVisitsSplashEnabled.Value = Session["ShowPlannedVisitsSplashEnabled"].ToString();
            }
        }
    }

    /// <summary>
    /// Event method when site is chosen, show site
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Button_Select_Click(object sender, EventArgs e)
    {
        // site_seq_no 
        Session["site_seq_no"] = HiddenField_site_seq_no.Value;
        // The hidden fields were set by the client row scripts.
        Session["report_seq_no"] = HiddenField_report_seq_no.Value;
        // Inspection to open first, if any.
        Session["insp_seq_no_init"] = HiddenField_insp_seq_no_init.Value;
        // Road code for a new site.
        Session["road_code"] = HiddenField_road_code.Value;
        // House number for a new site.
        Session["house_no_1"] = HiddenField_house_no_1.Value;
        // Second house number for a new site.
        Session["house_no_2"] = HiddenField_house_no_2.Value;
        // Cleared so the next page starts with no inspection chosen.
        Session["insp_seq_no"] = null;

        // if site_seq_no is not selected, select 
        if (Session["site_seq_no"].ToString().Length > 0)
        {
            // report_seq_no_init is not selected
            if (Session["report_seq_no"].ToString().Length == 0)
            {
                // Empty strings become null so the next page sees "not chosen".
                Session["report_seq_no"] = null;
            }

            // insp_seq_no_init is not selected
            if (Session["insp_seq_no_init"].ToString().Length == 0)
            {
                // Same for the inspection.
                Session["insp_seq_no_init"] = null;
            }

            // Address fields are only needed for a new site, so they are cleared for an existing
            // one.
            Session["road_code"] = null;
            // Cleared.
            Session["house_no_1"] = null;
            // Cleared.
            Session["house_no_2"] = null;
            
            // An existing site opens the address page.
            Response.Redirect("~/Address.aspx");
        }
        else
        {
            // No site, so the address values stay and the site and report values are cleared.
            Session["site_seq_no"] = null;
            // No report chosen.
            Session["report_seq_no"] = null;
            // No inspection chosen.
            Session["insp_seq_no_init"] = null;
            
            // Page for creating a site from the address.
            Response.Redirect("~/NyAdresse.aspx");
        }
    }
}
