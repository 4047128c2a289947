// Android stand-in: Android.Resource (framework resource ids, the real numbers) and Android.Manifest.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Attribute
        {
            public const int ActionBarSize = 16843499;
            public const int SelectableItemBackground = 16843534;
        }

        public sealed class Color
        {
            public const int White = 17170443;
            public const int Black = 17170444;
            public const int Transparent = 17170445;
            public const int HoloRedDark = 17170455;
        }

        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int List = 16908298;
            public const int Message = 16908299;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SelectDialogItem = 17367057;
        }

        public sealed class String
        {
            public const int Cancel = 17039360;
            public const int No = 17039369;
            public const int Ok = 17039370;
            public const int Yes = 17039379;
        }
    }

    public sealed partial class Manifest
    {
        public sealed class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string Internet = "android.permission.INTERNET";
        }
    }
}
