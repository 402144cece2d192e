/* Stand-in for the SCADA product's native API: the shared state behind both libraries.
 * Settings are read from $SCADA_HOME/settings.txt (lines "Key=Value"); values that the API
 * sets are kept in $SCADA_HOME/state.txt (lines "section<TAB>key<TAB>value", escaped), so that
 * separate processes see the same state. A value not in state.txt falls back to the setting
 * "section.key". */
#ifndef SCADA_STORE_H
#define SCADA_STORE_H
#include <stdint.h>
#include <stddef.h>

typedef uint16_t char16;
typedef int32_t BOOL32;

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;
typedef struct { int32_t time; int16_t ms; int16_t us; } time_et;
typedef struct { int32_t Bias; char16 StandardName[32]; SYSTEMTIME StandardDate; int32_t StandardBias;
                 char16 DaylightName[32]; SYSTEMTIME DaylightDate; int32_t DaylightBias; } TIME_ZONE_INFORMATION;

const char *home_path(const char *name);
char *read_file(const char *path);      /* the whole file, to free; NULL when missing */
const char *setting(const char *key);
const char *kv_get(const char *section, const char *key);
void kv_set(const char *section, const char *key, const char *value);
void kv_del(const char *section, const char *key);
/* Calls fn for each key of a section, in the order the keys were first stored. */
void kv_each(const char *section, void (*fn)(const char *key, const char *value, void *arg), void *arg);
int kv_int(const char *section, const char *key, int fallback);
void kv_set_int(const char *section, const char *key, int value);

const char *norm_path(const char *path);
const char *keep(const char *s);               /* copies s into static storage that stays valid */
const char *u16_to_utf8(const char16 *s);
void utf8_to_u16(const char *s, char16 *out, size_t cap);
size_t u16_len(const char16 *s);
void copy_str(char *out, const char *s, size_t cap);
int make_dirs(const char *path);
/* The time now, and this machine's time zone (bias in minutes, UTC = local + bias). */
int32_t time_and_zone(time_et *now, TIME_ZONE_INFORMATION *zone);

/* Data files of SCADA_HOME with one record a line and fields split by '|' ('#' lines are kept
 * as comments). */
#define TABLE_ROWS 512
#define TABLE_FIELDS 12
typedef struct { int count; char *field[TABLE_ROWS][TABLE_FIELDS]; int fields[TABLE_ROWS]; char *text; } table;
void table_load(const char *name, table *t);
void table_save(const char *name, const table *t);
void table_free(table *t);
int table_find(const table *t, const char *key);
const char *table_get(const table *t, int row, int field);
void table_set(table *t, int row, int field, const char *value);
#endif
