/*
 * Turns numbers, times and colours into display strings, and trims or wraps text by a display
 * width. Number formatting uses .NET custom and standard format strings with the current culture's
 * separators. Composed strings are built through the pooled MelreLix.StringBuilder.StringFormat.
 * CutString and SplitStringByLength share one width rule: characters below 128 count as one unit
 * and all others as two. The colour helpers parse six-digit hex text into a Color32.
 */
using System;
using UnityEngine;

using Teldetec.Memory;

namespace MelreLix
{
    public class StringUtility
    {
        /// <summary>
        /// Values under 1000, including every negative value, come back as plain digits from
        /// ToString. Larger values get the current culture's group separators: with a comma
        /// separator, 1234 becomes "1,234" through "#0,00", and 999999 becomes "999,999" through
        /// the last branch.
        /// </summary>
        public static string ConvertStringToMoney(long numberToConvert)
        {
            string result = string.Empty;
            if (numberToConvert < 1000)
            {
                return numberToConvert.ToString();
            }
            if (numberToConvert <= 0)
            {
                result = numberToConvert.ToString("0");
            }
            else if (numberToConvert < 10)
            {
                result = numberToConvert.ToString("#0");
            }
            else if (numberToConvert < 1000)
            {
                result = numberToConvert.ToString("#,00");
            }
            else if (numberToConvert < 10000)
            {
                result = numberToConvert.ToString("#0,00");
            }
            else
            {
                result = numberToConvert.ToString("#,000,00");
            }
            return result;
        }

        /// <summary>
        /// Follows the same rules as the long overload. Below 1000 the default float ToString keeps
        /// any fraction, so 12.5 stays "12.5". From 1000 upward the format strings have no decimal
        /// part, so 1234.6 rounds to "1,235".
        /// </summary>
        public static string ConvertStringToMoney(float numberToConvert)
        {
            string result = string.Empty;
            if (numberToConvert < 1000.0f)
            {
                return numberToConvert.ToString();
            }
            if (numberToConvert <= 0)
            {
                result = numberToConvert.ToString("0");
            }
            else if (numberToConvert < 10)
            {
                result = numberToConvert.ToString("#0");
            }
            else if (numberToConvert < 1000)
            {
                result = numberToConvert.ToString("#,00");
            }
            else if (numberToConvert < 10000)
            {
                result = numberToConvert.ToString("#0,00");
            }
            else
            {
                result = numberToConvert.ToString("#,000,00");
            }
            return result;
        }
        /// <summary>
        /// Below 1000 the value is rounded and grouped with no decimals, so 999.6 becomes "1,000".
        /// From 1,000 it is divided by 1000 and shown with one decimal and a K, so 12,500 becomes
        /// "12.5K". From 1,000,000 it is divided by a million and gets an M, so 2,345,678 becomes
        /// "2.3M".
        /// </summary>
        public static string ConvertStringToDamageMeter(double numberToConvert)
        {
            string result = string.Empty;
            if (numberToConvert < 1000.0f)
            {
                return numberToConvert.ToString("N0");
            }

            if ( numberToConvert >= 1000000.0f )
            {
                numberToConvert = numberToConvert / 1000000.0f;
                result = StringBuilder.StringFormat("{0}M", numberToConvert.ToString("N1"));
            }
            else if ( numberToConvert >= 1000.0f )
            {
                numberToConvert = numberToConvert / 1000.0f;
                result = StringBuilder.StringFormat("{0}K", numberToConvert.ToString("N1"));
            }

            return result;
        }

        public static string ConvertStringToStore(string strValue)
        {
            string tempResult = string.Empty;
            // The prefix depends on BillingManager.eBillingType: a backslash and a space for
            // Google, a dollar sign and a space for iOS. Any other type yields an empty string
            // rather than the bare value.
            if (BillingManager.eBillingType == Teldetec.COMMON.eBillingManager_Type.BillingManager_Google)
            {
                tempResult = StringBuilder.StringFormat ("\\ {0}", strValue);
            }
            else if (BillingManager.eBillingType == Teldetec.COMMON.eBillingManager_Type.BillingManager_IOS)
            {
                tempResult = StringBuilder.StringFormat("$ {0}", strValue);
            }
            return tempResult;
        }

