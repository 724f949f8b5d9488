/* Stand-in for libwelneto_4_game.so, the native library of the carrier SMS-pay SDK (WelneTo /
 * Valdedor4Game) that the scripts in src/WelneTo reach through [DllImport("welneto_4_game")].
 * Only the functions that the game's calls reach are here.
 *
 * It pays nothing: Pay answers "failed" (what 1) and IsPaid is false, unless a test marked the
 * product paid through Welneto_TestMarkPaid. No option, environment variable or setting marks a
 * product paid. Answers go to the registered object's method through the UnitySendMessage
 * function that the host hands over with Welneto_SetUnitySendMessage.
 *
 * Build: gcc -shared -fPIC -Wall -o libwelneto_4_game.so welneto_4_game.c
 */
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* C# bool (default marshalling) is a 4-byte Win32 BOOL. */
typedef int BOOL32;

typedef void (*UnitySendMessageFn)(const char *obj, const char *method, const char *msg);

static UnitySendMessageFn send_message = NULL;

static char *pay_obj = NULL, *pay_method = NULL;   /* SetPayCallback */

/* The product ids of Yodo1Manager; paid[i] is set only by Welneto_TestMarkPaid. */
static const char *const products[] = {
    "product_unlock",   "product_money80",    "product_money100",  "product_money200",
    "product_money300", "product_money500",   "product_spider",    "product_earthquake",
    "product_lucky_777", "product_succession", "product_hulan",     "product_special",
};
#define PRODUCT_COUNT ((int)(sizeof(products) / sizeof(products[0])))
static int paid[PRODUCT_COUNT];

static int product_index(const char *id)
{
    if (id == NULL)
        return -1;
    for (int i = 0; i < PRODUCT_COUNT; i++)
        if (strcmp(products[i], id) == 0)
            return i;
    return -1;
}

static void replace(char **slot, const char *value)
{
    free(*slot);
    *slot = value ? strdup(value) : NULL;
}

/* ---- for the host and for tests (not part of the real SDK) ---- */

EXPORT void Welneto_SetUnitySendMessage(UnitySendMessageFn fn)
{
    send_message = fn;
}

/* Tests only: marks a known product paid. Returns 1 when marked, 0 for an unknown id. */
EXPORT int Welneto_TestMarkPaid(const char *productId)
{
    int i = product_index(productId);
    if (i < 0)
        return 0;
    paid[i] = 1;
    return 1;
}

/* Tests only: forgets every mark and registration (the library stays loaded between tests). */
EXPORT void Welneto_TestReset(void)
{
    memset(paid, 0, sizeof(paid));
    replace(&pay_obj, NULL);
    replace(&pay_method, NULL);
}

/* ---- Valdedor4GameBasic ---- */

EXPORT BOOL32 Valdedor4GameBasic_IsMusicAvailable(void)
{
    return 1;
}

/* ---- Valdedor4GameSmsPay ---- */

EXPORT void Valdedor4GameSmsPay_SetPayCallback(const char *gameObjName, const char *methodName)
{
    replace(&pay_obj, gameObjName);
    replace(&pay_method, methodName);
}

EXPORT void Valdedor4GameSmsPay_Pay(const char *productId)
{
    int i = product_index(productId);
    const char *msg;
    if (i >= 0 && paid[i])
        msg = "{\"what\":0,\"msg\":\"pay success\"}";
    else if (i >= 0)
        msg = "{\"what\":1,\"msg\":\"pay failed\"}";
    else
        msg = "{\"what\":1,\"msg\":\"unknown product\"}";
    if (send_message != NULL && pay_obj != NULL && pay_method != NULL)
        send_message(pay_obj, pay_method, msg);
}

EXPORT BOOL32 Valdedor4GameSmsPay_IsPaid(const char *productId)
{
    int i = product_index(productId);
    return i >= 0 && paid[i];
}
