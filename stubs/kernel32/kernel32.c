/*
 * Stand-in for the Windows INI API of kernel32 (GetPrivateProfileString and
 * WritePrivateProfileString), which does not exist on Linux. Built into libkernel32.so beside
 * norlatia.dll, where Mono finds it for [DllImport("kernel32")] in CatalogManager/IniFile.cs.
 * Only these two calls are here, because they are the only ones that IniFile.cs reaches.
 *
 * The calls work on the INI text file itself, as Windows does: section and key names are
 * matched without regard to case and with blanks around them ignored, a value loses the blanks
 * around it and one pair of enclosing quotes, and a write replaces the key in place, or adds it
 * at the end of its section, or adds the section at the end of the file (creating the file).
 * Strings arrive as Mono passes ANSI strings (UTF-8); the file is handled as bytes.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* One line of the file: where it starts, how long it is without its line end. */
typedef struct
{
	size_t start;
	size_t len;
} line_t;

typedef struct
{
	char *data;
	size_t size;
	line_t *lines;
	size_t count;
} ini_t;

static int is_blank(char c)
{
	return c == ' ' || c == '\t';
}

/* Trims blanks at both ends of [*s, *s + *n). */
static void trim(const char **s, size_t *n)
{
	while (*n > 0 && is_blank(**s))
	{
		(*s)++;
		(*n)--;
	}
	while (*n > 0 && is_blank((*s)[*n - 1]))
		(*n)--;
}

static int same_name(const char *s, size_t n, const char *name)
{
	return strlen(name) == n && strncasecmp(s, name, n) == 0;
}

/* Reads the whole file; a missing file reads as empty. Returns 0 on any other failure. */
static int ini_load(ini_t *ini, const char *file)
{
	FILE *f;
	size_t pos, cap = 0;

	memset(ini, 0, sizeof(*ini));
	f = fopen(file, "rb");
	if (f != NULL)
	{
		char chunk[4096];
		size_t got;
		while ((got = fread(chunk, 1, sizeof(chunk), f)) > 0)
		{
			char *grown = realloc(ini->data, ini->size + got);
			if (grown == NULL)
			{
				fclose(f);
				free(ini->data);
				return 0;
			}
			ini->data = grown;
			memcpy(ini->data + ini->size, chunk, got);
			ini->size += got;
		}
		fclose(f);
	}

	for (pos = 0; pos < ini->size;)
	{
		size_t end = pos;
		while (end < ini->size && ini->data[end] != '\n')
			end++;
		if (ini->count == cap)
		{
			line_t *grown;
			cap = cap ? cap * 2 : 64;
			grown = realloc(ini->lines, cap * sizeof(line_t));
			if (grown == NULL)
			{
				free(ini->data);
				free(ini->lines);
				return 0;
			}
			ini->lines = grown;
		}
		ini->lines[ini->count].start = pos;
		ini->lines[ini->count].len = (end > pos && ini->data[end - 1] == '\r') ? end - pos - 1 : end - pos;
		ini->count++;
		pos = end + 1;
	}
	return 1;
}

static void ini_free(ini_t *ini)
{
	free(ini->data);
	free(ini->lines);
}

/* If line i is a section header, gives its trimmed name and returns 1. */
static int section_name(const ini_t *ini, size_t i, const char **name, size_t *n)
{
	const char *s = ini->data + ini->lines[i].start;
	size_t len = ini->lines[i].len;
	const char *close;

	trim(&s, &len);
	if (len == 0 || s[0] != '[')
		return 0;
	close = memchr(s, ']', len);
	if (close == NULL)
		return 0;
	*name = s + 1;
	*n = (size_t)(close - s - 1);
	trim(name, n);
	return 1;
}

/* Line index of the header of the section, or -1. */
static long find_section(const ini_t *ini, const char *section)
{
	size_t i;
	for (i = 0; i < ini->count; i++)
	{
		const char *name;
		size_t n;
		if (section_name(ini, i, &name, &n) && same_name(name, n, section))
			return (long)i;
	}
	return -1;
}

/* Line index of the key inside the section that starts after line head, or -1; *value and *vlen
 * get the value text after '='. *end gets the index of the first line after the section. */
static long find_key(const ini_t *ini, long head, const char *key, const char **value, size_t *vlen, size_t *end)
{
	size_t i;
	long found = -1;
	for (i = (size_t)head + 1; i < ini->count; i++)
	{
		const char *s = ini->data + ini->lines[i].start, *name, *eq;
		size_t n;
		if (section_name(ini, i, &name, &n))
			break;
		eq = memchr(s, '=', ini->lines[i].len);
		if (found < 0 && eq != NULL)
		{
			name = s;
			n = (size_t)(eq - s);
			trim(&name, &n);
			if (same_name(name, n, key))
			{
				found = (long)i;
				*value = eq + 1;
				*vlen = ini->lines[i].len - (size_t)(eq + 1 - s);
			}
		}
	}
	*end = i;
	return found;
}

/* Copies at most size - 1 bytes and a terminating NUL; returns the bytes copied before the NUL. */
static uint32_t copy_out(char *buffer, uint32_t size, const char *s, size_t n)
{
	if (buffer == NULL || size == 0)
		return 0;
	if (n > size - 1)
		n = size - 1;
	memcpy(buffer, s, n);
	buffer[n] = '\0';
	return (uint32_t)n;
}

