/// <summary>
/// Obstacle ids grouped by hundreds per prefix: B and Makuna_B at 1–6, H at 202–206, R at 301–302,
/// V at 401–404, S at 601–602, F at 610–611, T at 801–802; no member is 0, so the default names
/// none.
/// </summary>
public enum StageObstructId : int
{

    StageObstruct_B1=1,
    StageObstruct_B2=2,
    StageObstruct_B3=3,

    StageObstruct_Makuna_B1=4,
    StageObstruct_Makuna_B2=5,
    StageObstruct_Makuna_B3=6,

    /// <summary>
    /// Values follow declaration order, not the suffix: H9 is 204 and H3 is 205.
    /// </summary>
    StageObstruct_H2=202,
    StageObstruct_H5=203,
    StageObstruct_H9=204,
    StageObstruct_H3=205,
    StageObstruct_H2_2=206,

    StageObstruct_R2=301,
    StageObstruct_R3=302,

    StageObstruct_V1=401,
    StageObstruct_V2=402,
    StageObstruct_V5=403,
    StageObstruct_V10=404,

    /// <summary>
    /// The same holds here: S6 is 601 and S3 is 602, as F6 is 610 and F3 is 611 below.
    /// </summary>
    StageObstruct_S6=601,
    StageObstruct_S3=602,

    StageObstruct_F6=610,
    StageObstruct_F3=611,

    StageObstruct_T1=801,
    StageObstruct_T2=802

}
