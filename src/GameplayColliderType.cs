/// <summary>
/// Collider kinds in spaced groups: GROUND and BLOCK at 1–2, SLOW and FAST at 10–11, traps at
/// 20–22, THE_BOX at 50, gems at 61–62, DEAD at 100; NONE is 0.
/// </summary>
public enum GameplayColliderType : int
{
    NONE=0,
    GROUND=1,
    BLOCK=2,
    SLOW=10,
    FAST=11,
    TRAP_VERTICAL=20,
    TRAP_HORIZONTAL=21,
    TRAP_REVERSE=22,
    THE_BOX=50,
    GEM_01=61,
    GEM_02=62,
    DEAD=100
}
