/* Stand-in for the SCADA product's torbetro_native.dll: a plain store over $SCADA_HOME
 * (store.h), sharing its state with the ms_scada_native stand-in. */
#include "store.h"
#include <string.h>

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
