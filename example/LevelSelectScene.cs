using UnityEngine;

static class LevelSelectScene
{
    public static void Register()
    {
    }
}
