/*
 * A base activity that keeps the screen on and, in OnCreate, opens the app database and builds the
 * vibration repository on top of it, so derived activities get both ready to use. OnDestroy closes
 * and releases the database connection, ignoring any error.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Vibration
{
    public class ActivityBase : AppCompatActivity
    {
        //
        // 摘要:
        //     等待控制器
        protected VibrateDataRepository VibrateRepository { get; private set; }

        /// <summary>
        /// 应用数据库
        /// </summary>
        /// <value>The database.</value>
        protected Database Database { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            Database = new Database(this);

            // The repository reads patterns from the database as it is built, so Database has to
            // be assigned first.
            VibrateRepository = new VibrateDataRepository(this, Database);
        }

        protected override void OnDestroy()
        {
            try
            {
                Database.Instance.Close();
                Database.Instance.Dispose();
            }
            catch { }

            base.OnDestroy();
        }
    }
}
