using UnityEngine;

static class GachaScene
{
    public static void Register()
    {
    }
}
