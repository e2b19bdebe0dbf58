/*
 * Turns dotted version strings of exactly three parts into int arrays and compares those arrays
 * part by part. GetVersionNumbers splits on '.', rejects any other part count, and parses each
 * part; IsVersionString reports only that result. The comparison methods index three entries of
 * each array, so they expect arrays like the ones GetVersionNumbers fills.
 */
using System;

namespace TORBENIA.Util
{
    public static class VersioningHelpers
    {
        private const int VERSION_SECTIONS = 3;

        public static bool IsVersionString(this string version)
        {
            int[] versionNumbers;
            return GetVersionNumbers(version, out versionNumbers);
        }

        public static bool GetVersionNumbers(this string version, out int[] versionNumbers)
        {
            // The array is filled before validation, so a false result still returns it: "1.2"
            // gives {0,0,0} and "1.x.3" gives {1,0,3}, because a failed parse writes 0.
            versionNumbers = new int[VERSION_SECTIONS];
            var versions = version.Split(new char[] { '.' });
            bool validVersion = versions.Length == VERSION_SECTIONS;

            if (!validVersion)
            {
                return validVersion;
            }

            // int.TryParse accepts a leading sign and surrounding spaces, so "1.-2. 3" passes as
            // {1,-2,3}.
            for (int ctr = 0; ctr < VERSION_SECTIONS; ctr++)
            {
                // &= keeps parsing every part, but one failure makes the result false for good.
                validVersion &= int.TryParse(versions[ctr], out versionNumbers[ctr]);
            }

            return validVersion;
        }

        public static bool IsANewerVersionNumber(this int[] versionANumbers, int[] versionBNumbers)
        {
            for (int ctr = 0; ctr < VERSION_SECTIONS; ctr++)
            {
                // The first part that differs decides: 1.10.0 is newer than 1.9.5.
                if (versionANumbers[ctr] > versionBNumbers[ctr])
                {
                    return true;
                }

                if (versionANumbers[ctr] < versionBNumbers[ctr])
                {
                    return false;
                }
            }

            // Equal versions are neither newer nor older.
            return false;
        }

        public static bool IsAnOlderVersionNumber(this int[] versionANumbers, int[] versionBNumbers)
        {
            for (int ctr = 0; ctr < VERSION_SECTIONS; ctr++)
            {
                // This mirrors IsANewerVersionNumber, so 1.9.5 is older than 1.10.0.
                if (versionANumbers[ctr] < versionBNumbers[ctr])
                {
                    return true;
                }

                if (versionANumbers[ctr] > versionBNumbers[ctr])
                {
                    return false;
                }
            }

            return false;
        }

        public static bool IsSameVersionNumber(this int[] versionANumbers, int[] versionBNumbers)
        {
            // True only when all three parts match, e.g. 2.0.1 and 2.0.1; any extra entries are
            // ignored.
            return !versionANumbers.IsANewerVersionNumber(versionBNumbers) &&
                   !versionANumbers.IsAnOlderVersionNumber(versionBNumbers);
        }
    }
}
