/*
 * Stand-in for Windows' Fusion.dll (the assembly cache API) on Mono/Linux.
 * Answers the three calls that 001 makes - CreateAssemblyNameObject, CreateAssemblyEnum and
 * IAssemblyName.GetDisplayName - by listing Mono's cache layout
 * <gacroot>/<Name>/<Version>_<Culture>_<Token>/, where the cache roots are
 * <prefix>/lib/mono/gac for each prefix in MONO_GAC_PREFIX, then /usr/lib/mono/gac.
 * Built with gcc into libfusion.so and mapped with <dllmap> in the program's App.config.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK 0
#define S_FALSE 1
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define E_INSUFFICIENT_BUFFER ((HRESULT)0x8007007A)
#define ASM_DISPLAYF_VERSION 0x1
#define ASM_DISPLAYF_CULTURE 0x2
#define ASM_DISPLAYF_PUBLIC_KEY_TOKEN 0x4

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IAssemblyName = {0xCD193BC0, 0xB4BC, 0x11D2, {0x98, 0x33, 0x00, 0xC0, 0x4F, 0xC3, 0x1D, 0x2E}};
static const GUID IID_IAssemblyEnum = {0x21B8916C, 0xF28E, 0x11D2, {0xA4, 0x73, 0x00, 0xC0, 0x4F, 0x8E, 0xF4, 0x48}};

/* A COM object: its first field points at its vtable. */
typedef struct Object { void **vtbl; int refs; const GUID *iid; } Object;
typedef struct { Object com; char *name, *version, *culture, *token; } Name;
typedef struct { Object com; char **entries; int count, next; } Enum;

static HRESULT QueryInterface(Object *self, const GUID *iid, void **out)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, self->iid, sizeof(GUID))) {
        *out = NULL;
        return E_NOINTERFACE;
    }
    self->refs++;
    *out = self;
    return S_OK;
}

static uint32_t AddRef(Object *self) { return ++self->refs; }

static uint32_t ReleaseName(Name *self)
{
    if (--self->com.refs) return self->com.refs;
    free(self->name); free(self->version); free(self->culture); free(self->token); free(self);
    return 0;
}

static uint32_t ReleaseEnum(Enum *self)
{
    if (--self->com.refs) return self->com.refs;
    for (int i = 0; i < self->count; i++) free(self->entries[i]);
    free(self->entries); free(self);
    return 0;
}

static HRESULT NotImplemented(void) { return E_NOTIMPL; }

/* Appends UTF-8 text as UTF-16 (characters of the basic plane) when there is room. */
static int Append(uint16_t *buffer, int at, int capacity, const char *text)
{
    const unsigned char *s = (const unsigned char *)text;
    while (*s) {
        uint16_t c = *s++;
        if (c >= 0xE0) { c = (c & 0x0F) << 12 | (s[0] & 0x3F) << 6 | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0) { c = (c & 0x1F) << 6 | (*s++ & 0x3F); }
        if (buffer && at < capacity) buffer[at] = c;
        at++;
    }
    return at;
}

/* "Name, Version=v, Culture=c, PublicKeyToken=t", each part when known and asked for. */
static HRESULT GetDisplayName(Name *self, uint16_t *buffer, int *capacity, uint32_t flags)
{
    int n = Append(buffer, 0, *capacity, self->name);
    if ((flags & ASM_DISPLAYF_VERSION) && self->version)
        n = Append(buffer, Append(buffer, n, *capacity, ", Version="), *capacity, self->version);
    if ((flags & ASM_DISPLAYF_CULTURE) && self->culture)
        n = Append(buffer, Append(buffer, n, *capacity, ", Culture="), *capacity, self->culture);
    if ((flags & ASM_DISPLAYF_PUBLIC_KEY_TOKEN) && self->token)
        n = Append(buffer, Append(buffer, n, *capacity, ", PublicKeyToken="), *capacity, self->token);
    int needed = n + 1;
    if (!buffer || *capacity < needed) {
        *capacity = needed;
        return E_INSUFFICIENT_BUFFER;
    }
    buffer[n] = 0;
    *capacity = needed;
    return S_OK;
}

