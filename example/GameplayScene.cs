using UnityEngine;

static class GameplayScene
{
    public static void Register()
    {
    }
}
