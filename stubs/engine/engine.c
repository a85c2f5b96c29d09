/*
 * Stand-in for the native TV engine (EngineApi.dll): a device and renderer, not rebuilt.
 * It shows no picture and plays no sound. It keeps what the host sets (channel per graph,
 * video settings, volume, recordings, OSD windows, teletext pages, CI menu state) and gives
 * it back, and it calls the host's back-calls, synchronously, as the effect of the call that
 * causes them; only the picture's start (AfterRenderInit) is reported from a thread of its own,
 * as a real renderer reports it, and a record's stop at its planned end from the record's own.
 * Calls are expected from one thread at a time.
 *
 * Ordinal collisions in Module1.cs (one symbol per ordinal): #141 is Device_CI_OpenMenu (called)
 * and not GetModuleVersion; #278 is Teletext_SetSettings and not Record_GetSettings; #378 is
 * AV_GetMediaProperties, and VideoWindow_CreateScreenShot is bound by its name; #130
 * (Engine_GetBaseDialogStruct or AV_EnumDsFilters) is not exported, since neither is called.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include "engine.h"

_Static_assert(offsetof(SCIMenu, count) == 0x6A14, "SCIMenu");
_Static_assert(offsetof(SCIMenu, items) == 0x612, "SCIMenu");
_Static_assert(offsetof(SPmtParserUpdateChannelParams, channelId) == 1931, "SPmtParser");
_Static_assert(offsetof(TDeviceTunerState, peers) == 76 && sizeof(TDeviceTunerState) == 80, "tuner");
_Static_assert(offsetof(TMediaProperties2, videoFormat) == 888, "TMediaProperties2");
_Static_assert(offsetof(TSetChannelParams, mode) == 596, "TSetChannelParams");
_Static_assert(offsetof(SRecordStartParams, actionAfterFinish) == 2012, "SRecordStartParams");
_Static_assert(sizeof(TStartParams) == 32, "TStartParams");
_Static_assert(offsetof(TRecordStatus, start) == 2024 && sizeof(TRecordStatus) == 2048, "TRecordStatus");
_Static_assert(offsetof(TCreateVideoWindowParams, rect) == 16 && sizeof(TCreateVideoWindowParams) == 32, "TCreateVideoWindowParams");
_Static_assert(offsetof(TGraphItem, channelId) == 2008 && sizeof(TGraphItem) == 2040, "TGraphItem");
_Static_assert(offsetof(TEnumGraphDesctiptions, items) == 16, "TEnumGraphDesctiptions");
_Static_assert(offsetof(TBuffersStatus, isSyncRecord) == 5 && sizeof(TBuffersStatus) == 16, "TBuffersStatus");
_Static_assert(sizeof(TMediaChannelStatus) == 16, "TMediaChannelStatus");
_Static_assert(offsetof(TShowDialogParams, owner) == 24 && sizeof(TShowDialogParams) == 32, "TShowDialogParams");

#define MAX_GRAPHS 16
#define MAX_RECORDS 32
#define MAX_OSD 16
#define MAX_PAGES 128
#define MAX_CI_SLOTS 4
#define FILE_CHARS 1000

/* ProgDvbEngine.ESetChildChannelMode */
enum { MODE_NORMAL = 0, MODE_ONLY_TEST_FOR_CHILD = 1, MODE_CHILD = 2, MODE_BACKGROUND_RECORD = 3,
       MODE_ADD_BLANK_GRAPH = 5, MODE_BACKGROUND2 = 6 };
#define CAPTION_OFFSET 44 /* w[200] caption in the channel record */
#define CAPTION_CHARS 200
/* u8 stream count@853; 32 streams@854 of {u16 PID, u8 type, w[5] language}; u16 audio PID@1270 */
enum { STREAM_COUNT_OFFSET = 853, STREAMS_OFFSET = 854, STREAM_SIZE = 13, MAX_STREAMS = 32,
       AUDIO_PID_OFFSET = 1270, STREAM_AUDIO = 2 };
#define ERROR_CHARS 200
enum { MOSAIC_OK = 0, MOSAIC_IMPOSSIBLE = 3 };
enum { CI_ANSWER_CLOSE = 2 };
enum { EPG_EVENT_SIZE = 8984 };

typedef struct Graph {
	int id;                       /* 0: free slot */
	uint8_t tuned;                /* a channel id is set */
	uint8_t type;                 /* GRAPH_DS_CHANNEL or a background type, while tuned */
	uint8_t hasRecord;            /* the channel record below is set */
	uint8_t channelId[CHANNEL_ID_SIZE];
	uint8_t channel[CHANNEL_SIZE];
	wchar16 file[FILE_CHARS];     /* file played, empty when none */
	uint8_t paused, modal, format3d;
	int8_t ratio, letterBox, subStream;
	int zoom;
	void *window;                 /* host window given to VideoWindow_Create */
	tagRECT rect;
} Graph;

typedef struct Record {
	int id;                       /* 0: free slot */
	int graph, action;
	uint8_t end[8];
	TDateTime start;
	wchar16 file[FILE_CHARS];
} Record;

typedef struct OsdWindow {
	int id, graph;                /* id 0: free slot */
	uint8_t visible;
	int width, height;
} OsdWindow;

typedef struct Page {
	int page, subpage, length, order; /* order 0: free slot */
	uint8_t data[TELETEXT_DATA];
} Page;

static struct {
	uint8_t preinitialized, started, syncRecord, multiChannel, mute;
	int appState, volume, parallax, selected;
	int nextGraph, nextRecord, nextOsd, nextPage;
	void *backApi, *mainWindow;
	EngineBackCalls back;
	Graph graphs[MAX_GRAPHS];
	Record records[MAX_RECORDS];
	OsdWindow osd[MAX_OSD];
	Page pages[MAX_PAGES];
	STeletextSettings teletext;
	uint8_t device[DEVICE_ID_SIZE]; /* device of the last tuning */
	uint8_t ciOpen[MAX_CI_SLOTS];
	SAudioProcessorSettings ap;
	SEqualizerParameters eq;
	char error[ERROR_CHARS];      /* text of the last refusal, empty when none */
} e;

