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
            Assert.NotSame(data, read);
            Assert.Equal("Indonesian", read.activeLanguage);
            Assert.Equal(0.3f, read.masterSoundVolume);
            Assert.Equal(0.6f, read.masterMusicVolume);
            Assert.Equal(2, read.resolutionIndex);
            Assert.Equal(Application.version, read.version);
        }
    }
}
