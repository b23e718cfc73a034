using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using Vibration.Background;
using Vibration.Model;
using Xunit;

namespace Vibration.Tests
{
    public class AppTests : DeviceTest
    {
        [Fact]
        public void FirstRunFillsDefaultsOnce()
        {
            // The first instance is opened and disposed so the second opens tables already filled,
            // checking that defaults are inserted only once: four rows, not eight.
            new Database(Application.Context).Dispose();
            using var database = new Database(Application.Context);

            var rows = database.Instance.Table<VibrateData>().ToList();
            Assert.Equal(new[] { "默认1", "默认2", "默认3", "大小姐模式" }, rows.Select(x => x.VibrateName));
            Assert.Equal(new[] { "默认1" }, rows.Where(x => x.InUsed).Select(x => x.VibrateName));
            var settings = database.Instance.Table<SettingData>().ToDictionary(x => x.SettingName, x => x.SettingValue);
            Assert.Equal("60000", settings["MaxValue"]);
            Assert.Equal("1.1", settings["LastVersion"]);
        }

        [Fact]
        public void VibrateListRoundTripsAndDropsBadEntries()
        {
            var data = new VibrateData { VibrateList = new long[] { 0, 500, 200 } };
            Assert.Equal("0,500,200", data.VibrateArray);
            Assert.Equal(new long[] { 0, 500, 200 }, data.VibrateList);
            // The entry x does not parse and is dropped, leaving 100 and 200.
            Assert.Equal(new long[] { 100, 200 }, new VibrateData { VibrateArray = "100,x,200" }.VibrateList);
        }

        [Fact]
        public void CustomActivityAddsDeletesAndSavesStepsInShownOrder()
        {
            Application.Context.StartActivity(typeof(CustomActivity));
            var seekbar = Device.Top.FindViewById<SeekBar>(Resource.Id.seekbar);
            // Labels alternate by position, starting with an interval: 1500 interval, 2000
            // vibration, 3000 interval.
            foreach (var value in new[] { 1500, 2000, 3000 })
            {
                seekbar.Progress = value;
                Device.Tap("添加");
            }
            Assert.Equal(new[] { "间隔：1500ms", "震动：2000ms", "间隔：3000ms" }, Rows());

            // Deletes the second row, 2000. Labels are recomputed by position, so 3000 moves up
            // and becomes a vibration step.
            Device.Tap("删除", 2);
            Assert.Equal("确定删除该项？", Device.Dialog.Title);
            Device.Tap("确定");
            Assert.Equal(new[] { "间隔：1500ms", "震动：3000ms" }, Rows());
            seekbar.Progress = 4000;
            Device.Tap("添加");
            Assert.Equal(new[] { "间隔：1500ms", "震动：3000ms", "间隔：4000ms" }, Rows());

            // Saving opens a dialog whose only EditText takes the name. Confirming stores the
            // steps in shown order, empties the list and raises the toast.
            Device.Tap("保存");
            Device.Views().OfType<EditText>().Single().Text = "新样式";
            Device.Tap("确定");
            Assert.Empty(Rows());
            Assert.Contains("保存成功！", Device.Toasts);
            using var database = new Database(Application.Context);
            Assert.Equal("1500,3000,4000", database.Instance.Table<VibrateData>().First(x => x.VibrateName == "新样式").VibrateArray);
        }

        [Fact]
        public void CustomActivityRefusesToSaveNoSteps()
        {
            Application.Context.StartActivity(typeof(CustomActivity));
            Device.Tap("保存");
            // With no steps, Save shows no naming dialog, only a toast.
            Assert.Null(Device.Dialog);
            Assert.Equal(new[] { "请录入时间数据" }, Device.Toasts);
        }

        [Fact]
        public void CustomActivityShowsThePatternItIsGiven()
        {
            var intent = new Intent(Application.Context, typeof(CustomActivity));
            // The same JSON extra that MainActivity passes when a row's edit button is tapped.
            intent.PutExtra("VibrateData", JsonConvert.SerializeObject(new VibrateData { VibrateList = new long[] { 50, 200 } }));
            Application.Context.StartActivity(intent);
            Assert.Equal(new[] { "间隔：50ms", "震动：200ms" }, Rows());
        }

