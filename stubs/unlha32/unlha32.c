/*
 * Stand-in for the LHA archiver DLL unlha32.dll, written from its caller
 * CMIntegrator.Common.FileOperationManager (LzhPack / LzhRestore); on Windows the real DLL is used.
 * Built by .ci/run with gcc as libunlha32.so next to CMIntegrator.exe, the library name Mono
 * tries for unlha32.dll.
 *
 * int Unlha(int hwnd, const char *cmdLine, char *output, int size)
 *   a [-switches] "archive" "base\" file...   add the files (relative to base) to the archive
 *   x [-switches] "archive" "folder\" [file...] extract (all or the named files) into the folder
 *   e                                          as x, without the stored folders
 * Switches are accepted and ignored. Returns 0, or -1 on any error.
 *
 * Archives are written with level-0 headers and stored (uncompressed, -lh0-) entries; level-0 and
 * level-2 headers with stored entries (-lh0-, -lz4-) are read. Header layout from the public
 * description of the LHA format; CRC-16 polynomial 0xA001.
 * Paths: a path is used as given when it exists, otherwise '\' is taken as the folder separator
 * (the program joins folders with '\', and on this machine such names may also exist literally).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <sys/stat.h>
#include <sys/types.h>

#define MAX_PATH_LEN   4096
#define MAX_ARGS       64
#define MAX_NAME_LEN   233      /* level-0 header size is one byte: 22 + name length */

typedef struct {
    char     name[MAX_NAME_LEN + 1];
    uint8_t *data;
    uint32_t size;
    uint32_t dosTime;
} Entry;

typedef struct {
    Entry *items;
    int    count;
} EntryList;

/* ---- helpers ---- */
static uint16_t crc16(const uint8_t *p, size_t n)
{
    uint16_t crc = 0;
    size_t i;
    int b;

    for (i = 0; i < n; i++) {
        crc ^= p[i];
        for (b = 0; b < 8; b++) {
            crc = (crc & 1) ? (uint16_t)((crc >> 1) ^ 0xA001) : (uint16_t)(crc >> 1);
        }
    }
    return crc;
}

static uint32_t get32(const uint8_t *p) { return p[0] | (p[1] << 8) | (p[2] << 16) | ((uint32_t)p[3] << 24); }
static uint16_t get16(const uint8_t *p) { return (uint16_t)(p[0] | (p[1] << 8)); }
static void put32(uint8_t *p, uint32_t v) { p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); p[2] = (uint8_t)(v >> 16); p[3] = (uint8_t)(v >> 24); }
static void put16(uint8_t *p, uint16_t v) { p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); }

static int exists(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0;
}

/* the path as given if it exists, otherwise with '\' as folder separator; no trailing separator */
static void resolve(const char *in, char *out)
{
    size_t n;
    char *p;

    snprintf(out, MAX_PATH_LEN, "%s", in);
    n = strlen(out);
    while (n > 1 && (out[n - 1] == '\\' || out[n - 1] == '/')) {
        out[--n] = '\0';
    }
    if (exists(out)) {
        return;
    }
    for (p = out; *p != '\0'; p++) {
        if (*p == '\\') {
            *p = '/';
        }
    }
}

static void join(const char *dir, const char *name, char *out)
{
    char given[MAX_PATH_LEN + MAX_NAME_LEN + 2];

    snprintf(given, sizeof(given), "%s/%s", dir, name);
    resolve(given, out);
}

static uint32_t dos_time(time_t t)
{
    struct tm *tm = localtime(&t);
    if (tm == NULL || tm->tm_year < 80) {
        return (1 << 21) | (1 << 16);   /* 1980-01-01 */
    }
    return ((uint32_t)(tm->tm_year - 80) << 25) | ((uint32_t)(tm->tm_mon + 1) << 21) | ((uint32_t)tm->tm_mday << 16)
        | ((uint32_t)tm->tm_hour << 11) | ((uint32_t)tm->tm_min << 5) | ((uint32_t)tm->tm_sec / 2);
}

static void free_list(EntryList *list)
{
    int i;
    for (i = 0; i < list->count; i++) {
        free(list->items[i].data);
    }
    free(list->items);
    list->items = NULL;
    list->count = 0;
}

static Entry *add_entry(EntryList *list)
{
    Entry *grown = realloc(list->items, (size_t)(list->count + 1) * sizeof(Entry));
    if (grown == NULL) {
        return NULL;
    }
    list->items = grown;
    memset(&list->items[list->count], 0, sizeof(Entry));
    return &list->items[list->count++];
}

static int read_all(FILE *f, uint8_t *p, size_t n)
{
    return fread(p, 1, n, f) == n ? 0 : -1;
}

