/* A migrator module for the tests, as a user builds one: the entry points that TEDBModule binds
 * for module type 400. It has one parameter, MaxRows INTEGER (2 unless set), and lists the tables
 * Apple and Pear, as many as MaxRows. The parameters travel as the engine saves them in a Unicode
 * configuration (see routines.c): a count, then for each its kind, name (a character count and
 * UTF-16 characters), data type, subtype, length, scale and collation, a null byte and, when not
 * null, the value. The calls for other objects find none. Every call returns nonzero on success. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

struct session {
	int32_t max_rows;
};

static const uint16_t max_rows[] = { 'M', 'a', 'x', 'R', 'o', 'w', 's' };

static void write32(uint8_t **p, int32_t v)
{
	memcpy(*p, &v, 4);
	*p += 4;
}

static int32_t read32(const uint8_t **p)
{
	int32_t v;
	memcpy(&v, *p, 4);
	*p += 4;
	return v;
}

int ValidateEDBModule(int type) { return type == 400; }

int OpenEDBModule(intptr_t *handle)
{
	struct session *s = calloc(1, sizeof(struct session));
	if (s) s->max_rows = 2;
	*handle = (intptr_t)s;
	return s != 0;
}

int CloseEDBModule(intptr_t handle)
{
	free((struct session *)handle);
	return 1;
}

int GetEDBParams(intptr_t handle, uint8_t *data, int *size)
{
	uint8_t *p = data;
	*size = 4 + 8 + (int)sizeof(max_rows) + 20 + 1 + 4;
	if (!data) return 1;
	write32(&p, 1);
	write32(&p, 1);
	write32(&p, 7);
	memcpy(p, max_rows, sizeof(max_rows));
	p += sizeof(max_rows);
	write32(&p, 6);
	write32(&p, 0);
	write32(&p, 0);
	write32(&p, 0);
	write32(&p, 0);
	*p++ = 0;
	write32(&p, ((struct session *)handle)->max_rows);
	return 1;
}

int SetEDBParams(intptr_t handle, const uint8_t *data, int size)
{
	const uint8_t *p = data;
	for (int32_t n = read32(&p); n > 0; n--) {
		read32(&p);
		int32_t length = read32(&p);
		int is_max_rows = length == 7 && !memcmp(p, max_rows, sizeof(max_rows));
		p += 2 * length + 20;
		if (*p++) continue;
		int32_t value = read32(&p);
		if (is_max_rows) ((struct session *)handle)->max_rows = value;
	}
	return 1;
}

int GetEDBTableNames(intptr_t handle, uint16_t *names, int *length)
{
	static const uint16_t list[] = { 'A', 'p', 'p', 'l', 'e', ',', 'P', 'e', 'a', 'r' };
	*length = ((struct session *)handle)->max_rows < 2 ? 5 : 10;
	if (names) memcpy(names, list, 2 * (size_t)*length);
	return 1;
}

#define NOTHING(name) int name(void) { return 1; }
NOTHING(GetEDBCreateTableStatement)
NOTHING(GetEDBIndexNames)
NOTHING(GetEDBCreateIndexStatement)
NOTHING(GetEDBTriggerNames)
NOTHING(GetEDBCreateTriggerStatement)
NOTHING(GetEDBViewNames)
NOTHING(GetEDBCreateViewStatement)
NOTHING(GetEDBFunctionNames)
NOTHING(GetEDBCreateFunctionStatement)
NOTHING(GetEDBProcedureNames)
NOTHING(GetEDBCreateProcedureStatement)
NOTHING(GetEDBRowsToInsert)
NOTHING(GetEDBInsertStatement)

int GetEDBModuleErrorMsg(intptr_t handle, uint16_t *message, int *length)
{
	*length = 0;
	return 1;
}
