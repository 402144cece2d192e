/* Stand-in for the SCADA product's native API: the file-backed state shared by both libraries
 * (see store.h). */
#define _GNU_SOURCE
#include "store.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>
#include <sys/stat.h>
#include <sys/file.h>
#include <time.h>

#define RING 32
static char ring[RING][8192];
static int ring_next;

const char *keep(const char *s)
{
    if (!s) return NULL;
    char *slot = ring[ring_next++ % RING];
    copy_str(slot, s, sizeof ring[0]);
    return slot;
}

void copy_str(char *out, const char *s, size_t cap)
{
    if (!out || cap == 0) return;
    size_t n = s ? strlen(s) : 0;
    if (n >= cap) n = cap - 1;
    if (n) memcpy(out, s, n);
    out[n] = 0;
}

const char *home_path(const char *name)
{
    const char *home = getenv("SCADA_HOME");
    static char buf[4096];
    snprintf(buf, sizeof buf, "%s/%s", home && *home ? home : ".", name);
    return keep(buf);
}

char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = 0;
    fclose(f);
    return buf;
}

const char *setting(const char *key)
{
    char *text = read_file(home_path("settings.txt"));
    const char *found = NULL;
    size_t klen = strlen(key);
    for (char *line = text ? strtok(text, "\r\n") : NULL; line; line = strtok(NULL, "\r\n"))
        if (strncmp(line, key, klen) == 0 && line[klen] == '=') found = keep(line + klen + 1);  /* the last one counts */
    free(text);
    return found;
}

/* state.txt: one entry a line, fields split by tabs; \, tab and line breaks in a field escaped. */
static void escape(FILE *f, const char *s)
{
    for (; *s; s++) {
        if (*s == '\\') fputs("\\\\", f);
        else if (*s == '\t') fputs("\\t", f);
        else if (*s == '\n') fputs("\\n", f);
        else if (*s == '\r') fputs("\\r", f);
        else fputc(*s, f);
    }
}

static void unescape(char *s)
{
    char *o = s;
    for (; *s; s++) {
        if (*s == '\\' && s[1]) {
            s++;
            *o++ = *s == 't' ? '\t' : *s == 'n' ? '\n' : *s == 'r' ? '\r' : *s;
        } else *o++ = *s;
    }
    *o = 0;
}

typedef struct { char *section, *key, *value; } entry;

static entry *load(int *count, char **text)
{
    *text = read_file(home_path("state.txt"));
    int cap = 64, n = 0;
    entry *list = malloc(cap * sizeof *list);
    char *save = NULL;
    for (char *line = *text ? strtok_r(*text, "\n", &save) : NULL; line; line = strtok_r(NULL, "\n", &save)) {
        char *t1 = strchr(line, '\t'), *t2 = t1 ? strchr(t1 + 1, '\t') : NULL;
        if (!t2) continue;
        *t1 = *t2 = 0;
        unescape(line); unescape(t1 + 1); unescape(t2 + 1);
        if (n == cap) list = realloc(list, (cap *= 2) * sizeof *list);
        list[n++] = (entry){ line, t1 + 1, t2 + 1 };
    }
    *count = n;
    return list;
}

const char *kv_get(const char *section, const char *key)
{
    int n; char *text;
    entry *list = load(&n, &text);
    const char *found = NULL;
    for (int i = 0; i < n; i++)
        if (!strcmp(list[i].section, section) && !strcmp(list[i].key, key)) found = keep(list[i].value);
    free(list); free(text);
    if (!found) {
        char name[4096];
        snprintf(name, sizeof name, "%s.%s", section, key);
        found = setting(name);
    }
    return found;
}

static void store(const char *section, const char *key, const char *value)
{
    const char *path = home_path("state.txt");
    FILE *lock = fopen(home_path("state.lock"), "w");
    if (lock) flock(fileno(lock), LOCK_EX);
    int n; char *text;
    entry *list = load(&n, &text);
    int done = 0;
    char tmp[4200];
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (f) {
        for (int i = 0; i < n; i++) {
            const char *v = list[i].value;
            if (!strcmp(list[i].section, section) && !strcmp(list[i].key, key)) {
                if (done || !value) continue;
                v = value; done = 1;
            }
            escape(f, list[i].section); fputc('\t', f); escape(f, list[i].key); fputc('\t', f); escape(f, v); fputc('\n', f);
        }
        if (!done && value) { escape(f, section); fputc('\t', f); escape(f, key); fputc('\t', f); escape(f, value); fputc('\n', f); }
        fclose(f);
        rename(tmp, path);
    }
    free(list); free(text);
    if (lock) fclose(lock);
}

void kv_set(const char *section, const char *key, const char *value) { store(section, key, value ? value : ""); }
void kv_del(const char *section, const char *key) { store(section, key, NULL); }

void kv_each(const char *section, void (*fn)(const char *, const char *, void *), void *arg)
{
    int n; char *text;
    entry *list = load(&n, &text);
    for (int i = 0; i < n; i++)
        if (!strcmp(list[i].section, section)) fn(list[i].key, list[i].value, arg);
    free(list); free(text);
}

int kv_int(const char *section, const char *key, int fallback)
{
    const char *v = kv_get(section, key);
    return v && *v ? atoi(v) : fallback;
}

