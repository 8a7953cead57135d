/*
 * Checks the save manager on disk inside the test process. Each test points
 * Application.persistentDataPath at a new folder before InitNewInstance. One test saves main data
 * and reads it back through a second instance; the other writes three slot files as JSON and
 * deletes one of them by its key.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainDataTests
    {
        [Fact]
        public void MainDataWrittenToPersistentPathIsReadBackByANewInstance()
        {
            Application.persistentDataPath = GameRun.NewDataDir();
            AsftuSaveManager.InitNewInstance();
            var data = AsftuSaveManager.Instance.mainData;
            data.activeLanguage = "Indonesian";
            data.masterSoundVolume = 0.3f;
            data.masterMusicVolume = 0.6f;
            data.resolutionIndex = 2;
            AsftuSaveManager.Instance.SaveMainData();

            AsftuSaveManager.InitNewInstance();
            var read = AsftuSaveManager.Instance.mainData;
            // NotSame shows that the values came back through the saved data rather than as the
            // same object.
            Assert.NotSame(data, read);
            Assert.Equal("Indonesian", read.activeLanguage);
            Assert.Equal(0.3f, read.masterSoundVolume);
            Assert.Equal(0.6f, read.masterMusicVolume);
            Assert.Equal(2, read.resolutionIndex);
            // The version is stored from Application.version, which the test never sets.
            Assert.Equal(Application.version, read.version);
        }

        [Fact]
        public void DeletingASaveByKeyEmptiesItsSlotAndLeavesTheOthersInPlace()
        {
            string dir = GameRun.NewDataDir();
            foreach (int slot in new[] { 1, 2, 8 })
                File.WriteAllText(Path.Combine(dir, $"Slot{slot}.sav"), JsonUtility.ToJson(new FungusSaveData("save_data" + slot)));
            Application.persistentDataPath = dir;
            AsftuSaveManager.InitNewInstance();
            AsftuSaveManager.Instance.DeleteFungusSaveData("save_data1");
            Assert.False(AsftuSaveManager.Instance.SaveDataExist(1));
            Assert.Equal("save_data2", AsftuSaveManager.Instance.GetFungusSaveDataFromSlot(2).Key);
            Assert.Equal("save_data8", AsftuSaveManager.Instance.GetFungusSaveDataFromSlot(8).Key);
        }
    }
}