        [Fact]
        public void RepositoryPlaysTheInUsePatternAndRestartsItOnScreenOff()
        {
            using var database = new Database(Application.Context);
            var repository = new VibrateDataRepository(Application.Context, database);
            // Starting vibration runs BackgroundService, which plays the pattern marked in use,
            // 默认1 with 100,100, repeating from index 0.
            repository.Vibrate();
            Assert.IsType<BackgroundService>(Device.Services.Values.Single());
            Assert.Equal(new long[] { 100, 100 }, Device.Vibrator.Pattern);
            Assert.Equal(0, Device.Vibrator.Repeat);

            // The receiver reads the pattern in use from the database, not from the repository.
            database.Instance.Execute("UPDATE VibrateData SET InUsed = (VibrateName = ?)", "默认3");
            Application.Context.SendBroadcast(new Intent(Intent.ActionScreenOff));
            Assert.Equal(new long[] { 50, 200 }, Device.Vibrator.Pattern);

            // Cancel stops the vibrator, unregisters the screen-off receiver and stops the
            // service.
            repository.Cancel();
            Assert.Null(Device.Vibrator.Pattern);
            Assert.Empty(Device.Receivers);
            Assert.Empty(Device.Services);
        }

        [Fact]
        public void RepositorySaveMovesTheMarkAndRemoveDeletes()
        {
            using var database = new Database(Application.Context);
            var repository = new VibrateDataRepository(Application.Context, database);
            // The copy is made through JSON, as MainActivity.Use does, so the cached row is left
            // unchanged.
            var copy = JsonConvert.DeserializeObject<VibrateData>(JsonConvert.SerializeObject(repository.VibrateDatas[1]));
            copy.InUsed = true;

            // recover names the row that held the mark before.
            Assert.True(repository.Save(copy, out var recover));
            Assert.Equal("默认1", recover);
            Assert.Equal(new[] { "默认2" }, repository.VibrateDatas.Where(x => x.InUsed).Select(x => x.VibrateName));

            // Saving a pattern that is not marked leaves the mark where it is.
            var renamed = JsonConvert.DeserializeObject<VibrateData>(JsonConvert.SerializeObject(repository.VibrateDatas[2]));
            renamed.VibrateName = "默认3改";
            Assert.True(repository.Save(renamed, out recover));
            // recover is empty when the mark did not move.
            Assert.Equal(string.Empty, recover);
            Assert.Equal(new[] { "默认2" }, repository.VibrateDatas.Where(x => x.InUsed).Select(x => x.VibrateName));

            Assert.True(repository.Remove(copy.VibrateId.Value));
            Assert.DoesNotContain(repository.VibrateDatas, x => x.VibrateId == copy.VibrateId);
            Assert.False(repository.Remove(999));
        }

        [Fact]
        public void ServiceBelowApi26VibratesThroughThePatternCall()
        {
            // Level N (24) is below O (26); there the service plays through Vibrate(long[], int),
            // so the vibrator records no effect.
            Build.VERSION.SdkInt = BuildVersionCodes.N;
            var intent = new Intent(Application.Context, typeof(BackgroundService));
            intent.PutExtra("VibrateList", new long[] { 50, 100 });
            Application.Context.StartService(intent);
            Assert.Equal(new long[] { 50, 100 }, Device.Vibrator.Pattern);
            Assert.Equal(0, Device.Vibrator.Repeat);
            Assert.Null(Device.Vibrator.Effect);
        }

        [Fact]
        public void SettingsInsertUpdateAndRemove()
        {
            using var database = new Database(Application.Context);
            var repository = new SettingDataRepository(Application.Context, database);
            Assert.Equal("60000", repository.GetValue("MaxValue"));
            // A missing setting gives null.
            Assert.Null(repository.GetValue("Theme"));

            var setting = new SettingData { SettingName = "Theme", SettingValue = "dark" };
            Assert.True(repository.Save(setting));
            setting.SettingValue = "light";
            // Saving the same object again updates its row instead of adding one, which the Single
            // check below confirms.
            Assert.True(repository.Save(setting));
            Assert.Equal("light", repository.GetValue("Theme"));
            Assert.Single(database.Instance.Table<SettingData>().Where(x => x.SettingName == "Theme"));
            Assert.False(repository.Remove(999));
        }

        [Fact]
        public void PreferencesAndPackageVersion()
        {
            var application = (Application)Application.Context;
            application.SavePreference("Key", "Value");
            Assert.Equal("Value", application.GetPreference("Key"));
            // A missing preference gives an empty string, not null as settings do.
            Assert.Equal(string.Empty, application.GetPreference("Missing"));
            // The version comes from the manifest's versionName through the package manager.
            Assert.Equal("1.1", Application.Context.GetPackageVersion());
        }
    }
}
