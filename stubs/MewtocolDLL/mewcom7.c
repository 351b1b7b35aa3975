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
 * The addresses are MewtocolManager's (004 src/Common/MewtocolManager.8.cs).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>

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

/* ---- unit memory map (MewtocolManager.8.cs) ---- */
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

static void init_unit(void)
{
    const char *env;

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
    g_um = calloc(UM_WORDS, sizeof(uint16_t));
    if (g_um != NULL) {
        g_um[ADDR_MODEL_CODE] = g_unitModel;
        g_um[ADDR_FIRMWARE_VERSION] = 0x0120;
        g_um[ADDR_HARDWARE_VERSION] = 0x0100;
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
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}
