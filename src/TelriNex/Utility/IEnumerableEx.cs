using System.Collections;
using System.Collections.Generic;

namespace TelriNex.Utility
{
    public static class IEnumerableEx
    {
        /// <summary>
        /// 查询容器中符合特定条件的第一个对象
        /// </summary>
        /// <typeparam name = "T"></typeparam>
        /// <param name = "e"></param>
        /// <param name = "func"></param>
        /// <returns></returns>
        public static T FirstEx< T >( this IEnumerable< T > e, System.Func< T, bool > func )
        {
            foreach ( T item in e )
            {
                // Stops at the first match. With no match it returns default(T), which cannot be
                // told apart from a matching default value.
                if ( func.Invoke( item ) )
                {
                    return item;
                }
            }
            return default(T);
        }
    }
}
