/*
 * Stand-in for the Objective-C runtime behind /usr/lib/libobjc.dylib, and for the app's own binary
 * ("__Internal"), on a machine that has neither. objc_msgSend and objc_msgSendSuper hand the
 * receiver (for Super, the pointer to the {receiver, class} struct), the selector and the
 * pointer-sized argument registers to the dispatcher that the managed stand-in registers with
 * objc_standin_start. The app's two string constants are made at that start.
 */
#include <stdint.h>

typedef intptr_t (*dispatcher_fn) (intptr_t receiver, int super, intptr_t selector, const intptr_t *args);
typedef intptr_t (*string_fn) (const char *utf8);

static dispatcher_fn dispatcher;

intptr_t PLCrashReporterErrorDomain;
intptr_t PLCrashReporterException;

void objc_standin_start (dispatcher_fn dispatch, string_fn string)
{
	dispatcher = dispatch;
	PLCrashReporterErrorDomain = string ("PLCrashReporterErrorDomain");
	PLCrashReporterException = string ("PLCrashReporterException");
}

intptr_t objc_msgSend (intptr_t receiver, intptr_t selector, intptr_t a1, intptr_t a2, intptr_t a3, intptr_t a4, intptr_t a5, intptr_t a6, intptr_t a7)
{
	intptr_t args [] = { a1, a2, a3, a4, a5, a6, a7 };
	return dispatcher (receiver, 0, selector, args);
}

intptr_t objc_msgSendSuper (intptr_t super, intptr_t selector, intptr_t a1, intptr_t a2, intptr_t a3, intptr_t a4, intptr_t a5, intptr_t a6, intptr_t a7)
{
	intptr_t args [] = { a1, a2, a3, a4, a5, a6, a7 };
	return dispatcher (super, 1, selector, args);
}