/* A back-call is made only while the engine is started and the host gave that entry. */
#define BACK(name) (e.started && e.back.name)

static void u16copy(wchar16 *dst, int cap, const wchar16 *src)
{
	int n = 0;
	while (src && src[n] && n < cap - 1) {
		dst[n] = src[n];
		n++;
	}
	dst[n] = 0;
}

/* The last refusal's text, for Debug_GetLastErrorText. Calls that open, select, close, play or
 * record clear it when they begin, so after their success there is none; any call that refuses
 * sets it. */
static void set_error(const char *text)
{
	strncpy(e.error, text, ERROR_CHARS - 1);
	e.error[ERROR_CHARS - 1] = 0;
}

/* ---- graphs ---- */

static Graph *graph_find(int id)
{
	if (id == 0)
		id = e.selected;
	for (int i = 0; id > 0 && i < MAX_GRAPHS; i++)
		if (e.graphs[i].id == id)
			return &e.graphs[i];
	return NULL;
}

/* A graph named by the caller; a missing one is a refusal. */
static Graph *graph_arg(int id)
{
	Graph *g = graph_find(id);
	if (!g)
		set_error("no such graph");
	return g;
}

static void graph_select(int id)
{
	if (e.selected == id)
		return;
	e.selected = id;
	if (id && BACK(AfterChangeCurrentGraph))
		e.back.AfterChangeCurrentGraph(e.backApi, id);
}

static Graph *graph_new(void)
{
	for (int i = 0; i < MAX_GRAPHS; i++) {
		Graph *g = &e.graphs[i];
		if (g->id)
			continue;
		memset(g, 0, sizeof *g);
		g->id = ++e.nextGraph;
		if (!e.selected)
			graph_select(g->id);
		return g;
	}
	return NULL;
}

static void *render_init_report(void *graph)
{
	if (BACK(AfterRenderInit))
		e.back.AfterRenderInit(e.backApi, (int)(intptr_t)graph);
	return NULL;
}

/* The picture of what a graph was set to starts after the change is reported, on the renderer's
 * own thread: the host gets the report once it is free again, after the call that set it. */
static void render_init_later(int graph)
{
	pthread_t t;
	if (BACK(AfterRenderInit) && !pthread_create(&t, NULL, render_init_report, (void *)(intptr_t)graph))
		pthread_detach(t);
}

static Graph *graph_with_channel(const uint8_t *channelId)
{
	for (int i = 0; i < MAX_GRAPHS; i++)
		if (e.graphs[i].id && e.graphs[i].tuned &&
		    !memcmp(e.graphs[i].channelId, channelId, CHANNEL_ID_SIZE))
			return &e.graphs[i];
	return NULL;
}

/* ---- recordings ---- */

static void record_report(const Record *r, uint8_t started)
{
	SRecordingStateUpdate u = { r->graph, r->id, started, r->action };
	if (BACK(RecordingStateUpdate))
		e.back.RecordingStateUpdate(e.backApi, &u);
}

/* Stops the recordings of a graph (-1: any) with the given id (0: any); returns how many. */
static int records_stop(int graph, int id)
{
	int n = 0;
	for (int i = 0; i < MAX_RECORDS; i++) {
		Record *r = &e.records[i];
		if (!r->id || (graph != -1 && r->graph != graph) || (id && r->id != id))
			continue;
		Record stopped = *r;
		if (!__sync_bool_compare_and_swap(&r->id, stopped.id, 0))
			continue; /* its planned end (record_end_wait) and the host stopped it at once */
		record_report(&stopped, 0);
		n++;
	}
	return n;
}

static Record *record_latest(int graph)
{
	Record *best = NULL;
	for (int i = 0; i < MAX_RECORDS; i++) {
		Record *r = &e.records[i];
		if (r->id && (graph == -1 || r->graph == graph) && (!best || r->id > best->id))
			best = r;
	}
	return best;
}

/* A graph opened or closed beside the selected one changes the list of graphs: it is reported as
 * the current graph's change, which is when the host reads the list again. */
static void graphs_changed(int id)
{
	if (id != e.selected && e.selected && BACK(AfterChangeCurrentGraph))
		e.back.AfterChangeCurrentGraph(e.backApi, e.selected);
}

static void graph_close(Graph *g)
{
	int id = g->id;
	records_stop(id, 0);
	for (int i = 0; i < MAX_OSD; i++)
		if (e.osd[i].graph == id)
			e.osd[i].id = 0;
	g->id = 0;
	if (e.selected != id) {
		graphs_changed(id);
		return;
	}
	e.selected = 0;
	for (int i = 0; i < MAX_GRAPHS; i++)
		if (e.graphs[i].id) {
			graph_select(e.graphs[i].id);
			break;
		}
}

/* ---- engine ---- */

/* TPreinitializationParams: i32 size@0; u8 in a new process@4; u8 no graph mode@5. */
uint8_t Engine_Preinitialization(const void *par)
{
	if (!par)
		return 0;
	e.preinitialized = 1;
	return 1;
}

uint8_t Engine_Start(const TStartParams *par)
{
	e.error[0] = 0;
	if (!par || par->size < (int32_t)sizeof(TStartParams)) {
		set_error("engine start: bad parameters");
		return 0;
	}
	e.backApi = par->backApi;
	e.mainWindow = par->mainWindow;
	if (par->table)
		e.back = *par->table;
	else
		memset(&e.back, 0, sizeof e.back);
	e.started = 1;
	return 1;
}

