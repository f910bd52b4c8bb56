/*
 * Round-trips Settings through its file. A random name under the temp folder means no file exists
 * at first, so Load gives defaults but remembers the path for Save, and a second Load reads back
 * what Save wrote.
 */
using System.IO;
using SmartAudio.Core.Client;
using Xunit;

namespace SmartAudio.Core.Lite.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LoadGivesDefaultsWhenThereIsNoFileAndReadsBackWhatSaveWrote()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Settings settings = Settings.Load(path);
            Assert.False(settings.RunInSystemTray);

            settings.RunInSystemTray = true;
            settings.Save();

            Assert.True(Settings.Load(path).RunInSystemTray);
        }
    }
}
