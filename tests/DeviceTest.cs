using System;
using System.IO;
using System.Linq;
using Android;
using Android.Widget;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vibration.Tests
{
    /// <summary>
    /// Each test starts a fresh device, with LocalApplicationData (where Database keeps its file)
    /// in a new temporary folder.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        protected DeviceTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Device.Reset();
        }

        /// <summary>The texts of the rows on screen (the text views that are not buttons).</summary>
        protected static string[] Rows() =>
            Device.Views().OfType<TextView>().Where(x => !(x is Button) && !(x is EditText)).Select(x => x.Text).ToArray();

        public void Dispose() => Directory.Delete(folder, true);
    }
}
