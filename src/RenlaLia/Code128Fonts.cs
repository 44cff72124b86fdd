using System;

namespace RenlaLia
{
    /// <summary>
    /// Encodes values as CODE128 strings for use with barcode fonts.
    /// </summary>
    internal class Code128Fonts
    {
        enum Subset
        {
            A = 0,
            B,
            C
        }

        /// <summary>
        /// These are symbol values used in the checksum. The AsciiValue constants below are the
        /// characters written for them.
        /// </summary>
        private const int StartASubsetCheckDigitValue = 103;
        private const int StartBSubsetCheckDigitValue = 104;
        private const int StartCSubsetCheckDigitValue = 105;

        /// <summary>
        /// Each start character is its symbol value plus 100, so 103 is written as 203.
        /// </summary>
        private const int StartASubsetAsciiValue = 203;
        private const int StartBSubsetAsciiValue = 204;
        private const int StartCSubsetAsciiValue = 205;

        private const int CODEASubsetCheckDigitValue = 101;
        private const int CODEBSubsetCheckDigitValue = 100;
        private const int CODECSubsetCheckDigitValue = 99;

        private const int CodeASubsetAsciiValue = 201;
        private const int CodeBSubsetAsciiValue = 200;
        /// <summary>
        /// 231 is symbol value 99 under the same +132 rule as EncodeTwoCharsInC, while 100 and 101
        /// are written as value+100.
        /// </summary>
        private const int CodeCSubsetAsciiValue = 231;

        /// <summary>
        /// Shift takes only the next character from the other of subsets A and B. Code128Auto
        /// writes it as 'æ' (230) and adds 98 to the checksum.
        /// </summary>
        private const int ShiftCheckDigitValue = 98;
        private const int StopAsciiValue = 206;
        /// <summary>
        /// The checksum modulus, which keeps check values in 0-102.
        /// </summary>
        private const int SymbolValueCount = 103;

        private const string C128BarWidths = "2122222221222222211212231213221312221222131223121322122212132213122312121122321221321222311132221231221232212232112211322212312132122231123121313112223211223212213122123221123222112121232123212321211113231311231313211123131321131323112113132311132313111121331123311321311131231133211331213131212113312311312131132133112131313111233113213311213121133123113321113141112214114311111112241114221211241214211411221412211122141124121221141224111421121422112412112211144131112411121341111112421211421212411142121241121242114112124211124212112121412141214121211111431113411311411141131143114111134113111131411141313111414111312114122112142112322331112";

        /// <summary>
        /// Turns a string value into a CODE128-encoded string for use with a font. Supports control/non-printable characters.
        /// This method uses ASCII 0-95 characters.
        /// </summary>
        /// <param name="input">The string value to be encoded</param>
        /// <returns>Returns a CODE128-encoded string</returns>
        /// <seealso cref="Code128A"/>
        /// <seealso cref="Code128C"/>
        public static string Code128A(String input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return "";
            }

            // The start value counts once, and the first data character also gets weight 1. For
            // "AB" the sum is 103 + 33 + 68 = 204, giving 101.
            int checkSumTotal = StartASubsetCheckDigitValue;
            int checkDigitMultiple = 1;
            String outputVal = "";

            foreach (char c in input)
            {
                int encodedValue = EncodeCharInA(c);

                // Any character outside 0-95 makes the whole result "", not a partial code.
                if(encodedValue == -1)
                {
                    return "";
                }
                checkSumTotal += encodedValue * checkDigitMultiple;
                // Each value prints as the font writes it: space as 232 and a control character as its
                // value 64-95, as in Code128Auto.
                outputVal += (char)CheckDigit(encodedValue);

                checkDigitMultiple++;
            }

            checkSumTotal = checkSumTotal % SymbolValueCount;

            return (char)StartASubsetAsciiValue +
                    outputVal +
                    C128ToBars((char)checkSumTotal) +
                    (char)StopAsciiValue;
        }

        /// <summary>
        /// Turns a string value into a CODE128-encoded string for use with a font.
        /// This method uses ASCII 32-126 characters.
        /// </summary>
        /// <param name="input">The string value to be encoded</param>
        /// <returns>Returns a CODE128-encoded string</returns>
        /// <seealso cref="Code128A"/>
        /// <seealso cref="Code128C"/>
        public static string Code128B(String input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return "";
            }

            // For "AB" the sum is 104 + 33 + 68 = 205, giving 102.
            int checkSumTotal = StartBSubsetCheckDigitValue;
            int checkDigitMultiple = 1;

