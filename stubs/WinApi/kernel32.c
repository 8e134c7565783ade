/* Stand-in for the kernel32 functions that the program calls through DllImport (Windows system library,
 * which Linux lacks). GetPrivateProfileString and WritePrivateProfileString do the real INI work on real
 * files; SetProcessWorkingSetSize has nothing to do here. Built by WinApi.csproj into libkernel32.so.
 * Strings: the plain and A names take UTF-8 (Mono's marshalling of CharSet.Ansi/None/Auto on Linux), the
 * W names UTF-16 (CharSet.Unicode). Files are read and written as UTF-8 bytes. Backslashes in a path are
 * turned into '/', and a path part that is not found as spelled is looked up ignoring case, as MONO_IOMAP
 * does for the program's own file calls. */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef unsigned short wchar16;

static char *utf16_to_utf8(const wchar16 *w)
{
    if (!w) return NULL;
    size_t n = 0;
    while (w[n]) n++;
    char *s = malloc(n * 3 + 1), *o = s;
    for (size_t i = 0; i < n; i++) {
        unsigned c = w[i];
        if ((c & 0xFC00) == 0xD800 && (w[i + 1] & 0xFC00) == 0xDC00)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) *o++ = 0xC0 | c >> 6, *o++ = 0x80 | (c & 0x3F);
        else if (c < 0x10000) *o++ = 0xE0 | c >> 12, *o++ = 0x80 | (c >> 6 & 0x3F), *o++ = 0x80 | (c & 0x3F);
        else *o++ = 0xF0 | c >> 18, *o++ = 0x80 | (c >> 12 & 0x3F), *o++ = 0x80 | (c >> 6 & 0x3F), *o++ = 0x80 | (c & 0x3F);
    }
    *o = 0;
    return s;
}

static wchar16 *utf8_to_utf16(const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    wchar16 *w = malloc((strlen(s) + 1) * sizeof(wchar16)), *o = w;
    while (*u) {
        unsigned c = *u++, extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= extra ? 0x3F >> extra : 0x7F;
        while (extra-- && (*u & 0xC0) == 0x80) c = c << 6 | (*u++ & 0x3F);
        if (c >= 0x10000) *o++ = 0xD800 + ((c - 0x10000) >> 10), *o++ = 0xDC00 + ((c - 0x10000) & 0x3FF);
        else *o++ = c;
    }
    *o = 0;
    return w;
}

/* The file's path as Linux names it: '\' -> '/', each part that is missing as spelled matched ignoring case. */
static char *map_path(const char *path)
{
    size_t n = strlen(path);
    char *p = malloc(n + 1);
    struct stat st;
    for (size_t i = 0; i <= n; i++)
        p[i] = path[i] == '\\' ? '/' : path[i];
    if (stat(p, &st) == 0)
        return p;
    for (char *part = p; *part; ) {
        while (*part == '/') part++;
        char *end = part + strcspn(part, "/");
        char saved = *end;
        *end = 0;
        if (*part && stat(p, &st) != 0) {
            char *dirname = part == p ? strdup(".") : strndup(p, part - p);
            DIR *dir = opendir(dirname);
            struct dirent *e;
            while (dir && (e = readdir(dir)))
                if (strcasecmp(e->d_name, part) == 0) { memcpy(part, e->d_name, strlen(part)); break; }
            if (dir) closedir(dir);
            free(dirname);
        }
        *end = saved;
        part = end;
    }
    return p;
}

/* Whole file, NUL-terminated (NULL if it can't be read); *len gets its size. */
static char *read_file(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(size + 1);
    *len = fread(buf, 1, size, f);
    buf[*len] = 0;
    fclose(f);
    return buf;
}

static int is_space(char c) { return c == ' ' || c == '\t' || c == '\r'; }

/* Trims the span [*s, *e) of blanks. */
static void trim(const char **s, const char **e)
{
    while (*s < *e && is_space(**s)) (*s)++;
    while (*e > *s && is_space((*e)[-1])) (*e)--;
}

