-- seed.sql: the rows that the start-up checks and the pages read before any user data
-- exists, and one login user.
-- Run after schema.sql.
--
-- Deliberately absent:
--   * app_modules: the licence table. No row and no key is made, so IsModuleRegistered
--     ('webratcom') and GetRHIntegrationEnabled ('RH') fail as the code intends.
--   * geo_ext_appl_version_expired: no row, so no application version counts as expired.
--   * reports, visits, combats, exams, campaigns, sites: user data.

-- ---------------------------------------------------------------- login user

INSERT INTO ver_login (userid, password, active, namefirm, rh_Bekaempelsesudfoerende_Id)
VALUES ('test', 'test', '1', 'Test Testesen, Kommunens rottebekæmpelse', 1);

-- ---------------------------------------------------------------- counters
-- 'source' is the server number (Session["source"]); the code also reads it as 'SOURCE',
-- which is the same row because table_name is COLLATE NOCASE.
-- The others are the names the pages ask GetSeq_no / GetMultipleSeq_no for; the service
-- hands out last_used + 1.

INSERT INTO increment (table_name, last_used) VALUES ('source', 1);
INSERT INTO increment (table_name, last_used) VALUES ('site', 0);
INSERT INTO increment (table_name, last_used) VALUES ('x_site_land_register', 0);
INSERT INTO increment (table_name, last_used) VALUES ('rat_campaign', 0);
INSERT INTO increment (table_name, last_used) VALUES ('ver_report', 0);
INSERT INTO increment (table_name, last_used) VALUES ('ver_inspec', 0);
INSERT INTO increment (table_name, last_used) VALUES ('ver_combat', 0);

-- ---------------------------------------------------------------- programsetup

INSERT INTO programsetup (parm, value) VALUES ('databasever', '11.1.0');
INSERT INTO programsetup (parm, value) VALUES ('ver_google_maps', 'off');
-- rh_Bekaempelsestype.Id that means poison (RH validation only).
INSERT INTO programsetup (parm, value) VALUES ('ver_rhBekLigGiftId', '1');

-- ---------------------------------------------------------------- web_settings, module ROTTER
-- 01 mail sender; 05 Google Maps API key (none: maps stay off); 06, 10, 13 flags (ja/nej);
-- 07 sewer-defect receipt recipients (comma list; empty = no mail); 08 its subject;
-- 09 its HTML body template; 12 map size in percent (20-90); 15 sewer_defect values that
-- trigger the receipt (U/P/O/B, or ALDRIG); 17/18/19 enforce-wanted mail recipients,
-- subject and HTML body template.

INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '01', 'Afsenderadresse for e-mail', 'rotte@kommune.example');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '05', 'Google Maps API-nøgle', '');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '06', 'Nulstil printikon dagligt (ja/nej)', 'nej');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '07', 'Modtagere af kvittering for kloakfejl (kommasepareret)', 'kloak@kommune.example,teknik@kommune.example');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '08', 'Emne for kvittering for kloakfejl', 'Kloakfejl registreret ved rottebesøg');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '09', 'Skabelon for kvittering for kloakfejl',
        'Der er registreret kloakfejl ved et rottebesøg.<br /><br />'
        || 'Adresse: #address;<br />'
        || 'Besøgsdato: #inspecDate;<br />'
        || 'Tidspunkt: #inspecTime;<br />'
        || 'Kloakfejl: #sewerDefect;<br /><br />'
        || 'Med venlig hilsen<br />Kommunens rottebekæmpelse');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '10', 'Vis planlagte besøg ved start (ja/nej)', 'ja');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '12', 'Kortets størrelse i procent (20-90)', '60');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '13', 'Nulstil printikon ved nyt besøg (ja/nej)', 'ja');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '15', 'Kloakfejl der udløser kvittering (U, P, O, B eller ALDRIG)', 'UPOB');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '17', 'Modtagere af besked om ønsket påbud (kommasepareret)', 'miljoe@kommune.example');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '18', 'Emne for besked om ønsket påbud', 'Påbud ønsket efter rottebesøg');
INSERT INTO web_settings (module_code, settings_code, settings_name, settings_value)
VALUES ('ROTTER', '19', 'Skabelon for besked om ønsket påbud',
        'Der er ønsket påbud efter et rottebesøg.<br /><br />'
        || 'Adresse: #address;<br />'
        || 'Besøgsdato: #inspecDate;<br />'
        || 'Tidspunkt: #inspecTime;<br />'
        || 'Påbud ønsket: #enforceWanted;<br /><br />'
        || 'Med venlig hilsen<br />Kommunens rottebekæmpelse');

-- ---------------------------------------------------------------- app_settings
-- GeoView/default_map_id is required (read with Rows[0]) and is copied into
-- x_site_mapsheet.mapsheet_id; Google Maps would need U32 or U33.

