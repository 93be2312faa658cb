/*
 * Base of the tests: each test starts from an empty scene of the stand-in engine, and the tests run
 * one at a time, since the engine's state is static as Unity's is.
 */
using IxvoVex.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxvoVex.Tests
{
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            Engine.NewScene();
        }

        protected static RectTransform Rect(string name, Component parent, float width, float height)
        {
            RectTransform rect = PopupScene.Add(name, parent);
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        protected static void Run(int frames, float deltaTime = 0.1f)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step(deltaTime);
            }
        }
    }
}
