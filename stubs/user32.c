/*
 * Stands in for user32.dll's SendMessageW, for the one use WexInstaller makes of it: the list-view
 * extended-style messages. Each window handle's extended style is kept in a small table, so that
 * what LVM_SETEXTENDEDLISTVIEWSTYLE stores, LVM_GETEXTENDEDLISTVIEWSTYLE reads back. Any other
 * message returns 0.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

#define API __attribute__((visibility("default")))

#define LVM_SETEXTENDEDLISTVIEWSTYLE 0x1036
#define LVM_GETEXTENDEDLISTVIEWSTYLE 0x1037

struct style {
	void *hwnd;
	unsigned int style;
};

static struct style *table;
static size_t used, room;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The entry of a window, made with style 0 if it has none yet; NULL when out of memory. */
static struct style *find(void *hwnd)
{
	size_t i;

	for (i = 0; i < used; i++)
		if (table[i].hwnd == hwnd)
			return &table[i];
	if (used == room) {
		size_t n = room ? room * 2 : 16;
		struct style *t = realloc(table, n * sizeof *t);

		if (!t)
			return NULL;
		table = t;
		room = n;
	}
	table[used].hwnd = hwnd;
	table[used].style = 0;
	return &table[used++];
}

API intptr_t SendMessageW(void *hwnd, int msg, int wParam, unsigned int lParam)
{
	struct style *e;
	unsigned int old = 0, mask = wParam ? (unsigned int)wParam : ~0u;

	if (msg != LVM_SETEXTENDEDLISTVIEWSTYLE && msg != LVM_GETEXTENDEDLISTVIEWSTYLE)
		return 0;
	pthread_mutex_lock(&lock);
	e = find(hwnd);
	if (e) {
		old = e->style;
		if (msg == LVM_SETEXTENDEDLISTVIEWSTYLE)
			e->style = (old & ~mask) | (lParam & mask);
	}
	pthread_mutex_unlock(&lock);
	return (intptr_t)old;
}
