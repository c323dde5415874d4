/*
 * Character ids are distinct powers of two with NONE at 0, so OR-ing them gives values no member
 * names, e.g. LIZ | KAPU is 6.
 */
using UnityEngine;

public enum CharacterId : int
{
    NONE = 0,
    DESMOND = 1,
    LIZ = 2,
    KAPU = 4,
	PAGO = 8
}
