/*
 * Stand-in for Windows' kernel32.dll, loaded by Mono in its place (see README). It is not
 * Windows: it does on Linux what the program's SDK.WindowsAPI declarations ask of kernel32 -
 * files, profile (INI) files, and a set of simulated drives with card readers - and reports
 * failures as Windows does, with the Windows error code in errno, which Mono hands to
 * Marshal.GetLastWin32Error.
 *
 * The drives: the folder named by KERNEL32_DRIVES holds one text file per drive letter, E.txt
 * for E:, of key=value lines:
 *   type=removable|fixed   ready=1|0 (0: a reader slot with no card)   label=NAME
 *   fs=FAT32|NTFS|...  (empty: a card with no file system)   serial=hex   readonly=1|0
 *   total=bytes   free=bytes   password=  (the card's password, empty when none)
 */
#include <ctype.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t DWORD;
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)

#define ERROR_INVALID_FUNCTION 1
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_READY 21
#define ERROR_FILE_EXISTS 80
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NOT_LOCKED 158
#define ERROR_UNRECOGNIZED_VOLUME 1005

#define FSCTL_LOCK_VOLUME 0x00090018
#define FSCTL_UNLOCK_VOLUME 0x0009001C
#define FSCTL_IS_VOLUME_MOUNTED 0x00090028
#define IOCTL_SCSI_PASS_THROUGH_DIRECT 0x0004D014
#define SCSIOP_READ_CAPACITY 0x25
#define SCSIOP_VENDOR_SD_LOCK_UNLOCK 0xD4

static BOOL fail(int code) { errno = code; return 0; }

/* ---------------------------------------------------------------- handles */

#define MAX_HANDLES 256
static struct { int used, fd, locked; char drive; } handles[MAX_HANDLES];

static void *new_handle(int fd, char drive)
{
    for (int i = 0; i < MAX_HANDLES; i++)
        if (!handles[i].used) {
            handles[i].used = 1; handles[i].fd = fd; handles[i].drive = drive; handles[i].locked = 0;
            return (void *)(intptr_t)(0x100 + i * 4);
        }
    errno = 4; /* ERROR_TOO_MANY_OPEN_FILES */
    return INVALID_HANDLE_VALUE;
}

static int slot(void *h)
{
    intptr_t i = ((intptr_t)h - 0x100) / 4;
    if ((intptr_t)h < 0x100 || ((intptr_t)h & 3) || i >= MAX_HANDLES || !handles[i].used) return -1;
    return (int)i;
}

static int file_fd(void *h)
{
    int i = slot(h);
    return (i < 0 || handles[i].drive) ? -1 : handles[i].fd;
}

/* ---------------------------------------------------------------- drives */

typedef struct {
    char letter, type[16], label[64], fs[16], password[64];
    int ready, readonly;
    unsigned long long total, free, serial;
} DRIVE;

static int drive_path(char letter, char *path, size_t size)
{
    const char *dir = getenv("KERNEL32_DRIVES");
    if (!dir || !*dir) return 0;
    snprintf(path, size, "%s/%c.txt", dir, toupper((unsigned char)letter));
    return 1;
}

static void chomp(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ')) s[--n] = 0;
}

static int load_drive(char letter, DRIVE *d)
{
    char path[4096], line[256];
    FILE *f;
    memset(d, 0, sizeof *d);
    if (!isalpha((unsigned char)letter) || !drive_path(letter, path, sizeof path) || !(f = fopen(path, "r"))) return 0;
    d->letter = toupper((unsigned char)letter);
    d->ready = 1;
    while (fgets(line, sizeof line, f)) {
        char *v = strchr(line, '=');
        if (!v) continue;
        *v++ = 0;
        chomp(v);
        if (!strcmp(line, "type")) snprintf(d->type, sizeof d->type, "%s", v);
        else if (!strcmp(line, "label")) snprintf(d->label, sizeof d->label, "%s", v);
        else if (!strcmp(line, "fs")) snprintf(d->fs, sizeof d->fs, "%s", v);
        else if (!strcmp(line, "password")) snprintf(d->password, sizeof d->password, "%s", v);
        else if (!strcmp(line, "ready")) d->ready = atoi(v);
        else if (!strcmp(line, "readonly")) d->readonly = atoi(v);
        else if (!strcmp(line, "total")) d->total = strtoull(v, NULL, 10);
        else if (!strcmp(line, "free")) d->free = strtoull(v, NULL, 10);
        else if (!strcmp(line, "serial")) d->serial = strtoull(v, NULL, 16);
    }
    fclose(f);
    return 1;
}

