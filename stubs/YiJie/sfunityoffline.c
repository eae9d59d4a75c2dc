/* Stand-in for the native channel SDK library "sfunityoffline" (the YiJie offline payment SDK) that SDKController
 * imports with DllImport. There is no store here: it answers as a store that is never paid. Results go back the way
 * the real library sends them, by GameObject and method name (UnitySendMessage-style), through the sender that the
 * Android bridge stand-in registers with sfstub_set_sender. */
#include <stddef.h>

typedef void (*send_fn)(const char *gameObject, const char *method, const char *message);
static send_fn sender = NULL;

void sfstub_set_sender(send_fn f) { sender = f; }

static void send(const char *gameObject, const char *method, const char *message)
{
    if (sender != NULL && gameObject != NULL && method != NULL)
        sender(gameObject, method, message);
}

void onInit(void *context) { (void)context; }
void onInit_listener(void *context, const char *gameObject, const char *listener) { (void)context; (void)gameObject; (void)listener; }
void onExit(void *context) { (void)context; }
/* The SDK's exit dialog: no dialog here; the player is taken to have confirmed it. */
void onExitWithUI(void *context, const char *gameObject, const char *method) { (void)context; send(gameObject, method, "exit"); }
/* Every pay request fails: result "1" is failure. */
void pay(void *context, const char *id, const char *gameObject, const char *method)
{
    (void)context; (void)id;
    send(gameObject, method, "{\"result\":\"1\",\"customParams\":\"\"}");
}
int isPaid(void *context, const char *id) { (void)context; (void)id; return 0; }
void viewMoreGames(void *context) { (void)context; }
int isMusicEnabled(void *context) { (void)context; return 1; }
void onPause(void *context) { (void)context; }
void onResume(void *context) { (void)context; }
/* Only the store may mark an item paid: nothing is recorded here. */
void setPaid(void *context, const char *id) { (void)context; (void)id; }
void extend(void *context, const char *data, const char *gameObject, const char *listener) { (void)context; (void)data; (void)gameObject; (void)listener; }
void onDestroy(void *context) { (void)context; }
