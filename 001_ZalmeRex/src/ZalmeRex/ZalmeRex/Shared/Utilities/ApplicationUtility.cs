/*
 * Static helpers for time and date handling, input validation, address text, unit conversion, MIME
 * checks, file/base64 copying and URL trimming. The time helpers share one piece of state, the
 * current thread's CurrentUICulture: SetCurrentCulture writes it, and
 * ConvertUTCDateTimeToCurrentSetCulture reads it to pick a time zone, so
 * GetCurrentDateTimeOfUnspecifiedKind and GetDateInStringName depend on the culture set on the
 * calling thread. The ConvertTo... dispatchers route to per-pair converters that round to two
 * decimals and fall back to four for tiny values. Many parsing and formatting methods catch
 * exceptions and return an empty string, null, zero or a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Resources;
using ZalmeRex.Model.Common;

namespace ZalmeRex.SharedUtilities
{
    public static class ApplicationUtility
    {
        /// <summary>
        /// Gets "now" as wall-clock time in the zone chosen by the current UI culture. Marking
        /// DateTime.Now as Unspecified makes ConvertTimeToUtc treat it as the device's local time,
        /// so the UTC value reflects the device zone before the culture's zone is applied.
        /// </summary>
        public static DateTime GetCurrentDateTimeOfUnspecifiedKind()
        {
            return ConvertUTCDateTimeToCurrentSetCulture(TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified)));
        }

        /// <summary>
        /// Maps the UI culture name to a time zone and shifts the UTC value into it. The match on
        /// the name is exact, so "en" or "nl" alone falls to the last branch and the UTC value
        /// comes back unchanged. The IANA-style ids are looked up at call time; if the platform
        /// cannot find one, FindSystemTimeZoneById throws and nothing here catches it.
        /// </summary>
        public static DateTime ConvertUTCDateTimeToCurrentSetCulture(DateTime utcDateTime)
        {
            CultureInfo cultureInfo = GetCurrentUICulture(); //GetCurrentUICulture

            if (cultureInfo.Name.Equals("en-AU"))
            {
                // A fixed +9:30 offset, not a zone lookup, so the result is the same shift
                // whatever the date.
                return utcDateTime.AddHours(9.0).AddMinutes(30.0);
            }
            else if (cultureInfo.Name.Equals("nl-BE"))
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, TimeZoneInfo.FindSystemTimeZoneById("Europe/Brussels"));
            }
            else if (cultureInfo.Name.Equals("nl-NL"))
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, TimeZoneInfo.FindSystemTimeZoneById("Europe/Amsterdam"));
            }
            else if (cultureInfo.Name.Equals("en-GB"))
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, TimeZoneInfo.FindSystemTimeZoneById("Europe/London"));
            }
            else if (cultureInfo.Name.Equals("en-US"))
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, TimeZoneInfo.FindSystemTimeZoneById("America/New_York"));
            }
            else if (cultureInfo.Name.Equals("zh-SG"))
            {
                // A fixed +8:00 offset rather than a zone lookup.
                return utcDateTime.AddHours(8.0).AddMinutes(0);
            }
            else
            {
                return utcDateTime;
            }
        }

        /// <summary>
        /// Day/month/year with a literal slash, because the invariant culture's date separator is
        /// "/"; 5 March gives "05/03/...".
        /// </summary>
        public static string GetDateTime(DateTime dateTime)
        {
            return (dateTime).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A bad format string raises FormatException, which is turned into an empty string.
        /// </summary>
        public static string GetDateTime(DateTime dateTime, String format)
        {
            try
            {
                return (dateTime).ToString(format, CultureInfo.InvariantCulture);
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Returns a display pattern per supported culture name and an empty string for any other
        /// name, including null. "en-US" uses "M/dd/yyyy", so March 5 prints as "3/05/..." with no
        /// leading zero on the month.
        /// </summary>
        public static string GetDateFormatAccordingToCulture(string cultureCode)
        {
            if (cultureCode == "en-GB" || cultureCode == "en-AU" || cultureCode == "nl-BE" || cultureCode == "zh-SG")
            {
                return "dd/MM/yyyy";
            }
            else if (cultureCode == "en-US")
            {
                return "M/dd/yyyy";
            }
            else if (cultureCode == "nl-NL")
            {
                return "dd-M-yyyy";
            }
            else {
                return "";
            }
        }

        /// <summary>
        /// Parses with the exact pattern under the invariant culture. Any failure, including null
        /// or a mismatched pattern, yields the current local time rather than an error, so callers
        /// cannot tell a failed parse from real input.
        /// </summary>
        public static DateTime GetDateTimeObjectFromDateTimeStr(string dateTimeText, String format)
        {
            try
            {
                return DateTime.ParseExact(dateTimeText, format, CultureInfo.InvariantCulture);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Same exact parse as the method above, but a failure returns null so callers can detect
        /// it.
        /// </summary>
        public static DateTime? GetDelievryDateTimeObjectFromDateTimeStr(string dateTimeText, String format)
        {
            try
            {
                return DateTime.ParseExact(dateTimeText, format, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Because the parse helper returns DateTime.Now on failure, an unparsable input comes back
        /// as the current time in the new format, not as an empty string; the catch only covers
        /// errors from the new format.
        /// </summary>
        public static string GetDateTime(string dateTimeText, String oldFormat, String newFormat)
        {
            try
            {
                DateTime dateTime = GetDateTimeObjectFromDateTimeStr(dateTimeText, oldFormat);
                return dateTime.ToString(newFormat, CultureInfo.InvariantCulture);
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Unlike the overload above, a failed parse gives null and therefore an empty string,
        /// never the current time.
        /// </summary>
        public static string GetDelieveryDateTime(string dateTimeText, String oldFormat, String newFormat)
        {
            try
            {
                DateTime? dateTime = GetDelievryDateTimeObjectFromDateTimeStr(dateTimeText, oldFormat);
                return dateTime?.ToString(newFormat, CultureInfo.InvariantCulture) ?? "";
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Free-form parse using the thread's CurrentCulture, so "03/05" can read as March or May
        /// depending on that culture; null or unparsable input returns null.
        /// </summary>
        public static DateTime? GetDateTime(string dateTimeText)
        {
            try
            {
                return DateTime.Parse(dateTimeText);
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Only 1, 21 and 31 get "st", 2 and 22 "nd", 3 and 23 "rd"; every other value gets "th",
        /// so 11, 12 and 13 correctly read "th", and out-of-range values such as 0 or 32 also get
        /// "th".
        /// </summary>
        public static string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }

        /// <summary>
        /// 24-hour clock with a leading zero, so 9:05 PM gives "21:05".
        /// </summary>
        public static string GetTimeLocal(DateTime dateTime)
        {
            return dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Builds seven consecutive days starting at the given date (keeping its time of day) and
        /// drops Saturday and Sunday. Any seven consecutive days contain exactly one of each, so
        /// the result always holds five dates; starting on a Wednesday gives Wed, Thu, Fri, Mon,
        /// Tue in that order.
        /// </summary>
        public static List<DateTime> GetCurrentWeekDateTimeList(DateTime datetime)
        {
            var today = datetime;

            List<DateTime> allDates = Enumerable.Range(0, 7).Select(days => today.AddDays(days)).ToList();

            List<DateTime> weekendDates = allDates.FindAll(
               delegate (DateTime d)
               {
                   return (d.DayOfWeek == DayOfWeek.Sunday || d.DayOfWeek == DayOfWeek.Saturday); //groups days into 2 lists - weekend and weekday
               }
           ).ToList();

            // Except keeps the original order of the remaining dates and removes duplicates, which
            // cannot occur here since every day differs.
            List<DateTime> newToReturn = allDates.Except(weekendDates).ToList();
            return newToReturn;
        }


        /// <summary>
        /// Compares only the date parts against today in the culture's zone; the input's own Kind
        /// is ignored. Dates one day either side or equal become the localized
        /// yesterday/tomorrow/today text, and anything else falls back to "dd MMM" with invariant
        /// English month names, for example "05 Mar".
        /// </summary>
        public static string GetDateInStringName(DateTime date)
        {
            DateTime compDate = date.Date;
            DateTime currentDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().Date;

            string dateToShow = ApplicationUtility.GetDateTime(date, "dd MMM");

            if (compDate < currentDate)
            {
                if (compDate.AddDays(1).Date == currentDate)
                {
                    dateToShow = ZalmeRexStringResource.YesterdayText;
                }
            }

            if (compDate > currentDate)
            {
                if (compDate == currentDate.AddDays(1).Date)
                {
                    dateToShow = ZalmeRexStringResource.TomorrowText;
                }
            }

            if (compDate == currentDate)
            {
                dateToShow = ZalmeRexStringResource.TodayText;
            }

            return dateToShow;
        }


        public static Boolean IsValidEmail(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email))
                {
                    return true;
                }

                Regex RegexObj = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
                if (RegexObj.Match(email).Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Null or empty counts as valid. The pattern is not anchored, so it succeeds when a dot
        /// followed by two digits appears anywhere: "12.34" and "1.234" pass, "12.3" and "12" fail.
        /// </summary>
        public static Boolean isValidDecimalNumber(string number)
        {
            try
            {
                if (string.IsNullOrEmpty(number))
                {
                    return true;
                }

                Regex RegexObj = new Regex(@"\.\d\d");
                if (RegexObj.Match(number).Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Null or empty counts as valid. After trimming outer whitespace, every character must be
        /// a digit, a parenthesis or a hyphen, so an inner space or a leading "+" makes the number
        /// invalid.
        /// </summary>
        public static Boolean IsValidPhoneNumber(string phoneNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(phoneNumber))
                {
                    return true;
                }
                phoneNumber = phoneNumber.Trim();
                string allowedChars = "012345676890()-";
                foreach (char phoneChar in phoneNumber)
                {
                    if (!allowedChars.Contains(phoneChar.ToString()))
                    {
                        return false;
                    }
                }
                return true;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extension form of a null test, callable on any reference as value.IsNull().
        /// </summary>
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        /// <summary>
        /// Returns 0 for null, empty or unparsable text, because TryParse leaves its out value at 0
        /// on failure. TryParse here follows the thread's CurrentCulture, which SetCurrentCulture
        /// does not change, so "1,5" and "1.5" may parse differently by device.
        /// </summary>
        public static double ParserStringToDouble(string value)
        {
            double valueDouble = 0;
            if (!string.IsNullOrEmpty(value))
            {
                double.TryParse(value, out valueDouble);
            }
            return valueDouble;
        }

        /// <summary>
        /// Same zero-on-failure rule as the double parser; values outside the long range also give
        /// 0.
        /// </summary>
        public static long ParserStringToLong(string value)
        {
            long valueLong = 0;
            if (!string.IsNullOrEmpty(value))
            {
                long.TryParse(value, out valueLong);
            }
            return valueLong;
        }

        /// <summary>
        /// Extension method on string with the same zero-on-failure and CurrentCulture rules as the
        /// parsers around it.
        /// </summary>
        public static decimal ParserStringToDecimal(this string value)
        {
            decimal valueDecimal = 0;
            if (!string.IsNullOrEmpty(value))
            {
                decimal.TryParse(value, out valueDecimal);
            }
            return valueDecimal;
        }

        /// <summary>
        /// Unlike the other parsers, whitespace-only text is skipped by IsNullOrWhiteSpace; the
        /// result for it is still 0.
        /// </summary>
        public static int ParserStringToInt(string value)
        {
            int valueInt = 0;
            if (!string.IsNullOrWhiteSpace (value))
            {
                int.TryParse(value, out valueInt);
            }
            return (valueInt);
        }

        /// <summary>
        /// Joins the non-empty parts in fixed order with ", ", adding the separator only once
        /// something is already present, so missing parts leave no stray commas: company null,
        /// address1 "1 Main St", city "Leeds" gives "1 Main St, Leeds".
        /// </summary>
        public static string CreateAddressString(string companyName, string address1, string address2, string address3, string city, string state, String country)
        {
            try
            {
                String resultString = "";

                if (!string.IsNullOrEmpty(companyName))
                {
                    resultString += companyName;
                }
                if (!string.IsNullOrEmpty(address1))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address1;
                }
                if (!string.IsNullOrEmpty(address2))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address2;
                }
                if (!string.IsNullOrEmpty(address3))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address3;
                }
                if (!string.IsNullOrEmpty(city))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += city;
                }
                if (!string.IsNullOrEmpty(state))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += state;
                }
                if (!string.IsNullOrEmpty(country))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += country;
                }

                return resultString;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same joining rule as CreateAddressString, with contact name after the company and postal
        /// code between city and state.
        /// </summary>
        public static string CreateCompleteAddressString(string companyName, string contactName, string address1, string address2, string address3, string city, string postalCode, string state, String country)
        {
            try
            {
                String resultString = "";

                if (!string.IsNullOrEmpty(companyName))
                {
                    resultString += companyName;
                }

                if (!string.IsNullOrEmpty(contactName))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += contactName;
                }
                if (!string.IsNullOrEmpty(address1))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address1;
                }
                if (!string.IsNullOrEmpty(address2))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address2;
                }
                if (!string.IsNullOrEmpty(address3))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += address3;
                }

                if (!string.IsNullOrEmpty(city))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += city;
                }

                if (!string.IsNullOrEmpty(postalCode))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += postalCode;
                }
                if (!string.IsNullOrEmpty(state))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += state;
                }
                if (!string.IsNullOrEmpty(country))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += country;
                }

                return resultString;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same joining rule over city, state and country only; all three empty gives an empty
        /// string.
        /// </summary>
        public static string CreateShortAddressString(string city, string state, String country)
        {
            try
            {
                String resultString = "";

                if (!string.IsNullOrEmpty(city))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += city;
                }
                if (!string.IsNullOrEmpty(state))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += state;
                }
                if (!string.IsNullOrEmpty(country))
                {
                    resultString = (!string.IsNullOrEmpty(resultString)) ? (resultString + ", ") : resultString;
                    resultString += country;
                }

                return resultString;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Converts with the kilogram-per-pound factor and rounds to two decimals. If that rounds
        /// to zero, it re-rounds to four so small non-zero weights stay visible; 0.001 lb is about
        /// 0.000454 kg, giving 0.0005 instead of 0.
        /// </summary>
        public static double ConvertPoundToKilogram(double valueInPound)
        {
            double valueInKilogram = valueInPound / 2.20462262185;

            double roundValue = Math.Round(valueInKilogram, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInKilogram, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Same two-then-four-decimal rounding; 3 g gives 0.003 kg, which two decimals would have
        /// shown as 0.
        /// </summary>
        public static double ConvertGramToKilogram(double valueInGram)
        {
            double valueInKilogram = valueInGram / 1000;

            double roundValue = Math.Round(valueInKilogram, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInKilogram, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Grams are rounded to two decimals, or four when two gives zero.
        /// </summary>
        public static double ConvertKilogramToGram(double value)
        {
            double valueInGram = value * 1000;

            double roundValue = Math.Round(valueInGram, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInGram, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Uses the same factor as the pound-to-kilogram method, so 1 kg gives 2.2 lb after
        /// two-decimal rounding.
        /// </summary>
        public static double ConvertKilogramToPound(double valueInKilogram)
        {
            double valueInPound = valueInKilogram * 2.20462262185;

            double roundValue = Math.Round(valueInPound, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInPound, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Uses a flat 0.0022 factor rather than the kilogram route, so 1000 g gives 2.2 lb here.
        /// </summary>
        public static double ConvertGramToPounds(double valueInGram)
        {
            double valueInPounds = valueInGram * 0.0022;

            double roundValue = Math.Round(valueInPounds, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInPounds, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Divides by the same 0.0022 factor, so 1 lb gives 454.55 g after rounding.
        /// </summary>
        public static double ConvertPoundToGram(double valueInPound)
        {
            double valueInGram = valueInPound / 0.0022;

            double roundValue = Math.Round(valueInGram, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInGram, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Units are compared by their enum names; a kilogram value passes through, and any unit
        /// not listed is also returned unchanged.
        /// </summary>
        public static double ConvertToKilogram(double value, GlobalTypes.WeightUnits weightUnit)
        {
            if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Kilogram.ToString()))
            {
                return value;
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Pound.ToString()))
            {
                return ConvertPoundToKilogram(value);
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Gram.ToString()))
            {
                return ConvertGramToKilogram(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Pound input passes through, kilogram and gram go through their converters, and any other
        /// unit returns the value unchanged.
        /// </summary>
        public static double ConvertToPound(double value, GlobalTypes.WeightUnits weightUnit)
        {
            if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Kilogram.ToString()))
            {
                return ConvertKilogramToPound(value);
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Pound.ToString()))
            {
                return value;
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Gram.ToString()))
            {
                return ConvertGramToPounds(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gram input and any unlisted unit return the value unchanged.
        /// </summary>
        public static double ConvertToGram(double value, GlobalTypes.WeightUnits weightUnit)
        {
            if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Kilogram.ToString()))
            {
                return ConvertKilogramToGram(value);
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Pound.ToString()))
            {
                return ConvertPoundToGram(value);
            }
            else if (weightUnit.ToString().Equals(GlobalTypes.WeightUnits.Gram.ToString()))
            {
                return value;
            }
            return value;
        }

        /// <summary>
        /// Multiplies the three sides and divides by 1,000,000, which turns cubic centimetres into
        /// cubic metres when the sides are in centimetres: 100 x 50 x 40 gives 0.2. No rounding is
        /// applied.
        /// </summary>
        public static double CalculateCBM(double totalLength, double totalWidth, double totalHeight)
        {
            return (totalLength * totalWidth * totalHeight) / 1000000;
        }

        /// <summary>
        /// 2.54 cm per inch, rounded to two decimals, or four when two gives zero; 3 in gives 7.62.
        /// </summary>
        public static double ConvertInchToCentimeter(double valueInInch)
        {
            double valueInCM = valueInInch * 2.54;

            double roundValue = Math.Round(valueInCM, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInCM, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Inverse of the inch conversion with the same rounding; 10 cm gives 3.94.
        /// </summary>
        public static double ConvertCentimeterToInch(double valueInCM)
        {
            double valueInInch = valueInCM / 2.54;

            double roundValue = Math.Round(valueInInch, 2);
            if (roundValue == 0)
            {
                roundValue = Math.Round(valueInInch, 4);
            }
            return roundValue;
        }

        /// <summary>
        /// Centimetre input and any unlisted unit pass through unchanged.
        /// </summary>
        public static double ConvertToCentimeter(double value, GlobalTypes.DimensionUnits dimensionUnit)
        {
            if (dimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Centimeter.ToString()))
            {
                return value;
            }
            else if (dimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Inch.ToString()))
            {
                return ConvertInchToCentimeter(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Inch input and any unlisted unit pass through unchanged.
        /// </summary>
        public static double ConvertToInch(double value, GlobalTypes.DimensionUnits dimensionUnit)
        {
            if (dimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Centimeter.ToString()))
            {
                return ConvertCentimeterToInch(value);
            }
            else if (dimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Inch.ToString()))
            {
                return value;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Builds an image resource name from the country code by turning hyphens into underscores,
        /// lower-casing, then removing "_country_code"; a code "US-COUNTRY-CODE" becomes "us". Null
        /// country or empty code gives an empty string.
        /// </summary>
        public static string GetCountryImageResourceNameFromCountryDTO(CountryDTO countryDTO)
        {
            if (countryDTO == null || (countryDTO != null && string.IsNullOrEmpty(countryDTO.Code)))
            {
                return "";
            }
            else
            {
                return countryDTO.Code.Replace("-", "_").ToLower().Replace("_country_code", "");
            }
        }

        /// <summary>
        /// Accepts any MIME type matched by at least one of the four checks below; null matches
        /// none, so it returns false.
        /// </summary>
        public static bool ValidatePdfDocImageFileFromUri(string mimeType)
        {
            return IsPdfMimeType(mimeType) || IsDocMimeType(mimeType) || IsDocxMimeType(mimeType) || IsImageMimeType(mimeType);
        }
        /// <summary>
        /// Case-sensitive prefix test, so "image/png" passes and "IMAGE/PNG" does not.
        /// </summary>
        public static bool IsImageMimeType(string mimeType)
        {
            if (mimeType == null)
                return false;

            return mimeType.StartsWith("image");
        }

        /// <summary>
        /// The "image" prefix is checked case-sensitively, but the suffix check lower-cases first,
        /// so "image/JPEG" passes.
        /// </summary>
        public static bool IsJpegImageMimeType(string mimeType)
        {
            if (mimeType != null && mimeType.StartsWith("image"))
            {
                if (mimeType.ToLower().EndsWith("jpeg") || mimeType.ToLower().EndsWith("jpg") || mimeType.ToLower().EndsWith("jpeg2"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Contains rather than equality, so a value with parameters such as "application/pdf;
        /// name=x" still matches.
        /// </summary>
        public static bool IsPdfMimeType(string mimeType)
        {
            if (mimeType == null)
                return false;

            return mimeType.Contains("application/pdf");
        }

        public static bool IsDocMimeType(string mimeType)
        {
            if (mimeType == null)
                return false;

            return mimeType.Contains("application/msword");
        }

        public static bool IsDocxMimeType(string mimeType)
        {
            if (mimeType == null)
                return false;

            return mimeType.Contains("application/vnd.openxmlformats-officedocument.wordprocessingml.document");
        }

        /// <summary>
        /// Reads the whole file into memory and returns it as base64; errors opening or reading the
        /// file are not caught and reach the caller.
        /// </summary>
        public static string GetFileBase64StringFromFilePath(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
            fs.Close();

            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Decodes the base64 text and writes it out, replacing any existing file; invalid base64
        /// throws FormatException, which is not caught.
        /// </summary>
        public static void CopyBase64StringIntoFilePath(string base64String, string filepath)
        {
            File.WriteAllBytes(filepath, Convert.FromBase64String(base64String));
        }

        /// <summary>
        /// Replaces only the first match by removing it and inserting the replacement at the same
        /// index: "a-b-c" with "-" to "+" gives "a+b-c". No match returns the source unchanged.
        /// </summary>
        public static string ReplaceFirstOccurrence(string source, string find, string replace)
        {
            int Place = source.IndexOf(find);
            if (Place < 0)
            {
                return source;
            }
            string result = source.Remove(Place, find.Length).Insert(Place, replace);
            return result;
        }

        /// <summary>
        /// Same as the first-occurrence method but at the last match: "a-b-c" gives "a-b+c".
        /// </summary>
        public static string ReplaceLastOccurrence(string source, string find, string replace)
        {
            int Place = source.LastIndexOf(find);
            if (Place < 0)
            {
                return source;
            }
            string result = source.Remove(Place, find.Length).Insert(Place, replace);
            return result;
        }

        /// <summary>
        /// Sets the UI culture on the calling thread only, plus the resource class's culture, so
        /// later localized strings and the time-zone choice follow it. An unknown culture name
        /// throws inside and is swallowed, leaving the previous culture in place.
        /// </summary>
        public static void SetCurrentCulture(string currentCulture)
        {
            try
            {
                var newCulture = new CultureInfo(currentCulture);
                System.Threading.Thread.CurrentThread.CurrentUICulture = newCulture;
                ZalmeRexStringResource.Culture = newCulture;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Read per thread, so code on another thread may see a different culture than the one set
        /// above.
        /// </summary>
        public static CultureInfo GetCurrentUICulture()
        {
            return System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Returns the part before the first "?", dropping the query string: "pics/me.jpg?token=1"
        /// gives "pics/me.jpg". Text without "?" comes back unchanged, and null or empty gives an
        /// empty string.
        /// </summary>
        public static string GetProfilePicURLWithoutAWSToken(string profilePicURL)
        {
            if(string.IsNullOrEmpty(profilePicURL))
            {
                return "";
            }
            else
            { 
                string[] split = null;
                string profilePicWithoutTokenString = null;

                if (profilePicURL.Contains("?"))
                {
                    split = profilePicURL.Split(new string[] { "?" }, StringSplitOptions.None);
                }

                if (split != null && split.Length > 0)
                {
                    profilePicWithoutTokenString = split[0];
                }
                else
                {
                    profilePicWithoutTokenString = profilePicURL;
                }

                return profilePicWithoutTokenString;
            }
        }

        /// <summary>
        /// When the URL has a "?", the file name is taken from the part before it with nothing
        /// appended. Without one, "_" and the current tick count are appended to the file name. If
        /// the result is still empty, as for "?x=1" or a URL ending in "/", "WO_" plus ticks is
        /// used. Null input throws.
        /// </summary>
        public static string GetFileNameFromURL (string url)
        {
            string[] split = null;
            string fileName = null;

            if (url.Contains("?"))
            {
                split = url.Split(new string[] { "?" }, StringSplitOptions.None);
            }

            if (split != null && split.Length > 0)
            {
                fileName = System.IO.Path.GetFileName(split[0]);
            }
            else
            {
                fileName = System.IO.Path.GetFileName(url) + "_" + DateTime.Now.Ticks.ToString();
            }

            if (string.IsNullOrEmpty (fileName))
            {
                fileName = "WO_" + DateTime.Now.Ticks.ToString();
            }

            return fileName;
        }

        /// <summary>
        /// True only when full internet access is reported; local-only or constrained access count
        /// as no connectivity.
        /// </summary>
        public static bool IsNetworkConnectivityAvailable()
        {
            return (Connectivity.NetworkAccess == NetworkAccess.Internet);
        }

        /// <summary>
        /// Returns an empty string when the card passes, otherwise the error messages joined with
        /// "\r\n". The card number is only checked for being non-empty, and the CVV must be exactly
        /// three digits.
        /// </summary>
        public static string IsCreditCardInfoValid(string cardNo, int expiryDateMonth, int expiryDateYear, string cvv)
        {
            String result = "";
            Regex ExpiryMonthRegex = new Regex("^(0[1-9]|1[0-2])$");
            Regex ExpiryYearRegex = new Regex("^20[0-9]{2}$");
            Regex CVVRegex = new Regex("^\\d{3}$");

            if(string.IsNullOrEmpty(cardNo))
            {
                result = "card number is invalid";
            }

            if (string.IsNullOrEmpty(cvv) || (!string.IsNullOrEmpty(cvv) && !CVVRegex.IsMatch(cvv)))
            {
                string cvvErrorMSG = "cvv is invalid";
                result = (!string.IsNullOrEmpty(result) ? (result + "\r\n" + cvvErrorMSG) : cvvErrorMSG);
            }

            // Month and year are zero-padded before matching, so month 3 becomes "03" and passes,
            // while negative values gain a minus sign and fail; the year must fall in 2000 to
            // 2099.
            if (!(ExpiryMonthRegex.IsMatch(expiryDateMonth.ToString("00"))
                && ExpiryYearRegex.IsMatch(expiryDateYear.ToString("0000"))))
            {
                string expirydataErrorMSG = "Expiry date is not valid";
                result = (!string.IsNullOrEmpty(result) ? (result + "\r\n" + expirydataErrorMSG) : expirydataErrorMSG);
            }

            // Builds the last second of the expiry month; for February of a leap year DaysInMonth
            // gives 29, so the cutoff is the 29th at 23:59:59. That moment must lie after now and
            // within six years from now.
            if (expiryDateMonth > 0 && expiryDateMonth <= 12 && expiryDateYear > 0)
            {
                int numDays = System.DateTime.DaysInMonth(expiryDateYear, expiryDateMonth);
                DateTime lastDayOfExpiry = new DateTime(expiryDateYear, expiryDateMonth, numDays, 23, 59 , 59);

                if (lastDayOfExpiry > DateTime.Now && lastDayOfExpiry < DateTime.Now.AddYears(6))
                {
                    //Good
                }
                else
                {
                    string expirydataErrorMSG = "Expiry date is not valid";
                    result = (!string.IsNullOrEmpty(result) ? (result + "\r\n" + expirydataErrorMSG) : expirydataErrorMSG);
                }
            }
            return result;
        }
    }
}
