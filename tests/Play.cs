using System.IO;
using System.Linq;
using System.Reflection;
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

    /// <summary>A cold start, as a new run of the program: the scripts' singletons are forgotten too.</summary>
    protected void Restart(int seed = 1)
    {
        foreach (System.Type type in typeof(GameManager).Assembly.GetTypes())
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        Engine.Out = _screen;
        Engine.quit = false;
        Time.timeScale = 1f;
        Input.Release();
        Social.localUser.authenticated = true;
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

    protected const float F = GameScene.Frame;
    protected static GameObject Hero => GameManager.Instance().heroClone;
    protected static GameObject Trampoline => GameManager.Instance().trampoline;
    protected static Monster[] Monsters => Engine.Components.OfType<Monster>().Where(m => m.gameObject.activeSelf).ToArray();

    /// <summary>Through the intro to the hero waiting on the trampoline.</summary>
    protected void Intro() => Wait(3.6f);

    /// <summary>Play without a hero in the way: the intro, then START with the hero put aside.</summary>
    protected void PlayWithoutHero()
    {
        Intro();
        Hero.SetActive(false);
        GameManager.Instance().state = GAMESTATE.START;
    }

    /// <summary>A monster's drop of that kind, let fall from (x, y).</summary>
    protected static GameObject Drop(string tag, float x, float y = -1.9f)
    {
        GameObject item = Engine.Components.OfType<Item>().Select(i => i.gameObject).First(o => o.tag == tag && !o.activeSelf);
        item.transform.position = new Vector3(x, y);
        item.SetActive(true);
        return item;
    }

    /// <summary>Each remaining hit as the hero gives it, waiting out the damage animations.</summary>
    protected void Kill(Monster monster)
    {
        for (int hp = monster.healthPoint; hp > 0; hp--)
        {
            monster.HealthPointProcess();
            Wait(0.25f);
        }
        Wait(0.6f);
    }

    protected void Launch()
    {
        Intro();
        GameScene.Touch(0f);
        Wait(F);
        Input.Release();
    }

    /// <summary>The quickest end: a monster pushed into the death zone.</summary>
    protected void EndStage()
    {
        Launch();
        Monster monster = Monsters[0];
        monster.transform.position = new Vector3(monster.transform.position.x, -1.1f);
        Wait(F);
    }

    /// <summary>A Score display's four digit slots, left to right ("0120" for 1.2).</summary>
    protected static string Digits(string display, int slots = 4) =>
        string.Concat(Enumerable.Range(0, slots).Reverse().Select(i => Find(display + ".digit" + i).GetComponent<SpriteRenderer>().sprite?.name));

    protected static void Put(GameObject go, float x, float y, float angle)
    {
        go.transform.position = new Vector3(x, y);
        go.transform.eulerAngles = new Vector3(0f, 0f, angle);
    }
}
