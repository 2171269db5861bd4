/*
 * String helpers for counters: IncrementString returns the next value of an alphanumeric counter,
 * and GetRightNumbers extracts the number at the end of a string.
 */
using System.Text.RegularExpressions;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public class StringTools
    {
        /// <summary>
        /// 获取递增字符串
        /// </summary>
        /// <param name="input">0,1,9,z,重Z,A</param>
        /// <returns>类似AAA递增到AAZ后,方式为AB,AC...AY,AZ,BA,BB...... BZ,CA, CB...</returns>
        public static string IncrementString(string input)
        {
            // Null or empty input starts the sequence at "0".
            if (string.IsNullOrEmpty(input))
                return "0";
            char[] chars = input.ToCharArray();
            int i = chars.Length - 1;
            bool carry = true;

            // Works from the rightmost character leftward like an odometer. A digit, lowercase
            // letter or uppercase letter rolls over within its own class, and only a rollover
            // carries one step to the left. Examples: "AZ" gives "BA", "a9" gives "b0", "A1" gives
            // "A2".
            while (i >= 0 && carry)
            {
                char c = chars[i];

                if (char.IsDigit(c))
                {
                    if (c == '9')
                    {
                        chars[i] = '0';
                        carry = true;
                    }
                    else
                    {
                        chars[i] = (char)(c + 1);
                        carry = false;
                    }
                }
                else if (char.IsLower(c))
                {
                    if (c == 'z')
                    {
                        chars[i] = 'a';
                        carry = true;
                    }
                    else
                    {
                        chars[i] = (char)(c + 1);
                        carry = false;
                    }
                }
                else if (char.IsUpper(c))
                {
                    if (c == 'Z')
                    {
                        chars[i] = 'A';
                        carry = true;
                    }
                    else
                    {
                        chars[i] = (char)(c + 1);
                        carry = false;
                    }
                }
                else
                {
                    //不是数字字母不处理
                    carry = false;
                }

                i--;
            }

            // A carry left after the loop means every character rolled over. One new character of
            // the same class as the first character is then put in front: "99" gives "100", "zz"
            // gives "aaa", "Z9" gives "AA0". A character that is not a digit or letter stops the
            // carry, so "-9" gives "-0" with nothing added.
            if (carry)
            {
                if (chars.Length > 0)
                {
                    char firstChar = chars[0];
                    if (char.IsDigit(firstChar))
                        return 1 + new string(chars);
                    else if (char.IsLower(firstChar))
                        return "a" + new string(chars);
                    else
                        return "A" + new string(chars);
                }
                else
                {
                    return "1";
                }

            }

            return new string(chars);
        }

        /// <summary>
        /// 获取尾部数字
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetRightNumbers(string input)
        {
            // Returns the digits at the end of the string, "1" when there are none, and an empty
            // string for null or empty input. Examples: "AB12" gives "12", "AB" gives "1".
            Regex regex = new Regex(@"\d+$");

            if (string.IsNullOrEmpty(input))
                return string.Empty;

            Match match = regex.Match(input);
            return match.Success ? match.Value : "1";
        }
    }
}
