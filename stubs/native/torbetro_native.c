/* Stand-in for the SCADA product's torbetro_native.dll: a plain store over $SCADA_HOME
 * (store.h), sharing its state with the ms_scada_native stand-in. */
#include "store.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

BOOL32 Site_Get_Chat_Allowed(const char *site) { return kv_int("site.ChatAllowed", norm_path(site), 0); }

BOOL32 Site_Set_Chat_Allowed(const char *site, BOOL32 allowed)
{
    kv_set_int("site.ChatAllowed", norm_path(site), allowed != 0);
    return 1;
}

/* A site's folder: the one stored for it (setting or state "site.Folder.<site>"), else the site's
 * own path. */
BOOL32 Site_Get_Folder(const char *site, uint32_t *size, char *folder, char16 *error, uint32_t errorSize)
{
    const char *v = kv_get("site.Folder", norm_path(site));
    copy_str(folder, v ? v : norm_path(site), *size + 1);
    *size = (uint32_t)strlen(folder);
    return 1;
}

/* ---- text substitution: %NAME% takes the setting Substitute.NAME; %SERVER%, %PRODUCT% and
 * %ROOT% are the server, the product name and the product root ---- */

static const char *token_value(const char *server, const char *name)
{
    if (!strcmp(name, "SERVER")) return server;
    if (!strcmp(name, "PRODUCT")) return setting("ProductName");
    if (!strcmp(name, "ROOT")) {
        const char *root = setting("ProductRoot");
        return root && root[0] != '/' ? home_path(root) : root;
    }
    return kv_get("Substitute", name);
}

static void substitute(const char *server, char *out, const char *source, int32_t size)
{
    char buf[8192];
    size_t o = 0;
    for (const char *p = source ? source : ""; *p && o < sizeof buf - 1;) {
        const char *end = *p == '%' ? strchr(p + 1, '%') : NULL;
        if (end && end > p + 1) {
            char name[256];
            copy_str(name, p + 1, (size_t)(end - p) < sizeof name ? (size_t)(end - p) : sizeof name);
            const char *value = token_value(server, name);
            if (value) {
                size_t n = strlen(value);
                if (o + n >= sizeof buf) n = sizeof buf - 1 - o;
                memcpy(buf + o, value, n);
                o += n;
                p = end + 1;
                continue;
            }
        }
        buf[o++] = *p++;
    }
    buf[o] = 0;
    copy_str(out, buf, size);
}

void Substitute_Text(const char *server, char *out, const char *source, int32_t size) { substitute(server, out, source, size); }

/* Each ';'-separated item is substituted on its own. */
void Substitute_Delimited_Text(const char *server, char *out, const char *source, int32_t size)
{
    char copy[8192], item[8192], buf[8192] = "";
    copy_str(copy, source, sizeof copy);
    char *p = copy;
    for (char *next; p; p = next) {
        next = strchr(p, ';');
        if (next) *next++ = 0;
        substitute(server, item, p, sizeof item);
        strncat(buf, item, sizeof buf - strlen(buf) - 2);
        if (next) strcat(buf, ";");
    }
    copy_str(out, buf, size);
}

/* As Substitute_Text, with the path's separators made one kind. */
void Substitute_Text_Path(const char *server, char *out, const char *source, int32_t size)
{
    char buf[8192];
    substitute(server, buf, source, sizeof buf);
    copy_str(out, norm_path(buf), size);
}

/* ---- system requests, per host ---- */


int32_t Enable_System(const char *host) { kv_set_int("system.Enabled", host, 1); return 1; }
int32_t Disable_System(const char *host) { kv_set_int("system.Enabled", host, 0); return 1; }
int32_t Get_System_Status(const char *host) { return kv_int("system.Enabled", host, 0); }
int32_t System_Opened(const char *host) { return kv_int("system.Opened", host, 0); }

int32_t Get_System_Time(const char *host, time_et *now)
{
    now->time = (int32_t)time(NULL);
    now->ms = now->us = 0;
    return 1;
}

int32_t Get_System_Time_And_TimeZone_Info(const char *host, time_et *now, TIME_ZONE_INFORMATION *zone) { return time_and_zone(now, zone); }

/* The setting or state "system.ConnectionType.<host>": 0 none, 1 pipe, 2 socket, 3 store, 4 web. */
int32_t Get_Connection_Type(const char *host) { return kv_int("system.ConnectionType", host, 0); }

int32_t Is_Local_Server(const char *host)
{
    char name[256] = "";
    gethostname(name, sizeof name);
    return !host || !*host || !strcmp(host, ".") || !strcmp(host, "localhost") || !strcmp(host, "127.0.0.1") || !strcasecmp(host, name);
}

/* A path on this machine, not a share (\\server\...). */
int32_t Is_Local_Path(const char *path)
{
    return path && !((path[0] == '\\' || path[0] == '/') && (path[1] == '\\' || path[1] == '/'));
}
