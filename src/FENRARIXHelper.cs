using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEngine.SceneManagement;
#endif
using System;

public static class FENRARIXHelper
{
    public static string CurrentEpochTime(long timeStamp)
    {
        double time = 0;
        string convert_time = string.Empty;

        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timeStamp);
        DateTime dateTime_pcAccess = DateTime.UtcNow;

        time = (dateTime_pcAccess - dateTime).TotalSeconds;
        if (time >= 86400)
        {
            convert_time += string.Empty + Mathf.Floor((float)time / 86400f) + " day ago ";
        }
        else if (time >= 3600)
        {
            convert_time += string.Empty + Mathf.Floor((float)time / 3600f) + " hour ago ";
        }
        else if (time >= 60)
        {
            convert_time += string.Empty + Mathf.Floor((float)time / 60f) + " min ago ";
        }

        return convert_time;
    }

    public static string ConvertTime(long time)
    {
        string convert_time = string.Empty;
        if (time >= 31536000)
        {
            convert_time += string.Empty + Mathf.Floor(time / 31536000f) + " year ago ";
        }
        else if (time >= 86400)
        {
            convert_time += string.Empty + Mathf.Floor(time / 86400f) + " day ago ";
        }
        else if (time >= 3600)
        {
            convert_time += string.Empty + Mathf.Floor(time / 3600f) + " hour ago ";
        }
        else if (time >= 60)
        {
            convert_time += string.Empty + Mathf.Floor(time / 60f) + " min ago ";
        }

        return convert_time;
    }

    /// <summary>
    /// Scopes the number is positive.
    /// </summary>
    /// <returns>The input, at least 1.</returns>
    /// <param name="input">Input.</param>
    public static int ScopePositiveInt(int input)
    {
        int scoped_number = input;
        if (scoped_number <= 0)
        {
            scoped_number = 1;
        }

        if (!CheckIntegerIsNotOverflow(scoped_number))
        {
            scoped_number = Int32.MaxValue;
        }

        return scoped_number;
    }

    /// <summary>
    /// Scopes the sum number.
    /// </summary>
    /// <returns>The sum number.</returns>
    /// <param name="value1">Value1.</param>
    /// <param name="value2">Value2.</param>
    public static int ScopeSumInt(int value1, int value2)
    {
        int scoped_number = 0;

        if (CheckIntegerIsNotOverflow(value1, value2, "+"))
        {
            scoped_number = value1 + value2;
        }
        else
        {
            scoped_number = Int32.MaxValue;
        }

        return scoped_number;
    }

    /// <summary>
    /// Checks the integer is not overflow.
    /// </summary>
    /// <returns><c>true</c>, if integer is not overflow was checked, <c>false</c> otherwise.</returns>
    /// <param name="value1">Value1.</param>
    public static bool CheckIntegerIsNotOverflow(int value1)
    {
        int result = 0;
        try
        {
            result = value1;
        }
        catch (OverflowException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks the integer is not overflow.
    /// </summary>
    /// <returns>The integer is not overflow.</returns>
    /// <param name="value1">Value1.</param>
    /// <param name="value2">Value2.</param>
    public static bool CheckIntegerIsNotOverflow(int value1, int value2, string operation)
    {
        int result = 0;
        try
        {
            if (operation == "+")
            {
                result = checked(value1 + value2);
            }
            else if (operation == "*")
            {
                result = checked(value1 * value2);
            }
            else if (operation == "-")
            {
                result = checked(value1 - value2);
            }
            else if (operation == "/")
            {
                result = value1 / value2;
            }
            else
            {
                return false;   
            }
            
        }
        catch (OverflowException)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Simplies the round.
    /// </summary>
    /// <returns>The round.</returns>
    /// <param name="value">Value.</param>
    /// <param name="round_up">Round up.</param>
    public static int SimplyRoundUp(int value, int round_up)
    {
        int desire_length = 0;
        int calculate_position = 1; // can't not be zero
        int calculate_value = 0;
        int remain_value = 0;

        if (round_up <= 0)
        {
            return value;
        }

        desire_length = GetLengthNumber(value);
        if (desire_length >= round_up + 1)
        {
            calculate_position = desire_length - round_up;
        }
        else
        {
            return value;
        }

        calculate_value = Mathf.RoundToInt(Mathf.Pow(10, calculate_position));
        if (value % calculate_value > 0)
        {
            remain_value = value % calculate_value;
        }

        if (remain_value > 0)
        {
            value -= remain_value;
        }

        return value;
    }

    /// <summary>
    /// Gets the length number.
    /// </summary>
    /// <returns>The length number.</returns>
    /// <param name="value">Value.</param>
    public static int GetLengthNumber(int value)
    {
        int length = value.ToString().Length;

        return length;
    }

    /// <summary>
    /// Converts the null string.
    /// </summary>
    /// <returns>The null string.</returns>
    /// <param name="str">String.</param>
    public static string ConvertNullString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }

        return str;
    }

    /// <summary>
    /// Converts the currency.
    /// </summary>
    /// <returns>The currency.</returns>
    /// <param name="money">Money.</param>
    public static string ConvertCurrency(System.Int32 money)
    {
        if (money == 0)
        {
            return string.Empty + money;
        }

        return string.Format("{0:#,###}", money);
    }

    /// <summary>
    /// Converts the currency.
    /// </summary>
    /// <returns>The currency.</returns>
    /// <param name="money">Money.</param>
    public static string ConvertCurrency(float money)
    {
        if (money == 0f)
        {
            return string.Empty + money;
        }

        return string.Format("{0:#,###.##}", money);
    }

    public static string FormatShortName(string name, int maxLength)
    {
        if(name.Length > maxLength)
        {
            return name.Substring(0, maxLength) + "..";
        }
        return name;
    }

    public static float ConvertPercentFractionRate(int data, int maxCompare)
    {
    	float out_rate = 0.0f;

    	out_rate = Mathf.CeilToInt((data * 100) / maxCompare);
    	out_rate *= 0.01f;
    	if(out_rate > 1f) out_rate = 1f;
    	if(out_rate < 0f) out_rate = 0f;

    	return out_rate;
    } 

    public static int ConvertRateToPercent(float rate)
    {
    	int percent = (int)(rate * 100);
    	return percent;
    }

    public static string ConvertShortCurrency(this int money, bool needDecimalRemain)
    {
        int result = money;
        float withdraw = 0.0f;
        float remain = 0.0f;
        bool negative = false;
        bool shorten = false;
        string convert_text = string.Empty;

        if (money < 0)
        {
            negative = true;
            result = Math.Abs(money);
        }

        if (result >= 1000000)
        {
            //millions
            withdraw = result / 1000000;
            remain = result % 1000000; 
            remain /= 1e6f;
            shorten = true;

            if (needDecimalRemain)
            {
                withdraw += remain;
                convert_text = string.Format("{0:#,###.##}", withdraw) + " M";
            }
            else
            {
                convert_text = string.Format("{0:#,###}", withdraw) + " M";
            }
        }
        else if (result >= 1000)
        {
            //thousands
            withdraw = result / 1000;
            remain = (result % 1000) * 0.001f; 
            shorten = true;

            if (needDecimalRemain)
            {
                withdraw += remain;
                convert_text = string.Format("{0:#,###.###}", withdraw) + " K";
            }
            else
            {
                convert_text = string.Format("{0:#,###}", withdraw) + " K";
            }
        }

        if (!shorten)
        {
            //hundreds
            convert_text = result.ToString("#,0");
        }

        if (negative)
        {
            return convert_text = "-" + convert_text;
        }

        return convert_text;
    }

    public static string ConvertShortCurrency(int money, int digit = 4, bool toUpper = true)
    {
        bool negative = false;
        bool shorten = false;
        string convert_text = string.Empty;
        int result = money;

        if (money < 0)
        {
            negative = true;
            result = Math.Abs(money);
        }

        if (result.ToString().Length > digit)
        {
            return ConvertShortCurrency(money, toUpper);
        }

        if (negative)
        {
            convert_text = "-" + result.ToString("#,0");
            return convert_text;
        }

        convert_text = result.ToString("#,0");

        return convert_text;
    }
    
    public static string ConvertLongToShortCurrency(long money, bool needDecimalRemain)
    {
        long result = money;
        float withdraw = 0.0f;
        float remain = 0.0f;
        bool negative = false;
        bool shorten = false;
        string convert_text = string.Empty;

        if (result >= 1000000000L)
        {
            //billion
            withdraw = result / 1000000000L;
            remain = result % 1000000000L;
            remain /= 1e9f;
            shorten = true;

            if (needDecimalRemain)
            {
                withdraw += remain;
                convert_text = string.Format("{0:#,###.##}", withdraw) + " B";
            }
            else
            {
                convert_text = string.Format("{0:#,###}", withdraw) + " B";
            }
        }
        else if (result >= 1000000L)
        {
            //millions
            withdraw = result / 1000000L;
            remain = result % 1000000L;
            remain /= 1e6f;
            shorten = true;

            if (needDecimalRemain)
            {
                withdraw += remain;
                convert_text = string.Format("{0:#,###.##}", withdraw) + " M";
            }
            else
            {
                convert_text = string.Format("{0:#,###}", withdraw) + " M";
            }
        }
        else if (result >= 1000L)
        {
            //thousands
            withdraw = result / 1000L;
            remain = (result % 1000L) * 0.001f;
            shorten = true;

            if (needDecimalRemain)
            {
                withdraw += remain;
                convert_text = string.Format("{0:#,###.###}", withdraw) + " K";
            }
            else
            {
                convert_text = string.Format("{0:#,###}", withdraw) + " K";
            }
        }

        if (!shorten)
        {
            //hundreds
            convert_text = money.ToString("#,0");
        }

        if (negative)
        {
            return convert_text = "-" + convert_text;
        }

        return convert_text;
    }

    public static string ConvertLongToShortCurrency(long money, int limit_legnth, bool needDecimalRemain)
    {
        bool negative = false;
        bool shorten = false;
        string convert_text = string.Empty;
        long result = money;

        if (money < 0L)
        {
            negative = true;
            result = Math.Abs(money);
        }

        if (result.ToString().Length > limit_legnth)
        {
            return ConvertLongToShortCurrency(money, needDecimalRemain);
        }

        if (negative)
        {
            convert_text = "-" + result.ToString("#,0");
            return convert_text;
        }

        convert_text = result.ToString("#,0");

        return convert_text;
    }

    #region convert method or class.

    public static Sprite ConvertTextureToSprite(Texture2D tx2d)
    {
        var sp = Sprite.Create(tx2d,
            new Rect(0f, 0f, tx2d.width, tx2d.height),
            new Vector2(0.5f, 0.5f));

        return sp;
    }

    #endregion
    
    #region NGUI like methods

    public static GameObject AddChild (GameObject parent) { return AddChild (parent, true); }

    /// <summary>
    /// Instantiate an object and add it to the specified parent.
    /// </summary>

    public static GameObject AddChild (GameObject parent, bool undo)
    {
        GameObject go = new GameObject();

        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Instantiate an object and add it to the specified parent.
    /// </summary>

    public static GameObject AddChild (GameObject parent, GameObject prefab)
    {
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Call active on the specified object without setting it unnecessarily.
    /// </summary>

    public static void SetActive (GameObject obj, bool setActive)
    {
        if (obj != null && obj.activeSelf != setActive) obj.SetActive(setActive);
    }

    public static void SetActive (Text obj, bool setActive)
    {
        if (obj != null && obj.gameObject.activeSelf != setActive) obj.gameObject.SetActive(setActive);
    }

    public static void SetActive (Image obj, bool setActive)
    {
        if (obj != null && obj.gameObject.activeSelf != setActive) obj.gameObject.SetActive(setActive);
    }

    public static void SetActive (RawImage obj, bool setActive)
    {
        if (obj != null && obj.gameObject.activeSelf != setActive) obj.gameObject.SetActive(setActive);
    }

    #endregion
    #region position

    // align center : number == input,  title = x to be flow
    public static void AlignCenter(RectTransform prefix, Text number){
        float diff = (number.preferredWidth - prefix.rect.width) * .5f;
        number.rectTransform.anchoredPosition = new Vector2(-diff, number.rectTransform.anchoredPosition.y);
        prefix.anchoredPosition = new Vector2(-diff, prefix.anchoredPosition.y);
    }

    // align right : number == input, title = x to be flow.
    public static void AlignRight(RectTransform prefix, Text number){
        float diff = number.preferredWidth + prefix.rect.position.x ;
        prefix.anchoredPosition = new Vector2(diff, prefix.anchoredPosition.y);
    }
    #endregion

    #region scaling
    
    public static void ScalingFormText(Text text){
        
        text.rectTransform.sizeDelta = new Vector2( text.preferredWidth , text.rectTransform.sizeDelta.y );

    }

    #endregion

}
