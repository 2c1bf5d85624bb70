-- schema.sql: the tables and columns that the pages' T-SQL names, in the plainest form
-- SQLite 3 takes.
--
-- Conventions
--   * Every TEXT column is COLLATE NOCASE, so text compares case-insensitively as on
--     SQL Server ('source' and 'SOURCE' are the same increment row).
--   * 0/1 flags are TEXT holding '0'/'1'.
--   * Dates are TEXT 'yyyy-MM-dd'; date-times are TEXT 'yyyy-MM-dd HH:mm:ss'
--     (the code also writes 'yyyy-MM-dd HH:mm'). The two date columns the code reads raw and
--     cuts to their date part (desired_visit_date, note_date) are DATETIME, so that they come
--     back as DateTime values in the site's Danish culture, as from SQL Server.
--   * Integer keys and counts are INTEGER; decimals (kg, coordinates) are NUMERIC.
--   * The CHECKs on the dates, times, amounts and counts that users type stand for SQL Server's
--     conversion errors: a date or time that does not exist, or a number column given text
--     that is no number, makes the statement fail, as it would there.
--   * Primary keys only where obvious; no foreign keys, triggers or other indexes.
--
-- Schema prefixes: the only name the code sends with a schema prefix is the stored
-- procedure geokon.up_geo_ext_appl_version_current (_Default LogApplVersion). Its
-- stand-in writes to the table geo_ext_appl_version_current below. No table or view
-- is referenced with a prefix (no dbo., no geokon.<table>).
--
-- Column sets must stay as they are where the code uses names unqualified:
--   addr_entry has no site_type_id and no postal_codes_name (Rotte_start address list);
--   rat_site has no road_code, house_no_1 or house_no_2 (NyAdresse "FROM site, rat_site");
--   only ver_report has report_printed_date; only rat_campaign has camp_seq_no and visit_date
--   among site, rat_site, postal_codes, rat_campaign (Kampagne).

-- ---------------------------------------------------------------- login and settings

CREATE TABLE ver_login (
    userid                        TEXT COLLATE NOCASE PRIMARY KEY,
    password                      TEXT COLLATE NOCASE,
    active                        TEXT COLLATE NOCASE,
    namefirm                      TEXT COLLATE NOCASE,
    rh_Bekaempelsesudfoerende_Id  INTEGER
);

CREATE TABLE increment (
    table_name  TEXT COLLATE NOCASE PRIMARY KEY,
    last_used   INTEGER
);

CREATE TABLE programsetup (
    parm   TEXT COLLATE NOCASE PRIMARY KEY,
    value  TEXT COLLATE NOCASE
);

CREATE TABLE web_settings (
    module_code     TEXT COLLATE NOCASE,
    settings_code   TEXT COLLATE NOCASE,
    settings_name   TEXT COLLATE NOCASE,
    settings_value  TEXT COLLATE NOCASE,
    PRIMARY KEY (module_code, settings_code)
);

CREATE TABLE app_settings (
    app_section  TEXT COLLATE NOCASE,
    app_key      TEXT COLLATE NOCASE,
    app_value    TEXT COLLATE NOCASE,
    PRIMARY KEY (app_section, app_key)
);

-- Licence table. Never seeded: no key is made.
CREATE TABLE app_modules (
    app_module  TEXT COLLATE NOCASE PRIMARY KEY,
    app_key     TEXT COLLATE NOCASE
);

CREATE TABLE geo_ext_appl_version_expired (
    appl_id         TEXT COLLATE NOCASE,
    version_number  TEXT COLLATE NOCASE,
    PRIMARY KEY (appl_id, version_number)
);

-- Written by the stand-in for geokon.up_geo_ext_appl_version_current 'appl', 'version', 'registered'
-- (insert or replace; registered is '0'/'1', changed a 'yyyy-MM-dd HH:mm:ss' date-time).
CREATE TABLE geo_ext_appl_version_current (
    appl_id         TEXT COLLATE NOCASE PRIMARY KEY,
    version_number  TEXT COLLATE NOCASE,
    registered      TEXT COLLATE NOCASE,
    changed         TEXT COLLATE NOCASE
);

