/* Stand-in for the Windows API (gdi32, user32, kernel32, shell32, uxtheme) under Mono:
   plain functions with the signatures of the entries the project's DllImports reach,
   built into libwinapi.so; winapi.config maps those DLL names onto it. */

/* user32 MessageBeep: the error dialog beeps as it opens; there is no sound here, so it only succeeds. */
int MessageBeep(int uType) { return 1; }

#include <dirent.h>
#include <dlfcn.h>
#include <fnmatch.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* Under Mono a window handle is an X window: the user32 window functions below work through Xlib,
   loaded on first use, on a connection of their own to the same display. */
static void *display;

static void *X(const char *name)
{
	static void *x11;
	if (!x11) {
		if (!(x11 = dlopen("libX11.so.6", RTLD_LAZY))) return 0;
		display = ((void *(*)(const char *))dlsym(x11, "XOpenDisplay"))(0);
	}
	return display ? dlsym(x11, name) : 0;
}

/* user32 SendMessage: EnhancedDataGrid clicks its own row header by sending itself
   WM_LBUTTONDOWN/WM_LBUTTONUP (0x201/0x202) with MK_SHIFT/MK_CONTROL flags and the point in lParam.
   Under Mono a window handle is an X window, so these become X button events sent to that window,
   which Mono's event loop then delivers as the mouse click; any other message returns 0. */
typedef struct {
	int type; unsigned long serial; int send_event; void *display;
	unsigned long window, root, subwindow, time;
	int x, y, x_root, y_root; unsigned int state, button; int same_screen;
} XButtonEventLite;

long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
	union { XButtonEventLite b; long pad[24]; } ev = { { 0 } };
	int (*sendEvent)(void *, unsigned long, int, long, void *) = X("XSendEvent");

	if ((msg != 0x201 && msg != 0x202) || !sendEvent) return 0;
	ev.b.type = msg == 0x201 ? 4 : 5;                  /* ButtonPress, ButtonRelease */
	ev.b.display = display;
	ev.b.window = (unsigned long)hWnd;
	ev.b.root = ((unsigned long (*)(void *))X("XDefaultRootWindow"))(display);
	ev.b.x = (short)(lParam & 0xFFFF);
	ev.b.y = (short)((lParam >> 16) & 0xFFFF);
	ev.b.state = ((wParam & 4) ? 1 : 0) | ((wParam & 8) ? 4 : 0) | (msg == 0x202 ? 0x100 : 0);  /* Shift, Control, Button1 */
	ev.b.button = 1;
	ev.b.same_screen = 1;
	sendEvent(display, ev.b.window, 0, msg == 0x201 ? 1L << 2 : 1L << 3, &ev);
	((int (*)(void *))X("XFlush"))(display);
	return 0;
}

/* user32 FindWindow: the window whose title (WM_NAME, which Mono stores as UTF-8) equals
   lpWindowName, searched through the whole window tree; 0 when there is none. */
static unsigned long findByName(unsigned long window, const char *title)
{
	int (*queryTree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *) = X("XQueryTree");
	int (*fetchName)(void *, unsigned long, char **) = X("XFetchName");
	int (*xfree)(void *) = X("XFree");
	unsigned long root, parent, *children, found = 0;
	unsigned int count, i;
	char *name = 0;

	if (fetchName(display, window, &name) && name) {
		if (strcmp(name, title) == 0) found = window;
		xfree(name);
	}
	if (!found && queryTree(display, window, &root, &parent, &children, &count)) {
		for (i = 0; i < count && !found; i++) found = findByName(children[i], title);
		if (children) xfree(children);
	}
	return found;
}

unsigned int FindWindow(const char *lpClassName, const char *lpWindowName)
{
	if (!lpWindowName || !X("XQueryTree")) return 0;
	return (unsigned int)findByName(((unsigned long (*)(void *))X("XDefaultRootWindow"))(display), lpWindowName);
}

/* user32 GetWindowPlacement: showCmd is 1 (normal) for a window on screen, 2 (minimized) for one
   that is not mapped. */
typedef struct {
	int x, y, width, height, border_width, depth; void *visual; unsigned long root;
	int class_, bit_gravity, win_gravity, backing_store; unsigned long backing_planes, backing_pixel;
	int save_under; unsigned long colormap; int map_installed, map_state;
	long all_event_masks, your_event_mask, do_not_propagate_mask; int override_redirect; void *screen;
} XWindowAttributesLite;

typedef struct { unsigned int length, flags, showCmd; int ptMinPosition[2], ptMaxPosition[2], rcNormalPosition[4]; } WINDOWPLACEMENT;

int GetWindowPlacement(unsigned int hWnd, WINDOWPLACEMENT *placement)
{
	XWindowAttributesLite attributes;
	int (*getAttributes)(void *, unsigned long, XWindowAttributesLite *) = X("XGetWindowAttributes");
	if (!getAttributes || !getAttributes(display, hWnd, &attributes)) return 0;
	placement->flags = 0;
	placement->showCmd = attributes.map_state == 2 ? 1 : 2;     /* IsViewable */
	placement->rcNormalPosition[0] = attributes.x;
	placement->rcNormalPosition[1] = attributes.y;
	placement->rcNormalPosition[2] = attributes.x + attributes.width;
	placement->rcNormalPosition[3] = attributes.y + attributes.height;
	return 1;
}

