/*
 * Wraps a Label's text to its word-wrap width by measuring it with TextControl's probe TextMesh.
 * WordPhase.String2WordPhases cuts the text into units that stay on one line unless a unit alone
 * is too wide. WordWarp rebuilds the string unit by unit, inserting line breaks wherever the
 * probe's rendered width passes the limit. It caches the result under a hash of the label's size,
 * wrap width and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class WordPhase
{
    private char[] charArray;               //스페이스 포함

    public WordPhase(List<char> charArray)
    {
        this.charArray = charArray.ToArray();
    }

    public string text
    {
        get
        {
            return new string(charArray);
        }
    }

    public List<char> charList
    {
        get
        {
            return this.charArray.ToList();
        }
    }

    //String을 WordPhases 리스트로 리턴(Text 태그 무시)
    public static List<WordPhase> String2WordPhases(string originalString)
    {
        originalString = Common.RemoveTag(originalString);
        char[] _charArray = originalString.ToCharArray();
        List<WordPhase> _wordPhases = new List<WordPhase>();

        //"길어진나를" => "길" "어" "진" "나" "를"
        for (int i = 0; i < _charArray.Count(); i++)
        {
            // A '<' that still has a '>' somewhere after it starts a skipped run, up to and
            // including that '>'.
            if (_charArray[i] == '<' && Array.IndexOf(_charArray, '>', i) >= 0)
            {
                for (; _charArray[i] != '>'; i++) { }
            }
            else if (_charArray[i] == ' ')
            {
                _wordPhases.Add(new WordPhase(new List<char> { ' ' }));
            }
            else if (string.Format("{0:X}", Convert.ToInt32(_charArray[i])).Length != 2)
            {
                // A character whose code does not have exactly two hex digits (below 0x10, or
                // 0x100 and up, such as CJK characters) stands alone as its own unit, so a break
                // can fall after any of them.
                _wordPhases.Add(new WordPhase(new List<char> { _charArray[i] }));
            }
            else
            {
                List<char> _charListTemp = new List<char>();

                // Characters from 0x10 to 0xFF are gathered into one word until a space or another
                // kind of character: "ab 가" yields "ab", " ", "가".
                for (; (i < _charArray.Count()) && (_charArray[i] != ' ' && (string.Format("{0:X}", Convert.ToInt32(_charArray[i])).Length == 2)); i++)
                {
                    _charListTemp.Add(_charArray[i]);
                }

                _wordPhases.Add(new WordPhase(_charListTemp));

                if (i < _charArray.Count() && _charArray[i] == ' ')
                {
                    _wordPhases.Add(new WordPhase(new List<char> { ' ' }));
                }
                else
                {
                    // Steps back one so the outer loop's increment revisits the character that
                    // ended the word.
                    i--;
                }
            }
        }

        return _wordPhases;
    }
}

public class WordWarp
{
    private TextControl textControl;
    public Dictionary<string, string> _caches = new Dictionary<string, string>();

    public WordWarp(TextControl textControl)
    {
        this.textControl = textControl;
    }

    // text는 Calculated, none tag된 text여야 함
    public string GetWordWarppedText(Label label, string text)
    {
        if (!label.isWordWarp)
        {
            return text;
        }

        // An empty cached string counts as a miss and is recomputed.
        var _wordWarpedText = _GetFromCache(label, text);

        //기존의 데이터가 없으면 생성해서 캐시하자.
        if (!string.IsNullOrEmpty(_wordWarpedText))
        {
            return _wordWarpedText;
        }

        //켈큘레이트 스트링을 word 단위로 분리
        var wordList = WordPhase.String2WordPhases(text);
        var _newlyGenerated = _GetRecoverLines(wordList, label);
        _AddToCache(label, text, _newlyGenerated);

        return _newlyGenerated;
    }

    private string _GetRecoverLines(List<WordPhase> wordPhases, Label label)
    {
        // The probe copies the layout properties of the main mesh so that its measured widths
        // match the label.
        textControl.sizeTest_TM.offsetZ = label.mainTextMesh.offsetZ;
        textControl.sizeTest_TM.characterSize = label.mainTextMesh.characterSize;
        textControl.sizeTest_TM.lineSpacing = label.mainTextMesh.lineSpacing;
        textControl.sizeTest_TM.anchor = label.mainTextMesh.anchor;
        textControl.sizeTest_TM.alignment = label.mainTextMesh.alignment;
        textControl.sizeTest_TM.tabSize = label.mainTextMesh.tabSize;
        textControl.sizeTest_TM.fontSize = label.mainTextMesh.fontSize;
        textControl.sizeTest_TM.fontStyle = label.mainTextMesh.fontStyle;
        textControl.sizeTest_TM.richText = label.mainTextMesh.richText;

        var text_renderer = textControl.sizeTest_TM.GetComponent<UnityEngine.Renderer>();
        float wordWarpWidth = label.wordWarpWidth;

        textControl.boxCollider.center = new UnityEngine.Vector3(label.wordWarpWidth / 2, 0, 0);
        textControl.boxCollider.size = new UnityEngine.Vector3(label.wordWarpWidth, 0, 0); //높이 zero 필수이다.

        string testString = "";
        string testedString = "";

        // Greedy fit: a unit is appended if the text stays within the width, otherwise it moves to
        // a new line. Bounds width is the width of the widest line, so earlier lines stop counting
        // once broken. A space that overflows also moves and starts the next line.
        wordPhases.ForEach((wordPhase) =>
        {
            testString = testedString + wordPhase.text;
            textControl.sizeTest_TM.text = testString;

            if (text_renderer.bounds.size.x > wordWarpWidth)
            {
                testString = testedString + "\n" + wordPhase.text;
                textControl.sizeTest_TM.text = testString;

                if (text_renderer.bounds.size.x > wordWarpWidth)
                {
                    // A unit too wide even on its own line is placed character by character, with
                    // a break before each character that overflows.
                    wordPhase.charList.ForEach((character) =>
                    {
                        testString = testedString + character;
                        textControl.sizeTest_TM.text = testString;
                        if (text_renderer.bounds.size.x > wordWarpWidth)
                        {
                            testString = testedString + "\n" + character;
                        }
                        testedString = testString;
                    });
                }
            }

            testedString = testString;
        });

        return testedString;
    }

    /// <summary>
    /// Entries are replaced or added, never removed here.
    /// </summary>
    void _AddToCache(Label label, string originalText, string wrappedText)
    {
        string _key = _GetMD5(label, originalText);
        if (_caches.ContainsKey(_key))
            _caches[_key] = wrappedText;
        else
            _caches.Add(_key, wrappedText);
    }

    string _GetFromCache(Label label, string originalText)
    {
        string _key = _GetMD5(label, originalText);

        if (_caches.ContainsKey(_key))
        {
            return _caches[_key];
        }

        return null;
    }

    /// <summary>
    /// The key covers only size, wrap width and text, so labels that agree on these three share one
    /// entry.
    /// </summary>
    string _GetMD5(Label label, string originalText)
    {
        //1. wordWarp를 하려면 text,  width, width와 연관된 텍스트 속성이 필요함
        return Common.MD5String(label.size + "||" + label.wordWarpWidth + "||" + StringToUnicode(originalText));
    }

    private string StringToUnicode(string srcText)
    {
        string dst = string.Empty;

        char[] chs = srcText.ToCharArray();

        for (int i = 0; i < chs.Length; i++)
        {
            byte[] bts = System.Text.Encoding.Unicode.GetBytes(chs[i].ToString());
            string s = "\\u" + bts[1].ToString("X2") + bts[0].ToString("X2");
            dst += s;
        }

        return dst;
    }
}
