using UnityEngine;

static class EndlessScene
{
    public static void Register()
    {
    }
}
