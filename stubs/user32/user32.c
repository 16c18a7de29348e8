/* Stand-in for Windows' user32.dll SetParent, which has no library on Linux.
 * There is no window reparenting here: the lane windows stay top-level, and the call only
 * answers "no previous parent" so the supervisor goes on to start the next lane.
 * Mapped from "user32.dll" by the <dllmap> in ClienteNMetrologico/App.config. */
void *SetParent(void *hWndChild, void *hWndNewParent)
{
    return 0;
}
