/*
 * Static helpers that turn config strings into numbers and arrays, convert Unix timestamps and
 * apply bet-level scaling. The array converters return null for null input and convert element by
 * element through the scalar parsers. Integer and long parsing fall back to the float parser,
 * which accepts a comma as the decimal point and uses invariant culture. parseConfigWithBetLevel
 * reads a leading "*" flag and a number, and value_with_betlevel then multiplies by the bet level
 * only when that flag is set.
 */
using UnityEngine;

namespace GameLogic {
    public class Util {
        /**
         * Двухмерный массив с целым типом приведение
         * string[][] => int[][] 
         */
        public
        static int[][]
        a_intval(string[][] list)
        {
            // A null outer list gives null, while a null row inside it gives a null row, because
            // a_intval2 returns null for null.
            int[][] ret = null;
            if (list != null)
            {
                ret = new int[list.Length][];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = a_intval2(list[i]);
                }
            }
            return ret;
        }

        /**
        * Одномерный массив с целым типом приведение
        * string[] => int[] 
        */
        public
        static int[]
        a_intval2(string[] list)
        {
            int[] ret = null;
            if (list != null)
            {
                ret = new int[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = Util.intval(list[i]);
                }
            }
            return ret;
        }

        /**
        * Одномерный массив с целым типом приведение с дефолтным значением
        * string[] => int[] 
        */        
        public
        static int[]
        a_intval2(string[] list, int def)
        {
            int[] ret = null;
            if (list != null)
            {
                ret = new int[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = intval(list[i], def);
                }
            }
            return ret;
        }

        /**
         * Одномерный массив в строку 
         * int[] => string[] 
         */
        public
            static string[]
            a_stringval(int[] list)
        {
            string[] ret = null;
            if (list != null)
            {
                ret = new string[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = list[i].ToString();
                }
            }
            return ret;
        }

        /**
        * Одномерный массив int из строки через запятую 
        * "1,2,3" => [1,2,3]
        */
        public
        static int[]
        a_intval3(string v)
        {
            if (v != null)
            {
                // Splits on commas only; spaces around each piece are accepted by int.TryParse,
                // and an empty piece such as the middle of "1,,2" becomes 0.
                return a_intval2(v.Split(new char[] { ',' }));
            }
            else
            {
                return null;
            }
        }


        public
        static int[]
        a_intval3(string v, int def)
        {
            if (v != null)
            {
                // Same split, but an empty or non-numeric piece takes def instead of 0.
                return a_intval2(v.Split(new char[] { ',' }), def);
            }
            else
            {
                return null;
            }
        }


        /**
        * int из строки
        */
        public
        static int
        intval(string v)
        {
            int output = 0;
            if (v != null)
            {
                // On failure TryParse resets output to 0, then floatval reads the text as a
                // decimal and the cast truncates toward zero: "3.7" and "3,7" both give 3, "-2.5"
                // gives -2, and text that is no number gives 0.
                if (!int.TryParse(v, out output))
                {
                    return (int)floatval(v);
                }
            }
            return output;
        }


        public
        static int
        intval(string v, int def)
        {
            int output = def;
            if (v != null)
            {
                // int.TryParse overwrites output with 0 on failure, so def survives only through
                // floatval: "abc" gives def, "2.9" gives 2, and null gives def.
                if (!int.TryParse(v, out output))
                {
                    return (int)floatval(v, def);
                }
            }
            return output;
        }
        

