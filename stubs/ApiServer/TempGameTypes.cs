// Stand-in for the game's API server: temporary copies of the game's CharacterId and Common members, until Game.csproj builds.
public enum CharacterId { NONE = 0, DESMOND = 1, LIZ = 2, KAPU = 4, PAGO = 8 }

public static class Common
{
	public enum ErrorCode
	{
		SECRET_ERROR = 1, FACEBOOK_ALREADY_BIND = 5, FACEBOOK_ADD_SELF = 6, FACEBOOK_TARGET_NOT_SETUP = 9, FACEBOOK_FAIL = 10,
		FACEBOOK_NOT_SAME = 11, OWN_FRIENDS_IS_FULL = 12, TAEGET_FRIENDS_IS_FULL = 13, INVALID_NAME = 16,
		INVITATION_CODE_INVALID = 100, ACCOUNT_ALREADY_EXIST, ACCOUNT_NAME_EXIST, INVALID_REQUEST, ACCOUNT_INCORRECT, ACCOUNT_CAN_OPEN,
		FRIEND_SEARCH_USER_NOT_EXIST, FRIEND_CAN_NOT_SEARCH_SELF, INVALID_GOOGLE_PAYMENT_RECEIPT, ALREADY_CLAIMED_GOOGLE_PURCHASE, INVALID_REDEEM_CODE
	}

	public static int CharacterEnum2CharacterId(CharacterId characterId)
	{
		switch (characterId) { case CharacterId.DESMOND: return 1; case CharacterId.LIZ: return 2; case CharacterId.KAPU: return 3; case CharacterId.PAGO: return 4; default: return 0; }
	}
}
