/*
 * Stand-in for Windows Installer (msi.dll) on hosts without it, mapped by Mono's <dllmap> in
 * Intuit.Jalrato.Esd.Core.dll.config. There is no installer service: a "package" is a plain
 * text file of lines NAME=VALUE (ProductCode, ProductName, ProductVersion, and any number of
 * File=relative/path lines). Installing it creates each File under the INSTALLDIR given on the
 * command line (a copy of relative/path beside the package when there is one, as in an
 * uncompressed package; else a line of the product's name and version) (PROP=value or PROP="value"), reports progress to the external UI handler and
 * records the product in this stand-in's own product database (one tab-separated line a product:
 * code, version, install location, name, package), the file named by $MSISTUB_DB or else
 * ~/.msistub-products. Product queries read that database; anything else answers
 * ERROR_UNKNOWN_PRODUCT. REMOVE=ALL on the command line uninstalls: the package's files and its
 * database line go. A package without a ProductCode fails with ERROR_INSTALL_SERVICE_FAILURE,
 * a missing one with ERROR_INSTALL_PACKAGE_OPEN_FAILED; $MSISTUB_FAIL=<code> makes every install
 * (not a removal) fail with that Windows Installer error code once it has started. Every install
 * is written to the log that MsiEnableLog set. Strings are UTF-8 (Mono's CharSet.Auto).
 * Build: gcc -shared -fPIC -o libmsi.so msi.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef unsigned int UINT;
typedef int (*INSTALLUI_HANDLER)(void *context, UINT type, const char *message);

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define ERROR_INSTALL_USEREXIT 1602
#define ERROR_UNKNOWN_PROPERTY 1608
#define INSTALLMESSAGE_ACTIONSTART 0x08000000
#define INSTALLMESSAGE_PROGRESS 0x0A000000
#define IDCANCEL 2
#define ERROR_INSTALL_SERVICE_FAILURE 1601
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619

static int ui_level = 1; /* INSTALLUILEVEL_DEFAULT */
static INSTALLUI_HANDLER ui_handler;
static UINT ui_filter;
static void *ui_context;
static char log_file[4096];

static UINT logged(const char *what, const char *path, const char *args, UINT result)
{
    if (log_file[0]) {
        FILE *log = fopen(log_file, "a");
        if (log) {
            time_t now = time(NULL);
            fprintf(log, "=== %.24s: %s %s %s -> %u (msi.dll stand-in)\n",
                    ctime(&now), what, path ? path : "", args ? args : "", result);
            fclose(log);
        }
    }
    return result;
}

UINT MsiEnableLog(UINT mode, const char *file, UINT attributes)
{
    if (mode == 0 || !file)
        log_file[0] = 0;
    else
        snprintf(log_file, sizeof log_file, "%s", file);
    return ERROR_SUCCESS;
}

int MsiSetInternalUI(int level, void **window)
{
    int previous = ui_level;
    ui_level = level;
    return previous;
}

INSTALLUI_HANDLER MsiSetExternalUI(INSTALLUI_HANDLER handler, UINT filter, void *context)
{
    INSTALLUI_HANDLER previous = ui_handler;
    ui_handler = handler;
    ui_filter = filter;
    ui_context = context;
    return previous;
}

/* Sends a message to the external UI handler when its filter takes it; 0 when none does. */
static int notify(UINT type, const char *message)
{
    if (!ui_handler || !(ui_filter & (1u << (type >> 24))))
        return 0;
    return ui_handler(ui_context, type, message);
}

static const char *db_path(void)
{
    static char path[4096];
    const char *home = getenv("HOME");
    if (getenv("MSISTUB_DB"))
        return getenv("MSISTUB_DB");
    snprintf(path, sizeof path, "%s/.msistub-products", home ? home : "/tmp");
    return path;
}

/* Copies the value of NAME out of "A=1 NAME="x y" B=2" (ends is " \r\n"), or out of the
 * package's NAME=value lines (ends is "\r\n"), into value. */
