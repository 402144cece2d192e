/* Stand-in for the SCADA product's ms_scada_native.dll: a plain store over $SCADA_HOME
 * (store.h). Getters return the settings or what a setter stored; nothing is canned. */
#define _GNU_SOURCE
#include "store.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <dirent.h>
#include <sys/stat.h>
#include <ctype.h>

/* ---- product, folders, asset terms, loggers ---- */

const char *Get_Replication_Product_Root(const char *server)
{
    const char *root = setting("ProductRoot");
    if (!root) return NULL;
    return root[0] == '/' ? root : home_path(root);
}

const char *Get_Replication_Product_Name(void) { return setting("ProductName"); }
const char *Orc_Get_Product_Name(void) { return setting("ProductName"); }
int32_t Is_Replication_ProductInstalled(void) { return kv_int("product", "ReplicationInstalled", 0) ? 0 : 1; }
int32_t Is_WebHMI_ProductInstalled(void) { return kv_int("product", "WebHMIInstalled", 0) ? 0 : 1; }
int32_t Get_WebHMI_Max_Users(void) { return kv_int("product", "WebHMIMaxUsers", 0); }

static int count_settings(const char *prefix)
{
    char key[64];
    int n = 0;
    for (;;) {
        snprintf(key, sizeof key, "%s%d", prefix, n + 1);
        if (!setting(key)) return n;
        n++;
    }
}

static const char *numbered(const char *prefix, int n)
{
    char key[64];
    snprintf(key, sizeof key, "%s%d", prefix, n);
    return setting(key);
}

int32_t Get_Replication_Number_Asset_Terms(const char *server) { return count_settings("AssetTerm"); }
const char *Get_Replication_Asset_Term(const char *server, int32_t n) { return numbered("AssetTerm", n); }
int32_t Get_Replication_Number_Loggers(const char *server) { return count_settings("Logger"); }
const char *Get_Replication_Logger_Dir(const char *server, int32_t n) { return numbered("Logger", n); }

const char *Get_Country_Code(const char *country)
{
    char key[512];
    snprintf(key, sizeof key, "CountryCode.%s", country ? country : "");
    return setting(key);
}

/* A named product folder: the setting Dir.<name>, relative to SCADA_HOME unless absolute. */
int32_t GetDir(const char *server, const char *name, char *out)
{
    char key[512];
    snprintf(key, sizeof key, "Dir.%s", name ? name : "");
    const char *dir = setting(key);
    if (!dir) { if (out) out[0] = 0; return 0; }
    if (dir[0] != '/') dir = home_path(dir);
    strcpy(out, dir);
    return 1;
}

/* The sub-folders of a folder as "a;b;c;", and their number. */
int32_t Get_Directories(const char *root, char *out)
{
    DIR *d = opendir(norm_path(root));
    int n = 0;
    out[0] = 0;
    if (!d) return 0;
    for (struct dirent *e; (e = readdir(d));) {
        if (e->d_name[0] == '.') continue;
        char path[4096];
        struct stat st;
        snprintf(path, sizeof path, "%s/%s", norm_path(root), e->d_name);
        if (stat(path, &st) || !S_ISDIR(st.st_mode)) continue;
        strcat(out, e->d_name);
        strcat(out, ";");
        n++;
    }
    closedir(d);
    return n;
}

/* ---- logger header, template and status, per folder ---- */

static void now_systemtime(SYSTEMTIME *st)
{
    time_t t = time(NULL);
    struct tm tm;
    gmtime_r(&t, &tm);
    *st = (SYSTEMTIME){ tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_wday, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec, 0 };
}

static void read_systemtime(const char *text, SYSTEMTIME *st)
{
    unsigned y = 0, mo = 0, d = 0, h = 0, mi = 0, s = 0;
    if (text) sscanf(text, "%u-%u-%u %u:%u:%u", &y, &mo, &d, &h, &mi, &s);
    *st = (SYSTEMTIME){ y, mo, 0, d, h, mi, s, 0 };
}

static const char *write_systemtime(const SYSTEMTIME *st)
{
    char buf[64];
    snprintf(buf, sizeof buf, "%04u-%02u-%02u %02u:%02u:%02u", st->wYear, st->wMonth, st->wDay, st->wHour, st->wMinute, st->wSecond);
    return keep(buf);
}

BOOL32 Get_Replication_Logger_Header(const char *server, const char *dir, const char *db, int32_t *status, SYSTEMTIME *last, uint8_t *text, uint32_t size)
{
    const char *header = kv_get("header", norm_path(dir));
    if (!header) return 0;
    if (status) *status = kv_int("loggerstatus", norm_path(dir), 0);
    if (last) read_systemtime(kv_get("headertime", norm_path(dir)), last);
    copy_str((char *)text, header, size);
    return 1;
}

BOOL32 Set_Replication_Logger_Header(const char *server, const char *dir, const char *db, const char16 *text)
{
    SYSTEMTIME st;
    if (!make_dirs(dir)) return 0;
    now_systemtime(&st);
    kv_set("header", norm_path(dir), u16_to_utf8(text));
    kv_set("headertime", norm_path(dir), write_systemtime(&st));
    return 1;
}

/* The template text comes from the file named by the setting HeaderTemplate. */
BOOL32 Get_Replication_Logger_Header_Template(const char *server, const char *dir, const char *db, char16 *out, uint32_t *size)
{
    const char *name = setting("HeaderTemplate");
    if (!name) return 0;
    FILE *f = fopen(name[0] == '/' ? name : home_path(name), "rb");
    if (!f) return 0;
    char text[8192];
    size_t n = fread(text, 1, sizeof text - 1, f);
    fclose(f);
    text[n] = 0;
    static char16 wide[8192];
    utf8_to_u16(text, wide, 8192);
    if (!out) { *size = (uint32_t)u16_len(wide); return 1; }
    size_t len = u16_len(wide);
    if (len > *size) len = *size;
    memcpy(out, wide, len * 2);
    out[len] = 0;
    *size = (uint32_t)len;
    return 1;
}

BOOL32 Get_Replication_Logger_Status(const char *server, const char *dir, const char *db, BOOL32 *status)
{
    *status = kv_int("loggerstatus", norm_path(dir), 0);
    return 1;
}

BOOL32 Set_Replication_Logger_Status(const char *server, const char *dir, const char *db, BOOL32 status)
{
    kv_set_int("loggerstatus", norm_path(dir), status != 0);
    return 1;
}

int32_t Get_Number_Of_Loggers(const char *host) { return Get_Replication_Number_Loggers(host); }

int32_t Get_Logger_Status(const char *host, const char *logger) { return kv_int("loggerdisabled", logger, 0) ? 0 : 1; }

int32_t Disable_Logger(const char *server, const char *logger)
{
    kv_set_int("loggerdisabled", logger, 1);
    return 1;
}

/* ---- subscriber logger keys: "key" section, value "folder|expires|expiry time|number" ---- */

typedef struct { char dir[4096]; int expires; SYSTEMTIME expiry; int number; } key_info;

static int read_key(const char *name, key_info *k)
{
    const char *v = name ? kv_get("key", name) : NULL;
    if (!v) return 0;
    char buf[4200];
    copy_str(buf, v, sizeof buf);
    char *p1 = strchr(buf, '|'), *p2 = p1 ? strchr(p1 + 1, '|') : NULL, *p3 = p2 ? strchr(p2 + 1, '|') : NULL;
    if (!p3) return 0;
    *p1 = *p2 = *p3 = 0;
    copy_str(k->dir, buf, sizeof k->dir);
    k->expires = atoi(p1 + 1);
    read_systemtime(p2 + 1, &k->expiry);
    k->number = atoi(p3 + 1);
    return 1;
}

