/* Stand-in for the Windows API (gdi32, user32, kernel32, shell32, uxtheme) under Mono:
   plain functions with the signatures of the entries the project's DllImports reach,
   built into libwinapi.so; winapi.config maps those DLL names onto it. */

/* gdi32 GetDeviceCaps (004 PrinterCapabilities): the CUPS printer has no unprintable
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