uint8_t Engine_Stop(void)
{
	if (!e.started)
		return 0;
	records_stop(-1, 0);
	e.started = 0;
	return 1;
}

uint8_t Engine_IsStarted(void)
{
	return e.started;
}

uint8_t Engine_Finalization(void)
{
	memset(&e, 0, sizeof e);
	return 1;
}

uint8_t Engine_ChangingApplicationState(int state)
{
	e.appState = state;
	return 1;
}

uint8_t Engine_About(TAboutEngine *about)
{
	if (!about)
		return 0;
	memset(about, 0, sizeof *about);
	about->registrationState = 1; /* Trial: the stand-in is never registered nor activated */
	about->x64 = sizeof(void *) == 8;
	return 1;
}

/* Engine_SetChannel's modes (ProgDvbEngine.ESetChildChannelMode):
 * - Normal (0): sets the channel on the selected graph, or on a new graph when none is selected.
 * - OnlyTestForChild (1): a probe that changes nothing and reports nothing: returns the graph a
 *   Normal set would use (the selected graph, or the id a new graph would get), -1 when none
 *   could be had.
 * - Child (2), BackgroundRecord (3), AddBlankGraph (5), Background2 (6): open a new graph beside
 *   the selected one (the first graph becomes the selected one) and set the channel there.
 * - Any other mode (None, ApplyDynamicUrlValue, ...) is refused.
 * A channel is given by its id and, optionally, its record; with neither (all-zero id, no record)
 * the graph is left blank. The graph's type for VideoWindow_EnumGraphs follows the mode:
 * BackgroundRecord and Background2 their own types, the rest DsChannel.
 * Returns the graph id, or -1. Reports the new graph, the tuner state and the channel change, then,
 * for a channel, the picture's start (render_init_later). The ChannelChange back-call is not
 * made here: it asks the host to change the channel, and the host answers by calling this
 * function. */
int Engine_SetChannel(const TSetChannelParams *p)
{
	static const uint8_t noId[CHANNEL_ID_SIZE];
	Graph *g = NULL;
	int newGraph;
	e.error[0] = 0;
	if (!e.started || !p) {
		set_error(e.started ? "set channel: no parameters" : "set channel: engine not started");
		return -1;
	}
	switch (p->mode) {
	case MODE_NORMAL:
	case MODE_ONLY_TEST_FOR_CHILD:
		newGraph = !(g = graph_find(0));
		break;
	case MODE_CHILD:
	case MODE_BACKGROUND_RECORD:
	case MODE_ADD_BLANK_GRAPH:
	case MODE_BACKGROUND2:
		newGraph = 1;
		break;
	default:
		set_error("set channel: unknown mode");
		return -1;
	}
	if (p->mode == MODE_ONLY_TEST_FOR_CHILD) {
		if (g)
			return g->id;
		for (int i = 0; i < MAX_GRAPHS; i++)
			if (!e.graphs[i].id)
				return e.nextGraph + 1; /* graph_new's next id */
		set_error("set channel: no free graph");
		return -1;
	}
	if (newGraph && !(g = graph_new())) {
		set_error("set channel: no free graph");
		return -1;
	}
	memcpy(g->channelId, p->channelId, CHANNEL_ID_SIZE);
	g->tuned = p->channel != NULL || memcmp(p->channelId, noId, CHANNEL_ID_SIZE);
	g->type = p->mode == MODE_BACKGROUND_RECORD ? GRAPH_BACKGROUND_RECORD :
		p->mode == MODE_BACKGROUND2 ? GRAPH_BACKGROUND2 : GRAPH_DS_CHANNEL;
	g->hasRecord = p->channel != NULL;
	if (p->channel)
		memcpy(g->channel, p->channel, CHANNEL_SIZE);
	g->file[0] = 0;
	g->paused = 0;
	if (p->nProviders > 0)
		memcpy(e.device, p->providers[0] + 24, DEVICE_ID_SIZE);
	if (BACK(UpdateTunerState)) {
		TDeviceTunerState s = { .size = sizeof s };
		Device_GetSignalState(&s);
	}
	graphs_changed(newGraph ? g->id : e.selected);
	if (BACK(AfterChannelChange))
		e.back.AfterChannelChange(e.backApi, g->id, g->hasRecord ? g->channel : NULL);
	if (g->tuned)
		render_init_later(g->id);
	return g->id;
}

const uint8_t *Engine_GetCurrentChannel(int graph)
{
	Graph *g = graph_arg(graph);
	return g && g->hasRecord ? g->channel : NULL;
}

void *Engine_GetPluginsMenu(void)
{
	return NULL; /* the stand-in loads no plugins */
}

uint32_t Engine_SendModuleMessage(uint32_t message, uint32_t wParam, uint32_t lParam)
{
	(void)message, (void)wParam, (void)lParam;
	return 0;
}

uint8_t Module_ShowDialog(const TShowDialogParams *p)
{
	(void)p;
	return 0; /* the stand-in loads no modules, so no device has a module dialog */
}

uint8_t Debug_ShowFilerManagerTree(int graph, void *parent)
{
	(void)graph, (void)parent;
	return 0; /* no filter graph to show */
}

/* Copies the last refusal's text (see set_error), cut to size - 1 chars; false and an empty
 * buffer when there is none. */
uint8_t Debug_GetLastErrorText(wchar16 *buffer, int size)
{
	int n = 0;
	if (!buffer || size <= 0)
		return 0;
	for (; e.error[n] && n < size - 1; n++)
		buffer[n] = (uint8_t)e.error[n];
	buffer[n] = 0;
	return n > 0;
}

/* ---- video window ---- */

