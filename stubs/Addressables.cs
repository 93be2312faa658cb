/*
 * Stand-in for Addressables (UnityEngine.AddressableAssets, ResourceManagement): assets registered
 * under a key (stand-in only) load through a handle that completes on the next frame of the
 * stand-in engine; an unknown key ends the handle failed. As in Unity, an asset is unloaded (reads
 * as destroyed) once every handle that loaded it is released, and loaded again by the next load.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>A struct over its load, as Unity's is; the default handle is not valid.</summary>
    public struct AsyncOperationHandle<T>
    {
        internal class Operation
        {
            public object key;
            public T result;
            public bool isDone;
            public bool released;
            public System.Exception error;
        }

        internal Operation operation;

        public T Result => operation.result;
        public bool IsDone => operation.isDone;
        public System.Exception Error => operation.error;

        public bool IsValid() => operation is { released: false };

        public void Release()
        {
            operation.released = true;
            AddressableAssets.Addressables.Drop(operation.key);
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        private static readonly Dictionary<object, object> assets = new();

        /// <summary>How many unreleased handles hold each key's asset.</summary>
        private static readonly Dictionary<object, int> holds = new();

        /// <summary>Stand-in only: makes an asset loadable under the key.</summary>
        public static void Register(object key, object asset) => assets[key] = asset;

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            AsyncOperationHandle<T>.Operation operation = new() { key = key };
            holds[key] = holds.GetValueOrDefault(key) + 1;
            UniTask.Wait(() =>
            {
                operation.isDone = true;
                if (assets.TryGetValue(key, out object asset) && asset is T result)
                {
                    operation.result = result;
                    if (asset is Object loaded) { loaded.destroyed = false; }
                }
                else { operation.error = new KeyNotFoundException($"No asset of type {typeof(T).Name} under key '{key}'"); }
                return true;
            }, default);
            return new AsyncOperationHandle<T> { operation = operation };
        }

        internal static void Drop(object key)
        {
            holds[key]--;
            if (holds[key] == 0 && assets.TryGetValue(key, out object asset) && asset is Object loaded) { loaded.destroyed = true; }
        }
    }
}
