/* Stand-in for fusion.dll, built as libfusion.so: CreateAssemblyCache hands out an
   IAssemblyCache whose UninstallAssembly removes the named assembly from Mono's GAC through
   Mono's gacutil -u, in the cache that $GAC_ROOT names (Mono's own when it is unset). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0
#define E_NOTIMPL ((int32_t)0x80004001)
#define E_NOINTERFACE ((int32_t)0x80004002)
#define E_FAIL ((int32_t)0x80004005)
#define E_INVALIDARG ((int32_t)0x80070057)
#define UNINSTALL_DISPOSITION_UNINSTALLED 1
#define UNINSTALL_DISPOSITION_ALREADY_UNINSTALLED 3

typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } Guid;
typedef struct Cache Cache;
typedef struct {
	int32_t (*QueryInterface)(Cache *self, const Guid *iid, void **object);
	uint32_t (*AddRef)(Cache *self);
	uint32_t (*Release)(Cache *self);
	int32_t (*UninstallAssembly)(Cache *self, uint32_t flags, const uint16_t *name, void *reserved, uint32_t *disposition);
	int32_t (*QueryAssemblyInfo)(Cache *self, uint32_t flags, const uint16_t *name, void *info);
	int32_t (*CreateAssemblyCacheItem)(Cache *self, uint32_t flags, void *reserved, void **item, const uint16_t *name);
	int32_t (*CreateAssemblyScavenger)(Cache *self, void **scavenger);
	int32_t (*InstallAssembly)(Cache *self, uint32_t flags, const uint16_t *path, void *reserved);
} CacheVtbl;
struct Cache { const CacheVtbl *vtbl; };

static const Guid IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xc0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const Guid IID_IAssemblyCache = { 0xe707dcde, 0xd1cd, 0x11d2, { 0xba, 0xb9, 0x00, 0xc0, 0x4f, 0x8e, 0xce, 0xae } };

static int32_t QueryInterface(Cache *self, const Guid *iid, void **object)
{
	if (memcmp(iid, &IID_IUnknown, sizeof(Guid)) && memcmp(iid, &IID_IAssemblyCache, sizeof(Guid))) {
		*object = NULL;
		return E_NOINTERFACE;
	}
	*object = self;
	return S_OK;
}

static uint32_t AddRef(Cache *self) { return 1; }
static uint32_t Release(Cache *self) { return 1; }

static int32_t UninstallAssembly(Cache *self, uint32_t flags, const uint16_t *name, void *reserved, uint32_t *disposition)
{
	char command[4096], line[512], *root = getenv("GAC_ROOT");
	size_t length = 0;
	int removed = 0;
	FILE *gacutil;

	if (!name)
		return E_INVALIDARG;
	length = snprintf(command, sizeof command, "gacutil -u '");
	for (; *name; name++) {
		if (*name == '\'' || *name > 0x7f || length > 1024)
			return E_INVALIDARG;
		command[length++] = (char)*name;
	}
	command[length] = 0;
	if (root && strchr(root, '\''))
		return E_INVALIDARG;
	snprintf(command + length, sizeof command - length, root ? "' -root '%s'" : "'%s", root ? root : "");
	if (!(gacutil = popen(command, "r")))
		return E_FAIL;
	while (fgets(line, sizeof line, gacutil))
		sscanf(line, "Assemblies uninstalled = %d", &removed);
	if (pclose(gacutil) != 0)
		return E_FAIL;
	if (disposition)
		*disposition = removed ? UNINSTALL_DISPOSITION_UNINSTALLED : UNINSTALL_DISPOSITION_ALREADY_UNINSTALLED;
	return S_OK;
}

static int32_t QueryAssemblyInfo(Cache *self, uint32_t flags, const uint16_t *name, void *info) { return E_NOTIMPL; }
static int32_t CreateAssemblyCacheItem(Cache *self, uint32_t flags, void *reserved, void **item, const uint16_t *name) { return E_NOTIMPL; }
static int32_t CreateAssemblyScavenger(Cache *self, void **scavenger) { return E_NOTIMPL; }
static int32_t InstallAssembly(Cache *self, uint32_t flags, const uint16_t *path, void *reserved) { return E_NOTIMPL; }

static const CacheVtbl vtbl = { QueryInterface, AddRef, Release, UninstallAssembly, QueryAssemblyInfo,
	CreateAssemblyCacheItem, CreateAssemblyScavenger, InstallAssembly };
static Cache cache = { &vtbl };

int32_t CreateAssemblyCache(Cache **result, uint32_t reserved)
{
	*result = &cache;
	return S_OK;
}
