/*
 * Stand-in for shell32.dll, the Windows shell's library, for running under Mono on Linux.
 * Mono loads this library (libdranefenshell.so) for the P/Invoke calls into shell32.dll
 * through the dllmap in Dranefen.exe.config. There is no Explorer here to tell about changes.
 */

/* Tells the shell that something changed (here: the file associations). Nobody listens: it returns. */
void SHChangeNotify(int wEventId, unsigned int uFlags, const void *dwItem1, const void *dwItem2)
{
	(void)wEventId;
	(void)uFlags;
	(void)dwItem1;
	(void)dwItem2;
}