/* ---- archive reading ---- */
static int read_archive(const char *path, EntryList *list)
{
    FILE *f = fopen(path, "rb");
    uint8_t h[4096];
    int ret = 0;

    if (f == NULL) {
        return -1;
    }
    for (;;) {
        int first = fgetc(f);
        uint32_t headerSize, packed, size;
        const uint8_t *nameField = NULL;
        int nameLen = 0;
        uint16_t crc;
        Entry *e;

        if (first == EOF || first == 0) {
            break;                      /* end mark */
        }
        h[0] = (uint8_t)first;
        if (read_all(f, h + 1, 20) != 0) {
            ret = -1;
            break;
        }
        if (h[20] == 0) {
            headerSize = (uint32_t)h[0] + 2;
            if (read_all(f, h + 21, headerSize - 21) != 0 || (uint32_t)h[21] + 24 > headerSize) {
                ret = -1;
                break;
            }
            nameLen = h[21];
            nameField = h + 22;
            crc = get16(h + 22 + nameLen);
        } else if (h[20] == 2) {
            uint32_t pos;
            headerSize = get16(h);
            if (headerSize < 26 || headerSize > sizeof(h) || read_all(f, h + 21, headerSize - 21) != 0) {
                ret = -1;
                break;
            }
            crc = get16(h + 21);
            for (pos = 24; pos + 2 <= headerSize; ) {
                uint16_t extSize = get16(h + pos);
                if (extSize == 0) {
                    break;
                }
                if (pos + 2 + extSize > headerSize || extSize < 3) {
                    ret = -1;
                    break;
                }
                if (h[pos + 2] == 0x01) {
                    nameField = h + pos + 3;
                    nameLen = extSize - 3;
                }
                pos += extSize;
            }
            if (ret != 0) {
                break;
            }
        } else {
            ret = -1;                   /* level 1 and others are not read */
            break;
        }
        if (memcmp(h + 2, "-lh0-", 5) != 0 && memcmp(h + 2, "-lz4-", 5) != 0) {
            ret = -1;                   /* only stored entries */
            break;
        }
        packed = get32(h + 7);
        size = get32(h + 11);
        if (packed != size || nameField == NULL || nameLen <= 0 || nameLen > MAX_NAME_LEN) {
            ret = -1;
            break;
        }
        e = add_entry(list);
        if (e == NULL || (e->data = malloc(size + 1)) == NULL) {
            ret = -1;
            break;
        }
        memcpy(e->name, nameField, (size_t)nameLen);
        e->name[nameLen] = '\0';
        e->size = size;
        e->dosTime = get32(h + 15);
        if (read_all(f, e->data, size) != 0 || crc16(e->data, size) != crc) {
            ret = -1;
            break;
        }
    }
    fclose(f);
    return ret;
}

/* ---- archive writing (level-0 headers, stored) ---- */
static int write_archive(const char *path, const EntryList *list)
{
    FILE *f = fopen(path, "wb");
    int i;
    int ret = 0;

    if (f == NULL) {
        return -1;
    }
    for (i = 0; i < list->count && ret == 0; i++) {
        const Entry *e = &list->items[i];
        uint8_t h[24 + MAX_NAME_LEN];
        size_t n = strlen(e->name);
        size_t k;
        uint8_t sum = 0;

        h[0] = (uint8_t)(22 + n);
        memcpy(h + 2, "-lh0-", 5);
        put32(h + 7, e->size);
        put32(h + 11, e->size);
        put16(h + 15, (uint16_t)e->dosTime);
        put16(h + 17, (uint16_t)(e->dosTime >> 16));
        h[19] = 0x20;
        h[20] = 0;
        h[21] = (uint8_t)n;
        memcpy(h + 22, e->name, n);
        put16(h + 22 + n, crc16(e->data, e->size));
        for (k = 2; k < 24 + n; k++) {
            sum = (uint8_t)(sum + h[k]);
        }
        h[1] = sum;
        if (fwrite(h, 1, 24 + n, f) != 24 + n || fwrite(e->data, 1, e->size, f) != e->size) {
            ret = -1;
        }
    }
    if (ret == 0 && fputc(0, f) == EOF) {
        ret = -1;
    }
    if (fclose(f) != 0) {
        ret = -1;
    }
    return ret;
}

/* ---- commands ---- */
static int add_files(const char *archive, const char *base, char **files, int fileCount)
{
    EntryList list = { NULL, 0 };
    int i, j;
    int ret = 0;

    if (exists(archive) && read_archive(archive, &list) != 0) {
        free_list(&list);
        return -1;
    }
    for (i = 0; i < fileCount && ret == 0; i++) {
        char path[MAX_PATH_LEN];
        char name[MAX_NAME_LEN + 1];
        struct stat st;
        FILE *f;
        Entry *e = NULL;
        char *p;

        if (strlen(files[i]) > MAX_NAME_LEN) {
            ret = -1;
            break;
        }
        snprintf(name, sizeof(name), "%s", files[i]);
        for (p = name; *p != '\0'; p++) {
            if (*p == '/') {
                *p = '\\';              /* stored names use '\' as the LHA tools on Windows do */
            }
        }
        join(base, files[i], path);
        if (stat(path, &st) != 0 || (f = fopen(path, "rb")) == NULL) {
            ret = -1;
            break;
        }
        for (j = 0; j < list.count; j++) {
            if (strcmp(list.items[j].name, name) == 0) {
                e = &list.items[j];     /* same name: replaced */
                free(e->data);
                e->data = NULL;
            }
        }
        if (e == NULL) {
            e = add_entry(&list);
        }
        if (e == NULL || (e->data = malloc((size_t)st.st_size + 1)) == NULL) {
            fclose(f);
            ret = -1;
            break;
        }
        snprintf(e->name, sizeof(e->name), "%s", name);
        e->size = (uint32_t)st.st_size;
        e->dosTime = dos_time(st.st_mtime);
        ret = read_all(f, e->data, e->size);
        fclose(f);
    }
    if (ret == 0) {
        ret = write_archive(archive, &list);
    }
    free_list(&list);
    return ret;
}

