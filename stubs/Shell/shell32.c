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

/* shell32 DragQueryFile, for the context-menu extension, mapped by its .dll.config. */
#include <stdint.h>
#include <string.h>

void *GlobalLock(uintptr_t handle);

/* Appends the UTF-8 form of one UTF-16 code point to out (room for 4 bytes). */
static int utf8(unsigned c, char *out)
{
	if (c < 0x80) { out[0] = (char)c; return 1; }
	if (c < 0x800) { out[0] = (char)(0xC0 | c >> 6); out[1] = (char)(0x80 | (c & 0x3F)); return 2; }
	if (c < 0x10000)
	{
		out[0] = (char)(0xE0 | c >> 12); out[1] = (char)(0x80 | ((c >> 6) & 0x3F)); out[2] = (char)(0x80 | (c & 0x3F));
		return 3;
	}
	out[0] = (char)(0xF0 | c >> 18); out[1] = (char)(0x80 | ((c >> 12) & 0x3F));
	out[2] = (char)(0x80 | ((c >> 6) & 0x3F)); out[3] = (char)(0x80 | (c & 0x3F));
	return 4;
}

/* DROPFILES: DWORD pFiles; POINT pt; BOOL fNC; BOOL fWide; then the names, each ended by a 0, and a last 0. */
unsigned DragQueryFile(uint32_t hDrop, unsigned iFile, char *file, int cch)
{
	unsigned char *block = GlobalLock(hDrop);
	uint32_t offset, wide;
	unsigned index = 0;
	if (block == NULL)
		return 0;
	memcpy(&offset, block, 4);
	memcpy(&wide, block + 16, 4);
	for (unsigned char *p = block + offset;; index++)
	{
		char name[4096];
		int n = 0;
		if (wide)
		{
			uint16_t *w = (uint16_t *)p;
			if (*w == 0)
				break;
			for (; *w && n < (int)sizeof(name) - 4; w++)
			{
				unsigned c = *w;
				if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000)
					c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
				n += utf8(c, name + n);
			}
			while (*w)
				w++;
			p = (unsigned char *)(w + 1);
		}
		else
		{
			if (*p == 0)
				break;
			for (; *p; p++)
				if (n < (int)sizeof(name) - 1)
					name[n++] = (char)*p;
			p++;
		}
		if (index == iFile)
		{
			if (file == NULL || cch <= 0)
				return (unsigned)n;
			if (n > cch - 1)
				n = cch - 1;
			memcpy(file, name, n);
			file[n] = 0;
			return (unsigned)n;
		}
	}
	return iFile == 0xFFFFFFFFu ? index : 0;
}
