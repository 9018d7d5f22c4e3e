using UnityEngine;

namespace WelbeLix
{
    // The game's log: its messages go to the engine's console.
    public static class DebugConsole
    {
        /// <summary>
        /// Forwards the message unchanged to Debug.Log.
        /// </summary>
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}
