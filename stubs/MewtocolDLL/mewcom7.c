/*
 * Stand-in for the MEWTOCOL communication DLL (MewCom7.dll) and for the PLC rack and motion control
 * unit behind it. Written from the callers in CMIntegrator (004 src/Common/WrapMewtocolDLL.cs and
 * MewtocolManager*.cs); on Windows the real DLL is used. Built by .ci/run with gcc as libMewCom7.so
 * next to CMIntegrator.exe; Mono finds it as the library name it tries for MewCom7.dll (libMewCom7.so).
 *
 * What it keeps and answers:
 *  - the port: MewOpen checks the settings (serial or Ethernet) and opens, MewClose closes;
 *    every other call fails with MEW_ERR_NOT_OPEN while the port is closed.
 *  - the rack: slot 0 holds the CPU, slot MEWCOM7_UNIT_SLOT (default 1) the motion unit
 *    (model code MEWCOM7_UNIT_MODEL, default 0x0618 AFP7MC64EC); MewCFGR code 11 reports it.
 *  - the operation mode: MewMODS sets PROG(0)/RUN(1), FpOnline7 reports it in TStrd7.usMode.
 *  - the unit memory (UM, words 0..DEVICE_MAXNUM) of the motion unit: MewMMRD/MewMMWT in bytes,
 *    words or double words, MewMonitorRead7 for a list of devices.
 *  - the tool-communication work area (command part at WORK_REQUEST_ADDRESS, data part at
 *    WORK_DATA_ADDRESS): when the tool writes the command word ("01" request, "02" continue,
 *    "20" abort) the unit answers in the response word as MewtocolManager's loops expect:
 *      upload   (processing division bit0 = 0): the file kept for the data ID is sent in frames of
 *               at most 16000 bytes, response 5 while more follows, 16 with the last frame,
 *               18 when nothing is kept;
 *      download (processing division bit0 = 1): each frame is appended, response 4 while frames
 *               of 16000 bytes come, 16 after the shorter last frame (the file is then kept);
 *      FROM write / initialize (data ID 8 / 20): first "18" (processing), then "10" with the FROM
 *               result 0 in the data part; the FROM write count (UM 640, 2 words) is counted;
 *      other commands: "10";
 *      abort: the transfer is dropped, "10".
 *    The tool-communication flag (UM 1031) is 0x5555 while a transfer runs.
 *  - the EXID request (UM 1136..1139): the simulated unit has no EtherCAT slaves, so a read
 *    request is answered with "no station".
 *  - the axes: real axes 1..MEWCOM7_UNIT_AXES (default 4) are connected (UM 134), single axes of the
 *    axis configuration (UM 1360, after the 32 interpolation groups from UM 1168) and servo ready
 *    (axis monitor UM 9792 + 32 per axis, word 10 bit 6); their tool-operation JOG speed and inching
 *    amount (UM 12864 + 128 per axis, words 44 and 46) hold the axis parameters' defaults 1000 and 1,
 *    their start table (UM 2448 + axis) the first table, the least the tool operation's input takes.
 *  - tool operation, the request word of each axis (UM 1032 + axis): b0 shows in the servo state
 *    (monitor word 10 bit 7, when servo ready); a rising b3 (origin return, to the origin coordinate
 *    UM 12864 + 128 per axis + 78), b4 (positioning, to the target of the start table UM 2448 + axis in the
 *    downloaded positioning tables, data ID 5) or b1/b2 with b7 (inching) sets the axis's BUSY bit
 *    (UM 0x90) and moves its current position (monitor words 20 and 22) there in MOVE_READS monitor
 *    reads, clearing BUSY at the target; b1/b2 without b7 (JOG) sets BUSY and moves it by the JOG speed
 *    each monitor read until released; a rising b8 stops.
 *  - CMTimeChart's logging: the trigger conditions downloaded (data ID 28) register in UM 9776 the
 *    triggers whose block has devices; a write of UM 9747 starts the registered ones of it (UM 9778),
 *    each monitor read samples their devices from the unit memory (up to the block's sampling count; a
 *    slave's device reads 0), and 9747 = 0 stops them: each keeps its data ID 29 file (additional
 *    info = trigger, in the form of CMTimeChart's ProjectFileDataClass.UnitData.cs) and sets its bit in UM 9779.
 *    Trigger A and B are not evaluated (logging as in the automatic mode).
 * Each process that loads the library has a unit of its own (CMTimeChart's is not CMIntegrator's).
 * The addresses are the program's (004 src/Common/MewtocolManager*.cs, the status monitor and tool
 * operation view models, 002 src/ViewModels/MainFrameViewModel.cs and LoggingMonitorViewModel.cs).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>
#include <time.h>
#include <sys/time.h>

/* ---- the program's structures (WrapMewtocolDLL.cs) ---- */
#pragma pack(push, 1)
typedef struct {
    int32_t  i_code;
    int32_t  i_num;
    int64_t  ll_dat;
    uint8_t  bt_DeviceType;
    uint32_t i_bank;
    uint8_t  bt_DataUnit;
} TDEV27;
#pragma pack(pop)

typedef struct {
    int16_t s_mewtype;
    int16_t s_bnocom;
    int16_t s_paddrrate;
    int16_t s_data;
    int16_t s_intparity;
    int16_t s_stop;
    char    s_ipaddress[16];
    int32_t s_ipport;
    int32_t s_timeout;
} TMEWOPEN;

typedef struct {
    char     chrIn_TaskName[80];
    int32_t  numIn_Language;
    uint8_t  btMewType;
    TMEWOPEN meoIn_Mewopen;
    int32_t  numOut_ErrorCode;
} TMEWDLL_SEND;

