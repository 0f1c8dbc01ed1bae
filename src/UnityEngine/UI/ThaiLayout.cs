/*
 * Lays out Thai text in a legacy UI Text in two stages: it rewrites the string, then moves glyph
 * quads in the generated mesh. ValidateText is registered as the Text's dirty-vertices callback,
 * so every text change passes through it. It splits 'ำ' into 'ํ' plus 'า' and puts a space between
 * an upper mark and a lower mark that follows it. ModifyMesh then copies the rebuilt vertex
 * stream, and ModifyVertices walks the characters in text order. It classifies each character and
 * shifts upper and lower marks relative to the line top, the base character and the mark before
 * them. The state carried from one character to the next lives in the cache_MoveVertex fields, so
 * the walk has to stay strictly in order.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/ThaiLayout", 15)]
    [RequireComponent(typeof(Text))]
    public class ThaiLayout : BaseMeshEffect
    {
        #region Define Value
        /// <summary>
        /// Only UpperMark and LowerMark characters are moved themselves. The other non-Normal
        /// classes only change how a mark after them is placed.
        /// </summary>
        public enum CharacterType
        {
            Normal,

            LowerMark,

            UpperMark,
            LongUpperTail,
            LongLowerTail,

            DynamicHeight,
        }

        /// <summary>
        /// These tables feed CheckCharacterType. The five sets share no character, so the order of
        /// the checks there never changes a result.
        /// </summary>
        private static readonly char[] const_UpperMark = new char[] { '่', '้', '๊', '๋', '็', 'ํ', 'ั', 'ิ', 'ี', 'ื', 'ึ', '์' };
        private static readonly char[] const_LowerMark = new char[] { 'ุ', 'ู', 'ฺ' };
        private static readonly char[] const_LongUpperTailChar = new char[] { 'ป', 'ฟ', 'ฝ' };
        private static readonly char[] const_DynamicHeightChar = new char[] { 'ฬ' };
        private static readonly char[] const_LongLowerTailChar = new char[] { 'ญ', 'ฎ', 'ฏ', 'ฤ', 'ฐ', 'ฦ' };
        #endregion
        #region Cache Value
        /// <summary>
        /// Static, so one queue is shared by every instance. ValidateText clears it before building
        /// each new string.
        /// </summary>
        private static Queue<char> cache_TextValidate_CharList = new Queue<char>();

        /// <summary>
        /// Refilled on every ModifyVertices call and used to find which line each character belongs
        /// to.
        /// </summary>
        private List<UILineInfo> cache_MoveVertex_LineInfo = new List<UILineInfo>();
        /// <summary>
        /// GetXOffset and GetYOffset read these types from the fields instead of taking them as
        /// arguments, so ModifyVertices must set them before calling either method.
        /// </summary>
        private CharacterType cache_MoveVertex_CurrentType, cache_MoveVertex_PreviousType;
        /// <summary>
        /// Reset to zero whenever a character that is not an upper mark is processed, so it never
        /// carries over to another base.
        /// </summary>
        private float cache_MoveVertex_CurrentUpperOffset;
        private string cache_MoveVertex_Text;
        /// <summary>
        /// Holds six vertices per character (two triangles). Character i starts at index 6*i, which
        /// is what (i &lt;&lt; 2) + (i &lt;&lt; 1) computes.
        /// </summary>
        private List<UIVertex> cache_UIVertexList = new List<UIVertex>();
        private Vector3 cache_MoveVertex_Offset;
        private bool cache_IsModified;
        /// <summary>
        /// Holds the last character that is neither an upper nor a lower mark, meaning the base the
        /// following marks sit on.
        /// </summary>
        private int cache_MoveVertex_LastNormalCharIndex = -1;

        /// <summary>
        /// Distance kept between the line top and an upper mark's bottom, scaled to the Text's
        /// size.
        /// </summary>
        private float cache_CalculateHeight;
        private float cache_CursorHeightMultiplier;
        #endregion
        #region Font Data Value
        /// <summary>
        /// Recomputed only when the Text's font differs from fontData_Font. A change of size alone
        /// reuses the cached values.
        /// </summary>
        private Font fontData_Font;
        private bool fontData_IsDynamicFont;
        private float fontData_CharOffset;
        private int fontData_FontSize;
        #endregion
        #region Temporary Value
        private string temp_String;
        private UIVertex temp_Vert;
        private CharacterInfo temp_CharInfo;
        #endregion

        #region Variable Reference
        [SerializeField, HideInInspector] private Text _ref_Text;
        #endregion

        #region Reference Property
        /// <summary>
        /// If the serialized reference is missing or points at a Text on another GameObject, it is
        /// replaced with this object's own Text.
        /// </summary>
        private Text ref_Text
        {
            get
            {
                if (_ref_Text == null || _ref_Text.gameObject != gameObject)
                {
                    _ref_Text = GetComponent<Text>();
                }

                return _ref_Text;
            }
        }
        #endregion

        protected override void OnEnable()
        {
            // When ValidateText assigns new text, the Text becomes dirty again and the callback
            // runs once more.
            ref_Text.RegisterDirtyVerticesCallback(ValidateText);
            base.OnEnable();
        }
        protected override void OnDisable()
        {
            ref_Text.UnregisterDirtyVerticesCallback(ValidateText);
            base.OnDisable();
        }

        public override void ModifyMesh(VertexHelper _vertexHelper)
        {
            // While the component or its object is inactive, the generated mesh is left as it is.
            if (!gameObject.activeInHierarchy || !enabled)
                return;

            cache_UIVertexList.Clear();
            cache_IsModified = false;

            _vertexHelper.GetUIVertexStream(cache_UIVertexList);
            ModifyVertices();

            if (cache_IsModified)
            {
                // The helper is rebuilt from the edited triangle stream only when something moved.
                // Otherwise the mesh stays exactly as generated.
                _vertexHelper.Clear();
                _vertexHelper.AddUIVertexTriangleStream(cache_UIVertexList);
            }
        }

        /// <summary>
        /// Builds a corrected copy in the queue, one character at a time, and writes it back only
        /// when a rule fired. For example, 'ก่ำ' becomes 'กํ่า': the upper mark at index 1 is
        /// followed by 'ำ', so 'ํ', the mark and 'า' are queued and the 'ำ' is skipped. A second
        /// pass over 'กํ่า' changes nothing, so the callback raised by the assignment does not
        /// repeat the rewrite.
        /// </summary>
        private void ValidateText() // ทำเช็คเฉพาะคำนี้
        {
            bool isChanged = false;
            cache_TextValidate_CharList.Clear();

            temp_String = ref_Text.text;
            for (int i = 0; i < temp_String.Length; i++)
            {
                if (i > 0 && IsLowerMark(temp_String[i]) && IsUpperMark(temp_String[i - 1]))
                {
                    cache_TextValidate_CharList.Enqueue(' ');
                    cache_TextValidate_CharList.Enqueue(temp_String[i]);

                    isChanged = true;
                }
                else if (i > 0 && i < (temp_String.Length - 1) && IsUpperMark(temp_String[i]) && temp_String[i + 1] == 'ำ') // เช็ค ํ และ ำ
                {
                    cache_TextValidate_CharList.Enqueue('ํ');
                    cache_TextValidate_CharList.Enqueue(temp_String[i]);
                    cache_TextValidate_CharList.Enqueue('า');

                    // Skips the 'ำ', which was already emitted as 'า' above.
                    i++;
                    isChanged = true;
                }
                else if (temp_String[i] == 'ำ') // เช็ค ํ เดี่ยว
                {
                    cache_TextValidate_CharList.Enqueue('ํ');
                    cache_TextValidate_CharList.Enqueue('า');

                    isChanged = true;
                }
                else
                {
                    cache_TextValidate_CharList.Enqueue(temp_String[i]);
                }
            }

            // Assigning only on change matters: the assignment marks the vertices dirty and
            // re-enters this method through the callback.
            if (isChanged)
            {
                ref_Text.text = new string(cache_TextValidate_CharList.ToArray());
            }
        }
        /// <summary>
        /// Each character is paired with its six vertices and with the character processed before
        /// it. The x and y offsets are subtracted from all six vertices, so a positive y moves the
        /// glyph down and a positive x moves it left.
        /// </summary>
        private void ModifyVertices()
        {
            if (ref_Text.font == null)
                return;

            int indexCurrent, indexPrevious = -1;
            int indexPreviousPrevious = -1;

            int lineCurrent = 0;
            float stackPositionY = 0;

            bool rich = ref_Text.supportRichText;

            cache_MoveVertex_LastNormalCharIndex = 0;

            cache_MoveVertex_LineInfo.Clear();
            cache_MoveVertex_Text = ref_Text.text;

            ref_Text.cachedTextGenerator.GetLines(cache_MoveVertex_LineInfo);

            if (fontData_Font != ref_Text.font)
            {
                fontData_Font = ref_Text.font;

                fontData_IsDynamicFont = fontData_Font.dynamic;
				fontData_FontSize = ref_Text.font.fontSize;
				// The glyph has to be in the font texture before GetCharacterInfo can report its
				// metrics.
				fontData_Font.RequestCharactersInTexture("ก");
				fontData_Font.GetCharacterInfo('ก', out temp_CharInfo);

                // Gap between the font's ascent and the top of 'ก', measured at the font's own
                // size.
                fontData_CharOffset = fontData_Font.ascent - temp_CharInfo.maxY + 2f; // ค่า 2 เป็นค่าที่เท่าไหร่ก็ได้ ไม่มีผล
            }

            // Text to char height
            if (ref_Text.fontSize == 0)
            {
                cache_CalculateHeight = fontData_CharOffset;
            }
            else
            {
                // Example: an offset of 10 at font size 32, shown at Text size 48, gives 10 * 48 /
                // 32 = 15.
                cache_CalculateHeight = (fontData_CharOffset * ref_Text.fontSize) / fontData_FontSize;
            }

            if (!fontData_IsDynamicFont)
            {
                if (ref_Text.fontSize > 0)
                {
                    // Example: Text size 24 with a font size of 48 gives a multiplier of 0.5.
                    cache_CursorHeightMultiplier = ((float)ref_Text.fontSize / (float)fontData_FontSize);
                }
                else
                {
                    cache_CursorHeightMultiplier = 1f;
                }
            }
            else
            {
                // Dynamic fonts divide by the canvas scale factor instead, so a scale of 2 gives
                // 0.5.
                cache_CursorHeightMultiplier = (1f / ref_Text.canvas.scaleFactor);
                }

            if (cache_MoveVertex_LineInfo.Count > 0)
            {
                lineCurrent = 0;
                stackPositionY = cache_MoveVertex_LineInfo[0].topY; // ดูว่าบรรทัดนั้นอยู่ที่ tfy เท่าไหร่
            }

            for (int i = 0; i < cache_MoveVertex_Text.Length; ++i)
            {
                // Character i = 3 starts at vertex 18.
                indexCurrent = (i << 2) + (i << 1);
                // The whole walk stops at the first character that lacks six vertices. With 3
                // characters (18 vertices) it returns at i = 3, because 18 + 5 > 17.
                if (indexCurrent + 5 > cache_UIVertexList.Count - 1)
                    return;

                // A rich-text character whose quad has zero width and height is skipped and never
                // becomes the previous character.
                if (rich && GetTextCharHeight(i) == 0f && GetTextCharWidth(i) == 0f)
                {
                    continue;
                }

                // Moves to the next line once i reaches that line's first character index. At most
                // one line is advanced per character.
                if (lineCurrent < cache_MoveVertex_LineInfo.Count - 1)
                {
                    if (i >= cache_MoveVertex_LineInfo[lineCurrent + 1].startCharIdx)
                    {
                        lineCurrent += 1;
                        stackPositionY = cache_MoveVertex_LineInfo[lineCurrent].topY;
                    }
                }

                // indexPrevious still holds the last processed character here. It shifts into
                // indexPreviousPrevious together with its type, and then indexPrevious is set to
                // the current i.
                if (indexPrevious >= 0)
                {
                    indexPreviousPrevious = indexPrevious;
                    cache_MoveVertex_PreviousType = cache_MoveVertex_CurrentType;
                }

                indexPrevious = i;
                cache_MoveVertex_CurrentType = CheckCharacterType(ref_Text.text[indexPrevious]);

                // The base is recorded before GetXOffset runs. It becomes the current character
                // only when that character is not a mark, and GetXOffset then returns 0 anyway.
                if (cache_MoveVertex_CurrentType != CharacterType.LowerMark && cache_MoveVertex_CurrentType != CharacterType.UpperMark)
                {
                    cache_MoveVertex_LastNormalCharIndex = indexPrevious;
                }

                cache_MoveVertex_Offset.x = Internal_MoveVertex_GetXOffset(indexPrevious, indexPreviousPrevious);
                cache_MoveVertex_Offset.y = Internal_MoveVertex_GetYOffset(indexPrevious, indexPreviousPrevious, stackPositionY); // จัดตำแหน่ง y

                if (cache_MoveVertex_Offset == Vector3.zero)
                    continue;

                // Later characters read these moved positions through GetTextCharPositionY, which
                // is how stacked marks build on each other.
                for (int j = 0; j < 6; ++j)
                {
                    temp_Vert = cache_UIVertexList[indexCurrent + j];
                    temp_Vert.position -= cache_MoveVertex_Offset;
                    cache_UIVertexList[indexCurrent + j] = temp_Vert;
                }

                cache_IsModified = true;
            }
        }
        /// <summary>
        /// The result is nonzero only for an upper mark that has a previous character and whose
        /// base is in the long upper tail table. It is then 0.2 of the base width, so a base 20
        /// units wide moves the mark 4 units left.
        /// </summary>
        private float Internal_MoveVertex_GetXOffset(int _index, int _previous)
        {
            if (_previous >= 0 && cache_MoveVertex_CurrentType == CharacterType.UpperMark)
            {
                if (IsLongUpperTailChar(ref_Text.text[cache_MoveVertex_LastNormalCharIndex]))
                {
                    cache_MoveVertex_CurrentUpperOffset = 0.2f * GetTextCharWidth(cache_MoveVertex_LastNormalCharIndex);
                }

                return cache_MoveVertex_CurrentUpperOffset;
            }
            else
            {
                cache_MoveVertex_CurrentUpperOffset = 0f;
                return 0f;
            }
        }
        /// <summary>
        /// Returns how far down to move the current character. An upper mark after an upper mark or
        /// a DynamicHeight character gets its bottom placed on that character's current top.
        /// Example: bottom 45, previous bottom 30 and previous height 10 give 5, so the bottom ends
        /// at 40. Any other upper mark gets its bottom set to the scaled line top minus
        /// cache_CalculateHeight. Example: bottom 95, top 100, multiplier 1 and height 12 give 7,
        /// so the bottom ends at 88.
        /// </summary>
        private float Internal_MoveVertex_GetYOffset(int _index, int _previous, float _cursorPositionY) // ตำแหน่งของสระ/วรรณยุกต์ต่อคำนี้
        {
            if (cache_MoveVertex_CurrentType == CharacterType.UpperMark)
            {
                if (cache_MoveVertex_PreviousType == CharacterType.UpperMark || cache_MoveVertex_PreviousType == CharacterType.DynamicHeight)
                {
                    if (_previous >= 0)
                    {
                        return (GetTextCharPositionY(_index) - GetTextCharPositionY(_previous) - GetTextCharHeight(_previous));
                    }
                }

                return (GetTextCharPositionY(_index) - (_cursorPositionY * cache_CursorHeightMultiplier)) + cache_CalculateHeight; 
            }
            else if (cache_MoveVertex_CurrentType == CharacterType.LowerMark && _previous >= 0)
            {
                if (cache_MoveVertex_PreviousType == CharacterType.LongLowerTail)
                {
                    // Example: a previous character 30 units high moves the mark 8.7 down.
                    return (0.29f * GetTextCharHeight(_previous));
                }
                else if (cache_MoveVertex_PreviousType == CharacterType.LowerMark)
                {
                    // Puts this mark's top at the previous mark's bottom. Example: bottom 12,
                    // height 6 and previous bottom 10 give 8, so the bottom ends at 4.
                    return (GetTextCharPositionY(_index) - (GetTextCharPositionY(_previous) - GetTextCharHeight(_index)));
                }
            }

            return 0f;
        }

        #region Get Data Methoid
        /// <summary>
        /// The first and third vertices are opposite corners of the quad. Reads the cache, so it
        /// reflects moves already made in this pass.
        /// </summary>
        public float GetTextCharWidth(int _index)
        {
            return (cache_UIVertexList[(_index << 2) + (_index << 1) + 2].position.x - cache_UIVertexList[(_index << 2) + (_index << 1)].position.x);
        }
        public float GetTextCharHeight(int _index)
        {
            return (cache_UIVertexList[(_index << 2) + (_index << 1)].position.y - cache_UIVertexList[(_index << 2) + (_index << 1) + 2].position.y);
        }
        /// <summary>
        /// GetYOffset treats the fifth of the six vertices as the bottom of the glyph.
        /// </summary>
        public float GetTextCharPositionY(int _index)
        {
            return cache_UIVertexList[(_index << 2) + (_index << 1) + 4].position.y;
        }
        #endregion

        #region Check Character Type Method 
        /// <summary>
        /// Any character outside every table, such as a space or a Latin letter, is Normal.
        /// </summary>
        private CharacterType CheckCharacterType(char _char) // เช็คว่าใช่ สระ/อักษรนำ และ อักษรควบกล้ำ ตัวนี้มั้ย
        {
            if (IsUpperMark(_char)) // เช็คว่าใช่ สระ/อักษรนำ ตัวนี้มั้ย
            {
                return CharacterType.UpperMark;
            }
            else if (IsLowerMark(_char)) // เช็คว่าใช่ อักษรควบกล้ำ ตัวนี้มั้ย
            {
                return CharacterType.LowerMark;
            }
            else if (IsLongLowerTailChar(_char)) // เช็คว่าใช่ ตัวอักษร ญ ฎ ฎ ฏ ฤ ฐ ฦ ตัวนี้มั้ย
            {
                return CharacterType.LongLowerTail;
            }
            else if (IsLongUpperTailChar(_char)) // เช็คว่าใช่ ตัวอักษร ป ฟ ฝ ตัวนี้มั้ย
            {
                return CharacterType.LongUpperTail;
            }
            else if (IsDynamicHeightChar(_char)) // เช็คว่าใช่ ฬ ตัวนี้มั้ย
            {
                return CharacterType.DynamicHeight;
            }
            else
            {
                return CharacterType.Normal;
            }
        }
        /// <summary>
        /// Linear scans over the small tables. Each method returns on the first match.
        /// </summary>
        private bool IsUpperMark(char _value) // อักษรนำ / สระ
        {
            for (int i = 0; i < const_UpperMark.Length; i++)
            {
                if (_value == const_UpperMark[i])
                    return true;
            }
            return false;
        }
        private bool IsLowerMark(char _value) // อักษรควบกล้ำ
        {
            for (int i = 0; i < const_LowerMark.Length; i++)
            {
                if (_value == const_LowerMark[i])
                    return true;
            }
            return false;
        }
        private bool IsLongUpperTailChar(char _value) // อักษรสูง
        {
            for (int i = 0; i < const_LongUpperTailChar.Length; i++)
            {
                if (_value == const_LongUpperTailChar[i])
                    return true;
            }
            return false;
        }
        private bool IsLongLowerTailChar(char _value) // อักษรต่ำ
        {
            for (int i = 0; i < const_LongLowerTailChar.Length; i++)
            {
                if (_value == const_LongLowerTailChar[i])
                    return true;
            }
            return false;
        }
        private bool IsDynamicHeightChar(char _value) // ตัว ฬ
        {
            for (int i = 0; i < const_DynamicHeightChar.Length; i++)
            {
                if (_value == const_DynamicHeightChar[i])
                    return true;
            }
            return false;
        }
        #endregion
    }
}
