/*
 * String constants for dot-separated device paths: top levels 1 to 3, every two- and three-level
 * combination of 1 to 3, plus 4.1 and a null path.
 */
namespace AT.Models.Reads
{
  public static class DevicePaths
  {
    /// <summary>
    /// _null is a null string constant, so it matches a DevicePath that was never set, not an empty
    /// string.
    /// </summary>
    public const string _null= null;

    public const string _1 = "1";
    public const string _2 = "2";
    public const string _3 = "3";
    
    /// <summary>
    /// Nine two-level paths follow, covering each pair of levels 1 to 3.
    /// </summary>
    public const string _1_1 = "1.1";
    public const string _1_2 = "1.2";
    public const string _1_3 = "1.3";
    
    public const string _2_1 = "2.1";
    public const string _2_2 = "2.2";
    public const string _2_3 = "2.3";
    
    public const string _3_1 = "3.1";
    public const string _3_2 = "3.2";
    public const string _3_3 = "3.3";

    /// <summary>
    /// Twenty-seven three-level paths follow, covering each combination of 1 to 3 at every level.
    /// </summary>
    public const string _1_1_1 = "1.1.1";
    public const string _1_1_2 = "1.1.2";
    public const string _1_1_3 = "1.1.3";

    public const string _1_2_1 = "1.2.1";
    public const string _1_2_2 = "1.2.2";
    public const string _1_2_3 = "1.2.3";

    public const string _1_3_1 = "1.3.1";
    public const string _1_3_2 = "1.3.2";
    public const string _1_3_3 = "1.3.3";

    public const string _2_1_1 = "2.1.1";
    public const string _2_1_2 = "2.1.2";
    public const string _2_1_3 = "2.1.3";

    public const string _2_2_1 = "2.2.1";
    public const string _2_2_2 = "2.2.2";
    public const string _2_2_3 = "2.2.3";

    public const string _2_3_1 = "2.3.1";
    public const string _2_3_2 = "2.3.2";
    public const string _2_3_3 = "2.3.3";

    public const string _3_1_1 = "3.1.1";
    public const string _3_1_2 = "3.1.2";
    public const string _3_1_3 = "3.1.3";

    public const string _3_2_1 = "3.2.1";
    public const string _3_2_2 = "3.2.2";
    public const string _3_2_3 = "3.2.3";

    public const string _3_3_1 = "3.3.1";
    public const string _3_3_2 = "3.3.2";
    public const string _3_3_3 = "3.3.3";

    /// <summary>
    /// 4.1 is the only path with first level 4; no 4 or 4.x.y constants exist.
    /// </summary>
    public const string _4_1 = "4.1";
  }
}