typedef struct {
    uint16_t usCpuType;
    uint16_t usVersion;
    uint16_t usProgramCapacity;
    uint16_t usStationNo;
    uint16_t usSlotCount;
} TExtRt;

typedef struct {
    uint16_t usMode;
    uint16_t usErrorFlag;
    uint16_t usSelfDiagError;
} TStrd7;

_Static_assert(sizeof(TDEV27) == 22, "TDEV27 is 22 bytes");
_Static_assert(sizeof(TMEWOPEN) == 36, "TMEWOPEN is 36 bytes");
_Static_assert(sizeof(TMEWDLL_SEND) == 128, "TMEWDLL_SEND is 128 bytes");

/* ---- return codes ---- */
#define MEW_OK               0
#define MEW_ERR_NOT_OPEN     (-10001)
#define MEW_ERR_PARAMETER    (-10002)
#define MEW_ERR_ADDRESS      (-10003)
#define MEW_ERR_NO_UNIT      (-10004)
#define MEW_ERR_MEMORY       (-10005)

/* ---- unit memory map (MewtocolManager.Constants.cs) ---- */
#define DEVICE_MAXNUM            0x7FFFF
#define UM_WORDS                 (DEVICE_MAXNUM + 1)
#define DEVICE_CODE_UM           37
#define ADDR_MODEL_CODE          1
#define ADDR_FIRMWARE_VERSION    2
#define ADDR_HARDWARE_VERSION    3
#define ADDR_FROM_WRITE_COUNT    640
#define ADDR_STATUS              1152      /* bit3: FROM writing */
#define ADDR_TOOLCOMM_FLAG       1031
#define ADDR_EXID_COMMAND        1136
#define ADDR_EXID_STATION        1137
#define ADDR_EXID_RESULT         1138
#define WORK_REQUEST_ADDRESS     0x68000
#define WORK_DATA_ADDRESS        0x68010
#define WORK_DATA_MAX_BYTE       16000

/* work area command part (MewtocolManager.WORKAREACOMMAND) */
enum { W_COMMAND, W_RESPONSE, W_FRAME, W_LENGTH, W_DIVISION, W_DATAID, W_ADDINFO };
#define ADDINFO_COUNT            6

#define CMD_REQUEST              0x01
#define CMD_CONTINUE             0x02
#define CMD_ABORT                0x20
#define RESP_CONTINUE_TOOL       4
#define RESP_CONTINUE_UNIT       5
#define RESP_COMPLETE            0x10
#define RESP_NG                  0x11
#define RESP_NO_DATA             0x12
#define RESP_PROCESSING          0x18
#define RESP_FORMAT_ERROR        0x41
#define DATAID_FROM_WRITE        8
#define DATAID_FROM_INIT         20
#define TOOLCOMM_FLAG_ON         0x5555
#define EXID_READ_REQUEST        128
#define EXID_NO_STATION          2

/* axes (MewtocolManager.ReceiveAndMemory/.ToolOperation.cs, AxisMonitor.cs, StatusMonitorWindowViewModel.cs, ToolOperationWindowViewModel.cs) */
#define AXIS_COUNT               96        /* 64 real axes, then 32 virtual axes */
#define REAL_AXIS_COUNT          64
#define DEFAULT_AXES             4
#define ADDR_AXIS_CONNECT        134       /* 4 words, a bit per real axis */
#define ADDR_AXIS_BUSY           0x90      /* 6 words, a bit per axis */
#define ADDR_AXIS_GROUPS         1168      /* 32 interpolation groups of 6 words, then the single axes */
#define ADDR_SINGLE_AXES         (ADDR_AXIS_GROUPS + 32 * 6)
#define ADDR_TOOLOP_REQUEST      1032      /* a request word per axis */
#define ADDR_START_TABLE_NO      2448      /* a word per axis */
#define ADDR_AXIS_MONITOR        9792      /* 32 words per axis */
#define AXIS_MONITOR_WORDS       32
#define MONITOR_AMP_STATUS       10
#define MONITOR_PRESENT_VALUE    20        /* 2 words, low word first */
#define MONITOR_CONVERTED_VALUE  22        /* 2 words */
#define ADDR_AXIS_SETTING        12864     /* 128 words per axis */
#define AXIS_SETTING_WORDS       128
#define SETTING_JOG_SPEED        44        /* 2 words */
#define SETTING_INCHING_AMOUNT   46        /* 2 words */
#define SETTING_ORIGIN           78        /* 2 words */
#define AMP_SERVO_READY          0x0040
#define AMP_SERVO_ON             0x0080
#define REQ_SERVO_ON             0x0001
#define REQ_JOG_PLUS             0x0002
#define REQ_JOG_MINUS            0x0004
#define REQ_ORIGIN_RETURN        0x0008
#define REQ_POSITIONING          0x0010
#define REQ_INCHING              0x0080
#define REQ_STOP                 0x0100
#define DEFAULT_JOG_SPEED        1000      /* the axis parameters' defaults (AxisParameter.cs) */
#define DEFAULT_INCHING_AMOUNT   1
#define MOVE_READS               10        /* monitor reads an origin return, positioning or inching takes */
#define DATAID_TABLE             5         /* positioning tables: 96 axes x 1000 tables x 16 words, LZH packed */
#define TABLE_MAX                1000
#define TABLE_WORDS              16
#define TABLE_MOVEMENT           8         /* 2 words, low word first */
#define TABLE_CONTROL_ABSOLUTE   1         /* control code bits 0-3 */