static int property(const char *text, const char *name, const char *ends, char *value, size_t size)
{
    size_t n = strlen(name);
    for (const char *p = text; p && *p; p++) {
        if ((p == text || p[-1] == ' ' || p[-1] == '\n') && strncmp(p, name, n) == 0 && p[n] == '=') {
            const char *v = p + n + 1, *end;
            if (*v == '"')
                end = strchr(++v, '"');
            else
                end = v + strcspn(v, ends);
            if (!end)
                end = v + strlen(v);
            snprintf(value, size, "%.*s", (int) (end - v), v);
            return 1;
        }
    }
    value[0] = 0;
    return 0;
}

static void make_dirs(char *path)
{
    for (char *p = path + 1; *p; p++) {
        if (*p == '/') {
            *p = 0;
            mkdir(path, 0755);
            *p = '/';
        }
    }
}

/* Finds the product's line in the database: 1 and its fields when it is there. */
static int find_product(const char *code, char *line, size_t size)
{
    FILE *db = fopen(db_path(), "r");
    int found = 0;
    if (!db)
        return 0;
    while (!found && fgets(line, size, db))
        found = strncasecmp(line, code, strlen(code)) == 0 && line[strlen(code)] == '\t';
    fclose(db);
    return found;
}

/* Windows paths reach the stand-in with backslashes; this host's use slashes. */
static void slashes(char *path)
{
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
}

static UINT install(const char *windowsPackage, const char *commandLine)
{
    static char text[65536];
    char code[64], version[64], name[256], dir[4096], path[8192], line[8192], action[300], package[4096], remove[8];
    snprintf(package, sizeof package, "%s", windowsPackage);
    slashes(package);
    FILE *in = fopen(package, "r");
    size_t length;
    int files = 0, removing;
    if (!in)
        return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
    length = fread(text, 1, sizeof text - 1, in);
    text[length] = 0;
    fclose(in);
    if (!property(text, "ProductCode", "\r\n", code, sizeof code))
        return ERROR_INSTALL_SERVICE_FAILURE;
    property(text, "ProductVersion", "\r\n", version, sizeof version);
    property(text, "ProductName", "\r\n", name, sizeof name);
    property(commandLine ? commandLine : "", "INSTALLDIR", " \r\n", dir, sizeof dir);
    property(commandLine ? commandLine : "", "REMOVE", " \r\n", remove, sizeof remove);
    removing = strcmp(remove, "ALL") == 0;
    if (removing) {
        char *field;
        if (!find_product(code, line, sizeof line))
            return ERROR_UNKNOWN_PRODUCT;
        field = strchr(strchr(line, '\t') + 1, '\t') + 1; /* code, version, then the location */
        snprintf(dir, sizeof dir, "%.*s", (int) strcspn(field, "\t\n"), field);
    }
    slashes(dir);
    for (const char *p = text; (p = strstr(p, "File=")) != NULL; p += 5)
        files += p == text || p[-1] == '\n';

    snprintf(action, sizeof action, "%s %s", removing ? "RemoveFiles. Removing" : "InstallFiles. Installing", name);
    notify(INSTALLMESSAGE_ACTIONSTART, action);
    snprintf(line, sizeof line, "1: 0 2: %d 3: 0 4: 0", files + 1);
    notify(INSTALLMESSAGE_PROGRESS, line);
    if (!removing && getenv("MSISTUB_FAIL") && atoi(getenv("MSISTUB_FAIL")))
        return (UINT) atoi(getenv("MSISTUB_FAIL"));
    for (const char *p = text; (p = strstr(p, "File=")) != NULL; p += 5) {
        if (p != text && p[-1] != '\n')
            continue;
        snprintf(path, sizeof path, "%s/%.*s", dir, (int) strcspn(p + 5, "\r\n"), p + 5);
        if (removing) {
            unlink(path);
            continue;
        }
        make_dirs(path);
        FILE *out = fopen(path, "w");
        if (!out)
            return ERROR_INSTALL_SERVICE_FAILURE;
        /* An uncompressed package: the file's source beside the package, else name and version. */
        snprintf(line, sizeof line, "%.*s/%.*s", (int) (strrchr(package, '/') ? strrchr(package, '/') - package : 1),
                 strrchr(package, '/') ? package : ".", (int) strcspn(p + 5, "\r\n"), p + 5);
        if ((in = fopen(line, "rb")) != NULL) {
            while ((length = fread(action, 1, sizeof action, in)) > 0)
                fwrite(action, 1, length, out);
            fclose(in);
        } else
            fprintf(out, "%s %s\n", name, version);
        fclose(out);
        if (notify(INSTALLMESSAGE_PROGRESS, "1: 2 2: 1 3: 0") == IDCANCEL)
            return ERROR_INSTALL_USEREXIT;
    }

    /* Rewrite the database without the product's old line, then add the new one. */
    snprintf(path, sizeof path, "%s.new", db_path());
    FILE *db = fopen(db_path(), "r"), *out = fopen(path, "w");
    if (!out)
        return ERROR_INSTALL_SERVICE_FAILURE;
    while (db && fgets(line, sizeof line, db))
        if (strncasecmp(line, code, strlen(code)) != 0)
            fputs(line, out);
    if (db)
        fclose(db);
    if (!removing)
        fprintf(out, "%s\t%s\t%s\t%s\t%s\n", code, version, dir, name, package);
    fclose(out);
    rename(path, db_path());
    notify(INSTALLMESSAGE_PROGRESS, "1: 2 2: 1 3: 0");
    return ERROR_SUCCESS;
}

