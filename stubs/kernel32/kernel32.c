/*
 * Stand-in for the two Windows INI functions of kernel32 that BrasaLor.Utility calls
 * (GetPrivateProfileString, WritePrivateProfileString). Built as libkernel32.so into bin/,
 * where Mono finds it for [DllImport("kernel32")].
 *
 * Windows behaviour kept: sections and keys match without regard to case, values lose the
 * blanks around them and one pair of enclosing quotes, a missing section/key/file gives the
 * default, a write replaces the key or adds it (adding the section at the end when needed)
 * and creates the file. The path may use backslashes. Both return 64-bit values, as the
 * C# declarations say "long"; strings arrive as UTF-8 char* (Mono's ANSI marshalling).
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* Reads the whole file; NULL when it cannot be opened. */
static char *read_all(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    char *buf;
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(*len + 1);
    *len = (long)fread(buf, 1, *len, f);
    buf[*len] = '\0';
    fclose(f);
    return buf;
}

/* A "[name]" line: the name, trimmed, else NULL. Changes the line. */
static char *section_name(char *line)
{
    char *s = trim(line), *e;
    if (*s != '[' || !(e = strchr(s, ']')))
        return NULL;
    *e = '\0';
    return trim(s + 1);
}

/* A "key=value" line: the key, trimmed, with *value set, else NULL. Changes the line. */
static char *key_name(char *line, char **value)
{
    char *s = trim(line), *eq;
    if (*s == ';' || !(eq = strchr(s, '=')))
        return NULL;
    *eq = '\0';
    *value = trim(eq + 1);
    return trim(s);
}

int64_t GetPrivateProfileString(const char *section, const char *key, const char *def,
                                char *ret, int size, const char *filePath)
{
    char *path = unix_path(filePath), *buf, *line, *next, *found = NULL, *value;
    int in_section = 0;
    long len;
    size_t n;

    if (size <= 0)
        return 0;
    buf = read_all(path, &len);
    free(path);
    for (line = buf; line && *line && !found; line = next) {
        char *name, copy[4096];
        next = line + strcspn(line, "\r\n");
        if (*next)
            *next++ = '\0';
        strncpy(copy, line, sizeof copy - 1);
        copy[sizeof copy - 1] = '\0';
        if ((name = section_name(copy)))
            in_section = strcasecmp(name, section) == 0;
        else if (in_section && (name = key_name(line, &value)) && strcasecmp(name, key) == 0)
            found = value;
    }
    if (!found) {
        /* Windows trims trailing blanks of the default. */
        char *d = strdup(def ? def : "");
        n = strlen(d);
        while (n > 0 && d[n - 1] == ' ')
            d[--n] = '\0';
        strncpy(ret, d, size - 1);
        free(d);
    } else {
        n = strlen(found);
        if (n >= 2 && (found[0] == '"' || found[0] == '\'') && found[n - 1] == found[0]) {
            found[n - 1] = '\0';
            found++;
        }
        strncpy(ret, found, size - 1);
    }
    ret[size - 1] = '\0';
    free(buf);
    return (int64_t)strlen(ret);
}

int64_t WritePrivateProfileString(const char *section, const char *key, const char *val,
                                  const char *filePath)
{
    char *path = unix_path(filePath), *buf, *line, *next, *value;
    int in_section = 0, seen_section = 0, done = 0;
    long len = 0;
    FILE *out;

    buf = read_all(path, &len);
    if (!buf)
        buf = calloc(1, 1);
    out = fopen(path, "wb");
    free(path);
    if (!out) {
        free(buf);
        return 0;
    }
    for (line = buf; *line; line = next) {
        char copy[4096], *name;
        size_t end = strcspn(line, "\r\n"), eol = end;
        while (line[eol] == '\r' || line[eol] == '\n')
            if (line[eol++] == '\n')
                break;
        next = line + eol;
        if (end >= sizeof copy)
            end = sizeof copy - 1;
        memcpy(copy, line, end);
        copy[end] = '\0';
        if ((name = section_name(copy))) {
            if (in_section && !done && key && val) {
                fprintf(out, "%s=%s\r\n", key, val);
                done = 1;
            }
            in_section = strcasecmp(name, section) == 0;
            seen_section |= in_section;
        } else {
            memcpy(copy, line, end);
            copy[end] = '\0';
            if (in_section && key && (name = key_name(copy, &value)) && strcasecmp(name, key) == 0) {
                /* Replace the key's line (or drop it when val is NULL). */
                if (val && !done)
                    fprintf(out, "%s=%s\r\n", key, val);
                done = 1;
                continue;
            }
        }
        /* A NULL key deletes the whole section. */
        if (!(in_section && !key))
            fwrite(line, 1, eol, out);
        if (eol > 0 && line[eol - 1] != '\n' && !next[0])
            fputs("\r\n", out);
    }
    if (!done && key && val) {
        if (!seen_section)
            fprintf(out, "[%s]\r\n", section);
        fprintf(out, "%s=%s\r\n", key, val);
    }
    free(buf);
    return fclose(out) == 0;
}
