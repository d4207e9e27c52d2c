/* Stand-in for the two private-profile calls of Windows' kernel32 that IniFile uses: real ini
   reading and writing on a file of "[section]" and "key=value" lines. */
#include <stdio.h>
#include <string.h>
#include <stdlib.h>

static int is_section(const char *line, const char *section)
{
    size_t n = strlen(section);
    return line[0] == '[' && strncmp(line + 1, section, n) == 0 && line[n + 1] == ']';
}

static int is_key(const char *line, const char *key)
{
    size_t n = strlen(key);
    return strncmp(line, key, n) == 0 && line[n] == '=';
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    char line[4096];
    int in_section = 0;
    FILE *f = fopen(path, "r");
    snprintf(ret, size, "%s", def);
    if (!f)
        return strlen(ret);
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[')
            in_section = is_section(line, section);
        else if (in_section && is_key(line, key)) {
            snprintf(ret, size, "%s", line + strlen(key) + 1);
            break;
        }
    }
    fclose(f);
    return strlen(ret);
}

/* Replaces the key's line, or adds it at the end of its section, or adds the section. */
long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char line[4096], *out = calloc(1, 1);
    size_t len = 0;
    int in_section = 0, done = 0;
    FILE *f = fopen(path, "r");
#define PUT(...) do { int n = snprintf(NULL, 0, __VA_ARGS__); out = realloc(out, len + n + 1); sprintf(out + len, __VA_ARGS__); len += n; } while (0)
    while (f && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') {
            if (in_section && !done) { PUT("%s=%s\n", key, val); done = 1; }
            in_section = is_section(line, section);
        } else if (in_section && !done && is_key(line, key)) {
            PUT("%s=%s\n", key, val);
            done = 1;
            continue;
        }
        PUT("%s\n", line);
    }
    if (f)
        fclose(f);
    if (!done && in_section)
        PUT("%s=%s\n", key, val);
    else if (!done)
        PUT("[%s]\n%s=%s\n", section, key, val);
    f = fopen(path, "w");
    if (f) {
        fputs(out, f);
        fclose(f);
    }
    free(out);
    return f != NULL;
}