static int same_name(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    while (n && is_space(name[n - 1])) n--;
    while (is_space(*name)) name++, n--;
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/* Where a section and a key stand in the text: byte offsets, -1 where absent. */
typedef struct {
    long sec_start, sec_end;   /* header line start; start of the next header or end of text */
    long insert_at;            /* end of the section's last non-blank line (a new key goes there) */
    long key_start, key_end;   /* key line start and end with its line break */
    long val_start, val_end;   /* the value, blanks trimmed */
} ini_pos;

static void ini_find(const char *text, size_t len, const char *section, const char *key, ini_pos *r)
{
    const char *in_section = NULL;
    size_t i = 0;
    r->sec_start = r->sec_end = r->insert_at = r->key_start = r->key_end = r->val_start = r->val_end = -1;
    if (len >= 3 && memcmp(text, "\xEF\xBB\xBF", 3) == 0) i = 3;
    while (i < len) {
        const char *s = text + i, *nl = memchr(s, '\n', len - i);
        const char *e = nl ? nl : text + len, *next = nl ? nl + 1 : text + len;
        const char *ts = s, *te = e;
        trim(&ts, &te);
        if (ts < te && *ts == '[') {
            if (in_section) { r->sec_end = s - text; return; }
            const char *close = memchr(ts, ']', te - ts), *ns = ts + 1, *ne = close ? close : te;
            trim(&ns, &ne);
            if (section && same_name(ns, ne, section)) {
                in_section = s;
                r->sec_start = s - text;
                r->insert_at = next - text;
            }
        } else if (in_section && ts < te) {
            r->insert_at = next - text;
            const char *eq = memchr(ts, '=', te - ts);
            const char *ks = ts, *ke = eq ? eq : te;
            trim(&ks, &ke);
            if (*ts != ';' && key && r->key_start < 0 && same_name(ks, ke, key)) {
                const char *vs = eq ? eq + 1 : te, *ve = te;
                trim(&vs, &ve);
                if (ve - vs >= 2 && (*vs == '"' || *vs == '\'') && ve[-1] == *vs) vs++, ve--;
                r->key_start = s - text; r->key_end = next - text;
                r->val_start = vs - text; r->val_end = ve - text;
            }
        }
        i = next - text;
    }
    if (in_section) r->sec_end = len;
}

/* The value of section/key in the file, or the default with its trailing blanks cut; malloc'd UTF-8. */
static char *ini_get(const char *section, const char *key, const char *def, const char *file)
{
    char *path = map_path(file ? file : "");
    size_t len = 0;
    char *text = read_file(path, &len), *out;
    ini_pos r;
    free(path);
    if (text && section && key) {
        ini_find(text, len, section, key, &r);
        if (r.key_start >= 0) {
            out = strndup(text + r.val_start, r.val_end - r.val_start);
            free(text);
            return out;
        }
    }
    free(text);
    out = strdup(def ? def : "");
    for (size_t n = strlen(out); n && out[n - 1] == ' '; ) out[--n] = 0;
    return out;
}

/* Sets (value), deletes the key (value NULL) or the section (key NULL); creates the file. 1 on success. */
static int ini_put(const char *section, const char *key, const char *value, const char *file)
{
    if (!section || !file) return 0;
    char *path = map_path(file);
    size_t len = 0, cut_from, cut_to;
    char *text = read_file(path, &len), *add;
    ini_pos r;
    if (!text) text = calloc(1, 1);
    ini_find(text, len, section, key, &r);
    const char *eol = len && !memmem(text, len, "\r\n", 2) ? "\n" : "\r\n";  /* the file's own line breaks */
    const char *nl = len && text[len - 1] != '\n' ? eol : "";
    if (!key) {
        if (r.sec_start < 0) { free(text); free(path); return 1; }
        cut_from = r.sec_start; cut_to = r.sec_end; add = strdup("");
    } else if (r.key_start >= 0) {
        cut_from = r.key_start; cut_to = r.key_end;
        if (value) {
            const char *lf = memchr(text + r.val_end, '\n', r.key_end - r.val_end);
            const char *brk = lf && lf > text + r.key_start && lf[-1] == '\r' ? "\r\n" : lf ? "\n" : "";
            asprintf(&add, "%s=%s%s", key, value, brk);
        } else add = strdup("");
    } else if (!value) {
        free(text); free(path); return 1;
    } else if (r.sec_start >= 0) {
        cut_from = cut_to = r.insert_at;
        asprintf(&add, "%s%s=%s%s", r.insert_at == (long)len ? nl : "", key, value, eol);
    } else {
        cut_from = cut_to = len;
        asprintf(&add, "%s[%s]%s%s=%s%s", nl, section, eol, key, value, eol);
    }
    FILE *f = fopen(path, "wb");
    int ok = f != NULL;
    if (f) {
        ok = fwrite(text, 1, cut_from, f) == cut_from
            && fwrite(add, 1, strlen(add), f) == strlen(add)
            && fwrite(text + cut_to, 1, len - cut_to, f) == len - cut_to;
        ok = fclose(f) == 0 && ok;
    }
    free(add); free(text); free(path);
    return ok;
}

/* Copies value into buf by the Windows rule: at most size-1 units and a NUL; returns the units copied.
 * UTF-8 is cut only between characters. */
static long copy_out(const char *value, char *buf, int size)
{
    if (!buf || size <= 0) return 0;
    size_t n = strlen(value);
    if (n > (size_t)size - 1) {
        n = size - 1;
        while (n && (value[n] & 0xC0) == 0x80) n--;
    }
    memcpy(buf, value, n);
    buf[n] = 0;
    return n;
}

long GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    char *value = ini_get(section, key, def, file);
    long n = copy_out(value, buf, size);
    free(value);
    return n;
}

long GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    return GetPrivateProfileString(section, key, def, buf, size, file);
}

long GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *def, wchar16 *buf, int size, const wchar16 *file)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *d = utf16_to_utf8(def), *f = utf16_to_utf8(file);
    char *value = ini_get(s, k, d, f);
    wchar16 *w = utf8_to_utf16(value);
    long n = 0;
    if (buf && size > 0) {
        while (w[n] && n < size - 1) n++;
        if (n == size - 1 && n > 0 && (w[n - 1] & 0xFC00) == 0xD800) n--;
        memcpy(buf, w, n * sizeof(wchar16));
        buf[n] = 0;
    }
    free(s); free(k); free(d); free(f); free(value); free(w);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    return ini_put(section, key, value, file);
}

long WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
    return ini_put(section, key, value, file);
}

long WritePrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *value, const wchar16 *file)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *v = utf16_to_utf8(value), *f = utf16_to_utf8(file);
    long ok = ini_put(s, k, v, f);
    free(s); free(k); free(v); free(f);
    return ok;
}

/* Working-set trimming is the operating system's business here: nothing to do, reported done. */
long SetProcessWorkingSetSize(void *process, long min_size, long max_size)
{
    return 1;
}