/* logging (CMTimeChart MainFrameViewModel.cs, LoggingMonitorViewModel.cs, ProjectFileDataClass.UnitData.cs) */
#define ADDR_LOGGING_START       9747      /* the triggers to start, 0 stops */
#define ADDR_TRIGGER_REGISTERED  9776      /* triggers whose downloaded conditions have devices */
#define ADDR_TRIGGER_RUNNING     9778
#define ADDR_TRIGGER_HOLDING     9779      /* triggers with logging data */
#define DATAID_TRIGGER_CONDITION 28
#define DATAID_LOGGING_DATA      29
#define TRIGGER_COUNT            16
#define UNIT_DATA_VERSION        1
#define LOGGING_HEADER_WORDS     10
#define BLOCK_HEAD_WORDS         46        /* 8 words, trigger A and B of 19 words */
#define BLOCK_SAMPLING_COUNT     3
#define DEVICE_WORDS             8
#define DEVICE_TARGET_MCUNIT     0
#define DEVICE_TYPE_U32          0x0001
#define DEVICE_TYPE_I32          0x8001
#define DEVICE_TYPE_BIT          0x0004

#define CPU_MODEL_CODE           0x7000
#define CFGR_CODE_RACK           11
#define CFGR_WORDS               256
#define CFGR_SLOT_COUNT          16
#define CFGR_SLOT_INFORMATION    32

/* ---- state ---- */
typedef struct Blob {
    int16_t      id;
    int16_t      addInfo[ADDINFO_COUNT];
    uint8_t     *data;
    size_t       len;
    struct Blob *next;
} Blob;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static int       g_initialized;
static int       g_open;
static int       g_mode = 1;            /* RUN */
static int       g_unitSlot = 1;
static uint16_t  g_unitModel = 0x0618;
static uint16_t *g_um;                  /* unit memory of the motion unit */
static Blob     *g_blobs;               /* files kept per data ID (and additional info) */

static struct {
    int      active;
    int      download;
    int16_t  id;
    int16_t  addInfo[ADDINFO_COUNT];
    uint8_t *buf;
    size_t   len;
    size_t   pos;
    size_t   chunkPos;
    int16_t  lastFrame;
    uint16_t lastResponse;
} g_tc;

static int g_fromPending;

static struct {
    uint16_t request;                   /* the request word as last written */
    int      jog;                       /* +1 / -1 while JOG is held */
    int      moving;                    /* monitor reads left to the target */
    int32_t  target;
} g_axis[AXIS_COUNT];

static struct {
    uint8_t  *block;                    /* the condition block as downloaded (big-endian words) */
    size_t    blockLen;
    uint16_t  words, bits;              /* word and bit devices */
    uint32_t *samples;                  /* a row of the devices' values per sample */
    uint16_t  count;
    uint16_t  stamp[7];                 /* start: year, month, day, hour, minute, second, ms */
} g_trigger[TRIGGER_COUNT];

static void set_bit(int address, int bit, int on)
{
    if (on) {
        g_um[address + bit / 16] |= (uint16_t)(1 << (bit % 16));
    } else {
        g_um[address + bit / 16] &= (uint16_t)~(1 << (bit % 16));
    }
}

static int32_t get_um32(int address)
{
    return (int32_t)((uint32_t)g_um[address] | ((uint32_t)g_um[address + 1] << 16));
}

static void set_um32(int address, int32_t value)
{
    g_um[address] = (uint16_t)value;
    g_um[address + 1] = (uint16_t)((uint32_t)value >> 16);
}

static void init_unit(void)
{
    const char *env;
    int axes = DEFAULT_AXES;
    int i;

    if (g_initialized) {
        return;
    }
    env = getenv("MEWCOM7_UNIT_SLOT");
    if (env != NULL && atoi(env) >= 1 && atoi(env) < 64) {
        g_unitSlot = atoi(env);
    }
    env = getenv("MEWCOM7_UNIT_MODEL");
    if (env != NULL && strtol(env, NULL, 0) > 0) {
        g_unitModel = (uint16_t)strtol(env, NULL, 0);
    }
    env = getenv("MEWCOM7_UNIT_AXES");
    if (env != NULL && atoi(env) >= 1 && atoi(env) <= REAL_AXIS_COUNT) {
        axes = atoi(env);
    }
    g_um = calloc(UM_WORDS, sizeof(uint16_t));
    if (g_um != NULL) {
        g_um[ADDR_MODEL_CODE] = g_unitModel;
        g_um[ADDR_FIRMWARE_VERSION] = 0x0120;
        g_um[ADDR_HARDWARE_VERSION] = 0x0100;
        /* axes 1..axes: connected single axes with their servo ready */
        for (i = 0; i < axes; i++) {
            set_bit(ADDR_AXIS_CONNECT, i, 1);
            set_bit(ADDR_SINGLE_AXES, i, 1);
            g_um[ADDR_AXIS_MONITOR + AXIS_MONITOR_WORDS * i + MONITOR_AMP_STATUS] = AMP_SERVO_READY;
            set_um32(ADDR_AXIS_SETTING + AXIS_SETTING_WORDS * i + SETTING_JOG_SPEED, DEFAULT_JOG_SPEED);
            set_um32(ADDR_AXIS_SETTING + AXIS_SETTING_WORDS * i + SETTING_INCHING_AMOUNT, DEFAULT_INCHING_AMOUNT);
            g_um[ADDR_START_TABLE_NO + i] = 1;
        }
    }
    g_initialized = 1;
}

/* ---- files kept by the unit ---- */
static Blob *find_blob(int16_t id, const int16_t *addInfo)
{
    Blob *b;
    for (b = g_blobs; b != NULL; b = b->next) {
        if (b->id == id && memcmp(b->addInfo, addInfo, sizeof(b->addInfo)) == 0) {
            return b;
        }
    }
    return NULL;
}

