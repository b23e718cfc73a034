/*
 * Plays a looping vibration pattern handed over by the receiver. OnCreate fetches the system
 * Vibrator, OnStartCommand drives it with the "VibrateList" extra, and OnDestroy cancels and
 * disposes it. Returning Sticky asks the system to recreate the service after it is killed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;

namespace Vibration.Background
{
    [Service(Exported = false, Name = "com.garnono.vibration.BackgroundService")]
    public class BackgroundService : Service
    {
        private Vibrator Vibrator { get; set; }
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            Vibrator = (Vibrator)GetSystemService(VibratorService);
            base.OnCreate();
        }

        public override void OnDestroy()
        {
            try
            {
                Vibrator.Cancel();
                Vibrator.Dispose();
            }
            catch { }

            base.OnDestroy();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                //讀取震動模式陣列
                long[] array = intent.GetLongArrayExtra("VibrateList");
                //震動觸發
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // A repeat index of 0 makes the pattern loop from its first entry until
                    // cancelled. Android O and later take it wrapped in a VibrationEffect, and
                    // older versions take the raw array.
                    VibrationEffect effect = VibrationEffect.CreateWaveform(array, 0);
                    Vibrator.Vibrate(effect);
                }
                else
                {
                    Vibrator.Vibrate(array, 0);
                }
            }
            catch { }

            return StartCommandResult.Sticky;
        }
    }
}