static void write_key(const char *name, const key_info *k)
{
    char buf[4200];
    snprintf(buf, sizeof buf, "%s|%d|%s|%d", k->dir, k->expires, write_systemtime(&k->expiry), k->number);
    kv_set("key", name, buf);
}

static int key_expired(const key_info *k)
{
    SYSTEMTIME now;
    if (!k->expires) return 0;
    now_systemtime(&now);
    return strcmp(write_systemtime(&k->expiry), write_systemtime(&now)) <= 0;
}

/* A folder with a trailing separator matches the keys of every folder below it. */
static int key_in(const key_info *k, const char *dir)
{
    const char *want = norm_path(dir);
    size_t n = strlen(want);
    char last = dir && *dir ? dir[strlen(dir) - 1] : 0;
    if (last == '\\' || last == '/')
        return strncmp(k->dir, want, n) == 0 && k->dir[n] == '/';
    return strcmp(k->dir, want) == 0;
}

/* The key's file in its folder, written on create and again on extend. */
static int write_key_file(const char *name, const key_info *k)
{
    char file[4200];
    snprintf(file, sizeof file, "%s/%s.krl", k->dir, name);
    FILE *f = fopen(file, "w");
    if (!f) return 0;
    fprintf(f, "Key=%s\r\nFolder=%s\r\nExpiry=%s\r\n", name, k->dir, k->expires ? write_systemtime(&k->expiry) : "");
    fclose(f);
    return 1;
}

const char *Create_Subscriber_Logger_Key(const char *server, const char *dir, const char *db, BOOL32 expiry, SYSTEMTIME *date)
{
    key_info k = { 0 };
    char name[64];
    k.number = kv_int("counter", "key", 0) + 1;
    kv_set_int("counter", "key", k.number);
    copy_str(k.dir, norm_path(dir), sizeof k.dir);
    k.expires = expiry != 0;
    if (k.expires && date) k.expiry = *date;
    snprintf(name, sizeof name, "KEY%06d", k.number);
    if (!write_key_file(name, &k)) return NULL;
    write_key(name, &k);
    return keep(name);
}

typedef struct { const char *dir, *previous; int passed; char found[64]; } key_walk;

static void next_key(const char *name, const char *value, void *arg)
{
    key_walk *w = arg;
    key_info k;
    if (w->found[0] || !read_key(name, &k) || !key_in(&k, w->dir)) return;
    if (w->passed) copy_str(w->found, name, sizeof w->found);
    else if (!strcmp(name, w->previous)) w->passed = 1;
}

const char *Get_Next_Subscriber_Logger_Key(const char *server, const char *dir, const char *db, const char *previous, int32_t *expire, SYSTEMTIME *expiry, int32_t *status)
{
    key_walk w = { dir, previous ? previous : "", !previous || !*previous, "" };
    key_info k;
    kv_each("key", next_key, &w);
    if (!w.found[0] || !read_key(w.found, &k)) return NULL;
    if (expire) *expire = k.expires;
    if (expiry && k.expires) *expiry = k.expiry;
    if (status) *status = !key_expired(&k);
    return keep(w.found);
}

const char *Get_Subscriber_Logger_Key(const char *server, const char *dir, const char *db, int32_t *status)
{
    int32_t expire;
    SYSTEMTIME st;
    return Get_Next_Subscriber_Logger_Key(server, dir, db, "", &expire, &st, status);
}

BOOL32 Extend_Subscriber_Logger_Key(const char *server, const char *name, SYSTEMTIME *date)
{
    key_info k;
    if (!read_key(name, &k) || !date) return 0;
    k.expires = 1;
    k.expiry = *date;
    write_key(name, &k);
    write_key_file(name, &k);
    return 1;
}

typedef struct { const char *dir; int running; } job_walk;

/* A logger started in the key's folder or in any folder below it, such as a well's JOB INFO. */
static void running_job(const char *folder, const char *value, void *arg)
{
    job_walk *w = arg;
    size_t n = strlen(w->dir);
    if (atoi(value) && !strncmp(folder, w->dir, n) && (folder[n] == 0 || folder[n] == '/')) w->running = 1;
}

/* 1 deleted, 0 the key's job is still running (a logger started in its folder or below and the
 * key valid), -1 no such key. */
int32_t Delete_Subscriber_Logger_Key(const char *server, const char *name)
{
    key_info k;
    if (!read_key(name, &k)) return -1;
    job_walk w = { k.dir, 0 };
    kv_each("loggerstatus", running_job, &w);
    if (w.running && !key_expired(&k)) return 0;
    kv_del("key", name);
    return 1;
}

int32_t Get_Logger_Number(const char *server, const char *name)
{
    key_info k;
    return read_key(name, &k) ? k.number : -1;
}

/* ---- position and user limit, per folder ---- */

BOOL32 Get_Replication_Position(const char *server, const char *dir, const char *db, float *lat, float *lon)
{
    const char *v = kv_get("position", norm_path(dir));
    if (!v) return 0;
    sscanf(v, "%f|%f", lat, lon);
    return 1;
}

BOOL32 Get_Replication_Position_With_Boundary(const char *server, const char *dir, const char *db, float *lat, float *lon, float *blat, float *blon)
{
    const char *v = kv_get("boundary", norm_path(dir));
    if (v) sscanf(v, "%f|%f", blat, blon);
    return Get_Replication_Position(server, dir, db, lat, lon);
}

BOOL32 Set_Replication_Position(const char *server, const char *dir, const char *db, float lat, float lon)
{
    char buf[64];
    snprintf(buf, sizeof buf, "%.6f|%.6f", lat, lon);
    kv_set("position", norm_path(dir), buf);
    return 1;
}

int32_t Get_Replication_UserLimit(const char *server, const char *dir, const char *db) { return kv_int("userlimit", norm_path(dir), -1); }

BOOL32 Set_Replication_UserLimit(const char *server, const char *dir, const char *db, int32_t limit)
{
    kv_set_int("userlimit", norm_path(dir), limit);
    return 1;
}

/* ---- host settings ---- */

static BOOL32 get_text(const char *section, const char *key, char *out, uint32_t *size)
{
    const char *v = kv_get(section, key);
    copy_str(out, v ? v : "", *size + 1);
    *size = (uint32_t)strlen(out);
    return 1;
}

static BOOL32 set_text(const char *section, const char *key, const char *value) { kv_set(section, key, value); return 1; }

static BOOL32 get_ints(const char *section, const char *key, int32_t *a, int32_t *b, int32_t *c, int32_t *d)
{
    const char *v = kv_get(section, key);
    *a = *b = *c = *d = 0;
    if (v) sscanf(v, "%d|%d|%d|%d", a, b, c, d);
    return 1;
}

static BOOL32 set_ints(const char *section, const char *key, int32_t a, int32_t b, int32_t c, int32_t d)
{
    char buf[64];
    snprintf(buf, sizeof buf, "%d|%d|%d|%d", a, b, c, d);
    kv_set(section, key, buf);
    return 1;
}

static BOOL32 get_int(const char *section, const char *key, int32_t *out) { *out = kv_int(section, key, 0); return 1; }
static BOOL32 set_int(const char *section, const char *key, int32_t value) { kv_set_int(section, key, value); return 1; }