static int save_drive(const DRIVE *d)
{
    char path[4096];
    FILE *f;
    if (!drive_path(d->letter, path, sizeof path) || !(f = fopen(path, "w"))) return 0;
    fprintf(f, "type=%s\nready=%d\nlabel=%s\nfs=%s\nserial=%llX\nreadonly=%d\ntotal=%llu\nfree=%llu\npassword=%s\n",
            d->type, d->ready, d->label, d->fs, d->serial, d->readonly, d->total, d->free, d->password);
    return fclose(f) == 0;
}

/* A root path such as "E:" or "E:\" names drive E; anything else names none. */
static int load_root(const char *root, DRIVE *d)
{
    return root && root[0] && root[1] == ':' && (!root[2] || ((root[2] == '\\' || root[2] == '/') && !root[3])) && load_drive(root[0], d);
}

DWORD GetLogicalDrives(void)
{
    DWORD mask = 0;
    DRIVE d;
    for (int i = 0; i < 26; i++)
        if (load_drive('A' + i, &d)) mask |= 1u << i;
    return mask;
}

DWORD GetDriveTypeA(const char *root)
{
    DRIVE d;
    if (!load_root(root, &d)) return 1; /* DRIVE_NO_ROOT_DIR */
    if (!strcmp(d.type, "removable")) return 2;
    if (!strcmp(d.type, "fixed")) return 3;
    return 0; /* DRIVE_UNKNOWN */
}

/* A drive that can answer a file-system query: present, with a card, with a file system. */
static int mounted_fs(const char *root, DRIVE *d)
{
    if (!load_root(root, d)) return fail(ERROR_PATH_NOT_FOUND);
    if (!d->ready) return fail(ERROR_NOT_READY);
    if (!d->fs[0]) return fail(ERROR_UNRECOGNIZED_VOLUME);
    return 1;
}

BOOL GetVolumeInformationA(const char *root, char *name, DWORD name_size, DWORD *serial, DWORD *max_component,
                           DWORD *flags, char *fs_name, DWORD fs_size)
{
    DRIVE d;
    if (serial) *serial = 0;
    if (max_component) *max_component = 0;
    if (flags) *flags = 0;
    if (!mounted_fs(root, &d)) return 0;
    if ((name && strlen(d.label) >= name_size) || (fs_name && strlen(d.fs) >= fs_size)) return fail(ERROR_INSUFFICIENT_BUFFER);
    if (name) strcpy(name, d.label);
    if (fs_name) strcpy(fs_name, d.fs);
    if (serial) *serial = (DWORD)d.serial;
    if (max_component) *max_component = 255;
    /* FILE_CASE_PRESERVED_NAMES | FILE_UNICODE_ON_DISK, and FILE_READ_ONLY_VOLUME */
    if (flags) *flags = 0x2 | 0x4 | (d.readonly ? 0x00080000 : 0);
    return 1;
}

BOOL GetDiskFreeSpaceExA(const char *root, uint64_t *free_to_caller, uint64_t *total, uint64_t *total_free)
{
    DRIVE d;
    if (!mounted_fs(root, &d)) return 0;
    if (free_to_caller) *free_to_caller = d.free;
    if (total) *total = d.total;
    if (total_free) *total_free = d.free;
    return 1;
}

