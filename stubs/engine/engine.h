/*
 * Stand-in for the native TV engine (EngineApi.dll) and its scheduler (ProgScheduler.dll):
 * a device and renderer, not rebuilt. It keeps the state that calls set, so a value set is
 * read back, and calls the host's registered back-calls where a real engine would report.
 *
 * This header holds the layouts the stand-in shares with the managed side, the two back-call
 * tables and the exported functions.
 *
 * Conventions:
 * - Engine functions are exported by ordinal ("#425") or by name, as Module1.cs binds them.
 * - A Windows bool is one byte (unsigned char, 0 or 1), matching MarshalAs(U1).
 * - Strings are UTF-16 (uint16_t), as C# char.
 * - Graph id 0 means the selected graph, -1 all graphs (where a call allows it).
 * - Layouts marked "stand-in layout" were opaque in the managed code; the managed side must
 *   declare the same layout.
 */
#ifndef ENGINE_STUB_H
#define ENGINE_STUB_H

#include <stddef.h>
#include <stdint.h>

#define ORDINAL(n) __asm__("\"#" #n "\"")
#define CHANNEL_SIZE 1926 /* TChannel record, alignment 1 */
#define CHANNEL_ID_SIZE 32 /* TChannelIdEx */
#define DEVICE_ID_SIZE 13 /* TDeviceID: u64 DllID, u32 SubID, u8 Type */
#define PROVIDER_SIZE 112 /* TProviderParams */
#define SCHED_ITEM_SIZE 6944 /* Win.Scheduler.SItem */

typedef uint16_t wchar16;

/* TDateTime: a day count from 1899-12-30, UTC, as a double (8 bytes, passed by value). */
typedef struct TDateTime { double value; } TDateTime;

typedef struct tagRECT { int32_t left, top, right, bottom; } tagRECT;

/* ---- layouts known from the managed readers (engine.md) ---- */

typedef struct SRecordingStateUpdate {
	int32_t graph;           /*  0 */
	int32_t recProcId;       /*  4 */
	uint8_t started;         /*  8 */
	int32_t schedulerAction; /* 12 */
} SRecordingStateUpdate;       /* 16 */

typedef struct TDeviceTunerState {
	int32_t size;            /*  0: at least 80 */
	int32_t flags;           /*  4: 0x10 mdB valid, 0x100 peers valid */
	uint8_t present;         /*  8 */
	uint8_t locked;          /*  9 */
	int32_t levelPercent;    /* 12 */
	int32_t levelMdB;        /* 16 */
	int32_t quality;         /* 20 */
	int64_t traffic;         /* 24 */
	int32_t netStatus;       /* 32 */
	uint8_t deviceId[DEVICE_ID_SIZE]; /* 36 */
	uint8_t reserved1[15];
	uint8_t errorMessage;    /* 64 */
	uint8_t reserved2[11];
	int32_t peers;           /* 76 */
} TDeviceTunerState;           /* 80 */

/* Natural alignment gives the offsets below; the static checks in engine.c hold them. */
typedef struct SCIMenu {
	uint8_t reserved[0x11];
	uint8_t isMenu;          /* 0x11 */
	wchar16 header[256];     /* 0x12 */
	wchar16 subHeader[256];  /* 530 */
	wchar16 bottomLine[256]; /* 0x412 */
	wchar16 items[50][256];  /* 0x612, stride 0x200 */
	int32_t count;           /* 0x6A14 */
} SCIMenu;                 /* 0x6A18 */

typedef struct SPmtParserUpdateChannelParams {
	int32_t graph;                     /* 0 */
	uint8_t channel[CHANNEL_SIZE];     /* 4 */
	uint8_t firstScanAfterSid0;        /* 1930 */
	uint8_t channelId[CHANNEL_ID_SIZE];/* 1931 */
} SPmtParserUpdateChannelParams;

typedef struct SMosaicImage {
	int32_t result;                      /*  0: Mosaic.EResult */
	uint8_t channelId[CHANNEL_ID_SIZE];  /*  4 */
	uint32_t hBitmap;                    /* 36: always 0, a nonzero handle crashes Mono */
} SMosaicImage;                        /* 40 */

typedef struct SRecordStartParams {
	int32_t graph;           /*    0 */
	wchar16 fileName[1000];  /*    4 */
	uint8_t end[8];          /* 2004: TDateTime */
	int32_t actionAfterFinish; /* 2012 */
} SRecordStartParams;      /* 2016 */

