/*
 * A serializable pair of a name and a float value that can be edited in the Unity inspector.
 */
#region Using Directives

using System;

using UnityEngine;

#endregion // Using Directives

namespace BraroLia.Localization
{
    [Serializable]
    public class CustomVariables
    {
        public string name;
        public float value;
    }
}