-- ---------------------------------------------------------------- sites and addresses

CREATE TABLE site (
    site_seq_no      INTEGER PRIMARY KEY,
    site_id          TEXT COLLATE NOCASE,
    site_name        TEXT COLLATE NOCASE,
    site_address     TEXT COLLATE NOCASE,
    postal_codes_id  TEXT COLLATE NOCASE,
    site_type_id     TEXT COLLATE NOCASE,
    road_code        TEXT COLLATE NOCASE,
    house_no_1       INTEGER,
    house_no_2       TEXT COLLATE NOCASE,
    eejdnr           INTEGER,
    ekomnr           INTEGER,
    landregno        TEXT COLLATE NOCASE,
    land_reg_code    TEXT COLLATE NOCASE,
    created          TEXT COLLATE NOCASE,
    created_by       TEXT COLLATE NOCASE
);

CREATE TABLE site_type (
    site_type_id  TEXT COLLATE NOCASE PRIMARY KEY,
    sys_type      TEXT COLLATE NOCASE
);

-- Address register (read only by the code).
CREATE TABLE addr_entry (
    road_code        TEXT COLLATE NOCASE,
    road_name        TEXT COLLATE NOCASE,
    house_no_1       INTEGER,
    house_no_2       TEXT COLLATE NOCASE,
    ekomnr           INTEGER,
    eejdnr           TEXT COLLATE NOCASE,
    site_name        TEXT COLLATE NOCASE,
    site_address     TEXT COLLATE NOCASE,
    postal_codes_id  TEXT COLLATE NOCASE,
    land_reg_no      TEXT COLLATE NOCASE,
    land_reg_code    TEXT COLLATE NOCASE,
    bbr_zone         TEXT COLLATE NOCASE,
    bbr_use          TEXT COLLATE NOCASE,
    bbr_drain        TEXT COLLATE NOCASE,
    x_coor           NUMERIC,
    y_coor           NUMERIC
);

CREATE TABLE rat_site (
    site_seq_no         INTEGER PRIMARY KEY,
    rat_district        TEXT COLLATE NOCASE,
    ver_firm            TEXT COLLATE NOCASE,
    bbr_zone            TEXT COLLATE NOCASE,
    bbr_use             TEXT COLLATE NOCASE,
    bbr_drain           TEXT COLLATE NOCASE,
    food_use            TEXT COLLATE NOCASE,
    comments            TEXT COLLATE NOCASE,
    vermin_disp         TEXT COLLATE NOCASE,
    rh_Ejendomstype_Id  INTEGER,
    created             TEXT COLLATE NOCASE,
    created_by          TEXT COLLATE NOCASE,
    changed             TEXT COLLATE NOCASE,
    changed_by          TEXT COLLATE NOCASE
);

CREATE TABLE rat_district (
    code  TEXT COLLATE NOCASE PRIMARY KEY,
    name  TEXT COLLATE NOCASE
);

CREATE TABLE rat_district_road_code (
    rat_district_code  TEXT COLLATE NOCASE,
    road_code          TEXT COLLATE NOCASE,
    house_no_from      INTEGER,
    house_no_to        INTEGER
);

CREATE TABLE ver_firm (
    code     TEXT COLLATE NOCASE PRIMARY KEY,
    name     TEXT COLLATE NOCASE,
    systype  TEXT COLLATE NOCASE
);

CREATE TABLE postal_codes (
    postal_codes_id    TEXT COLLATE NOCASE PRIMARY KEY,
    postal_codes_name  TEXT COLLATE NOCASE
);

CREATE TABLE road_codes (
    road_code    TEXT COLLATE NOCASE PRIMARY KEY,
    road_name_1  TEXT COLLATE NOCASE
);

CREATE TABLE rat_secure (
    code         TEXT COLLATE NOCASE,
    site_seq_no  INTEGER,
    from_date    TEXT COLLATE NOCASE,
    to_date      TEXT COLLATE NOCASE
);

