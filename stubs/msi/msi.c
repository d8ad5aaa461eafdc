/*
 * Stand-in for Windows Installer (msi.dll) on hosts without it, mapped by Mono's <dllmap> in
 * Intuit.Jalrato.Esd.Core.dll.config. This host has no installer service and no installed
 * products: product and patch queries answer ERROR_UNKNOWN_PRODUCT, an installation answers
 * ERROR_INSTALL_SERVICE_FAILURE (or ERROR_INSTALL_PACKAGE_OPEN_FAILED for a missing package)
 * and is written to the log that MsiEnableLog set. Strings are UTF-8 (Mono's CharSet.Auto).
 * Build: gcc -shared -fPIC -o libmsi.so msi.c
 */
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef unsigned int UINT;
typedef int (*INSTALLUI_HANDLER)(void *context, UINT type, const char *message);

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INSTALL_SERVICE_FAILURE 1601
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619

static int ui_level = 1; /* INSTALLUILEVEL_DEFAULT */
static INSTALLUI_HANDLER ui_handler;
static char log_file[4096];

static UINT logged(const char *what, const char *path, const char *args, UINT result)
{
    if (log_file[0]) {
        FILE *log = fopen(log_file, "a");
        if (log) {
            time_t now = time(NULL);
            fprintf(log, "=== %.24s: %s %s %s -> %u (no Windows Installer service on this host)\n",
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
    return previous;
}

UINT MsiInstallProduct(const char *package, const char *commandLine)
{
    UINT result = access(package, R_OK) == 0 ? ERROR_INSTALL_SERVICE_FAILURE : ERROR_INSTALL_PACKAGE_OPEN_FAILED;
    return logged("MsiInstallProduct", package, commandLine, result);
}

UINT MsiApplyMultiplePatches(const char *patches, const char *productCode, const char *properties)
{
    return logged("MsiApplyMultiplePatches", patches, productCode, ERROR_UNKNOWN_PRODUCT);
}

UINT MsiGetProductInfo(const char *product, const char *property, char *value, UINT *length)
{
    return ERROR_UNKNOWN_PRODUCT;
}

UINT MsiGetProductInfoEx(const char *product, const char *userSid, int context, const char *property, char *value, UINT *length)
{
    return ERROR_UNKNOWN_PRODUCT;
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
