/* Stand-in for shell32's ShellExecute, which the program calls through DllImport to open a file or folder in
 * its Windows program (a Windows system library, which Linux lacks). There is no Windows shell here: nothing
 * is opened, and the call answers SE_ERR_NOASSOC (31, no program is associated), a failure code.
 * Built by WinApi.csproj into libshell32.so. */
void *ShellExecute(void *hwnd, const void *operation, const void *file, const void *parameters, const void *directory, int show_cmd) { return (void *)31; }
void *ShellExecuteA(void *hwnd, const void *operation, const void *file, const void *parameters, const void *directory, int show_cmd) { return (void *)31; }
void *ShellExecuteW(void *hwnd, const void *operation, const void *file, const void *parameters, const void *directory, int show_cmd) { return (void *)31; }
