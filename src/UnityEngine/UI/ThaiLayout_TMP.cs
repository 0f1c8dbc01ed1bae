/*
 * Applies the same Thai mark placement to a TextMeshProUGUI, working on TMP character info and
 * per-material vertex arrays. ValidateText caches the font's cap height and point size and sets
 * cache_CalculateHeight. It then replaces each 'ำ' with 'ํา' and rebuilds the string, adding
 * spaces before lower marks that follow upper marks and moving 'ํ' in front of an upper mark it
 * follows. ModifyVertices regenerates the mesh, walks the visible characters and moves mark quads.
 * It also writes each new bottom into the character info, so later marks stack on it. ValidateText
 * has to run before each ModifyVertices call, because it sets cache_CalculateHeight and resets the
 * last base index.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/ThaiLayout_TMP", 15)]
    [RequireComponent(typeof(TextMeshProUGUI))]
    [ExecuteInEditMode]
    public class ThaiLayout_TMP : MonoBehaviour
    {
        #region Define Value
        /// <summary>
        /// Same classes as ThaiLayout without DynamicHeight; here 'ฬ' belongs to the long upper
        /// tail table.
        /// </summary>
        public enum CharacterType
        {
            Normal,

            LowerMark,

            UpperMark,
            LongUpperTail,
            LongLowerTail,
        }

        private static readonly char[] const_UpperMark = new char[] { '่', '้', '๊', '๋', '็', 'ํ', 'ั', 'ิ', 'ี', 'ื', 'ึ', '์' };
        private static readonly char[] const_LowerMark = new char[] { 'ุ', 'ู', 'ฺ' };
        private static readonly char[] const_LongUpperTailChar = new char[] { 'ป', 'ฟ', 'ฝ', 'ฬ' };
        private static readonly char[] const_LongLowerTailChar = new char[] { 'ญ', 'ฎ', 'ฏ', 'ฤ', 'ฐ', 'ฦ' };
        #endregion
        #region Cache Value
        /// <summary>
        /// Static, so every instance shares these queues. They are filled in ascending source-index
        /// order and consumed in that same order.
        /// </summary>
        private static Queue<int> cache_TextValidate_SpaceAddIndex = new Queue<int>();
        private static Queue<int> cache_TextValidate_SwapIndex = new Queue<int>();

        private char[] cache_TextValidate_CharArray;
        private string cache_TextValidate_String;

        private CharacterType cache_MoveVertex_CurrentType, cache_MoveVertex_PreviousType;
        private float cache_MoveVertex_CurrentUpperOffset;
        private string cache_MoveVertex_Text;
        private Vector3 cache_MoveVertex_Offset;
        private bool cache_MoveVertex_IsModified;
        private int cache_MoveVertex_LastNormalCharIndex = -1;

        /// <summary>
        /// The array belongs to textInfo.meshInfo, so writing its elements edits the mesh data
        /// directly.
        /// </summary>
        private Vector3[] cache_MoveVertex_Vertices;
        /// <summary>
        /// This is the characterInfo array itself, not a copy, so the bottomLeft changes made by
        /// GetYOffset stay in it for the rest of the pass.
        /// </summary>
        private TMP_CharacterInfo[] cache_MoveVertex_CharInfo;

        /// <summary>
        /// Height above the baseline where an upper mark's bottom is placed.
        /// </summary>
        private float cache_CalculateHeight;
        #endregion
        #region Font Data Value
        private TMP_FontAsset fontData_Font;
        private float fontData_CharOffset;
        private float fontData_FontSize;
        #endregion
        #region Temporary Value
        private float temp_Float;
        #endregion

        #region Variable Reference
        private TextMeshProUGUI _ref_Text;
        #endregion

        #region Reference Property
        /// <summary>
        /// Looked up on first use and kept in _ref_Text.
        /// </summary>
        public TextMeshProUGUI ref_Text
        {
            get
            {
                if (_ref_Text == null)
                {
                    _ref_Text = GetComponent<TextMeshProUGUI>();
                }

                return _ref_Text;
            }
        }
        #endregion

        private void Update()
        {
        }

        private void ValidateText()
        {
            cache_TextValidate_String = ref_Text.text;

            // Reset here rather than in ModifyVertices, which is why this method must run before
            // each vertex pass.
            cache_MoveVertex_LastNormalCharIndex = 0;

            if (fontData_Font != ref_Text.font)
            {
                fontData_Font = ref_Text.font;
                fontData_CharOffset = ref_Text.font.fontInfo.CapHeight;
                fontData_FontSize = ref_Text.font.fontInfo.PointSize;
            }

            // Text to char height
            if (ref_Text.font == null)
            {
                cache_CalculateHeight = fontData_FontSize * 0.035f;
            }
            else
            {
                // Example: cap height 40 at point size 80, shown at fontSize 36, gives 18.
                cache_CalculateHeight = (fontData_CharOffset * ref_Text.fontSize) / (fontData_FontSize);
            }

            if (cache_TextValidate_String.Contains("ำ"))
            {
                // Every occurrence is replaced, so the loops below only ever see the split form.
                cache_TextValidate_String = cache_TextValidate_String.Replace("ำ", "ํา");
            }

            int changeIndex = -1;
            int isSwap      = -1;
            int arrayIndex  =  0;

            cache_TextValidate_SpaceAddIndex.Clear();
            cache_TextValidate_SwapIndex    .Clear();

            // Records source indexes only, in two cases. First, a lower mark after an upper mark,
            // which gets a space before it. Second, an upper mark that is neither the first nor
            // the last character and is followed by 'ํ', which gets swapped with it. Example:
            // 'ก่ำ' became 'ก่ํา' above, index 1 is queued as a swap, and the output becomes
            // 'กํ่า'.
            for (int i = 0; i < cache_TextValidate_String.Length; i++)
            {
                if (i > 0 && IsLowerMark(cache_TextValidate_String[i]) && IsUpperMark(cache_TextValidate_String[i - 1]))
                {
                    cache_TextValidate_SpaceAddIndex.Enqueue(i);
                }

                if (i > 0 && i < cache_TextValidate_String.Length - 1 && IsUpperMark(cache_TextValidate_String[i]) && cache_TextValidate_String[i + 1] == 'ํ')
                {
                    cache_TextValidate_SwapIndex.Enqueue(i);
                }
            }

            // The output has one extra slot per queued space; swaps keep the length unchanged.
            cache_TextValidate_CharArray = new char[cache_TextValidate_SpaceAddIndex.Count + cache_TextValidate_String.Length];

            if (cache_TextValidate_SpaceAddIndex.Count > 0)
            {
                // changeIndex and isSwap each hold the next pending source index of their kind, or
                // -1 when none is left.
                changeIndex = cache_TextValidate_SpaceAddIndex.Dequeue();
            }

            if (cache_TextValidate_SwapIndex.Count > 0)
            {
                isSwap = cache_TextValidate_SwapIndex.Dequeue();
            }

            for (int i = 0; i < cache_TextValidate_CharArray.Length; i++)
            {
                // Output index i and source index arrayIndex drift apart by one per inserted
                // space; the queued indexes were taken from the source, so they are compared
                // with arrayIndex.
                if (arrayIndex == changeIndex)
                {
                    // arrayIndex is not advanced, so the next iteration writes the lower mark
                    // right after the space.
                    cache_TextValidate_CharArray[i] = ' ';

                    if (cache_TextValidate_SpaceAddIndex.Count > 0)
                    {
                        changeIndex = cache_TextValidate_SpaceAddIndex.Dequeue();
                    }
                    else
                    {
                        changeIndex = -1;
                    }
                }
                else if (arrayIndex == isSwap)
                {
                    // Writes the two source characters in reverse order and consumes both; with
                    // the loop's own increment, i advances by two.
                    cache_TextValidate_CharArray[i]     = cache_TextValidate_String[arrayIndex + 1];
                    cache_TextValidate_CharArray[i + 1] = cache_TextValidate_String[arrayIndex];

                    i += 1;
                    arrayIndex += 2;

                    if (cache_TextValidate_SwapIndex.Count > 0)
                    {
                        isSwap = cache_TextValidate_SwapIndex.Dequeue();
                    }
                    else
                    {
                        isSwap = -1;
                    }
                }
                else
                {
                    cache_TextValidate_CharArray[i] = cache_TextValidate_String[arrayIndex];
                    arrayIndex += 1;
                }
            }

            // The text is assigned on every call, whether or not anything changed.
            ref_Text.text = new string(cache_TextValidate_CharArray);
        }
        /// <summary>
        /// ForceMeshUpdate rebuilds the mesh and character info from the text first. Offsets
        /// therefore land on fresh geometry instead of adding onto the previous call's moves.
        /// </summary>
        private void ModifyVertices()
        {
            ref_Text.ForceMeshUpdate();

            int indexCurrent    = -1;
            int indexPrevious   = -1;
            int materialIndex   = -1;
            int vertexIndex     = -1;

            bool rich   = ref_Text.richText;
            // _ref_Text has already been filled by the ref_Text calls above.
            var textInfo = _ref_Text.textInfo;

            cache_MoveVertex_IsModified  = false;
            cache_MoveVertex_Text        = ref_Text.text;
            cache_MoveVertex_CharInfo    = ref_Text.textInfo.characterInfo;

            for (int i = 0; i < textInfo.characterCount; i++)
            {
                // Invisible characters such as spaces never become the previous character, so each
                // mark is compared with the last visible one.
                if (i >= cache_MoveVertex_CharInfo.Length || !cache_MoveVertex_CharInfo[i].isVisible)
                {
                    continue;
                }

                if (indexCurrent >= 0)
                {
                    indexPrevious = indexCurrent;
                }

                indexCurrent = i;
                cache_MoveVertex_CurrentType = CheckCharacterType(cache_MoveVertex_CharInfo[indexCurrent].character);

                if (indexPrevious >= 0)
                {
                    cache_MoveVertex_PreviousType = CheckCharacterType(cache_MoveVertex_CharInfo[indexPrevious].character);
                }

                cache_MoveVertex_Offset.x = GetXOffset(indexCurrent, indexPrevious);
                cache_MoveVertex_Offset.y = GetYOffset(indexCurrent, indexPrevious); // จัดตำแหน่ง y

                // Recorded after the offsets are computed, so GetXOffset sees the base that came
                // before the current character.
                if (cache_MoveVertex_CurrentType != CharacterType.LowerMark && cache_MoveVertex_CurrentType != CharacterType.UpperMark)
                {
                    cache_MoveVertex_LastNormalCharIndex = indexCurrent;
                }

                if (cache_MoveVertex_Offset == Vector3.zero)
                    continue;

                // Characters drawn with different materials sit in different meshInfo entries.
                // Their four vertices start at vertexIndex in that entry.
                materialIndex   = cache_MoveVertex_CharInfo[i].materialReferenceIndex;
                vertexIndex     = cache_MoveVertex_CharInfo[i].vertexIndex;

                cache_MoveVertex_Vertices = textInfo.meshInfo[materialIndex].vertices;

                // Example: an offset of (5, 7) moves the quad 5 units left and 7 units down.
                for (int j = 0; j < 4; j++)
                {
                    cache_MoveVertex_Vertices[vertexIndex + j] -= cache_MoveVertex_Offset;
                }

                cache_MoveVertex_IsModified = true;
            }

            if (cache_MoveVertex_IsModified)
            {
                // Pushes the edited vertex arrays to the meshes.
                ref_Text.UpdateVertexData();
            }
        }

        #region Get Data Methoid
        public float GetTextCharWidth(int _index)
        {
            return (cache_MoveVertex_CharInfo[_index].topRight.x - cache_MoveVertex_CharInfo[_index].topLeft.x);
        }
        public float GetTextCharHeight(int _index)
        {
            return (cache_MoveVertex_CharInfo[_index].topLeft.y - cache_MoveVertex_CharInfo[_index].bottomLeft.y);
        }
        /// <summary>
        /// Reads bottomLeft.y, which GetYOffset may already have lowered for earlier characters in
        /// this pass.
        /// </summary>
        public float GetTextCharPositionY(int _index)
        {
            return cache_MoveVertex_CharInfo[_index].bottomLeft.y;
        }
        #endregion

        #region Manipulate Character Methoid
        /// <summary>
        /// Same rule as ThaiLayout but with 0.25 of the base width, so a base 20 units wide moves
        /// the mark 5 units left.
        /// </summary>
        private float GetXOffset(int _index, int _previous)
        {
            if (_previous >= 0 && cache_MoveVertex_CurrentType == CharacterType.UpperMark)
            {
                if (IsLongUpperTailChar(cache_MoveVertex_CharInfo[cache_MoveVertex_LastNormalCharIndex].character))
                {
                    cache_MoveVertex_CurrentUpperOffset = 0.25f * GetTextCharWidth(cache_MoveVertex_LastNormalCharIndex);
                }

                return cache_MoveVertex_CurrentUpperOffset;
            }
            else
            {
                cache_MoveVertex_CurrentUpperOffset = 0f;
                return cache_MoveVertex_CurrentUpperOffset;
            }
        }
        /// <summary>
        /// Each branch also subtracts its result from the character's bottomLeft.y, so a following
        /// mark measures against the moved bottom. An upper mark after an upper mark sits on that
        /// mark's top. Any other upper mark gets its bottom set to baseLine +
        /// cache_CalculateHeight. Example: bottom 25, baseline 0 and height 18 give 7, so the
        /// bottom ends at 18. A lower mark drops by 0.29 of a long lower tail character's height,
        /// or puts its top at a previous lower mark's bottom.
        /// </summary>
        private float GetYOffset(int _index, int _previous) // ตำแหน่งของสระ/วรรณยุกต์ต่อคำนี้
        {
            if (cache_MoveVertex_CurrentType == CharacterType.UpperMark)
            {
                if (cache_MoveVertex_PreviousType == CharacterType.UpperMark)
                {
                    if (_previous >= 0)
                    {
                        temp_Float = (GetTextCharPositionY(_index) - GetTextCharPositionY(_previous) - GetTextCharHeight(_previous));
                        cache_MoveVertex_CharInfo[_index].bottomLeft.y -= temp_Float;
                        return temp_Float;
                    }
                }

                temp_Float = cache_MoveVertex_CharInfo[_index].bottomLeft.y - cache_MoveVertex_CharInfo[_index].baseLine - cache_CalculateHeight;
                cache_MoveVertex_CharInfo[_index].bottomLeft.y -= temp_Float;

                return temp_Float;
            }
            else if (cache_MoveVertex_CurrentType == CharacterType.LowerMark && _previous >= 0)
            {
                if (cache_MoveVertex_PreviousType == CharacterType.LongLowerTail)
                {
                    temp_Float = (0.29f * GetTextCharHeight(_previous));
                    cache_MoveVertex_CharInfo[_index].bottomLeft.y -= temp_Float;

                    return temp_Float;
                }
                else if (cache_MoveVertex_PreviousType == CharacterType.LowerMark)
                {
                    temp_Float = (GetTextCharPositionY(_index) - (GetTextCharPositionY(_previous) - GetTextCharHeight(_index)));
                    cache_MoveVertex_CharInfo[_index].bottomLeft.y -= temp_Float;

                    return temp_Float;
                }
            }

            return 0f;
        }
        #endregion

        #region Check Character Type Method 
        /// <summary>
        /// The four tables share no character, so the order of the checks never changes a result.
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
        #endregion
    }
}