/* ---------------------------------------------------------------- files */

void *CreateFileA(const char *name, DWORD access, DWORD share, void *security, DWORD disposition, DWORD flags, void *templ)
{
    static const int modes[] = { 0, O_CREAT | O_EXCL, O_CREAT | O_TRUNC, 0, O_CREAT, O_TRUNC };
    int oflags, fd;
    (void)share; (void)security; (void)flags; (void)templ;
    if (!name) { errno = ERROR_INVALID_PARAMETER; return INVALID_HANDLE_VALUE; }
    /* \\.\E: opens the volume of drive E, with or without a card in it */
    if (!strncmp(name, "\\\\.\\", 4)) {
        DRIVE d;
        if (!load_root(name + 4, &d)) { errno = ERROR_FILE_NOT_FOUND; return INVALID_HANDLE_VALUE; }
        return new_handle(-1, d.letter);
    }
    if (disposition < 1 || disposition > 5) { errno = ERROR_INVALID_PARAMETER; return INVALID_HANDLE_VALUE; }
    oflags = modes[disposition];
    if ((access & 0xC0000000) == 0xC0000000) oflags |= O_RDWR;
    else if (access & 0x40000000) oflags |= O_WRONLY;
    fd = open(name, oflags, 0644);
    if (fd < 0) {
        errno = errno == EEXIST ? ERROR_FILE_EXISTS : errno == EACCES ? ERROR_ACCESS_DENIED
              : errno == ENOENT ? ((oflags & O_CREAT) ? ERROR_PATH_NOT_FOUND : ERROR_FILE_NOT_FOUND)
              : ERROR_INVALID_PARAMETER;
        return INVALID_HANDLE_VALUE;
    }
    return new_handle(fd, 0);
}

BOOL CloseHandle(void *h)
{
    int i = slot(h);
    if (i < 0) return fail(ERROR_INVALID_HANDLE);
    if (handles[i].fd >= 0) close(handles[i].fd);
    handles[i].used = 0;
    return 1;
}

BOOL ReadFile(void *h, void *buffer, DWORD count, DWORD *read_count, void *overlapped)
{
    int fd = file_fd(h);
    DWORD done = 0;
    (void)overlapped;
    if (read_count) *read_count = 0;
    if (fd < 0) return fail(ERROR_INVALID_HANDLE);
    while (done < count) {
        ssize_t n = read(fd, (char *)buffer + done, count - done);
        if (n < 0) return fail(ERROR_ACCESS_DENIED);
        if (n == 0) break;
        done += (DWORD)n;
    }
    if (read_count) *read_count = done;
    return 1;
}

BOOL WriteFile(void *h, const void *buffer, DWORD count, DWORD *written, void *overlapped)
{
    int fd = file_fd(h);
    DWORD done = 0;
    (void)overlapped;
    if (written) *written = 0;
    if (fd < 0) return fail(ERROR_INVALID_HANDLE);
    while (done < count) {
        ssize_t n = write(fd, (const char *)buffer + done, count - done);
        if (n <= 0) return fail(ERROR_ACCESS_DENIED);
        done += (DWORD)n;
    }
    if (written) *written = done;
    return 1;
}

BOOL SetFilePointerEx(void *h, int64_t distance, int64_t *new_position, DWORD method)
{
    int fd = file_fd(h);
    off_t at;
    if (fd < 0) return fail(ERROR_INVALID_HANDLE);
    if (method > 2 || (at = lseek(fd, distance, method == 0 ? SEEK_SET : method == 1 ? SEEK_CUR : SEEK_END)) < 0)
        return fail(ERROR_INVALID_PARAMETER);
    if (new_position) *new_position = at;
    return 1;
}

BOOL GetFileSizeEx(void *h, int64_t *size)
{
    int fd = file_fd(h);
    struct stat st;
    if (fd < 0 || fstat(fd, &st)) return fail(ERROR_INVALID_HANDLE);
    *size = st.st_size;
    return 1;
}

