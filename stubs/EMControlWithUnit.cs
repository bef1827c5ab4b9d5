// Stand-in for the vendor's EMControlWithUnit assembly: the unit types and the unit settings
// that the helper reads.
namespace EMControlWithUnit
{
    public enum UnitType { Height }

    public class UnitSettingParameter
    {
        public string HeightDistUnit = "mm";
    }

    public static class UnitSettingXML
    {
        public static UnitSettingParameter unitSettingParameter = new UnitSettingParameter();
    }
}