typedef struct TMediaProperties2 {
	uint8_t videoPresent;    /*   0 */
	int32_t width;           /*   4 */
	int32_t height;          /*   8 */
	wchar16 frameRate[10];   /*  12 */
	wchar16 ratio[20];       /*  32 */
	int32_t videoBitrate;    /*  72 */
	int32_t audioBitrate;    /*  76 */
	wchar16 audioFormat[200];/*  80 */
	wchar16 renderMode[200]; /* 480 */
	int32_t widthAfterCut;   /* 880 */
	int32_t heightAfterCut;  /* 884 */
	wchar16 videoFormat[1];  /* 888: length unknown, only the first char is written */
} TMediaProperties2;

/* TSetChannelParams (global type of Engine_SetChannel): the ProgScheduler layout, 600 bytes,
 * extended by the stand-in with a pointer to the channel record the host holds (Channel
 * .ToEngineFormat), because a channel id alone gives no record. */
typedef struct TSetChannelParams {
	uint8_t channelId[CHANNEL_ID_SIZE];      /*   0 */
	int32_t nProviders;                      /*  32: at most 5 */
	uint8_t providers[5][PROVIDER_SIZE];     /*  36: TDeviceID at +24 of each */
	int32_t mode;                            /* 596: ESetChildChannelMode (engine.c) */
	const uint8_t *channel;                  /* 600: stand-in extension, 1926 bytes or NULL */
} TSetChannelParams;                       /* 608 */

/* Record_GetStatus: in graph and recProcId (0 = the graph's latest record), out the rest. */
typedef struct TRecordStatus {
	int32_t graph;             /*    0 */
	int32_t recProcId;         /*    4 */
	uint8_t recording;         /*    8 */
	int32_t finishCommand;     /*   12 */
	uint8_t end[8];            /*   16: TDateTime, as given to Record_Start */
	wchar16 fileName[1000];    /*   24 */
	TDateTime start;           /* 2024: when Record_Start was called, UTC */
	int64_t fileSize;          /* 2032: size of the file on disk, 0 when it is not there */
	int64_t freeOnDisk;        /* 2040: free bytes in the file's folder, 0 when unknown */
} TRecordStatus;             /* 2048 */

/* VideoWindow_Create. */
typedef struct TCreateVideoWindowParams {
	int32_t size;              /*  0: at least 32 */
	int32_t graph;             /*  4: 0 = the selected graph */
	void *window;              /*  8: HWND of the host window */
	tagRECT rect;              /* 16: in the host window's client coordinates */
} TCreateVideoWindowParams;  /* 32 */

/* VideoWindow_EnumGraphs: in capacity, out the rest. Types are CGraphDescription.EType. */
enum { GRAPH_BLANK = 0, GRAPH_FILE = 1, GRAPH_DS_CHANNEL = 4, GRAPH_BACKGROUND_RECORD = 5,
       GRAPH_BACKGROUND2 = 6 };
typedef struct TGraphItem {
	int32_t type;                       /*    0 */
	int32_t graph;                      /*    4 */
	wchar16 caption[1000];              /*    8: channel caption, or the file played */
	uint8_t channelId[CHANNEL_ID_SIZE]; /* 2008: zero when no channel is set */
} TGraphItem;                         /* 2040 */
typedef struct TEnumGraphDesctiptions {
	int32_t capacity;          /*  0: items the caller made room for */
	int32_t count;             /*  4: items written, at most capacity */
	int32_t currentGraph;      /*  8: the selected graph, -1 when none */
	int32_t maxGraphsCount;    /* 12 */
	TGraphItem items[];        /* 16, stride 2040 */
} TEnumGraphDesctiptions;

/* AV_GetBufferInfo: only the 16-byte head is written; no transponders follow. */
typedef struct TBuffersStatus {
	int32_t processIdOfEngine; /*  0: 0 */
	uint8_t perChannelMode;    /*  4: 0 */
	uint8_t isSyncRecord;      /*  5: as set by AV_SetSyncRecordMode */
	int32_t currentTransponder;/*  8: 0 */
	int32_t transponderCount;  /* 12: 0 */
} TBuffersStatus;            /* 16 */

/* ---- stand-in layouts (opaque in the managed code) ---- */

/* Engine_About. The stand-in reports Trial (1; 0 would be Registred), Freeware, 0 trial days,
 * not activated. */
