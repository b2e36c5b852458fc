/*
 * Attribute that holds a display label string for an enum or field.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
public class EnumLabel : PropertyAttribute
{
    public string label;
    public EnumLabel(string label)
    {
        this.label = label;
    }
}
