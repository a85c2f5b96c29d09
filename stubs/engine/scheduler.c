/*
 * Stand-in for the native TV engine's scheduler (ProgScheduler.dll): not rebuilt. It keeps the
 * items the host gives it through the instance's method table and reports each change of the
 * list through the ListUpdate back-call. It runs no timer: an item whose start has come when it
 * is added or edited is run at once, as the effect of that call (Reminder, StartRecord or
 * Command back-call), then marked completed.
 */
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "engine.h"

/* SItem offsets (Win.Scheduler.SItem) */
#define ITEM_TYPE 0
#define ITEM_ID_OFFSET 4
#define ITEM_STAGE 8
#define ITEM_START 12    /* TDateTime */
#define ITEM_DURATION 20 /* i64, 100 ns units */
#define ITEM_NAME 28     /* w[2000] */
#define ITEM_FILE 4028   /* w[1000] */
#define ITEM_FINISH 6028 /* ECommand */
#define ITEM_CHANNEL 6040
#define ITEM_DISABLED 6940
#define NAME_CHARS 2000
#define FILE_CHARS 1000

enum { TYPE_COMMAND = 1, TYPE_RECORD = 2, TYPE_REMINDER = 3 }; /* Win.Scheduler.EType */
enum { STAGE_COMPLETED = 5 };                                  /* Win.Scheduler.EStage */

_Static_assert(offsetof(SReminderParams, start) == 4032 && sizeof(SReminderParams) == 4048, "reminder");

struct IProgScheduler {
	const IProgSchedulerVtbl *vtbl; /* first, as a C++ interface */
	uint8_t inUse, control;
	void *backApi;
	SchedulerBackCalls back;
	int nextId, count;
	uint8_t *items; /* count items of SCHED_ITEM_SIZE bytes */
};

static IProgScheduler instance;

static int32_t get_i32(const uint8_t *item, int offset)
{
	int32_t v;
	memcpy(&v, item + offset, sizeof v);
	return v;
}

static int item_id(const uint8_t *item)
{
	return get_i32(item, ITEM_ID_OFFSET);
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

/* Now as the engine's time: days from 1899-12-30, UTC. */
static double now_days(void)
{
	return 25569.0 + (double)time(NULL) / 86400.0;
}

static int due(const uint8_t *item)
{
	TDateTime start;
	int type = get_i32(item, ITEM_TYPE);
	memcpy(&start, item + ITEM_START, sizeof start);
	return (type == TYPE_COMMAND || type == TYPE_RECORD || type == TYPE_REMINDER)
		&& get_i32(item, ITEM_STAGE) != STAGE_COMPLETED && !item[ITEM_DISABLED] && start.value <= now_days();
}

/* Runs the item through its back-call. The item is the caller's copy: the host may change the
 * list during the back-call. */
static void run(IProgScheduler *s, const uint8_t *item)
{
	int id = item_id(item), type = get_i32(item, ITEM_TYPE);
	wchar16 name[NAME_CHARS];
	TDateTime start;
	int64_t duration;
	memcpy(name, item + ITEM_NAME, sizeof name);
	name[NAME_CHARS - 1] = 0;
	memcpy(&start, item + ITEM_START, sizeof start);
	memcpy(&duration, item + ITEM_DURATION, sizeof duration);
	if (type == TYPE_REMINDER && s->back.Reminder) {
		SReminderParams p = { .start = start, .duration = duration };
		memcpy(p.channelId, item + ITEM_CHANNEL, CHANNEL_ID_SIZE);
		memcpy(p.text, name, sizeof p.text);
		s->back.Reminder(s->backApi, id, &p);
	} else if (type == TYPE_RECORD && s->back.StartRecord) {
		SRecordStartParams p = { .graph = 0 /* the selected graph */, .actionAfterFinish = get_i32(item, ITEM_FINISH) };
		TDateTime end = { start.value + (double)duration / 864e9 };
		memcpy(p.fileName, item + ITEM_FILE, sizeof p.fileName);
		p.fileName[FILE_CHARS - 1] = 0;
		memcpy(p.end, &end, sizeof end);
		s->back.StartRecord(s->backApi, id, item + ITEM_CHANNEL, &p);
	} else if (type == TYPE_COMMAND && s->back.Command) {
		s->back.Command(s->backApi, id, get_i32(item, ITEM_FINISH), name);
	}
}

/* Adds the item, or replaces the one with its id; an id of 0 gets a new id. Returns the id. An
 * item whose start has come is run, then marked completed. */
static int add_item(IProgScheduler *s, const uint8_t *item)
{
	int32_t id, stage = STAGE_COMPLETED;
	uint8_t copy[SCHED_ITEM_SIZE];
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
	memcpy(copy, item, SCHED_ITEM_SIZE);
	memcpy(copy + ITEM_ID_OFFSET, &id, sizeof id);
	memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE, copy, SCHED_ITEM_SIZE);
	if (due(copy)) {
		run(s, copy);
		if ((i = item_index(s, id)) >= 0)
			memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE + ITEM_STAGE, &stage, sizeof stage);
	}
	list_changed(s);
	return id;
}

static uint8_t delete_item(IProgScheduler *s, int id)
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
static int get_items(IProgScheduler *s, uint8_t *items, int max)
{
	if (!valid(s))
		return 0;
	if (items && max > 0)
		memcpy(items, s->items, (size_t)(max < s->count ? max : s->count) * SCHED_ITEM_SIZE);
	return s->count;
}

static const IProgSchedulerVtbl methods = { add_item, delete_item, get_items };

uint8_t IProgScheduler_CreateInstance(const SCreateInstanceParams *p, IProgScheduler **out)
{
	if (!p || !out || p->size < (int32_t)sizeof *p || instance.inUse)
		return 0;
	memset(&instance, 0, sizeof instance);
	instance.vtbl = &methods;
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
