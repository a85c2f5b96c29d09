/*
 * Stand-in for the native TV engine's scheduler (ProgScheduler.dll): not rebuilt. It keeps the
 * items the host gives it through the instance's method table and reports each change of the
 * list through the ListUpdate back-call. Its clock, a thread of its own, runs each item when its
 * start comes (Reminder; SetChannel then StartRecord on the graph it gives; or Command back-call),
 * then moves a repeating item on to its next start or marks the item completed. A lock keeps the
 * list safe against the host's calls; no back-call is made while it is held.
 */
#include <pthread.h>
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
#define ITEM_CHANNEL_MODE 6036
#define ITEM_CHANNEL 6040
#define ITEM_PROVIDER_COUNT 6072
#define ITEM_PROVIDERS 6076 /* TProviderParams[5] */
#define ITEM_PERIOD 6836
#define ITEM_PERIOD_DAYS 6840 /* w[32]: 'a' + day of the week, Sunday = 0 */
#define ITEM_END_PERIOD 6904  /* TDateTime, 0 for none */
#define ITEM_DISABLED 6940
#define NAME_CHARS 2000
#define FILE_CHARS 1000

enum { TYPE_COMMAND = 1, TYPE_RECORD = 2, TYPE_REMINDER = 3 }; /* Win.Scheduler.EType */
enum { STAGE_COMPLETED = 5 };                                  /* Win.Scheduler.EStage */
enum { PERIOD_DAY = 1, PERIOD_WEEK = 2 };                      /* Win.Scheduler.EPeriod */

_Static_assert(offsetof(SReminderParams, start) == 4032 && sizeof(SReminderParams) == 4048, "reminder");

struct IProgScheduler {
	const IProgSchedulerVtbl *vtbl; /* first, as a C++ interface */
	uint8_t inUse, control, stopping;
	void *backApi;
	SchedulerBackCalls back;
	int nextId, count;
	uint8_t *items; /* count items of SCHED_ITEM_SIZE bytes */
};

static IProgScheduler instance;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER; /* the list changed, or stop */
static pthread_t clockThread;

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
	struct timespec t;
	clock_gettime(CLOCK_REALTIME, &t);
	return 25569.0 + (t.tv_sec + t.tv_nsec / 1e9) / 86400.0;
}

static double start_of(const uint8_t *item)
{
	TDateTime start;
	memcpy(&start, item + ITEM_START, sizeof start);
	return start.value;
}

/* Whether the item waits to run: a known type, not completed, not disabled. */
static int pending(const uint8_t *item)
{
	int type = get_i32(item, ITEM_TYPE);
	return (type == TYPE_COMMAND || type == TYPE_RECORD || type == TYPE_REMINDER)
		&& get_i32(item, ITEM_STAGE) != STAGE_COMPLETED && !item[ITEM_DISABLED];
}

/* Whether the day of the week of the start, in local time, is among the days. */
static int day_ticked(const wchar16 *days, double start)
{
	time_t t = (time_t)((start - 25569.0) * 86400.0);
	struct tm tm;
	localtime_r(&t, &tm);
	for (; *days; days++)
		if (*days - 'a' == tm.tm_wday)
			return 1;
	return 0;
}

/* After a run: a repeating item moves on to its next start after now (every day; every week on
 * its days, or a week on with none), unless that passes its end of repetition; any other item is
 * marked completed. */
static void step_on(uint8_t *item)
{
	int32_t period = get_i32(item, ITEM_PERIOD), stage = STAGE_COMPLETED;
	TDateTime start = { start_of(item) }, end;
	wchar16 days[32];
	double now = now_days();
	int weekdays;
	memcpy(&end, item + ITEM_END_PERIOD, sizeof end);
	memcpy(days, item + ITEM_PERIOD_DAYS, sizeof days);
	days[31] = 0;
	weekdays = period == PERIOD_WEEK && days[0];
	if (period == PERIOD_DAY || period == PERIOD_WEEK) {
		do
			start.value += period == PERIOD_WEEK && !weekdays ? 7 : 1;
		while (start.value <= now);
		for (int n = 0; n < 6 && weekdays && !day_ticked(days, start.value); n++)
			start.value += 1;
		if (!end.value || start.value <= end.value) {
			memcpy(item + ITEM_START, &start, sizeof start);
			return;
		}
	}
	memcpy(item + ITEM_STAGE, &stage, sizeof stage);
}

/* Runs the item through its back-calls, without the lock. The item is the caller's copy: the host
 * may change the list during a back-call. A recording sets its channel first and records on the
 * graph that gives, unless the channel could not be set. */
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
		if (s->back.SetChannel) {
			TSetChannelParams c = { .nProviders = get_i32(item, ITEM_PROVIDER_COUNT), .mode = get_i32(item, ITEM_CHANNEL_MODE) };
			memcpy(c.channelId, item + ITEM_CHANNEL, CHANNEL_ID_SIZE);
			memcpy(c.providers, item + ITEM_PROVIDERS, sizeof c.providers);
			if ((p.graph = s->back.SetChannel(s->backApi, id, &c)) < 0)
				return;
		}
		memcpy(p.fileName, item + ITEM_FILE, sizeof p.fileName);
		p.fileName[FILE_CHARS - 1] = 0;
		memcpy(p.end, &end, sizeof end);
		s->back.StartRecord(s->backApi, id, item + ITEM_CHANNEL, &p);
	} else if (type == TYPE_COMMAND && s->back.Command) {
		s->back.Command(s->backApi, id, get_i32(item, ITEM_FINISH), name);
	}
}

