using System;
using System.Collections.Generic;

namespace TelriNex.Event
{
    /// <summary>
    /// Handlers of events that carry a value of type T, by key.
    /// </summary>
    public static class EventRegister< T >
    {
        static readonly Dictionary< EventDefine, Action< T > > handlers = new Dictionary< EventDefine, Action< T > >();

        public static void Register( EventDefine key, Action< T > handler )
        {
            Action< T > current;
            handlers.TryGetValue( key, out current );
            handlers[ key ] = current + handler;
        }

        public static void UnRegister( EventDefine key, Action< T > handler )
        {
            Action< T > current;
            if ( handlers.TryGetValue( key, out current ) )
            {
                handlers[ key ] = current - handler;
            }
        }

        /// <summary>
        /// Calls every handler registered under key with value.
        /// </summary>
        public static void Dispatch( EventDefine key, T value )
        {
            Action< T > current;
            if ( handlers.TryGetValue( key, out current ) && current != null )
            {
                current( value );
            }
        }
    }
}