/* Keeps the host window and the rectangle with the graph (0 = the selected graph). */
uint8_t VideoWindow_Create(const TCreateVideoWindowParams *p)
{
	Graph *g;
	e.error[0] = 0;
	if (!e.started || !p || p->size < (int32_t)sizeof *p) {
		set_error(e.started ? "video window: bad parameters" : "video window: engine not started");
		return 0;
	}
	if (!(g = graph_arg(p->graph)))
		return 0;
	g->window = p->window;
	g->rect = p->rect;
	return 1;
}

/* Lists the open graphs in slot order, at most capacity of them: type (a file played = File, a
 * channel = the type its Engine_SetChannel mode gave, else Blank), id, caption (the channel
 * record's caption, the file name, or empty) and channel id (zero when none). */
uint8_t VideoWindow_EnumGraphs(TEnumGraphDesctiptions *p)
{
	int n = 0;
	if (!p || p->capacity < 0)
		return 0;
	for (int i = 0; i < MAX_GRAPHS && n < p->capacity; i++) {
		Graph *g = &e.graphs[i];
		TGraphItem *it;
		if (!g->id)
			continue;
		it = &p->items[n++];
		memset(it, 0, sizeof *it);
		it->graph = g->id;
		if (g->file[0]) {
			it->type = GRAPH_FILE;
			u16copy(it->caption, FILE_CHARS, g->file);
		} else if (g->tuned) {
			it->type = g->type;
			memcpy(it->channelId, g->channelId, CHANNEL_ID_SIZE);
			if (g->hasRecord) /* packed record: copy the bytes; the zeroed rest ends the text */
				memcpy(it->caption, g->channel + CAPTION_OFFSET, CAPTION_CHARS * sizeof(wchar16));
		}
	}
	p->count = n;
	p->currentGraph = e.selected ? e.selected : -1;
	p->maxGraphsCount = MAX_GRAPHS;
	return 1;
}

uint8_t VideoWindow_MoveWindow(int graph, const tagRECT *rect)
{
	Graph *g = graph_arg(graph);
	if (!g || !rect)
		return 0;
	g->rect = *rect;
	return 1;
}

uint8_t VideoWindow_SelectGraph(int graph)
{
	Graph *g;
	e.error[0] = 0;
	if (!(g = graph_arg(graph)))
		return 0;
	graph_select(g->id);
	return 1;
}

uint8_t VideoWindow_CloseGraph(int graph)
{
	Graph *g;
	e.error[0] = 0;
	if (graph == -2) {
		for (int i = 0; i < MAX_GRAPHS; i++)
			if (e.graphs[i].id)
				graph_close(&e.graphs[i]);
		return 1;
	}
	if (!(g = graph_arg(graph)))
		return 0;
	graph_close(g);
	return 1;
}

uint8_t VideoWindow_ParentControlDialogMode(int graph, uint8_t modal)
{
	Graph *g;
	if (graph == -1) {
		for (int i = 0; i < MAX_GRAPHS; i++)
			e.graphs[i].modal = modal;
		return 1;
	}
	if (!(g = graph_arg(graph)))
		return 0;
	g->modal = modal;
	return 1;
}

int VideoWindow_GetVideoZoom(int graph)
{
	Graph *g = graph_arg(graph);
	return g ? g->zoom : 0;
}

uint8_t VideoWindow_SetVideoZoom(int graph, int zoom)
{
	Graph *g = graph_arg(graph);
	if (!g)
		return 0;
	g->zoom = zoom;
	return 1;
}

int8_t VideoWindow_GetVideoRatio(int graph)
{
	Graph *g = graph_arg(graph);
	return g ? g->ratio : 0;
}

uint8_t VideoWindow_SetVideoRatio(int graph, int8_t ratio)
{
	Graph *g = graph_arg(graph);
	if (!g)
		return 0;
	g->ratio = ratio;
	return 1;
}

int8_t VideoWindow_GetLetterBox(int graph)
{
	Graph *g = graph_arg(graph);
	return g ? g->letterBox : 0;
}

uint8_t VideoWindow_SetLetterBox(int graph, int8_t letterBox)
{
	Graph *g = graph_arg(graph);
	if (!g)
		return 0;
	g->letterBox = letterBox;
	return 1;
}

uint8_t VideoWindow_Get3DFormat(int graph)
{
	Graph *g = graph_arg(graph);
	return g ? g->format3d : 0;
}

uint8_t VideoWindow_Set3DFormat(int graph, uint8_t format)
{
	Graph *g = graph_arg(graph);
	if (!g)
		return 0;
	g->format3d = format;
	return 1;
}

/* -100000 reads the parallax; any other value sets it. Returns the parallax. */
int VideoWindow_GetSetParallax(int value)
{
	if (value != -100000)
		e.parallax = value;
	return e.parallax;
}

uint8_t VideoWindow_MultiChannelRendering(uint8_t all)
{
	e.multiChannel = all;
	return 1;
}

static void u16_to_utf8(char *dst, int cap, const wchar16 *src);

static void put_le32(uint8_t *p, uint32_t v)
{
	for (int i = 0; i < 4; i++)
		p[i] = (uint8_t)(v >> 8 * i);
}

/* There is no picture: writes a black one of the graph's video window size, as a 24-bit BMP (the
 * one format the stand-in knows, named by ".bmp"). Refused when the graph plays nothing. */
