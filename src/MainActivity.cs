/*
 * Lists the stored vibration patterns as rows with use, edit and delete buttons, and ties the
 * start, stop and custom buttons to the repository of the base activity. OnCreate inflates the
 * layout and wires the fixed buttons once. OnResume refreshes the repository and rebuilds the
 * rows, and every row action that changes data calls ShowRows again. Editing hands the row to
 * CustomActivity as JSON in the VibrateData extra, and using a row saves a copy marked in use.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using Vibration.Model;

namespace Vibration
{
    /// <summary>
    /// The start: lists the patterns, and starts and stops the background vibration.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true)]
    public class MainActivity : ActivityBase
    {
        LinearLayout List { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_main);
            List = FindViewById<LinearLayout>(Resource.Id.list);
            FindViewById<Button>(Resource.Id.btnStart).Click += (s, ee) =>
            {
                // Without a vibrator only the toast appears and nothing starts.
                if (!VibrateRepository.HasVibrator)
                {
                    Toast.MakeText(this, "该设备不支持震动", ToastLength.Long).Show();
                    return;
                }
                VibrateRepository.Vibrate();
            };
            FindViewById<Button>(Resource.Id.btnStop).Click += (s, ee) => VibrateRepository.Cancel();
            FindViewById<Button>(Resource.Id.btnCustom).Click += (s, ee) => StartActivity(typeof(CustomActivity));
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Reloads on each return, so a pattern saved in CustomActivity is listed.
            VibrateRepository.Refresh();
            ShowRows();
        }

        /// <summary>
        /// 显示模式列表
        /// </summary>
        void ShowRows()
        {
            // Cleared first, since ShowRows runs on every resume and after each change, and would
            // otherwise add the rows again.
            List.RemoveAllViews();
            foreach (var item in VibrateRepository.VibrateDatas)
            {
                var layout = new LinearLayout(this) { Orientation = Orientation.Horizontal };
                var txt = new TextView(this);
                // For a row named 默认1 with array 100,100 that is in use, the text reads
                // 默认1：100,100 followed by the in-use suffix.
                txt.SetText($"{item.VibrateName}：{item.VibrateArray}{(item.InUsed ? "（使用中）" : "")}", TextView.BufferType.Normal);
                layout.AddView(txt);
                layout.AddView(CreateButton("使用", () => Use(item)));
                layout.AddView(CreateButton("编辑", () =>
                {
                    var intent = new Intent(this, typeof(CustomActivity));
                    intent.PutExtra("VibrateData", JsonConvert.SerializeObject(item));
                    StartActivity(intent);
                }));
                layout.AddView(CreateButton("删除", () =>
                {
                    var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                    builder.SetTitle("确定删除该项？");
                    builder.SetNeutralButton("取消", (a, b) => { });
                    // Runs later, when the dialog's button is clicked and CreateButton's try block
                    // has already returned, so an exception here is not shown as a toast.
                    builder.SetNegativeButton("确定", (a, b) =>
                    {
                        VibrateRepository.Remove(item.VibrateId.Value);
                        ShowRows();
                    });
                    builder.Show();
                }));
                List.AddView(layout);
            }
        }

        /// <summary>
        /// 使用该模式
        /// </summary>
        void Use(VibrateData item)
        {
            // Save clears the old mark through the cached list, so the list's own item is left
            // as it is and a copy is saved.
            var copy = JsonConvert.DeserializeObject<VibrateData>(JsonConvert.SerializeObject(item));
            copy.InUsed = true;
            // recover receives the name of the pattern that held the mark before. The toast shows
            // only when Save returns true, while the rows are rebuilt either way.
            if (VibrateRepository.Save(copy, out var recover))
                Toast.MakeText(this, $"已使用{copy.VibrateName}，替换{recover}", ToastLength.Short).Show();
            ShowRows();
        }

        Button CreateButton(string text, Action action)
        {
            var btn = new Button(this);
            btn.SetBackgroundResource(Resource.Drawable.bg_btn);
            btn.SetTextColor(Color.White);
            btn.SetText(text, TextView.BufferType.Normal);
            btn.Click += (s, ee) =>
            {
                // Any exception from a row's action becomes a short toast with its message instead
                // of leaving the click handler.
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                }
            };
            return btn;
        }
    }
}