static void keep_blob(int16_t id, const int16_t *addInfo, uint8_t *data, size_t len)
{
    Blob *b = find_blob(id, addInfo);
    if (b == NULL) {
        b = calloc(1, sizeof(Blob));
        if (b == NULL) {
            free(data);
            return;
        }
        b->id = id;
        memcpy(b->addInfo, addInfo, sizeof(b->addInfo));
        b->next = g_blobs;
        g_blobs = b;
    }
    free(b->data);
    b->data = data;
    b->len = len;
}

/* ---- logging of CMTimeChart (files in big-endian words) ---- */
static uint16_t be16(const uint8_t *p)
{
    return (uint16_t)((p[0] << 8) | p[1]);
}

static uint32_t be32(const uint8_t *p)
{
    return (uint32_t)be16(p) | ((uint32_t)be16(p + 2) << 16);      /* low word first */
}

static void put_be16(uint8_t *p, uint16_t value)
{
    p[0] = (uint8_t)(value >> 8);
    p[1] = (uint8_t)value;
}

/* device d of a trigger's block: the word devices follow their count, the bit devices theirs */
static const uint8_t *device_at(int t, int d)
{
    size_t word = BLOCK_HEAD_WORDS + 1 + (size_t)d * DEVICE_WORDS;

    if (d >= g_trigger[t].words) {
        word++;
    }
    return g_trigger[t].block + word * 2;
}

/* words per sample: [device no][target][type][node][upper address (2)][lower address (2)] */
static int device_words(const uint8_t *dev)
{
    return (be16(dev + 4) == DEVICE_TYPE_U32 || be16(dev + 4) == DEVICE_TYPE_I32) ? 2 : 1;
}

/* the device's value in the unit memory (a slave's device reads 0: the unit has no slaves) */
static uint32_t device_value(const uint8_t *dev)
{
    uint32_t upper = be32(dev + 8);

    if (be16(dev + 2) != DEVICE_TARGET_MCUNIT || upper >= DEVICE_MAXNUM) {
        return 0;
    }
    if (be16(dev + 4) == DEVICE_TYPE_BIT) {
        return (g_um[upper] >> (be32(dev + 12) % 16)) & 1;
    }
    return (device_words(dev) == 2) ? (uint32_t)get_um32((int)upper) : g_um[upper];
}

/* the trigger conditions downloaded (data ID 28): [version][count], then a block per trigger */
static void logging_conditions(const uint8_t *file, size_t len)
{
    size_t pos = 4;
    uint16_t registered = 0;
    int count = (len >= 4 && be16(file) == UNIT_DATA_VERSION) ? be16(file + 2) : 0;
    int i;

    for (i = 0; i < TRIGGER_COUNT; i++) {
        free(g_trigger[i].block);
        free(g_trigger[i].samples);
        memset(&g_trigger[i], 0, sizeof(g_trigger[i]));
    }
    for (i = 0; i < count; i++) {
        size_t start = pos;
        uint16_t no, words, bits;

        pos += BLOCK_HEAD_WORDS * 2;
        if (pos + 2 > len) {
            break;
        }
        words = be16(file + pos);
        pos += 2 + (size_t)words * DEVICE_WORDS * 2;
        if (pos + 2 > len) {
            break;
        }
        bits = be16(file + pos);
        pos += 2 + (size_t)bits * DEVICE_WORDS * 2;
        no = be16(file + start);
        if (pos > len || no >= TRIGGER_COUNT || (g_trigger[no].block = malloc(pos - start)) == NULL) {
            break;
        }
        memcpy(g_trigger[no].block, file + start, pos - start);
        g_trigger[no].blockLen = pos - start;
        g_trigger[no].words = words;
        g_trigger[no].bits = bits;
        if (words + bits > 0) {
            registered |= (uint16_t)(1 << no);
        }
    }
    g_um[ADDR_TRIGGER_REGISTERED] = registered;
}

/* a monitor read: one sample of each device of the running triggers, up to the block's sampling count */
static void logging_sample(void)
{
    int t, d;

    for (t = 0; t < TRIGGER_COUNT; t++) {
        int devices = g_trigger[t].words + g_trigger[t].bits;
        uint32_t *row;

        if (!(g_um[ADDR_TRIGGER_RUNNING] & (1 << t)) || g_trigger[t].samples == NULL
            || g_trigger[t].count >= be16(g_trigger[t].block + BLOCK_SAMPLING_COUNT * 2)) {
            continue;
        }
        row = g_trigger[t].samples + (size_t)g_trigger[t].count++ * devices;
        for (d = 0; d < devices; d++) {
            row[d] = device_value(device_at(t, d));
        }
    }
}

/* the logging data of a stopped trigger (data ID 29, additional info = trigger):
 * [version][trigger][samples][year][month][day][hour][minute][second][ms], the block as downloaded,
 * then the samples of each device (32-bit: 2 words, low word first) */
