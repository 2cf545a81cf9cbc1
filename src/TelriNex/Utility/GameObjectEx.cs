using System.Collections.Generic;
using UnityEngine;

namespace TelriNex.Utility
{
    public static class GameObjectEx
    {
        // The positions of objects hidden by setActiveByMove, to put them back.
        static readonly Dictionary< GameObject, Vector3 > hiddenPositions = new Dictionary< GameObject, Vector3 >();

        /// <summary>
        /// The first T on the object or below it, active or not.
        /// </summary>
        public static T GetComponentInChild< T >( this GameObject go )
        {
            return go.GetComponentInChildren< T >( true );
        }

        /// <summary>
        /// Shows or hides the object by moving it far out of sight and back; it stays active, so
        /// its scripts keep running.
        /// </summary>
        public static void setActiveByMove( this GameObject go, bool value )
        {
            Vector3 original;
            bool hidden = hiddenPositions.TryGetValue( go, out original );
            if ( value && hidden )
            {
                go.transform.localPosition = original;
                hiddenPositions.Remove( go );
            }
            else if ( !value && !hidden )
            {
                // Entries of destroyed objects are dropped here.
                foreach ( GameObject key in new List< GameObject >( hiddenPositions.Keys ) )
                {
                    if ( key == null )
                    {
                        hiddenPositions.Remove( key );
                    }
                }
                hiddenPositions.Add( go, go.transform.localPosition );
                go.transform.localPosition += new Vector3( 10000f, 0f, 0f );
            }
        }
    }
}
