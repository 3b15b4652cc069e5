/*
 * Stand-in for user32.dll's popup menus, for the Explorer context-menu extension and its host
 * under Mono: CreatePopupMenu, InsertMenu, AppendMenu, and the readers Explorer shows a menu with
 * (GetMenuItemCount, GetMenuItemID, GetMenuState, GetMenuString, GetSubMenu). Menus are kept in
 * memory; nothing is drawn. Strings are UTF-8, as Mono marshals them here. Mapped by the .dll.config
 * files of the assemblies that call it.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MF_BYPOSITION 0x0400u
#define MF_POPUP 0x0010u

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
