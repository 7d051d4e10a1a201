// Stand-in for Unity's UnityEngine.Events.UnityAction delegates (UGUI callbacks), written for MiniGame
// from its callers: HomeWindowView keeps UnityAction<bool> page-toggle handlers.

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