uint8_t VideoWindow_CreateScreenShot(int graph, const wchar16 *fileName, int quality)
{
	char path[FILE_CHARS * 3 + 1];
	uint8_t head[54] = { 'B', 'M' }, *row;
	int width, height, rowSize, ok;
	size_t n;
	FILE *f;
	Graph *g;
	(void)quality;
	e.error[0] = 0;
	if (!(g = graph_arg(graph)))
		return 0;
	if (!g->tuned && !g->file[0]) {
		set_error("screenshot: the graph plays nothing");
		return 0;
	}
	u16_to_utf8(path, sizeof path, fileName);
	if ((n = strlen(path)) < 4 || strcasecmp(path + n - 4, ".bmp") != 0) {
		set_error("screenshot: not a .bmp file name");
		return 0;
	}
	width = g->rect.right > g->rect.left ? g->rect.right - g->rect.left : 0;
	height = g->rect.bottom > g->rect.top ? g->rect.bottom - g->rect.top : 0;
	rowSize = (width * 3 + 3) & ~3;
	put_le32(head + 2, 54 + rowSize * height);
	put_le32(head + 10, 54);
	put_le32(head + 14, 40);
	put_le32(head + 18, width);
	put_le32(head + 22, height);
	head[26] = 1;
	head[28] = 24;
	put_le32(head + 34, rowSize * height);
	if (!(f = fopen(path, "wb"))) {
		set_error("screenshot: the file cannot be written");
		return 0;
	}
	row = calloc(1, rowSize + 1);
	ok = row && fwrite(head, 1, sizeof head, f) == sizeof head;
	for (int y = 0; ok && y < height; y++)
		ok = fwrite(row, 1, rowSize, f) == (size_t)rowSize;
	free(row);
	if (fclose(f) != 0 || !ok) {
		remove(path);
		set_error("screenshot: the file cannot be written");
		return 0;
	}
	return 1;
}

/* ---- playback (on the selected graph) ---- */

uint8_t Playback_Play(const wchar16 *fileName)
{
	Graph *g;
	e.error[0] = 0;
	if (!e.started || !fileName || !fileName[0]) {
		set_error(e.started ? "play: no file name" : "play: engine not started");
		return 0;
	}
	if (!(g = graph_find(0)) && !(g = graph_new())) {
		set_error("play: no free graph");
		return 0;
	}
	g->tuned = g->hasRecord = g->paused = 0;
	u16copy(g->file, FILE_CHARS, fileName);
	if (BACK(AfterChangeCurrentGraph)) /* the graph's kind is now a file */
		e.back.AfterChangeCurrentGraph(e.backApi, g->id);
	if (BACK(AfterFileChannelChange))
		e.back.AfterFileChannelChange(e.backApi, g->id, g->file);
	render_init_later(g->id);
	return 1;
}

static Graph *graph_playing(void)
{
	Graph *g = graph_find(0);
	return g && (g->tuned || g->file[0]) ? g : NULL;
}

uint8_t Playback_Pause(void)
{
	Graph *g = graph_playing();
	if (!g)
		return 0;
	g->paused = !g->paused;
	return 1;
}

uint8_t Playback_Stop(void)
{
	Graph *g = graph_find(0);
	if (!g || !g->file[0])
		return 0;
	g->file[0] = 0;
	g->paused = 0;
	return 1;
}

uint8_t Playback_First(void)
{
	return graph_playing() != NULL;
}

/* The stand-in plays no time: a file sent to its end has finished, and is reported so; a channel
 * is at its live end already. */
uint8_t Playback_Last(void)
{
	Graph *g = graph_playing();
	if (g && g->file[0] && BACK(FilePlaybackFinish))
		e.back.FilePlaybackFinish(e.backApi, g->id);
	return g != NULL;
}

uint8_t Playback_IsPaused(int graph)
{
	Graph *g = graph_arg(graph);
	return g ? g->paused : 0;
}

const uint8_t *Playback_GetChannelFromTsFile(void)
{
	return NULL; /* the stand-in reads no transport stream */
}

/* ---- audio and video ---- */

uint8_t AV_SetVolume(int volume, uint8_t mute)
{
	e.volume = volume;
	e.mute = mute;
	if (BACK(UpdateMuteAndVolume))
		e.back.UpdateMuteAndVolume(e.backApi, volume, mute);
	return 1;
}

uint8_t AV_GetVolume(int *volume, uint8_t *mute)
{
	if (volume)
		*volume = e.volume;
	if (mute)
		*mute = e.mute;
	return 1;
}

uint8_t AV_SetSyncRecordMode(uint8_t sync)
{
	e.syncRecord = sync;
	return 1;
}

/* Fills the 16-byte head: isSyncRecord as set by AV_SetSyncRecordMode, the rest 0. */
uint8_t AV_GetBufferInfo(TBuffersStatus *s)
{
	if (!s)
		return 0;
	memset(s, 0, sizeof *s);
	s->isSyncRecord = e.syncRecord != 0;
	return 1;
}

/* The stand-in's channels are never scrambled; traffic is present while the graph (0 = the
 * selected one) plays a channel. */
uint8_t AV_GetChannelStatus(int graph, TMediaChannelStatus *s)
{
	Graph *g = graph_arg(graph);
	if (!g || !s)
		return 0;
	memset(s, 0, sizeof *s);
	s->trafficPresent = g->tuned;
	return 1;
}

/* Stream -1 with no channel asks for the stream list again. An audio stream chosen is the one the
 * graph's channel record reports from then on (its PID at AUDIO_PID_OFFSET). */
uint8_t AV_SetChannelSubStream(int8_t stream, const uint8_t *channel, int param)
{
	Graph *g = graph_find(0);
	(void)channel, (void)param;
	if (!g || !g->tuned)
		return 0;
	if (stream >= 0)
		g->subStream = stream;
	if (stream >= 0 && stream < MAX_STREAMS && g->hasRecord && stream < g->channel[STREAM_COUNT_OFFSET] &&
	    g->channel[STREAMS_OFFSET + STREAM_SIZE * stream + 2] == STREAM_AUDIO)
		memcpy(g->channel + AUDIO_PID_OFFSET, g->channel + STREAMS_OFFSET + STREAM_SIZE * stream, 2);
	return 1;
}

