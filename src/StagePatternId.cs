/// <summary>
/// Stage pattern ids in numeric blocks: G patterns at 1–12, D at 101–108, P at 501–512 and the two
/// specials at 999 and 1000; NONE is 0 and the default.
/// </summary>
public enum StagePatternId : int
{
    NONE=0,
    /// <summary>
    /// Each M_ entry in this block is six above its plain one, e.g. G5 is 2 and M_G5 is 8.
    /// </summary>
    StagePattern_G2=1,
    StagePattern_G5=2,
    StagePattern_G10=3,
    StagePattern_G20=4,
    StagePattern_G9_DOWN=5,
    StagePattern_G9_UP=6,
    StagePattern_M_G2=7,
    StagePattern_M_G5=8,
    StagePattern_M_G10=9,
    StagePattern_M_G20=10,
    StagePattern_M_G9_DOWN=11,
    StagePattern_M_G9_UP=12,

    /// <summary>
    /// The P block is declared before the D block but has larger values; its M_ entries are four
    /// above their plain ones, e.g. P2 is 501 and M_P2 is 505, while the DOWN and UP entries at
    /// 509–512 have no plain counterpart.
    /// </summary>
    StagePattern_P2=501,
    StagePattern_P5=502,
    StagePattern_P10=503,
    StagePattern_P20=504,
    StagePattern_M_P2=505,
    StagePattern_M_P5=506,
    StagePattern_M_P10=507,
    StagePattern_M_P20=508,
    StagePattern_M_P10_DOWN=509,
    StagePattern_M_P10_UP=510,
    StagePattern_M_P5_DOWN=511,
    StagePattern_M_P5_UP=512,

    /// <summary>
    /// The D block pairs the same way, M_ entries four above plain ones, e.g. D1 is 101 and M_D1 is
    /// 105.
    /// </summary>
    StagePattern_D1=101,
    StagePattern_D2=102,
    StagePattern_D5=103,
    StagePattern_D10=104,
    StagePattern_M_D1=105,
    StagePattern_M_D2=106,
    StagePattern_M_D5=107,
    StagePattern_M_D10=108,

    StagePattern_Special=999,
    StagePattern_M_Special=1000


}