/* user32 ShowWindow: 0 (SW_HIDE) unmaps the window, any other command maps and raises it. */
int ShowWindow(unsigned int hWnd, int nCmdShow)
{
	int (*call)(void *, unsigned long) = X(nCmdShow == 0 ? "XUnmapWindow" : "XMapRaised");
	if (!call) return 0;
	call(display, hWnd);
	((int (*)(void *))X("XFlush"))(display);
	return 1;
}

/* user32 SetForegroundWindow: raises the window and gives it the keyboard focus. */
int SetForegroundWindow(unsigned int hWnd)
{
	int (*raise)(void *, unsigned long) = X("XRaiseWindow");
	if (!raise) return 0;
	raise(display, hWnd);
	((int (*)(void *, unsigned long, int, unsigned long))X("XSetInputFocus"))(display, hWnd, 2, 0);   /* RevertToParent, CurrentTime */
	((int (*)(void *))X("XFlush"))(display);
	return 1;
}

/* kernel32 FindFirstFile/FindNextFile/FindClose: a directory listing (with "." and "..") whose
   names match the pattern's last part ("*.*" matches every name, as on Windows); a failed search
   returns INVALID_HANDLE_VALUE. Names are UTF-8, as Mono passes them. */
typedef struct {
	unsigned int dwFileAttributes, ftCreationTime[2], ftLastAccessTime[2], ftLastWriteTime[2];
	unsigned int nFileSizeHigh, nFileSizeLow, dwReserved0, dwReserved1;
	char cFileName[260], cAlternateFileName[14];
} WIN32_FIND_DATA;

typedef struct { DIR *dir; char path[4096], mask[256]; } FindHandle;

int FindNextFile(FindHandle *h, WIN32_FIND_DATA *data)
{
	struct dirent *entry;
	struct stat info;
	char full[4400];
	memset(data, 0, sizeof *data);
	if (h == (void *)-1) return 0;       /* ERROR_INVALID_HANDLE, as Windows answers */
	while ((entry = readdir(h->dir)) != 0) {
		if (strcmp(h->mask, "*.*") != 0 && fnmatch(h->mask, entry->d_name, 0) != 0) continue;
		snprintf(full, sizeof full, "%s/%s", h->path, entry->d_name);
		if (stat(full, &info) == 0) {
			data->dwFileAttributes = S_ISDIR(info.st_mode) ? 0x10 : 0x80;     /* DIRECTORY, NORMAL */
			data->nFileSizeHigh = (unsigned int)((unsigned long long)info.st_size >> 32);
			data->nFileSizeLow = (unsigned int)info.st_size;
		}
		strncpy(data->cFileName, entry->d_name, sizeof data->cFileName - 1);
		return 1;
	}
	return 0;
}

void *FindFirstFile(const char *lpFileName, WIN32_FIND_DATA *data)
{
	FindHandle *h = calloc(1, sizeof *h);
	const char *slash = strrchr(lpFileName, '/');
	memset(data, 0, sizeof *data);
	snprintf(h->path, sizeof h->path, "%.*s", slash ? (int)(slash - lpFileName) : 1, slash ? lpFileName : ".");
	snprintf(h->mask, sizeof h->mask, "%s", slash ? slash + 1 : lpFileName);
	if ((h->dir = opendir(h->path)) != 0 && FindNextFile(h, data)) return h;
	if (h->dir) closedir(h->dir);
	free(h);
	return (void *)-1;
}

int FindClose(FindHandle *h)
{
	if (h == (void *)-1) return 0;
	closedir(h->dir);
	free(h);
	return 1;
}

/* shell32 SHFileOperation: only FO_DELETE (3), which WinAPIWrapper uses. There is no recycle bin
   here, so the file is removed. Mono's marshalling ends pFrom at its first null, so only the first
   name of the list arrives (WinAPIWrapper passes one). Returns 0 on success. */
typedef struct {
	void *hwnd; unsigned int wFunc; const char *pFrom, *pTo; unsigned short fFlags;
	int fAnyOperationsAborted; void *hNameMappings; const char *lpszProgressTitle;
} SHFILEOPSTRUCT;

int SHFileOperation(SHFILEOPSTRUCT *op)
{
	if (op->wFunc != 3) return 120;                /* ERROR_CALL_NOT_IMPLEMENTED */
	return remove(op->pFrom) == 0 ? 0 : 2;          /* ERROR_FILE_NOT_FOUND */
}

/* uxtheme GetCurrentThemeName: no visual style is active here, so it fails as on Windows with
   themes off (E_FAIL) and leaves the buffers empty. */
int GetCurrentThemeName(void *themeFile, int maxName, void *color, int maxColor, void *size, int maxSize) { return (int)0x80004005; }

/* gdi32 GetDeviceCaps (PrintEnvelope PrinterCapabilities): the CUPS printer has no unprintable
   margin, so the physical offsets are 0; resolution 72 dpi (PostScript points). */
int GetDeviceCaps(void *hdc, int index)
{
	switch (index)
	{
	case 88: /* LOGPIXELSX */
	case 90: /* LOGPIXELSY */
		return 72;
	default:
		return 0;
	}
}