static void logging_keep(int t)
{
    int16_t addInfo[ADDINFO_COUNT] = { (int16_t)t };
    int devices = g_trigger[t].words + g_trigger[t].bits;
    size_t len = LOGGING_HEADER_WORDS * 2 + g_trigger[t].blockLen;
    size_t pos;
    uint8_t *file;
    int d, i;

    for (d = 0; d < devices; d++) {
        len += (size_t)g_trigger[t].count * device_words(device_at(t, d)) * 2;
    }
    file = malloc(len);
    if (file == NULL) {
        return;
    }
    put_be16(file, UNIT_DATA_VERSION);
    put_be16(file + 2, (uint16_t)t);
    put_be16(file + 4, g_trigger[t].count);
    for (i = 0; i < 7; i++) {
        put_be16(file + 6 + i * 2, g_trigger[t].stamp[i]);
    }
    memcpy(file + LOGGING_HEADER_WORDS * 2, g_trigger[t].block, g_trigger[t].blockLen);
    pos = LOGGING_HEADER_WORDS * 2 + g_trigger[t].blockLen;
    for (d = 0; d < devices; d++) {
        for (i = 0; i < g_trigger[t].count; i++) {
            uint32_t value = g_trigger[t].samples[(size_t)i * devices + d];

            put_be16(file + pos, (uint16_t)value);
            pos += 2;
            if (device_words(device_at(t, d)) == 2) {
                put_be16(file + pos, (uint16_t)(value >> 16));
                pos += 2;
            }
        }
    }
    keep_blob(DATAID_LOGGING_DATA, addInfo, file, len);
}

/* UM 9747 written: the registered triggers of it start, or (0) the running ones stop and keep their data */
static void logging_start_stop(void)
{
    uint16_t start = g_um[ADDR_LOGGING_START];
    struct timeval now;
    struct tm tm;
    int t;

    gettimeofday(&now, NULL);
    localtime_r(&now.tv_sec, &tm);
    for (t = 0; t < TRIGGER_COUNT; t++) {
        if (start != 0 && (start & g_um[ADDR_TRIGGER_REGISTERED] & (1 << t))) {
            free(g_trigger[t].samples);
            g_trigger[t].samples = calloc((size_t)be16(g_trigger[t].block + BLOCK_SAMPLING_COUNT * 2)
                                          * (g_trigger[t].words + g_trigger[t].bits) + 1, sizeof(uint32_t));
            g_trigger[t].count = 0;
            g_trigger[t].stamp[0] = (uint16_t)(tm.tm_year + 1900);
            g_trigger[t].stamp[1] = (uint16_t)(tm.tm_mon + 1);
            g_trigger[t].stamp[2] = (uint16_t)tm.tm_mday;
            g_trigger[t].stamp[3] = (uint16_t)tm.tm_hour;
            g_trigger[t].stamp[4] = (uint16_t)tm.tm_min;
            g_trigger[t].stamp[5] = (uint16_t)tm.tm_sec;
            g_trigger[t].stamp[6] = (uint16_t)(now.tv_usec / 1000);
        } else if (start == 0 && (g_um[ADDR_TRIGGER_RUNNING] & (1 << t))) {
            logging_keep(t);
            set_bit(ADDR_TRIGGER_HOLDING, t, 1);
        }
    }
    g_um[ADDR_TRIGGER_RUNNING] = start & g_um[ADDR_TRIGGER_REGISTERED];
}

/* ---- tool operation (the request word of each axis) ---- */
static int monitor_address(int axis)
{
    return ADDR_AXIS_MONITOR + AXIS_MONITOR_WORDS * axis;
}

static int setting_address(int axis)
{
    return ADDR_AXIS_SETTING + AXIS_SETTING_WORDS * axis;
}

static void set_position(int axis, int32_t position)
{
    set_um32(monitor_address(axis) + MONITOR_PRESENT_VALUE, position);
    set_um32(monitor_address(axis) + MONITOR_CONVERTED_VALUE, position);     /* the axes count in pulses */
}

static void move_axis(int axis, int jog, int32_t target)
{
    g_axis[axis].jog = jog;
    g_axis[axis].target = target;
    g_axis[axis].moving = jog ? 0 : MOVE_READS;
    set_bit(ADDR_AXIS_BUSY, axis, 1);
}

static void stop_axis(int axis)
{
    g_axis[axis].jog = 0;
    g_axis[axis].moving = 0;
    set_bit(ADDR_AXIS_BUSY, axis, 0);
}

/* the target of the axis's start table in the downloaded positioning tables (the stored file of their
 * level-0 LZH archive; each table 16 words, control code bits 0-3: 0 incremental, 1 absolute) */
static int32_t table_target(int axis, int32_t position)
{
    static const int16_t noAddInfo[ADDINFO_COUNT];
    const Blob *b = find_blob(DATAID_TABLE, noAddInfo);
    uint16_t no = g_um[ADDR_START_TABLE_NO + axis];
    const uint8_t *table;
    size_t offset;

    if (b == NULL || b->len < 22 || memcmp(b->data + 2, "-lh0-", 5) != 0 || b->data[20] != 0 || no < 1 || no > TABLE_MAX) {
        return position;
    }
    offset = (size_t)b->data[0] + 2 + ((size_t)axis * TABLE_MAX + no - 1) * TABLE_WORDS * 2;
    if (offset + TABLE_WORDS * 2 > b->len) {
        return position;
    }
    table = b->data + offset;
    if ((be16(table) & 0x0F) == TABLE_CONTROL_ABSOLUTE) {
        return (int32_t)be32(table + TABLE_MOVEMENT * 2);
    }
    return (int32_t)((uint32_t)position + be32(table + TABLE_MOVEMENT * 2));
}

/* the request word of an axis written: the servo state follows b0; a rising origin return, positioning,
 * inching or JOG starts its move (BUSY on), stop ends it, a released JOG stops */
