/* Stand-in for the Windows hotkey API of user32.dll, which these machines lack: Mono loads this
   libuser32.so for MainForm's [DllImport("user32.dll")]. No global hotkey is registered; both
   calls accept what they are given and report success. */

int RegisterHotKey(void *hWnd, int id, int fsModifiers, int vlc)
{
    return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
    return 1;
}