BOOL32 Host_Get_ChannelControlPasswordTimeout(uint32_t *t) { return get_int("host", "ChannelControlPasswordTimeout", (int32_t *)t); }
BOOL32 Host_Set_ChannelControlPasswordTimeout(uint32_t t) { return set_int("host", "ChannelControlPasswordTimeout", (int32_t)t); }
BOOL32 Host_Get_EmailServerAddress(char *out, uint32_t *size) { return get_text("host", "EmailServerAddress", out, size); }
BOOL32 Host_Set_EmailServerAddress(const char *v) { return set_text("host", "EmailServerAddress", v); }
BOOL32 Host_Get_CompanyName(char *out, uint32_t *size) { return get_text("host", "CompanyName", out, size); }
BOOL32 Host_Set_CompanyName(const char *v) { return set_text("host", "CompanyName", v); }
BOOL32 Host_Get_ServerURL(char *out, uint32_t *size) { return get_text("host", "ServerURL", out, size); }
BOOL32 Host_Set_ServerURL(const char *v) { return set_text("host", "ServerURL", v); }
BOOL32 Host_Get_WebHMIDir(char *out, uint32_t *size) { return get_text("host", "WebHMIDir", out, size); }
BOOL32 Host_Set_WebHMIDir(const char *v) { return set_text("host", "WebHMIDir", v); }
BOOL32 Host_Get_BccEmails(char *out, uint32_t *size) { return get_text("host", "BccEmails", out, size); }
BOOL32 Host_Set_BccEmails(const char *v) { return set_text("host", "BccEmails", v); }
BOOL32 Host_Get_CompanyLogoDirectory(char *out, uint32_t *size) { return get_text("host", "CompanyLogoDirectory", out, size); }
BOOL32 Host_Set_CompanyLogoDirectory(const char *v) { return set_text("host", "CompanyLogoDirectory", v); }
BOOL32 Host_Get_UserExpiryDetails(int32_t *w, int32_t *e, int32_t *wc, int32_t *ec) { return get_ints("host", "UserExpiryDetails", w, e, wc, ec); }
BOOL32 Host_Set_UserExpiryDetails(int32_t w, int32_t e, int32_t wc, int32_t ec) { return set_ints("host", "UserExpiryDetails", w, e, wc, ec); }
BOOL32 Host_Get_KeyExpiryDetails(int32_t *w, int32_t *e, int32_t *wc, int32_t *ec) { return get_ints("host", "KeyExpiryDetails", w, e, wc, ec); }
BOOL32 Host_Set_KeyExpiryDetails(int32_t w, int32_t e, int32_t wc, int32_t ec) { return set_ints("host", "KeyExpiryDetails", w, e, wc, ec); }
BOOL32 Host_Get_CompanyPrivateChatColour(int32_t *c) { return get_int("host", "CompanyPrivateChatColour", c); }
BOOL32 Host_Set_CompanyPrivateChatColour(int32_t c) { return set_int("host", "CompanyPrivateChatColour", c); }
BOOL32 Host_Get_CompanyPublicChatColour(int32_t *c) { return get_int("host", "CompanyPublicChatColour", c); }
BOOL32 Host_Set_CompanyPublicChatColour(int32_t c) { return set_int("host", "CompanyPublicChatColour", c); }

BOOL32 Host_Get_EmailServerSettings(uint8_t *encryption, uint16_t *port, BOOL32 *authenticate, char *user, uint32_t *userSize, char *password, uint32_t *passwordSize)
{
    int32_t e, p, a, unused;
    get_ints("host", "EmailServerSettings", &e, &p, &a, &unused);
    *encryption = (uint8_t)e; *port = (uint16_t)p; *authenticate = a;
    get_text("host", "EmailServerUser", user, userSize);
    return get_text("host", "EmailServerPassword", password, passwordSize);
}

BOOL32 Host_Set_EmailServerSettings(uint8_t encryption, uint16_t port, BOOL32 authenticate, const char *user, const char *password)
{
    set_ints("host", "EmailServerSettings", encryption, port, authenticate, 0);
    set_text("host", "EmailServerUser", user);
    return set_text("host", "EmailServerPassword", password);
}

/* ---- customer settings, keyed by the customer's folder ---- */

BOOL32 Customer_Get_CompanyName(const char *c, char *out, uint32_t *size) { return get_text("customer.CompanyName", norm_path(c), out, size); }
BOOL32 Customer_Set_CompanyName(const char *c, const char *v) { return set_text("customer.CompanyName", norm_path(c), v); }
BOOL32 Customer_Get_CompanyLogoDirectory(const char *c, char *out, uint32_t *size) { return get_text("customer.CompanyLogoDirectory", norm_path(c), out, size); }
BOOL32 Customer_Set_CompanyLogoDirectory(const char *c, const char *v) { return set_text("customer.CompanyLogoDirectory", norm_path(c), v); }
BOOL32 Customer_Get_CompanyPrivateChatColour(const char *c, int32_t *v) { return get_int("customer.PrivateChatColour", norm_path(c), v); }
BOOL32 Customer_Set_CompanyPrivateChatColour(const char *c, int32_t v) { return set_int("customer.PrivateChatColour", norm_path(c), v); }
BOOL32 Customer_Get_CompanyPublicChatColour(const char *c, int32_t *v) { return get_int("customer.PublicChatColour", norm_path(c), v); }
BOOL32 Customer_Set_CompanyPublicChatColour(const char *c, int32_t v) { return set_int("customer.PublicChatColour", norm_path(c), v); }

/* ---- site notification settings, keyed by the site's folder ---- */

BOOL32 Site_Notification_Get_UnManned(const char *site) { return kv_int("site.UnManned", norm_path(site), 0); }
BOOL32 Site_Notification_Set_UnManned(const char *site, BOOL32 v) { return set_int("site.UnManned", norm_path(site), v != 0); }
uint32_t Site_Notification_Get_Timeout(const char *site) { return (uint32_t)kv_int("site.Timeout", norm_path(site), 0); }
BOOL32 Site_Notification_Set_Timeout(const char *site, uint32_t v) { return set_int("site.Timeout", norm_path(site), (int32_t)v); }

BOOL32 Site_Notification_Get_User_List(const char *site, char16 *list, uint32_t *size, char16 *error, uint32_t errorSize)
{
    const char *v = kv_get("site.UserList", norm_path(site));
    utf8_to_u16(v ? v : "", list, *size + 1);
    *size = (uint32_t)u16_len(list);
    return 1;
}

BOOL32 Site_Notification_Set_User_List(const char *site, const char16 *list, char16 *error, uint32_t errorSize)
{
    return set_text("site.UserList", norm_path(site), u16_to_utf8(list));
}

/* ---- per-user flags ---- */

BOOL32 User_Is_Host_User(const char *user) { return kv_int("user.Host", user, 0); }
BOOL32 User_Is_Customer_User(const char *user) { return kv_int("user.Customer", user, 0); }
BOOL32 User_Get_Chat_Allowed(const char *user) { return kv_int("user.ChatAllowed", user, 0); }

BOOL32 User_Set_As_Host_User(const char *user)
{
    kv_set_int("user.Customer", user, 0);
    return set_int("user.Host", user, 1);
}

/* ---- login list: "login" section, value "company|logged in|login time|logged out|logout time" ---- */

typedef struct {
    char16 szUser[33], szUserDesc[257], szCompany[101];
    BOOL32 bLoggedIn; time_et login_time; BOOL32 bLoggedOut; time_et logout_time;
} USER_LOGIN_LIST_ENTRY;

int32_t User_Login_List_Get_Max_Size(void) { return kv_int("product", "LoginListMaxSize", 100); }

static int read_login(const char *value, char *company, size_t cap, long *in, int *out, long *outTime)
{
    const char *bar = strchr(value, '|');
    int loggedIn = 0;
    if (!bar) return 0;
    size_t n = (size_t)(bar - value) < cap - 1 ? (size_t)(bar - value) : cap - 1;
    memcpy(company, value, n);
    company[n] = 0;
    sscanf(bar + 1, "%d|%ld|%d|%ld", &loggedIn, in, out, outTime);
    return loggedIn;
}

