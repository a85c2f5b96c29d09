/*
 * Stand-in for the few Win32 and C runtime functions the engine wrapper calls (kernel32,
 * user32, msvcrt), part of the native TV engine stand-in: not rebuilt. There are no windows,
 * menus or file mappings here.
 */
#include <stdlib.h>
#include "engine.h"

int CloseHandle(void *handle)
{
	return handle != NULL;
}

int UnmapViewOfFile(void *base)
{
	return base != NULL;
}

void *GetParent(void *window)
{
	(void)window;
	return NULL;
}

/* No menu is shown, so no command is chosen. */
int TrackPopupMenu(void *menu, uint32_t flags, int x, int y, int reserved, void *window, const tagRECT *rect)
{
	(void)menu, (void)flags, (void)x, (void)y, (void)reserved, (void)window, (void)rect;
	return 0;
}

void *operator_new(uint32_t size)
{
	return malloc(size);
}

void operator_delete(void *p)
{
	free(p);
}
