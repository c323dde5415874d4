public enum StageSpecialId : int
{
	RESPAWN_POINT,
	THE_BOX,
	GEM
}