static void axis_request(int axis, uint16_t request)
{
    uint16_t rise = (uint16_t)(request & ~g_axis[axis].request);
    uint16_t *amp = &g_um[monitor_address(axis) + MONITOR_AMP_STATUS];
    int32_t position = get_um32(monitor_address(axis) + MONITOR_PRESENT_VALUE);
    int32_t inching = get_um32(setting_address(axis) + SETTING_INCHING_AMOUNT);

    g_axis[axis].request = request;
    if ((request & REQ_SERVO_ON) && (*amp & AMP_SERVO_READY)) {
        *amp |= AMP_SERVO_ON;
    } else {
        *amp &= (uint16_t)~AMP_SERVO_ON;
    }

    if (rise & REQ_STOP) {
        stop_axis(axis);
    } else if (rise & REQ_ORIGIN_RETURN) {
        move_axis(axis, 0, get_um32(setting_address(axis) + SETTING_ORIGIN));
    } else if (rise & REQ_POSITIONING) {
        move_axis(axis, 0, table_target(axis, position));
    } else if ((rise & (REQ_JOG_PLUS | REQ_JOG_MINUS)) && (request & REQ_INCHING)) {
        move_axis(axis, 0, (int32_t)((uint32_t)position + (uint32_t)((request & REQ_JOG_PLUS) ? inching : -inching)));
    } else if (rise & (REQ_JOG_PLUS | REQ_JOG_MINUS)) {
        move_axis(axis, (request & REQ_JOG_PLUS) ? 1 : -1, 0);
    } else if (g_axis[axis].jog != 0 && !(request & (REQ_JOG_PLUS | REQ_JOG_MINUS))) {
        stop_axis(axis);
    }
}

/* a monitor read: a held JOG moves by its JOG speed, a move one step of its MOVE_READS, BUSY off at the target */
static void axis_step(void)
{
    int axis;

    for (axis = 0; axis < AXIS_COUNT; axis++) {
        int32_t position = get_um32(monitor_address(axis) + MONITOR_PRESENT_VALUE);

        if (g_axis[axis].jog != 0) {
            int32_t speed = get_um32(setting_address(axis) + SETTING_JOG_SPEED);
            set_position(axis, (int32_t)((uint32_t)position + (uint32_t)(g_axis[axis].jog * speed)));
        } else if (g_axis[axis].moving > 0) {
            set_position(axis, position + (int32_t)(((int64_t)g_axis[axis].target - position) / g_axis[axis].moving));
            if (--g_axis[axis].moving == 0) {
                set_bit(ADDR_AXIS_BUSY, axis, 0);
            }
        }
    }
}

/* ---- tool communication ---- */
static void tc_end(void)
{
    free(g_tc.buf);
    memset(&g_tc, 0, sizeof(g_tc));
    g_um[ADDR_TOOLCOMM_FLAG] = 0;
}

static void tc_begin(int download, int16_t id, const int16_t *addInfo, int16_t frame)
{
    tc_end();
    g_tc.active = 1;
    g_tc.download = download;
    g_tc.id = id;
    memcpy(g_tc.addInfo, addInfo, sizeof(g_tc.addInfo));
    g_tc.lastFrame = (int16_t)(frame - 1);
    g_um[ADDR_TOOLCOMM_FLAG] = TOOLCOMM_FLAG_ON;
}

static uint16_t tc_upload(uint16_t cmd, int16_t frame, int16_t id, const int16_t *addInfo)
{
    uint8_t *area = (uint8_t *)(g_um + WORK_DATA_ADDRESS);
    size_t n;

    if (cmd == CMD_REQUEST && !(g_tc.active && !g_tc.download && frame == g_tc.lastFrame)) {
        Blob *b = find_blob(id, addInfo);
        if (b == NULL || b->len == 0) {
            tc_end();
            return RESP_NO_DATA;
        }
        tc_begin(0, id, addInfo, frame);
        g_tc.buf = malloc(b->len);
        if (g_tc.buf == NULL) {
            tc_end();
            return RESP_NG;
        }
        memcpy(g_tc.buf, b->data, b->len);
        g_tc.len = b->len;
    } else if (!g_tc.active || g_tc.download) {
        return RESP_NG;
    }

    if (frame == g_tc.lastFrame) {
        g_tc.pos = g_tc.chunkPos;       /* the same frame again: send the same chunk */
    }
    g_tc.chunkPos = g_tc.pos;
    n = g_tc.len - g_tc.pos;
    if (n > WORK_DATA_MAX_BYTE) {
        n = WORK_DATA_MAX_BYTE;
    }
    memcpy(area, g_tc.buf + g_tc.pos, n);
    g_um[WORK_REQUEST_ADDRESS + W_LENGTH] = (uint16_t)n;
    g_tc.pos += n;
    g_tc.lastFrame = frame;
    if (g_tc.pos < g_tc.len) {
        return RESP_CONTINUE_UNIT;
    }
    tc_end();
    return RESP_COMPLETE;
}

static uint16_t tc_download(uint16_t cmd, int16_t frame, uint16_t len, int16_t id, const int16_t *addInfo)
{
    const uint8_t *area = (const uint8_t *)(g_um + WORK_DATA_ADDRESS);
    uint8_t *grown;

    if (g_tc.active && g_tc.download && frame == g_tc.lastFrame) {
        return g_tc.lastResponse;       /* the same frame again: already taken */
    }
    if (cmd == CMD_REQUEST) {
        tc_begin(1, id, addInfo, frame);
    } else if (!g_tc.active || !g_tc.download) {
        return RESP_NG;
    }
    if (len > WORK_DATA_MAX_BYTE) {
        tc_end();
        return RESP_FORMAT_ERROR;
    }

    grown = realloc(g_tc.buf, g_tc.len + len + 1);
    if (grown == NULL) {
        tc_end();
        return RESP_NG;
    }
    g_tc.buf = grown;
    memcpy(g_tc.buf + g_tc.len, area, len);
    g_tc.len += len;
    g_tc.lastFrame = frame;

    if (len == WORK_DATA_MAX_BYTE) {
        g_tc.lastResponse = RESP_CONTINUE_TOOL;
        return RESP_CONTINUE_TOOL;
    }

    /* the shorter frame is the last one: keep the file */
    if (g_tc.id == DATAID_TRIGGER_CONDITION) {
        logging_conditions(g_tc.buf, g_tc.len);
    }
    keep_blob(g_tc.id, g_tc.addInfo, g_tc.buf, g_tc.len);
    g_tc.buf = NULL;
    tc_end();
    return RESP_COMPLETE;
}

