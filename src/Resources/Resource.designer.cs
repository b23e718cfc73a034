namespace Vibration
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int bg_btn = 0x7f020000;
        }

        public partial class Id
        {
            public const int btnAdd = 0x7f050000;
            public const int btnSave = 0x7f050001;
            public const int seekbar = 0x7f050002;
            public const int ScrollView = 0x7f050003;
            public const int txt_name = 0x7f050004;
            public const int btnStart = 0x7f050005;
            public const int btnStop = 0x7f050006;
            public const int btnCustom = 0x7f050007;
            public const int list = 0x7f050008;
        }

        public partial class Layout
        {
            public const int custom_view = 0x7f030000;
            public const int save_edit_view = 0x7f030001;
            public const int activity_main = 0x7f030002;
        }
    }
}