/* ---------------------------------------------------------------- device control */

typedef struct {
    unsigned short Length;
    unsigned char ScsiStatus, PathId, TargetId, Lun, CdbLength, SenseInfoLength, DataIn;
    DWORD DataTransferLength, TimeOutValue;
    unsigned char *DataBuffer;
    DWORD SenseInfoOffset;
    unsigned char Cdb[16];
} SCSI_PASS_THROUGH_DIRECT;

/* The SD lock/unlock block: flags (0x01 set, 0x02 clear), password length, password bytes. */
static BOOL sd_lock_unlock(DRIVE *d, SCSI_PASS_THROUGH_DIRECT *sptd)
{
    unsigned char *data = sptd->DataBuffer;
    DWORD n = sptd->DataTransferLength;
    if (sptd->DataIn) {
        if (n < 1) return fail(ERROR_INVALID_PARAMETER);
        data[0] = d->password[0] != 0;
        return 1;
    }
    if (n < 2 || data[1] > n - 2 || data[1] >= sizeof d->password) return fail(ERROR_INVALID_PARAMETER);
    if (data[0] == 0x01) {
        if (d->password[0] || data[1] == 0) return fail(ERROR_ACCESS_DENIED);
        memcpy(d->password, data + 2, data[1]);
        d->password[data[1]] = 0;
    } else if (data[0] == 0x02) {
        d->password[0] = 0;
    } else {
        return fail(ERROR_INVALID_PARAMETER);
    }
    return save_drive(d) ? 1 : fail(ERROR_ACCESS_DENIED);
}

static BOOL scsi_pass_through(DRIVE *d, void *in, DWORD in_size, void *out, DWORD out_size, DWORD *returned)
{
    SCSI_PASS_THROUGH_DIRECT sptd;
    BOOL ok;
    if (!in || in_size < sizeof sptd || !out || out_size < sizeof sptd) return fail(ERROR_INVALID_PARAMETER);
    memcpy(&sptd, in, sizeof sptd);
    if (sptd.DataTransferLength && !sptd.DataBuffer) return fail(ERROR_INVALID_PARAMETER);
    switch (sptd.Cdb[0]) {
    case SCSIOP_READ_CAPACITY: {
        /* last block address and block length, big-endian */
        uint32_t last = (uint32_t)(d->total / 512 ? d->total / 512 - 1 : 0);
        if (!sptd.DataIn || sptd.DataTransferLength < 8) return fail(ERROR_INVALID_PARAMETER);
        unsigned char answer[8] = { last >> 24, last >> 16, last >> 8, last, 0, 0, 2, 0 };
        memcpy(sptd.DataBuffer, answer, 8);
        ok = 1;
        break;
    }
    case SCSIOP_VENDOR_SD_LOCK_UNLOCK:
        ok = sd_lock_unlock(d, &sptd);
        break;
    default:
        return fail(ERROR_INVALID_FUNCTION);
    }
    if (!ok) return 0;
    sptd.ScsiStatus = 0;
    memcpy(out, &sptd, sizeof sptd);
    *returned = in_size < out_size ? in_size : out_size;
    return 1;
}

