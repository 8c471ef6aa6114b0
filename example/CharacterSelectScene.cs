using UnityEngine;

static class CharacterSelectScene
{
    public static void Register()
    {
    }
}