-- BBR zone: zone is 'b' (byzone), 'l' (landzone) or 'i' (ikke oplyst).
CREATE TABLE std00005 (
    code  TEXT COLLATE NOCASE PRIMARY KEY,
    zone  TEXT COLLATE NOCASE,
    name  TEXT COLLATE NOCASE
);

-- BBR use.
CREATE TABLE std00047 (
    code  TEXT COLLATE NOCASE PRIMARY KEY,
    name  TEXT COLLATE NOCASE
);

-- BBR drain.
CREATE TABLE std00006 (
    code  TEXT COLLATE NOCASE PRIMARY KEY,
    name  TEXT COLLATE NOCASE
);

CREATE TABLE food_use (
    code  TEXT COLLATE NOCASE PRIMARY KEY,
    name  TEXT COLLATE NOCASE
);

-- ---------------------------------------------------------------- reports, visits, combat, exams

CREATE TABLE ver_report (
    report_seq_no                 INTEGER PRIMARY KEY,
    site_seq_no                   INTEGER,
    camp_seq_no                   INTEGER,
    building_no_1                 TEXT COLLATE NOCASE,
    building_no_2                 TEXT COLLATE NOCASE,
    house_no_1                    INTEGER,
    house_no_2                    TEXT COLLATE NOCASE,
    road_code                     TEXT COLLATE NOCASE,
    report_date                   TEXT COLLATE NOCASE CHECK (substr(datetime(julianday(report_date)), 1, length(report_date)) IS report_date),
    report_time                   TEXT COLLATE NOCASE CHECK (substr(datetime(julianday(report_time)), 1, length(report_time)) IS report_time),
    init                          TEXT COLLATE NOCASE,
    name_type                     TEXT COLLATE NOCASE,
    closed                        TEXT COLLATE NOCASE,
    closed_date                   TEXT COLLATE NOCASE,
    type_id                       TEXT COLLATE NOCASE,
    site_type_id                  TEXT COLLATE NOCASE,
    comments                      TEXT COLLATE NOCASE,
    name                          TEXT COLLATE NOCASE,
    telephone                     TEXT COLLATE NOCASE,
    mobile_phone                  TEXT COLLATE NOCASE,
    email                         TEXT COLLATE NOCASE,
    contact_informer              TEXT COLLATE NOCASE,
    responsible_userid            TEXT COLLATE NOCASE,
    desired_visit_date            DATETIME CHECK (substr(datetime(julianday(desired_visit_date)), 1, length(desired_visit_date)) IS desired_visit_date),
    desired_visit_time            TEXT COLLATE NOCASE,
    ext_id                        TEXT COLLATE NOCASE,
    rh_Bekaempelsesudfoerende_Id  INTEGER,
    report_printed_date           TEXT COLLATE NOCASE,
    report_printed                TEXT COLLATE NOCASE,
    created                       TEXT COLLATE NOCASE,
    created_by                    TEXT COLLATE NOCASE,
    changed                       TEXT COLLATE NOCASE,
    changed_by                    TEXT COLLATE NOCASE
);

CREATE TABLE ver_inspec (
    insp_seq_no                   INTEGER PRIMARY KEY,
    report_seq_no                 INTEGER,
    inspec_date                   TEXT COLLATE NOCASE CHECK (substr(datetime(julianday(inspec_date)), 1, length(inspec_date)) IS inspec_date),
    inspec_time                   TEXT COLLATE NOCASE CHECK (substr(datetime(julianday(inspec_time)), 1, length(inspec_time)) IS inspec_time),
    executed                      TEXT COLLATE NOCASE,
    nobody_home                   TEXT COLLATE NOCASE,
    type_id                       TEXT COLLATE NOCASE,
    site_type_id                  TEXT COLLATE NOCASE,
    infect_type_id                TEXT COLLATE NOCASE,
    init                          TEXT COLLATE NOCASE,
    guide                         TEXT COLLATE NOCASE,
    enforce_wanted                TEXT COLLATE NOCASE,
    sewer_defect                  TEXT COLLATE NOCASE,
    comments                      TEXT COLLATE NOCASE,
    infect_cause_type_id          TEXT COLLATE NOCASE,
    resident_informed_of_poison   TEXT COLLATE NOCASE,
    rh_IngenBekaempelseAarsag_Id  INTEGER,
    rh_IngenRoegProeveAarsag_Id   INTEGER,
    created                       TEXT COLLATE NOCASE,
    created_by                    TEXT COLLATE NOCASE,
    changed                       TEXT COLLATE NOCASE,
    changed_by                    TEXT COLLATE NOCASE
);

