using UnityEngine;

namespace TelriNex.Utility
{
    /// <summary>
    /// One instance of T across scenes: the one in the scene, or a new object made on first use.
    /// </summary>
    public class MonoSingleton< T > : MonoBehaviour where T : MonoSingleton< T >
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = FindObjectOfType< T >();
                    if ( instance == null )
                    {
                        instance = new GameObject( typeof( T ).Name ).AddComponent< T >();
                    }
                    DontDestroyOnLoad( instance.gameObject );
                }
                return instance;
            }
        }
    }
}
