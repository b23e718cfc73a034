/*
 * Stores one vibration pattern as a SQLite row. The durations are saved as a comma-separated
 * string and exposed as a long array through VibrateList, which is not mapped to a column.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Text;

namespace Vibration.Model
{
    public class VibrateData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? VibrateId { get; set; }               //震動模式ID
        public string VibrateName { get; set; }           //震動模式名稱
        public string VibrateArray { get; set; }          //震動模式陣列字串
        [Ignore]
        public long[] VibrateList
        {
            get
            {
                if (string.IsNullOrEmpty(VibrateArray))
                    return new long[] { };

                var list = new List<long>();
                // Entries that fail to parse are dropped, so "100,x,200" yields {100, 200}.
                foreach (var item in VibrateArray.Split(",", StringSplitOptions.None))
                    if (long.TryParse(item, out var value))
                        list.Add(value);

                return list.ToArray();
            }
            set
            {
                var builder = new StringBuilder();
                foreach (var item in value)
                    builder.Append($"{item},");
                // Removes the trailing comma, so {100, 200} becomes "100,200". An empty array
                // gives an empty string.
                if (builder.Length > 0)
                    builder.Remove(builder.Length - 1, 1);
                VibrateArray = builder.ToString();
            }
        }
        public bool InUsed { get; set; } = false;       //目前使用哪個震動模式 Bool
        public DateTime BuildTime { get; set; } = DateTime.Now;  //建立時間
    }
}
