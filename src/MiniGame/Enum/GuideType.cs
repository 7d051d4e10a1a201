/*
 * Integer constants for two guide types and five subtypes; all values start at 1, so 0 is not
 * among them.
 */
namespace MiniGame.Enum
{
    /// <summary>
    /// 引导类型,
    /// </summary>
    public class GuideType
    {
        public const int TYPE_1 = 1;
        public const int TYPE_2 = 2;

        public const int SUBTYPE_1 = 1;
        public const int SUBTYPE_2 = 2;
        public const int SUBTYPE_3 = 3;
        public const int SUBTYPE_4 = 4;
        public const int SUBTYPE_5 = 5;
    }
}