static uint16_t tc_from(int16_t id, const int16_t *addInfo)
{
    uint32_t count;

    if (!g_fromPending) {
        g_fromPending = 1;
        g_um[ADDR_STATUS] |= 0x0008;
        return RESP_PROCESSING;
    }

    count = (uint32_t)g_um[ADDR_FROM_WRITE_COUNT] | ((uint32_t)g_um[ADDR_FROM_WRITE_COUNT + 1] << 16);
    if (id == DATAID_FROM_WRITE) {
        count++;
    } else if (addInfo[0] == 0) {
        count = 0;                      /* initialize with counter reset */
    }
    g_um[ADDR_FROM_WRITE_COUNT] = (uint16_t)count;
    g_um[ADDR_FROM_WRITE_COUNT + 1] = (uint16_t)(count >> 16);
    g_um[WORK_DATA_ADDRESS] = 0;        /* FROM result: OK */
    g_um[ADDR_STATUS] &= (uint16_t)~0x0008;
    g_fromPending = 0;
    return RESP_COMPLETE;
}

static void tool_comm(void)
{
    uint16_t *w = g_um + WORK_REQUEST_ADDRESS;
    uint16_t cmd = w[W_COMMAND];
    int16_t frame = (int16_t)w[W_FRAME];
    uint16_t len = w[W_LENGTH];
    uint16_t division = w[W_DIVISION];
    int16_t id = (int16_t)w[W_DATAID];
    int16_t addInfo[ADDINFO_COUNT];
    uint16_t response;

    if (cmd == 0 || w[W_RESPONSE] != 0) {
        return;                         /* cleared, or already answered */
    }
    memcpy(addInfo, w + W_ADDINFO, sizeof(addInfo));

    if (cmd == CMD_ABORT) {
        tc_end();
        g_fromPending = 0;
        g_um[ADDR_STATUS] &= (uint16_t)~0x0008;
        response = RESP_COMPLETE;
    } else if (cmd != CMD_REQUEST && cmd != CMD_CONTINUE) {
        response = RESP_FORMAT_ERROR;
    } else if (id == DATAID_FROM_WRITE || id == DATAID_FROM_INIT) {
        response = tc_from(id, addInfo);
    } else if ((division & 0x80) == 0) {
        response = RESP_COMPLETE;       /* command without data */
    } else if (division & 0x01) {
        response = tc_download(cmd, frame, len, id, addInfo);
    } else {
        response = tc_upload(cmd, frame, id, addInfo);
    }
    w[W_RESPONSE] = response;
}

static void exid(void)
{
    if (g_um[ADDR_EXID_COMMAND] == EXID_READ_REQUEST) {
        g_um[ADDR_EXID_RESULT] = EXID_NO_STATION;
    }
}

/* ---- memory access ---- */
static int check_port(TMEWDLL_SEND *send)
{
    init_unit();
    if (!g_open) {
        if (send != NULL) {
            send->numOut_ErrorCode = MEW_ERR_NOT_OPEN;
        }
        return MEW_ERR_NOT_OPEN;
    }
    if (g_um == NULL) {
        return MEW_ERR_MEMORY;
    }
    return MEW_OK;
}

/* byte range [*first, *first + size) of a device in the unit memory */
static int device_range(const TDEV27 *dev, int count, size_t *first, size_t *size)
{
    size_t unit;

    if (dev->i_code != DEVICE_CODE_UM || count < 0) {
        return MEW_ERR_PARAMETER;
    }
    if ((int)dev->i_bank != g_unitSlot) {
        return MEW_ERR_NO_UNIT;
    }
    unit = dev->bt_DataUnit;
    if (unit != 1 && unit != 2 && unit != 4) {
        return MEW_ERR_PARAMETER;
    }
    if (dev->i_num < 0 || (size_t)dev->i_num * 2 + (size_t)count * unit > (size_t)UM_WORDS * 2) {
        return MEW_ERR_ADDRESS;
    }
    *first = (size_t)dev->i_num * 2;
    *size = (size_t)count * unit;
    return MEW_OK;
}

static int covers(size_t first, size_t size, int address)
{
    return first <= (size_t)address * 2 && (size_t)address * 2 < first + size;
}