void kv_set_int(const char *section, const char *key, int value)
{
    char buf[32];
    snprintf(buf, sizeof buf, "%d", value);
    kv_set(section, key, buf);
}

/* Folder keys: '\' and '/' both separate, repeats and a trailing separator go. */
const char *norm_path(const char *path)
{
    char buf[4096];
    size_t o = 0;
    for (const char *p = path ? path : ""; *p && o < sizeof buf - 1; p++) {
        char c = *p == '\\' ? '/' : *p;
        if (c == '/' && o > 0 && buf[o - 1] == '/') continue;
        buf[o++] = c;
    }
    while (o > 1 && buf[o - 1] == '/') o--;
    buf[o] = 0;
    return keep(buf);
}

int make_dirs(const char *path)
{
    char buf[4096];
    copy_str(buf, norm_path(path), sizeof buf);
    for (char *p = buf + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(buf, 0755); *p = '/'; }
    return mkdir(buf, 0755) == 0 || errno == EEXIST;
}

size_t u16_len(const char16 *s) { size_t n = 0; while (s && s[n]) n++; return n; }

const char *u16_to_utf8(const char16 *s)
{
    char buf[8192];
    size_t o = 0;
    for (; s && *s && o < sizeof buf - 4; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00); s++; }
        if (c < 0x80) buf[o++] = c;
        else if (c < 0x800) { buf[o++] = 0xC0 | c >> 6; buf[o++] = 0x80 | (c & 63); }
        else if (c < 0x10000) { buf[o++] = 0xE0 | c >> 12; buf[o++] = 0x80 | (c >> 6 & 63); buf[o++] = 0x80 | (c & 63); }
        else { buf[o++] = 0xF0 | c >> 18; buf[o++] = 0x80 | (c >> 12 & 63); buf[o++] = 0x80 | (c >> 6 & 63); buf[o++] = 0x80 | (c & 63); }
    }
    buf[o] = 0;
    return keep(buf);
}

void utf8_to_u16(const char *s, char16 *out, size_t cap)
{
    if (!out || cap == 0) return;
    size_t o = 0;
    const unsigned char *p = (const unsigned char *)(s ? s : "");
    while (*p && o < cap - 1) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = (c & 7) << 18; c |= (*p++ & 63) << 12; c |= (*p++ & 63) << 6; c |= *p++ & 63; }
        else if (c >= 0xE0) { c = (c & 15) << 12; c |= (*p++ & 63) << 6; c |= *p++ & 63; }
        else if (c >= 0xC0) { c = (c & 31) << 6; c |= *p++ & 63; }
        if (c >= 0x10000) {
            if (o + 2 >= cap) break;
            c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 1023);
        } else out[o++] = c;
    }
    out[o] = 0;
}

/* ---- data files ---- */

void table_load(const char *name, table *t)
{
    memset(t, 0, sizeof *t);
    t->text = read_file(home_path(name));
    char *save = NULL;
    for (char *line = t->text ? strtok_r(t->text, "\r\n", &save) : NULL; line && t->count < TABLE_ROWS; line = strtok_r(NULL, "\r\n", &save)) {
        if (line[0] == '#') continue;
        int n = 0;
        for (char *f = line; f && n < TABLE_FIELDS; n++) {
            t->field[t->count][n] = f;
            f = strchr(f, '|');
            if (f) *f++ = 0;
        }
        t->fields[t->count++] = n;
    }
}

void table_save(const char *name, const table *t)
{
    FILE *f = fopen(home_path(name), "w");
    if (!f) return;
    for (int r = 0; r < t->count; r++) {
        for (int c = 0; c < t->fields[r]; c++) fprintf(f, c ? "|%s" : "%s", t->field[r][c]);
        fputc('\n', f);
    }
    fclose(f);
}

/* Values set with table_set stay allocated: the stand-in's calls are few and short. */
void table_free(table *t) { free(t->text); }

int table_find(const table *t, const char *key)
{
    for (int r = 0; r < t->count; r++)
        if (!strcmp(t->field[r][0], key)) return r;
    return -1;
}

const char *table_get(const table *t, int row, int field)
{
    return row >= 0 && field < t->fields[row] ? t->field[row][field] : "";
}

void table_set(table *t, int row, int field, const char *value)
{
    while (t->fields[row] <= field) t->field[row][t->fields[row]++] = strdup("");
    t->field[row][field] = strdup(value);
}

/* Exported by both libraries: whether the product's service runs on a host or data source
 * (the setting or state "service.Installed.<host>"). */
int32_t Is_Service_Installed(const char *host) { return kv_int("service.Installed", host ? host : "", 0); }

int32_t time_and_zone(time_et *now, TIME_ZONE_INFORMATION *zone)
{
    time_t t = time(NULL);
    struct tm local;
    localtime_r(&t, &local);
    *now = (time_et){ (int32_t)t, 0, 0 };
    memset(zone, 0, sizeof *zone);
    zone->Bias = (int32_t)(-local.tm_gmtoff / 60);
    utf8_to_u16(tzname[0], zone->StandardName, 32);
    utf8_to_u16(tzname[1], zone->DaylightName, 32);
    return 1;
}
