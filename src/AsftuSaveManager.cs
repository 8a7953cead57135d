/*
 * Keeps the game's save data on disk and in memory through one lazily created shared instance.
 * Creating the instance sets the file paths under the persistent data path, reads the binary
 * main-data file and then reads every slot's JSON file into a fixed list of nine entries, where
 * null means the slot is empty. SaveSlot copies the Fungus save history into a keyed entry, stores
 * it in that list and writes it to the slot's file. LoadSlot passes the same key to Fungus's
 * SaveManager. The main data is written separately, with BinaryFormatter, through SaveMainData.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Fungus;
using UnityEngine;

public class AsftuSaveManager
{
	/// <summary>
	/// The slot list holds exactly this many entries, indices 0 to 8; any other index throws from
	/// the list indexer.
	/// </summary>
	public const int MAX_SAVE_SLOT = 9;
	public const int AUTO_SAVE_SLOT_INDEX = 0;

	private static AsftuSaveManager instance = null;
	public static AsftuSaveManager Instance
	{
		get
		{
			// The first access builds and loads the instance; InitNewInstance can also be called
			// directly to replace it and reload everything from disk.
			if(instance == null)
			{
				InitNewInstance();
			}
			return instance;
		}
	}
	
	public static void InitNewInstance()
	{
		instance = new AsftuSaveManager();
		// Init must run first, because loading reads mainFilePath and prefixSlotPath, which Init
		// sets.
		instance.Init();
		instance.LoadMainData();
	}
	public AsftuSaveData mainData;

	private bool hasInitialized = false;
	/// <summary>
	/// Pre-filled with nine nulls so that slots can be assigned by index; SaveDataExist treats a
	/// null entry as an empty slot.
	/// </summary>
	private List<FungusSaveData> fungusSaveDataList = new List<FungusSaveData>(new FungusSaveData[MAX_SAVE_SLOT]);

	private string mainFilePath;
	private string prefixSlotPath;

	public bool dataLoaded = false;

	string mountName = "She";
	string sheSaveDataName = "MainData";
	string slotName = "Slot";
	string fileExtension = ".sav";

	private const int saveDataVersion = 1;
	private const int saveDataSize = 32768;

	static void OnSavePointAdded(string savePointKey, string savePointDescription)
	{

	}

	private void Init()
	{
		// Stops a repeated call on the same instance from subscribing OnSavePointAdded to
		// SaveManagerSignals a second time.
		if (hasInitialized)
		{
			return;
		}

		string persistentPath = Application.persistentDataPath;

		// With persistent path P, the main file is P/MainData.sav, and slot 3 becomes P/Slot plus
		// "3" plus ".sav", which is P/Slot3.sav.
		mainFilePath = AddFileExtension(Path.Combine(persistentPath, sheSaveDataName));
		prefixSlotPath = Path.Combine(persistentPath, slotName);

		if (!Directory.Exists(persistentPath))
		{
			Directory.CreateDirectory(persistentPath);
		}

		hasInitialized = true;
		SaveManagerSignals.OnSavePointAdded += OnSavePointAdded;
	}

	int counter = 0;

	public void SaveMainData()
	{
		mainData.version = Application.version;
		BinaryFormatter formatter = new BinaryFormatter();
		// File.Create overwrites any existing main file, after the running app version has been
		// stamped into the data.
		FileStream stream = File.Create(mainFilePath);
		formatter.Serialize(stream, mainData);
		stream.Close();
	}

	public void SaveSlot (int index) {
		SaveManager mgr = FungusManager.Instance.SaveManager;
		Debug.Log("SAVE  " + index);
		// Without a Fungus save point, nothing changes in memory or on disk.
		if (mgr.CheckIfThereIsSavePoint())
		{
			SaveHistory saveHistory = mgr.GetSaveHistory();

			string json = JsonUtility.ToJson(saveHistory, false);

			if (!string.IsNullOrEmpty(json))
			{
				// The key "save_data" plus the index is the same string that LoadSlot passes to
				// Fungus and that GetFungusSaveDataWithKey matches.
				FungusSaveData data = new FungusSaveData("save_data" + index);
				data.saveHistory = SaveHistory.Duplicate(saveHistory);
				fungusSaveDataList[index] = data;

				SaveSlotToDisk(index);
			}
		}
	}

	//Save the save slot data from save slot list to file.
	public void SaveSlotToDisk(int index)
	{
		string path = AddFileExtension(prefixSlotPath + index);

		string json = JsonUtility.ToJson(fungusSaveDataList[index]);

		StreamWriter writer = new StreamWriter(path);
		writer.Write(json);
		writer.Close();
	}

	public void DeleteSlot(int index)
	{
		//remove data from save data list
		fungusSaveDataList[index] = null;

		//delete from file
		string path = AddFileExtension(prefixSlotPath + index);
		// File.Delete does not throw when the file is already absent.
		File.Delete(path);
	}

	public void LoadMainData()
	{
		if (File.Exists(mainFilePath))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			FileStream stream = File.Open(mainFilePath, FileMode.Open);

			// A corrupt or unreadable file leaves mainData unchanged, which is null on a new
			// instance, so the default below takes over.
			try
			{
				mainData = (AsftuSaveData)formatter.Deserialize(stream);
			}
			catch
			{
				// Not need to mention anything
			}

			stream.Close();
		}

		if (mainData == null)
		{
			mainData = new AsftuSaveData();
		}

		// Slots are always reloaded after the main data, so the list matches the files on disk.
		LoadInternalSlots();
	}

	private void LoadInternalSlots()
	{
		for (int i = 0; i < MAX_SAVE_SLOT; i++)
		{
			LoadInternalSlot(i);
		}
	}

	private void LoadInternalSlot(int index) {
		string path = AddFileExtension(prefixSlotPath + index);

		FungusSaveData data = null;

		if (File.Exists(path))
		{
			// A read failure or bad JSON leaves data null, so the slot counts as empty.
			try
			{
				StreamReader reader = new StreamReader(path);
				string json = reader.ReadToEnd();
				reader.Close();

				data = JsonUtility.FromJson<FungusSaveData>(json);
			}
			catch
			{
				// Not need to mention anything
			}
		}

		//save the loaded data to the save slot list
		fungusSaveDataList[index] = data;
	}

	public void LoadSlot(int index) {
		SaveManager mgr = FungusManager.Instance.SaveManager;

		// Only the key string is used here; the in-memory slot list is not consulted.
		mgr.Load("save_data" + index);
	}

	public bool SaveDataExist(int slot)
	{
		return fungusSaveDataList[slot] != null;
	}

	public FungusSaveData GetFungusSaveDataFromSlot(int index)
	{
		return fungusSaveDataList[index];
	}

	public FungusSaveData GetFungusSaveDataWithKey(string key)
	{
		FungusSaveData tmp;
		// Scans from the last slot down, so if two slots share a key the higher index wins;
		// returns null when none match.
		for (int i = fungusSaveDataList.Count - 1; i >= 0; i--)
		{
			tmp = fungusSaveDataList[i];
			if(tmp != null)
			{
				if (tmp.Key == key)
				{
					return tmp;
				}
			}
		}
		return null;
	}

	public void DeleteFungusSaveData(string key)
	{
		FungusSaveData tmp;
		// Clears only the first match from the end, and only in memory; the slot file stays, and
		// the next load restores it.
		for (int i = fungusSaveDataList.Count - 1; i >= 0; i--)
		{
			tmp = fungusSaveDataList[i];
			if (tmp != null && tmp.Key == key)
			{
				fungusSaveDataList[i] = null;
				return;
			}
		}
	}

	private string AddFileExtension(string path)
	{
		return path + fileExtension;
	}
}
