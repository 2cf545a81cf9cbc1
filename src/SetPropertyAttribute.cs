/*
 * A field-only attribute that carries a property name, fixed when it is built, and a settable
 * dirty flag.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class SetPropertyAttribute : PropertyAttribute
{
    public SetPropertyAttribute(string propertyName_) {
        propertyName = propertyName_;
    }
    public string propertyName { get; private set; }
    public bool dirty { get; set; }
}