typedef struct TAboutEngine {
	int32_t registrationState; /*   0: ProgDvbEngine.ERegistrationState */
	int32_t licenceType;       /*   4: ELicenceType */
	int32_t trialDays;         /*   8 */
	int32_t engineVersion;     /*  12 */
	int32_t engineApiVersion;  /*  16 */
	int32_t moduleApiVersion;  /*  20 */
	int32_t pluginApiVersion;  /*  24 */
	int32_t curDeviceId;       /*  28 */
	uint8_t release;           /*  32 */
	uint8_t stabilityMode;     /*  33 */
	uint8_t x64;               /*  34 */
	uint8_t nextGen;           /*  35 */
	uint8_t progDvbActivated;  /*  36 */
	uint8_t progTvActivated;   /*  37 */
	wchar16 extName[100];      /*  38 */
	wchar16 curDevice[100];    /* 238 */
	wchar16 curDeviceFile[260];/* 438 */
} TAboutEngine;              /* 960 with end padding */

typedef struct SAudioProcessorSettings {
	uint8_t present;           /* 0 */
	uint8_t equalizerEnabled;  /* 1 */
	uint8_t spectrumEnabled;   /* 2 */
	uint8_t agcEnabled;        /* 3 */
} SAudioProcessorSettings;

typedef struct SEqualizerParameters {
	int32_t preAmp;            /* 0 */
	int32_t bands[10];         /* 4 */
} SEqualizerParameters;      /* 44 */

/* AV_AudioProcessor_Spectrum_Get: in count (at most 64) and maxValue, out values. */
typedef struct SSpectrumParameters {
	int32_t count;             /* 0 */
	int32_t maxValue;          /* 4 */
	int32_t values[64];        /* 8 */
} SSpectrumParameters;       /* 264 */

/* Teletext_GetData(page, p): in subpage (-1 = the last one stored), out the rest.
 * A page address is the page number's digits read as hex (page 100 = 0x100); subpages count
 * from 0. The data are the page's rows, 40 bytes each, row 0 the header, at most 25 rows, as
 * teletext 7-bit characters (bit 7 clear): 0x00-0x07 alphanumeric colour, 0x10-0x17 mosaic
 * colour, other codes below 0x20 further attributes; 0x20-0x7F the basic character set, whose
 * 13 national positions (# $ @ [ \ ] ^ _ ` { | } ~) the reader fills from the code page it set;
 * after a mosaic colour, 0x20-0x3F and 0x60-0x7F are 2x3 block mosaics.
 * update numbers the arrivals, 1, 2, ... in the order pages arrive (stand-in field). */
#define TELETEXT_DATA 1024
typedef struct STeletextPage {
	int32_t page;              /* 0 */
	int32_t subpage;           /* 4 */
	int32_t subpageCount;      /* 8: subpages stored for the page */
	int32_t length;            /* 12: bytes in data */
	uint8_t data[TELETEXT_DATA]; /* 16 */
	uint32_t update;           /* 1040: the page's arrival number */
} STeletextPage;             /* 1044 */

/* Teletext_SetSettings(form, s), stand-in layout: TELETEXT_SET keeps *s, TELETEXT_GET fills it
 * with what was kept. */
enum { TELETEXT_GET = 0, TELETEXT_SET = 1 };
typedef struct STeletextSettings {
	int32_t enabled;           /* 0: the parser runs (1) or not (0) */
	int32_t codePage;          /* 4: ProgDvbEngine.Teletext.ECodePage */
} STeletextSettings;         /* 8 */

/* Mosaic_RequestImages: one image back-call per channel id. */
typedef struct SMosaicRequestParams {
	int32_t count;                            /* 0: at most 64 */
	uint8_t channelIds[64][CHANNEL_ID_SIZE];  /* 4 */
} SMosaicRequestParams;

/* AV_GetChannelStatus: out the three flags of the graph's channel. */
typedef struct TMediaChannelStatus {
	uint8_t crypted;           /* 0 */
	uint8_t noKey;             /* 1 */
	uint8_t trafficPresent;    /* 2 */
	uint8_t reserved[13];
} TMediaChannelStatus;       /* 16 */

/* Module_ShowDialog: the settings dialog of the module that serves a device. */
typedef struct TShowDialogParams {
	int32_t size;                     /*  0: at least 32 */
	uint8_t deviceId[DEVICE_ID_SIZE]; /*  4 */
	void *owner;                      /* 24: HWND, or NULL */
} TShowDialogParams;                /* 32 */

