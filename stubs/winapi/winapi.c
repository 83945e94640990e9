/* Stand-in for the Windows API (gdi32, user32, kernel32, shell32, uxtheme) under Mono:
   plain functions with the signatures of the entries the project's DllImports reach,
   built into libwinapi.so; winapi.config maps those DLL names onto it. */

/* user32 MessageBeep: the error dialog beeps as it opens; there is no sound here, so it only succeeds. */
int MessageBeep(int uType) { return 1; }
