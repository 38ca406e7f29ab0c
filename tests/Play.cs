using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the real scene "2_Game" through the host's own builder, with a fresh save file and a
/// seeded Random, and drives it as the host does; Screen is what the player would have seen since.
/// </summary>
public abstract class Play
{
    readonly StringWriter _screen = new StringWriter();

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Restart();
    }

    protected void Restart(int seed = 1)
    {
        Engine.Out = _screen;
        Engine.quit = false;
        Time.timeScale = 1f;
        Input.Release();
        Social.achievements.Clear();
        Social.bestScores.Clear();
        UnityEngine.Random.seed = seed;
        GameScene.Register();
        Engine.Load("2_Game");
    }

    protected string Screen => _screen.ToString();
    protected void Wait(float seconds) => GameScene.Wait(seconds);
    protected void Click(string method) => Assert.True(GameScene.Click(method), method);
    protected static GameObject Find(string name) => Engine.Components.Select(c => c.gameObject).FirstOrDefault(o => o.name == name);
    protected static T Get<T>() where T : Component => Engine.Components.OfType<T>().First();
    protected static string Text(string labelName) => Find(labelName).GetComponent<UILabel>().text;

    /// <summary>Through the intro to the hero waiting on the trampoline.</summary>
    protected void Intro() => Wait(3.6f);
}
