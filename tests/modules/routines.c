/* A module of external routines for the tests, as a user builds one: the entry points that
 * TEDBModule binds for module type 100, serving the one routine Square(X INTEGER) RETURNS INTEGER.
 * CallEDBRoutine gets the parameters as the engine saves them in a Unicode configuration: a count,
 * then for each parameter its kind (1 in, 2 out, 3 in/out, 4 result), its name (a character count
 * and UTF-16 characters), data type, subtype, length, scale and collation, a null byte and, when
 * not null, the value; numbers are 32-bit and an INTEGER (data type 6) is one of them.
 * GetEDBOutputParams hands back a null byte and the value of each out and result parameter. Every
 * call returns nonzero on success; after a failure GetEDBModuleErrorMsg gives the reason. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

struct session {
	uint8_t output[5];
	int output_size;
	const char *error;
};

static int32_t read32(const uint8_t **p)
{
	int32_t v;
	memcpy(&v, *p, 4);
	*p += 4;
	return v;
}

static int fail(struct session *s, const char *error)
{
	s->error = error;
	return 0;
}

int ValidateEDBModule(int type) { return type == 100; }

int ValidateEDBModuleCharSet(int charset) { return charset == 1; }

int OpenEDBModule(intptr_t *handle)
{
	*handle = (intptr_t)calloc(1, sizeof(struct session));
	return *handle != 0;
}

int CloseEDBModule(intptr_t handle)
{
	free((struct session *)handle);
	return 1;
}

int CallEDBRoutine(intptr_t handle, const uint16_t *name, const uint8_t *data, int size)
{
	struct session *s = (struct session *)handle;
	const char *square = "square";
	int i = 0;
	while (name[i] && (name[i] | 0x20) == square[i]) i++;
	if (name[i] || square[i]) return fail(s, "There is no such routine");
	const uint8_t *p = data;
	int32_t count = read32(&p), x = 0, x_null = 1;
	for (int32_t n = 0; n < count; n++) {
		int32_t kind = read32(&p);
		p += 2 * read32(&p);
		if (read32(&p) != 6) return fail(s, "Square takes and returns an INTEGER");
		p += 16;
		int null = *p++;
		int32_t value = null ? 0 : read32(&p);
		if (kind == 1) { x = value; x_null = null; }
	}
	s->output[0] = (uint8_t)x_null;
	x *= x;
	memcpy(s->output + 1, &x, 4);
	s->output_size = x_null ? 1 : 5;
	return 1;
}

int GetEDBOutputParams(intptr_t handle, uint8_t *data, int *size)
{
	struct session *s = (struct session *)handle;
	if (data) memcpy(data, s->output, s->output_size);
	*size = s->output_size;
	return 1;
}

int GetEDBModuleErrorMsg(intptr_t handle, uint16_t *message, int *length)
{
	struct session *s = (struct session *)handle;
	int n = (int)strlen(s->error);
	for (int i = 0; message && i < n && i < *length; i++) message[i] = (uint16_t)s->error[i];
	*length = n;
	return 1;
}
