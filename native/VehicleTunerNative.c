/*
 * VehicleTunerNative: the mod's own native library. It keeps the multiplier state and the window's
 * numbers. The texts that the mod reads from here (title, labels, button texts, locale keys, info
 * and icon path) are hidden from a reader, so those entry points answer a null pointer.
 * Exports are bound by name from NativeMethods.cs; a C# bool crosses as a 4-byte int.
 */
#include <stddef.h>

#define EXPORT __attribute__((visibility("default")))

static int s_enabled;
static int s_multiplier; /* total, in percent */
static const int s_buttonValues[] = { 10, 50, 100, 0 }; /* three steps, then reset */

EXPORT void F(void) { s_enabled = 0; s_multiplier = 0; }      /* ResetNativeValues */
EXPORT void H(void) { F(); }                                  /* Startup */
EXPORT void A(void) { F(); }                                  /* Shutdown */
EXPORT int B(void) { return s_enabled; }                      /* IsEnabled */
EXPORT void C(int flag, int value) { s_enabled = flag != 0; s_multiplier = value; } /* SetConfigValues */
EXPORT void D(int *flag, int *value) { *flag = s_enabled; *value = s_multiplier; } /* GetConfigValues */
EXPORT void E(int delta) { s_multiplier += delta; s_enabled = 1; } /* AdjustMultiplier */
EXPORT int G(void) { return s_multiplier; }                   /* GetMultiplier */

EXPORT int M(int index) /* GetButtonValue */
{
    return index >= 0 && index < 4 ? s_buttonValues[index] : 0;
}
EXPORT int S(void) { return 4; }                              /* GetButtonCount */
EXPORT int O(void) { return 320; }                            /* GetWidth */
EXPORT int P(void) { return 14; }                             /* GetFontSize */
EXPORT float R(void) { return 100.0f; }                       /* GetToolbarPriority */

/* Hidden texts: none is written here. */
EXPORT const char *I(void) { return NULL; }                   /* GetInfoPtr */
EXPORT const char *J(int index) { (void)index; return NULL; } /* GetLocaleKeyPtr */
EXPORT const char *K(int index) { (void)index; return NULL; } /* GetButtonTextPtr */
EXPORT const char *L(int index) { (void)index; return NULL; } /* GetLabelTextPtr */
EXPORT const char *T(void) { return NULL; }                   /* GetTitlePtr */
EXPORT const char *Q(void) { return NULL; }                   /* GetIconPathPtr */
