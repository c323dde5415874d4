// Stand-in for the game's API server: temporary copies of the game's CharacterId and Common members, until Game.csproj builds.
public enum CharacterId { NONE = 0, DESMOND = 1, LIZ = 2, KAPU = 4, PAGO = 8 }

public static class Common
{
	public enum ErrorCode
	{
		FRIEND_CAN_NOT_SEARCH_SELF=6, FRIEND_SEARCH_USER_NOT_EXIST=9, OWN_FRIENDS_IS_FULL=12, TAEGET_FRIENDS_IS_FULL=13,
		INVALID_NAME=16, ACCOUNT_INCORRECT=25, INVALID_REQUEST=31, ACCOUNT_NAME_EXIST=32, ACCOUNT_ALREADY_EXIST=33,
		ACCOUNT_CAN_OPEN=34, INVITATION_CODE_INVALID=35, INVALID_REDEEM_CODE=36, INVALID_GOOGLE_PAYMENT_RECEIPT=37,
		ALREADY_CLAIMED_GOOGLE_PURCHASE=38
	}

	public static int CharacterEnum2CharacterId(CharacterId characterId)
	{
		switch (characterId) { case CharacterId.DESMOND: return 1; case CharacterId.LIZ: return 2; case CharacterId.KAPU: return 3; case CharacterId.PAGO: return 4; default: return 0; }
	}
}
