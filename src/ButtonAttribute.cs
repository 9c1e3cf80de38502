/*
 * Declares a field attribute that stores a function name, a display name and an argument array;
 * all three are set once in the constructor, and several may be stacked on one field.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
    public ButtonAttribute(string function, string name, params object[] parameters)
    {
        Function = function;
        Name     = name;
        Parameters = parameters;
    }

    public string Function
    {
        get;
        private set;
    }
    public string Name
    {
        get;
        private set;
    }
    public object[] Parameters
    {
        get;
        private set;
    }
}