/*
 * Copies the value of key in section of file into buffer, or lpDefault when the file, the
 * section or the key is missing. Returns the number of bytes copied, not counting the NUL.
 * Listing sections or keys (a NULL section or key) is not supported: IniFile.cs never asks for
 * it, so a NULL name finds nothing and gives the default.
 */
uint32_t GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
	char *lpReturnedString, uint32_t nSize, const char *lpFileName)
{
	ini_t ini;
	long head, line = -1;
	const char *value = NULL;
	size_t vlen = 0, end;
	uint32_t copied;

	if (lpAppName != NULL && lpKeyName != NULL && lpFileName != NULL && ini_load(&ini, lpFileName))
	{
		head = find_section(&ini, lpAppName);
		if (head >= 0)
			line = find_key(&ini, head, lpKeyName, &value, &vlen, &end);
		if (line >= 0)
		{
			trim(&value, &vlen);
			if (vlen >= 2 && (value[0] == '"' || value[0] == '\'') && value[vlen - 1] == value[0])
			{
				value++;
				vlen -= 2;
			}
			copied = copy_out(lpReturnedString, nSize, value, vlen);
			ini_free(&ini);
			return copied;
		}
		ini_free(&ini);
	}

	/* As Windows does, trailing blanks of the default are dropped. */
	value = lpDefault != NULL ? lpDefault : "";
	vlen = strlen(value);
	while (vlen > 0 && is_blank(value[vlen - 1]))
		vlen--;
	return copy_out(lpReturnedString, nSize, value, vlen);
}

static int put(FILE *f, const char *s, size_t n)
{
	return fwrite(s, 1, n, f) == n;
}

/*
 * Sets key in section of file to lpString: an existing key keeps its place and its spelling, a
 * new key goes after the last line of its section, a new section goes at the end of the file,
 * and a missing file is created. Lines keep the file's own line ends (CR LF for a new file).
 * Returns nonzero on success. Deleting a key or section (a NULL key or string) is not
 * supported, because IniFile.cs never asks for it; such a call changes nothing and fails.
 */
int WritePrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpString,
	const char *lpFileName)
{
	ini_t ini;
	long head, line = -1;
	const char *value = NULL, *eol = "\r\n";
	size_t vlen = 0, end = 0, insert_at, i;
	FILE *f;
	int ok;

	if (lpAppName == NULL || lpKeyName == NULL || lpString == NULL || lpFileName == NULL)
		return 0;
	if (!ini_load(&ini, lpFileName))
		return 0;
	if (ini.size > 0 && memchr(ini.data, '\r', ini.size) == NULL)
		eol = "\n";

	head = find_section(&ini, lpAppName);
	if (head >= 0)
		line = find_key(&ini, head, lpKeyName, &value, &vlen, &end);

	/* A new key goes after the last non-empty line of the section, before any blank lines. */
	insert_at = end;
	if (head >= 0 && line < 0)
		while (insert_at > (size_t)head + 1 && ini.lines[insert_at - 1].len == 0)
			insert_at--;

	f = fopen(lpFileName, "wb");
	if (f == NULL)
	{
		ini_free(&ini);
		return 0;
	}
	ok = 1;
	for (i = 0; i < ini.count && ok; i++)
	{
		const char *s = ini.data + ini.lines[i].start;
		size_t whole = (i + 1 < ini.count ? ini.lines[i + 1].start : ini.size) - ini.lines[i].start;

		if (head >= 0 && line < 0 && i == insert_at)
			ok = put(f, lpKeyName, strlen(lpKeyName)) && put(f, "=", 1)
				&& put(f, lpString, strlen(lpString)) && put(f, eol, strlen(eol));
		if (ok && (long)i == line)
		{
			/* The key keeps its own spelling; only the text after '=' changes. */
			ok = put(f, s, (size_t)(value - s)) && put(f, lpString, strlen(lpString))
				&& put(f, s + ini.lines[i].len, whole - ini.lines[i].len);
			continue;
		}
		if (ok)
			ok = put(f, s, whole);
	}
	if (ok && ini.count > 0 && ini.data[ini.size - 1] != '\n' && (head < 0 || (line < 0 && insert_at == ini.count)))
		ok = put(f, eol, strlen(eol));
	if (ok && head >= 0 && line < 0 && insert_at == ini.count)
		ok = put(f, lpKeyName, strlen(lpKeyName)) && put(f, "=", 1)
			&& put(f, lpString, strlen(lpString)) && put(f, eol, strlen(eol));
	if (ok && head < 0)
	{
		if (ini.count > 0)
			ok = put(f, eol, strlen(eol));
		ok = ok && put(f, "[", 1) && put(f, lpAppName, strlen(lpAppName)) && put(f, "]", 1) && put(f, eol, strlen(eol))
			&& put(f, lpKeyName, strlen(lpKeyName)) && put(f, "=", 1)
			&& put(f, lpString, strlen(lpString)) && put(f, eol, strlen(eol));
	}
	if (fclose(f) != 0)
		ok = 0;
	ini_free(&ini);
	return ok;
}