/* A new login keeps whether and when the user last logged out. */
BOOL32 User_Login_List_Register_Login(const char16 *user, const char16 *company, char16 *error, uint32_t errorSize)
{
    char buf[1024], old[512];
    const char *name = u16_to_utf8(user), *v;
    long in = 0, outTime = 0;
    int out = 0;
    const char *companyText = u16_to_utf8(company);
    if ((v = kv_get("login", name))) read_login(v, old, sizeof old, &in, &out, &outTime);
    snprintf(buf, sizeof buf, "%s|1|%ld|%d|%ld", companyText, (long)time(NULL), out, outTime);
    kv_set("login", name, buf);
    return 1;
}

BOOL32 User_Login_List_Register_Logout(const char16 *user)
{
    const char *name = u16_to_utf8(user);
    const char *v = kv_get("login", name);
    char company[512], buf[1024];
    long in = 0, outTime = 0;
    int out = 0;
    if (!v || !read_login(v, company, sizeof company, &in, &out, &outTime)) return 0;
    snprintf(buf, sizeof buf, "%s|0|%ld|1|%ld", company, in, (long)time(NULL));
    kv_set("login", name, buf);
    return 1;
}

BOOL32 User_Login_List_Is_User_Logged_In(const char16 *user)
{
    const char *v = kv_get("login", u16_to_utf8(user));
    char company[512];
    long in = 0, outTime = 0;
    int out = 0;
    return v && read_login(v, company, sizeof company, &in, &out, &outTime);
}

/* The user's description from the account store (ACCOUNT_STORE), which holds the e-mail. */
static const char *account_description(const char *user)
{
    const char *path = getenv("ACCOUNT_STORE");
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f) return "";
    static char text[1 << 20];
    size_t n = fread(text, 1, sizeof text - 1, f);
    fclose(f);
    text[n] = 0;
    char pattern[512];
    snprintf(pattern, sizeof pattern, "<User Name=\"%s\"", user);
    char *start = strstr(text, pattern);
    char *end = start ? strchr(start, '>') : NULL;
    if (!end) return "";
    *end = 0;
    char *d = strstr(start, " Description=\"");
    if (!d) return "";
    d += 14;
    char *q = strchr(d, '"');
    if (q) *q = 0;
    return keep(d);
}

typedef struct { USER_LOGIN_LIST_ENTRY *list; int max, count; } login_walk;

static void add_login(const char *user, const char *value, void *arg)
{
    login_walk *w = arg;
    if (w->count >= w->max) return;
    USER_LOGIN_LIST_ENTRY *e = &w->list[w->count];
    char company[512];
    long in = 0, outTime = 0;
    int out = 0;
    memset(e, 0, sizeof *e);
    e->bLoggedIn = read_login(value, company, sizeof company, &in, &out, &outTime);
    utf8_to_u16(user, e->szUser, 33);
    utf8_to_u16(company, e->szCompany, 101);
    utf8_to_u16(account_description(user), e->szUserDesc, 257);
    e->login_time.time = (int32_t)in;
    e->bLoggedOut = out;
    e->logout_time.time = (int32_t)outTime;
    w->count++;
}

int32_t User_Login_List_Get_All(int32_t max, void *buffer)
{
    login_walk w = { buffer, max, 0 };
    kv_each("login", add_login, &w);
    return w.count;
}

/* ---- alarms: alarms.txt, "channel|priority|active|acknowledged|masked|time|comment" ---- */

#define ALARMS "alarms.txt"

typedef struct {
    struct { char name[3]; uint16_t num; time_et in_time, time_ack, time_out; uint16_t next, last;
             uint32_t valid, wn_valid, masked, c_type, a_type, ack, al_priority, e_type; } alm;
    struct { char tag[16]; char desc[33]; int32_t type; uint8_t chan[360]; } cnfg;
    uint32_t stat[13];
    float value;
} MS_CLIENT_ALARM;

typedef struct { uint32_t start_index, end_index; } INDEX_RANGE;

static int channel_find(table *t, const char *id);

int32_t Get_AlarmSize(const char *host)
{
    table t;
    table_load(ALARMS, &t);
    int n = t.count;
    table_free(&t);
    return n;
}

/* The criteria's index range picks the alarms (first is 0); at most 200 come back. */
int32_t Get_Alarms(const char *host, uint8_t *criteria, const char *sortOrder, void *options, MS_CLIENT_ALARM *out)
{
    table alarms, channels;
    INDEX_RANGE range;
    memcpy(&range, criteria + 64, sizeof range);
    table_load(ALARMS, &alarms);
    table_load("channels.txt", &channels);
    int n = 0;
    for (int r = range.start_index; r < alarms.count && r <= (int)range.end_index && n < 200; r++, n++) {
        MS_CLIENT_ALARM *a = &out[n];
        memset(a, 0, sizeof *a);
        const char *id = table_get(&alarms, r, 0);
        const char *comma = strchr(id, ',');
        size_t len = comma ? (size_t)(comma - id) : strlen(id);
        memcpy(a->alm.name, id, len < 2 ? len : 2);
        a->alm.num = comma ? atoi(comma + 1) : 0;
        a->alm.al_priority = atoi(table_get(&alarms, r, 1));
        a->alm.valid = atoi(table_get(&alarms, r, 2));
        a->alm.ack = atoi(table_get(&alarms, r, 3));
        a->alm.masked = atoi(table_get(&alarms, r, 4));
        a->alm.in_time.time = atoi(table_get(&alarms, r, 5));
        a->stat[1] = a->alm.valid;
        a->stat[6] = a->alm.valid && !a->alm.ack;
        a->stat[8] = a->alm.masked;
        int c = channel_find(&channels, id);
        if (c >= 0) {
            copy_str(a->cnfg.tag, table_get(&channels, c, 1), sizeof a->cnfg.tag);
            copy_str(a->cnfg.desc, table_get(&channels, c, 2), sizeof a->cnfg.desc);
            a->cnfg.type = !strcmp(table_get(&channels, c, 3), "D");
            a->value = (float)atof(table_get(&channels, c, 4));
        }
    }
    if (n > 0) memcpy(criteria + 72, (uint32_t[]){ alarms.count }, 4);
    table_free(&alarms);
    table_free(&channels);
    return n;
}

/* Sets a field of the listed alarms ("A,1;B,2"): 1 done, -2 none of them needed it. */
static int32_t alarm_update(const char *names, int field, const char *value, const char *comment)
{
    table t;
    table_load(ALARMS, &t);
    char list[4096];
    int changed = 0;
    copy_str(list, names, sizeof list);
    for (char *save = NULL, *id = strtok_r(list, ";", &save); id; id = strtok_r(NULL, ";", &save)) {
        int r = table_find(&t, id);
        if (r < 0 || !strcmp(table_get(&t, r, field), value)) continue;
        table_set(&t, r, field, value);
        if (comment && *comment) table_set(&t, r, 6, comment);
        changed++;
    }
    if (changed) table_save(ALARMS, &t);
    table_free(&t);
    return changed ? 1 : -2;
}

int32_t Set_Alarm_Ack(const char *host, const char *names, const char *comment) { return alarm_update(names, 3, "1", comment); }
int32_t Set_Alarm_Mask(const char *host, const char *names, const char *comment) { return alarm_update(names, 4, "1", comment); }
int32_t Set_Alarm_Unmask(const char *host, const char *names, const char *comment) { return alarm_update(names, 4, "0", comment); }

/* Clears the alarms that are acknowledged and no longer active. */
int32_t Cancel_Alarm_Common(const char *host)
{
    table t, kept;
    table_load(ALARMS, &t);
    memset(&kept, 0, sizeof kept);
    for (int r = 0; r < t.count; r++)
        if (!(atoi(table_get(&t, r, 3)) && !atoi(table_get(&t, r, 2)))) {
            kept.fields[kept.count] = t.fields[r];
            memcpy(kept.field[kept.count++], t.field[r], sizeof t.field[r]);
        }
    int cancelled = t.count - kept.count;
    if (cancelled) table_save(ALARMS, &kept);
    table_free(&t);
    return cancelled ? 1 : -2;
}