        /**
       * Двухмерный массив с long типом приведение
       * string[][] => long[][] 
       */
        public
        static long[][]
        a_longval(string[][] list)
        {
            long[][] ret = null;
            if (list != null)
            {
                ret = new long[list.Length][];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = a_longval2(list[i]);
                }
            }
            return ret;
        }

        /**
        * Одномерный массив с long типом приведение
        * string[] => long[] 
        */
        public
        static long[]
        a_longval2(string[] list)
        {
            long[] ret = null;
            if (list != null)
            {
                ret = new long[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = Util.longval(list[i]);
                }
            }
            return ret;
        }

        /**
        * Одномерный массив long из строки через запятую 
        * "1,2,3" => [1,2,3]
        */
        public
        static long[]
        a_longval3(string v)
        {
            if (v != null)
            {
                return a_longval2(v.Split(new char[] { ',' }));
            }
            else
            {
                return null;
            }
        }

        /**
        * long из строки
        */
        public
        static long
        longval(string v)
        {
            long output = 0;
            if (v != null)
            {
                // Same fallback as intval, with the result truncated to long: "12.5" gives 12.
                if (!long.TryParse(v, out output))
                {
                    return (long)floatval(v);
                }
            }
            return output;
        }

        /**
        * float из строки
        */
        public
        static double
        floatval(string v)
        {
            double output = 0;
            if (v != null)
            {
                // Replacing commas lets "1,5" read as 1.5; text with a thousands separator such as
                // "1,000.5" then has two points, fails and yields 0.
                string s = v.Replace(",", ".");
                double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out output);
            }
            return output;
        }

        public
        static double
        floatval(string v, float def)
        {
            double output = def;
            if (v != null)
            {
                string s = v.Replace(",", ".");
                // Both null input and a failed parse return def.
                if (!double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out output))
                {
                    return def;
                }
            }
            return output;
        }

        /**
       * Двухмерный массив с дробным типом приведение
       * string[][] => float[][] 
       */
        public
        static double[][]
        a_floatval(string[][] list)
        {
            double[][] ret = null;
            if (list != null)
            {
                ret = new double[list.Length][];
                for (int i = 0; i < list.Length; i++)
                {
                    ret[i] = a_floatval2(list[i]);
                }
            }
            return ret;
        }

        /**
        * Одномерный массив с дробным типом приведение
        * string[] => float[] 
        */
        public
        static double[]
        a_floatval2(string[] list)
        {
            double[] ret = null;
            if (list != null)
            {
                ret = new double[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    // Commas are not turned into points here, unlike floatval, so an element such
                    // as "1,5" fails and becomes 0.
                    if (!double.TryParse(list[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ret[i]))
                    {
                        ret[i] = 0;
                    }

                }
            }
            return ret;
        }

        /**
        * Одномерный массив float из строки через запятую 
        * "1.1,2.1,3.1" => [1.1, 2.1, 3.1]
        */
        public
        static double[]
        a_floatval3(string v)
        {
            if (v != null)
            {
                return a_floatval2(v.Split(new char[] { ',' }));
            }
            else
            {
                return null;
            }
        }

        public
        static double
        ToUnixTimeStamp(System.DateTime dtime)
        {
            // The UTC epoch is converted to local time before subtracting, and subtraction ignores
            // DateTime.Kind, so dtime should be local time for the result to be seconds since the
            // epoch, with fractions kept.
            return (dtime - new System.DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
        }

        public
        static System.DateTime FromUnixTimeStamp(double unixTimeStamp)
        {
            System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // The reverse of ToUnixTimeStamp: seconds are added to the UTC epoch and the result
            // converted to local time, so 86400 gives one day after the epoch, shown in local
            // time.
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dtDateTime;
        }

        /**
         * Разделение строкового параметра конфига на утановку флага следования за ставкой и значение
         * Пример:
         * "1234" => is_betlevel = false, value = 1234
         * "*1234" => is_betlevel = true, value = 1234
         */
        public static void parseConfigWithBetLevel(string v, out bool is_betlevel, out int value)
        {
            if (string.IsNullOrEmpty(v))
            {
                is_betlevel = false;
                value = 0;
            } else
            {
                // Only the first character is checked: "*" alone gives value 0 because intval of
                // the empty remainder falls back to 0, and "*12.5" gives 12.
                is_betlevel = v.Substring(0, 1).Equals("*");
                if (is_betlevel) {
                    value = Util.intval(v.Substring(1));
                } else {
                    value = Util.intval(v);	
                }
	        }
        }

        public static void parseConfigWithBetLevel(string v, out bool is_betlevel, out double value)
        {
            if (string.IsNullOrEmpty(v))
            {
                is_betlevel = false;
                value = 0;
            }
            else
            {
                is_betlevel = v.Substring(0, 1).Equals("*");
                if (is_betlevel)
                {
                    // Same split for fractional values: "*0.5" gives true and 0.5, and non-numeric
                    // text gives 0.
                    value = Util.floatval(v.Substring(1));
                }
                else
                {
                    value = Util.floatval(v);
                }
            }
        }

        public static long value_with_betlevel(bool with_betlevel, long value, long betlevel) {
            if (with_betlevel) {
                // The plain value is scaled only when the flag is set: value 5 with bet level 10
                // gives 50.
                return value * betlevel;
	        }
            return value;
        }

        public static long value_with_betlevel(bool with_betlevel, double value, long betlevel)
        {
            if (with_betlevel)
            {
                // Rounding follows scaling and uses Math.Round's default half-to-even rule: 0.25
                // at bet level 10 gives Round(2.5) = 2.
                return (long)System.Math.Round(value * betlevel);
            }
            // Without the flag the value is only rounded, so 2.5 also gives 2 and 3.5 gives 4.
            return (long)System.Math.Round(value);
        }
    }
}