-- Read only by the code; receiver_type is 'O' (offentlig) or 'P' (privat).
CREATE TABLE ver_enforce (
    report_seq_no  INTEGER,
    closed         TEXT COLLATE NOCASE,
    receiver_type  TEXT COLLATE NOCASE
);

CREATE TABLE ver_combat (
    combat_seq_no   INTEGER PRIMARY KEY,
    insp_seq_no     INTEGER,
    combat_type_id  TEXT COLLATE NOCASE,
    amount          NUMERIC CHECK (typeof(amount) <> 'text'),
    depot           TEXT COLLATE NOCASE,
    no_of_depot     INTEGER CHECK (typeof(no_of_depot) <> 'text'),
    type_trap       TEXT COLLATE NOCASE,
    no_traps_set    INTEGER CHECK (typeof(no_traps_set) <> 'text'),
    comments        TEXT COLLATE NOCASE,
    created         TEXT COLLATE NOCASE,
    created_by      TEXT COLLATE NOCASE,
    changed         TEXT COLLATE NOCASE,
    changed_by      TEXT COLLATE NOCASE
);

CREATE TABLE ver_exam (
    insp_seq_no   INTEGER,
    exam_type_id  TEXT COLLATE NOCASE,
    created       TEXT COLLATE NOCASE,
    created_by    TEXT COLLATE NOCASE,
    changed       TEXT COLLATE NOCASE,
    changed_by    TEXT COLLATE NOCASE,
    PRIMARY KEY (insp_seq_no, exam_type_id)
);

CREATE TABLE ver_report_note (
    report_seq_no      INTEGER,
    note_date          DATETIME CHECK (substr(datetime(julianday(note_date)), 1, length(note_date)) IS note_date),
    note               TEXT COLLATE NOCASE,
    note_title_seq_no  INTEGER
);

CREATE TABLE note_titles (
    note_title_seq_no  INTEGER PRIMARY KEY,
    note_title         TEXT COLLATE NOCASE
);

-- ---------------------------------------------------------------- lookup tables

CREATE TABLE ver_types (
    type_id      TEXT COLLATE NOCASE PRIMARY KEY,
    type_name    TEXT COLLATE NOCASE,
    systype      TEXT COLLATE NOCASE,   -- '0' report, '2' visit
    web_default  TEXT COLLATE NOCASE,
    active       TEXT COLLATE NOCASE
);

CREATE TABLE ver_sitetype (
    site_type_id    TEXT COLLATE NOCASE PRIMARY KEY,
    site_type_name  TEXT COLLATE NOCASE,
    alarm           TEXT COLLATE NOCASE,
    inspec_active   TEXT COLLATE NOCASE,
    report_active   TEXT COLLATE NOCASE,
    web_default     TEXT COLLATE NOCASE   -- at most one row '1'
);

CREATE TABLE ver_visit_time (
    time_code  TEXT COLLATE NOCASE PRIMARY KEY,
    time_name  TEXT COLLATE NOCASE,
    active     TEXT COLLATE NOCASE
);

CREATE TABLE ver_infect_type (
    infect_type_id    TEXT COLLATE NOCASE PRIMARY KEY,
    infect_type_name  TEXT COLLATE NOCASE,
    web_default       TEXT COLLATE NOCASE,
    rh_Dyr_Id         INTEGER,
    systype           TEXT COLLATE NOCASE   -- '1' not rat-free
);

CREATE TABLE ver_infect_cause_type (
    infect_cause_type_id    TEXT COLLATE NOCASE PRIMARY KEY,
    infect_cause_type_name  TEXT COLLATE NOCASE,
    rh_Aarsag_Id            INTEGER
);