            foreach (char c in input)
            {
                int encodedValue = EncodeCharInB(c);

                // Any character outside 32-126 makes the whole result "".
                if (encodedValue == -1)
                {
                    return "";
                }
                checkSumTotal += encodedValue * checkDigitMultiple;

                checkDigitMultiple++;
            }

            checkSumTotal = checkSumTotal % SymbolValueCount;

            return (char)StartBSubsetAsciiValue +
                    input.Replace(' ', (char)0xE8) +
                    C128ToBars((char)checkSumTotal) +
                    (char)StopAsciiValue;
        }

        /// <summary>
        /// Turns a string value into a CODE128-encoded string for use with a font.
        /// This method is a numeric-only method.
        /// Numerical values are encoded by two values, so the string length must be an even number of characters.
        /// Set "insertLeadingZero" to "true" if it is necessary to encode an odd number of digits.
        /// </summary>
        /// <param name="input">The numerical string value to be encoded</param>
        /// <param name="insertLeadingZero">User choice to insert a '0' at the beginning of the string,
        /// creating an even number of numeric-only characters, as necesssary to print in Code128C font.</param>
        /// <returns>Returns a CODE128C-encoded string</returns>
        /// <seealso cref="Code128A"/>
        /// <seealso cref="Code128C"/>
        public static string Code128C(String input, bool insertLeadingZero = false)
        {
            // Input must not be null; only the empty string is checked.
            int length = input.Length;
            if (length == 0)
                return "";

            for (int i = 0; i < length; i++)
            {
                // Only ASCII '0'-'9' pass, and any other character gives "" rather than partial
                // output.
                if (input[i] > '9' || input[i] < '0')
                {
                    return "";
                }
            }

            // Check for odd number of digits
            if (length % 2 != 0)
            {
                // "123" becomes "0123", encoded as pairs 01 and 23. The sum is 105 + 1 + 46 = 152,
                // so the check value is 49. Without insertLeadingZero, an odd count yields "".
                if (insertLeadingZero)
                {
                    input = "0" + input;
                    length++;
                }
                else
                    return "";
            }

            int multiplier = 1;
            int checkSumTotal = StartCSubsetCheckDigitValue;
            String outputVal = "";

            for (int index = 0; index < length; index += 2)
            {
                int intCharacter = Convert.ToInt32(input.Substring(index, 2));

                checkSumTotal += multiplier * intCharacter;

                multiplier++;

                outputVal += (char)EncodeTwoCharsInC(intCharacter);
            }

            checkSumTotal = checkSumTotal % SymbolValueCount;

            outputVal = (char)StartCSubsetAsciiValue + outputVal;
            outputVal += C128ToBars((char)checkSumTotal);
            outputVal += (char)StopAsciiValue;

            return outputVal;
        }

        /// <summary>
        /// Turns a string value into a CODE128-encoded string for use with a font.
        /// The code calls out a dynamic switcher that matches what Ascii values are required.
        /// This method uses all ASCII 0-126 values automatically, according to requirements.
        /// </summary>
        /// <param name="input">The string value to be encoded</param>
        /// <returns>Returns a CODE128-encoded string</returns>
        /// <seealso cref="Code128A"/>
        /// <seealso cref="Code128B"/>
        /// <seealso cref="Code128C"/>
        public static string Code128Auto(String input)
        {
            string result = "";
            int checkSumTotal = 0;
            // Input must not be null. Empty input still yields start B, check and stop: the sum is
            // 104, and 104 % 103 = 1, printed as char 33.
            foreach (char c in input)
            {
                // A character that neither A nor B holds makes the whole result "", as in Code128A.
                if (EncodeCharInA(c) == -1 && EncodeCharInB(c) == -1)
                {
                    return "";
                }
            }
            Subset subset = DetermineStartSubset(input);
            
            //Start character.
            result += (char)GetStartAsciiValue(subset);
            checkSumTotal += GetStartCheckDigitValue(subset);
            
            int index = 0;

            while(index < input.Length)
            {
                string remainingInput = input.Substring(index);
                
                if (subset == Subset.C)
                {                    
                    // Only whole pairs are encoded in C. An odd count drops its last digit, which
                    // is encoded after a switch.
                    int num = CountConsecutiveDigits(remainingInput);
                    bool isEven = num % 2 == 0;
                    if (!isEven)
                        num--;

                    for (int i = 0; i < num; i += 2)
                    {
                        int intCharacter = Convert.ToInt32(remainingInput.Substring(i, 2));

                        result += (char)EncodeTwoCharsInC(intCharacter);
                        // The weight of each symbol is its index in result. result[0] is the start
                        // character, and every step appends exactly one character before adding
                        // its weight. For "1234" the sum is 105 + 12*1 + 34*2 = 185, and 185 % 103
                        // = 82.
                        checkSumTotal += intCharacter * (result.Length - 1);
                    }
                    index += num;
                    if(!isEven && index < input.Length) // if isEven, the number was even -- skip this
                    {
                        // The remainder starts with the digit left over from an odd run, followed
                        // by a non-digit or by nothing. So this never picks C again, and that
                        // digit is encoded in A or B on the next pass.
                        subset = DetermineStartSubset(remainingInput.Substring(num)); // for loop skips over last digit
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        //We encode the last char in the new subset below.
                    }
                    else if(index < input.Length && num == 0)
                    {
                        // An even run that stops before the end leaves subset C set with no
                        // switch. The next pass then counts zero digits and switches here.
                        subset = DetermineStartSubset(input.Substring(index));
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                    }
                    
                }
                else if (subset == Subset.A)
                {
                    int num = CountConsecutiveDigits(remainingInput);
                    bool isEven = num % 2 == 0;
                    // A run of four or more digits is worth a switch to C. For an odd run of five
                    // or more, one digit is written in A first, so an even run of at least four
                    // remains. Runs of two or three stay in A, one digit at a time.
                    if (num >= 4 && isEven)
                    {
                        subset = Subset.C;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else if (num >= 5 && !isEven)
                    {
                        result += remainingInput[0];
                        checkSumTotal += EncodeCharInA(remainingInput[0]) * (result.Length - 1);
                        index++;
                        subset = Subset.C;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else if (CountSubsetBExclusiveChars(remainingInput) == 1)
                    {
                        // 'æ' is char 230, which is how symbol value 98 prints under the 95-99
                        // +132 rule, so the checksum adds 98. Only the next character is taken
                        // from the B table; the subset stays A.
                        result += 'æ';
                        checkSumTotal += ShiftCheckDigitValue * (result.Length - 1);
                        result += remainingInput[0];
                        checkSumTotal += EncodeCharInB(remainingInput[0]) * (result.Length - 1);
                        index++;
                    }
                    else if(CountSubsetBExclusiveChars(remainingInput) > 1)
                    {
                        subset = Subset.B;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else
                    {
                        if (IsSubsetAExclusive(remainingInput[0]))
                            result += (char)CheckDigit(remainingInput[0] + 64);
                        else
                            result += remainingInput[0];

                        checkSumTotal += EncodeCharInA(remainingInput[0]) * (result.Length - 1);
                        index++;
                    }
                }
                else if(subset == Subset.B)
                {
                    int num = CountConsecutiveDigits(remainingInput);
                    bool isEven = num % 2 == 0;
                    // The run rules are the same as in subset A.
                    if (num >= 4 && isEven)
                    {
                        subset = Subset.C;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else if (num >= 5 && !isEven)
                    {
                        result += remainingInput[0];
                        checkSumTotal += EncodeCharInB(remainingInput[0]) * (result.Length - 1);
                        index++;
                        subset = Subset.C;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else if (CountSubsetAExclusiveChars(remainingInput) == 1)
                    {
                        // A single control character is written as its A value after value 98,
                        // while the subset stays B.
                        result += 'æ';
                        checkSumTotal += ShiftCheckDigitValue * (result.Length - 1);
                        result += (char)CheckDigit(remainingInput[0] + 64);
                        checkSumTotal += EncodeCharInA(remainingInput[0]) * (result.Length - 1);
                        index++;
                    }
                    else if(CountSubsetAExclusiveChars(remainingInput) > 1)
                    {
                        subset = Subset.A;
                        result += (char)GetSubsetSwitchAsciiValue(subset);
                        checkSumTotal += GetSubsetSwitchCheckDigitValue(subset) * (result.Length - 1);
                        continue;
                    }
                    else
                    {
                        result += remainingInput[0];
                        checkSumTotal += EncodeCharInB(remainingInput[0]) * (result.Length - 1);
                        index++;
                    }

                }
            }
            
            checkSumTotal = checkSumTotal % SymbolValueCount;

            result += (char)CheckDigit(checkSumTotal);
            
            // Space has symbol value 0 in A and B, and the font prints value 0 as char 232, as
            // CheckDigit(0) does. The replacement keeps the length, so the weights already summed
            // still match the positions.
            result = result.Replace(' ', (char)0xE8);
            result += (char)StopAsciiValue;

            return result;
        }

        /// <summary>
        /// Helper method for Code128Auto that counts the number of digit characters (0-9) consecutively.
        /// </summary>
        /// <param name="input">The string the check is made on</param>
        /// <returns>Returns an integer of the digit count</returns>

        private static int CountConsecutiveDigits(String input)
        {
            int value = 0;
            // Counts only the leading run, so "12a34" gives 2.
            foreach (char numTest in input)
            {
                if(char.IsDigit(numTest))
                {
                    value++;
                    continue;
                }
                break;
            }
            return value;
        }

        /// <summary>
        /// Helper method for Code128Auto that reads a string and analyzes if all the contents are numeric.
        /// </summary>
        /// <param name="input">The string to be checked</param>
        /// <returns>Returns true if all characters in the string are digits, otherwise returns false</returns>

        private static bool IsANumber(String input)
        {
            foreach (char num in input)
            {
                if (!char.IsDigit(num))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Helper method for Code128Auto that reads a string input to see which font subset it should start encoding in.
        /// </summary>
        /// <param name="input">The input string to be read</param>
        /// <returns>Returns an enum value within the Subset enum class</returns>

        private static Subset DetermineStartSubset(String input)
        {
            // C is chosen for exactly two digits, or when the first four characters are digits.
            // Otherwise the result is A only if a control character comes before any character in
            // 96-127, else B: "\nhello" gives A and "Hello\n" gives B.
            if (input.Length == 2 && IsANumber(input))
            {
                return Subset.C;
            }
            else if (input.Length >= 4 && IsANumber(input.Substring(0, 4)))
            {
                return Subset.C;
            }
            bool possibleB = false;
            foreach (char character in input)
            {
                if (IsSubsetBExclusive(character))
                {
                    possibleB = true;
                }
                if(!possibleB && IsSubsetAExclusive(character))
                {
                    return Subset.A;
                }
                
            }
            return Subset.B;
        }

        /// <summary>
        /// Helper method for Code128Auto that counts the number of subset 'A'-Exclusive characters consecutively.
        /// </summary>
        /// <param name="input">The input string to be analyzed</param>
        /// <returns>Returns an integer of the number of consecutive SubsetA-Exclusive characters</returns>

        private static int CountSubsetAExclusiveChars(String input)
        {
            int numOfA = 0;
            // Counts only the leading run and stops at the first shared character or one that
            // belongs only to B.
            foreach (char t in input)
            {
                if (IsSubsetAExclusive(t))
                {
                    numOfA++;
                    continue;
                }
                break;
            }
            return numOfA;
        }

        /// <summary>
        /// Helper method for Code128Auto that counts the number of subset 'B'-Exclusive characters consecutively.
        /// </summary>
        /// <param name="input">The input string to be analyzed</param>
        /// <returns>Returns an integer of the number of consecutive SubsetB-Exclusive characters</returns>

        private static int CountSubsetBExclusiveChars(String input)
        {
            int numOfB = 0;
            foreach (char t in input)
            {
                if (IsSubsetBExclusive(t))
                {
                    numOfB++;
                    continue;
                }
                break;
            }
            return numOfB;
        }

        /// <summary>
        /// Control codes 0-31 exist only in A and 96-127 only in B. The shared range 32-95 never
        /// forces a switch.
        /// </summary>
        private static bool IsSubsetAExclusive(int charAsAscii)
        {
            return ((charAsAscii >= 0) && (charAsAscii <= 31));
        }

        private static bool IsSubsetBExclusive(int charAsAscii)
        {
            return ((charAsAscii >= 96) && (charAsAscii <= 127));
        }

        /// <summary>
        /// A values are 0-63 for characters 32-95 and 64-95 for characters 0-31. -1 marks a
        /// character A cannot hold, which Code128A turns into "".
        /// </summary>
        private static int EncodeCharInA(int charAsAscii)
        {
            if(charAsAscii >= 32 && charAsAscii <= 95)
            {
                return charAsAscii - 32;
            }
            else if(charAsAscii >= 0 && charAsAscii <= 31)
            {
                return charAsAscii + 64;
            }
            return -1;
        }

        private static int EncodeCharInB(int charAsAscii)
        {
            if(charAsAscii >= 32 && charAsAscii <= 126)
            {
                return charAsAscii - 32;
            }
            return -1;
        }

        /// <summary>
        /// Maps pairs 00-99 to printed characters: 0 gives 232, 1-94 give value+32, and 95-99 give
        /// value+132, so 97 gives 229. -1 comes only from values outside 0-99, which two ASCII
        /// digits cannot produce.
        /// </summary>
        private static int EncodeTwoCharsInC(int twoDigits)//Inputting an integer
        {
            if(twoDigits == 0)
            {
                return 232;
            }
            else if (twoDigits >= 1 && twoDigits <= 94)
            {
                return twoDigits + 32;
            }
            else if (twoDigits >= 95 && twoDigits <= 99)
            {
                return twoDigits + 132;
            }
            return -1;            
        }

        /// <summary>
        /// Helper method for Code128Auto that converts the value into its CODE-128 ASCII value equivalent.
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <returns>Returns an integer of the ascii value equivalent</returns>

        private static int CheckDigit(int value)
        {
            // Maps a symbol value 0-102 to the character the font prints for it. A checksum after
            // % 103 always falls in that range; 100 gives 200 and 102 gives 202.
            if (value == 0)
            {
                return 232;
            }
            else if (value >= 1 && value <= 94)
            {
                return value + 32;
            }
            else if (value >= 95 && value <= 99)
            {
                return value + 132;
            }
            else if (value == 100)
            {
                return 200;
            }
            else if (value == 101)
            {
                return 201;
            }
            else if (value == 102)
            {
                return 202;
            }
            return 0;
        }

        /// <summary>
        /// Helper method for Code128 subsets which converts characters to their CODE128-encoded equivalent.
        /// </summary>
        /// <param name="chkDigit">The character to be converted</param>
        /// <returns>Returns a string value of the CODE128-encoded value</returns>

        private static string C128ToBars(char chkDigit)
        {
            /* chkDigit is given this way to be a char shifted in the C128BarWidths array */
            int num = chkDigit * 6;
            // Each of the six digits starting at chkDigit * 6 becomes one character. Even
            // positions map digit d to 179 + d, and odd positions map it to 183 + d. For check
            // value 82 it reads digits 492 to 497.
            string str = "";

            for (int i = 0; i < 6; i++)
            {
                int j = 0;
                //If the bar belongs to the 1 or 3, or absolute odd, position in the symbol
                if (i % 2 == 0)
                {
                    j = 180 + C128BarWidths[num + i] - '0' - 1;
                }
                //If the bar belongs to the 2 or 4 position in the symbol
                else
                {
                    j = 184 + C128BarWidths[num + i] - '0' - 1;
                }

                str += (char)j;
            }

            return str;
        }

        #region ".NET SUBSET METHODS"
        /// <summary>
        /// The Check helpers give checksum values and the Ascii helpers give the written
        /// characters. Their defaults are not reached for the three subsets.
        /// </summary>
        private static int GetStartCheckDigitValue(Subset subset)
        {
            switch (subset)
            {
                case Subset.A:
                    return StartASubsetCheckDigitValue;
                case Subset.B:
                    return StartBSubsetCheckDigitValue;
                case Subset.C:
                    return StartCSubsetCheckDigitValue;
                default:
                    return 0;
            }
        }

        private static int GetStartAsciiValue(Subset subset)
        {
            switch (subset)
            {
                case Subset.A:
                    return StartASubsetAsciiValue;
                case Subset.B:
                    return StartBSubsetAsciiValue;
                case Subset.C:
                    return StartCSubsetAsciiValue;
                default:
                    return 0;
            }
        }

        private static int GetSubsetSwitchCheckDigitValue(Subset subset)
        {
            switch (subset)
            {
                case Subset.A:
                    return CODEASubsetCheckDigitValue;
                case Subset.B:
                    return CODEBSubsetCheckDigitValue;
                case Subset.C:
                    return CODECSubsetCheckDigitValue;
                default:
                    return 0;
            }
        }

        private static int GetSubsetSwitchAsciiValue(Subset subset)
        {
            switch (subset)
            {
                case Subset.A:
                    return CodeASubsetAsciiValue;
                case Subset.B:
                    return CodeBSubsetAsciiValue;
                case Subset.C:
                    return CodeCSubsetAsciiValue;
                default:
                    return 0;
            }
        }
        #endregion
    }
}
