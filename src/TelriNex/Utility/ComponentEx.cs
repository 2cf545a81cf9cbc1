using UnityEngine;

namespace TelriNex.Utility
{
    public static class ComponentEx
    {
        /// <summary>
        /// 如果不存在某组件就创建并添加该组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="go"></param>
        /// <returns></returns>
        public static T GetOrCreateComponent< T >( this GameObject go ) where T : Component
        {
            T comp = go.GetComponent< T >();
            if ( comp == null )
            {
                // Adds only when none exists, so repeated calls never stack duplicates.
                comp = go.AddComponent< T >();
            }
            return comp;
        }

        /// <summary>
        /// 如果不存在某组件就创建并添加该组件（通过类型）；如果要获取或创建泛型组件请参考<see cref="GetOrCreateComponent{T}(GameObject)"/>
        /// </summary>
        /// <param name="go"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Component GetOrCreateComponent( this GameObject go, System.Type type )
        {
            Component comp = go.GetComponent( type );
            if ( comp == null )
            {
                // type must derive from Component for AddComponent to succeed.
                comp = go.AddComponent( type );
            }
            return comp;
        }

        /// <summary>
        /// 从父物体中获取组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="go"></param>
        /// <returns></returns>
        public static T GetComponentFromAncestor< T >( this GameObject go ) where T : Component
        {
            // Starts at the parent, so a component on go itself is never returned. It recurses
            // upward, and gives null past the root.
            if ( go.transform.parent == null )
            {
                return null;
            }
            T ancestorComp = go.transform.parent.GetComponent< T >();
            if ( ancestorComp == null )
            {
                return go.transform.parent.gameObject.GetComponentFromAncestor< T >();
            }
            return ancestorComp;
        }
    }
}
