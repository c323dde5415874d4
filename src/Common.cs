/*
 * Static helpers shared across the game: MD5 hashing, float rounding and interpolation,
 * iTween-driven 0-to-1 tweens, child lookup and removal in the transform hierarchy, color and hex
 * string conversion, rich-text tag stripping, number formatting, id-to-enum mappings and prefab
 * placement under a parent. Most methods stand alone. SpriteColorChange builds on iTweenChange,
 * RemoveAllChilds on GetAllChilds, and SetColliderCenter on GetColliderCenter. The only shared
 * state is the static color cache that HexToColor fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Common : MonoBehaviour
{
	/// <summary>
	/// The server's error codes: those up to 25 keep the numbers other API classes test as literals;
	/// 31 on lie apart from every literal code.
	/// </summary>
	public enum ErrorCode
	{
		FRIEND_CAN_NOT_SEARCH_SELF=6, FRIEND_SEARCH_USER_NOT_EXIST=9, OWN_FRIENDS_IS_FULL=12, TAEGET_FRIENDS_IS_FULL=13,
		INVALID_NAME=16, ACCOUNT_INCORRECT=25, INVALID_REQUEST=31, ACCOUNT_NAME_EXIST=32, ACCOUNT_ALREADY_EXIST=33,
		ACCOUNT_CAN_OPEN=34, INVITATION_CODE_INVALID=35, INVALID_REDEEM_CODE=36, INVALID_GOOGLE_PAYMENT_RECEIPT=37,
		ALREADY_CLAIMED_GOOGLE_PURCHASE=38
	}

	public Common()
	{
	}

	/// <summary>
	/// Cache for HexToColor, keyed by the hex text with its first character dropped; entries are
	/// only ever added, never removed.
	/// </summary>
	private static Dictionary<string, Color> cachedColor = new Dictionary<string, Color>();

	/// <summary>
	/// Hashes the text's bytes in Encoding.Default and writes each of the 16 digest bytes as two
	/// lowercase hex digits, giving a 32-character string; the byte encoding follows the platform
	/// default, so non-ASCII input may hash differently across platforms.
	/// </summary>
	public static string MD5String(string text)
	{
		System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] result = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(text));
		System.Text.StringBuilder sOutput = new System.Text.StringBuilder();
		for (int i = 0; i < result.Length; i++)
		{
			sOutput.Append(result[i].ToString("x2"));
		}
		
		return sOutput.ToString();
	}

	/// <summary>
	/// Truncates with Floor rather than rounding to nearest: Round(2.789f, 2) gives
	/// floor(278.9)/100 = 2.78, and negatives move down, so Round(-1.234f, 1) gives -13/10 = -1.3.
	/// </summary>
	public static float Round(float value, int digits) 
	{
		float mult = Mathf.Pow(10, digits);
		return Mathf.Floor(value * mult) / mult;
	}
	

	/// <summary>
	/// Runs an iTween ValueTo from 0 to 1 over duration seconds on gameobject, unboxing each
	/// tweened value for onUpdate; onComplete is optional and skipped when null.
	/// </summary>
	public static void iTweenChange(GameObject gameobject, float duration, Action<float> onUpdate, Action onComplete = null)
	{
		iTween.ValueTo(gameobject, iTween.Hash(
			"from", 0f,
			"to", 1f,
			"time", duration,
			"onupdate", new Action<object>(newVal => {
				onUpdate((float)newVal);
			}),
			"oncomplete", new Action<object>(newVal => {
				if(onComplete != null) { onComplete(); }
			})
		));
	}

	/// <summary>
	/// Linear interpolation with the offset clamped to [0, 1]: start 10, end 20, offset 0.25 gives
	/// 12.5, and offset 1.5 is clamped to 1, giving 20.
	/// </summary>
	public static float ValueChange(float offset, float start, float end)
	{
		offset = Mathf.Clamp(offset, 0f, 1f);
		float mass = end - start;
		return start + mass * offset;
	}

	/// <summary>
	/// Maps current to a fraction of the min-to-max span without clamping: current 15, min 10, max
	/// 20 gives 5/10 = 0.5, and current 25 gives 1.5; when max equals min the float division yields
	/// infinity or NaN.
	/// </summary>
	public static float GetNormalizedValue(float current, float max, float min = 0)
	{
		if(0 != min)
		{
			current -= min;
			max -= min;
		}

		return current / max;
	}
	
	public static void RemoveAllChilds(Transform parentTransform)
	{
		Common.RemoveAllChilds(parentTransform.gameObject);
	}
	
	/// <summary>
	/// Destroys only direct children; the list is built before any destroy call, so the loop never
	/// walks the transform while it changes.
	/// </summary>
	public static void RemoveAllChilds(GameObject parentGameObject)
	{
		Common.GetAllChilds (parentGameObject, false).ForEach (t => {
			if( t.gameObject != null)
			{
				UnityEngine.Object.DestroyObject(t.gameObject);
			}
		});
	}
	
	public static List<Transform> GetAllChilds(GameObject parentGameObject, bool recursion = false)
	{
		return Common.GetAllChilds<Transform> (parentGameObject, recursion);
	}
	
	/// <summary>
	/// With recursion each child's descendants are appended before the child itself, so deeper
	/// entries come first within a branch; a child lacking T is skipped, but its descendants are
	/// still gathered.
	/// </summary>
	public static List<T> GetAllChilds<T>(GameObject parentGameObject, bool recursion = false) where T : Component
	{
		List<T> childs = new List<T>();

		foreach (Transform child in parentGameObject.transform)
		{
			if(recursion)
			{
				childs = childs.Concat(Common.GetAllChilds<T> (child.gameObject, recursion)).ToList();
			}
			T childComponent = child.GetComponent<T> ();
			if(childComponent != null)
			{
				childs.Add(childComponent);
			}
		}

		return childs;
	}
	
	/// <summary>
	/// Builds RRGGBBAA from the four bytes and lowercases it, keeping the leading '#' only when
	/// withSharp is true, e.g. (255, 0, 128, 255) gives "ff0080ff".
	/// </summary>
	public static string Color2Hex(Color32 color, bool withSharp = false)
	{
		string hexString = "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		return hexString.Substring(withSharp ? 0 : 1).ToLower();
	}
	/// <summary>
	/// Unlike Color2Hex, this always keeps the '#', and values are not range-checked: a component
	/// of 256 formats as "100", which lengthens the string.
	/// </summary>
	public static string Int2ColorString(int r, int g, int b, int a = 255)
	{
		return string.Format ("#{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a).ToLower();
	}

	/// <summary>
	/// The lazy pattern removes every &lt;...&gt; span up to its first '&gt;', but not across line
	/// breaks, since '.' does not match a newline.
	/// </summary>
	public static string RemoveTag(string source)
	{
		return System.Text.RegularExpressions.Regex.Replace(source, "<.*?>", string.Empty);
	}

	public static string RemoveColorTag(string source)
	{
		// Removes only opening and closing color tags, case-insensitively, leaving other markup
		// and the enclosed text in place.
		return System.Text.RegularExpressions.Regex.Replace(source, @"(\</?color(.*?)/?\>)", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}

	public static string AddColorTag(string source, string colorString)
	{
		// The format indices are swapped so that the color goes inside the tag and source sits
		// between the tags.
		return string.Format ("<color={1}>{0}</color>", source, colorString);
	}

	public static Vector3 GetColliderCenter(BoxCollider collider)
	{
		// Offsets the center by half the width right and half the height down, so the box's
		// top-left corner sits at the object's origin.
		return new Vector3 (collider.size.x / 2, -collider.size.y / 2, 0);
	}

	public static void SetColliderCenter(BoxCollider collider, Vector2 size)
	{
		// Size is set first because the center is computed from the collider's current size.
		collider.size = new Vector3 (size.x, size.y, 0f);
		collider.center = Common.GetColliderCenter (collider);
	}

	public static Texture2D CreateColorTexture(Color color)
	{
		// Makes a new 2x2 ARGB32 texture without mipmaps on each call; the pixels take effect only
		// once Apply runs.
		Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		texture.SetPixel(0, 0, color);
		texture.SetPixel(1, 0, color);
		texture.SetPixel(0, 1, color);
		texture.SetPixel(1, 1, color);
		texture.Apply();
		return texture;
	}

	public static double timestamp
	{
		get
		{
			// Seconds since the Unix epoch, with the milliseconds as a fraction.
			return DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds/1000d;
		}
	}

	
	/// <summary>
	/// Captures the start color once, stops every iTween on the sprite's object, then blends to
	/// colorTo; a call made mid-fade starts from the partly blended color.
	/// </summary>
	public static void SpriteColorChange(tk2dSlicedSprite sprite, Color colorTo, float duration = 0.15f)
	{
		Color colorFrom = sprite.color;
		
		iTween.Stop(sprite.gameObject);
		iTweenChange (sprite.gameObject, duration, offset => {
			offset = Easing.Linear(0f, 1f, offset);
			sprite.color = Color.Lerp(colorFrom, colorTo, offset);
		});

	}

	public static Color HexToColor(string hexString)
	{
		// Drops the first character unconditionally, so the input needs a one-character prefix;
		// the remainder is the cache key.
		hexString = hexString.Substring(1);
		
		if(cachedColor.ContainsKey(hexString))
		{
			return cachedColor[hexString];
		}
		
		Color newColor;
		byte r = System.Byte.Parse(hexString.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = System.Byte.Parse(hexString.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = System.Byte.Parse(hexString.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		
		// Eight digits supply alpha, and any other length of at least six gets full alpha; fewer
		// than six digits make Substring throw, and non-hex text makes Byte.Parse throw.
		if(hexString.Length == 8)
		{
			byte a = System.Byte.Parse(hexString.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
			newColor = new Color32(r, g, b, a);
		}
		else
		{
			newColor = new Color32(r, g, b, 0xFF);
		}
		
		cachedColor.Add(hexString, newColor);
		
		return newColor;
	}

	public static string NumberText(int number)
	{
		// Groups thousands with the current culture's separator: 1234567 gives "1,234,567" in a
		// comma culture.
		return number.ToString("#,##0");
	}

	public static string NumberText(float number)
	{
		// Keeps up to two decimals and drops trailing zeros: 1234.5 gives "1,234.5", and 0.004
		// gives "0".
		return number.ToString("#,##0.##");
	}

	public static string NumberText(double number)
	{
		// Unlike the float overload, this rounds to whole numbers: 1234.6 gives "1,235".
		return number.ToString("#,##0");
	}

	public static CharacterId CharacterId2CharacterEnum(int id)
	{
		// Inverse of CharacterEnum2CharacterId: ids 1 to 4 map to the four characters, and any
		// other id maps to NONE, which maps back to 0.
		switch(id)
		{
			case 1: return CharacterId.DESMOND;
			case 2: return CharacterId.LIZ;
			case 3: return CharacterId.KAPU;
			case 4: return CharacterId.PAGO;
			default: return CharacterId.NONE;
		}
	}

	public static int CharacterEnum2CharacterId(CharacterId characterId)
	{
		switch(characterId)
		{
			case CharacterId.DESMOND: return 1;
			case CharacterId.LIZ: return 2;
			case CharacterId.KAPU: return 3;
			case CharacterId.PAGO: return 4;
			default: return 0;
		}
	}
	
	public static void InitGameObject(GameObject go)
	{
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localEulerAngles = Vector3.zero;
	}
	public static GameObject InstantiateAt(GameObject prefab, Transform parent)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		// Parenting keeps the world pose, so the local position, scale and rotation are reset
		// afterwards to place the copy at the parent's origin.
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localEulerAngles = Vector3.zero;
		
		return go;
	}
	public static T InstantiateAt<T>(GameObject prefab, Transform parent) where T : MonoBehaviour
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localEulerAngles = Vector3.zero;
		
		// Returns null if the prefab copy has no T component.
		return go.GetComponent<T>();
	}

	public static int OutlookPosition2Id(OutlookPosition position)
	{
		switch(position)
		{
			case OutlookPosition.UPPER: return 1;
			case OutlookPosition.LOWER: return 2;
			case OutlookPosition.EFFECT: return 3;
			case OutlookPosition.ACCESSORIE: return 4;
			default: return 0;
		}
	}
	public static string OutlookPosition2Name(OutlookPosition position)
	{
		switch(position)
		{
            case OutlookPosition.UPPER: return Translate.T("ui.outlook.upperpart");
            case OutlookPosition.LOWER: return Translate.T("ui.outlook.lowerpart");
            case OutlookPosition.ACCESSORIE: return Translate.T("ui.outlook.accessorie");
            case OutlookPosition.EFFECT: return Translate.T("ui.outlook.effect");
			default: return string.Empty;
		}
	}
	
	/// <summary>
	/// Only ABILITY_TALENT gets the first label; every other type falls through to the second.
	/// </summary>
	public static string TalentType2Name(Data.Talent.Type talentType)
	{
		if(talentType == Data.Talent.Type.ABILITY_TALENT)
		{
            return Translate.T("ui.talent.type.01");
		}
        return Translate.T("ui.talent.type.02");
	}

	public static void RunDelayAction(Action action, float delay = 0f)
	{
		Game.GetActivity().RunDelayAction (action, delay);
	}

	public static void PlayVideo(string videoName, bool canCancel)
	{
        // With canCancel false the controls are hidden, and input does not stop the movie.
        Handheld.PlayFullScreenMovie(videoName, Color.black, canCancel ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden);
	}
}