BOOL DeviceIoControl(void *h, DWORD code, void *in, DWORD in_size, void *out, DWORD out_size, DWORD *returned, void *overlapped)
{
    int i = slot(h);
    DRIVE d;
    (void)overlapped;
    if (returned) *returned = 0;
    if (i < 0) return fail(ERROR_INVALID_HANDLE);
    if (!handles[i].drive) return fail(ERROR_INVALID_FUNCTION);
    if (!load_drive(handles[i].drive, &d)) return fail(ERROR_FILE_NOT_FOUND);
    if (!d.ready) return fail(ERROR_NOT_READY);
    switch (code) {
    case FSCTL_LOCK_VOLUME:
        for (int j = 0; j < MAX_HANDLES; j++)
            if (handles[j].used && handles[j].locked && handles[j].drive == d.letter) return fail(ERROR_ACCESS_DENIED);
        handles[i].locked = 1;
        return 1;
    case FSCTL_UNLOCK_VOLUME:
        if (!handles[i].locked) return fail(ERROR_NOT_LOCKED);
        handles[i].locked = 0;
        return 1;
    case FSCTL_IS_VOLUME_MOUNTED:
        return 1;
    case IOCTL_SCSI_PASS_THROUGH_DIRECT:
        return scsi_pass_through(&d, in, in_size, out, out_size, returned);
    }
    return fail(ERROR_INVALID_FUNCTION);
}

/* ---------------------------------------------------------------- profile (INI) files */

/* Reads a file as UTF-8 text, from UTF-16LE when it starts with a BOM; a missing file is empty. */
static char *read_text(const char *path, int *utf16)
{
    FILE *f = fopen(path, "rb");
    unsigned char *raw = NULL;
    char *text;
    size_t n = 0, cap = 0, r, o = 0;
    *utf16 = 0;
    if (f) {
        do {
            if (n == cap) raw = realloc(raw, cap = cap * 2 + 4096);
            r = fread(raw + n, 1, cap - n, f);
            n += r;
        } while (r);
        fclose(f);
    }
    text = malloc(n * 2 + 1);
    if (n >= 2 && raw[0] == 0xFF && raw[1] == 0xFE) {
        *utf16 = 1;
        for (size_t i = 2; i + 1 < n; i += 2) {
            unsigned c = raw[i] | raw[i + 1] << 8;
            if (c < 0x80) text[o++] = (char)c;
            else if (c < 0x800) { text[o++] = (char)(0xC0 | c >> 6); text[o++] = (char)(0x80 | (c & 0x3F)); }
            else { text[o++] = (char)(0xE0 | c >> 12); text[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); text[o++] = (char)(0x80 | (c & 0x3F)); }
        }
    } else {
        if (n) memcpy(text, raw, n);
        o = n;
    }
    text[o] = 0;
    free(raw);
    return text;
}

static int write_text(const char *path, const char *text, int utf16)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    if (!utf16) fputs(text, f);
    else {
        fputs("\xFF\xFE", f);
        for (const unsigned char *p = (const unsigned char *)text; *p;) {
            unsigned c = *p++;
            if (c >= 0xE0 && p[0] && p[1]) { c = (c & 0x0F) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F); p += 2; }
            else if (c >= 0xC0 && p[0]) { c = (c & 0x1F) << 6 | (p[0] & 0x3F); p += 1; }
            fputc(c & 0xFF, f);
            fputc(c >> 8, f);
        }
    }
    return fclose(f) == 0;
}

/* Splits text into lines in place, without their line ends; returns the count. */
static int split_lines(char *text, char ***lines)
{
    int n = 0;
    *lines = NULL;
    for (char *p = text; *p;) {
        char *end = strchr(p, '\n');
        *lines = realloc(*lines, sizeof(char *) * (n + 1));
        (*lines)[n++] = p;
        if (!end) break;
        *end = 0;
        if (end > p && end[-1] == '\r') end[-1] = 0;
        p = end + 1;
    }
    return n;
}

/* Copies s without its surrounding blanks into out. */
static char *trimmed(const char *s, size_t len, char *out, size_t size)
{
    while (len && isspace((unsigned char)*s)) { s++; len--; }
    while (len && isspace((unsigned char)s[len - 1])) len--;
    if (len >= size) len = size - 1;
    memcpy(out, s, len);
    out[len] = 0;
    return out;
}

/* The section header's name in line, or NULL when line is no header. */
static char *section_of(const char *line, char *out, size_t size)
{
    const char *close;
    while (isspace((unsigned char)*line)) line++;
    if (*line != '[' || !(close = strchr(line, ']'))) return NULL;
    return trimmed(line + 1, (size_t)(close - line - 1), out, size);
}

