/*
 * Lets the user build a vibration pattern as an ordered list of millisecond durations, one row per
 * step, and save it as a new database record. OnCreate wires the controls and then, if the
 * launching intent carries a serialized VibrateData, prefills a row for each of its durations.
 * Every row is made by CreateView, which takes a key from the rising sourceIndex counter and
 * stores the duration in Durations under that key. Because rows are appended in key order, child i
 * of ScrollView matches the i-th smallest key, which both deletion relabelling and saving depend
 * on. A successful save clears the rows, the dictionary and the counter together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Vibration.Model;
using Xamarin.Essentials;

namespace Vibration
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class CustomActivity : ActivityBase
    {
        /// <summary>
        /// Holds one horizontal row per step, in the same order as the ascending keys of Durations.
        /// </summary>
        LinearLayout ScrollView { get; set; }

        /// <summary>
        /// Row key to duration in milliseconds; only the key order matters, so gaps left by deleted
        /// rows are harmless.
        /// </summary>
        Dictionary<int, long> Durations = new Dictionary<int, long>();

        /// <summary>
        /// Next key handed out by CreateView; it only grows, so keys stay unique and ascending, and
        /// it goes back to 0 only after a successful save.
        /// </summary>
        int sourceIndex = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Xamarin.Essentials needs the activity registered before its APIs are used, so this
            // runs before any view work.
            Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.custom_view);

            InitControls();
            // Must follow InitControls, because it adds rows to ScrollView, which is only assigned
            // there.
            EditRow();
        }

        void InitControls()
        {
            var btnAdd = FindViewById<Button>(Resource.Id.btnAdd);
            // The seekbar's position is the duration used for new rows; if the MaxValue setting
            // does not parse as an int, the layout's own maximum stays.
            var seekbar = FindViewById<SeekBar>(Resource.Id.seekbar);
            // 滑块最大值取自配置 MaxValue（毫秒）
            if (int.TryParse(new SettingDataRepository(this, Database).GetValue("MaxValue"), out var maxValue))
                seekbar.Max = maxValue;
            var btnSave = FindViewById<Button>(Resource.Id.btnSave);
            ScrollView = FindViewById<LinearLayout>(Resource.Id.ScrollView);
            btnSave.Click += (s, ee) =>
            {
                try
                {
                    // With no rows there is nothing to save, so the name dialog is not shown.
                    if (Durations.Count == 0)
                    {
                        Toast.MakeText(this, "请录入时间数据", ToastLength.Long).Show();
                        return;
                    }
                    var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                    builder.SetTitle("请输入样式名称");
                    var dialogView = LayoutInflater.Inflate(Resource.Layout.save_edit_view, null);
                    builder.SetView(dialogView);
                    builder.SetNeutralButton("取消", (a, b) => { });
                    // The negative button acts as the confirm action and the neutral one just
                    // dismisses; the name is read only when confirmed, and an empty name is not
                    // rejected.
                    builder.SetNegativeButton("确定", (a, b) => 
                    {
                        try
                        {
                            var txt_name = dialogView.FindViewById<EditText>(Resource.Id.txt_name);
                            var lists = new List<long>();
                            // Only the durations are saved, in index order (the order shown); the
                            // index keys are dropped.
                            foreach (var dic in Durations.OrderBy(x => x.Key))
                            {
                                lists.Add(dic.Value);
                            }
                            // An Insert result greater than zero counts as success; the new
                            // pattern is stored as not in use.
                            var result = Database.Instance.Insert(new VibrateData
                            {
                                InUsed = false,
                                VibrateName = txt_name.Text,
                                VibrateList = lists.ToArray()
                            }) > 0;
                            if (result)
                            {
                                // The rows, the dictionary and the counter are reset together so
                                // the next pattern starts again at key 0 and position 0; resetting
                                // only some would leave rows and entries out of step.
                                ScrollView.RemoveAllViews();
                                Durations = new Dictionary<int, long>();
                                sourceIndex = 0;
                                Toast.MakeText(this, "保存成功！", ToastLength.Long).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "保存失败，请重试！", ToastLength.Long).Show();
                            }
                        }
                        catch(Exception ex)
                        {
                            Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                        }
                    });
                    builder.Show();
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                }
            };
            btnAdd.Click += (s, ee) =>
            {
                try
                {
                    // The duration is read when the button is pressed, e.g. a seekbar at 250 adds
                    // a row of 250 ms.
                    var progress = seekbar.Progress;
                    var v = CreateView(progress);
                    ScrollView.AddView(v);
                }
                catch(Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                }
            };
        }

        void EditRow()
        {
            try
            {
                // When the extra is missing or empty the screen starts with no rows; otherwise it
                // holds the JSON of an existing pattern to load.
                var data = this.Intent.GetStringExtra("VibrateData");
                if (string.IsNullOrEmpty(data))
                    return;
                var model = JsonConvert.DeserializeObject<VibrateData>(data);
                // Each stored duration becomes a row in list order, so its keys run 0, 1, 2 and so
                // on; any exception here is shown as a toast.
                foreach (var item in model.VibrateList)
                {
                    var view = CreateView(item);
                    ScrollView.AddView(view);
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
            }
        }

        LinearLayout CreateView(long value)
        {
            // The key is captured by this row's delete handler, so the right entry is removed even
            // after other rows go.
            var index = sourceIndex++;
            Durations.Add(index, value);
            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // The same layout parameters, with margins in pixels, are shared by the row and its
            // label.
            lp.SetMargins(64, 0, 64, 0);
            lp.Gravity = GravityFlags.Center;
            LinearLayout layout = new LinearLayout(this)
            {
                LayoutParameters = lp,
                Orientation = Orientation.Horizontal
            };
            var txt = new TextView(this)
            {
                LayoutParameters = lp,
                TextAlignment = TextAlignment.Center
            };
            // The label follows the row's position, as the saved pattern does: even positions are
            // pause steps and odd ones vibrate steps, so rows 0, 1, 2 read pause, vibrate, pause.
            var text = StepLabel(Durations.Count - 1, value);
            txt.SetText(text, TextView.BufferType.Normal);
            layout.AddView(txt);
            var btn = new Button(this);
            btn.SetBackgroundResource(Resource.Drawable.bg_btn);
            btn.SetTextColor(Color.White);

            btn.SetWidth(100);
            btn.SetText("删除", TextView.BufferType.Normal);
            btn.Click += (s, ee) =>
            {
                try
                {
                    var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                    builder.SetTitle("确定删除该项？");
                    builder.SetNeutralButton("取消", (a, b) => { });
                    builder.SetNegativeButton("确定", (a, b) => 
                    {
                        // Removing both the entry and the row keeps the saved list matching what
                        // is shown; the rows below move up one position, so each is labelled again.
                        Durations.Remove(index);
                        ScrollView.RemoveView(layout);
                        // Relabels by position after the removal, e.g. with keys 0, 1, 2, 3 and
                        // key 1 deleted, keys 0, 2, 3 become positions 0, 1, 2 and read pause,
                        // vibrate, pause.
                        var position = 0;
                        foreach (var dic in Durations.OrderBy(x => x.Key))
                        {
                            // Relies on ScrollView holding only these rows, each with its label as
                            // first child.
                            var label = (TextView)((LinearLayout)ScrollView.GetChildAt(position)).GetChildAt(0);
                            label.SetText(StepLabel(position++, dic.Value), TextView.BufferType.Normal);
                        }
                    });
                    builder.Show();
                }
                catch(Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                }
            };
            layout.AddView(btn);
            return layout;
        }

        /// <summary>
        /// 步骤标签：偶数位置为间隔，奇数位置为震动
        /// </summary>
        static string StepLabel(int position, long value) => $"{(position % 2 == 0 ? "间隔" : "震动")}：{value}ms";

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Passes permission results to Xamarin.Essentials so its pending permission requests
            // can complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