int32_t Get_AlarmAckCommentRequired(const char *host) { return kv_int("product", "AlarmAckCommentRequired", 0); }

/* ---- channels: channels.txt, "source,number|tag|description|A or D|value|units|on text|off text" ---- */

#define CHANNELS "channels.txt"

static int channel_find(table *t, const char *id) { return table_find(t, id); }

static void source_time(uint8_t *p)
{
    int32_t now = (int32_t)time(NULL);
    int16_t ms = 0;
    memcpy(p, &now, 4);
    memcpy(p + 4, &ms, 2);
}

/* "1," then "1,<source>,<highest number>;" for each source. */
int32_t MSGetSources(const char *host, char *out)
{
    table t;
    table_load(CHANNELS, &t);
    int n = 0;
    strcpy(out, "1,");
    for (int r = 0; r < t.count; r++) {
        char source[64];
        copy_str(source, table_get(&t, r, 0), sizeof source);
        char *comma = strchr(source, ',');
        if (!comma) continue;
        *comma = 0;
        int highest = 0, seen = 0;
        for (int q = 0; q < t.count; q++) {
            const char *id = table_get(&t, q, 0);
            if (!strncmp(id, source, strlen(source)) && id[strlen(source)] == ',') {
                if (q < r) seen = 1;
                if (atoi(id + strlen(source) + 1) > highest) highest = atoi(id + strlen(source) + 1);
            }
        }
        if (seen) continue;
        sprintf(out + strlen(out), "1,%s,%d;", source, highest);
        n++;
    }
    table_free(&t);
    return n;
}

/* Walks a list such as "A,1,2,B,3" into a reply: each source's time, and for each channel what fn
 * writes from its row (or -1). */
static int channel_walk(const char *list, uint8_t *buf, int (*fn)(table *, int, const char *, uint8_t *))
{
    char copy[8192], source[64] = "", id[128];
    int pos = 2;
    table rows, *t = &rows;
    table_load(CHANNELS, t);
    copy_str(copy, list, sizeof copy);
    buf[0] = '1';
    for (char *save = NULL, *tok = strtok_r(copy, ",", &save); tok; tok = strtok_r(NULL, ",", &save)) {
        if (isalpha((unsigned char)tok[0])) {
            copy_str(source, tok, sizeof source);
            source_time(buf + pos);
            pos += 6;
        } else {
            snprintf(id, sizeof id, "%s,%d", source, atoi(tok));
            pos += fn(t, table_find(t, id), id, buf + pos);
        }
    }
    table_free(t);
    return 1;
}

static uint16_t channel_status(table *t, int row)
{
    if (row < 0) return 1 << 5;
    table alarms;
    table_load(ALARMS, &alarms);
    int a = table_find(&alarms, table_get(t, row, 0));
    uint16_t word = 0;
    if (!strcmp(table_get(t, row, 3), "A")) word |= 1 << 7;
    else if (atof(table_get(t, row, 4)) != 0) word |= 1;
    if (a >= 0 && atoi(table_get(&alarms, a, 2))) word |= 1 << 1;
    if (a >= 0 && atoi(table_get(&alarms, a, 2)) && !atoi(table_get(&alarms, a, 3))) word |= 1 << 6;
    table_free(&alarms);
    return word;
}

static int value_record(table *t, int row, const char *id, uint8_t *p)
{
    uint16_t word = channel_status(t, row);
    memcpy(p, &word, 2);
    if (!(word & (1 << 7)) || (word & (1 << 5))) return 4;
    float value = (float)atof(table_get(t, row, 4));
    memcpy(p + 4, &value, 4);
    return 8;
}

/* A 216-byte record: the channel's id at 0 (read back by Get_Channel_*), its type at 24 and its
 * flags at 28 (bit 0: enabled). */
static int config_record(table *t, int row, const char *id, uint8_t *p)
{
    int32_t type = row >= 0 && !strcmp(table_get(t, row, 3), "D");
    uint16_t flags = row >= 0;
    memset(p, 0, 216);
    copy_str((char *)p, id, 24);
    memcpy(p + 24, &type, 4);
    memcpy(p + 28, &flags, 2);
    return 216;
}

int32_t MSGetChannelValues(const char *host, const char *list, uint8_t *buf) { return channel_walk(list, buf, value_record); }

int32_t MSGetChannelConfigs(const char *host, const char *list, uint8_t *buf) { return channel_walk(list, buf, config_record); }

static int32_t channel_text(const uint8_t *config, int32_t index, int field, char16 *out, size_t cap)
{
    table t;
    table_load(CHANNELS, &t);
    int row = table_find(&t, (const char *)config + index);
    utf8_to_u16(table_get(&t, row, field), out, cap);
    table_free(&t);
    return row >= 0;
}

int32_t Get_Channel_Tag(const uint8_t *config, int32_t index, char16 *out) { return channel_text(config, index, 1, out, 16); }
int32_t Get_Channel_Desc(const uint8_t *config, int32_t index, char16 *out) { return channel_text(config, index, 2, out, 33); }
int32_t Get_Channel_Units(const uint8_t *config, int32_t index, char16 *out) { return channel_text(config, index, 5, out, 9); }
int32_t Get_Channel_On_Desc(const uint8_t *config, int32_t index, char16 *out) { return channel_text(config, index, 6, out, 33); }
int32_t Get_Channel_Off_Desc(const uint8_t *config, int32_t index, char16 *out) { return channel_text(config, index, 7, out, 33); }

static int32_t channel_set(const char *id, int field, const char *value)
{
    table t;
    table_load(CHANNELS, &t);
    int row = table_find(&t, id);
    if (row >= 0) {
        table_set(&t, row, field, value);
        table_save(CHANNELS, &t);
    }
    table_free(&t);
    return row >= 0;
}

int32_t Set_Channel_Value(const char *server, const char *channel, double value)
{
    char text[64];
    snprintf(text, sizeof text, "%g", value);
    return channel_set(channel, 4, text);
}

int32_t Set_Channel_String(const char *server, const char *channel, const char16 *desc) { return channel_set(channel, 2, u16_to_utf8(desc)); }

/* Block reads and writes of prefix,first..last into or from an array of last - first + 1 items
 * (a single channel is a one-item array). */
typedef struct { uint32_t f[13]; } MS_D_STATUS;
typedef struct { char tag[16]; char desc[33]; int32_t type; uint32_t enabled; uint8_t rest[356]; } MS_CHAN_CONFIG;

static int32_t rem_block(const char *prefix, uint32_t first, uint32_t last, void *values, int write, int kind)
{
    table t;
    table_load(CHANNELS, &t);
    int n = 0;
    uint8_t *p = values;
    for (uint32_t i = first; i <= last; i++, n++) {
        char id[128];
        snprintf(id, sizeof id, "%s,%u", prefix, i);
        int row = table_find(&t, id);
        if (kind == 0) {
            float *v = (float *)p + n;
            if (!write) *v = row >= 0 ? (float)atof(table_get(&t, row, 4)) : 0;
            else if (row >= 0) { char text[64]; snprintf(text, sizeof text, "%g", *v); table_set(&t, row, 4, text); }
        } else if (kind == 1) {
            MS_D_STATUS *s = (MS_D_STATUS *)p + n;
            if (!write) {
                uint16_t word = channel_status(&t, row);
                for (int b = 0; b < 8; b++) s->f[b] = (word >> b) & 1;
                s->f[9] = (word >> 9) & 1;
                s->f[10] = (word >> 10) & 1;
            } else if (row >= 0) table_set(&t, row, 4, s->f[0] ? "1" : "0");
        } else {
            MS_CHAN_CONFIG *c = (MS_CHAN_CONFIG *)p + n;
            if (!write) {
                memset(c, 0, sizeof *c);
                copy_str(c->tag, table_get(&t, row, 1), sizeof c->tag);
                copy_str(c->desc, table_get(&t, row, 2), sizeof c->desc);
                c->type = !strcmp(table_get(&t, row, 3), "D");
                c->enabled = row >= 0;
            } else if (row >= 0) {
                char tag[17], desc[34];
                copy_str(tag, c->tag, sizeof tag);
                copy_str(desc, c->desc, sizeof desc);
                table_set(&t, row, 1, tag);
                table_set(&t, row, 2, desc);
            }
        }
    }
    if (write) table_save(CHANNELS, &t);
    table_free(&t);
    return n;
}