static void *NameVtbl[] = {
    QueryInterface, AddRef, ReleaseName,
    NotImplemented, NotImplemented, NotImplemented,  /* SetProperty, GetProperty, Finalize */
    GetDisplayName,
    NotImplemented, NotImplemented, NotImplemented,  /* BindToObject, GetName, GetVersion */
    NotImplemented, NotImplemented                   /* IsEqual, Clone */
};

static Name *NewName(const char *name, const char *version, const char *culture, const char *token)
{
    Name *self = calloc(1, sizeof(Name));
    if (!self) return NULL;
    self->com.vtbl = NameVtbl;
    self->com.refs = 1;
    self->com.iid = &IID_IAssemblyName;
    self->name = strdup(name);
    self->version = version ? strdup(version) : NULL;
    self->culture = culture ? strdup(*culture ? culture : "neutral") : NULL;
    self->token = token ? strdup(token) : NULL;
    return self;
}

/* Takes the simple name, the text before the first comma, trimmed. */
HRESULT CreateAssemblyNameObject(Name **out, const char *assemblyName, uint32_t flags, void *reserved)
{
    if (!out || !assemblyName) return E_INVALIDARG;
    while (*assemblyName == ' ') assemblyName++;
    size_t length = strcspn(assemblyName, ",");
    while (length && assemblyName[length - 1] == ' ') length--;
    char *simple = strndup(assemblyName, length);
    *out = simple ? NewName(simple, NULL, NULL, NULL) : NULL;
    free(simple);
    return *out ? S_OK : E_OUTOFMEMORY;
}

/* The next cache entry as a name object, or S_FALSE after the last one. */
static HRESULT GetNextAssembly(Enum *self, void *reserved, Name **out, uint32_t flags)
{
    *out = NULL;
    if (self->next >= self->count) return S_FALSE;
    /* An entry is "Name/Version_Culture_Token". */
    char *entry = strdup(self->entries[self->next++]);
    char *version = strchr(entry, '/');
    *version++ = 0;
    char *culture = strchr(version, '_');
    *culture++ = 0;
    char *token = strchr(culture, '_');
    *token++ = 0;
    *out = NewName(entry, version, culture, token);
    free(entry);
    return *out ? S_OK : E_OUTOFMEMORY;
}

static void *EnumVtbl[] = {
    QueryInterface, AddRef, ReleaseEnum,
    GetNextAssembly,
    NotImplemented, NotImplemented                   /* Reset, Clone */
};

/* Adds every <root>/<name>/<Version>_<Culture>_<Token> directory to the list. */
static void AddEntries(Enum *self, const char *root, const char *name)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/%s", root, name);
    DIR *dir = opendir(path);
    if (!dir) return;
    struct dirent *item;
    while ((item = readdir(dir))) {
        char *first = strchr(item->d_name, '_');
        if (item->d_name[0] == '.' || !first || !strchr(first + 1, '_')) continue;
        char **grown = realloc(self->entries, (self->count + 1) * sizeof(char *));
        if (!grown) break;
        self->entries = grown;
        snprintf(path, sizeof path, "%s/%s", name, item->d_name);
        self->entries[self->count++] = strdup(path);
    }
    closedir(dir);
}

/* Lists the cache entries of the name's simple name; only the cache (ASM_CACHE_GAC) is known. */
HRESULT CreateAssemblyEnum(Enum **out, void *unknownReserved, Name *name, uint32_t flags, void *reserved)
{
    if (!out || !name || name->com.vtbl != NameVtbl) return E_INVALIDARG;
    Enum *self = calloc(1, sizeof(Enum));
    if (!self) return E_OUTOFMEMORY;
    self->com.vtbl = EnumVtbl;
    self->com.refs = 1;
    self->com.iid = &IID_IAssemblyEnum;
    const char *prefixes = getenv("MONO_GAC_PREFIX");
    char root[4096];
    while (prefixes && *prefixes) {
        size_t length = strcspn(prefixes, ":");
        if (length) {
            snprintf(root, sizeof root, "%.*s/lib/mono/gac", (int)length, prefixes);
            AddEntries(self, root, name->name);
        }
        prefixes += length + (prefixes[length] == ':');
    }
    AddEntries(self, "/usr/lib/mono/gac", name->name);
    *out = self;
    return S_OK;
}
