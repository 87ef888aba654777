/*
 * Drives the game headlessly for xUnit tests through text commands passed to Program.Execute. The
 * constructor points PlayerPrefs at a new temporary JSON file, clears the GUIManager return flags,
 * turns distortion off and starts the program, so each test opens on an empty save. Helpers run
 * command sequences in order, restart on the same save, and read the top of the form stack.
 * Parallel runs are disabled because the tests share these static managers.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example afresh on its own save file.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        GUIManager.isReturningFromIngame = false;
        GUIManager.lastFormName = null;
        ConfigManager.SETTING_Distortion = false;
        Program.Start();
    }

    protected static JsonData Save => ConfigManager.DATA_GAMESAVE;
    protected static GUIManager Gui => GUIManager.instance;
    protected static BaseCharacter Player => GameManager.instance.player;
    protected static BaseCharacter Enemy => GameManager.instance.enemy;

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    protected static void Restart()
    {
        PlayerPrefs.path = PlayerPrefs.path;
        Program.Start();
    }

    protected static void PickHero()
    {
        // Hero selection needs two BtnStart clicks and then OK on the confirmation popup before
        // the ladder is saved.
        Run("click Hulk", "click BtnStart", "click BtnStart", "click OK");
    }

    /// <summary>
    /// Hulk against the ladder's first enemy, Hulk, at stage level 0.
    /// </summary>
    protected static void StartStoryFight()
    {
        PickHero();
        Run("click BtnStart", "click Story", "click 1", "click BtnStart", "wait 3.5");
    }

    /// <summary>
    /// The last entry of formStack is the form on top; an empty stack gives null.
    /// </summary>
    protected static FormBase TopForm => Gui.formStack.Count > 0 ? Gui.formStack[Gui.formStack.Count - 1] : null;
}
