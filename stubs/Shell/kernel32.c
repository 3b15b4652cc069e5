/*
 * Stand-in for kernel32.dll's moveable global memory under Mono, as Explorer's stand-in makes the
 * HDROP of a selection with it: handles are small numbers (not addresses), so they fit the 32-bit
 * handle fields of the context-menu extension.
 */
#include <stdint.h>
#include <stdlib.h>

#define MAX_GLOBALS 4096

static void *globals[MAX_GLOBALS];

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
