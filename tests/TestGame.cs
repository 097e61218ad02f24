using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh engine and a player data folder of its own.
/// </summary>
public class TestGame : IDisposable
{
    public readonly string DataPath;

    public TestGame()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Restart();
    }

    /// <summary>A new start of the program on the same player data.</summary>
    public void Restart()
    {
        Engine.Reset();
        Engine.SetDataPath(DataPath);
        globalObject.sceneAfterLoading = null;
        // As a new program's googlePlayManager: no scene's callback yet, the player signed in.
        googlePlayManager.Instance.onRemoteworkFinish = null;
        Social.localUser.Authenticate(null);
        Scenes.Register();
    }

    /// <summary>A player past the first-run set-up (teach mode passed, this nickname), saved through
    /// the game's own save code, with what change sets on it; then a new start of the program on
    /// that save.</summary>
    public void SavePlayer(string nickname = "tester", Action<playerInfo> change = null)
    {
        playerInfo pl = globalObject.Instance.plInfo;
        cloudSaveData csd = new cloudSaveData();
        csd.isPassTeachMode = 1;
        pl.initLoadPlayerData(csd);
        pl.nickname = nickname;
        if (change != null)
            change(pl);
        pl.writePlData();
        Restart();
    }

    public void Load(string scene, float seconds = 0.5f)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(seconds);
    }

    public GameObject Find(string path)
    {
        GameObject go = Engine.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public void Click(string path, float seconds = 0.5f)
    {
        GameObject go = Find(path);
        Assert.True(go.activeInHierarchy, "not shown: " + path);
        UIDriver.Click(go);
        Engine.Run(seconds);
    }

    /// <summary>Whether the object at path exists and is shown.</summary>
    public static bool Shown(string path)
    {
        GameObject go = Engine.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>Runs frames until done() holds, at most seconds of game time.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 1f / 30f) Engine.Frame();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    public string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
