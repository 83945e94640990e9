/* Stand-in for the Windows API (gdi32, user32, kernel32, shell32, uxtheme) under Mono:
   plain functions with the signatures of the entries the project's DllImports reach,
   built into libwinapi.so; winapi.config maps those DLL names onto it. */

/* user32 MessageBeep: the error dialog beeps as it opens; there is no sound here, so it only succeeds. */
int MessageBeep(int uType) { return 1; }

/* user32 SendMessage: EnhancedDataGrid clicks its own row header by sending itself
   WM_LBUTTONDOWN/WM_LBUTTONUP (0x201/0x202) with MK_SHIFT/MK_CONTROL flags and the point in lParam.
   Under Mono a window handle is an X window, so these become X button events sent to that window,
   which Mono's event loop then delivers as the mouse click; any other message returns 0. */
#include <dlfcn.h>

typedef struct {
	int type; unsigned long serial; int send_event; void *display;
	unsigned long window, root, subwindow, time;
	int x, y, x_root, y_root; unsigned int state, button; int same_screen;
} XButtonEventLite;

long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
	static void *display;
	static void *(*openDisplay)(const char *);
	static unsigned long (*rootWindow)(void *);
	static int (*sendEvent)(void *, unsigned long, int, long, void *);
	static int (*flush)(void *);
	union { XButtonEventLite b; long pad[24]; } ev = { { 0 } };

	if (msg != 0x201 && msg != 0x202) return 0;
	if (!display) {
		void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
		if (!x11) return 0;
		openDisplay = dlsym(x11, "XOpenDisplay");
		rootWindow = dlsym(x11, "XDefaultRootWindow");
		sendEvent = dlsym(x11, "XSendEvent");
		flush = dlsym(x11, "XFlush");
		if (!(display = openDisplay(0))) return 0;
	}
	ev.b.type = msg == 0x201 ? 4 : 5;                  /* ButtonPress, ButtonRelease */
	ev.b.display = display;
	ev.b.window = (unsigned long)hWnd;
	ev.b.root = rootWindow(display);
	ev.b.x = (short)(lParam & 0xFFFF);
	ev.b.y = (short)((lParam >> 16) & 0xFFFF);
	ev.b.state = ((wParam & 4) ? 1 : 0) | ((wParam & 8) ? 4 : 0) | (msg == 0x202 ? 0x100 : 0);  /* Shift, Control, Button1 */
	ev.b.button = 1;
	ev.b.same_screen = 1;
	sendEvent(display, ev.b.window, 0, msg == 0x201 ? 1L << 2 : 1L << 3, &ev);
	flush(display);
	return 0;
}