static int make_folders(char *path)
{
    char *p;
    for (p = path + 1; *p != '\0'; p++) {
        if (*p == '/') {
            *p = '\0';
            if (!exists(path) && mkdir(path, 0777) != 0) {
                *p = '/';
                return -1;
            }
            *p = '/';
        }
    }
    return 0;
}

static int extract(const char *archive, const char *folder, char **files, int fileCount, int withFolders)
{
    EntryList list = { NULL, 0 };
    int i, j;
    int ret = 0;

    if (read_archive(archive, &list) != 0 || !exists(folder)) {
        free_list(&list);
        return -1;
    }
    for (i = 0; i < list.count && ret == 0; i++) {
        Entry *e = &list.items[i];
        char name[MAX_NAME_LEN + 1];
        char path[MAX_PATH_LEN + MAX_NAME_LEN + 2];
        char *p;
        int wanted = (fileCount == 0);
        FILE *f;

        snprintf(name, sizeof(name), "%s", e->name);
        for (p = name; *p != '\0'; p++) {
            if (*p == '\\') {
                *p = '/';
            }
        }
        if (strstr(name, "..") != NULL) {
            ret = -1;                   /* no way out of the folder */
            break;
        }
        p = strrchr(name, '/');
        for (j = 0; j < fileCount; j++) {
            if (strcmp(files[j], e->name) == 0 || strcmp(files[j], name) == 0 || (p != NULL && strcmp(files[j], p + 1) == 0)) {
                wanted = 1;
            }
        }
        if (!wanted) {
            continue;
        }
        snprintf(path, sizeof(path), "%s/%s", folder, (withFolders || p == NULL) ? name + (name[0] == '/') : p + 1);
        if (make_folders(path) != 0 || (f = fopen(path, "wb")) == NULL) {
            ret = -1;
            break;
        }
        if (fwrite(e->data, 1, e->size, f) != e->size) {
            ret = -1;
        }
        if (fclose(f) != 0) {
            ret = -1;
        }
    }
    free_list(&list);
    return ret;
}

/* splits the command line into words; "..." keeps spaces */
static int split(char *line, char **args)
{
    int count = 0;
    char *p = line;

    while (*p != '\0' && count < MAX_ARGS) {
        char *out;
        while (*p == ' ' || *p == '\t' || *p == '\r' || *p == '\n') {
            p++;
        }
        if (*p == '\0') {
            break;
        }
        args[count++] = out = p;
        while (*p != '\0' && *p != ' ' && *p != '\t') {
            if (*p == '"') {
                p++;
                while (*p != '\0' && *p != '"') {
                    *out++ = *p++;
                }
                if (*p == '"') {
                    p++;
                }
            } else {
                *out++ = *p++;
            }
        }
        if (*p != '\0') {
            p++;
        }
        *out = '\0';
    }
    return count;
}

int Unlha(int hwnd, const char *cmdLine, char *output, int size)
{
    char line[MAX_PATH_LEN * 4];
    char *args[MAX_ARGS];
    char *words[MAX_ARGS];
    char archive[MAX_PATH_LEN];
    char folder[MAX_PATH_LEN];
    int argCount, wordCount = 0;
    int i;

    (void)hwnd;
    if (output != NULL && size > 0) {
        output[0] = '\0';
    }
    if (cmdLine == NULL || strlen(cmdLine) >= sizeof(line)) {
        return -1;
    }
    strcpy(line, cmdLine);
    argCount = split(line, args);
    for (i = 1; i < argCount; i++) {
        if (args[i][0] != '-') {
            words[wordCount++] = args[i];
        }
    }
    if (argCount < 1 || wordCount < 2) {
        return -1;
    }
    resolve(words[0], archive);
    resolve(words[1], folder);

    if (strcmp(args[0], "a") == 0) {
        return add_files(archive, folder, words + 2, wordCount - 2);
    }
    if (strcmp(args[0], "x") == 0 || strcmp(args[0], "e") == 0) {
        return extract(archive, folder, words + 2, wordCount - 2, strcmp(args[0], "x") == 0);
    }
    return -1;
}
