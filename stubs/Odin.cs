/*
 * Stand-in for Odin Inspector (Sirenix.OdinInspector, Sirenix.Serialization): the editor button
 * attribute, the serialized behaviour base and the serialize attribute. The editor is not rebuilt.
 */
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name)
        {
        }
    }

    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute
    {
    }
}
