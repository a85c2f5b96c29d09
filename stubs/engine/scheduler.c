/*
 * Stand-in for the native TV engine's scheduler (ProgScheduler.dll): not rebuilt. It keeps the
 * items the host gives it and reports each change of the list through the ListUpdate back-call.
 * It runs no timer, so it never starts an item by itself.
 */
#include <stdlib.h>
#include <string.h>
#include "engine.h"

#define ITEM_ID_OFFSET 4 /* SItem.m_ID */

struct IProgScheduler {
	uint8_t inUse, control;
	void *backApi;
	SchedulerBackCalls back;
	int nextId, count;
	uint8_t *items; /* count items of SCHED_ITEM_SIZE bytes */
};

static IProgScheduler instance;

static int item_id(const uint8_t *item)
{
	int32_t id;
	memcpy(&id, item + ITEM_ID_OFFSET, sizeof id);
	return id;
}

static int item_index(const IProgScheduler *s, int id)
{
	for (int i = 0; i < s->count; i++)
		if (item_id(s->items + (size_t)i * SCHED_ITEM_SIZE) == id)
			return i;
	return -1;
}

static void list_changed(IProgScheduler *s)
{
	if (s->back.ListUpdate)
		s->back.ListUpdate(s->backApi);
}

static int valid(const IProgScheduler *s)
{
	return s == &instance && instance.inUse;
}

uint8_t IProgScheduler_CreateInstance(const SCreateInstanceParams *p, IProgScheduler **out)
{
	if (!p || !out || p->size < (int32_t)sizeof *p || instance.inUse)
		return 0;
	memset(&instance, 0, sizeof instance);
	instance.inUse = 1;
	instance.backApi = p->backApi;
	if (p->table)
		instance.back = *p->table;
	*out = &instance;
	return 1;
}

void IProgScheduler_DestroyInstance(IProgScheduler *s)
{
	if (!valid(s))
		return;
	free(s->items);
	memset(s, 0, sizeof *s);
}

/* One process only: control is always granted. Returns 1 when the caller holds control. */
int IProgScheduler_TryTakeControl(uint8_t reconnection, void *status, int waitSeconds, int64_t lifeTime)
{
	(void)reconnection, (void)status, (void)waitSeconds, (void)lifeTime;
	instance.control = 1;
	return 1;
}

void IProgScheduler_LeaveControl(void)
{
	instance.control = 0;
}

/* Adds the item, or replaces the one with its id; an id of 0 gets a new id. Returns the id. */
int IProgScheduler_AddItem(IProgScheduler *s, const uint8_t *item)
{
	int32_t id;
	int i;
	if (!valid(s) || !item)
		return 0;
	id = item_id(item);
	if (id <= 0)
		id = ++s->nextId;
	else if (id > s->nextId)
		s->nextId = id;
	if ((i = item_index(s, id)) < 0) {
		uint8_t *grown = realloc(s->items, (size_t)(s->count + 1) * SCHED_ITEM_SIZE);
		if (!grown)
			return 0;
		s->items = grown;
		i = s->count++;
	}
	memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE, item, SCHED_ITEM_SIZE);
	memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE + ITEM_ID_OFFSET, &id, sizeof id);
	list_changed(s);
	return id;
}

uint8_t IProgScheduler_DeleteItem(IProgScheduler *s, int id)
{
	int i;
	if (!valid(s) || (i = item_index(s, id)) < 0)
		return 0;
	memmove(s->items + (size_t)i * SCHED_ITEM_SIZE, s->items + (size_t)(i + 1) * SCHED_ITEM_SIZE,
		(size_t)(s->count - i - 1) * SCHED_ITEM_SIZE);
	s->count--;
	list_changed(s);
	return 1;
}

/* Copies up to max items; returns the item count. With no buffer, returns the count only. */
int IProgScheduler_GetItems(IProgScheduler *s, uint8_t *items, int max)
{
	if (!valid(s))
		return 0;
	if (items && max > 0)
		memcpy(items, s->items, (size_t)(max < s->count ? max : s->count) * SCHED_ITEM_SIZE);
	return s->count;
}
