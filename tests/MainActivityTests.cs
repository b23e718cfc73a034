/*
 * Drives the app's main launcher activity through the simulated Device: each test taps labelled
 * buttons, then checks the rows on screen, the toasts, the vibrator's pattern or what Database
 * stored. The constructor finds the launcher by its ActivityAttribute and starts it after the base
 * class has reset the device and moved the data folder, so every test begins from the default
 * patterns with the first one in use. Stored reads the table back through a separate Database to
 * check what was saved.
 */
using System.Linq;
using System.Reflection;
using Android;
using Android.App;
using Android.Widget;
using Vibration.Model;
using Xunit;

namespace Vibration.Tests
{
    public class MainActivityTests : DeviceTest
    {
        public MainActivityTests()
        {
            // Single throws unless exactly one type in the app's assembly is marked as
            // MainLauncher.
            var launcher = typeof(Database).Assembly.GetTypes().Single(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(launcher);
        }

        /// <summary>
        /// Opens its own Database and disposes it after reading, so each call sees whatever the
        /// activity has written so far.
        /// </summary>
        static VibrateData[] Stored()
        {
            using var database = new Database(Application.Context);
            return database.Instance.Table<VibrateData>().ToArray();
        }

        [Fact]
        public void ListsThePatternsWithTheOneInUse()
        {
            Assert.Equal(new[] { "默认1：100,100（使用中）", "默认2：50,100", "默认3：50,200", "大小姐模式：1000,5000" }, Rows());
        }

        [Fact]
        public void UseMovesTheMark()
        {
            // The number picks the row whose button is tapped; 2 is the second row, so 默认2 becomes
            // the pattern in use.
            Device.Tap("使用", 2);
            Assert.Equal(new[] { "默认2" }, Stored().Where(x => x.InUsed).Select(x => x.VibrateName));
            Assert.Equal(new[] { "默认1：100,100", "默认2：50,100（使用中）" }, Rows().Take(2));
            Assert.Contains("默认1", Device.Toasts.Single());
        }

        [Fact]
        public void StartPlaysThePatternInUseAndStopEndsIt()
        {
            Device.Tap("开始");
            Assert.Equal(new long[] { 100, 100 }, Device.Vibrator.Pattern);
            Device.Tap("停止");
            Assert.Null(Device.Vibrator.Pattern);
        }

        [Fact]
        public void StartWithoutVibratorSaysSo()
        {
            Device.Vibrator.HasVibrator = false;
            Device.Tap("开始");
            Assert.Equal(new[] { "该设备不支持震动" }, Device.Toasts);
            Assert.Empty(Device.Services);
        }

        [Fact]
        public void StartWithNoPatternInUseSaysWhy()
        {
            // Deleting the first row removes the pattern in use, so afterwards 开始 has no pattern
            // to play and only shows a toast.
            Device.Tap("删除", 1);
            Device.Tap("确定");
            Device.Tap("开始");
            Assert.Null(Device.Vibrator.Pattern);
            Assert.Single(Device.Toasts);
        }

        [Fact]
        public void DeleteAfterConfirmRemovesThePattern()
        {
            Device.Tap("删除", 3);
            Device.Tap("确定");
            Assert.DoesNotContain(Stored(), x => x.VibrateName == "默认3");
            Assert.Equal(3, Rows().Length);
        }

        [Fact]
        public void EditOpensThePatternsSteps()
        {
            Device.Tap("编辑", 4);
            Assert.IsType<CustomActivity>(Device.Top);
            Assert.Equal(new[] { "间隔：1000ms", "震动：5000ms" }, Rows());
        }

        [Fact]
        public void PatternSavedInCustomIsListedAfterBack()
        {
            Device.Tap("自定义");
            Device.Tap("添加");
            Device.Tap("保存");
            // The dialog opened by 保存 has a single text field, and the name set here is the one
            // the list shows after 确定.
            Device.Views().OfType<EditText>().Single().Text = "新样式";
            Device.Tap("确定");
            // Finishing the custom activity returns to the main list, which must show the newly
            // saved pattern as its last row.
            Device.Top.Finish();
            Assert.Equal("新样式：0", Rows().Last());
        }
    }
}