        /// <summary>
        /// Keeps leading characters while their total width stays within maxSize. For example,
        /// "abéé" with maxSize 4 reaches widths 1, 2, 4 and 6, so it keeps "abé" and stops at the
        /// second é. Trim runs only when the text is cut, and null or empty input returns an empty
        /// string.
        /// </summary>
        public static string CutString(string strValue, int maxSize)
        {
            string result = string.Empty;
            if (strValue != null && strValue != string.Empty)
            {
                int charValue = 0;
                int stringSize = 0;

                char[] charArray = new char[strValue.Length];
                TKMarshal.StringChar(strValue, ref charArray);

                for (int i = 0; i < charArray.Length; ++i)
                {
                    charValue = Convert.ToInt32(charArray[i]);
                    if (charValue < 0 || charValue >= 128)
                    {
                        stringSize += 2;
                    }
                    else
                    {
                        stringSize++; 
                    }


                    if (stringSize <= maxSize)
                    {
                        // Substring(i, 1) reads from strValue, so each kept character is the
                        // original text at the same index the width was measured on.
                        result += strValue.Substring(i, 1);
                    }
                    else
                    {
                        result = result.Trim();
                        break;
                    }
                }
            }
            return result;
        }

        public static string AddEllipsis(string strValue)
        {
            string result = string.Empty;
            result = StringBuilder.StringFormat("{0}...", strValue);
            return result;
        }

        /// <summary>
        /// Appends a line break each time the total width reaches size, then restarts the count.
        /// For example, "abcde" with size 2 gives ab, a break, cd, a break, then e. When the width
        /// lands exactly on size at the last character, the result ends with a break.
        /// </summary>
        public static string SplitStringByLength(string strValue, int size)
        {
            string result = string.Empty;
            if (strValue != null && strValue != string.Empty)
            {
                int charValue = 0;
                int stringSize = 0;

                char[] charArray = new char[strValue.Length];
                TKMarshal.StringChar(strValue, ref charArray);

                for (int i = 0; i < charArray.Length; ++i)
                {
                    charValue = Convert.ToInt32(charArray[i]);
                    if (charValue < 0 || charValue >= 128)
                    {
                        stringSize += 2;
                    }
                    else
                    {
                        stringSize++;
                    }

                    result += strValue.Substring(i, 1);

                    if (stringSize >= size)
                    {
                        result += '\n';
                        stringSize = 0;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the decimal digits most significant first, so 907 gives [9, 0, 7]. A leading
        /// minus sign does not parse, so -12 gives [0, 1, 2] with the sign's slot set to 0.
        /// </summary>
        public static int[] GetNumberInfo(long i64Value)
        {
            string text = i64Value.ToString();
            int[] values = new int[text.Length];
            for (int i = text.Length - 1; i >= 0; i--)
            {
                int.TryParse(text.Substring(i, 1), out values[i]);
            }
            return values;
        }
        //리턴값은 순서 ( 1의자리, 10의자리 ... ...)
        public static int[] GetNumberInfoReverse(long i64Value)
        {
            // For example, 1234 gives [4, 3, 2, 1]. For -12 the unparsable minus sign lands last
            // as 0, giving [2, 1, 0].
            string text = i64Value.ToString();
            int[] values = new int[text.Length];

            int startIndex = 0;
            for (int i = text.Length - 1; i >= 0; i--)
            {
                int.TryParse(text.Substring(i, 1), out values[startIndex]);
                startIndex++;
            }
            return values;
        }

        /// <summary>
        /// Zero-pads single digits to two characters, so 7 becomes "07", while 10 and above are
        /// returned unchanged.
        /// </summary>
        public static string SetLabelTimer( int i64Time )
        {
            string resultString = string.Empty;
            if ( i64Time < 10 )
            {
                resultString = StringBuilder.StringFormat("0{0}", i64Time);
            }
            else
            {
                resultString = i64Time.ToString();
            }

            return resultString;
        }
        
        public static string GetHMSByDateTime(System.DateTime dateTime)
        {
            // Every field is zero-padded, so 9:05:03 becomes "09:05:03". Hour runs from 0 to 23.
            return StringBuilder.StringFormat("{0}:{1}:{2}", dateTime.Hour.ToString("00"), dateTime.Minute.ToString("00"), dateTime.Second.ToString("00"));
        }

        /// <summary>
        /// Reads the first six characters as RR, GG and BB hex pairs, so "FF8000" gives (255, 128,
        /// 0, byAlpha). A leading # or fewer than six characters makes Convert.ToByte or Substring
        /// throw. Null or empty input returns the default Color32, whose alpha is 0 as well.
        /// </summary>
        public static Color32 GetColorToHex(string strColor, byte byAlpha = 255)
        {
            if ( strColor == null || strColor == string.Empty)
            {
                return new Color32();
            }

            Color32 colorValue = new Color32(
                        ChangeStringHexToByte(strColor.Substring(0, 2)),
                        ChangeStringHexToByte(strColor.Substring(2, 2)),
                        ChangeStringHexToByte(strColor.Substring(4, 2)),
                        byAlpha);
            return colorValue;
        }

        public static byte ChangeStringHexToByte(string strColor)
        {
            if ( strColor == null || strColor == string.Empty )
            {
                return 0;
            }

            // The base-16 parse accepts upper or lower case, and non-hex text throws.
            return Convert.ToByte(strColor, 16);
        }
    }
}
