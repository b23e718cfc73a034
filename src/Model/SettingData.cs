/*
 * Defines a SQLite row holding a named setting value under an auto-incremented key.
 */
using SQLite;

namespace Vibration.Model
{
    public sealed class SettingData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? SettingId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
    }
}