int32_t rem_read_an(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 0, 0); }
int32_t rem_write_an(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 1, 0); }
int32_t rem_read_stat(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 0, 1); }
int32_t rem_write_dig(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 1, 1); }
int32_t rem_read_config(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 0, 2); }
int32_t rem_write_config(const char *s, const char *prefix, uint32_t first, uint32_t last, void *v) { return rem_block(prefix, first, last, v, 1, 2); }

/* ---- loggers: the names of the settings' Logger<n>, each with its Collection<n> ---- */

int32_t Get_Logger_Names_And_Collections(const char *server, char16 *names, uint32_t *namesSize, uint8_t *collections, uint32_t *collectionsSize, uint32_t *offsets, char16 *error, uint32_t errorSize)
{
    int n = Get_Replication_Number_Loggers(server);
    char list[4096] = "";
    static char16 joined[8192];
    size_t used = 0;
    for (int i = 1; i <= n; i++) {
        char key[32];
        snprintf(key, sizeof key, "Collection%d", i);
        const char *collection = setting(key);
        if (offsets) offsets[i - 1] = (uint32_t)used;
        utf8_to_u16(collection ? collection : "", joined + used, 8192 - used);
        used += u16_len(joined + used) + 1;
        strcat(list, numbered("Logger", i));
        strcat(list, ";");
    }
    if (names) utf8_to_u16(list, names, *namesSize + 1);
    *namesSize = (uint32_t)strlen(list);
    if (collections) memcpy(collections, joined, (used < *collectionsSize ? used : *collectionsSize) * 2);
    *collectionsSize = (uint32_t)used;
    return n;
}

/* ---- site notifications: pending per user in "notify", answers in "notify.Response" ---- */

static BOOL32 fail(char16 *error, uint32_t size, const char *message)
{
    if (error) utf8_to_u16(message, error, size + 1);
    return 0;
}

BOOL32 Site_Notification_Is_Available(const char *server, char16 *error, uint32_t errorSize)
{
    return kv_int("product", "NotificationServiceAvailable", 0) ? 1 : fail(error, errorSize, "The notification service is not available.");
}

BOOL32 Site_Notification_Send_Notification(const char *server, const char16 *user, const char16 *message, const char16 *url, uint32_t timeout, char16 *error, uint32_t errorSize)
{
    if (!Site_Notification_Is_Available(server, error, errorSize)) return 0;
    char value[4096];
    snprintf(value, sizeof value, "%ld|%u|%s|", (long)time(NULL), timeout, server);
    strncat(value, u16_to_utf8(message), sizeof value - strlen(value) - 2);
    strcat(value, "|");
    strncat(value, u16_to_utf8(url), sizeof value - strlen(value) - 1);
    kv_set("notify", u16_to_utf8(user), value);
    kv_del("notify.Response", u16_to_utf8(user));
    return 1;
}

/* TRUE with the user's answer once there is one; FALSE while waiting or after the timeout. */
BOOL32 Site_Notification_Check_For_Response(const char *server, const char16 *user, char16 *response, uint32_t responseSize, char16 *error, uint32_t errorSize)
{
    const char *name = u16_to_utf8(user);
    const char *pending = kv_get("notify", name);
    if (!pending) return fail(error, errorSize, "No notification was sent to this user.");
    const char *answer = kv_get("notify.Response", name);
    if (answer) {
        utf8_to_u16(answer, response, responseSize + 1);
        return 1;
    }
    long sent = 0;
    unsigned timeout = 0;
    sscanf(pending, "%ld|%u", &sent, &timeout);
    return fail(error, errorSize, time(NULL) > sent + (long)timeout ? "The notification timed out." : "No response yet.");
}

BOOL32 Site_Notification_Cancel_Notifications(const char16 *user)
{
    const char *name = u16_to_utf8(user);
    int had = kv_get("notify", name) != NULL;
    kv_del("notify", name);
    kv_del("notify.Response", name);
    return had;
}

BOOL32 Site_Notification_Send_Chat_Invitation(const char *server, const char16 *user, const char16 *offline, const char16 *url, char16 *error, uint32_t errorSize)
{
    if (!Site_Notification_Is_Available(server, error, errorSize)) return 0;
    char value[4096];
    snprintf(value, sizeof value, "%s|", server);
    strncat(value, u16_to_utf8(offline), sizeof value - strlen(value) - 2);
    strcat(value, "|");
    strncat(value, u16_to_utf8(url), sizeof value - strlen(value) - 1);
    kv_set("chat.Invitation", u16_to_utf8(user), value);
    return 1;
}

/* A shortcut is "S<number>", kept with its URL. */
BOOL32 Site_Notification_URL_To_Shortcut(const char16 *url, char *shortcut, uint32_t size, char16 *error, uint32_t errorSize)
{
    char name[32];
    int n = kv_int("counter", "shortcut", 0) + 1;
    kv_set_int("counter", "shortcut", n);
    snprintf(name, sizeof name, "S%d", n);
    kv_set("shortcut", name, u16_to_utf8(url));
    copy_str(shortcut, name, size + 1);
    return 1;
}

BOOL32 Site_Notification_Shortcut_To_URL(const char *shortcut, char16 *url, uint32_t *size, char16 *error, uint32_t errorSize)
{
    const char *value = kv_get("shortcut", shortcut);
    if (!value) return fail(error, errorSize, "Unknown shortcut.");
    static char16 wide[8192];
    utf8_to_u16(value, wide, 8192);
    if (url) utf8_to_u16(value, url, *size + 1);
    *size = (uint32_t)u16_len(wide);
    return 1;
}

/* ---- chat archives: one file a archive under $SCADA_HOME/chat, one entry a line,
 * "time<TAB>user<TAB>attachments<TAB>attachment names ('|')<TAB>text" with line breaks in the
 * text written as \n; attachments are kept beside it in <archive>.files ---- */

static const char *archive_path(const char *server, const char *dir, const char *db, int32_t type, const char *suffix)
{
    char name[1024], *o = name;
    snprintf(name, sizeof name, "%s_%s_%s_%d", server ? server : "", dir ? dir : "", db ? db : "", type);
    for (; *o; o++)
        if (!isalnum((unsigned char)*o) && *o != '_' && *o != '-') *o = '_';
    char path[1100];
    snprintf(path, sizeof path, "chat/%s%s", name, suffix);
    return home_path(path);
}

/* The field'th tab-separated field of an entry line (up to its end of line). */
static const char *entry_field(const char16 *entry, int field)
{
    char line[8192];
    copy_str(line, u16_to_utf8(entry), sizeof line);
    char *end = strchr(line, '\n');
    if (end) *end = 0;
    char *p = line;
    for (int i = 0; i < field && p; i++) {
        p = strchr(p, '\t');
        if (p) p++;
    }
    if (!p) return "";
    if (field < 4) {
        char *tab = strchr(p, '\t');
        if (tab) *tab = 0;
    }
    return keep(p);
}