INSERT INTO app_settings (app_section, app_key, app_value) VALUES ('GeoView', 'default_map_id', 'U01');
INSERT INTO app_settings (app_section, app_key, app_value) VALUES ('Rotter', 'desiredStampEnabled', 'ja');
INSERT INTO app_settings (app_section, app_key, app_value) VALUES ('ROTTEH', 'MaxDaysToReopenReport', '30');

-- ---------------------------------------------------------------- report and visit types
-- One web default per systype: '0' report, '2' visit (start-up check 5).

INSERT INTO ver_types (type_id, type_name, systype, web_default, active) VALUES ('01', 'Anmeldelse', '0', '1', '1');
INSERT INTO ver_types (type_id, type_name, systype, web_default, active) VALUES ('02', 'Henvendelse fra kloakafdeling', '0', '0', '1');
INSERT INTO ver_types (type_id, type_name, systype, web_default, active) VALUES ('11', 'Besøg', '2', '1', '1');
INSERT INTO ver_types (type_id, type_name, systype, web_default, active) VALUES ('12', 'Opfølgende besøg', '2', '0', '1');

-- At most one web_default = '1' (scalar sub-select in Kampagne).
INSERT INTO ver_sitetype (site_type_id, site_type_name, alarm, inspec_active, report_active, web_default)
VALUES ('01', 'Udendørs', '0', '1', '1', '1');
INSERT INTO ver_sitetype (site_type_id, site_type_name, alarm, inspec_active, report_active, web_default)
VALUES ('02', 'Indendørs i bolig', '1', '1', '1', '0');
INSERT INTO ver_sitetype (site_type_id, site_type_name, alarm, inspec_active, report_active, web_default)
VALUES ('03', 'Kælder/krybekælder', '0', '1', '1', '0');

INSERT INTO ver_visit_time (time_code, time_name, active) VALUES ('01', 'Formiddag (8-12)', '1');
INSERT INTO ver_visit_time (time_code, time_name, active) VALUES ('02', 'Eftermiddag (12-16)', '1');

INSERT INTO note_titles (note_title_seq_no, note_title) VALUES (1, 'Telefonnotat');
INSERT INTO note_titles (note_title_seq_no, note_title) VALUES (2, 'Bemærkning');

-- ---------------------------------------------------------------- visit lookups

INSERT INTO ver_infect_type (infect_type_id, infect_type_name, web_default, rh_Dyr_Id, systype) VALUES ('01', 'Rotter', '1', 1, '1');
INSERT INTO ver_infect_type (infect_type_id, infect_type_name, web_default, rh_Dyr_Id, systype) VALUES ('02', 'Mus', '0', 2, '0');
INSERT INTO ver_infect_type (infect_type_id, infect_type_name, web_default, rh_Dyr_Id, systype) VALUES ('03', 'Ingen rotter', '0', 3, '0');

INSERT INTO ver_infect_cause_type (infect_cause_type_id, infect_cause_type_name, rh_Aarsag_Id) VALUES ('01', 'Kloakfejl', 1);
INSERT INTO ver_infect_cause_type (infect_cause_type_id, infect_cause_type_name, rh_Aarsag_Id) VALUES ('02', 'Affald og foder', 2);

INSERT INTO ver_poison_type (poison_type_id, rh_Gifttype_Id) VALUES ('01', 1);
INSERT INTO ver_poison_type (poison_type_id, rh_Gifttype_Id) VALUES ('02', 2);

INSERT INTO ver_combat_type (combat_type_id, combat_type_name, not_approved, active, web_default, rh_Gift_Id, poison_type_id)
VALUES ('01', 'Difenacoum, pasta', '0', '1', '1', 1, '01');
INSERT INTO ver_combat_type (combat_type_id, combat_type_name, not_approved, active, web_default, rh_Gift_Id, poison_type_id)
VALUES ('02', 'Bromadiolon, korn', '0', '1', '0', 2, '02');

-- rh_Bekaempelsestype: 1 = gift (see programsetup ver_rhBekLigGiftId), 2 = fælde.
INSERT INTO rh_Bekaempelsestype (Id) VALUES (1);
INSERT INTO rh_Bekaempelsestype (Id) VALUES (2);

INSERT INTO ver_type_trap (type_id, type_name, active, web_default, rh_Bekaempelsestype_Id) VALUES ('01', 'Giftkasse', '1', '1', 1);
INSERT INTO ver_type_trap (type_id, type_name, active, web_default, rh_Bekaempelsestype_Id) VALUES ('02', 'Slagfælde', '1', '0', 2);

INSERT INTO ver_exam_type (exam_type_id, exam_type_name, web_default, systype) VALUES ('01', 'Røgprøve', '1', '1');
INSERT INTO ver_exam_type (exam_type_id, exam_type_name, web_default, systype) VALUES ('02', 'TV-inspektion af kloak', '0', '0');

