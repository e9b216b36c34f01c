using UnityEngine;

namespace FunMessage
{
    /// <summary>
    /// Log output of the battle synchronisation messages, written to the engine's log.
    /// </summary>
    public static class NaDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}