static uint8_t running[SCHED_ITEM_SIZE]; /* the clock's copy of the item it runs */

/* A run's own thread. Mono keeps a native thread that calls into managed code as its own until
 * the thread ends, and waits for it when the process exits; so the clock, which waits for ever,
 * makes no back-call itself. */
static void *run_thread(void *s)
{
	run(s, running);
	list_changed(s);
	return NULL;
}

/* The clock: runs each pending item whose start has come, one at a time, then steps it on;
 * between runs it sleeps until the next start or a change of the list. */
static void *clock_run(void *arg)
{
	IProgScheduler *s = arg;
	pthread_t runner;
	pthread_mutex_lock(&lock);
	while (!s->stopping) {
		double now = now_days(), next = 0;
		int i;
		for (i = 0; i < s->count; i++) {
			uint8_t *item = s->items + (size_t)i * SCHED_ITEM_SIZE;
			if (!pending(item))
				continue;
			if (start_of(item) <= now)
				break;
			if (!next || start_of(item) < next)
				next = start_of(item);
		}
		if (i < s->count) {
			memcpy(running, s->items + (size_t)i * SCHED_ITEM_SIZE, SCHED_ITEM_SIZE);
			step_on(s->items + (size_t)i * SCHED_ITEM_SIZE);
			pthread_mutex_unlock(&lock);
			if (pthread_create(&runner, NULL, run_thread, s) == 0)
				pthread_join(runner, NULL);
			pthread_mutex_lock(&lock);
		} else if (next) {
			double at = (next - 25569.0) * 86400.0;
			struct timespec t = { (time_t)at, (long)((at - (time_t)at) * 1e9) };
			pthread_cond_timedwait(&changed, &lock, &t);
		} else {
			pthread_cond_wait(&changed, &lock);
		}
	}
	pthread_mutex_unlock(&lock);
	return NULL;
}

/* Adds the item, or replaces the one with its id; an id of 0 gets a new id. Returns the id. The
 * clock runs the item when its start comes. */
static int add_item(IProgScheduler *s, const uint8_t *item)
{
	int32_t id;
	int i;
	if (!valid(s) || !item)
		return 0;
	pthread_mutex_lock(&lock);
	id = item_id(item);
	if (id <= 0)
		id = ++s->nextId;
	else if (id > s->nextId)
		s->nextId = id;
	if ((i = item_index(s, id)) < 0) {
		uint8_t *grown = realloc(s->items, (size_t)(s->count + 1) * SCHED_ITEM_SIZE);
		if (!grown) {
			pthread_mutex_unlock(&lock);
			return 0;
		}
		s->items = grown;
		i = s->count++;
	}
	memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE, item, SCHED_ITEM_SIZE);
	memcpy(s->items + (size_t)i * SCHED_ITEM_SIZE + ITEM_ID_OFFSET, &id, sizeof id);
	pthread_cond_signal(&changed);
	pthread_mutex_unlock(&lock);
	list_changed(s);
	return id;
}

static uint8_t delete_item(IProgScheduler *s, int id)
{
	int i;
	if (!valid(s))
		return 0;
	pthread_mutex_lock(&lock);
	if ((i = item_index(s, id)) < 0) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	memmove(s->items + (size_t)i * SCHED_ITEM_SIZE, s->items + (size_t)(i + 1) * SCHED_ITEM_SIZE,
		(size_t)(s->count - i - 1) * SCHED_ITEM_SIZE);
	s->count--;
	pthread_cond_signal(&changed);
	pthread_mutex_unlock(&lock);
	list_changed(s);
	return 1;
}

/* Copies up to max items; returns the item count. With no buffer, returns the count only. */
static int get_items(IProgScheduler *s, uint8_t *items, int max)
{
	int count;
	if (!valid(s))
		return 0;
	pthread_mutex_lock(&lock);
	if (items && max > 0)
		memcpy(items, s->items, (size_t)(max < s->count ? max : s->count) * SCHED_ITEM_SIZE);
	count = s->count;
	pthread_mutex_unlock(&lock);
	return count;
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
	if (pthread_create(&clockThread, NULL, clock_run, &instance) != 0) {
		memset(&instance, 0, sizeof instance);
		return 0;
	}
	*out = &instance;
	return 1;
}

/* Stops the clock, waiting for a run under way, then drops the list. */
void IProgScheduler_DestroyInstance(IProgScheduler *s)
{
	if (!valid(s))
		return;
	pthread_mutex_lock(&lock);
	s->stopping = 1;
	pthread_cond_signal(&changed);
	pthread_mutex_unlock(&lock);
	pthread_join(clockThread, NULL);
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