static int mem_read(TMEWDLL_SEND *send, int count, TDEV27 *dev, void *data)
{
    size_t first, size;
    int ret;

    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        ret = device_range(dev, count, &first, &size);
    }
    if (ret == MEW_OK) {
        memcpy(data, (uint8_t *)g_um + first, size);
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

static int mem_write(TMEWDLL_SEND *send, int count, TDEV27 *dev, const void *data)
{
    size_t first, size;
    int ret;
    int axis;

    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        ret = device_range(dev, count, &first, &size);
    }
    if (ret == MEW_OK) {
        memcpy((uint8_t *)g_um + first, data, size);
        if (covers(first, size, WORK_REQUEST_ADDRESS)) {
            tool_comm();
        }
        if (covers(first, size, ADDR_EXID_COMMAND)) {
            exid();
        }
        if (covers(first, size, ADDR_LOGGING_START)) {
            logging_start_stop();
        }
        for (axis = 0; axis < AXIS_COUNT; axis++) {
            if (covers(first, size, ADDR_TOOLOP_REQUEST + axis)) {
                axis_request(axis, g_um[ADDR_TOOLOP_REQUEST + axis]);
            }
        }
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

/* ---- exported functions ---- */
int MewOpen(TMEWDLL_SEND *send)
{
    const TMEWOPEN *o = &send->meoIn_Mewopen;
    int valid;

    if (o->s_mewtype == 5) {
        valid = o->s_ipaddress[0] != '\0' && o->s_ipport > 0 && o->s_ipport <= 65535;
    } else {
        valid = o->s_mewtype == 0 && o->s_bnocom >= 1 && o->s_paddrrate >= 0 && o->s_paddrrate <= 8
            && (o->s_data == 7 || o->s_data == 8) && o->s_intparity >= 0 && o->s_intparity <= 2
            && (o->s_stop == 1 || o->s_stop == 2);
    }
    if (!valid) {
        send->numOut_ErrorCode = MEW_ERR_PARAMETER;
        return MEW_ERR_PARAMETER;
    }
    pthread_mutex_lock(&g_lock);
    init_unit();
    g_open = 1;
    pthread_mutex_unlock(&g_lock);
    send->numOut_ErrorCode = MEW_OK;
    return MEW_OK;
}

int MewClose(TMEWDLL_SEND *send)
{
    pthread_mutex_lock(&g_lock);
    g_open = 0;
    pthread_mutex_unlock(&g_lock);
    if (send != NULL) {
        send->numOut_ErrorCode = MEW_OK;
    }
    return MEW_OK;
}

int MewMMRD(TMEWDLL_SEND *send, int16_t unitNo, uint8_t memType, int32_t count, TDEV27 *dev, void *data)
{
    (void)unitNo;
    (void)memType;
    return mem_read(send, count, dev, data);
}

int MewMMWT(TMEWDLL_SEND *send, int16_t unitNo, uint8_t memType, int32_t count, TDEV27 *dev, const void *data)
{
    (void)unitNo;
    (void)memType;
    return mem_write(send, count, dev, data);
}

int MewMODS(TMEWDLL_SEND *send, int16_t stationNo, int32_t mode)
{
    int ret;

    (void)stationNo;
    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        if (mode == 0 || mode == 1) {
            g_mode = mode;
        } else {
            ret = MEW_ERR_PARAMETER;
        }
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

int MewCFGR(TMEWDLL_SEND *send, int16_t stationNo, int32_t code, uint32_t *param, uint16_t *config)
{
    int ret;
    int slot;

    (void)stationNo;
    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK && code != CFGR_CODE_RACK) {
        ret = MEW_ERR_PARAMETER;
    }
    if (ret == MEW_OK) {
        memset(config, 0, CFGR_WORDS * sizeof(uint16_t));
        config[CFGR_SLOT_COUNT] = (uint16_t)(g_unitSlot + 1);
        for (slot = 0; slot <= g_unitSlot; slot++) {
            uint16_t *info = config + CFGR_SLOT_INFORMATION + slot * 3;
            if (slot == 0) {
                info[0] = CPU_MODEL_CODE;
                info[1] = 0x0120;
            } else if (slot == g_unitSlot) {
                info[0] = g_unitModel;
                info[1] = g_um[ADDR_FIRMWARE_VERSION];
            }
        }
        param[0] = CFGR_WORDS;
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

int MewRT(TMEWDLL_SEND *send, int16_t portNo, uint8_t *rtData)
{
    int ret;

    (void)portNo;
    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        snprintf((char *)rtData, 256, "FP7 CPU V1.20 %s SLOT%d:%04X", g_mode ? "RUN" : "PROG", g_unitSlot, g_unitModel);
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

int FpOnline7(TMEWDLL_SEND *send, int16_t stationNo, TExtRt *extRt, TStrd7 *plcData, const char *password, const char *appName)
{
    int ret;

    (void)password;
    (void)appName;
    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        extRt->usCpuType = CPU_MODEL_CODE;
        extRt->usVersion = 0x0120;
        extRt->usProgramCapacity = 196;
        extRt->usStationNo = (uint16_t)stationNo;
        extRt->usSlotCount = (uint16_t)(g_unitSlot + 1);
        plcData->usMode = (uint16_t)g_mode;
        plcData->usErrorFlag = 0;
        plcData->usSelfDiagError = 0;
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

int MewMonitorRead7(TMEWDLL_SEND *send, int16_t stationNo, uint8_t *regist, uint8_t *moni)
{
    int32_t count;
    int32_t i;
    int ret;

    (void)stationNo;
    (void)regist;
    pthread_mutex_lock(&g_lock);
    ret = check_port(send);
    if (ret == MEW_OK) {
        memcpy(&count, moni, sizeof(count));
        for (i = 0; i < count && ret == MEW_OK; i++) {
            TDEV27 dev;
            size_t first, size;
            uint32_t value = 0;

            memcpy(&dev, moni + sizeof(count) + (size_t)i * sizeof(TDEV27), sizeof(TDEV27));
            ret = device_range(&dev, 1, &first, &size);
            if (ret == MEW_OK) {
                memcpy(&value, (uint8_t *)g_um + first, size);
                dev.ll_dat = (int64_t)value;
                memcpy(moni + sizeof(count) + (size_t)i * sizeof(TDEV27), &dev, sizeof(TDEV27));
            }
        }
        logging_sample();
        axis_step();
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}
