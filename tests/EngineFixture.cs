using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh stand-in engine and a fresh persistentDataPath.
public abstract class GameTest : IDisposable
{
    protected GameTest() { Engine.Reset(); }
    public void Dispose() { Engine.Reset(); }

    protected static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
