/*
 * Keeps a single game-wide object alive across scene changes as the hub for settings, sound, save
 * keys, asset bundles and scene loading. Instance builds it from a Resources prefab on first use,
 * and Awake destroys any later copy, then reads defaults from PlayerPrefs and loads the numbered
 * sound clips. Each PlayerPrefs write made through setSaveData records its key, so
 * claerAllSaveData can delete them all later; initReadData reloads that key list at startup. Asset
 * bundles and scenes load in coroutines and report back through the onAssetBundleDownloadFinish
 * and onSceneLoadFinish delegates, which must be assigned before a load completes. The rest is
 * per-run lobby, stage and player state exposed through properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Only one live instance is kept: the static Instance accessor and Awake together enforce this,
/// and DontDestroyOnLoad keeps it through scene loads.
/// </summary>
[AddComponentMenu("Investor Wars/global/globalObject")]
public class globalObject : MonoBehaviour
{
    public string assetBundlePath;
    public string assetBundleError;

    /// <summary>
    /// Set in Awake by the first copy to wake; Unity's overloaded bool test treats a destroyed
    /// instance as missing.
    /// </summary>
    private static globalObject instance;

    public delegate void OnAssetBundleDownloadFinish(AssetBundle curAsBd, string assetName);
    /// <summary>
    /// Called with the bundle and the file name it was requested under. A freshly loaded bundle is
    /// cached in m_loadedAssetBundleDict only when this is non-null at completion.
    /// </summary>
    public OnAssetBundleDownloadFinish onAssetBundleDownloadFinish = null;

    public delegate void OnSceneLoadFinish(AsyncOperation async);
    public OnSceneLoadFinish onSceneLoadFinish = null;

    public static float UIWidth;
    public static float UIHeight;
    public static bool isOnInitLoading = false;
    public static uint dataSno = 0;

    public static bool isTeachMode = false;
    public static bool isBackLbAfterTeach = false;

    public static string sceneAfterLoading;

    public static AudioSource curMusicAudioSource = null;
    public static AudioSource curSoundAudioSource = null;

    private static string PathURL;

    public static DateTime localDateTime;

    public static bool isNewLoginReward = false;

    public static readonly int rankMax = 30;
    /// <summary>
    /// Screen diagonal in inches, computed in Awake on devices; 999 marks the editor.
    /// </summary>
    private static float m_mobileInchs = 999f;

    /// <summary>
    /// GameObjects whose click colliders were switched off in teach mode, kept so
    /// reAddUIEventListenerOnClick can switch them back on.
    /// </summary>
    private static List<GameObject> m_uiEventlistenerList;

    public static SCENE curScene = SCENE.LOBBY_SCN;
    public static SCENE lastScene = SCENE.LOBBY_SCN;

    private static Camera m_uiCamera;

    #region editor

    public UIAtlas[] roleAtlas;
    public GameObject m_hudTextTemp;
    public GameObject m_remoteActBlockPanelTmp;
    #endregion

    private GameObject m_remoteActBlockPanel;
    private UILabel m_GPGLogLab;

    private Texture2D[] m_curLightmapTexture;

    private GameObject m_curMapGo;

    private GameObject m_curPlRole;
    private GameObject m_curEnemyRole;

    private AsyncOperation m_async;
    /// <summary>
    /// Copied to the AsyncOperation when a scene load starts; also decides whether
    /// loadLevelProgress hands the operation to onSceneLoadFinish.
    /// </summary>
    private bool m_allowSceneActivation;

    private float m_soundVolume;
    private float m_musicVolume;

    private  int m_sndMute;         // 0表示 静音关闭  1表示 静音启动
    private int m_musicMute;

    private mapInfo m_mapStageInfo;

    private mainLobby m_mainLobbyLogic;
    private gameScnLogic m_mainGameLogic;

    private string m_levelName;

    private playerInfo m_plInfo;

    private bool m_isInitLoadFinish = false;

    private encryptionValue m_curScore;
    private encryptionValue m_curExp;
    private encryptionValue m_curMedalGet;
    private encryptionValue m_curPearlGet;
    private bool m_isPass = false;

    private bool m_isContinueGame = false;

    private WWW m_wwwDownloader;

    /// <summary>
    /// Bundles already loaded, keyed by requested file name, so a repeat loadAssetBundleFile
    /// answers at once without loading again.
    /// </summary>
    private Dictionary<string, AssetBundle> m_loadedAssetBundleDict = null;

    private int m_pearlSpendCnts;
    private int m_medalSpendCnts;

    /// <summary>
    /// Sound clips indexed from zero, while playSnd takes 1-based numbers.
    /// </summary>
    private AudioClip[] m_AC = null;
    /// <summary>
    /// Pending delayed sounds, drained by Update.
    /// </summary>
    private List<delayAC> m_delayACList = null;

    private bool m_isScale = false;

    /// <summary>
    /// Every key written through setSaveData; mirrored to PlayerPrefs under "allSaveKeys" whenever
    /// a new key is added.
    /// </summary>
    private static ArrayList m_allSaveKeyArr = new ArrayList();

    public static globalObject Instance
    {
        get
        {
            if (!instance)
            {
                // Instantiate runs Awake on the new copy at once, which already sets instance; the
                // assignment below gives the same component.
                GameObject go = (GameObject)Instantiate(Resources.Load<GameObject> ("globalObj/global_object"));
                instance = go.GetComponent<globalObject>();
            }

            return instance;
        }
    }
    void Awake()
    {
        // A copy placed in a scene that wakes after the persistent one is destroyed, so
        // scene-local copies never replace it.
        if (instance)
        {
            // 释放已有场景下的中globalObject  保证全局globalObject的唯一
            NGUITools.Destroy(base.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);

        PathURL = "jar:file://" + Application.dataPath + "!/assets";

        m_curScore = new encryptionValue(0);
        m_curExp = new encryptionValue(0);
        m_curMedalGet = new encryptionValue(0);
        m_curPearlGet = new encryptionValue(0);
        dataSno = 0;

        // On a device the diagonal comes from pixels divided by dpi: 1080x1920 at 440 dpi gives
        // about 2.45 by 4.36 inches, so sqrt(6.03 + 19.04) is about 5.0.
        if (!Application.isEditor)
        {
            // 调试阶段设置为true，发布版本时，需要设置为false。
            float height = Screen.height*1.0f/Screen.dpi;
            float width = Screen.width*1.0f/Screen.dpi;
            m_mobileInchs = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));

            Application.runInBackground = false;
            Application.targetFrameRate = 40;
        }
        else
        {
            m_mobileInchs = 999;
            Application.runInBackground = true;
            Application.targetFrameRate = 60;
        }

        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Defaults are used the first time: full volume (1.0) and both mute flags off (0).
        m_musicVolume = PlayerPrefs.GetFloat("musicVolume",1.0f);
        m_soundVolume = PlayerPrefs.GetFloat("soundVolume",1.0f);
        m_sndMute = PlayerPrefs.GetInt("sndMute", 0);
        m_musicMute = PlayerPrefs.GetInt("musicMute", 0);

        //初始化音效
        m_AC = new AudioClip[49];
        for (int i=0;i<m_AC.Length;i++)
        {
            // Clip i is loaded from a four-digit zero-padded name, so index 0 reads "audio/0001"
            // and index 48 reads "audio/0049"; a missing file leaves a null slot.
            m_AC[i] = Resources.Load("audio/" + string.Format("{0:0000}", (i+1)), typeof(AudioClip)) as AudioClip;
        }

        lastScene = SCENE.LOBBY_SCN;

        maps.init();

        m_plInfo = new playerInfo();

        trickCardLogic.initDict();

        m_loadedAssetBundleDict = new Dictionary<string, AssetBundle>();

        m_uiEventlistenerList = new List<GameObject>();

        m_delayACList = new List<delayAC>();

        localDateTime = DateTime.Now;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        int index = 0;
        // At most one expired sound plays per frame. The break right after RemoveAt matters,
        // because the foreach enumerator must not continue after the list changes.
        foreach (delayAC ac in m_delayACList)
        {
            if (Time.time > ac.timer)
            {
                // Calling with no delay plays at once, using the volume in force now rather than
                // at queue time.
                playSnd(ac.index);
                m_delayACList.RemoveAt(index);

                break;
            }

            index++;
        }
    }

    #region init
    public void awake()
    {
        
    }

    /// <summary>
    /// Each overload records the key first, so anything saved here is later removed by
    /// claerAllSaveData.
    /// </summary>
    public static void setSaveData(string key, int value)
    {
        recordSaveKey(key);
        PlayerPrefs.SetInt(key, value);
    }

    public static void setSaveData(string key, uint value)
    {
        recordSaveKey(key);
        // The unchecked cast wraps values above int.MaxValue, for example 4294967295 is stored as
        // -1, so readers must cast back to uint to recover it.
        PlayerPrefs.SetInt(key, (int)value);
    }

    public static void setSaveData(string key, string value)
    {
        recordSaveKey(key);
        try
        {
            // 微信提交的名字是emoji表情时会报错
            PlayerPrefs.SetString(key, value);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public static void setSaveData(string key, float value)
    {
        recordSaveKey(key);
        PlayerPrefs.SetFloat(key, value);
    }

    public static void setSaveData(string key, Vector3 value)
    {
        recordSaveKey(key);
        PlayerPrefsX.SetVector3(key, value);
    }

    public static void setSaveData(string key, List<int> value)
    {
        recordSaveKey(key);
        // The list is copied into a new array because PlayerPrefsX stores int arrays.
        int[] valueArr = new int[value.Count];
        for (int i = 0; i < valueArr.Length; i++)
        {
			valueArr[i] = value[i];// 数据保存成数组形式
        }
        PlayerPrefsX.SetIntArray(key, valueArr);
    }

    /// <summary>
    /// A single int argument still binds to the int overload above, since C# prefers the
    /// non-expanded form; this one takes two or more values or an explicit array.
    /// </summary>
    public static void setSaveData(string key, params int[] value)
    {
        recordSaveKey(key);
        PlayerPrefsX.SetIntArray(key, value);
    }

    /// <summary>
    /// Deletes every recorded key, empties the in-memory list, then also removes the fixed in-game
    /// state keys, which may not have been recorded.
    /// </summary>
    public static void claerAllSaveData()
    {
        foreach (string item in m_allSaveKeyArr)
        {
            PlayerPrefs.DeleteKey(item);
        }
        m_allSaveKeyArr.Clear();

        clearAllGameSaveData();
    }

    private static void recordSaveKey(string key)
    {
        // Duplicate keys are ignored, so the stored list is only rewritten when a key is new, and
        // then it is written out in full.
        if (!m_allSaveKeyArr.Contains(key))
        {
            m_allSaveKeyArr.Add(key);
            string[] saveKeysArr = new string[m_allSaveKeyArr.Count];
            for (int i = 0; i < m_allSaveKeyArr.Count; i++)
            {
                saveKeysArr[i] = m_allSaveKeyArr[i] as string;
            }

            PlayerPrefsX.SetStringArray("allSaveKeys", saveKeysArr);
        }
    }

    /// <summary>
    /// Removes the saved in-progress match state; isContinueGame calls this when continuing is
    /// turned off.
    /// </summary>
    public static void clearAllGameSaveData()
    {
        PlayerPrefs.DeleteKey("gameRoleData");
        PlayerPrefs.DeleteKey("gameTileData");
        PlayerPrefs.DeleteKey("gameBuildingData");
        PlayerPrefs.DeleteKey("worldDestinyData");
        PlayerPrefs.DeleteKey("worldTrickData");
        PlayerPrefs.DeleteKey("curTurns");
        PlayerPrefs.DeleteKey("isCameraZoomIn");
        PlayerPrefs.DeleteKey("curActRoleIdx");
        PlayerPrefs.DeleteKey("mapId");
    }

    /// <summary>
    /// idx is 1-based. A non-zero delay queues the sound for Update; no sound plays and nothing is
    /// queued while curSoundAudioSource is null.
    /// </summary>
    public void playSnd(int idx,float delay = 0)
    {
        if (curSoundAudioSource != null)
        {
            // Queued entries are not range-checked here; the check happens when Update replays
            // them through this method with zero delay.
            if (delay != 0)
            {
                delayAC ac = new delayAC();
                ac.index = idx;
                ac.timer = Time.time + delay;
                m_delayACList.Add(ac);
            }
            else
            {
                // Numbers outside 1..49 are ignored silently.
                if (idx > 0 && idx <= m_AC.Length)
                {
                    curSoundAudioSource.PlayOneShot(m_AC[idx - 1], m_soundVolume);
                }
            }
        }
    }

    public void initReadData()
    {
        // isInitLoadFinish reads false only while the key list is being rebuilt.
        m_isInitLoadFinish = false;

        initLoadAllSaveKey();

        m_isInitLoadFinish = true;
    }

    /// <summary>
    /// Replaces the in-memory key list with the one saved under "allSaveKeys".
    /// </summary>
    public static void initLoadAllSaveKey()
    {
        m_allSaveKeyArr = new ArrayList();

        string[] allSaveKeyArr = PlayerPrefsX.GetStringArray("allSaveKeys");
        // When the stored array is empty, the list is seeded with a fixed set of key names so
        // older saves can still be cleared.
        if (allSaveKeyArr.Length > 0)
        {
            m_allSaveKeyArr.AddRange(allSaveKeyArr);
        }
        else
        {
            // 个性化保存数据,兼容老版本----------------------------
            m_allSaveKeyArr.Add("lastScene");
			m_allSaveKeyArr.Add("isContinueGame");
            m_allSaveKeyArr.Add("exp");
            m_allSaveKeyArr.Add("medalCnts");
            m_allSaveKeyArr.Add("pearlCnts");
            m_allSaveKeyArr.Add("buildingCanUse");
            m_allSaveKeyArr.Add("eachStageCnts");
        }
    }

    /// <summary>
    /// Turns colliders back on for every control disabled in teach mode, then starts a fresh list.
    /// </summary>
    public static void reAddUIEventListenerOnClick()
    {
        foreach (GameObject childGo in m_uiEventlistenerList)
        {
            if (childGo.GetComponent<BoxCollider>())
            {
                childGo.GetComponent<BoxCollider>().enabled = true;
            }
        }

        m_uiEventlistenerList = new List<GameObject>();
    }

    /// <summary>
    /// The click handler is always assigned; in teach mode the collider is disabled so the click
    /// cannot fire until reAddUIEventListenerOnClick runs, and that is only tracked when
    /// isBackLbAfterTeach is set.
    /// </summary>
    public static void addUIEventListenerOnClick(GameObject go, UIEventListener.VoidDelegate onClickFunc)
    {
        UIEventListener.Get(go).onClick = onClickFunc;
        if (isTeachMode)
        {
            if (go.GetComponent<BoxCollider>())
            {
                go.GetComponent<BoxCollider>().enabled = false;
            }

            if (isBackLbAfterTeach)
            {
                m_uiEventlistenerList.Add(go);
            }
        }
    }

    /// <summary>
    /// Unlike the click version, in teach mode no press handler is attached at all and the control
    /// is not tracked for re-enabling.
    /// </summary>
    public static void addUIEventListenerOnPress(GameObject go, UIEventListener.BoolDelegate onPressFunc)
    {
        if (!isTeachMode)
        {
            UIEventListener.Get(go).onPress = onPressFunc;
        }
        else
        {
            if (go.GetComponent<BoxCollider>())
            {
                go.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    #endregion

    #region scenes ui func

    #region load auto

    /// <summary>
    /// On a cache hit the callback runs synchronously before this returns; otherwise loading
    /// continues in a coroutine and the callback follows later.
    /// </summary>
    public void loadAssetBundleFile(string filename,int version)
    {
        if (m_loadedAssetBundleDict.ContainsKey(filename))
        {
            if (onAssetBundleDownloadFinish != null)
                onAssetBundleDownloadFinish(m_loadedAssetBundleDict[filename], filename);
        }
        else
            StartCoroutine(loadMainCacheGameObject(filename, version));
    }

    /// <summary>
    /// Synchronous variant that reads the bundle straight from disk with no version caching; it
    /// caches and reports the same way as the coroutine.
    /// </summary>
    private void loadLocalMainCacheGameObject(string filename)
    {
        if (Application.isEditor)
            PathURL = "file://" + Application.streamingAssetsPath;

        string filePath_ = PathURL + "/" + filename;
        assetBundlePath = filePath_;

        AssetBundle bundle_ = AssetBundle.LoadFromFile(filePath_);

        if (bundle_ == null)
        {
            assetBundleError = "m_wwwDownloader.assetBundle is null";
        }
        else
        {
            if (onAssetBundleDownloadFinish != null)
            {
                m_loadedAssetBundleDict.Add(filename, bundle_);
                onAssetBundleDownloadFinish(bundle_, filename);
            }
        }
    }

    private IEnumerator loadMainCacheGameObject(string filename,int version)
    {
        // Waits until Unity's bundle cache can be used before asking it for a versioned download.
        while (!Caching.ready)
        {
            yield return null;
        }

        if (Application.isEditor)
            PathURL = "file://" + Application.streamingAssetsPath;

        string filePath_ = PathURL + "/"  + filename;
        assetBundlePath = filePath_;

        // A cached copy with the same version number is reused; a different version downloads
        // again.
        m_wwwDownloader = WWW.LoadFromCacheOrDownload(filePath_, version);
        yield return m_wwwDownloader;
        AssetBundle bundle_ = m_wwwDownloader.assetBundle;

        // On failure no callback fires; the reason is left in assetBundleError, preferring the
        // download error text.
        if (bundle_ == null)
        {
            if (m_wwwDownloader.error != null)
            {
                assetBundleError = m_wwwDownloader.error;
            }
            else
            {
                assetBundleError = "m_wwwDownloader.assetBundle is null";
            }
        }
        else
        {
            if (onAssetBundleDownloadFinish != null)
            {
                m_loadedAssetBundleDict.Add(filename, bundle_);
                onAssetBundleDownloadFinish(bundle_, filename);
            }
        }
    }
    #endregion

    /// <summary>
    /// Unload(false) frees the bundle but leaves assets already taken from it alive; unknown names
    /// do nothing.
    /// </summary>
    public void unloadAssetBundleByName(string asbdName)
    {
        if (m_loadedAssetBundleDict.ContainsKey(asbdName))
        {
            m_loadedAssetBundleDict[asbdName].Unload(false);
            m_loadedAssetBundleDict.Remove(asbdName);
        }
    }

    #region change scenes  asy

    public void changeScene(string scene, bool allowSceneActivation = true)
    {
        // A request for the scene already requested last time is ignored, so repeated calls cannot
        // start a second load.
        if (m_levelName == scene)
            return;

        m_async = null;

        m_allowSceneActivation = allowSceneActivation;

        // Set before loading starts so levelName reports the target scene during the load.
        m_levelName = scene;

        syncLoadLevel(scene);
    }

    /// <summary>
    /// Starts an asynchronous load despite its name, and drives it through loadLevelProgress.
    /// </summary>
    public void syncLoadLevel(string levelName)
    {
        m_async = SceneManager.LoadSceneAsync(levelName);
        m_async.allowSceneActivation = m_allowSceneActivation;
        
        StartCoroutine(loadLevelProgress(m_async));
    }

    IEnumerator loadLevelProgress(AsyncOperation async)
    {
        // Unity stops reporting progress at 0.9 while activation is held back, so 0.9 is treated
        // as loaded.
        while (async.isDone == false && async.progress < 0.9f)
            yield return null;

        // With activation allowed the scene switches by itself and nothing more is needed.
        if (!m_allowSceneActivation)
        {
            if (async.isDone || async.progress >= 0.9f)
            {
                if (onSceneLoadFinish != null)
                {
                    onSceneLoadFinish(async);
                }
                else
                {
                    // With no listener the held-back scene is activated here, so a load can never
                    // stall at 0.9.
                    async.allowSceneActivation = true;
                }
            }
        }
    }

    #endregion

    #endregion

    #region props

    #region editor

    public static float mobileInchs
    {
        get
        {
            return m_mobileInchs;
        }
        set
        {
            m_mobileInchs = value;
        }
    }

    public string levelName
    {
        get
        {
            return m_levelName;
        }
    }

    public uint loadingPercent
    {
        get
        {
            if (m_async != null)
            {
                // Progress is scaled so that Unity's 0.9 ceiling shows as full: 0.9 * 111 = 99.9,
                // rounded to 100; the clamp stops higher progress passing 100.
                uint percent = Convert.ToUInt32(m_async.progress * 111);
                if (percent > 100)
                    percent = 100;

                return percent;
            }

            return 0;
        }
    }

    /// <summary>
    /// The new volume is saved but affects only sounds played afterwards, since playSnd reads it on
    /// each call.
    /// </summary>
    public float sndVolume
    {
        get
        {
            return m_soundVolume;
        }
        set
        {
            m_soundVolume = value;
            setSaveData("soundVolume", m_soundVolume);
        }
    }
    
    /// <summary>
    /// Unlike the sound volume, this is pushed to the playing music source at once.
    /// </summary>
    public float musicVolume
    {
        get
        {
            return m_musicVolume;
        }
        set
        {
            m_musicVolume = value;
            if (curMusicAudioSource != null)
            {
                curMusicAudioSource.volume = m_musicVolume;
            }
            
            setSaveData("musicVolume", m_musicVolume);
        }
    }

    /// <summary>
    /// The mute setters call PlayerPrefs.Save so the flag reaches disk immediately; the volume
    /// setters leave saving to Unity.
    /// </summary>
    public bool sndMute
    {
        // 1 静音开启
        // 0 静音关闭	
        get
        {
			return m_sndMute == 1 ? true : false;
        }
        set
        {
            if (value)
			{
                // 静音开启
                m_sndMute = 1;
			}
			else
			{
                // 静音关闭
                m_sndMute = 0;
			}

            setSaveData("sndMute", m_sndMute);
            PlayerPrefs.Save();
        }
    }


    public bool musicMute
    {
        get
        {
			return m_musicMute == 1 ? true : false;
        }
        set
        {
            if (value)
			{
                // 音乐关闭
                m_musicMute = 1;
			}
			else
			{
                // 音乐开启
                m_musicMute = 0;
			}

            setSaveData("musicMute", m_musicMute);
            PlayerPrefs.Save();
        }
    }

    public mapInfo mapStageInfo
    {
        get
        {
            return m_mapStageInfo;
        }
        set
        {
            m_mapStageInfo = value;
        }
    }

    /// <summary>
    /// The selection is saved under "characterSelectIdx" and therefore removed by claerAllSaveData.
    /// </summary>
    public int plSelRoleIdx
    {
        get
        {
            return m_plInfo.plSelRoleIdx;
        }
        set
        {
            m_plInfo.plSelRoleIdx = value;
            setSaveData("characterSelectIdx", value);
        }
    }

    public uint selfOrder
    {
        get
        {
            return m_plInfo.selfOrder;
        }
        set
        {
            m_plInfo.selfOrder = value;
        }
    }

    public roleUser leadingRole
    {
        get
        {
            return m_plInfo.leadingRole;
        }
        set
        {
            m_plInfo.leadingRole = value;
        }
    }

    public roleEnemy enemyRole
    {
        get
        {
            // The as cast yields null when the leading role's opponent is not a roleEnemy.
            return m_plInfo.leadingRole.otherRole as roleEnemy;
        }
    }

    public int cardsMax
    {
        get
        {
            return m_plInfo.cardsOwnMaxCnts;
        }
    }

    public bool isPlayerTurn
    {
        get
        {
            // Compares references, so it is true only when the acting role is this exact
            // leadingRole object.
            if (roleBase.curActRole == m_plInfo.leadingRole)
                return true;

            return false;
        }
    }

    public playerInfo plInfo
    {
        get
        {
            return m_plInfo;
        }
    }
    
    public gameScnLogic mainGameLogic
    {
        get
        {
            return m_mainGameLogic;
        }
        set
        {
            m_mainGameLogic = value;
        }
    }

    public mainLobby mainLobbyLogic
    {
        get
        {
            return m_mainLobbyLogic;
        }
        set
        {
            m_mainLobbyLogic = value;
        }
    }

    public GameObject hudTextTemp
    {
        get 
        {
            return m_hudTextTemp;
        }
    }

    public bool isInitLoadFinish
    {
        get
        {
            return m_isInitLoadFinish;
        }
    }

    public bool isPassCurStage
    {
        get
        {
            return m_isPass;
        }
        set
        {
            m_isPass = value;
        }
    }

    /// <summary>
    /// Setting false also deletes the saved match state; setting true keeps it.
    /// </summary>
    public bool isContinueGame
    {
        get
        {
            return m_isContinueGame;
        }
        set
        {
            m_isContinueGame = value;
            if (m_isContinueGame == false)
            {
                clearAllGameSaveData();
            }
        }
    }

    /// <summary>
    /// These four values live in encryptionValue objects created in Awake, so the accessors need
    /// Awake to have run first.
    /// </summary>
    public int curScore
    {
        get
        {
            return m_curScore.encInt;
        }
        set
        {
            m_curScore.encInt = value;
        }
    }

    public int curExp
    {
        get
        {
            return m_curExp.encInt;
        }
        set
        {
            m_curExp.encInt = value;
        }
    }


    public int curMedalGet
    {
        get
        {
            return m_curMedalGet.encInt;
        }
        set
        {
            m_curMedalGet.encInt = value;
        }
    }

    public int curPearlGet
    {
        get
        {
            return m_curPearlGet.encInt;
        }
        set
        {
            m_curPearlGet.encInt = value;
        }
    }

    public AsyncOperation async
    {
        get
        {
            return m_async;
        }
    }

    public GameObject curMapGo
    {
        get
        {
            return m_curMapGo;
        }
        set
        {
            m_curMapGo = value;
        }
    }

    public Texture2D[] curLightmapTexture
    {
        get
        {
            return m_curLightmapTexture;
        }
        set
        {
            m_curLightmapTexture = value;
        }
    }

    public GameObject curPlRole
    {
        get
        {
            return m_curPlRole;
        }
        set
        {
            m_curPlRole = value;
        }
    }

    public GameObject curEnemyRole
    {
        get
        {
            return m_curEnemyRole;
        }
        set
        {
            m_curEnemyRole = value;
        }
    }

    public static Camera uiCamera
    {
        get
        {
            return m_uiCamera;
        }
        set
        {
            m_uiCamera = value;
        }
    }

    public int pearlSpendCnts
    {
        get
        {
            return m_pearlSpendCnts;
        }
        set
        {
            m_pearlSpendCnts = value;
        }
    }

    public int medalSpendCnts
    {
        get
        {
            return m_medalSpendCnts;
        }
        set
        {
            m_medalSpendCnts = value;
        }
    }

    public GameObject remoteActBlockPanel
    {
        get
        {
            return m_remoteActBlockPanel;
        }
        set
        {
            m_remoteActBlockPanel = value;
        }
    }

    public UILabel GPGLogLab
    {
        get
        {
            return m_GPGLogLab;
        }
        set
        {
            m_GPGLogLab = value;
        }
    }
    
    public bool isScale
    {
        get
        {
            return m_isScale;
        }
        set
        {
            m_isScale = value;
        }
    }
    #endregion

    #endregion
}

/// <summary>
/// Pending delayed sound: index is the 1-based clip number and timer is the absolute Time.time
/// after which Update plays it.
/// </summary>
class delayAC
{
    public int index;

    public float timer;
}
