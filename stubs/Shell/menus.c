/*
 * Stand-in for the Windows functions the Explorer context-menu extension (011) and its host use:
 * user32 popup menus (CreatePopupMenu, InsertMenu, AppendMenu, and the readers Explorer uses to show
 * them: GetMenuItemCount, GetMenuItemID, GetMenuState, GetMenuString, GetSubMenu), kernel32 moveable
 * global memory (GlobalAlloc, GlobalLock, GlobalUnlock: handles are small numbers, so they fit the
 * extension's 32-bit handle fields) and shell32 DragQueryFile reading a DROPFILES block.
 * Menus are kept in memory; nothing is drawn. Strings are UTF-8, as Mono marshals them here.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MF_BYPOSITION 0x0400u
#define MF_POPUP 0x0010u
#define MAX_GLOBALS 4096

typedef struct Menu Menu;
typedef struct
{
	unsigned flags;
	uintptr_t id;
	Menu *sub;
	char *text;
} MenuItem;

struct Menu
{
	int count;
	MenuItem *items;
};

static void *globals[MAX_GLOBALS];

void *CreatePopupMenu(void)
{
	return calloc(1, sizeof(Menu));
}

static int insert_item(Menu *m, int pos, unsigned flags, uintptr_t id, const char *text)
{
	if (m == NULL)
		return 0;
	if (!(flags & MF_BYPOSITION))
	{
		int i = 0;
		while (i < m->count && m->items[i].id != (uintptr_t)pos)
			i++;
		if (i == m->count)
			return 0;
		pos = i;
	}
	if (pos < 0 || pos > m->count)
		pos = m->count;
	m->items = realloc(m->items, (m->count + 1) * sizeof(MenuItem));
	memmove(&m->items[pos + 1], &m->items[pos], (m->count - pos) * sizeof(MenuItem));
	m->items[pos].flags = flags & ~MF_BYPOSITION;
	m->items[pos].id = (flags & MF_POPUP) ? (uintptr_t)-1 : id;
	m->items[pos].sub = (flags & MF_POPUP) ? (Menu *)id : NULL;
	m->items[pos].text = strdup(text ? text : "");
	m->count++;
	return 1;
}

int InsertMenu(void *menu, int position, unsigned flags, uintptr_t id, const char *text)
{
	return insert_item(menu, position, flags, id, text);
}

int AppendMenu(void *menu, unsigned flags, uintptr_t id, const char *text)
{
	return insert_item(menu, -1, flags | MF_BYPOSITION, id, text);
}

int GetMenuItemCount(void *menu)
{
	return menu ? ((Menu *)menu)->count : -1;
}

static MenuItem *item_at(void *menu, int pos)
{
	Menu *m = menu;
	return (m && pos >= 0 && pos < m->count) ? &m->items[pos] : NULL;
}

unsigned GetMenuItemID(void *menu, int pos)
{
	MenuItem *item = item_at(menu, pos);
	return item ? (unsigned)item->id : (unsigned)-1;
}

void *GetSubMenu(void *menu, int pos)
{
	MenuItem *item = item_at(menu, pos);
	return item ? item->sub : NULL;
}

/* Only by position, as the host reads the menu. */
unsigned GetMenuState(void *menu, unsigned pos, unsigned flags)
{
	MenuItem *item = item_at(menu, (int)pos);
	if (item == NULL)
		return (unsigned)-1;
	return item->sub ? (item->flags | ((unsigned)item->sub->count << 8)) : item->flags;
}

int GetMenuString(void *menu, unsigned pos, char *buffer, int max, unsigned flags)
{
	MenuItem *item = item_at(menu, (int)pos);
	int n;
	if (item == NULL)
		return 0;
	n = (int)strlen(item->text);
	if (buffer == NULL || max <= 0)
		return n;
	if (n > max - 1)
		n = max - 1;
	memcpy(buffer, item->text, n);
	buffer[n] = 0;
	return n;
}

uintptr_t GlobalAlloc(unsigned flags, size_t bytes)
{
	for (int i = 1; i < MAX_GLOBALS; i++)
		if (globals[i] == NULL)
		{
			globals[i] = calloc(1, bytes ? bytes : 1);
			return (uintptr_t)i;
		}
	return 0;
}

void *GlobalLock(uintptr_t handle)
{
	return handle < MAX_GLOBALS ? globals[handle] : NULL;
}

int GlobalUnlock(uintptr_t handle)
{
	return 0;
}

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