static const char *attachment_path(const char *server, const char *dir, const char *db, int32_t type, const char *offset, int number, const char *name)
{
    char suffix[1200];
    snprintf(suffix, sizeof suffix, ".files/%s_%d_%s", offset, number, name);
    return archive_path(server, dir, db, type, suffix);
}

int64_t Store_Chat_Archive_Entry(const char *server, const char *dir, const char *db, int32_t type, const char16 *text, const char16 *user,
                                 int32_t count, const char16 *names, const uint64_t *sizes, const uint8_t *data, char16 *nameBuffer,
                                 uint32_t nameBufferSize, uint32_t *offsets, char16 *error, uint32_t errorSize)
{
    const char *path = archive_path(server, dir, db, type, ".txt");
    make_dirs(home_path("chat"));
    FILE *f = fopen(path, "a");
    if (!f) return fail(error, errorSize, "The chat archive cannot be written.") - 1;
    long offset = ftell(f);
    char list[4096], stored[4096] = "", number[32];
    copy_str(list, u16_to_utf8(names), sizeof list);
    snprintf(number, sizeof number, "%ld", offset);
    uint64_t at = 0;
    int n = 0;
    for (char *save = NULL, *name = strtok_r(list, ";|", &save); name && n < count; name = strtok_r(NULL, ";|", &save), n++) {
        const char *file = attachment_path(server, dir, db, type, number, n, name);
        make_dirs(archive_path(server, dir, db, type, ".files"));
        FILE *a = fopen(file, "wb");
        if (a) { fwrite(data + at, 1, sizes[n], a); fclose(a); }
        if (offsets) offsets[n] = (uint32_t)at;
        at += sizes[n];
        strcat(stored, n ? "|" : "");
        strncat(stored, name, sizeof stored - strlen(stored) - 1);
    }
    fprintf(f, "%ld\t%s\t%d\t%s\t", (long)time(NULL), u16_to_utf8(user), n, stored);
    for (const char *p = u16_to_utf8(text); *p; p++) {
        if (*p == '\n') fputs("\\n", f);
        else if (*p != '\r') fputc(*p, f);
    }
    fputc('\n', f);
    fclose(f);
    if (nameBuffer) utf8_to_u16(stored, nameBuffer, nameBufferSize);
    return offset;
}

/* Every entry line in a row, each followed by '\n', and where each starts (in characters). */
int32_t Read_Chat_Archive_Entries(const char *server, const char *dir, const char *db, int32_t type, char16 *text, uint32_t *size,
                                  uint32_t *offsets, char16 *error, uint32_t errorSize)
{
    char *all = read_file(archive_path(server, dir, db, type, ".txt"));
    if (!all) { fail(error, errorSize, "The chat archive is empty."); *size = 0; return 0; }
    static char16 wide[1 << 18];
    utf8_to_u16(all, wide, sizeof wide / 2);
    free(all);
    size_t len = u16_len(wide);
    int n = 0;
    for (size_t i = 0; i < len; i++)
        if (i == 0 || wide[i - 1] == '\n') {
            if (offsets) offsets[n] = (uint32_t)i;
            n++;
        }
    if (text) memcpy(text, wide, (len < *size ? len : *size) * 2);
    *size = (uint32_t)len;
    return n;
}

int32_t Get_Chat_Archive_Entry_Time(const char16 *entry) { return atoi(entry_field(entry, 0)); }

const char16 *Get_Chat_Archive_Entry_Text(const char16 *entry)
{
    static char16 text[8192];
    char plain[8192], *o = plain;
    for (const char *p = entry_field(entry, 4); *p && o < plain + sizeof plain - 1; p++) {
        if (p[0] == '\\' && p[1] == 'n') { *o++ = '\n'; p++; }
        else *o++ = *p;
    }
    *o = 0;
    utf8_to_u16(plain, text, 8192);
    return text;
}

BOOL32 Get_Chat_Archive_Entry_User(const char16 *entry, char16 *user, uint64_t *size)
{
    utf8_to_u16(entry_field(entry, 1), user, (size_t)*size);
    return user[0] != 0;
}

int32_t Get_Chat_Archive_Entry_Number_of_Attachments(const char16 *entry) { return atoi(entry_field(entry, 2)); }

/* The file an entry's attachment is kept in; the entry is found by its text in the archive. */
BOOL32 Get_Chat_Archive_Entry_Attchament_FileName(const char *server, const char *dir, const char *db, const char16 *entry, int32_t type,
                                                   int32_t number, char16 *path, uint32_t *size)
{
    char *all = read_file(archive_path(server, dir, db, type, ".txt"));
    char line[8192], names[4096], offset[32];
    copy_str(line, u16_to_utf8(entry), sizeof line);
    char *end = strchr(line, '\n');
    if (end) *end = 0;
    char *found = all ? strstr(all, line) : NULL;
    snprintf(offset, sizeof offset, "%ld", found ? (long)(found - all) : -1L);
    free(all);
    copy_str(names, entry_field(entry, 3), sizeof names);
    char *name = strtok(names, "|");
    for (int i = 0; i < number && name; i++) name = strtok(NULL, "|");
    if (!found || !name) return 0;
    const char *file = attachment_path(server, dir, db, type, offset, number, name);
    utf8_to_u16(file, path, *size + 1);
    *size = (uint32_t)strlen(file);
    return 1;
}

/* How long the path of an attachment of this name and number is, once stored. */
BOOL32 Get_Store_Chat_Archive_Entry_Attchament_FileNameLength(const char *server, const char *dir, const char *db, int32_t type,
                                                               int32_t number, const char16 *name, uint32_t *size)
{
    FILE *f = fopen(archive_path(server, dir, db, type, ".txt"), "a");
    char offset[32];
    snprintf(offset, sizeof offset, "%ld", f ? ftell(f) : 0L);
    if (f) fclose(f);
    *size = (uint32_t)strlen(attachment_path(server, dir, db, type, offset, number, u16_to_utf8(name)));
    return 1;
}

BOOL32 Chat_Archive_Get_User_Last_Read_Time(const char *server, const char *dir, const char *db, int32_t type, const char16 *user,
                                            int32_t *when, char16 *error, uint32_t errorSize)
{
    char key[2048];
    snprintf(key, sizeof key, "%s|%s", archive_path(server, dir, db, type, ""), u16_to_utf8(user));
    const char *v = kv_get("chat.LastRead", key);
    if (!v) return fail(error, errorSize, "The user has not read this archive.");
    *when = atoi(v);
    return 1;
}

BOOL32 Chat_Archive_Set_User_Last_Read_Time(const char *server, const char *dir, const char *db, int32_t type, const char16 *user,
                                            int32_t when, char16 *error, uint32_t errorSize)
{
    char key[2048];
    snprintf(key, sizeof key, "%s|%s", archive_path(server, dir, db, type, ""), u16_to_utf8(user));
    kv_set_int("chat.LastRead", key, when);
    return 1;
}

/* ---- replay store: a log file named in the server slot, one record a line "@time|A,1=v|..."
 * and text sections "=Name" followed by their lines ---- */

typedef struct { int count; int32_t time[4096]; char *record[4096]; char *text; } replay_log;

static int load_log(const char *path, replay_log *log)
{
    memset(log, 0, sizeof *log);
    log->text = read_file(norm_path(path));
    if (!log->text) return 0;
    char *save = NULL;
    for (char *line = strtok_r(log->text, "\r\n", &save); line && log->count < 4096; line = strtok_r(NULL, "\r\n", &save))
        if (line[0] == '@') {
            log->time[log->count] = atoi(line + 1);
            log->record[log->count++] = line;
        }
    return 1;
}