/* Device_CI_Answer: kind 0 = menu item chosen, 1 = text typed, 2 = close the menu. */
typedef struct SCIAnswer {
	int32_t slot;              /*  0 */
	int32_t kind;              /*  4 */
	int32_t item;              /*  8 */
	wchar16 text[256];         /* 12 */
} SCIAnswer;                 /* 524 */

/* ---- back-calls: each gets the host's cookie first; one-byte bools ---- */

typedef struct EngineBackCalls {
	void (*RecordingStateUpdate)(void *backApi, const SRecordingStateUpdate *s);
	void (*AfterFileChannelChange)(void *backApi, int graph, const wchar16 *fileName);
	void (*FilePlaybackFinish)(void *backApi, int graph);
	void (*AfterChannelChange)(void *backApi, int graph, const uint8_t *channel);
	void (*AfterChangeCurrentGraph)(void *backApi, int graph);
	void (*AfterRenderInit)(void *backApi, int graph);
	void (*UpdateMuteAndVolume)(void *backApi, int volume, uint8_t mute);
	uint8_t (*RemoteControlKey)(void *backApi, const wchar16 *key);
	uint8_t (*ChannelChange)(void *backApi, const uint8_t *channelId);
	int (*GetAllChannels)(void *backApi, uint8_t *channels);
	int (*GetRadioAndTvChannels)(void *backApi, uint8_t *channels);
	int (*GetTransponderChannels)(void *backApi, uint8_t *channels);
	int (*GetCurrentChannelList)(void *backApi, uint8_t *channels);
	void (*ReceiveChannelList)(void *backApi, const uint8_t *channels, int count);
	void (*CIUpdateMenu)(void *backApi, const SCIMenu *menu);
	void (*CIStatus)(void *backApi, const void *status);
	void (*CIRequestInput)(void *backApi, const void *request);
	void (*PmtParserChannelUpdate)(void *backApi, const SPmtParserUpdateChannelParams *p);
	void (*PatParserSidList)(void *backApi, const void *p);
	void (*PatScannedChannels)(void *backApi, const uint8_t *channels, int count);
	void (*UpdateTunerState)(void *backApi, const TDeviceTunerState *state);
	void (*UpdateSubChannelsUrls)(void *backApi, int graph, const void *urls);
	void (*TeletextPageUpdated)(void *backApi, int page, int subpage, int count);
	void (*EpgEvent)(void *backApi, const void *event);
	void (*EngineRestart)(void *backApi);
	void (*EngineLostConnection)(void *backApi);
	void (*ScannerEvent)(void *backApi, void *from, uint8_t afterLock);
	void (*MosaicImageReceive)(void *backApi, const SMosaicImage *image);
	void (*TimeShiftOverfill)(void *backApi, int graph);
	void (*SecondScreenChanged)(void *backApi, int graph, const tagRECT *rect);
	void (*ChannelInformationFromStream)(void *backApi, const void *info);
	uint8_t (*AskAccessAuthentication)(void *backApi, const uint8_t *channel, const wchar16 *reason);
	uint8_t (*UpdateDynamicUrl)(void *backApi, int graph, const uint8_t *channel);
} EngineBackCalls;

/* The Reminder back-call's parameters (ProgScheduler.SReminderParams). */
typedef struct SReminderParams {
	uint8_t channelId[CHANNEL_ID_SIZE]; /*    0 */
	wchar16 text[2000];                 /*   32 */
	TDateTime start;                    /* 4032: UTC */
	int64_t duration;                   /* 4040: 100 ns units */
} SReminderParams;                    /* 4048 */

typedef struct SchedulerBackCalls {
	int (*Command)(void *backApi, int itemId, int command, const wchar16 *param);
	uint8_t (*Reminder)(void *backApi, int itemId, const SReminderParams *p);
	int (*StartRecord)(void *backApi, int itemId, const uint8_t *channelId, const SRecordStartParams *p);
	int (*SetChannel)(void *backApi, int itemId, const TSetChannelParams *p);
	uint8_t (*ListUpdate)(void *backApi);
	uint8_t (*Error)(void *backApi, int itemId, int error);
	uint8_t (*ItemState)(void *backApi, uint8_t start, TDateTime startUtc, const void *item);
} SchedulerBackCalls;

