/*
 * Listens for broadcasts and, when the screen turns off, reads the vibration pattern currently
 * marked in use and starts BackgroundService with it as the "VibrateList" long-array extra. If the
 * lookup throws or finds no pattern, or the pattern is empty, no service is started, and any
 * exception while handling is swallowed.
 */
using Android.Content;
using System;
using System.Linq;
using Vibration.Model;

namespace Vibration.Background
{
    [BroadcastReceiver]
    public class BackgroundReceiver : BroadcastReceiver
    {
        private long[] VibrateList(Context context)
        {
            try
            {
                using (var database = new Database(context))
                {
                    // Takes the first row flagged InUsed; with no such row, data is null and null
                    // is returned.
                    var data = database.Instance.Table<VibrateData>().FirstOrDefault(x => x.InUsed);
                    return data?.VibrateList;
                }
            }
            catch { return null; }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                //關螢幕
                if (intent.Action.Equals(Intent.ActionScreenOff))
                {
                    using (var service = new Intent(context, typeof(BackgroundService)))
                    {
                        //取的使用的震動模式
                        var list = VibrateList(context);
                        if (list == null || list.Length == 0) return;

                        service.PutExtra("VibrateList", list);
                        context.StartService(service);
                    }
                }
            }
            catch { }
        }
    }
}
