/*
 * Saves and loads game state as XML text keyed by slot index: indices of 0 and above are manual
 * slots, -1 is a retry save kept only in memory, and -2 and below are autosave slots. Save builds
 * a DataObject through GetSaveData, optionally compresses its XML and passes it to the file
 * handler. Load clears the game, parses the stored text and hands it to SetLoadData, which
 * restores pre-load custom data and game state and starts a SceneChanger. Loaded restores
 * post-load custom data, the player, camera, music and audio. Slot display texts are cached and
 * rebuilt by CreateInfos when filesChanged is set, and that rebuild also finds the newest save for
 * Continue.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Makinom.XML;
using Makinom.Behaviours;
using Makinom.UI;

namespace Makinom
{
  // Save/load savegames ...
  public class SaveGameHandler
  {
    /// <summary>
    /// Index of the retry save, which is held in retryData instead of being written through the
    /// file handler.
    /// </summary>
    public static int RETRY_INDEX = -1;
    /// <summary>
    /// First autosave index; autosave slot n uses index -2-n, so slot 0 is -2 and slot 1 is -3, and
    /// -(index+2) converts back.
    /// </summary>
    public static int AUTOSAVE_INDEX = -2;

    private static SaveGameHandler instance;
    /// <summary>
    /// Guards the double-checked creation in Instance so two threads can't both construct the
    /// singleton.
    /// </summary>
    private static object instanceLock = new object();

    /// <summary>
    /// Optional override; while null, SaveFileHandler falls back to the project's save file
    /// settings.
    /// </summary>
    private BaseSaveGameFileHandler saveFileHandler = null;

    /// <summary>
    /// LoadFile always decompresses with the handler current at load time, so the same handler must
    /// be set when loading as when the text was saved.
    /// </summary>
    private ICompressionHandler compressionHandler = null;

    /// <summary>
    /// Cached slot texts: fileInfos[i] is manual slot i and autoInfo[n] is autosave index -2-n.
    /// </summary>
    private GUIContent[] fileInfos;
    private GUIContent[] autoInfo;

    /// <summary>
    /// Starts true so the first GetFileInfo or HasContinue builds the caches.
    /// </summary>
    private bool filesChanged = true;
    /// <summary>
    /// Retry save text, compressed if a handler was set; an empty string means no retry save is
    /// held.
    /// </summary>
    private string retryData = "";
    /// <summary>
    /// Last slot saved or loaded. The starting value -2 is not above RETRY_INDEX, so the retry
    /// fallback stays off until a manual slot is saved or loaded.
    /// </summary>
    private int lastIndex = -2;
    /// <summary>
    /// Incremented by each Save, stored in the file, restored by SetLoadData and used for %s in the
    /// slot text.
    /// </summary>
    private int saveCount = 0;

    /// <summary>
    /// Newest save found by CreateInfos, with -10000 as the starting value.
    /// </summary>
    private int latestSaveIndex = -10000;
    /// <summary>
    /// CreateInfos resets this to -1 so any stored timestamp of 0 or more can win.
    /// </summary>
    private int latestTimestamp = 0;

    /// <summary>
    /// Custom data keyed by name; this group is restored in SetLoadData before the scene changes,
    /// the post-load group in Loaded.
    /// </summary>
    private Dictionary<string, ISaveData> customDataPreLoad = new Dictionary<string,ISaveData>();
    private Dictionary<string, ISaveData> customDataPostLoad = new Dictionary<string,ISaveData>();

    private SaveGameHandler()
    {
      // A second construction only logs a warning and leaves the existing instance in place.
      if (instance != null)
      {
        Debug.LogWarning("You can't create two instances of SaveGameHandler!");      
      }
      else
      {
        instance = this;
      }
    }

    public static SaveGameHandler Instance
    {
      get
      {
        if (instance == null)
        {
          lock(instanceLock)
          {
            if (instance == null)
              instance = new SaveGameHandler();
          }
        }
        return instance;
      }
    }

    /// <summary>
    /// Resets only the save counter; slots and retry data are kept.
    /// </summary>
    public void Clear()
    {
      saveCount = 0;
    }

    // --- Properties ---

    public BaseSaveGameFileHandler SaveFileHandler
    {
      get
      {
        // a handler set by SetSaveFileHandler, else the current project's storage
        return saveFileHandler != null ? saveFileHandler : Maki.SaveGameMenu.saveFileSettings;
      }
    }

    public void SetSaveFileHandler(BaseSaveGameFileHandler handler)
    {
      // Passing null restores the fallback to the project settings.
      saveFileHandler = handler;
    }

    public ICompressionHandler CompressionHandler
    {
      get
      {
        return compressionHandler;
      }
    }

    public void SetCompression(ICompressionHandler handler)
    {
      compressionHandler = handler;
    }

    public int LastIndex
    {
      get
      {
        return lastIndex;
      }
    }

    /// <summary>
    /// Only meaningful after CreateInfos has run.
    /// </summary>
    public int LatestSaveIndex
    {
      get
      {
        return latestSaveIndex;
      }
    }

    // --- Custom Save Data ---

    public void RegisterCustomData(string name, ISaveData saveData, bool beforeSceneLoad)
    {
      // A duplicate name logs a warning and replaces the earlier entry instead of throwing.
      if (beforeSceneLoad)
      {
        if (customDataPreLoad.ContainsKey(name))
        {
          Debug.LogWarning("Warning: Custom save data with name '"+name+"' already registered (before scene load).");
          customDataPreLoad[name] = saveData;
        }
        else
        {
          customDataPreLoad.Add(name, saveData);
        }
      }
      else
      {
        if (customDataPostLoad.ContainsKey(name))
        {
          Debug.LogWarning("Warning: Custom save data with name '"+name+"' already registered (after scene load).");
          customDataPostLoad[name] = saveData;
        }
        else
        {
          customDataPostLoad.Add(name, saveData);
        }
      }
    }

    public void UnregisterCustomData(string name, bool beforeSceneLoad)
    {
      // Unknown names are ignored.
      if (beforeSceneLoad)
      {
        if (customDataPreLoad.ContainsKey(name))
        {
          customDataPreLoad.Remove(name);
        }
      }
      else
      {
        if (customDataPostLoad.ContainsKey(name))
        {
          customDataPostLoad.Remove(name);
        }
      }
    }

    // --- Save Game ---

    public void Save(int index)
    {
      // Marks the slot cache stale, and increments saveCount before GetSaveData so the new file
      // holds the new count.
      filesChanged = true;
      saveCount++;
      
      // The file name comes from GetFileName, e.g. index 0 gives "savegame0" and -3 gives
      // "savegameAUTO1".
      SaveFile(index, GetSaveData().GetDataFile(GetFileName(index), false).GetXML());
      
      // Only manual slots notify the save menu; autosaves and the retry save don't.
      if (index >= 0)
        Maki.SaveGameMenu.saveMenu.SavedGame();
    }

    /// <summary>
    /// Collects the whole game state into one DataObject, nesting game, player, audio and custom
    /// data under fixed keys that SetLoadData and Loaded read back.
    /// </summary>
    public DataObject GetSaveData()
    {
      DataObject saveObject = new DataObject();

      // The template's %s becomes the save count, e.g. "Save %s" with count 3 gives "Save 3"; a
      // remaining % is later replaced by the slot label in CreateFileInfo.
      string fileInfo = Maki.SaveGameMenu.GetFileInfo().text.Replace("%s", saveCount.ToString());

      if (Maki.SaveGameMenu.saveTime)
        fileInfo = fileInfo.Replace("%t", Maki.Game.GetTimeString());

      TextHelper.ReplaceSpecials(ref fileInfo, Maki.Game.Variables);

      saveObject.Set<int>("saveCount", saveCount);
      // Seconds since the Unix epoch, compared in CreateFileInfo to find the newest save.
      saveObject.Set<int>("savetimestamp", (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
      saveObject.Set<DataObject>("game", Maki.Game.SaveGame());

      // Loaded reads player, scene and camera under the same setting, so both sides must agree.
      if (Maki.SaveGameMenu.savePlayerPosition)
      {
        saveObject.Set<DataObject>("player", Maki.Game.Player.SaveGame());
        saveObject.Set<string>("scenename", SceneManager.GetActiveScene().name);

        Camera cam = Maki.Game.Camera;

        if (Maki.Game.Camera != null)
        {
          saveObject.Set<float>("campos", ArrayHelper.ToArray(cam.transform.position));
          saveObject.Set<float>("camrot", ArrayHelper.ToArray(cam.transform.eulerAngles));

          saveObject.Set<float>("camfov", cam.fieldOfView);
        }
      }

      saveObject.Set<DataObject>("audio", Maki.Audio.SaveGame());
      saveObject.Set<string>("fileInfo", fileInfo);

      // Empty groups are omitted; SetLoadData and Loaded skip a group that is missing.
      if (customDataPreLoad.Count > 0)
      {
        DataObject df = new DataObject();

        foreach(KeyValuePair<string, ISaveData> saveData in customDataPreLoad)
        {
          df.Set<DataObject>(saveData.Key, saveData.Value.SaveGame());
        }

        saveObject.Set<DataObject>("customDataPreLoad", df);
      }

      if (customDataPostLoad.Count > 0)
      {
        DataObject df = new DataObject();

        foreach(KeyValuePair<string, ISaveData> saveData in customDataPostLoad)
        {
          df.Set<DataObject>(saveData.Key, saveData.Value.SaveGame());
        }

        saveObject.Set<DataObject>("customDataPostLoad", df);
      }

      return saveObject;
    }

    // --- Load Game  ---

    public void Load(int index)
    {
      // A missing file makes Load do nothing, so the game isn't cleared.
      if (FileExists(index))
      {
        Maki.Clear(false, false, true);
        Maki.Plugins.OnLoadGame();
        
        DataObject data = LoadFile(index);

        if (data != null)
        {
          lastIndex = index;

          SetLoadData(data);
        }
      }
    }

    public void SetLoadData(DataObject data)
    {
      if (data != null)
      {
        // Defaults from the menu settings; a saved scene name overrides the scene and sets spawnID
        // to -1.
        string levelName = Maki.SaveGameMenu.saveSceneName;
        int spawnID = Maki.SaveGameMenu.saveSpawnID;

        data.Get<int>("saveCount", ref saveCount);

        Maki.Game.LoadGame(data.GetFile("game"));

        if (Maki.SaveGameMenu.savePlayerPosition)
        {
          string sceneName = "";
          data.Get<string>("scenename", ref sceneName);

          if (!string.IsNullOrEmpty(sceneName))
          {
            levelName = sceneName;
            spawnID = -1;
          }
        }
        
        // Pre-load custom data is restored before the scene changer starts.
        DataObject df = data.GetFile("customDataPreLoad");
        
        if (df != null)
        {
          foreach (KeyValuePair<string, ISaveData> saveData in customDataPreLoad)
          {
            saveData.Value.LoadGame(df.GetFile(saveData.Key));
          }
        }
        
        // A new GameObject carries the SceneChanger that loads the scene with the data; the load
        // menu is handed the same changer.
        SceneChanger sceneChanger = new GameObject("_LoadSceneChanger").AddComponent<SceneChanger>();
        
        sceneChanger.LoadSaveGame(levelName, data, spawnID);
        
        Maki.SaveGameMenu.loadMenu.LoadSaveGame(sceneChanger);
      }
    }

    public void Loaded(DataObject data)
    {
      if (data != null)
      {
        // Post-load custom data comes first, then player and camera, music, audio, and finally
        // global machines, which are initialised even when data is null.
        DataObject df = data.GetFile("customDataPostLoad");
        
        if (df != null)
        {
          foreach (KeyValuePair<string, ISaveData> saveData in customDataPostLoad)
          {
            saveData.Value.LoadGame(df.GetFile(saveData.Key));
          }
        }
        
        if (Maki.SaveGameMenu.savePlayerPosition)
        {
          Maki.Game.Player.LoadGame(data.GetFile("player"));
          
          Camera cam = Maki.Game.Camera;

          if (cam != null)
          {
            // A null array leaves the camera's current position or rotation in place.
            float[] pos = null;
            data.Get<float>("campos", out pos);
            
            if (pos != null)
              cam.transform.position = ArrayHelper.GetVector3(pos);
            
            pos = null;
            data.Get<float>("camrot", out pos);
            
            if (pos != null)
              cam.transform.eulerAngles = ArrayHelper.GetVector3(pos);
            
            // s starts as the current field of view and is written back, so it is kept unless Get
            // replaces it.
            float s = cam.fieldOfView;
            data.Get<float>("camfov", ref s);
            cam.fieldOfView = s;
          }
          
          if (Maki.SaveGameMenu.saveMusic)
          {
            // A "musicID" entry restarts channel 0 at the saved time, skipped for a negative id;
            // otherwise a "music" object restores the channels.
            if (data.Contains<int>("musicID"))
            {
              int id = -1;
              data.Get<int>("musicID", ref id);
              
              if (id >= 0)
              {
                float time = 0f;
                data.Get<float>("musictime", ref time);

                Maki.Audio[0].Stop();
                Maki.Audio[0].PlayFromTime(id, 1f, time);
              }
            }
            else if (data.Contains<DataObject>("music"))
            {
              Maki.Audio.LoadChannels(data.GetFile("music"));
            }
          }
        }
        
        Maki.Audio.LoadGame(data.GetFile("audio"));
      }

      Maki.GlobalMachines.InitGlobalMachines();
    }

    // --- Savegame Files ---
    public void FilesChanged()
    {
      filesChanged = true;
    }

    public GUIContent GetFileInfo(int index)
    {    
      // Rebuilds when stale, when a cache is null, or when the requested manual entry is null.
      if ((filesChanged) || ((fileInfos == null) || ((index >= 0)&&(fileInfos[index] == null))) || (autoInfo == null))
        CreateInfos();

      // Autosave indices map to autoInfo[-(index+2)], e.g. -3 gives autoInfo[1].
      if (index <= AUTOSAVE_INDEX)
        return autoInfo[-(index+2)];
      else
        return fileInfos[index];
    }
    
    /// <summary>
    /// Reads every manual and autosave slot through CreateFileInfo, which also tracks the newest
    /// timestamp; a retry save in memory then takes precedence as the one to continue.
    /// </summary>
    public void CreateInfos()
    {      
      latestSaveIndex = -10000;
      latestTimestamp = -1;

      filesChanged = false;
      fileInfos = new GUIContent[Maki.SaveGameMenu.saveSlots];

      for (int i = 0; i < fileInfos.Length; i++)
        fileInfos[i] = CreateFileInfo(i);

      autoInfo = new GUIContent[Maki.SaveGameMenu.autoSaveSlots];

      for (int i = 0; i < autoInfo.Length; i++)
        autoInfo[i] = CreateFileInfo(AUTOSAVE_INDEX-i);

      // the retry save game, if there is one, is the one to continue
      if (retryData != "")
        latestSaveIndex = RETRY_INDEX;
    }

    /// <summary>
    /// Existing files use the menu template with the stored text; timestamps must be strictly
    /// greater to win, so on a tie the slot checked first (manual slots ascending, then autosaves)
    /// stays newest.
    /// </summary>
    public GUIContent CreateFileInfo(int index)
    {      
      GUIContent newInfo;

      if (FileExists(index))
      {
        newInfo = Maki.SaveGameMenu.GetFileInfo();

        DataObject data = LoadFile(index);
        string text = "";
        data.Get<string>("fileInfo", ref text);

        newInfo.text = text;

        int t = 0;
        data.Get<int>("savetimestamp", ref t);

        if (t > latestTimestamp)
        {
          latestSaveIndex = index;
          latestTimestamp = t;
        }
      }
      else
      {
        newInfo = Maki.SaveGameMenu.GetEmptyInfo();
      }

      // Every % becomes the slot label: manual index 0 shows "1", autosave -2 shows
      // GetAutoName(0).
      if (index <= AUTOSAVE_INDEX)
        newInfo.text = newInfo.text.Replace("%", Maki.SaveGameMenu.GetAutoName(-(index+2)));
      else
        newInfo.text = newInfo.text.Replace("%", (index+1).ToString());

      return newInfo;
    }

    public void GetFileList(bool isLoad, bool allAutoSlots, List<ChoiceContent> list, List<int> action, AddCancelButton cancelButton, CustomChoiceSkin fileSkin, CustomChoiceSkin emptySkin)
    {
      // When loading, autosaves are listed first, only existing ones unless allAutoSlots is set;
      // action receives the slot index matching each list entry.
      if (isLoad)
      {
        for(int i=0; i<Maki.SaveGameMenu.autoSaveSlots; i++)
        {
          int id = AUTOSAVE_INDEX-i;

          bool fileExists = FileExists(id);

          if ((allAutoSlots)||(fileExists))
          {
            ChoiceContent cc = new ChoiceContent(GetFileInfo(id), fileExists);

            if (fileExists)
              fileSkin.SetSkin(cc);
            else
              emptySkin.SetSkin(cc);

            list.Add(cc);
            action.Add(id);
          }
        }
      }

      for(int i=0; i<Maki.SaveGameMenu.saveSlots; i++)
      {
        // Save or (Load and FileExists) -> Exists || Load and !FileExists -> Not Exists

        bool fileExists = FileExists(i);

        // Manual slots are always listed, and enabled when saving or when the file exists.
        ChoiceContent cc = new ChoiceContent(GetFileInfo(i), (!isLoad)||(fileExists));

        if (fileExists)
          fileSkin.SetSkin(cc);
        else
          emptySkin.SetSkin(cc);

        list.Add(cc);
        action.Add(i);
      }

      cancelButton.AddButton(null, list, action);
    }
    
    public void GetAutoSaveSlotChoice(List<ChoiceContent> list)
    {
      for(int i=0; i<Maki.SaveGameMenu.autoSaveSlots; i++)
      {
        list.Add(new ChoiceContent(GetFileInfo(AUTOSAVE_INDEX-i)));
      }
    }

    public bool HasContinue()
    {
      if (filesChanged)
        CreateInfos();

      // Because && binds tighter than ||, the retry index returns true without a file check; any
      // other index needs a range match and an existing file.
      return ((latestSaveIndex == RETRY_INDEX)||
        ((latestSaveIndex <= AUTOSAVE_INDEX)||
        ((latestSaveIndex >= 0)&&(latestSaveIndex < Maki.SaveGameMenu.saveSlots))) && 
        FileExists(latestSaveIndex));
    }

    public void Continue()
    {
      // Load itself does nothing when the file is missing; HasContinue tells whether a save is
      // there.
      Load(latestSaveIndex);
    }

    private void SaveFile(int index, string data)
    {
      // API Compression
      if (compressionHandler != null)
        data = compressionHandler.CompressString(data);
      
      // lastIndex is updated even when no file handler is available.
      lastIndex = index;
      
      if (index == RETRY_INDEX)
      {
        retryData = data;
      }
      else if (SaveFileHandler != null)
      {
        SaveFileHandler.SaveFile(index, data);
      }
    }

    private DataObject LoadFile(int index)
    {
      // API Compression
      if (index == RETRY_INDEX)
      {
        if (retryData != "")
        {
          return new XMLParser(compressionHandler!=null? compressionHandler.DecompressString(retryData) : retryData, null).Parse();
        }
        else if (lastIndex > RETRY_INDEX)
        {
          return LoadFile(lastIndex);
        }
      }
      else if ((SaveFileHandler != null)&&(FileExists(index)))
      {
        string data = SaveFileHandler.LoadFile(index);

        if (!string.IsNullOrEmpty(data))
        {
          return new XMLParser(compressionHandler!=null? compressionHandler.DecompressString(data) : data, null).Parse(); 
        }
      }

      return new DataObject();
    }

    public void DeleteFile(int index)
    {
      // Deleting the retry save also resets lastIndex to -2, turning the retry fallback off;
      // CreateInfos then rebuilds the caches immediately.
      if (index == RETRY_INDEX)
      {
        retryData = "";
        lastIndex = -2;
      }
      else if ((SaveFileHandler!=null)&&(FileExists(index)))
      {
        SaveFileHandler.DeleteFile(index);
      }

      CreateInfos();
    }

    /// <summary>
    /// Checks every autosave and manual slot but not the retry save.
    /// </summary>
    public bool FileExists()
    {
      for(int i=0; i<Maki.SaveGameMenu.autoSaveSlots; i++)
      {
        int id = AUTOSAVE_INDEX-i;
        if (FileExists(id)) return true;
      }

      for (int i=0; i<Maki.SaveGameMenu.saveSlots; i++)
      {
        if (FileExists(i)) return true;
      }
      return false;
    }

    public bool FileExists(int index)
    {
      // The retry save counts as present if held in memory, or if lastIndex is a manual slot whose
      // file exists.
      if (index == RETRY_INDEX)
      {
        if (retryData != "")
          return true;
        else if (lastIndex > RETRY_INDEX)
          return FileExists(lastIndex);
      }
      else if (SaveFileHandler!=null)
      {
        return SaveFileHandler.FileExists(index);
      }
      return false;
    }

    public string GetFileName(int index)
    {
      if (index <= AUTOSAVE_INDEX)
        return "savegameAUTO"+-(index+2);
      else
        return "savegame"+index;
    }

    public string GetFileNumberText(int index)
    {
      // Manual slots are shown 1-based, so index 0 gives "1".
      if (index <= AUTOSAVE_INDEX)
        return Maki.SaveGameMenu.GetAutoName(-(index+2));
      else
        return (index+1).ToString();
    }

    public bool RetryAvailable()
    {
      // Only the index is checked here, not whether that slot's file exists.
      return retryData != "" || lastIndex > RETRY_INDEX;
    }
  }
}
