/*
 * Formats numbers for display. Large values are shortened to a leading digit group plus a suffix
 * from the table, and smaller ones use the culture's N format. Helpers trim decimals and turn
 * seconds into clock-style strings.
 */
using System;
using System.Collections.Generic;

public class NumberUtils
{
    /// <summary>
    /// Keys are powers of ten in steps of 3 from 3 to 306, which covers every powerOfTen
    /// GetNumberString can look up; double.MaxValue has 309 integer digits and maps to 306.
    /// </summary>
    public static Dictionary<int, string> suffixes = new Dictionary<int, string>()
    {
        { 3, "thousand" },
        { 6, "million" },
        { 9, "billion" },
        { 12, "trillion" },
        { 15, "A1" },
        { 18, "B1" },
		{ 21, "C1" },
        { 24, "D1" },
        { 27, "E1" },
        { 30, "F1" },
        { 33, "G1" },
        { 36, "H1" },
		{ 39, "I1" },
        { 42, "J1" },
        { 45, "K1" },
        { 48, "L1" },
        { 51, "M1" },
        { 54, "N1" },
		{ 57, "O1" },
        { 60, "P1" },
        { 63, "Q1" },
        { 66, "R1" },
        { 69, "S1" },
        { 72, "T1" },
		{ 75, "U1" },
        { 78, "V1" },
        { 81, "W1" },
        { 84, "X1" },
        { 87, "Y1" },
        { 90, "Z1" },
		{ 93, "A2" },
        { 96, "B2" },
        { 99, "C2" },
        { 102, "D2" },
        { 105, "E2" },
        { 108, "F2" },
		{ 111, "G2" },
        { 114, "H2" },
        { 117, "I2" },
        { 120, "J2" },
        { 123, "K2" },
        { 126, "L2" },
		{ 129, "M2" },
        { 132, "N2" },
        { 135, "O2" },
        { 138, "P2" },
        { 141, "Q2" },
        { 144, "R2" },
		{ 147, "S2" },
        { 150, "T2" },
        { 153, "U2" },
        { 156, "V2" },
        { 159, "W2" },
        { 162, "X2" },
		{ 165, "Y2" },
        { 168, "Z2" },
        { 171, "A3" },
        { 174, "B3" },
        { 177, "C3" },
        { 180, "D3" },
		{ 183, "E3" },
        { 186, "F3" },
        { 189, "G3" },
        { 192, "H3" },
        { 195, "I3" },
        { 198, "J3" },
		{ 201, "K3" },
        { 204, "L3" },
        { 207, "M3" },
        { 210, "N3" },
        { 213, "O3" },
        { 216, "P3" },
		{ 219, "Q3" },
        { 222, "R3" },
        { 225, "S3" },
        { 228, "T3" },
        { 231, "U3" },
        { 234, "V3" },
		{ 237, "W3" },
        { 240, "X3" },
        { 243, "Y3" },
        { 246, "Z3" },
        { 249, "A4" },
        { 252, "B4" },
		{ 255, "C4" },
        { 258, "D4" },
        { 261, "E4" },
        { 264, "F4" },
        { 267, "G4" },
        { 270, "H4" },
		{ 273, "I4" },
        { 276, "J4" },
        { 279, "K4" },
        { 282, "L4" },
        { 285, "M4" },
        { 288, "N4" },
		{ 291, "O4" },
        { 294, "P4" },
        { 297, "Q4" },
        { 300, "R4" },
        { 303, "S4" },
        { 306, "T4" }
    };

	public static string GetNumberString(double num, bool suffixOnly = false, bool prefixOnly = false, double showSuffixAt = 1e6)
    {
        // Only positive infinity is above MaxValue; clamping it keeps the digit count finite.
        if (num > double.MaxValue)
        {
            num = double.MaxValue;
        }

		if(num >= showSuffixAt)
		{
            string numString = Math.Round(num).ToString("F0");
            // remainder is the size of the leading group, 1 to 3, and powerOfTen is the count of
            // digits after it, always a multiple of 3. For example, 1234567 gives remainder 1,
            // powerOfTen 6 and suffix "million".
            int remainder = (numString.Length % 3 == 0) ? 3 : numString.Length % 3;
            int powerOfTen = numString.Length - remainder;
            if (powerOfTen <= 306 && powerOfTen >= 3)
            {
                string suffix = suffixes[powerOfTen];
                if (suffixOnly)
                {
                    return suffix;
                }
                string top3Digits = numString.Substring(remainder, 3);

                // Continuing the example, top3Digits is "234", so the string becomes "1.234567".
                // Its last 3 digits are then removed to give "1.234 million". For 3000000 the
                // group is "000", so all 6 trailing digits go, giving "3 million".
                if (top3Digits != "000")
                {
                    numString = numString.Insert(remainder, ".");

                    if (powerOfTen > 3)
                    {
                        int removeLength = powerOfTen - 3;
                        numString = numString.Remove(numString.Length - removeLength);
                    }
                } else
                {
                    numString = numString.Remove(numString.Length - powerOfTen);
                }

                if (!prefixOnly)
                {
                    numString = numString + " " + suffix;
                }

                if (prefixOnly)
                {
                    // The '.' was inserted here, so the string is parsed with the invariant
                    // culture. The value is truncated, not rounded, to two decimals, so "1.234"
                    // becomes "1.23" and "1.500" becomes "1.5".
                    double prefixValue = double.Parse(numString, System.Globalization.CultureInfo.InvariantCulture);
                    numString = ((Math.Truncate(prefixValue * 100) / 100)).ToString("0.##");

                }

                return numString;
            }

        }

        // Reached for values below showSuffixAt, for NaN, and when powerOfTen falls outside the
        // table.
        if (suffixOnly)
        {
            return String.Empty;
        }

        return num.ToString("N");
	}

	public static string StripZeroDecimal(string num)
	{
		if(num.EndsWith(".00"))
		{
			num = num.Substring(0,num.Length-3);
		}
		return num;
	}
	/// <summary>
	/// Values of 1e6 or more come back unchanged. Otherwise everything from the first '.' is cut
	/// unless the '.' is the first character, so "1,234.56" becomes "1,234".
	/// </summary>
	public static string StripDecimal(string num, double value)
	{

		if (value >= 1e6)
		{
			return num;
		}
		int pos = num.IndexOf('.', 0);
		if (pos >= 1)
		{
			return num.Substring(0, pos);
		}
		return num;
	}

    public static string TimeFormat(double time, bool showDays = false, bool minutesOnly = false)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
		string formatted;
		// minutesOnly takes precedence over showDays. Each format shows only TimeSpan components,
		// so 3725 seconds is "02:05" with minutesOnly and 90000 seconds is "01:00:00" without
		// showDays.
		if(minutesOnly)
		{
            formatted = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		} else if(showDays)
		{
            formatted = string.Format("{0:D2}d:{1:D2}:{2:D2}:{3:D2}", span.Days, span.Hours, span.Minutes, span.Seconds);
        } else 
		{
            formatted = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
        }

        return formatted;
    }
}