/* Engine_Start(TStartParams*): size = sizeof(TStartParams); the table is copied. */
typedef struct TStartParams {
	int32_t size;                  /*  0 */
	void *backApi;                 /*  8 */
	const EngineBackCalls *table;  /* 16 */
	void *mainWindow;              /* 24 */
} TStartParams;                  /* 32 */

typedef struct SCreateInstanceParams {
	int32_t size;                     /*  0 */
	void *backApi;                    /*  8 */
	const SchedulerBackCalls *table;  /* 16 */
} SCreateInstanceParams;            /* 24 */

/* The scheduler instance is a C++-style interface: its first member points to this method
 * table, which the host calls through (ProgScheduler.IProgScheduler). An item is an SItem of
 * SCHED_ITEM_SIZE bytes. */
typedef struct IProgScheduler IProgScheduler;
typedef struct IProgSchedulerVtbl {
	/* Adds the item, or replaces the one with its id; an id of 0 gets a new id. Returns the id,
	 * 0 on failure. The scheduler runs each item when its start comes (see scheduler.c). */
	int (*AddItem)(IProgScheduler *s, const uint8_t *item);
	uint8_t (*DeleteItem)(IProgScheduler *s, int id);
	/* Copies up to max items; returns the item count. With no buffer, returns the count only. */
	int (*GetItems)(IProgScheduler *s, uint8_t *items, int max);
} IProgSchedulerVtbl;

/* ---- engine exports ---- */

uint8_t Engine_Preinitialization(const void *par);
uint8_t Engine_Start(const TStartParams *par);
uint8_t Engine_Stop(void) ORDINAL(425);
uint8_t Engine_IsStarted(void) ORDINAL(426);
uint8_t Engine_Finalization(void);
uint8_t Engine_ChangingApplicationState(int state);
uint8_t Engine_About(TAboutEngine *about) ORDINAL(221);
int Engine_SetChannel(const TSetChannelParams *p) ORDINAL(213);
const uint8_t *Engine_GetCurrentChannel(int graph);
void *Engine_GetPluginsMenu(void);
uint32_t Engine_SendModuleMessage(uint32_t message, uint32_t wParam, uint32_t lParam) ORDINAL(595);
uint8_t Module_ShowDialog(const TShowDialogParams *p);
uint8_t Debug_ShowFilerManagerTree(int graph, void *parent);
uint8_t Debug_GetLastErrorText(wchar16 *buffer, int size) ORDINAL(206);

uint8_t VideoWindow_Create(const TCreateVideoWindowParams *p) ORDINAL(63);
uint8_t VideoWindow_EnumGraphs(TEnumGraphDesctiptions *p) ORDINAL(99);
uint8_t VideoWindow_MoveWindow(int graph, const tagRECT *rect) ORDINAL(732);
uint8_t VideoWindow_SelectGraph(int graph) ORDINAL(95);
uint8_t VideoWindow_CloseGraph(int graph) ORDINAL(78);
uint8_t VideoWindow_ParentControlDialogMode(int graph, uint8_t modal) ORDINAL(722);
int VideoWindow_GetVideoZoom(int graph) ORDINAL(196);
uint8_t VideoWindow_SetVideoZoom(int graph, int zoom) ORDINAL(461);
int8_t VideoWindow_GetVideoRatio(int graph) ORDINAL(547);
uint8_t VideoWindow_SetVideoRatio(int graph, int8_t ratio) ORDINAL(729);
int8_t VideoWindow_GetLetterBox(int graph) ORDINAL(697);
uint8_t VideoWindow_SetLetterBox(int graph, int8_t letterBox) ORDINAL(698);
uint8_t VideoWindow_Get3DFormat(int graph) ORDINAL(194);
uint8_t VideoWindow_Set3DFormat(int graph, uint8_t format) ORDINAL(734);
int VideoWindow_GetSetParallax(int value) ORDINAL(170);
uint8_t VideoWindow_MultiChannelRendering(uint8_t all) ORDINAL(217);
uint8_t VideoWindow_CreateScreenShot(int graph, const wchar16 *fileName, int quality);

uint8_t Playback_Play(const wchar16 *fileName) ORDINAL(288);
uint8_t Playback_Pause(void) ORDINAL(74);
uint8_t Playback_Stop(void);
uint8_t Playback_First(void) ORDINAL(289);
uint8_t Playback_Last(void) ORDINAL(103);
uint8_t Playback_IsPaused(int graph) ORDINAL(642);
const uint8_t *Playback_GetChannelFromTsFile(void) ORDINAL(68);

