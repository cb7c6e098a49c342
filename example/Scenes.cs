using UnityEngine;

/// <summary>
/// The scenes the game loads by name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Fight", FightScene.Make);
        Host.RegisterScene("Town", TownScene.Make);
        Host.RegisterScene("Tutorial", FightScene.MakeTutorial);
        Host.RegisterScene("1_SplashScreen", () => new GameObject("SplashScreen"));
    }
}
