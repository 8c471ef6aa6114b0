// Shared by the tests: the engine state is static, so tests run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Boots with a saved profile and skips the logo to the hub with the level select loaded.
    public static void ToLevelSelect(Action setPrefs = null)
    {
        // Boot runs setPrefs before the first scene reads the profile.
        Host.Boot(setPrefs);
        Assert.True(Host.Tap("btn_skip"));
        // This gives the additive level select time to load.
        Host.Wait(0.1f);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