int AV_GetRenderSupportedCaps(int renderer)
{
	(void)renderer;
	return 3; /* VRC_Supported | VRC_SupperZoom: letterbox (super zoom too) and 3D are kept per graph */
}

/* The stand-in decodes nothing: no video, sizes 0, texts empty. */
uint8_t AV_GetMediaProperties(uint8_t realTimeOnly, TMediaProperties2 *r)
{
	(void)realTimeOnly;
	if (!r || !graph_playing())
		return 0;
	r->videoPresent = 0;
	r->width = r->height = r->widthAfterCut = r->heightAfterCut = 0;
	r->videoBitrate = r->audioBitrate = 0;
	r->frameRate[0] = r->ratio[0] = r->audioFormat[0] = r->renderMode[0] = r->videoFormat[0] = 0;
	return 1;
}

uint8_t AV_AudioProcessor_GetSettings(SAudioProcessorSettings *s)
{
	if (!s)
		return 0;
	*s = e.ap;
	s->present = 1;
	return 1;
}

uint8_t AV_AudioProcessor_SetSettings(const SAudioProcessorSettings *s)
{
	if (!s)
		return 0;
	e.ap = *s;
	return 1;
}

uint8_t AV_AudioProcessor_Equalizer_GetBands(SEqualizerParameters *p)
{
	if (!p)
		return 0;
	*p = e.eq;
	return 1;
}

uint8_t AV_AudioProcessor_Equalizer_SetBands(const SEqualizerParameters *p)
{
	if (!p)
		return 0;
	e.eq = *p;
	return 1;
}

/* No sound passes the stand-in, so the spectrum is flat. */
uint8_t AV_AudioProcessor_Spectrum_Get(SSpectrumParameters *p)
{
	if (!p || !e.ap.spectrumEnabled)
		return 0;
	if (p->count < 0)
		p->count = 0;
	if (p->count > 64)
		p->count = 64;
	memset(p->values, 0, sizeof p->values);
	return 1;
}

/* ---- recording ---- */

/* The C library's current time as a TDateTime: days since 1899-12-30 (25569 days before the
 * Unix epoch), UTC. */
static TDateTime now_utc(void)
{
	struct timespec t;
	TDateTime d = { 0 };
	if (clock_gettime(CLOCK_REALTIME, &t) == 0)
		d.value = 25569.0 + (t.tv_sec + t.tv_nsec / 1e9) / 86400.0;
	return d;
}

/* A record's planned end as a TDateTime's value; 0 when it has none. */
static double record_end(const Record *r)
{
	TDateTime end;
	memcpy(&end, r->end, sizeof end);
	return end.value;
}

/* A record's own thread waits for its planned end, then stops it as Record_Stop does; a record
 * stopped before then is left alone. */
static void *record_end_wait(void *arg)
{
	int id = (int)(intptr_t)arg;
	for (;;) {
		Record *r = NULL;
		double left;
		for (int i = 0; i < MAX_RECORDS; i++)
			if (e.records[i].id == id)
				r = &e.records[i];
		if (!r || !record_end(r))
			return NULL;
		if ((left = (record_end(r) - now_utc().value) * 86400.0) <= 0) {
			records_stop(-1, id);
			return NULL;
		}
		struct timespec t = { (time_t)left, (long)((left - (time_t)left) * 1e9) };
		nanosleep(&t, NULL);
	}
}

/* Starts a record of the graph (0 = the selected one), which must play a channel or a file; a
 * record with a planned end stops then. Returns the record id, 0 when refused. */
int Record_Start(const SRecordStartParams *p)
{
	Graph *g;
	pthread_t t;
	e.error[0] = 0;
	if (!e.started || !p) {
		set_error(e.started ? "record start: no parameters" : "record start: engine not started");
		return 0;
	}
	if (!(g = graph_find(p->graph))) {
		set_error("record start: no graph");
		return 0;
	}
	if (!g->tuned && !g->file[0]) {
		set_error("record start: the graph plays nothing");
		return 0;
	}
	for (int i = 0; i < MAX_RECORDS; i++) {
		Record *r = &e.records[i];
		if (r->id)
			continue;
		r->id = ++e.nextRecord;
		r->graph = g->id;
		r->action = p->actionAfterFinish;
		memcpy(r->end, p->end, sizeof r->end);
		r->start = now_utc();
		u16copy(r->file, FILE_CHARS, p->fileName);
		record_report(r, 1);
		if (record_end(r) && !pthread_create(&t, NULL, record_end_wait, (void *)(intptr_t)r->id))
			pthread_detach(t);
		return r->id;
	}
	set_error("record start: too many records");
	return 0;
}

static int graph_or_all(int graph)
{
	Graph *g;
	if (graph == -1)
		return -1;
	g = graph_arg(graph);
	return g ? g->id : -2;
}

uint8_t Record_Stop(int graph, int recProcId)
{
	int id;
	e.error[0] = 0;
	if ((id = graph_or_all(graph)) == -2)
		return 0;
	if (records_stop(id, recProcId) > 0)
		return 1;
	set_error("record stop: no such record");
	return 0;
}

uint8_t Record_IsRecording(int graph)
{
	int id = graph_or_all(graph);
	return id != -2 && record_latest(id) != NULL;
}

/* UTF-16 to UTF-8, for the C library's file calls; cut to fit cap bytes with the end 0. */
static void u16_to_utf8(char *dst, int cap, const wchar16 *src)
{
	static const uint8_t lead[5] = { 0, 0, 0xC0, 0xE0, 0xF0 };
	int n = 0;
	for (; src && *src; src++) {
		uint32_t c = *src;
		int len;
		if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++src - 0xDC00);
		len = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
		if (n + len >= cap)
			break;
		dst[n] = (char)(lead[len] | c >> 6 * (len - 1));
		for (int k = 1; k < len; k++)
			dst[n + k] = (char)(0x80 | (c >> 6 * (len - 1 - k) & 0x3F));
		n += len;
	}
	dst[n] = 0;
}