-- rh_Ejendomstype Id 1 is used literally by the campaign pages (routine visits).
INSERT INTO rh_Ejendomstype (Id, Navn, Aktiv, Indeks) VALUES (1, 'Landbrugsejendom', '1', 1);
INSERT INTO rh_Ejendomstype (Id, Navn, Aktiv, Indeks) VALUES (2, 'Beboelsesejendom', '1', 2);

INSERT INTO rh_IngenRoegProeveAarsag (Id, Navn, Aktiv, Indeks) VALUES (1, 'Ingen adgang til kloak', '1', 1);
INSERT INTO rh_IngenRoegProeveAarsag (Id, Navn, Aktiv, Indeks) VALUES (2, 'Ikke relevant', '1', 2);

INSERT INTO rh_IngenBekaempelseAarsag (Id, Navn, Aktiv, Indeks) VALUES (1, 'Ingen rotter konstateret', '1', 1);
INSERT INTO rh_IngenBekaempelseAarsag (Id, Navn, Aktiv, Indeks) VALUES (2, 'Bekæmpelse udført af andre', '1', 2);

-- ---------------------------------------------------------------- site lookups

-- Exactly one row with sys_type 'rat', and its id must be 'rotter' (the lists filter on it).
INSERT INTO site_type (site_type_id, sys_type) VALUES ('rotter', 'rat');

INSERT INTO rat_district (code, name) VALUES ('01', 'Distrikt Nord');
INSERT INTO rat_district (code, name) VALUES ('02', 'Distrikt Syd');

INSERT INTO ver_firm (code, name, systype) VALUES ('01', 'Kommunens rottebekæmpelse', '1');
INSERT INTO ver_firm (code, name, systype) VALUES ('02', 'Rottefirmaet ApS', '1');

INSERT INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('0000', 'Ukendt');
INSERT INTO postal_codes (postal_codes_id, postal_codes_name) VALUES ('8000', 'Aarhus C');

INSERT INTO std00005 (code, zone, name) VALUES ('1', 'b', 'Byzone');
INSERT INTO std00005 (code, zone, name) VALUES ('2', 'l', 'Landzone');
INSERT INTO std00005 (code, zone, name) VALUES ('0', 'i', 'Ikke oplyst');

INSERT INTO std00047 (code, name) VALUES ('120', 'Fritliggende enfamiliehus');
INSERT INTO std00047 (code, name) VALUES ('140', 'Etageboligbebyggelse');

INSERT INTO std00006 (code, name) VALUES ('1', 'Afløb til offentligt kloaksystem');
INSERT INTO std00006 (code, name) VALUES ('2', 'Afløb til privat spildevandsanlæg');

INSERT INTO food_use (code, name) VALUES ('01', 'Ingen fødevarevirksomhed');
INSERT INTO food_use (code, name) VALUES ('02', 'Restaurant');

INSERT INTO road_codes (road_code, road_name_1) VALUES ('0101', 'Rådhusgade');
INSERT INTO road_codes (road_code, road_name_1) VALUES ('0202', 'Skovvej');

INSERT INTO rat_district_road_code (rat_district_code, road_code, house_no_from, house_no_to) VALUES ('01', '0101', 1, NULL);
INSERT INTO rat_district_road_code (rat_district_code, road_code, house_no_from, house_no_to) VALUES ('02', '0202', 1, NULL);

-- Address register: a few addresses to search for and create sites from.
INSERT INTO addr_entry (road_code, road_name, house_no_1, house_no_2, ekomnr, eejdnr, site_name, site_address, postal_codes_id,
                        land_reg_no, land_reg_code, bbr_zone, bbr_use, bbr_drain, x_coor, y_coor)
VALUES ('0101', 'Rådhusgade', 1, NULL, 751, '100001', 'Rådhusgade 1', 'Rådhusgade 1', '8000', '1a', '100151', '1', '140', '1', 575100.50, 6223400.25);
INSERT INTO addr_entry (road_code, road_name, house_no_1, house_no_2, ekomnr, eejdnr, site_name, site_address, postal_codes_id,
                        land_reg_no, land_reg_code, bbr_zone, bbr_use, bbr_drain, x_coor, y_coor)
VALUES ('0101', 'Rådhusgade', 2, 'A', 751, '100002', 'Rådhusgade 2A', 'Rådhusgade 2A', '8000', '2b', '100151', '1', '120', '1', 575120.00, 6223410.00);
INSERT INTO addr_entry (road_code, road_name, house_no_1, house_no_2, ekomnr, eejdnr, site_name, site_address, postal_codes_id,
                        land_reg_no, land_reg_code, bbr_zone, bbr_use, bbr_drain, x_coor, y_coor)
VALUES ('0202', 'Skovvej', 12, NULL, 751, '100012', 'Skovvej 12', 'Skovvej 12', '8000', '12', '100152', '2', '120', '2', 571980.75, 6225010.50);