/* Finds section app: its header line *start and the line *end after it; the key line, or -1. */
static int find_key(char **lines, int n, const char *app, const char *key, int *start, int *end)
{
    char name[1024];
    int found = -1;
    *start = *end = -1;
    for (int i = 0; i < n; i++) {
        if (section_of(lines[i], name, sizeof name)) {
            if (*start >= 0) { *end = i; return found; }
            if (!strcasecmp(name, app)) *start = i;
        } else if (*start >= 0 && key && found < 0) {
            char *eq = strchr(lines[i], '=');
            if (eq && !strcasecmp(trimmed(lines[i], (size_t)(eq - lines[i]), name, sizeof name), key)) found = i;
        }
    }
    if (*start >= 0) *end = n;
    return found;
}

DWORD GetPrivateProfileStringA(const char *app, const char *key, const char *def, char *out, DWORD size, const char *path)
{
    int utf16, start, end, n, k;
    char *text, **lines, value[4096];
    const char *result = def ? def : "";
    size_t len;
    if (!out || !size) return 0;
    text = read_text(path, &utf16);
    n = split_lines(text, &lines);
    if (app && key && (k = find_key(lines, n, app, key, &start, &end)) >= 0) {
        char *eq = strchr(lines[k], '=') + 1;
        len = strlen(trimmed(eq, strlen(eq), value, sizeof value));
        /* a value in matching quotes loses them */
        if (len >= 2 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0]) {
            value[len - 1] = 0;
            memmove(value, value + 1, len - 1);
        }
        result = value;
    }
    len = strlen(result);
    if (len >= size) len = size - 1;
    memcpy(out, result, len);
    out[len] = 0;
    free(lines);
    free(text);
    return (DWORD)len;
}

BOOL WritePrivateProfileStringA(const char *app, const char *key, const char *value, const char *path)
{
    int utf16, start, end, n, k, at, ok;
    char *text, **lines, *added = NULL, *joined, *end_of_text;
    size_t size = 1;
    if (!app) return 1; /* flushes nothing: every write reaches the file at once */
    if (!path) return fail(ERROR_INVALID_PARAMETER);
    text = read_text(path, &utf16);
    n = split_lines(text, &lines);
    k = find_key(lines, n, app, key, &start, &end);
    if (!key || !value) {
        /* a null key deletes the section, a null value the key */
        int from = key ? k : start, to = key ? k + 1 : end;
        if (from >= 0) {
            memmove(lines + from, lines + to, sizeof(char *) * (size_t)(n - to));
            n -= to - from;
        }
    } else {
        added = malloc(strlen(app) + strlen(key) + strlen(value) + 8);
        if (k >= 0) {
            sprintf(added, "%s=%s", key, value);
            lines[k] = added;
        } else {
            if (start < 0) sprintf(added, "[%s]\r\n%s=%s", app, key, value);
            else sprintf(added, "%s=%s", key, value);
            /* a new key goes after the last line of its section that is not blank */
            for (at = start < 0 ? n : end; start >= 0 && at > start + 1 && !lines[at - 1][strspn(lines[at - 1], " \t")]; at--);
            lines = realloc(lines, sizeof(char *) * (n + 1));
            memmove(lines + at + 1, lines + at, sizeof(char *) * (size_t)(n - at));
            lines[at] = added;
            n++;
        }
    }
    for (int i = 0; i < n; i++) size += strlen(lines[i]) + 2;
    end_of_text = joined = malloc(size);
    for (int i = 0; i < n; i++) end_of_text += sprintf(end_of_text, "%s\r\n", lines[i]);
    *end_of_text = 0;
    ok = write_text(path, joined, utf16);
    free(joined);
    free(added);
    free(lines);
    free(text);
    return ok ? 1 : fail(ERROR_ACCESS_DENIED);
}
