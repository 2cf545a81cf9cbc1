// Stand-in for Behavior Designer's shared variables (values shared between the tasks of one tree).
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Unlike Behavior Designer's SharedVariable&lt;T&gt;, this one has no non-generic base class
    /// and no GetValue or SetValue; only the typed Value is kept.
    /// </summary>
    public abstract class SharedVariable<T>
    {
        public T Value { get; set; }
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; }
    }

    public class SharedVector2 : SharedVariable<Vector2>
    {
        public static implicit operator SharedVector2(Vector2 value) { return new SharedVector2 { Value = value }; }
    }

    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { Value = value }; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) { return new SharedString { Value = value }; }
    }

    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
    }
}