/* The file's size (0 when it is not on disk) and the bytes free for users in its folder (0 when
 * unknown; a name without a folder is in the current one). */
static void file_sizes(const wchar16 *name, int64_t *size, int64_t *freeBytes)
{
	char path[FILE_CHARS * 3 + 1], *slash;
	struct stat st;
	struct statvfs vfs;
	u16_to_utf8(path, sizeof path, name);
	*size = *freeBytes = 0;
	if (!path[0])
		return;
	if (stat(path, &st) == 0 && S_ISREG(st.st_mode))
		*size = st.st_size;
	if (!(slash = strrchr(path, '/')))
		strcpy(path, ".");
	else
		slash[slash == path] = 0; /* "/name" keeps "/" */
	if (statvfs(path, &vfs) == 0)
		*freeBytes = (int64_t)vfs.f_bavail * (int64_t)vfs.f_frsize;
}

uint8_t Record_GetStatus(TRecordStatus *s)
{
	Record *r = NULL;
	int graph;
	if (!s || (graph = graph_or_all(s->graph)) == -2)
		return 0;
	if (!s->recProcId)
		r = record_latest(graph);
	for (int i = 0; !r && s->recProcId && i < MAX_RECORDS; i++)
		if (e.records[i].id == s->recProcId && (graph == -1 || e.records[i].graph == graph))
			r = &e.records[i];
	if (!r)
		return 0;
	s->graph = r->graph;
	s->recProcId = r->id;
	s->recording = 1;
	s->finishCommand = r->action;
	memcpy(s->end, r->end, sizeof s->end);
	u16copy(s->fileName, FILE_CHARS, r->file);
	s->start = r->start;
	file_sizes(r->file, &s->fileSize, &s->freeOnDisk);
	return 1;
}

/* ---- OSD windows: the handle is the window id ---- */

static OsdWindow *osd_find(void *window)
{
	int id = (int)(intptr_t)window;
	for (int i = 0; id > 0 && i < MAX_OSD; i++)
		if (e.osd[i].id == id)
			return &e.osd[i];
	return NULL;
}

int OSD_GetMaxWindowCount(int graph)
{
	(void)graph;
	return MAX_OSD;
}

void *OSD_AddWindow(int graph, const void *p)
{
	Graph *g = graph_arg(graph);
	(void)p;
	if (!e.started || !g)
		return NULL;
	for (int i = 0; i < MAX_OSD; i++) {
		OsdWindow *w = &e.osd[i];
		if (w->id)
			continue;
		memset(w, 0, sizeof *w);
		w->id = ++e.nextOsd;
		w->graph = g->id;
		return (void *)(intptr_t)w->id;
	}
	return NULL;
}

uint8_t OSD_SetWindowVisible(void *window, uint8_t visible)
{
	OsdWindow *w = osd_find(window);
	if (!w)
		return 0;
	w->visible = visible;
	return 1;
}

uint8_t OSD_DeleteWindow(void *window)
{
	OsdWindow *w = osd_find(window);
	if (!w)
		return 0;
	w->id = 0;
	return 1;
}

/* The pixels are not kept: only the size of the last bitmap. */
uint8_t OSD_SetBitmap(void *window, int width, int height, const uint8_t *data)
{
	OsdWindow *w = osd_find(window);
	if (!w || !data)
		return 0;
	w->width = width;
	w->height = height;
	return 1;
}

/* ---- teletext ---- */

_Static_assert(offsetof(STeletextPage, update) == 1040 && sizeof(STeletextPage) == 1044, "page");

static int page_count(int page)
{
	int n = 0;
	for (int i = 0; i < MAX_PAGES; i++)
		n += e.pages[i].order && e.pages[i].page == page;
	return n;
}

uint8_t EngineStub_PutTeletextPage(int page, int subpage, const uint8_t *data, int length)
{
	Page *slot = NULL;
	if (length < 0 || (length && !data))
		return 0;
	for (int i = 0; i < MAX_PAGES && !slot; i++)
		if (e.pages[i].order && e.pages[i].page == page && e.pages[i].subpage == subpage)
			slot = &e.pages[i];
	for (int i = 0; i < MAX_PAGES && !slot; i++)
		if (!e.pages[i].order)
			slot = &e.pages[i];
	if (!slot)
		return 0;
	slot->page = page;
	slot->subpage = subpage;
	slot->length = length < TELETEXT_DATA ? length : TELETEXT_DATA;
	slot->order = ++e.nextPage;
	if (slot->length)
		memcpy(slot->data, data, slot->length);
	if (BACK(TeletextPageUpdated))
		e.back.TeletextPageUpdated(e.backApi, page, subpage, page_count(page));
	return 1;
}

uint8_t Teletext_SetSettings(int dataForm, STeletextSettings *settings)
{
	if (!settings || (dataForm != TELETEXT_GET && dataForm != TELETEXT_SET))
		return 0;
	if (dataForm == TELETEXT_SET)
		e.teletext = *settings;
	else
		*settings = e.teletext;
	return 1;
}

uint8_t Teletext_GetData(int page, STeletextPage *p)
{
	Page *found = NULL;
	if (!p)
		return 0;
	for (int i = 0; i < MAX_PAGES; i++) {
		Page *s = &e.pages[i];
		if (!s->order || s->page != page)
			continue;
		if (p->subpage < 0 ? (!found || s->order > found->order) : s->subpage == p->subpage)
			found = s;
	}
	if (!found)
		return 0;
	p->page = found->page;
	p->subpage = found->subpage;
	p->subpageCount = page_count(page);
	p->length = found->length;
	p->update = found->order;
	memcpy(p->data, found->data, found->length);
	return 1;
}

