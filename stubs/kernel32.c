/*
 * Stand-in for the two Win32 profile functions that NativeApi declares, for Linux, where Mono
 * runs the tests: the test project builds it as libkernel32.so beside the test assembly.
 * Plain ini files of "[section]" lines and "key=value" lines; section and key names match
 * case-insensitively, as on Windows.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Where a key stands in the text, or -1 where it, or its section, is missing. */
struct entry
{
    long section_end;
    long line_start;
    long line_end;
    long value_start;
};

static char *read_file(const char *path, long *length)
{
    FILE *file = fopen(path, "rb");
    char *text;

    if (!file)
    {
        return NULL;
    }
    fseek(file, 0, SEEK_END);
    *length = ftell(file);
    fseek(file, 0, SEEK_SET);
    text = malloc(*length + 1);
    *length = (long)fread(text, 1, *length, file);
    text[*length] = '\0';
    fclose(file);
    return text;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
    {
        (*start)++;
    }
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
    {
        (*end)--;
    }
}

static int names_equal(const char *start, const char *end, const char *name)
{
    trim(&start, &end);
    return (size_t)(end - start) == strlen(name) && strncasecmp(start, name, end - start) == 0;
}

/* section_end is just past the section's last non-blank line, where a new key goes. */
static void find_entry(const char *text, long length, const char *section, const char *key, struct entry *entry)
{
    long position = 0;
    int inSection = 0;

    entry->section_end = -1;
    entry->line_start = -1;
    while (position < length)
    {
        const char *line = text + position;
        const char *end = memchr(line, '\n', length - position);
        const char *next = end ? end + 1 : text + length;
        const char *first = line;
        const char *equals;

        end = end ? end : text + length;
        trim(&first, &end);
        if (first < end && *first == '[')
        {
            const char *close = memchr(first, ']', end - first);
            inSection = close && names_equal(first + 1, close, section);
        }
        else if (inSection && first < end)
        {
            equals = memchr(first, '=', end - first);
            if (equals && names_equal(first, equals, key))
            {
                entry->line_start = first - text;
                entry->line_end = end - text;
                entry->value_start = equals + 1 - text;
                return;
            }
        }
        if (inSection && first < end)
        {
            entry->section_end = next - text;
        }
        position = next - text;
    }
}

/* Sets key to value in section, adding the key, the section or the file where missing. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    long length = 0;
    char *text = read_file(path, &length);
    struct entry entry;
    FILE *file;
    long insert;

    if (!text)
    {
        text = calloc(1, 1);
    }
    find_entry(text, length, section, key, &entry);
    file = fopen(path, "wb");
    if (!file)
    {
        free(text);
        return 0;
    }
    if (entry.line_start >= 0)
    {
        fwrite(text, 1, entry.value_start, file);
        fputs(value, file);
        fputs(text + entry.line_end, file);
    }
    else
    {
        insert = entry.section_end >= 0 ? entry.section_end : length;
        fwrite(text, 1, insert, file);
        if (insert > 0 && text[insert - 1] != '\n')
        {
            fputs("\r\n", file);
        }
        if (entry.section_end < 0)
        {
            fprintf(file, "[%s]\r\n", section);
        }
        fprintf(file, "%s=%s\r\n", key, value);
        fputs(text + insert, file);
    }
    fclose(file);
    free(text);
    return 1;
}

/* Copies the key's value, or the default, into buffer, cut to size - 1 characters. */
unsigned int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
    char *buffer, unsigned int size, const char *path)
{
    long length = 0;
    char *text = read_file(path, &length);
    struct entry entry;
    const char *start = defaultValue;
    const char *end = defaultValue + strlen(defaultValue);
    size_t count;

    if (text)
    {
        find_entry(text, length, section, key, &entry);
        if (entry.line_start >= 0)
        {
            start = text + entry.value_start;
            end = text + entry.line_end;
            trim(&start, &end);
        }
    }
    count = 0;
    if (size > 0)
    {
        count = (size_t)(end - start) < size - 1 ? (size_t)(end - start) : size - 1;
        memcpy(buffer, start, count);
        buffer[count] = '\0';
    }
    free(text);
    return (unsigned int)count;
}
