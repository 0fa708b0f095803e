create table if not exists wm_inform_type (ccode text, cno text, cname text, cparent text, cproduct text default 'i6');
create table if not exists wm_inform_main (ccode text, cno text, ctitle text, ccontent text, ctype text, cproduct text default 'i6', csend text default '0');
create table if not exists wm_inform_user (cinform text, cuser text, cattribute text, ddate text);
create table if not exists wm_inform_reply (ccode text, cinform text, cuser text, ccontent text, ddate text);
create table if not exists wm_attachment (cowner text, cname text);
create table if not exists ia_info (cno text, ctitle text, ccontent text);
create table if not exists hr_dispatch_archives (ccode text, cno text, ctitle text, ccontent text, cpublish text);
