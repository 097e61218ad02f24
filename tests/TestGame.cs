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
