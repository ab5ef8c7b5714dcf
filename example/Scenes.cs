// The start: the three scenes of the build, registered with the stand-in's SceneManager in place
// of the Unity scene files.
using UnityEngine;

public static class Scenes
{
    public const string Menu = "MainMenu", Mission = "TwistedWay", Tutorial = "Tutorial";

    public static void Register()
    {
        // The project's layer collision matrix: a caught coin is moved to layer 1, which no longer
        // touches the plane's layer 14 nor the magnet field's default layer 0, so it is not caught
        // twice while it disappears.
        Physics2D.IgnoreLayerCollision(1, 14);
        Physics2D.IgnoreLayerCollision(1, 0);
        Engine.RegisterScene(0, Menu, MenuScene.Build);
        Engine.RegisterScene(1, Mission, () => MissionScene.Build(tutorial: false));
        Engine.RegisterScene(2, Tutorial, () => MissionScene.Build(tutorial: true));
    }
}
