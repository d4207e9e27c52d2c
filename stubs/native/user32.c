/* Stand-in for Windows' user32 AnimateWindow: there is no window animation here, so it only succeeds. */
int AnimateWindow(void *hwnd, int time, int flags)
{
    return 1;
}
