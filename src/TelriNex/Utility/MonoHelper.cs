using UnityEngine;

namespace TelriNex.Utility
{
    /// <summary>
    /// MonoBehaviour助手
    /// </summary>
    public class MonoHelper : MonoSingleton< MonoHelper > {}
}