UINT MsiInstallProduct(const char *package, const char *commandLine)
{
    return logged("MsiInstallProduct", package, commandLine, install(package, commandLine));
}

UINT MsiApplyMultiplePatches(const char *patches, const char *productCode, const char *properties)
{
    return logged("MsiApplyMultiplePatches", patches, productCode, ERROR_UNKNOWN_PRODUCT);
}

/* VersionString, InstallLocation, InstalledProductName/ProductName, LocalPackage of a product. */
UINT MsiGetProductInfo(const char *product, const char *name, char *value, UINT *length)
{
    static const char *names[] = { "VersionString", "InstallLocation", "InstalledProductName", "LocalPackage" };
    char line[8192], *field = line;
    int index = -1;
    size_t size;
    if (!product || !find_product(product, line, sizeof line))
        return ERROR_UNKNOWN_PRODUCT;
    for (int i = 0; i < 4; i++)
        if (strcmp(name, names[i]) == 0 || (i == 2 && strcmp(name, "ProductName") == 0))
            index = i;
    if (index < 0)
        return ERROR_UNKNOWN_PROPERTY;
    for (int i = 0; i <= index; i++)
        field += strcspn(field, "\t") + 1;
    size = strcspn(field, "\t\n");
    if (!value || *length <= size) {
        *length = size;
        return value ? ERROR_MORE_DATA : ERROR_SUCCESS;
    }
    snprintf(value, size + 1, "%s", field);
    *length = size;
    return ERROR_SUCCESS;
}

UINT MsiGetProductInfoEx(const char *product, const char *userSid, int context, const char *property, char *value, UINT *length)
{
    /* Products are installed per machine (MSIINSTALLCONTEXT_MACHINE = 4). */
    return context == 4 ? MsiGetProductInfo(product, property, value, length) : ERROR_UNKNOWN_PRODUCT;
}

UINT MsiGetPatchInfoEx(const char *patch, const char *product, const char *userSid, int context, const char *property, char *value, int *length)
{
    return ERROR_UNKNOWN_PRODUCT;
}

UINT MsiDeterminePatchSequence(const char *product, const char *userSid, int context, int count, void *patches)
{
    return ERROR_UNKNOWN_PRODUCT;
}

UINT MsiOpenPackageEx(const char *package, UINT options, void **handle)
{
    *handle = NULL;
    return access(package, R_OK) == 0 ? ERROR_INSTALL_SERVICE_FAILURE : ERROR_INSTALL_PACKAGE_OPEN_FAILED;
}

UINT MsiCloseHandle(void *handle)
{
    return handle ? ERROR_INVALID_HANDLE : ERROR_SUCCESS;
}

UINT MsiSourceListAddSourceEx(const char *product, const char *userSid, int context, UINT options, const char *source, UINT index)
{
    return ERROR_UNKNOWN_PRODUCT;
}

void *MsiGetLastErrorRecord(void)
{
    return NULL;
}

UINT MsiFormatRecord(void *install, void *record, char *buffer, int *length)
{
    return ERROR_INVALID_HANDLE;
}
