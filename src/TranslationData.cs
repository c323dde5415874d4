using UnityEngine;

[System.Serializable]
public class TranslationData
{
	/// <summary>
	/// Every value array is indexed in parallel with these keys.
	/// </summary>
	public string[] translationKeys;
	public string[] translationValues_EN;
	public string[] translationValues_TH;
	public string[] translationValues_ID;
	public string[] translationValues_JP;
	public string[] translationValues_KR;
	public string[] translationValues_ZHTW;
	public string[] translationValues_CN;
	public string[] translationValues_PT_BR;
}