/* ---- EPG ---- */

uint8_t EngineStub_PutEpgEvent(const void *event)
{
	int32_t size;
	if (!event)
		return 0;
	memcpy(&size, event, sizeof size);
	if (size != EPG_EVENT_SIZE || !BACK(EpgEvent))
		return 0;
	e.back.EpgEvent(e.backApi, event);
	return 1;
}

/* ---- mosaic: no picture, so the bitmap handle is always 0 ---- */

uint8_t Mosaic_RequestImages(const SMosaicRequestParams *p)
{
	if (!e.started || !p || p->count < 0 || p->count > 64)
		return 0;
	for (int i = 0; i < p->count; i++) {
		SMosaicImage image = { MOSAIC_IMPOSSIBLE, { 0 }, 0 };
		memcpy(image.channelId, p->channelIds[i], CHANNEL_ID_SIZE);
		if (graph_with_channel(p->channelIds[i]))
			image.result = MOSAIC_OK;
		if (BACK(MosaicImageReceive))
			e.back.MosaicImageReceive(e.backApi, &image);
	}
	return 1;
}

/* ---- device ---- */

/* In: size (at least 80) and a device id at 36 (all zero: the tuned device). Out: the state,
 * also reported through UpdateTunerState. A tuned device is locked. */
/* Device_GetAttribute: DeviceType gives the device's tuner type; of the flags, IsStarted is set
 * while a graph plays a channel of the device, and IsNetwork for an IPTV tuner. */
enum { ATTR_IS_NETWORK = 0x20, ATTR_IS_STARTED = 0x40, ATTR_DEVICE_TYPE = 100000, TUNER_IPTV = 6 };

int Device_GetAttribute(const uint8_t *device, int attribute)
{
	int used = 0;
	if (!device)
		return 0;
	for (int i = 0; i < MAX_GRAPHS; i++)
		used |= e.graphs[i].id && e.graphs[i].tuned && !memcmp(e.graphs[i].channelId, device, DEVICE_ID_SIZE);
	switch (attribute) {
	case ATTR_DEVICE_TYPE:
		return device[DEVICE_ID_SIZE - 1];
	case ATTR_IS_STARTED:
		return used;
	case ATTR_IS_NETWORK:
		return device[DEVICE_ID_SIZE - 1] == TUNER_IPTV;
	default:
		return 0;
	}
}

uint8_t Device_GetSignalState(TDeviceTunerState *r)
{
	static const uint8_t none[DEVICE_ID_SIZE];
	uint8_t device[DEVICE_ID_SIZE];
	int32_t size;
	int tuned = 0;
	if (!r || r->size < (int32_t)sizeof *r)
		return 0;
	for (int i = 0; i < MAX_GRAPHS; i++)
		tuned |= e.graphs[i].id && e.graphs[i].tuned;
	memcpy(device, r->deviceId, DEVICE_ID_SIZE);
	if (!memcmp(device, none, DEVICE_ID_SIZE))
		memcpy(device, e.device, DEVICE_ID_SIZE);
	else if (memcmp(device, e.device, DEVICE_ID_SIZE))
		tuned = 0;
	size = r->size;
	memset(r, 0, sizeof *r);
	r->size = size;
	memcpy(r->deviceId, device, DEVICE_ID_SIZE);
	r->present = r->locked = tuned;
	r->levelPercent = r->quality = tuned ? 100 : 0;
	if (BACK(UpdateTunerState))
		e.back.UpdateTunerState(e.backApi, r);
	return 1;
}

/* The stand-in's CAM has an empty menu. */
uint8_t Device_CI_OpenMenu(int slot)
{
	SCIMenu *menu;
	if (!e.started || slot < 0 || slot >= MAX_CI_SLOTS || !(menu = calloc(1, sizeof *menu)))
		return 0;
	e.ciOpen[slot] = 1;
	menu->isMenu = 1;
	if (BACK(CIUpdateMenu))
		e.back.CIUpdateMenu(e.backApi, menu);
	free(menu);
	return 1;
}

uint8_t Device_CI_CloseMenu(int slot)
{
	uint8_t wasOpen;
	if (slot < 0 || slot >= MAX_CI_SLOTS)
		return 0;
	wasOpen = e.ciOpen[slot];
	e.ciOpen[slot] = 0;
	return wasOpen;
}

uint8_t Device_CI_Answer(const SCIAnswer *a)
{
	if (!a || a->slot < 0 || a->slot >= MAX_CI_SLOTS || !e.ciOpen[a->slot])
		return 0;
	if (a->kind == CI_ANSWER_CLOSE)
		e.ciOpen[a->slot] = 0;
	return 1;
}

/* ---- scanner: the stand-in creates no scanner environment ---- */

uint8_t Scanner_Terminated(void *environment)
{
	(void)environment;
	return 0;
}

uint8_t Scanner_DestroyEnvironment(void *environment)
{
	(void)environment;
	return 0;
}

/* Reports the graph's channel as read again from the stream: unchanged. */
uint8_t Scanner_PlayTimePmtParser_UpdateCurrentChannel(int graph)
{
	SPmtParserUpdateChannelParams p;
	Graph *g = graph_arg(graph);
	if (!g || !g->hasRecord)
		return 0;
	memset(&p, 0, sizeof p);
	p.graph = g->id;
	memcpy(p.channel, g->channel, CHANNEL_SIZE);
	memcpy(p.channelId, g->channelId, CHANNEL_ID_SIZE);
	if (BACK(PmtParserChannelUpdate))
		e.back.PmtParserChannelUpdate(e.backApi, &p);
	return 1;
}
