/*
 * Base of the scene's single managers: Instance finds the scene's T on first use and keeps it until
 * it is destroyed, then finds it again.
 */
using UnityEngine;

namespace IxvoVex.UI
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance => instance ? instance : instance = FindObjectOfType<T>();
    }
}
