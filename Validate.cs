/*
 * Builds SQL text that reads a report's site, visits and control measures, checks the returned
 * rows for missing or unmapped fields, and queues a finished report for sending, plus two array
 * helpers for HTML output. The GetSql_select methods fix a column order, and the private Validate
 * methods read those columns by position, so the two sides must change together. The three
 * IsReportValid methods take a DataSet whose tables arrive in a set order, run the matching
 * validators and join their messages. Each message starts with a newline and "* ", so the joined
 * text reads as a bullet list. Empty database values arrive as DBNull, whose ToString gives "",
 * and the emptiness checks rely on that.
 */
using System;
using System.Data;
using System.Text;

/// <summary>
/// Static helpers that rewrite every element of an object array in place, turning each one into a
/// string for HTML output.
/// </summary>
public static class Common
{
    /// <summary>
    /// Converts HTML tags in an array of objects
    /// </summary>
    /// <param name="input">An array of objects to convert</param>
    public static void ConvertExtraHTMLTagsFromData(ref object[] input)
    {
        // Every element becomes a string, even one with no brackets. DBNull gives "", and a null
        // element throws on ToString. Example: "a<b>" becomes "a&lt;b&gt;".
        for (int i = 0; i < input.Length; i++)
        {
            input[i] = input[i].ToString().Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }

    /// <summary>
    /// Fill in cells
    /// </summary>
    /// <param name="parms">The array to convert</param>
    public static void FillEmptyCells(ref object[] parms)
    {
        // Only elements whose text is empty are replaced, so both DBNull and "" become "&nbsp;"
        // while other elements keep their type. Running the bracket conversion afterwards leaves
        // "&nbsp;" as it is, because it holds no angle brackets.
        for (int i = 0; i < parms.Length; i++)
        {
            // Check if the cell is empty
            if (parms[i].ToString().Length == 0)
            {
                // Fill the cell with a non-breaking space
                parms[i] = "&nbsp;";
            }
        }
    }
}

/// <summary>
/// Validates a report before it is reported
/// </summary>
public class ValidateReport
{
    /// <summary>
    /// The exception message for when validation fails
    /// </summary>
    public string Message_ValidationFailed
    {
        get
        {
            // The {0} slot is a String.Format placeholder. When the joined validator messages fill
            // it, each "\n* " entry appears as a bullet line under the header.
            return "INFORMATION:\nDu forsøger at afslutte en anmeldelse hvor valideringen af data fejlede og derfor ikke kan indberettes til den fællesoffentlige rottedatabase.\nDine ændringer er ikke blevet gemt!\n\nValideringsfejl:{0}";
        }
    }
    #region SQL
    /// <summary>
    /// Escapes a value for use inside a quoted SQL literal
    /// </summary>
    private static string EscapeSql(string value)
    {
        // Doubling each single quote lets the value sit inside '...' in the built SQL, so it's
        // becomes it''s. Null yields an empty literal.
        return value == null ? "" : value.Replace("'", "''");
    }
    /// <summary>
    /// GetSql_select_ratsite_validate_report
    /// </summary>
    public string GetSql_select_ratsite_validate_report(string site_seq_no)
    {
        // The left outer join from site keeps the row when rat_site has no match, and then both
        // columns are NULL. ValidateRatSite reads column 0 and column 1 by position and treats
        // that case as missing address data.
        return
            "select rat_site.site_seq_no, " +
	        "       rat_site.rh_Ejendomstype_Id " +
	        "from site " +
	        "left outer join rat_site on rat_site.site_seq_no = site.site_seq_no " +
	        "where site.site_seq_no = '" + EscapeSql(site_seq_no) + "'";
    }
    /// <summary>
    /// GetSql_select_site_validate_report
    /// </summary>
    public string GetSql_select_site_validate_report(string site_seq_no)
    {
        // ValidateSite checks columns 2 to 4 (road code, house number, postal code) by position.
        // An unknown site returns no rows.
        return
            "SELECT site.site_seq_no, " +
            "       site.eejdnr, " +
            "       site.road_code, " +
            "       site.house_no_1, " +
            "       site.postal_codes_id " +
            "FROM site " +
            "WHERE site.site_seq_no = '" + EscapeSql(site_seq_no) + "'";
    }
    /// <summary>
    /// GetSql_select_report_validate_report
    /// </summary>
    public string GetSql_select_report_validate_report(string report_seq_no)
    {
        // The column order matches ValidateSiteAndReport: 2 is the report date, 4 to 6 are address
        // fields, and 7 counts the report's enforcements whose closed flag is '0' or NULL. The
        // inner join returns no row for a report without a matching site.
        return
            "SELECT ver_report.report_seq_no, " +
            "       ver_report.site_seq_no, " +
            "       ver_report.report_date, " +
            "       site.eejdnr, " +
            "       site.road_code, " +
            "       site.house_no_1, " +
            "       site.postal_codes_id, " +
            "       (select count(*) from ver_enforce where ver_enforce.report_seq_no = ver_report.report_seq_no and coalesce(ver_enforce.closed, '0') = '0') " +
            "FROM site " +
            "JOIN ver_report ON ver_report.site_seq_no = site.site_seq_no " +
            "WHERE ver_report.report_seq_no = '" + EscapeSql(report_seq_no) + "'";
    }
    /// <summary>
    /// GetSql_select_inspec_validate_report
    /// </summary>
    public string GetSql_select_inspec_validate_report(string report_seq_no)
    {
        // Only visits whose executed flag is '1' are returned, and NULL counts as not executed.
        // Rows are sorted by date and then sequence number, so row i is visit i+1 in the messages
        // and the last row is the latest visit. Column 7 counts control measures, column 9 counts
        // exams whose type has systype '1', and column 11 feeds the rat-free check.
        return
            "SELECT ver_inspec.insp_seq_no, " +
            "       ver_inspec.report_seq_no, " +
            "       ver_inspec.inspec_date, " +
            "       ver_inspec.infect_type_id, " +
            "       ver_infect_type.rh_Dyr_Id, " +
            "       ver_inspec.infect_cause_type_id, " +
            "       ver_infect_cause_type.rh_Aarsag_Id, " +
            "       (select count(*) from ver_combat where ver_combat.insp_seq_no = ver_inspec.insp_seq_no), " +
            "       ver_inspec.rh_IngenBekaempelseAarsag_Id, " +
            "       (select count(*) from ver_exam join ver_exam_type on ver_exam_type.exam_type_id = ver_exam.exam_type_id where ver_exam.insp_seq_no = ver_inspec.insp_seq_no and coalesce(ver_exam_type.systype, '0') = '1'), " +
            "       ver_inspec.rh_IngenRoegProeveAarsag_Id, " +
            "       ver_infect_type.systype " +
            "FROM ver_inspec " +
            "LEFT OUTER JOIN ver_infect_type ON ver_infect_type.infect_type_id = ver_inspec.infect_type_id " +
            "LEFT OUTER JOIN ver_infect_cause_type ON ver_infect_cause_type.infect_cause_type_id = ver_inspec.infect_cause_type_id " +
            "WHERE ver_inspec.report_seq_no = '" + EscapeSql(report_seq_no) + "'" +
            " AND COALESCE(ver_inspec.executed, '0') = '1' " +
            "ORDER BY ver_inspec.inspec_date, " +
            "ver_inspec.insp_seq_no";
    }
    /// <summary>
    /// GetSql_select_combat_validate_report
    /// </summary>
    public string GetSql_select_combat_validate_report(string report_seq_no)
    {
        // Uses the same executed filter and date ordering as the visit query. Column 2 is the
        // visit date as text in SQL Server style 105 (dd-mm-yyyy), shown in messages. isPoison is
        // '1' when the trap's mapped id equals the programsetup value under 'ver_rhBekLigGiftId'.
        // Poison type is reached through the combat type.
        return
            "SELECT ver_combat.combat_seq_no, " +
            "       ver_combat.insp_seq_no, " +
            "       CONVERT(VARCHAR(10), ver_inspec.inspec_date , 105), " +
            "       ver_combat.type_trap, " +
            "       ver_type_trap.rh_Bekaempelsestype_Id, " +
            "       (CASE WHEN ver_type_trap.rh_Bekaempelsestype_Id = (SELECT value FROM programsetup WHERE parm = 'ver_rhBekLigGiftId') THEN '1' ELSE '0' END) isPoison, " +
            "       ver_combat.combat_type_id, " +
            "       ver_combat_type.rh_Gift_Id, " +
            "       ver_combat_type.poison_type_id, " +
            "       ver_poison_type.rh_Gifttype_Id, " +
            "       ver_combat.amount " +
            "FROM ver_combat " +
            "JOIN ver_inspec ON ver_inspec.insp_seq_no = ver_combat.insp_seq_no " +
            "LEFT OUTER JOIN ver_combat_type ON ver_combat_type.combat_type_id = ver_combat.combat_type_id " +
            "LEFT OUTER JOIN ver_poison_type ON ver_poison_type.poison_type_id = ver_combat_type.poison_type_id " +
            "LEFT OUTER JOIN ver_type_trap ON ver_type_trap.type_id = ver_combat.type_trap " +
            "LEFT OUTER JOIN rh_Bekaempelsestype ON rh_Bekaempelsestype.Id = ver_type_trap.rh_Bekaempelsestype_Id " +
            "WHERE ver_inspec.report_seq_no = '" + EscapeSql(report_seq_no) + "'" +
            " AND COALESCE(ver_inspec.executed, '0') = '1' " +
            "ORDER BY ver_inspec.inspec_date, " +
            "ver_combat.combat_seq_no";
    }
    /// <summary>
    /// GetSql_select_quick_validate_report
    /// </summary>
    public string GetSql_select_quick_validate_report(string infect_type_id, string infect_cause_type_id, string trap_type, string combat_type_id, string exam_type_id)
    {
        // A SELECT with no FROM returns exactly one row of scalar subqueries, each NULL when its
        // id matches nothing. That is why ValidateQuickInspec can read Rows[0]. isPoison falls to
        // '0' when the trap id is unknown, because comparing NULL is never true.
        return
            "SELECT (SELECT ver_infect_type.rh_Dyr_Id FROM ver_infect_type WHERE ver_infect_type.infect_type_id = '" + EscapeSql(infect_type_id) + "') rh_Dyr_Id, " +
            "       (SELECT ver_infect_cause_type.rh_Aarsag_Id FROM ver_infect_cause_type WHERE ver_infect_cause_type.infect_cause_type_id = '" + EscapeSql(infect_cause_type_id) + "') rh_Aarsag_Id, " +
            "       (SELECT ver_type_trap.rh_Bekaempelsestype_Id FROM ver_type_trap WHERE ver_type_trap.type_id = '" + EscapeSql(trap_type) + "') rh_Bekaempelsestype_Id, " +
            "       (SELECT (CASE WHEN (SELECT ver_type_trap.rh_Bekaempelsestype_Id FROM ver_type_trap WHERE ver_type_trap.type_id = '" + EscapeSql(trap_type) + "') = (SELECT value FROM programsetup WHERE parm = 'ver_rhBekLigGiftId') THEN '1' ELSE '0' END)) isPoison, " +
            "       (SELECT ver_combat_type.rh_Gift_Id FROM ver_combat_type WHERE ver_combat_type.combat_type_id = '" + EscapeSql(combat_type_id) + "') rh_Gift_Id, " +
            "       (SELECT ver_poison_type.rh_Gifttype_Id FROM ver_poison_type WHERE ver_poison_type.poison_type_id = (SELECT ver_combat_type.poison_type_id FROM ver_combat_type WHERE ver_combat_type.combat_type_id = '" + EscapeSql(combat_type_id) + "')) rh_Gifttype_Id, " +
            "       (select count(*) from ver_exam_type where ver_exam_type.exam_type_id = '" + EscapeSql(exam_type_id) + "' and ver_exam_type.systype = '1') isRoegproeve, " +
            "       (select ver_infect_type.systype from ver_infect_type where ver_infect_type.infect_type_id = '" + EscapeSql(infect_type_id) + "') systype";
    }
    /// <summary>
    /// GetSql_insert_sfc_queueitem
    /// </summary>
    public string GetSql_insert_sfc_queueitem(string report_seq_no)
    {
        // Each value already carries its own SQL quotes, so the VALUES list only joins them with
        // commas.
        string queueserverid = "'ROTTEH'";
        string commandaction = "'send'";
        string commandobjectclass = "'report'";
        string commandobjectid = "'" + EscapeSql(report_seq_no) + "'";
        // This is the only value left unquoted, so it is inserted as a number.
        string commandstate = "1";
        // Uses the server's local clock, not UTC, as a quoted timestamp.
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        string created_by = "'WEB'";

        return
            "INSERT INTO sfc_queueitem (queueserverid,commandaction,commandobjectclass,commandobjectid,commandstate,created,created_by)" +
            "VALUES(" +
                queueserverid + ", " +
                commandaction + ", " +
                commandobjectclass + ", " +
                commandobjectid + ", " +
                commandstate + ", " +
                created + ", " +
                created_by +
           ")";
    }
    #endregion
    #region Validate Address
    /// <summary>
    /// ValidateRatSite
    /// </summary>
    private string ValidateRatSite(object[] parm)
    {
        // Column 0 is empty only when the outer join found no rat_site row. That case returns at
        // once, skipping the property-type check, so at most one message is produced.
        if (parm[0].ToString().Length == 0)
        {
            return "\n* Adresseoplysninger mangler (rat_site eksisterer ikke).";
        }
        if (parm[1].ToString().Length == 0)
        {
            return "\n* Ejendomstype er ikke angivet (rat_site.rh_Ejendomstype_Id er null).";
        }
        return "";
    }
    /// <summary>
    /// ValidateSiteAndReport
    /// </summary>
    private string ValidateSiteAndReport(object[] parm)
    {
        // Unlike ValidateRatSite, every check here runs and all messages accumulate. Column 3 is
        // selected by the query but not checked.
        StringBuilder sb = new StringBuilder();
        if (parm[2].ToString().Length == 0)
        {
            sb.Append("\n* Anmeldelsen har ingen anmeldelsesdato.");
        }
        if (parm[4].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har ingen vejkode.");
        }
        if (parm[5].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har intet husnummer.");
        }
        if (parm[6].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har intet postnummer.");
        }
        // Any count other than "0" means open enforcements remain. The comparison is on text, so
        // only exactly "0" passes.
        if (parm[7].ToString() != "0")
        {
            sb.Append("\n* Til anmeldelsen er knyttet håndhævelser der ikke er afsluttet. Kontakt din systemadministrator hos kommunen for at få håndhævelserne afsluttet.");
        }
        return sb.ToString();
    }
    /// <summary>
    /// ValidateSite
    /// </summary>
    private string ValidateSite(object[] parm)
    {
        // The same address checks as ValidateSiteAndReport, but at positions 2 to 4 to match the
        // shorter site-only query.
        StringBuilder sb = new StringBuilder();
        if (parm[2].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har ingen vejkode.");
        }
        if (parm[3].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har intet husnummer.");
        }
        if (parm[4].ToString().Length == 0)
        {
            sb.Append("\n* Ejendommen har intet postnummer.");
        }
        return sb.ToString();
    }
    /// <summary>
    /// ValidateInspec
    /// </summary>
    private string ValidateInspec(DataTable dataTableInspec)
    {
        StringBuilder sb = new StringBuilder();
        // Visit numbers in messages are i+1 in query order, that is, by date. A table with no rows
        // yields "".
        for (int i = 0; i < dataTableInspec.Rows.Count; i++)
        {
            Object[] parm = dataTableInspec.Rows[i].ItemArray;
            if (parm[2].ToString().Length == 0)
            {
                sb.Append("\n* Besøgsdato er ikke udfyldt i besøg " + (i+1).ToString() + ".");
            }
            if (parm[3].ToString().Length == 0)
            {
                sb.Append("\n* Befængt er ikke udfyldt i besøg " + (i+1).ToString() + ".");
            }
            // The mapping message appears only when a value was chosen, so an empty field gives
            // the "not filled" message and never both. Example: infect_type_id "7" with a NULL
            // rh_Dyr_Id gives only the mapping message.
            if (parm[3].ToString().Length > 0 && parm[4].ToString().Length == 0)
            {
                sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt befængt i besøg " + (i+1).ToString() + " mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
            }
            if (parm[5].ToString().Length == 0)
            {
                sb.Append("\n* Årsag er ikke udfyldt i besøg " + (i+1).ToString() + ".");
            }
            if (parm[5].ToString().Length > 0 && parm[6].ToString().Length == 0)
            {
                sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt årsag i besøg " + (i+1).ToString() + " mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
            }
            // Column 7 is the combat count. A visit with none must give a reason in column 8, and
            // any recorded combat makes that reason optional.
            if (parm[7].ToString() == "0" && parm[8].ToString().Length == 0)
            {
                sb.Append("\n* Årsag til at der ikke er foretaget bekæmpelse ved besøg " + (i+1).ToString() + " er ikke angivet. Registrer en bekæmpelse eller angiv årsag til at der ikke er foretaget en bekæmpelse.");
            }
            // Likewise, a visit with no exam of systype '1' must give the reason held in column
            // 10.
            if (parm[9].ToString() == "0" && parm[10].ToString().Length == 0)
            {
                sb.Append("\n* Årsag til at der ikke er foretaget en røgprøve ved besøg " + (i + 1).ToString() + " er ikke angivet. Registrer en røgprøve eller angiv årsag til at der ikke er foretaget en røgprøve.");
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// ValidateCombat
    /// </summary>
    private string ValidateCombat(DataTable dataTableCombat)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < dataTableCombat.Rows.Count; i++)
        {
            // Combats are named in messages by their visit's date from column 2, not by a running
            // number. Two combats on the same day therefore produce the same wording.
            Object[] parm = dataTableCombat.Rows[i].ItemArray;
            // Trap type
            if (parm[3].ToString().Length == 0)
            {
                sb.Append("\n* Fældetype er ikke udfyldt i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + ".");
            }
            if (parm[3].ToString().Length > 0 && parm[4].ToString().Length == 0)
            {
                sb.Append("\n* Mapning til den fællesoffentlige rottedatabase  af valgt fældetype i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + " mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
            }
            // Validate poison
            if (parm[5].ToString() == "1")
            {
                // Poison
                if (parm[6].ToString().Length == 0)
                {
                    sb.Append("\n* Bekæmpelsesmiddel er ikke udfyldt i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + ".");
                }
                if (parm[6].ToString().Length > 0 && parm[7].ToString().Length == 0)
                {
                    sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt bekæmpelsesmiddel i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + " mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
                }
                // Poison type 
                if (parm[8].ToString().Length == 0)
                {
                    sb.Append("\n* Giftform er ikke udfyldt i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + ".");
                }
                if (parm[8].ToString().Length > 0 && parm[9].ToString().Length == 0)
                {
                    sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt giftform i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + " mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
                }
                // Has amount
                if (parm[10].ToString().Length == 0)
                {
                    sb.Append("\n* Mængde er ikke udfyldt i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + ".");
                }
                // Amount > 0
                else if (int.Parse(parm[10].ToString().Replace(".", "").Replace(",", "")) <= 0)
                {
                    sb.Append("\n* Mængde er udfyldt med 0 kg. eller mindre i bekæmpelse tilhørende besøg foretaget den " + parm[2].ToString() + ". Mængden skal være større end 0 kg.");
                }
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// ValidateQuickInspec
    /// </summary>
    private string ValidateQuickInspec(DataTable dataTableQuickInspec, string amount, string rh_IngenRoegProeveAarsag_Id)
    {
        // Reads only the first row, which the one-row quick query always supplies.
        Object[] parm = dataTableQuickInspec.Rows[0].ItemArray;
        StringBuilder sb = new StringBuilder();

        if (parm[0].ToString().Length == 0)
        {
            sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt befængt i Kvik besøg mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
        }
        // A systype of "1" marks the chosen infestation type as not rat-free, the same rule
        // IsReportValid_Address applies to the last visit.
        if (parm[7].ToString() == "1")
        {
            sb.Append("\n* Befængt i Kvik besøg står ikke til \"rottefri\".");
        }
        if (parm[1].ToString().Length == 0)
        {
            sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt årsag i Kvik besøg mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
        }
        if (parm[2].ToString().Length == 0)
        {
            sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt fældetype i Kvik besøg mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
        }
        // The poison mappings and the amount are required only when the chosen trap type is the
        // poison type.
        if (parm[3].ToString() == "1")
        {
            if (parm[4].ToString().Length == 0)
            {
                sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt bekæmpelsesmiddel i Kvik besøg mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
            }
            if (parm[5].ToString().Length == 0)
            {
                sb.Append("\n* Mapning til den fællesoffentlige rottedatabase af valgt giftform i Kvik besøg mangler. Kontakt din systemadministrator hos kommunen for at få foretaget mapning.");
            }
            int amountValue;
            // The amount comes from the caller, not the query. Separators are stripped before
            // TryParse, so "" or "abc" gives the not-filled message, "0,0" becomes 0 and gives the
            // zero message, and "1.5" becomes 15 and passes.
            if (!int.TryParse(amount.Replace(".", "").Replace(",", ""), out amountValue))
            {
                sb.Append("\n* Mængde er ikke udfyldt i Kvik besøg.");
            }
            else if (amountValue <= 0)
            {
                sb.Append("\n* Mængde er udfyldt med 0 kg. eller mindre i Kvik besøg. Mængden skal være større end 0 kg.");
            }
        }
        // Column 6 is a count read as text. "0" means the chosen exam type is not systype '1', so
        // a reason must then be passed in.
        if (parm[6].ToString() == "0" && rh_IngenRoegProeveAarsag_Id.Length == 0)
        {
            sb.Append("\n* Undersøgelsen i Kvik besøg er ikke en røgprøve og årsag til manglende røgprøve er ikke angivet.");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Should validate a report
    /// </summary>
    public bool IsReportValid_Address(DataSet dataSet, out Exception reportEx)
    {
        // Tables must come in this order: rat_site, site with report, executed visits, combats.
        // The first two need at least one row, or Rows[0] throws IndexOutOfRangeException.
        DataTable dataTableRatSite = dataSet.Tables[0];
        DataTable dataTableSiteAndReport = dataSet.Tables[1];
        DataTable dataTableInspec = dataSet.Tables[2];
        DataTable dataTableCombat = dataSet.Tables[3];

        StringBuilder reportExMsg = new StringBuilder();
        // RatSite
        reportExMsg.Append(ValidateRatSite(dataTableRatSite.Rows[0].ItemArray));
        // Site & Report
        reportExMsg.Append(ValidateSiteAndReport(dataTableSiteAndReport.Rows[0].ItemArray));
        // Inspection
        if (dataTableInspec.Rows.Count == 0)
        {
            reportExMsg.Append("\n* Der er ingen udførte besøg tilknyttet anmeldelsen. Der skal være min. ét.");
        }
        // ValidateInspec still runs on an empty table and adds nothing, so the no-visit message
        // above stands alone.
        reportExMsg.Append(ValidateInspec(dataTableInspec));
        // The last executed inspection must be rat-free
        if (dataTableInspec.Rows.Count > 0)
        {
            // Because the visit query sorts by date and sequence, the last row is the most recent
            // executed visit.
            DataRow lastInspec = dataTableInspec.Rows[dataTableInspec.Rows.Count - 1];
            if (lastInspec.ItemArray[11].ToString() == "1")
            {
                reportExMsg.Append("\n* Befængt i det sidst udførte besøg står ikke til \"rottefri\".");
            }
        }
        // Combat
        reportExMsg.Append(ValidateCombat(dataTableCombat));

        // Failure is reported through the out parameter as an Exception carrying all joined
        // messages, and nothing is thrown. On success reportEx is null.
        if (reportExMsg.ToString().Length > 0)
        {
            reportEx = new Exception(reportExMsg.ToString());
            return false;
        }
        reportEx = null;
        return true;
    }
    #endregion
    #region Validate Quick
    /// <summary>
    /// Should validate a quick report
    /// </summary>
    public bool IsReportValid_QuickInspec(DataSet dataSet, string amount, string rh_IngenRoegProeveAarsag_Id, out Exception reportEx)
    {
        // This table order differs from IsReportValid_Address: there is no rat_site table, and the
        // quick-visit lookup comes fourth. The minimum-visit and last-visit checks are not applied
        // here.
        DataTable dataTableSiteAndReport = dataSet.Tables[0];
        DataTable dataTableInspec = dataSet.Tables[1];
        DataTable dataTableCombat = dataSet.Tables[2];
        DataTable dataTableQuickInspec = dataSet.Tables[3];

        StringBuilder reportExMsg = new StringBuilder();
        // Site & Report
        reportExMsg.Append(ValidateSiteAndReport(dataTableSiteAndReport.Rows[0].ItemArray));
        // Inspection
        reportExMsg.Append(ValidateInspec(dataTableInspec));
        // Combat
        reportExMsg.Append(ValidateCombat(dataTableCombat));
        // Quick
        reportExMsg.Append(ValidateQuickInspec(dataTableQuickInspec, amount, rh_IngenRoegProeveAarsag_Id));

        if (reportExMsg.ToString().Length > 0)
        {
            reportEx = new Exception(reportExMsg.ToString());
            return false;
        }
        reportEx = null;
        return true;
    }
    /// <summary>
    /// Should validate a CAMPAIGN quick report
    /// </summary>
    public bool IsReportValid_CampaignQuickInspec(DataSet dataSet, string amount, string rh_IngenRoegProeveAarsag_Id, out Exception reportEx)
    {
        // Checks the address through the site-only query, with no report row, so report date and
        // open enforcements are not examined.
        DataTable dataTableRatSite = dataSet.Tables[0];
        DataTable dataTableSite = dataSet.Tables[1];
        DataTable dataTableQuickInspec = dataSet.Tables[2];

        StringBuilder reportExMsg = new StringBuilder();
        // RatSite
        reportExMsg.Append(ValidateRatSite(dataTableRatSite.Rows[0].ItemArray));
        // Site
        reportExMsg.Append(ValidateSite(dataTableSite.Rows[0].ItemArray));
        // Quick
        reportExMsg.Append(ValidateQuickInspec(dataTableQuickInspec, amount, rh_IngenRoegProeveAarsag_Id));

        if (reportExMsg.ToString().Length > 0)
        {
            reportEx = new Exception(reportExMsg.ToString());
            return false;
        }
        reportEx = null;
        return true;
    }
    #endregion
}
