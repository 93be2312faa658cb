/*
 * Stand-in for the Unity engine's player loop, message calls and serializer (stand-in only, no
 * such class in Unity). Messages are called by name, private or not; Sync calls Awake, OnEnable
 * and OnDisable as behaviours enter or leave the active hierarchy; Step runs one frame: UniTask
 * waits, LeanTween tweens, then Update. SetFields does a scene file's part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new();

        /// <summary>Each type's message methods, looked up once, since Update is sent every frame.</summary>
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new();

        /// <summary>Each wait runs once a frame and is dropped once it returns true.</summary>
        internal static readonly List<Func<bool>> Waits = new();

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (Func<bool> wait in Waits.ToArray())
            {
                if (wait()) { Waits.Remove(wait); }
            }

            LeanTween.Advance(deltaTime);
            SendToLive("Update");
        }

        public static void Quit() => SendToLive("OnApplicationQuit");

        /// <summary>Sends the message to every enabled behaviour active in the hierarchy.</summary>
        private static void SendToLive(string message)
        {
            foreach (MonoBehaviour behaviour in Objects.ToArray().SelectMany(go => go.Components.OfType<MonoBehaviour>().ToArray()))
            {
                if (behaviour.live) { Send(behaviour, message); }
            }
        }

        /// <summary>Drops every object, wait and tween without messages, as a new process would.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                go.Components.ForEach(component => component.destroyed = true);
            }

            Objects.Clear();
            Waits.Clear();
            LeanTween.Tweens.Clear();
            Screen.SetResolution(1920, 1080, true);
        }

        /// <summary>
        /// Sets serialized fields by name, as a scene file does, and returns the target; a path such
        /// as "gui.icon" reaches into a nested serialized object.
        /// </summary>
        public static T SetFields<T>(T target, params (string path, object value)[] values)
        {
            foreach ((string path, object value) in values)
            {
                object owner = target;
                string[] names = path.Split('.');
                foreach (string name in names.SkipLast(1))
                {
                    owner = Field(owner, name).GetValue(owner);
                }

                FieldInfo field = Field(owner, names[^1]);
                field.SetValue(owner, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, value) : value);
            }

            return target;
        }

        private static FieldInfo Field(object owner, string name) =>
            Hierarchy(owner.GetType()).Select(t => t.GetField(name, Members)).First(f => f != null);

        internal static void Send(object target, string message)
        {
            (Type, string) key = (target.GetType(), message);
            if (!Messages.TryGetValue(key, out MethodInfo method))
            {
                Messages[key] = method = Hierarchy(key.Item1).Select(t => t.GetMethod(message, Members, Type.EmptyTypes)).FirstOrDefault(m => m != null);
            }

            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Brings every behaviour below root in line with its object's place in the active
        /// hierarchy: Awake once on first activation, then OnEnable or OnDisable on a change.
        /// </summary>
        internal static void Sync(GameObject root)
        {
            foreach (Behaviour behaviour in root.Components.OfType<Behaviour>().ToArray())
            {
                if (!behaviour.awoken && root.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }

                bool live = behaviour.awoken && behaviour.enabled && root.activeInHierarchy && !behaviour.destroyed;
                if (live == behaviour.live) { continue; }
                behaviour.live = live;
                Send(behaviour, live ? "OnEnable" : "OnDisable");
            }

            foreach (Transform child in root.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Destroy(Object target)
        {
            if (!target) { return; }
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }

                go.Components.ToList().ForEach(Destroy);
                go.transform.SetParent(null);
                Objects.Remove(go);
            }
            else if (target is Behaviour behaviour)
            {
                behaviour.destroyed = true;
                Sync(behaviour.gameObject);
                behaviour.gameObject.Components.Remove(behaviour);
                if (behaviour.awoken) { Send(behaviour, "OnDestroy"); }
                (behaviour as MonoBehaviour)?.destroyCancellation.Cancel();
            }

            target.destroyed = true;
        }

        /// <summary>
        /// Fills null serialized fields of List and [Serializable] class types with new instances,
        /// nested ones included, as Unity's serializer does.
        /// </summary>
        internal static void Fill(object target, int depth)
        {
            IEnumerable<FieldInfo> fields = Hierarchy(target.GetType()).SelectMany(t => t.GetFields(Members))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && f.GetValue(target) == null);
            foreach (FieldInfo field in fields)
            {
                Type type = field.FieldType;
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                bool isSerializable = type.IsClass && !type.IsAbstract && !type.IsArray && type.IsDefined(typeof(SerializableAttribute), false)
                                      && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string);
                if (!isList && !(isSerializable && depth < 7)) { continue; }
                object value = Activator.CreateInstance(type, true);
                if (!isList) { Fill(value, depth + 1); }
                field.SetValue(target, value);
            }
        }

        private static IEnumerable<Type> Hierarchy(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                yield return type;
            }
        }
    }
}
