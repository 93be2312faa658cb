/*
 * Stand-in for Addressables (UnityEngine.AddressableAssets, ResourceManagement): assets registered
 * under a key (stand-in only) load through a handle that completes on the next frame of the
 * stand-in engine; an unknown key ends the handle failed.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public class AsyncOperationHandle<T>
    {
        public T Result { get; internal set; }
        public bool IsDone { get; internal set; }
        public System.Exception Error { get; internal set; }

        /// <summary>Unity drops its reference count here; a stand-in handle holds nothing.</summary>
        public void Release()
        {
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        private static readonly Dictionary<object, object> assets = new();

        /// <summary>Stand-in only: makes an asset loadable under the key.</summary>
        public static void Register(object key, object asset) => assets[key] = asset;

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            AsyncOperationHandle<T> handle = new();
            UniTask.Wait(() =>
            {
                handle.IsDone = true;
                if (assets.TryGetValue(key, out object asset) && asset is T result) { handle.Result = result; }
                else { handle.Error = new KeyNotFoundException($"No asset of type {typeof(T).Name} under key '{key}'"); }
                return true;
            }, default);
            return handle;
        }
    }
}