CREATE TABLE ver_combat_type (
    combat_type_id    TEXT COLLATE NOCASE PRIMARY KEY,
    combat_type_name  TEXT COLLATE NOCASE,
    not_approved      TEXT COLLATE NOCASE,
    active            TEXT COLLATE NOCASE,
    web_default       TEXT COLLATE NOCASE,
    rh_Gift_Id        INTEGER,
    poison_type_id    TEXT COLLATE NOCASE
);

CREATE TABLE ver_poison_type (
    poison_type_id  TEXT COLLATE NOCASE PRIMARY KEY,
    rh_Gifttype_Id  INTEGER
);

CREATE TABLE ver_type_trap (
    type_id                 TEXT COLLATE NOCASE PRIMARY KEY,
    type_name               TEXT COLLATE NOCASE,
    active                  TEXT COLLATE NOCASE,
    web_default             TEXT COLLATE NOCASE,
    rh_Bekaempelsestype_Id  INTEGER
);

CREATE TABLE ver_exam_type (
    exam_type_id    TEXT COLLATE NOCASE PRIMARY KEY,
    exam_type_name  TEXT COLLATE NOCASE,
    web_default     TEXT COLLATE NOCASE,
    systype         TEXT COLLATE NOCASE   -- '1' smoke test
);

CREATE TABLE rh_Ejendomstype (
    Id      INTEGER PRIMARY KEY,
    Navn    TEXT COLLATE NOCASE,
    Aktiv   TEXT COLLATE NOCASE,
    Indeks  INTEGER
);

CREATE TABLE rh_IngenRoegProeveAarsag (
    Id      INTEGER PRIMARY KEY,
    Navn    TEXT COLLATE NOCASE,
    Aktiv   TEXT COLLATE NOCASE,
    Indeks  INTEGER
);

CREATE TABLE rh_IngenBekaempelseAarsag (
    Id      INTEGER PRIMARY KEY,
    Navn    TEXT COLLATE NOCASE,
    Aktiv   TEXT COLLATE NOCASE,
    Indeks  INTEGER
);

-- Only joined on Id by the code.
CREATE TABLE rh_Bekaempelsestype (
    Id  INTEGER PRIMARY KEY
);

-- ---------------------------------------------------------------- campaigns, new sites, queue

CREATE TABLE rat_campaign (
    camp_seq_no    INTEGER PRIMARY KEY,
    site_seq_no    INTEGER,
    visit_date     TEXT COLLATE NOCASE CHECK (substr(datetime(julianday(visit_date)), 1, length(visit_date)) IS visit_date),
    init           TEXT COLLATE NOCASE,
    visit_outcome  TEXT COLLATE NOCASE,
    comments       TEXT COLLATE NOCASE,
    created        TEXT COLLATE NOCASE,
    created_by     TEXT COLLATE NOCASE,
    changed        TEXT COLLATE NOCASE,
    changed_by     TEXT COLLATE NOCASE
);

CREATE TABLE x_site_mapsheet (
    site_seq_no  INTEGER,
    mapsheet_id  TEXT COLLATE NOCASE,
    x_coor       NUMERIC,
    y_coor       NUMERIC,
    coor_no      INTEGER,
    created      TEXT COLLATE NOCASE,
    created_by   TEXT COLLATE NOCASE
);

CREATE TABLE x_site_land_register (
    x_site_land_seq_no  INTEGER PRIMARY KEY,
    site_seq_no         INTEGER,
    land_reg_no         TEXT COLLATE NOCASE,
    land_reg_code       TEXT COLLATE NOCASE,
    created             TEXT COLLATE NOCASE,
    created_by          TEXT COLLATE NOCASE
);

-- The code supplies no key; queueitem_id is generated (rowid).
CREATE TABLE sfc_queueitem (
    queueitem_id        INTEGER PRIMARY KEY,
    queueserverid       TEXT COLLATE NOCASE,
    commandaction       TEXT COLLATE NOCASE,
    commandobjectclass  TEXT COLLATE NOCASE,
    commandobjectid     TEXT COLLATE NOCASE,
    commandstate        INTEGER,
    created             TEXT COLLATE NOCASE,
    created_by          TEXT COLLATE NOCASE
);
