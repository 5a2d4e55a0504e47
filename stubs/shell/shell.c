/*
 * Plain stand-in for the few Windows shell and GDI calls that NAnt Wizard makes (gdi32, shell32,
 * user32), which Mono lacks on other systems. It is mapped in NAntWizard.exe.config:
 * the font call reports the font as added (GDI+ holds it already), SHGetFileInfo hands back a
 * blank 32x32 libgdiplus bitmap, which is what Mono takes for an icon handle, DestroyIcon frees
 * it, and ShellExecute opens the file with the desktop's opener (xdg-open).
 */
#include <dlfcn.h>
#include <spawn.h>
#include <stdint.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

typedef struct {
	void *hIcon;
	int iIcon;
	unsigned int dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} SHFILEINFO;

static void *gdiplus(const char *name)
{
	static void *library;
	if (!library)
		library = dlopen("libgdiplus.so.0", RTLD_LAZY);
	if (!library)
		library = dlopen("libgdiplus.so", RTLD_LAZY);
	return library ? dlsym(library, name) : NULL;
}

unsigned int AddFontMemResourceEx(void *font, unsigned int size, void *reserved, unsigned int *count)
{
	if (count)
		*count = 1;
	return 1;
}

void *SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO *info, int size, unsigned int flags)
{
	typedef int (*create_t)(int, int, int, int, unsigned char *, void **);
	create_t create = (create_t)gdiplus("GdipCreateBitmapFromScan0");
	void *bitmap = NULL;
	if (!create || create(32, 32, 0, 0x26200A /* PixelFormat32bppARGB */, NULL, &bitmap) != 0)
		return 0;
	memset(info, 0, sizeof(SHFILEINFO));
	info->hIcon = bitmap;
	return (void *)1;
}

int DestroyIcon(void *icon)
{
	typedef int (*dispose_t)(void *);
	dispose_t dispose = (dispose_t)gdiplus("GdipDisposeImage");
	return dispose && dispose(icon) == 0;
}

void *ShellExecute(void *window, const char *operation, const char *file, const char *parameters, const char *directory, int show)
{
	char *argv[] = { "xdg-open", (char *)file, NULL };
	pid_t pid;
	if (!file || posix_spawnp(&pid, "xdg-open", NULL, NULL, argv, environ) != 0)
		return (void *)2; /* ERROR_FILE_NOT_FOUND, as the Win32 call reports it */
	return (void *)42; /* above 32: success */
}