static const char *log_section(const char *path, const char *name)
{
    char *all = read_file(norm_path(path));
    static char out[8192];
    out[0] = 0;
    int in = 0;
    for (char *save = NULL, *line = all ? strtok_r(all, "\r\n", &save) : NULL; line; line = strtok_r(NULL, "\r\n", &save)) {
        if (line[0] == '=' || line[0] == '@') { in = line[0] == '=' && (!name || !strcmp(line + 1, name)); continue; }
        if (in && line[0] != '#') {
            strncat(out, line, sizeof out - strlen(out) - 3);
            strcat(out, "\r\n");
        }
    }
    free(all);
    return out;
}

/* The value of a channel in a record, NaN when the record lacks it. */
static float record_value(const char *record, const char *channel)
{
    char key[140];
    snprintf(key, sizeof key, "|%s=", channel);
    const char *p = strstr(record, key);
    return p ? (float)atof(p + strlen(key)) : __builtin_nanf("");
}

/* The channels of a list such as "A,1,2,B,1" as "A,1", "A,2", "B,1". */
static int list_channels(const char *list, char ids[][64], int max)
{
    char copy[4096], source[32] = "";
    int n = 0;
    copy_str(copy, list, sizeof copy);
    for (char *save = NULL, *tok = strtok_r(copy, ",", &save); tok && n < max; tok = strtok_r(NULL, ",", &save)) {
        if (isalpha((unsigned char)tok[0])) copy_str(source, tok, sizeof source);
        else if (isdigit((unsigned char)tok[0])) snprintf(ids[n++], 64, "%s,%d", source, atoi(tok));
    }
    return n;
}

static int in_window(const replay_log *log, int i, BOOL32 bStart, const time_et *start, BOOL32 bStop, const time_et *stop)
{
    return (!bStart || log->time[i] >= start->time) && (!bStop || log->time[i] <= stop->time);
}

BOOL32 Store_Get_Info(int32_t connection, const char *server, BOOL32 bStart, time_et *start, BOOL32 bStop, time_et *stop,
                      uint32_t *logs, uint32_t *textSize, BOOL32 *live)
{
    replay_log log;
    if (!load_log(server, &log)) return 0;
    uint32_t n = 0;
    int first = -1, last = -1;
    for (int i = 0; i < log.count; i++)
        if (in_window(&log, i, bStart, start, bStop, stop)) { n++; if (first < 0) first = i; last = i; }
    if (!bStart && first >= 0) *start = (time_et){ log.time[first], 0, 0 };
    if (!bStop && last >= 0) *stop = (time_et){ log.time[last], 0, 0 };
    *logs = n;
    *textSize = (uint32_t)strlen(log_section(server, NULL));
    *live = kv_int("store.Live", norm_path(server), 0);
    free(log.text);
    return 1;
}

BOOL32 Store_Get_TextSection(int32_t connection, const char *server, const char *section, char *text, uint32_t *size)
{
    const char *value = log_section(server, section);
    copy_str(text, value, *size + 1);
    *size = (uint32_t)strlen(value);
    return value[0] != 0;
}

/* Up to *noLogs records (all when 0) of the window, values row by row. */
BOOL32 Store_Get_Channel_Series(int32_t connection, const char *server, BOOL32 bStart, time_et *start, BOOL32 bStop, time_et *stop,
                                const char *list, uint32_t *noLogs, time_et *times, float *values, char *text, uint32_t *textSize, BOOL32 *live)
{
    replay_log log;
    static char ids[256][64];
    if (!load_log(server, &log)) return 0;
    int channels = list_channels(list, ids, 256);
    uint32_t n = 0, max = *noLogs;
    for (int i = 0; i < log.count && (!max || n < max); i++) {
        if (!in_window(&log, i, bStart, start, bStop, stop)) continue;
        times[n] = (time_et){ log.time[i], 0, 0 };
        for (int c = 0; c < channels; c++) values[n * channels + c] = record_value(log.record[i], ids[c]);
        n++;
    }
    *noLogs = n;
    copy_str(text, "", *textSize + 1);
    *textSize = 0;
    *live = kv_int("store.Live", norm_path(server), 0);
    free(log.text);
    return 1;
}

typedef struct { float open, close, min, max; } fvalue_open_close;
typedef struct { time_et open, close; } time_et_open_close;

/* The window's records in at most `resolution` groups, each with its open, close, min and max. */
BOOL32 Store_Get_GraphFiltered_Channel_Series(int32_t connection, const char *server, BOOL32 bStart, time_et *start, BOOL32 bStop, time_et *stop,
                                              const char *list, uint32_t resolution, uint32_t *noLogs, time_et_open_close *times,
                                              fvalue_open_close *values, char *text, uint32_t *textSize, BOOL32 *live, time_et *updated)
{
    replay_log log;
    static char ids[256][64];
    static int picked[4096];
    if (!load_log(server, &log)) return 0;
    int channels = list_channels(list, ids, 256), count = 0;
    for (int i = 0; i < log.count; i++)
        if (in_window(&log, i, bStart, start, bStop, stop)) picked[count++] = i;
    uint32_t groups = resolution && (uint32_t)count > resolution ? resolution : (uint32_t)count;
    for (uint32_t g = 0; g < groups; g++) {
        int from = (int)((uint64_t)g * count / groups), to = (int)((uint64_t)(g + 1) * count / groups) - 1;
        times[g] = (time_et_open_close){ { log.time[picked[from]], 0, 0 }, { log.time[picked[to]], 0, 0 } };
        for (int c = 0; c < channels; c++) {
            fvalue_open_close *v = &values[g * channels + c];
            v->open = record_value(log.record[picked[from]], ids[c]);
            v->close = record_value(log.record[picked[to]], ids[c]);
            v->min = v->max = v->open;
            for (int i = from; i <= to; i++) {
                float x = record_value(log.record[picked[i]], ids[c]);
                if (x < v->min) v->min = x;
                if (x > v->max) v->max = x;
            }
        }
    }
    *noLogs = groups;
    copy_str(text, "", *textSize + 1);
    *textSize = 0;
    *live = kv_int("store.Live", norm_path(server), 0);
    if (updated) *updated = (time_et){ count ? log.time[picked[count - 1]] : 0, 0, 0 };
    free(log.text);
    return 1;
}

static int32_t log_edge(const char *host, int last)
{
    replay_log log;
    int32_t t = 0;
    if (load_log(host, &log) && log.count) t = log.time[last ? log.count - 1 : 0];
    free(log.text);
    return t;
}

int32_t Store_Get_First_Time(const char *host) { return log_edge(host, 0); }
int32_t Store_Get_Last_Time(const char *host) { return log_edge(host, 1); }
BOOL32 Store_Disconnect(int32_t connection, const char *host) { return 1; }

BOOL32 Store_Get_System_Time(int32_t connection, const char *host, time_et *now)
{
    *now = (time_et){ (int32_t)time(NULL), 0, 0 };
    return 1;
}

int32_t Store_Get_System_Time_And_TimeZone_Info(int32_t connection, const char *host, time_et *now, TIME_ZONE_INFORMATION *zone)
{
    return time_and_zone(now, zone);
}

/* ---- data export options: the .mec file holds the record as it is given ---- */

#define IBMR_CONFIG_SIZE 14984

int32_t Read_Export_Options(const char *file, void *config)
{
    FILE *f = fopen(norm_path(file), "rb");
    if (!f) return 0;
    size_t n = fread(config, 1, IBMR_CONFIG_SIZE, f);
    fclose(f);
    return n == IBMR_CONFIG_SIZE ? 1 : 0;
}

int32_t Write_Export_Options(const char *file, const void *config, int32_t size)
{
    FILE *f = fopen(norm_path(file), "wb");
    if (!f) return 0;
    size_t n = fwrite(config, 1, (size_t)size, f);
    fclose(f);
    return n == (size_t)size;
}
