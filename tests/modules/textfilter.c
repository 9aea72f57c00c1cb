/* A text filter module for the tests, as a user builds one: the entry points that TEDBModule binds
 * for module type 200. CallEDBTextFilter gets the filter type and the text (UTF-16 with its
 * length) and keeps the text without its <tags>, whatever the type; GetEDBOutputText hands that
 * text back, a first call without a buffer asking its length. Every call returns nonzero on
 * success. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

struct session {
	uint16_t *text;
	int length;
};

int ValidateEDBModule(int type) { return type == 200; }

int OpenEDBModule(intptr_t *handle)
{
	*handle = (intptr_t)calloc(1, sizeof(struct session));
	return *handle != 0;
}

int CloseEDBModule(intptr_t handle)
{
	struct session *s = (struct session *)handle;
	free(s->text);
	free(s);
	return 1;
}

int CallEDBTextFilter(intptr_t handle, const uint16_t *type, const uint16_t *text, int length)
{
	struct session *s = (struct session *)handle;
	int tag = 0;
	free(s->text);
	s->text = malloc(2 * (size_t)length + 2);
	s->length = 0;
	for (int i = 0; i < length; i++) {
		if (text[i] == '<') tag = 1;
		else if (text[i] == '>') tag = 0;
		else if (!tag) s->text[s->length++] = text[i];
	}
	return s->text != 0;
}

int GetEDBOutputText(intptr_t handle, uint16_t *text, int *length)
{
	struct session *s = (struct session *)handle;
	if (text) memcpy(text, s->text, 2 * (size_t)s->length);
	*length = s->length;
	return 1;
}

int GetEDBModuleErrorMsg(intptr_t handle, uint16_t *message, int *length)
{
	*length = 0;
	return 1;
}
