/* Stand-in for the user32 window and message functions that the program calls through DllImport (Windows
 * system library, which Linux lacks). Mono's WinForms keeps no Windows window list, so each does the plain
 * minimum that lets the code go on: no window is found, no message is sent, nothing changes focus.
 * Built by WinApi.csproj into libuser32.so and libUser32.so (the program names both spellings). */

/* DPI awareness is left to Mono: nothing to do, reported done. */
long SetProcessDPIAware(void) { return 1; }

/* No window: NULL. */
void *FindWindow(const void *class_name, const void *window_name) { return 0; }
void *FindWindowA(const void *class_name, const void *window_name) { return 0; }
void *FindWindowW(const void *class_name, const void *window_name) { return 0; }
void *GetFocus(void) { return 0; }
void *SetActiveWindow(void *hwnd) { return 0; }

/* No message is delivered, so no window procedure answers: 0. */
void *SendMessage(void *hwnd, unsigned msg, void *wparam, void *lparam) { return 0; }
void *SendMessageA(void *hwnd, unsigned msg, void *wparam, void *lparam) { return 0; }
void *SendMessageW(void *hwnd, unsigned msg, void *wparam, void *lparam) { return 0; }

/* Nothing is shown, brought forward or typed. */
long ShowWindow(void *hwnd, int cmd_show) { return 0; }
long ShowWindowAsync(void *hwnd, int cmd_show) { return 0; }
long SetForegroundWindow(void *hwnd) { return 0; }
void keybd_event(unsigned char vk, unsigned char scan, unsigned flags, void *extra_info) { }

/* There are no top-level windows to enumerate: the callback is never called. */
long EnumWindows(void *callback, void *lparam) { return 1; }

long GetWindowText(void *hwnd, char *buf, int max_count) { if (buf && max_count > 0) buf[0] = 0; return 0; }
long GetWindowTextA(void *hwnd, char *buf, int max_count) { return GetWindowText(hwnd, buf, max_count); }
long GetWindowTextW(void *hwnd, unsigned short *buf, int max_count) { if (buf && max_count > 0) buf[0] = 0; return 0; }
long GetWindowTextLength(void *hwnd) { return 0; }
long GetWindowTextLengthA(void *hwnd) { return 0; }
long GetWindowTextLengthW(void *hwnd) { return 0; }

long GetWindowThreadProcessId(void *hwnd, int *process_id) { if (process_id) *process_id = 0; return 0; }
