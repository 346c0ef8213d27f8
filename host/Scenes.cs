// Registers every scene builder in the build order (LoadLevel(int) uses it: 0 is the title, 1 the first stage).
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each scene's position in this array is its build index, so LoadLevel(0) loads the title and
    /// LoadLevel(1) loads "main". The names are the strings the menu buttons pass to ButtonPress.
    /// </summary>
    public static void RegisterAll()
    {
        // The cache is emptied first, so the scenes built after an engine reset make fresh prefabs
        // rather than reusing ones from before.
        Prefabs.Clear();
        var order = new (string, Action)[]
        {
            ("titleGreenLight", MenuScenes.Title),
            ("main", StageMain.Build),
            ("menuGreenLight", MenuScenes.Menu),
            ("chooseLevel", MenuScenes.ChooseLevelScene),
            ("chooseLevelOnline", MenuScenes.ChooseLevelOnline),
            ("options", MenuScenes.Options),
            ("optionsControlsGreenLight", MenuScenes.Controls),
            ("optionsHandicap", MenuScenes.Handicap),
            ("optionsSound", MenuScenes.Sound),
            ("optionsScreen", MenuScenes.ScreenOptions),
            ("credits", MenuScenes.Credits),
            ("Tutorial1GreenLight", () => MenuScenes.Tutorial(1)),
            ("Tutorial2GreenLight", () => MenuScenes.Tutorial(2)),
            ("Tutorial3GreenLight", () => MenuScenes.Tutorial(3)),
            ("Tutorial4GreenLight", () => MenuScenes.Tutorial(4)),
            ("stage2", Stage2.Build),
            ("stage3", Stage3.Build),
            ("stage4", Stage4.Build),
            ("win", MenuScenes.Win),
        };
        foreach (var (name, build) in order)
        {
            // Only the builder is registered here; it runs later, each time its scene is loaded by
            // name.
            EngineHost.RegisterScene(name, build);
        }
    }
}