uint8_t AV_SetVolume(int volume, uint8_t mute) ORDINAL(490);
uint8_t AV_GetVolume(int *volume, uint8_t *mute);
uint8_t AV_SetSyncRecordMode(uint8_t sync) ORDINAL(600);
uint8_t AV_GetBufferInfo(TBuffersStatus *s) ORDINAL(572);
uint8_t AV_GetChannelStatus(int graph, TMediaChannelStatus *s) ORDINAL(549);
uint8_t AV_SetChannelSubStream(int8_t stream, const uint8_t *channel, int param) ORDINAL(594);
int AV_GetRenderSupportedCaps(int renderer) ORDINAL(123);
uint8_t AV_GetMediaProperties(uint8_t realTimeOnly, TMediaProperties2 *r) ORDINAL(378);
uint8_t AV_AudioProcessor_GetSettings(SAudioProcessorSettings *s) ORDINAL(488);
uint8_t AV_AudioProcessor_SetSettings(const SAudioProcessorSettings *s) ORDINAL(340);
uint8_t AV_AudioProcessor_Equalizer_GetBands(SEqualizerParameters *p) ORDINAL(336);
uint8_t AV_AudioProcessor_Equalizer_SetBands(const SEqualizerParameters *p) ORDINAL(338);
uint8_t AV_AudioProcessor_Spectrum_Get(SSpectrumParameters *p);

int Record_Start(const SRecordStartParams *p) ORDINAL(505);
uint8_t Record_Stop(int graph, int recProcId) ORDINAL(333);
uint8_t Record_IsRecording(int graph) ORDINAL(315);
uint8_t Record_GetStatus(TRecordStatus *s) ORDINAL(298);

int OSD_GetMaxWindowCount(int graph) ORDINAL(189);
void *OSD_AddWindow(int graph, const void *p) ORDINAL(207);
uint8_t OSD_SetWindowVisible(void *window, uint8_t visible) ORDINAL(711);
uint8_t OSD_DeleteWindow(void *window) ORDINAL(672);
uint8_t OSD_SetBitmap(void *window, int width, int height, const uint8_t *data) ORDINAL(208);

uint8_t Teletext_SetSettings(int dataForm, STeletextSettings *settings) ORDINAL(278);
uint8_t Teletext_GetData(int page, STeletextPage *p) ORDINAL(295);
uint8_t Mosaic_RequestImages(const SMosaicRequestParams *p) ORDINAL(345);
int Device_GetAttribute(const uint8_t *device, int attribute) ORDINAL(129);
uint8_t Device_GetSignalState(TDeviceTunerState *r) ORDINAL(300);
uint8_t Device_CI_OpenMenu(int slot) ORDINAL(141);
uint8_t Device_CI_CloseMenu(int slot) ORDINAL(355);
uint8_t Device_CI_Answer(const SCIAnswer *a) ORDINAL(463);
uint8_t Scanner_Terminated(void *environment) ORDINAL(342);
uint8_t Scanner_DestroyEnvironment(void *environment) ORDINAL(676);
uint8_t Scanner_PlayTimePmtParser_UpdateCurrentChannel(int graph) ORDINAL(653);

/* What the stream would bring, for tests and the example: each stores and reports. */
uint8_t EngineStub_PutTeletextPage(int page, int subpage, const uint8_t *data, int length);
uint8_t EngineStub_PutEpgEvent(const void *event);

/* ---- scheduler exports ---- */

uint8_t IProgScheduler_CreateInstance(const SCreateInstanceParams *p, IProgScheduler **out) ORDINAL(7);
void IProgScheduler_DestroyInstance(IProgScheduler *s) ORDINAL(8);
int IProgScheduler_TryTakeControl(uint8_t reconnection, void *status, int waitSeconds, int64_t lifeTime) ORDINAL(6);
void IProgScheduler_LeaveControl(void) ORDINAL(5);

/* ---- Win32 and CRT, by name ---- */

int CloseHandle(void *handle);
int UnmapViewOfFile(void *base);
void *GetParent(void *window);
int TrackPopupMenu(void *menu, uint32_t flags, int x, int y, int reserved, void *window, const tagRECT *rect);
/* C++ operator new and delete ("??2@YAPAXI@Z", "??3@YAXPAX@Z"): GNU ld reads '@' in a symbol
 * name as a version, so they are exported under these names; a Mono dllentry maps them. */
void *operator_new(uint32_t size);
void operator_delete(void *p);

#endif
