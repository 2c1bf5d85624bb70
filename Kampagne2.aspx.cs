/*
 * Serves a page for recording campaign visits to sites: it lists sites filtered by last visit,
 * active securing, address, postcode, town and district, records campaign visits for one site or
 * many, and can save a quick inspection after a single visit. Page_Load fills the drop-downs and,
 * when earlier filter arguments are in the session, redraws the list. Everything else is driven by
 * ASP.NET client callbacks, whose argument prefix such as "GetList:" picks the handler. Every
 * query and insert is built as SQL text and sent through a wrapper to either a web service proxy
 * or a substitute, chosen by the UseWsSubstitude app setting, with an MD5 hash of the text plus a
 * shared secret. Session state links the callbacks, so GetList must run before a campaign is
 * saved, and a single-site campaign must be saved before its quick inspection.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TextFromToFile;

public partial class Kampagne2 : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Static, so it is read from AppSettings once per application domain and then appended to
    /// every payload GetMd5Hash hashes.
    /// </summary>
    private static string secret = System.Configuration.ConfigurationManager.AppSettings["SharedSecret"];
    /// <summary>
    /// Picks the row renderer in CreateList; it has the single value Default, so the switch there
    /// has one case.
    /// </summary>
    private enum RecordMethod { Default };
    /// <summary>
    /// A proxy instance is created with each page object, that is once per request; it is used
    /// whenever useWsSubstitude is false.
    /// </summary>
    private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
    /// <summary>
    /// Row classes alternate by index parity in CreateList: row 0 gets record1, row 1 gets record2,
    /// row 2 gets record1 again.
    /// </summary>
    private string[] cssClass = { "record1", "record2" };

    private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();
    /// <summary>
    /// Set in Page_Load on every request from the UseWsSubstitude app setting; every service
    /// wrapper below branches on it.
    /// </summary>
    private bool useWsSubstitude;

    #region Sql

    /// <summary>
    /// Builds the list query from the nine filter arguments saved by GetList. The same call with
    /// countOnly true yields a count over identical from and where clauses, so the count reflects
    /// the filter but not the row limit.
    /// </summary>
    private string GetSql_select_adresse(string terminalDate, string color, string sikring, string site_address, string postal_codes_id, string postal_codes_name, string district, string showAll, string orderBy, bool countOnly)
    {
        // The terminal date arrives as dd-MM-yyyy and is compared as a yyyy-MM-dd string literal
        // in the color expression and filter.
        terminalDate = ConvertDisplayDateToSystemDate(terminalDate);
        // The rows are capped at 150 unless showAll is "1". With 400 matching sites and showAll
        // off, CreateList reports "(150 af 400)".
        string showAll_sql = "top 150 ";
        if (showAll == "1")
        {
            showAll_sql = "";
        }
        // Column order matters because the renderers read by index: 0 site_seq_no, 1 address, 2
        // postcode, 3 town, 4 color, 5 days since last visit, 6 last visit date, 7 empty, 8 active
        // securing firm name, 9 latest reporter name, 10 phone. A site never visited gets a
        // sentinel date, so it counts as red and its date column holds that sentinel string.
        string select = "select " + showAll_sql + "site.site_seq_no, site.site_address, site.postal_codes_id, postal_codes.postal_codes_name, (case when coalesce(rat_campaign.visit_date, '1972-01-01') < '" + terminalDate + "' then 'r' else 'g' end) color, datediff(day, rat_campaign.visit_date, getdate()) days_since_last_visit, coalesce(convert(varchar(10), rat_campaign.visit_date, 105), '01-01-1972') last_visit_date, '', (select coalesce((select ver_firm.name from ver_firm where ver_firm.code = (select top 1 rat_secure.code from rat_secure where getdate() >= rat_secure.from_date and(getdate() <= rat_secure.to_date or rat_secure.to_date is null) and rat_secure.site_seq_no = site.site_seq_no order by rat_secure.from_date desc)), '')) sikring, ver_report.name, (case when ver_report.mobile_phone is not null then ver_report.telephone + ' / ' + ver_report.mobile_phone else ver_report.telephone end) phone ";
        // The two correlated subqueries join only the newest rat_campaign row by visit_date and
        // the newest ver_report row by report_date, so each site yields at most one row.
        string from = "from site inner join rat_site on rat_site.site_seq_no = site.site_seq_no left outer join postal_codes on postal_codes.postal_codes_id = site.postal_codes_id left outer join road_codes on road_codes.road_code = site.road_code left outer join std00005 bbrZone on bbrZone.code = rat_site.bbr_zone left outer join std00047 bbrUse on bbrUse.code = rat_site.bbr_use left outer join rat_campaign on rat_campaign.camp_seq_no = (select top 1 c2.camp_seq_no from rat_campaign c2 where c2.site_seq_no = site.site_seq_no order by c2.visit_date desc) left outer join ver_report on ver_report.report_seq_no = (select top 1 r2.report_seq_no from ver_report r2 where r2.site_seq_no = site.site_seq_no order by r2.report_date desc) ";
        // Only sites with rh_Ejendomstype_Id 1 are listed; both update builders below set that
        // value when a campaign is saved.
        string where = "where rat_site.vermin_disp = '0' and rat_site.rh_Ejendomstype_Id = 1 ";
        // "both" adds no filter, "r" keeps sites last visited before the terminal date (or never),
        // and any other value keeps the rest.
        if (!color.Equals("both")) {
            if (color.Equals("r")) {
                where += "and coalesce(rat_campaign.visit_date, '1972-01-01') < '" + terminalDate + "' ";
            } else {
                where += "and coalesce(rat_campaign.visit_date, '1972-01-01') >= '" + terminalDate + "' ";
            }
        }
        // "both" adds no filter, "y" keeps sites with a rat_secure row whose period covers today,
        // and any other value keeps sites without one.
        if (!sikring.Equals("both")) {
            if (sikring.Equals("y")) {
                where += "and exists (select * from rat_secure where getdate() >= rat_secure.from_date and (getdate() <= rat_secure.to_date or rat_secure.to_date is null) and rat_secure.site_seq_no = site.site_seq_no) ";
            } else {
                where += "and not exists (select * from rat_secure where getdate() >= rat_secure.from_date and (getdate() <= rat_secure.to_date or rat_secure.to_date is null) and rat_secure.site_seq_no = site.site_seq_no) ";
            }
        }
        // Matches the address prefix against the stored address and against it with periods
        // removed, so typing a house name without the period still matches.
        if (site_address.Length > 0) { where += "and (site.site_address like '" + site_address + "%' or replace(site.site_address,'.','') like '" + site_address + "%') "; }
        if (postal_codes_id.Length > 0) { where += "and site.postal_codes_id = '" + postal_codes_id + "' "; }
        if (postal_codes_name.Length > 0) { where += "and postal_codes.postal_codes_name like '" + postal_codes_name + "%' "; }
        // "Alle" adds no filter, "Ingen" keeps sites with no district, and any other value is
        // matched as a district code.
        if (!district.Equals("Alle")) {
            if (district.Equals("Ingen")) {
                where += "and rat_site.rat_district is null ";
            } else {
                where += "and rat_site.rat_district = '" + district + "' ";
            }
        }
        // GetListOrderBy falls back to the address sort when the requested key is not one of the
        // header's sort keys.
        string order = "order by " + GetListOrderBy(orderBy);
        // The count query drops the order clause and the column list but keeps the joins and
        // where, so the total matches the filtered set.
        if (countOnly) {
            select = "select count(*) ";
            order = "";
        }
        return select + from + where + order;
    }

    /// <summary>
    /// Fetches one site's number, address, postcode and town name; single quotes in the number are
    /// doubled so they stay inside the literal.
    /// </summary>
    private string GetSql_select_kampagneNew(string site_seq_no)
    {
        return "SELECT site.site_seq_no, site.site_address, site.postal_codes_id, (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id) " +
               "FROM site WHERE site.site_seq_no = '" + site_seq_no.Replace("'", "''") + "'";
    }

    /// <summary>
    /// Draws a fresh rat_campaign sequence number from the service and builds the insert for a
    /// single-site campaign.
    /// </summary>
    private string GetSql_insert_rat_campaign(string a_site_seq_no, string a_visit_date, string a_init, string a_visit_outcome, string a_comments)
    {
        string camp_seq_no = GetSeqNoFromService("rat_campaign", GetMd5Hash("rat_campaign"));
        // Only this overload stores the number; the multi-site path leaves any earlier value in
        // Session untouched.
        Session["camp_seq_no"] = camp_seq_no; // bruges i kvik tilsyn, hvis dette blev valgt fra starten.

        // Text values are wrapped in quotes here, while the sequence numbers are placed unquoted
        // as numbers.
        string visit_date = "'" + a_visit_date + "'";
        string init = "'" + a_init + "'";
        string visit_outcome = "'" + a_visit_outcome + "'";
        string comments = "'" + a_comments + "'";
        // Created is always today's server date and created_by is always WEB, whatever the visit
        // date is.
        string created = "'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";
        return "INSERT INTO rat_campaign(camp_seq_no, site_seq_no, visit_date, init, visit_outcome, comments, created, created_by) VALUES( " +
               camp_seq_no + ", " + a_site_seq_no + ", " + visit_date + ", " + init + ", " + visit_outcome + ", " + comments + ", " + created + ", " + created_by + ")";
    }

    /// <summary>
    /// The multi-site overload takes a sequence number already drawn in bulk by
    /// CreateCampaignNewMulti, so it makes no service call and touches no Session state.
    /// </summary>
    private string GetSql_insert_rat_campaign(string a_camp_seq_no, string a_site_seq_no, string a_visit_date, string a_init, string a_visit_outcome, string a_comments)
    {
        string visit_date = "'" + a_visit_date + "'";
        string init = "'" + a_init + "'";
        string visit_outcome = "'" + a_visit_outcome + "'";
        string comments = "'" + a_comments + "'";
        string created = "'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";
        return "INSERT INTO rat_campaign(camp_seq_no, site_seq_no, visit_date, init, visit_outcome, comments, created, created_by) VALUES( " +
               a_camp_seq_no + ", " + a_site_seq_no + ", " + visit_date + ", " + init + ", " + visit_outcome + ", " + comments + ", " + created + ", " + created_by + ")";
    }

    /// <summary>
    /// Returns one row for CreateSewerDefectReceipt: 0 full address, 1 inspection date, 2
    /// inspection time as HH:mm, 3 the sewer defect code turned into a display label.
    /// </summary>
    private string GetSql_select_sewerDefect(string insp_seq_no)
    {
        // The site name stands in when the address is null; the CASE turns the single-letter
        // sewer_defect codes into readable text, with N/A for anything unknown.
        return "SELECT COALESCE(site.site_address, site.site_name) + ', ' + site.postal_codes_id + ' ' + " +
                                "(SELECT postal_codes.postal_codes_name " +
                                "FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id), " +
                                 "CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), " +
                                 "CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), " +
                                 "(CASE ver_inspec.sewer_defect WHEN 'U' THEN '?' WHEN 'I' THEN 'Ikke undersøgt' " +
                                                                "WHEN 'N' THEN 'Nej' WHEN 'P' THEN 'Ja, privat' " +
                                                                "WHEN 'O' THEN 'Ja, offentlig' WHEN 'B' THEN 'Ja, privat & offentlig' " +
                                                                "ELSE 'N/A' END) " +
                            "FROM ver_inspec JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no " + 
                            "JOIN site ON site.site_seq_no = ver_report.site_seq_no " +
                            "WHERE ver_inspec.insp_seq_no = " + insp_seq_no;
    }

    /// <summary>
    /// Sets the property type that the list's where clause requires, so the site appears in later
    /// lists.
    /// </summary>
    private string GetSql_update_rat_site_Ejendomstype(string site_seq_no)
    {
        return "update rat_site set rh_Ejendomstype_Id = 1 where site_seq_no = " + site_seq_no;
    }

    /// <summary>
    /// Same update for many sites at once; the numbers are joined with commas into one IN list, and
    /// an empty array yields an empty IN list.
    /// </summary>
    private string GetSql_update_rat_sites_Ejendomstype(string[] site_seq_no_list)
    {
        return "update rat_site set rh_Ejendomstype_Id = 1 where site_seq_no in (" + String.Join(",", site_seq_no_list) + ")";
    }

    #endregion 
    #region Formatering

    /// <summary>
    /// Each column's GetList argument is the client's sort key; GetListOrderBy uses this same HTML
    /// as its list of accepted keys, so editing a key here changes what sorts are allowed.
    /// </summary>
    private string CreateHeader_Default(string year)
    {
        return "<div style=\"cursor:default;\">" +
               "<div style=\"float:left; padding-left:1px; width:19px;\"><input type=\"checkbox\" class=\"checkBox\" onclick=\"ChangeCheckBoxStatus(this)\" /></div>" +
               "<div style=\"float:left; padding-top:2px; padding-left:1px;\">" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:190px;\" onclick=\"GetList('COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2')\">Adresse</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"GetList('site.postal_codes_id')\">Postnr</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:90px;\" onclick=\"GetList('postal_codes.postal_codes_name')\">By</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"GetList('color')\">Farve</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px; text-align:right; padding-right:14px;\" onclick=\"GetList('rat_campaign.visit_date')\">Dage</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:100px;\" onclick=\"GetList('rat_campaign.visit_date')\">Senest besøgt</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:52px;\" onclick=\"GetList('sikring DESC')\">Sikring</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:140px;\" onclick=\"GetList('name')\">Anmelder</div>" +
               "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:90px;\" onclick=\"GetList('phone')\">Tlf. / Mobil</div>" +
               "</div><br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Tab-separated headings whose order matches the fields CreateRecord_Default_Export writes.
    /// </summary>
    private string CreateHeader_Default_Export()
    {
        return "Adresse\tPostnr\tBy\tFarve\tDage\tSenest besøgt\tSikring\tAnmelder\tTlf. / Mobil";
    }

    /// <summary>
    /// Maps "combat" to Besøg and every other value to Kampagnebesøg.
    /// </summary>
    private string GetVisitType(string input)
    {
        if (input.Equals("combat")) { return "Besøg"; }
        return "Kampagnebesøg";
    }

    /// <summary>
    /// Maps "1" to Ja and every other value, including empty, to Nej.
    /// </summary>
    private string GetRats(string input)
    {
        if (input.Equals("1")) { return "Ja"; }
        return "Nej";
    }

    /// <summary>
    /// Renders one list row from the column array described at the select, with a checkbox and a
    /// clickable row that calls the client GetNewCampaign function with the site number.
    /// </summary>
    private string CreateRecord_Default(object[] parms, string cssClass, int i)
    {
        string selectCommand = "GetNewCampaign";

        string color = "<div class=\"recordCell\" style=\"width:40px; color:Red;\">Rød</div>";
        // Column 4 is 'g' or 'r' from the SQL color expression; anything but 'g' shows as red.
        if (parms[4].ToString().Equals("g")) { color = "<div class=\"recordCell\" style=\"width:40px; color:Green;\">Grøn</div>"; }
        // The sentinel date marks a site never visited; the days and date cells are then replaced
        // by minus infinity and Aldrig besøgt, which also changes the shared array.
        if (parms[6].ToString().Equals("01-01-1972"))
        {
            parms[5] = "-&infin;";
            parms[6] = "Aldrig besøgt";
        }
        string sikring = "<div class=\"recordCell\" style=\"width:52px;\">Nej</div>";
        // The firm name goes into a single-quoted JavaScript argument, so its apostrophes are
        // replaced by an acute accent first.
        if (parms[8].ToString().Length > 0) { sikring = "<div class=\"recordCell\" style=\"width:52px;\" onmouseover=\"ShowInfoSikring(this,'" + parms[8].ToString().Replace("'", "´") + "')\" onmouseout=\"HideInfoSikring()\">Ja</div>"; }

        // Both helpers work through ref on the same array, after the checks above have compared
        // the raw values.
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);

        // The checkbox id has the form CheckBox_<row index>#<site_seq_no>; GetMap and
        // GetNewCampaignMulti split on '#' to recover the number.
        return  "<div>" +
                "<div style=\"float:left; width:19px;\"><input id=\"" + "CheckBox_" + i + "#" + parms[0].ToString() + "\" type=\"checkbox\" class=\"checkBox\" /></div>" +
                "<div style=\"float:left;\" class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"" + selectCommand + "('" + parms[0].ToString() + "');\">" +
                "<div class=\"recordCell\" style=\"width:191px;\">" + parms[1].ToString() + "</div>" +
                "<div class=\"recordCell\" style=\"width:40px;\">" + parms[2].ToString() + "</div>" +
                "<div class=\"recordCell\" style=\"width:90px;\">" + parms[3].ToString() + "</div>" +
                color +
                "<div class=\"recordCell\" style=\"width:40px; text-align:right; padding-right:14px;\">" + parms[5].ToString() + "</div>" +
                "<div class=\"recordCell\" style=\"width:100px;\">" + parms[6].ToString() + "</div>" +
                sikring +
                "<div class=\"recordCell\" style=\"width:140px;\">" + parms[9].ToString() + "</div>" +
                "<div class=\"recordCell\" style=\"width:90px;\">" + parms[10].ToString() + "</div>" +
                "<br style=\"clear:both;\" /></div>" +
                "<br style=\"clear:both;\" /></div>";
    }

    /// <summary>
    /// Builds one tab-separated export line, starting with a newline so lines follow the header; a
    /// never-visited site gets empty days and Aldrig besøgt.
    /// </summary>
    private string CreateRecord_Default_Export(object[] parms)
    {
        string color = "Rød";
        if (parms[4].ToString().Equals("g")) { color = "Grøn"; }
        string days = parms[5].ToString();
        string last_date = parms[6].ToString();
        if (parms[6].ToString().Equals("01-01-1972"))
        {
            days = "";
            last_date = "Aldrig besøgt";
        }
        string sikring = "Nej";
        // The firm name follows Ja here, unlike the HTML row, which shows it only on hover.
        if (parms[8].ToString().Length > 0) { sikring = "Ja, " + parms[8].ToString().Replace("'", "´"); }
        return "\n" + parms[1].ToString() + "\t" + parms[2].ToString() + "\t" + parms[3].ToString() + "\t" + color +
               "\t" + days + "\t" + last_date + "\t" + sikring + "\t" + parms[9].ToString() + "\t" + parms[10].ToString();
    }



    #endregion
    #region Datahåndtering

    /// <summary>
    /// Runs the row query and the count query in one service request and returns the heading text
    /// and the HTML, separated by a tab. The export text is written to a per-user file as a side
    /// effect.
    /// </summary>
    private string CreateList(string sql, string recordHeader, string exportHeader, RecordMethod recordMethod, string sqlTotalCount)
    {
        // The statements go in this order and are hashed in the same order, so Tables[0] holds the
        // rows and Tables[1] the count.
        string[] args = { sql, sqlTotalCount };
        DataSet dataSet = GetMultipleDataFromService(args, GetMd5Hash(sql+sqlTotalCount));
        // Errors and empty results keep the same heading-tab-body shape, so callers that split on
        // the tab still get two parts.
        if (dataSet.DataSetName == "ERROR") { return "Kampagne adresser (0 af 0)\t" + "ERROR"; }
        if (dataSet.Tables[0].Rows.Count == 0) { return "Kampagne adresser (0 af 0)\t" + "Intet resultat!"; }
        StringBuilder result = new StringBuilder(recordHeader);
        StringBuilder export = new StringBuilder(exportHeader);
        // Caps the list at 178 pixels high with scrolling.
        result.Append("<div id=\"div_maxHeightBorder\" style=\"max-height:178px; overflow:auto; width:856px; border: #7f7db9 1px solid;\"><div style=\"width:838px;\">");
        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
        {
            // The renderers below share this one array object.
            object[] parms = dataSet.Tables[0].Rows[i].ItemArray;
            switch (recordMethod)
            {
                case RecordMethod.Default:
                    // The export line must be built before the HTML row, because
                    // CreateRecord_Default overwrites columns 5 and 6 and converts values in
                    // place; the other order would break the export's never-visited check.
                    export.Append(CreateRecord_Default_Export(parms));
                    result.Append(CreateRecord_Default(parms, cssClass[i % 2], i));
                    break;
            }
        }
        result.Append("</div></div>");
        // Overwrites Config/<user>s_liste.txt, which Page_Load links as ListLink; ISO-8859-1 keeps
        // æ, ø and å in one byte each, and any write failure is ignored so the list still returns.
        try
        {
            using (System.IO.StreamWriter outfile = new StreamWriter(this.Page.Server.MapPath("Config") + "\\" + Session["user"].ToString() + "s_liste.txt", false, System.Text.Encoding.GetEncoding("ISO-8859-1")))
            {
                outfile.Write(export.ToString());
            }
        }
        catch { }
        // Reads the single count(*) value from the second table.
        string totalCount = dataSet.Tables[1].Rows[0].ItemArray[0].ToString();
        // Shown count versus total, e.g. "Kampagne adresser (150 af 400)" when the row cap
        // applies.
        return "Kampagne adresser (" + dataSet.Tables[0].Rows.Count.ToString() + " af " + totalCount + ")\t" + result.ToString();
    }

    /// <summary>
    /// Returns the site row as tab-separated text with the current user appended, or ERROR when the
    /// service fails or the site is not found.
    /// </summary>
    private string GetCampaignNew(string sql)
    {
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (dataSet.DataSetName == "ERROR") { return "ERROR"; }
        if (dataSet.Tables[0].Rows.Count == 0) { return "ERROR"; }
        object[] parms = dataSet.Tables[0].Rows[0].ItemArray;
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        StringBuilder sb = new StringBuilder(parms[0].ToString());
        for (int i = 1; i < parms.Length; i++)
        {
            sb.Append("\t" + parms[i].ToString());
        }
        sb.Append("\t" + Session["user"].ToString());
        return sb.ToString();
    }

    /// <summary>
    /// A single insert through the service; the returned row count is not checked.
    /// </summary>
    private void CreateCampaignNew(string sql)
    {
        SetDataToService(sql, GetMd5Hash(sql));
    }

    /// <summary>
    /// Saves one campaign per selected site: it marks the sites, draws all sequence numbers in one
    /// request, then inserts all rows in one batch.
    /// </summary>
    private void CreateCampaignNewMulti(string[] site_seq_no_list, string visit_date, string init, string visit_outcome, string comments)
    {
        // Marks every selected site's property type before the campaign inserts.
        UpdateRatSiteEjendomstype(GetSql_update_rat_sites_Ejendomstype(site_seq_no_list));

        int count = site_seq_no_list.Length;
        string raw = "";
        string[] seqno_names = new string[count];
        // The service gets one table name per site, and the hash covers their plain concatenation,
        // e.g. three sites give rat_campaign three times in a row.
        for (int i = 0; i < count; i++) { seqno_names[i] = "rat_campaign"; raw += "rat_campaign"; }
        string[] seqnos = GetMultipleSeqNoFromService(seqno_names, GetMd5Hash(raw));

        string raw2 = "";
        string[] sql = new string[count];
        for (int i = 0; i < count; i++)
        {
            // Sequence number i is paired with site i, so the service must return the numbers in
            // request order.
            sql[i] = GetSql_insert_rat_campaign(seqnos[i], site_seq_no_list[i], visit_date, init, visit_outcome, comments);
            raw2 += sql[i];
        }

        // The hash covers all insert statements concatenated in array order.
        SetMultipleDataToService(sql, GetMd5Hash(raw2));
    }

    /// <summary>
    /// Fills a drop-down from a two-column query, column 0 as text and column 1 as value, after any
    /// of the extra items Alle, Ingen and an empty entry, in that order.
    /// </summary>
    private void PopulateDropDownList(DropDownList dropDownList, string sql, bool includeAll, bool includeNone, bool includeEmpty)
    {
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (includeAll) { dropDownList.Items.Add(new ListItem("Alle", "Alle")); }
        if (includeNone) { dropDownList.Items.Add(new ListItem("Ingen", "Ingen")); }
        if (includeEmpty) { dropDownList.Items.Add(new ListItem("", "")); }
        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
        {
            object[] parms = dataSet.Tables[0].Rows[i].ItemArray;
            Common.ConvertExtraHTMLTagsFromData(ref parms);
            dropDownList.Items.Add(new ListItem(parms[0].ToString(), parms[1].ToString()));
        }
    }

    /// <summary>
    /// Remembers the site for GetSaveQuickInspection and returns today's date and the user,
    /// tab-separated, to prefill the inspection form.
    /// </summary>
    private string GetQuickInspectionParms(string site_seq_no)
    {
        Session["campaign_site_seq_no"] = site_seq_no;
        string visitDate = System.DateTime.Now.ToString("dd-MM-yyyy");
        string inspector = Session["user"].ToString();
        return visitDate + "\t" + inspector;
    }

    private void UpdateRatSiteEjendomstype(string sql)
    {
        SetDataToService(sql, GetMd5Hash(sql));
    }


    #endregion
    #region Funktioner

    /// <summary>
    /// Returns 32 lowercase hex digits of the MD5 of the input with the shared secret appended.
    /// ASCII encoding turns each non-ASCII character such as æ into '?', so texts differing only
    /// there hash alike.
    /// </summary>
    private static string GetMd5Hash(string input)
    {
        MD5 md5Hasher = MD5.Create();
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(input + secret));
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" gives two hex digits per byte, with leading zero, e.g. byte 10 becomes 0a.
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    /// <summary>
    /// Every service wrapper follows this pattern: call the substitute or the web service, and on
    /// any exception redirect a normal request or throw for a callback.
    /// </summary>
    private string ConnectedToDB()
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.ConnectedToDB();
            }
            return webService.ConnectedToDB();
        }
        catch
        {
            // Response.Redirect with one argument ends the response by throwing, so the exception
            // below is reached only during a callback.
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            // During a callback this message reaches the client error handler named OnError in
            // Page_Load.
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Runs one query and returns its DataSet; callers test DataSetName for ERROR where they check
    /// at all.
    /// </summary>
    private DataSet GetDataFromService(string sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.Get(sql, hash);
            }
            return webService.Get(sql, hash);
        }
        catch
        {
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Runs several queries in one request; CreateList and IsReportValid rely on the tables coming
    /// back in statement order.
    /// </summary>
    private DataSet GetMultipleDataFromService(string[] sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.GetMultiple(sql, hash);
            }
            return webService.GetMultiple(sql, hash);
        }
        catch
        {
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Runs one statement and returns the service's integer result.
    /// </summary>
    private int SetDataToService(string sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.Set(sql, hash);
            }
            return webService.Set(sql, hash);
        }
        catch
        {
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Runs a batch; GetSaveQuickInspection treats a negative result as failure.
    /// </summary>
    private int SetMultipleDataToService(string[] sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.SetMultiple(sql, hash);
            }
            return webService.SetMultiple(sql, hash);
        }
        catch
        {
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Returns the next sequence number for the named table.
    /// </summary>
    private string GetSeqNoFromService(string tableName, string hash)
    { 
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
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Returns one sequence number per name, in order; GetSaveQuickInspection checks only the first
    /// for ERROR.
    /// </summary>
    private string[] GetMultipleSeqNoFromService(string[] tableName, string hash)
    { 
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.GetMultipleSeq_no(tableName, hash);
            }
            return webService.GetMultipleSeq_no(tableName, hash);
        }
        catch
        {
            if (!IsCallback) { Response.Redirect("~/ServiceNotAvailable.aspx"); }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Turns the six Danish letters into HTML entities, so the mail body survives the ASCII
    /// encoding in SendMail.
    /// </summary>
    private string ChangeSpecialCharToCode(string input)
    {
        input = input.Replace("Æ", "&AElig;");
        input = input.Replace("æ", "&aelig;");
        input = input.Replace("Ø", "&Oslash;");
        input = input.Replace("ø", "&oslash;");
        input = input.Replace("Å", "&Aring;");
        input = input.Replace("å", "&aring;");
        return input;
    }

    /// <summary>
    /// Spells the Danish letters out in plain ASCII, e.g. Æble becomes AEble, for the mail subject.
    /// </summary>
    private string ReplaceDanishLetters(string input)
    {
        input = input.Replace("Æ", "AE");
        input = input.Replace("æ", "ae");
        input = input.Replace("Ø", "OE");
        input = input.Replace("ø", "oe");
        input = input.Replace("Å", "AA");
        input = input.Replace("å", "aa");
        return input;
    }

    /// <summary>
    /// Returns the value of a ROTTER module setting; a missing setting throws, because row 0 is
    /// read unchecked.
    /// </summary>
    private string GetWebSetting(string settings_code)
    {
        string sql = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '" + settings_code + "'";
        return GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString();
    }

    /// <summary>
    /// Returns the sewer defect codes that should trigger a receipt mail, taken from setting 15.
    /// </summary>
    private string GetSendSewerDefectValues()
    {
        string input;
        // A missing or failing setting falls back to all four codes.
        try { input = GetWebSetting("15").ToUpper(); }
        catch { return "UPOB"; }
        // ALDRIG disables receipts; the empty result makes the Contains check in
        // GetSaveQuickInspection false for any non-empty code.
        if (input.Equals("ALDRIG")) { return ""; }
        string result = "";
        // Keeps only the four known letters, always in the order U, P, O, B; e.g. a setting "p, o"
        // gives PO.
        if (input.Contains("U")) {result += "U";}
        if (input.Contains("P")) { result += "P"; }
        if (input.Contains("O")) { result += "O"; }
        if (input.Contains("B")) { result += "B"; }
        return result;
    }

    /// <summary>
    /// Shows the first entry that TextFromFile reads from Version.txt.
    /// </summary>
    private void SetProgVers()
    {
        TextFromToFile.TextFromFile textFile = new TextFromToFile.TextFromFile(this.Page, "");
        ArrayList stringList = textFile.GetTextFromFileAsArray("Version.txt", false);
        div_progVers.InnerText = stringList[0].ToString();
    }

    /// <summary>
    /// Session["googleMaps"] must hold a string array; only "true" in its first element enables the
    /// map.
    /// </summary>
    private bool GoogleMapsEnabled()
    {
        if (((string[])Session["googleMaps"])[0].Equals("true")) { return true; }
        return false;
    }

    /// <summary>
    /// Reorders dd-MM-yyyy into yyyy-MM-dd by fixed positions; input shorter than ten characters
    /// throws.
    /// </summary>
    private string ConvertDisplayDateToSystemDate(string input)
    {
        return input.Substring(6, 4) + "-" + input.Substring(3, 2) + "-" + input.Substring(0, 2);
    }

    /// <summary>
    /// The default cutoff is 1 October: before October it is 1 October of the previous year, from
    /// October on it is 1 October this year.
    /// </summary>
    private DateTime GetTerminalDate()
    {
        if (System.DateTime.Now.Month < 10) { return new DateTime(System.DateTime.Now.Year - 1, 10, 1); }
        return new DateTime(System.DateTime.Now.Year, 10, 1);
    }

    /// <summary>
    /// Sends the three validation queries from ValidateReport in one request, hashed in the same
    /// order, and lets ValidateReport judge the results with the amount and the no-smoke-test
    /// reason.
    /// </summary>
    private bool IsReportValid(string site_seq_no, string infect_type_id, string infect_cause_type_id, string trap_type, string combat_type_id, string amount, string exam_type_id, string rh_IngenRoegProeveAarsag_Id, out Exception reportEx)
    {
        ValidateReport vr = new ValidateReport();
        string[] args = {vr.GetSql_select_ratsite_validate_report(site_seq_no), vr.GetSql_select_site_validate_report(site_seq_no),
                         vr.GetSql_select_quick_validate_report(infect_type_id, infect_cause_type_id, trap_type, combat_type_id, exam_type_id)};
        string raw = "";
        foreach(string s in args) { raw += s; }
        DataSet dataSet = GetMultipleDataFromService(args, GetMd5Hash(raw));
        return vr.IsReportValid_CampaignQuickInspec(dataSet, amount, rh_IngenRoegProeveAarsag_Id, out reportEx);
    }

    /// <summary>
    /// Keeps letters, digits, whitespace and punctuation, and drops apostrophes and '¿'. Tabs count
    /// as whitespace, so the tab-separated callback fields survive; symbols such as + or = are
    /// removed, e.g. "a+b's" becomes "abs".
    /// </summary>
    private string CleanString(string input)
    {
        string filtered = "";
        for (int i = 0; i < input.Length; i++)
        {
            if (char.IsLetter(input[i]) || char.IsNumber(input[i]) || char.IsWhiteSpace(input[i]) || char.IsPunctuation(input[i]))
            {
                if ((input[i] != '\'') && (input[i] != '¿')) { filtered += input[i]; }
            }
        }
        return filtered;
    }

    /// <summary>
    /// Accepts orderBy only when it appears verbatim as a GetList argument in the header; otherwise
    /// it returns the first one, the address sort. E.g. "sikring DESC" passes unchanged, while any
    /// other text becomes the road name and house number expression.
    /// </summary>
    private string GetListOrderBy(string orderBy)
    {
        string header = CreateHeader_Default("");
        if (header.Contains("GetList('" + orderBy + "')")) { return orderBy; }
        int start = header.IndexOf("GetList('") + "GetList('".Length;
        return header.Substring(start, header.IndexOf("')", start) - start);
    }

    /// <summary>
    /// Keeps digits and periods only, e.g. "1.5 kg" becomes "1.5"; callers turn commas into periods
    /// first.
    /// </summary>
    private string KeepNumber(string input)
    {
        StringBuilder number = new StringBuilder();
        foreach (char c in input)
        {
            if ((c >= '0' && c <= '9') || c == '.') { number.Append(c); }
        }
        return number.ToString();
    }

    /// <summary>
    /// Keeps digits only, e.g. the part after '#' in a checkbox id.
    /// </summary>
    private string KeepDigits(string input)
    {
        StringBuilder digits = new StringBuilder();
        foreach (char c in input)
        {
            if (c >= '0' && c <= '9') { digits.Append(c); }
        }
        return digits.ToString();
    }

    #endregion

    //Callback
    void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        // ASP.NET calls this first with the client's argument, then GetCallbackResult, so the
        // argument is kept in a field between the two calls.
        _eventArgument = eventArgument;
    }

    protected string _eventArgument = "";
    /// <summary>
    /// Holds the client script reference that Page_Load builds for the page's callback calls.
    /// </summary>
    protected string _callbackstr;
    
    /// <summary>
    /// Dispatches on the command prefix before the first colon and passes the rest to the handler;
    /// an unknown prefix returns "Error in callback".
    /// </summary>
    string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
    {
        string result = "Error in callback";
        if (_eventArgument.StartsWith("GetList:")) { return GetList(_eventArgument.Substring("GetList:".Length)); }
        if (_eventArgument.StartsWith("GetMap:")) { return GetMap(_eventArgument.Substring("GetMap:".Length)); }
        if (_eventArgument.StartsWith("GetNewCampaign:")) { return GetNewCampaign(_eventArgument.Substring("GetNewCampaign:".Length)); }
        if (_eventArgument.StartsWith("GetCreateCampaign:")) { return GetCreateCampaign(_eventArgument.Substring("GetCreateCampaign:".Length)); }
        if (_eventArgument.StartsWith("GetSaveQuickInspection:")) { return GetSaveQuickInspection(_eventArgument.Substring("GetSaveQuickInspection:".Length)); }
        if (_eventArgument.StartsWith("GetNewCampaignMulti:")) { return GetNewCampaignMulti(_eventArgument.Substring("GetNewCampaignMulti:".Length)); }
        if (_eventArgument.StartsWith("GetCreateCampaignMulti:")) { return GetCreateCampaignMulti(_eventArgument.Substring("GetCreateCampaignMulti:".Length)); }
        return result;   
    }

    #region Callback methods

    //GetList
    private string GetList(string arguments)
    {
        // Expected fields are terminal date, color, sikring, address, postcode, town, district,
        // show-all flag and sort key, nine in all.
        string[] splitargs = CleanString(arguments).Split('\t');
        // Saving the cleaned arguments lets the save handlers and Page_Load rebuild the same list
        // later; those paths read this key without a null check.
        Session["campaignListArguments2"] = String.Join("\t", splitargs);
        string sql = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], false);
        string sqlTotalCount = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], true);
        // The header ignores its year argument, so the header HTML is the same for any terminal
        // date.
        return CreateList(sql, CreateHeader_Default(splitargs[0]), CreateHeader_Default_Export(), RecordMethod.Default, sqlTotalCount);
    }

    //GetMap
    private string GetMap(string arguments)
    {
        // Field 0 is the map option and each later field is a checkbox id; a field without '#'
        // throws at parms[1].
        string[] all_site_seq_no = arguments.Split('\t');
        string[] site_seq_no_list = new string[all_site_seq_no.Length - 1];
        for (int i = 1; i < all_site_seq_no.Length; i++)
        {
            string[] parms = all_site_seq_no[i].Split('#');
            site_seq_no_list[i-1] = KeepDigits(parms[1]);
        }
        string mapOption = all_site_seq_no[0];
        Session["mapOption"] = mapOption;
        Session["map_site_seq_no"] = site_seq_no_list;
        // Session["mapSizeProcent"] must already be set, or ToString throws.
        return "SUCCES" + "\t" + Session["mapSizeProcent"].ToString();
    }

    //GetNewCampaign
    private string GetNewCampaign(string arguments)
    {
        // Only the first tab field is used as the site number.
        string[] splitargs = arguments.Split('\t');
        return GetCampaignNew(GetSql_select_kampagneNew(splitargs[0]));
    }

    //GetCreateCampaign
    private string GetCreateCampaign(string arguments)
    {
        // Expected fields are site number, visit date as dd-MM-yyyy, initials, visit outcome and
        // comments.
        string[] splitargs = CleanString(arguments).Split('\t');
        string site_seq_no = KeepDigits(splitargs[0]);
        string visit_date = ConvertDisplayDateToSystemDate(splitargs[1]);
        string init = splitargs[2];
        string visit_outcome = splitargs[3];
        string comments = splitargs[4];
        // The 5-argument insert also stores the new camp_seq_no in Session for a following quick
        // inspection.
        CreateCampaignNew(GetSql_insert_rat_campaign(site_seq_no, visit_date, init, visit_outcome, comments));
        UpdateRatSiteEjendomstype(GetSql_update_rat_site_Ejendomstype(site_seq_no));
        // Redraws the list with the filter saved by the last GetList, so that call must have
        // happened earlier in the session.
        splitargs = Session["campaignListArguments2"].ToString().Split('\t');
        string sql = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], false);
        string sqlTotalCount = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], true);
        string result = CreateList(sql, CreateHeader_Default(splitargs[0]), CreateHeader_Default_Export(), RecordMethod.Default, sqlTotalCount);
        // Outcomes 2 and 3 open the quick inspection form: the reply gets a "1" flag plus the
        // prefill values, and the comments are kept for the inspection report.
        if (visit_outcome.Equals("2") || visit_outcome.Equals("3"))
        {
            Session["campaign_comments"] = comments;
            return result + "\t" + "1" + "\t" + GetQuickInspectionParms(site_seq_no);
        }
        // A "0" flag tells the client no quick inspection follows.
        return result + "\t" + "0";
    }

    //GetSaveQuickInspection
    private string GetSaveQuickInspection(string arguments)
    {
        // Seventeen fields are read: date, initials, a flag, site type, infection type, sewer
        // defect, combat type, amount, trap type, traps set, exam type, closed, infection cause,
        // resident informed, comments, no-smoke-test reason and depot count.
        string[] splitargs = CleanString(arguments).Split('\t');

        // The client flag is stored inverted as nobody_home: "1" becomes "0", any other value
        // becomes "1".
        if (splitargs[2].Equals("1")) { splitargs[2] = "0"; }
        else { splitargs[2] = "1"; }

        bool validateReport = false;
        string ext_id = "NULL";

        // Validation runs only when the session enables the integration and the report is being
        // closed; a failure returns the formatted message and saves nothing.
        if (Session["RHIntegrationEnabled"].ToString() == "true" && splitargs[11].Equals("1"))
        {
            Exception reportEx;
            if (!IsReportValid(Session["campaign_site_seq_no"].ToString(), splitargs[4], splitargs[12], splitargs[8], splitargs[6], splitargs[7], splitargs[10], splitargs[15], out reportEx))
            {
                ValidateReport vr = new ValidateReport();
                return String.Format(vr.Message_ValidationFailed, reportEx.Message);
            }
            // A validated report is inserted with a placeholder ext_id and is queued after the
            // inserts succeed.
            ext_id = "'Not set'";
            validateReport = true;
        }

        string[] names = { "ver_report", "ver_inspec", "ver_combat" };
        // One request yields the report, inspection and combat numbers in that order; the hash
        // covers the three names concatenated.
        string[] seq_nos = GetMultipleSeqNoFromService(names, GetMd5Hash("ver_reportver_inspecver_combat"));
        if (seq_nos[0].Equals("ERROR")) { return "ERROR: seq_no for ver_inspec and/or ver_combat could not be generated!"; }

        string siteSeqNo = Session["campaign_site_seq_no"].ToString();
        string report_seq_no = seq_nos[0];
        string insp_seq_no = seq_nos[1];
        string combat_seq_no = seq_nos[2];
        // These Session values come from GetCreateCampaign and GetQuickInspectionParms, so a
        // single-site campaign must have been saved in this session first.
        string campSeqNo = Session["camp_seq_no"].ToString();
        string init = "'" + splitargs[1] + "'";
        string created = "'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";
        // Empty initials are stored as NULL rather than an empty string, for both the report and
        // the inspection.
        if (splitargs[1].Length == 0) { init = "NULL"; }

        // Columns read by index below: 0 ekomnr, 1 eejdnr, 2 house_no_1, 3 house_no_2, 4
        // road_code, 5 the user's firm name, 6 to 8 the latest reporter's name, telephone and
        // mobile.
        string sql = "SELECT site.ekomnr, site.eejdnr, site.house_no_1, site.house_no_2, site.road_code, " +
                     "(SELECT namefirm FROM ver_login WHERE userid = '" + Session["user"].ToString() + "'), " +
                     "ver_report.name, ver_report.telephone, ver_report.mobile_phone " + 
                     "FROM site LEFT OUTER JOIN ver_report ON ver_report.report_seq_no = (SELECT TOP 1 r2.report_seq_no FROM ver_report r2 " +
                     "WHERE r2.site_seq_no = site.site_seq_no ORDER BY r2.report_date DESC) WHERE site.site_seq_no = " + siteSeqNo;

        object[] siteInfo = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        Common.ConvertExtraHTMLTagsFromData(ref siteInfo);

        string ekomnr = "'" + siteInfo[0].ToString() + "'";
        string eejdnr = "'" + siteInfo[1].ToString() + "'";
        string house_no_1 = siteInfo[2].ToString();
        string house_no_2 = "'" + siteInfo[3].ToString().Replace("'", "''") + "'";
        string road_code = "'" + siteInfo[4].ToString().Replace("'", "''") + "'";
        // Reorders the dd-MM-yyyy form date into yyyy-MM-dd with the same fixed positions as
        // ConvertDisplayDateToSystemDate.
        string report_date = "'" + splitargs[0].Substring(6, 4) +
                             "-" + splitargs[0].Substring(3, 2) +
                             "-" + splitargs[0].Substring(0, 2) + "'";

        string report_time = "NULL";
        string name_type = "'a'";

        string closed = "'" + splitargs[11] + "'";
        string type_id = "(SELECT TOP 1 ver_types.type_id FROM ver_types WHERE ver_types.systype = '0' AND ver_types.web_default = '1')";
        // If the chosen site type is not active for reports, the web default type is stored
        // instead, or '01' when no default exists.
        string site_type_id = "(CASE WHEN (SELECT report_active FROM ver_sitetype WHERE site_type_id = '" + splitargs[3] + "') = '0' THEN " +
                              "COALESCE((SELECT site_type_id FROM ver_sitetype WHERE web_default = '1'), '01') ELSE '" + splitargs[3] + "' END)";
        string comments = "'" + Session["campaign_comments"].ToString() + "'";
        string name = "'" + siteInfo[5].ToString().Replace("'", "''") + "'";
        string telephone = "''";
        string mobile_phone = "NULL";

        string email = "NULL";
        string contact_informer = "'0'";

        string responsible_userid = "'" + Session["user"].ToString() + "'";
        string rh_BekaempelsesudfoerendeId = "(select rh_Bekaempelsesudfoerende_Id from ver_login where userid = '" + Session["user"].ToString() + "')";

        if (Session["campaign_comments"].ToString().Length == 0) { comments = "NULL"; }
        if (house_no_1.Length == 0) { house_no_1 = "NULL"; }

        // The reporter name defaults to the firm name; with a latest informer it becomes "firm
        // (informer)", cut to 60 characters before quotes are doubled.
        if (siteInfo[6].ToString().Length > 0)
        {
            string informer_name = siteInfo[5].ToString() + " (" + siteInfo[6].ToString() + ")";
            if (informer_name.Length > 60) { informer_name = informer_name.Substring(0, 60); }
            name = "'" + informer_name.Replace("'", "''") + "'";
        }
        if (siteInfo[7].ToString().Length > 0) { telephone = "'" + siteInfo[7].ToString().Replace("'", "''") + "'"; }
        if (siteInfo[8].ToString().Length > 0) { mobile_phone = "'" + siteInfo[8].ToString().Replace("'", "''") + "'"; }

        string closedDate = "NULL";
        // Only a closed report gets a closed date, which is today.
        if (splitargs[11] == "1") { closedDate = "'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'"; }

        // INSERT … SELECT lets the subqueries for type_id, site_type_id and
        // rh_Bekaempelsesudfoerende_Id be evaluated inside the same statement.
        string sql_ver_report = "INSERT INTO ver_report (report_seq_no, site_seq_no, camp_seq_no, building_no_1, building_no_2, house_no_1, " +
        "house_no_2, road_code, report_date, report_time, init, name_type, closed, type_id, site_type_id, comments, name, " +
        "telephone, mobile_phone, email, contact_informer, responsible_userid, ext_id, closed_date, rh_Bekaempelsesudfoerende_Id, created, created_by) " +
        "SELECT " + report_seq_no + ", " + siteSeqNo + ", " + campSeqNo + ", " + ekomnr + ", " + eejdnr + ", " + house_no_1 + ", " +
        house_no_2 + ", " + road_code + ", " + report_date + ", " + report_time + ", " + init + ", " + name_type + ", " + closed + ", " +
        type_id + ", " + site_type_id + ", " + comments + ", " + name + ", " + telephone + ", " + mobile_phone + ", " + email + ", " +
        contact_informer + ", " + responsible_userid + ", " + ext_id + ", " + closedDate + ", " + rh_BekaempelsesudfoerendeId + ", " + created + ", " + created_by;

        string inspec_date = "'" + splitargs[0].Substring(6, 4) +
                      "-" + splitargs[0].Substring(3, 2) +
                      "-" + splitargs[0].Substring(0, 2) + "'";
        string inspec_time = "NULL";
        string executed = "'1'";
        // Holds the inverted flag from the top of this method.
        string nobody_home = "'" + splitargs[2] + "'";

        string form_type = "(SELECT TOP 1 ver_types.type_id FROM ver_types WHERE ver_types.systype = '2' AND ver_types.web_default = '1')";
        string site_type = "'" + splitargs[3] + "'";
        string infect_type = "'" + splitargs[4] + "'";
        string guide = "'0'";
        string enforce_wanted = "'0'";
        string sewer_defect = "'" + splitargs[5] + "'";
        string infect_cause = "'" + splitargs[12] + "'";
        string resident_informed_of_poison = "'" + splitargs[13] + "'";
        string inspec_comments = "'" + splitargs[14] + "'";
        string rh_IngenRoegProeveAarsag = "'" + splitargs[15] + "'";
        // Empty comments and no-smoke-test reason are stored as NULL.
        if (splitargs[14].Length == 0) { inspec_comments = "NULL"; }
        if (splitargs[15].Length == 0) { rh_IngenRoegProeveAarsag = "NULL"; }

        string sql_ver_inspec = "INSERT INTO ver_inspec( insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, " +
              "infect_cause_type_id, resident_informed_of_poison, comments, rh_IngenRoegProeveAarsag_Id, created, created_by) " +
              "SELECT " + insp_seq_no + ", " + report_seq_no + ", " + inspec_date + ", " + inspec_time + ", " + executed + ", " + nobody_home + ", " +
              form_type + ", " + site_type + ", " + infect_type + ", " + init + ", " + guide + ", " + enforce_wanted + ", " + sewer_defect + ", " +
              infect_cause + ", " + resident_informed_of_poison + ", " + inspec_comments + ", " + rh_IngenRoegProeveAarsag + ", " + created + ", " + created_by;



        string combat_type_id = "'" + splitargs[6] + "'";
        // Commas become periods before filtering, so "2,5" is stored as the number 2.5.
        string amount = KeepNumber(splitargs[7].Replace(",", "."));
        string depot = "'1'";
        string no_of_depot = KeepNumber(splitargs[16]);
        string type_trap = "'" + splitargs[8] + "'";
        string no_traps_set = KeepNumber(splitargs[9]);
        string combat_comments = "NULL";
        // An empty traps field gives NULL; otherwise only its digits and periods are kept.
        if (splitargs[9].Length == 0) { no_traps_set = "NULL"; }

        // No depot count means no depot and a NULL count; "0" means no depot with a count of 0;
        // any other value keeps depot '1'.
        if (splitargs[16].Length == 0) { depot = "'0'"; no_of_depot = "NULL"; }
        if (splitargs[16] == "0") { depot = "'0'"; }

        string sql_ver_combat = "INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, no_of_depot, type_trap, no_traps_set, " +
                                "comments, created, created_by) VALUES (" + combat_seq_no + ", " + insp_seq_no + ", " + combat_type_id + ", " + amount + ", " + depot + ", " + no_of_depot + ", " + type_trap +
                                ", " + no_traps_set + ", " + combat_comments + ", " + created + ", " + created_by + ")";


        string exam_type_id = "'" + splitargs[10] + "'";
        string sql_ver_exam = "INSERT INTO ver_exam (insp_seq_no, exam_type_id, created, created_by) VALUES (" + insp_seq_no + ", " + exam_type_id + ", " + created + ", " + created_by + ")";

        string[] sql_ver = { sql_ver_report, sql_ver_inspec, sql_ver_combat };
        string md5 = GetMd5Hash(sql_ver_report + sql_ver_inspec + sql_ver_combat);
        // The exam row is added only when an exam type other than the Ingen item, added by
        // Page_Load, is chosen, and the hash then covers all four statements in order.
        if (!splitargs[10].Equals("Ingen"))
        {
            sql_ver = new string[] { sql_ver_report, sql_ver_inspec, sql_ver_combat, sql_ver_exam };
            md5 = GetMd5Hash(sql_ver_report + sql_ver_inspec + sql_ver_combat + sql_ver_exam);
        }
        // All inserts go in one batch; a negative result returns an error and skips the queueing
        // and the mail.
        int result = SetMultipleDataToService(sql_ver, md5);
        if (result < 0) { return "ERROR: Database could not be updated! Error code: " + result.ToString(); }

        // Queues the validated report only after its row has been written.
        if (validateReport)
        {
            ValidateReport vr = new ValidateReport();
            string sql_sfc = vr.GetSql_insert_sfc_queueitem(report_seq_no);
            SetDataToService(sql_sfc, GetMd5Hash(sql_sfc));
        }

        // A receipt mail is sent when the inspection's sewer defect code is one of those allowed
        // by GetSendSewerDefectValues, e.g. P with the setting PO.
        if (splitargs[5].Length > 0 && GetSendSewerDefectValues().Contains(splitargs[5])) { SendSewerDefectReceipt(insp_seq_no); }

        // Returns the list redrawn with the last saved filter, as the campaign handlers do.
        splitargs = Session["campaignListArguments2"].ToString().Split('\t');
        string sql2 = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], false);
        string sqlTotalCount = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], true);
        return CreateList(sql2, CreateHeader_Default(splitargs[0]), CreateHeader_Default_Export(), RecordMethod.Default, sqlTotalCount);
    }

    //GetNewCampaignMulti
    private string GetNewCampaignMulti(string arguments)
    {
        // Field 0 is skipped and each later field is a checkbox id whose part after '#' gives the
        // site number.
        string[] all_site_seq_no = arguments.Split('\t');
        string[] site_seq_no_list = new string[all_site_seq_no.Length - 1];
        for (int i = 1; i < all_site_seq_no.Length; i++)
        {
            string[] parms = all_site_seq_no[i].Split('#');
            site_seq_no_list[i - 1] = KeepDigits(parms[1]);
        }
        // GetCreateCampaignMulti reads this list, so this call must come first.
        Session["site_seq_no_list"] = site_seq_no_list;
        // Returns the user and the number of selected sites to prefill the multi-site form.
        return Session["user"].ToString() + "\t" + site_seq_no_list.Length.ToString();
    }

    //GetCreateCampaignMulti
    private string GetCreateCampaignMulti(string arguments)
    {
        // Expected fields are visit date as dd-MM-yyyy, initials, visit outcome and comments,
        // applied to every selected site.
        string[] splitargs = CleanString(arguments).Split('\t');
        string visit_date = ConvertDisplayDateToSystemDate(splitargs[0]);
        string init = splitargs[1];
        string visit_outcome = splitargs[2];
        string comments = splitargs[3];
        string[] site_seq_no_list = (string[])Session["site_seq_no_list"];
        // The multi path never offers a quick inspection, whatever the outcome.
        CreateCampaignNewMulti(site_seq_no_list, visit_date, init, visit_outcome, comments);
        splitargs = Session["campaignListArguments2"].ToString().Split('\t');
        string sql = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], false);
        string sqlTotalCount = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], true);
        return CreateList(sql, CreateHeader_Default(splitargs[0]), CreateHeader_Default_Export(), RecordMethod.Default, sqlTotalCount);
    }

    /// <summary>
    /// Fills the receipt template from setting 09 with the inspection's address, date, time and
    /// defect label, then turns Danish letters into entities.
    /// </summary>
    private string CreateSewerDefectReceipt(string insp_seq_no)
    {
        string sql = GetSql_select_sewerDefect(insp_seq_no);
        object[] siteInfo = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        Common.ConvertExtraHTMLTagsFromData(ref siteInfo);

        string address = siteInfo[0].ToString();
        string inspec_date = siteInfo[1].ToString();
        string inspec_time = siteInfo[2].ToString();
        string sewerDefect_result = siteInfo[3].ToString();

        // Placeholders take the form #address;, and any that are missing from the template are
        // simply left out.
        string body = GetWebSetting("09");
        body = body.Replace("#address;", address);
        body = body.Replace("#inspecDate;", inspec_date);
        body = body.Replace("#inspecTime;", inspec_time);
        body = body.Replace("#sewerDefect;", sewerDefect_result);

        return ChangeSpecialCharToCode(body);
    }

    /// <summary>
    /// Sends one mail through the chosen service and returns whether it reported success; the
    /// substitute also gets the Config folder path.
    /// </summary>
    private bool SendMail(string from, string to, string subject, string body)
    {
        // ASCII encoding replaces non-ASCII characters with '?', and the hash is taken over the
        // decoded text so it matches the bytes that are sent.
        byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(body);
        string bodyString = System.Text.Encoding.ASCII.GetString(byteArray);
        string md5Hash = GetMd5Hash(from + to + subject + bodyString);

        if (useWsSubstitude) {
            if (wsSubstitute.SendMail(from, to, subject, byteArray, md5Hash, Server.MapPath("Config"))) { return true; }
        } else {
            if (webService.SendMail(from, to, subject, byteArray, md5Hash)) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Sends the body to each address in setting 07, from setting 01, with setting 08 as the
    /// subject.
    /// </summary>
    private bool SendSewerDefectMail(string body)
    {
        string sewerDefectFrom = GetWebSetting("01");
        string sewerDefectSubject = ReplaceDanishLetters(GetWebSetting("08"));
        // Spaces are removed so "a@x, b@y" splits into two clean addresses.
        string sewerDefectTo = GetWebSetting("07").Replace(" ", "");

        string[] toTokens = sewerDefectTo.Split(',');

        // An empty recipient setting sends nothing and reports failure.
        if (sewerDefectTo.Length == 0) { return false; }

        bool mailSent = true;
        for (int i = 0; i < toTokens.Length; i++)
        {
            // SendMail is called before the && so every recipient is tried even after a failure;
            // with three recipients where the second fails, all three are tried and the result is
            // false.
            mailSent = SendMail(sewerDefectFrom, toTokens[i], sewerDefectSubject, body) && mailSent;
        }
        return mailSent;
    }

    /// <summary>
    /// Builds the receipt and mails it, returning whether every send succeeded.
    /// </summary>
    private bool SendSewerDefectReceipt(string insp_seq_no)
    {
        string body = CreateSewerDefectReceipt(insp_seq_no);
        return SendSewerDefectMail(body);
    }

    #endregion

    /// <summary>
    /// Sets up the service choice and callback script on every request, guards the session, and on
    /// a first normal request fills the form and restores the last list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Signing is applied only to the web service proxy; the substitute needs no policy.
        if (System.Configuration.ConfigurationManager.AppSettings["UseWsSubstitude"] == "true") { useWsSubstitude = true; }
        else { webService.SetPolicy("Signing"); }

        // The client calls the server with a "Command" argument and gets results in
        // CallBackHandler, or errors in OnError.
        _callbackstr = this.Page.ClientScript.GetCallbackEventReference(this, "Command", "CallBackHandler", "context", "OnError", false);
        
        SetProgVers();

        // The condition reduces to any postback or any request that is not a callback, so every
        // normal request without a user is sent to the login page.
        if (!IsPostBack && !IsCallback || IsPostBack){
            if (Session["user"] == null) { Response.Redirect("default.aspx"); }
        }
        // A callback cannot redirect, so an expired session reaches OnError as this message.
        if (IsCallback && Session["user"] == null) { throw new Exception("Sessionen er udløbet.\nGå til login siden og log på igen!"); }
        
        // Runs only on the first normal request, so user edits to the form survive postbacks.
        if (!IsPostBack && !IsCallback)
        {
            TextBox_Date.Text = System.DateTime.Now.ToString("dd-MM-yyyy");
            TextBox_Init.Text = Session["user"].ToString();
            TextBox_DateMulti.Text = System.DateTime.Now.ToString("dd-MM-yyyy");
            TextBox_InitMulti.Text = Session["user"].ToString();
            // Queries sorted by web_default DESC put the default entry first, so it is
            // preselected.
            PopulateDropDownList(DropDownList_InspecSiteType, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' AND ver_sitetype.report_active = '1' ORDER BY web_default DESC", false, false, false);
            PopulateDropDownList(DropDownList_InspecInfectType, "SELECT infect_type_name, infect_type_id FROM ver_infect_type ORDER BY web_default DESC", false, false, false);
            PopulateDropDownList(DropDownList_InspecInfectCauseType, "SELECT infect_cause_type_name, infect_cause_type_id FROM ver_infect_cause_type ORDER BY infect_cause_type_id", false, false, false);
            PopulateDropDownList(DropDownList_CombatType, "SELECT combat_type_name, combat_type_id FROM ver_combat_type WHERE ver_combat_type.not_approved = '0' AND ver_combat_type.active = '1' ORDER BY web_default DESC", false, false, false);
            PopulateDropDownList(DropDownList_CombatTypeTrap, "SELECT type_name, type_id FROM ver_type_trap WHERE ver_type_trap.active = '1' ORDER BY web_default DESC", false, false, false);
            // The exam list gets an Ingen item, which GetSaveQuickInspection treats as no exam.
            PopulateDropDownList(DropDownList_ExamType, "SELECT exam_type_name, exam_type_id FROM ver_exam_type ORDER BY web_default DESC", false, true, false);
            PopulateDropDownList(DropDownList_IngenRoegproeveAarsag, "select Navn, Id from rh_IngenRoegProeveAarsag where Aktiv = '1' order by Indeks", false, false, true);
            // District gets Alle and Ingen, the two values GetSql_select_adresse handles
            // specially.
            PopulateDropDownList(DropDownList_District, "SELECT name, code FROM rat_district", true, true, false);

            // Restores the last list and its filter fields from the saved GetList arguments.
            if (Session["campaignListArguments2"] != null)
            {
                string[] splitargs = Session["campaignListArguments2"].ToString().Split('\t');
                string sql = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], false);
                string sqlTotalCount = GetSql_select_adresse(splitargs[0], splitargs[1], splitargs[2], splitargs[3], splitargs[4], splitargs[5], splitargs[6], splitargs[7], splitargs[8], true);
                string result = CreateList(sql, CreateHeader_Default(splitargs[0]), CreateHeader_Default_Export(), RecordMethod.Default, sqlTotalCount);
                // Splits CreateList's output into heading text and list HTML at the tab.
                string[] result_array = result.Split('\t');
                panelHeadText_Adresse.InnerHtml = result_array[0];
                div_adresser.InnerHtml = result_array[1];
                div_liste_box.Attributes.Add("style", "display:block;");

                // Puts the saved filter values back into the controls; the sort key in field 8 has
                // no control.
                TextBox_TerminalDate.Text = splitargs[0];
                DropDownList_Color.Text = splitargs[1];
                DropDownList_Sikring.Text = splitargs[2];
                TextBox_Address.Text = splitargs[3];
                TextBox_Zip.Text = splitargs[4];
                TextBox_Town.Text = splitargs[5];
                DropDownList_District.Text = splitargs[6];

                if (splitargs[7] == "1") { CheckBox_ShowAll.Checked = true; }
            }
            else { TextBox_TerminalDate.Text = GetTerminalDate().ToString("dd-MM-yyyy"); }

            // Hides the map button unless the session enables maps.
            if (!GoogleMapsEnabled()) { div_Button_DisplayMap.Attributes.Add("style", "display:none;"); }

            // Points to the export file CreateList writes for this user.
            ListLink.HRef = "Config/" + Session["user"].ToString() + "s_liste.txt";
        }    
    }
}
