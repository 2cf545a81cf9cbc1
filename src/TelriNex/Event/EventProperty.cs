/*
 * Holds a value and calls each set listener with the new value on every assignment to propValue,
 * even an unchanged one; the constructor stores the first value without calling them.
 */
using System;

namespace TelriNex.Event
{
    /// <summary>
    /// A value whose every set calls the set listeners with the new value.
    /// </summary>
    public class EventProperty< T >
    {
        T value;
        Action< T > onSet;

        public EventProperty( T value )
        {
            this.value = value;
        }

        public T propValue
        {
            get { return value; }
            set
            {
                this.value = value;
                if ( onSet != null )
                {
                    onSet( value );
                }
            }
        }

        public void AddSetListener( Action< T > listener )
        {
            // Adding a listener twice calls it twice per set.
            onSet += listener;
        }

        public void RemoveSetListener( Action< T > listener )
        {
            onSet -= listener;
        }
    }
}
