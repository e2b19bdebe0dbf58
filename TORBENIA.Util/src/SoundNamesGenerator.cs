/*
 * Collects audio file names from a folder under the Unity Assets directory and writes a C# source
 * file declaring an enum SoundNames with one member per name. Files are kept when their path ends
 * in wav, mp3 or ogg in any case. Names are made into identifiers, deduplicated and sorted before
 * the members are written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TORBENIA.Util
{
    public static class SoundNamesGenerator
    {
        private const string CLASS_ELEM_FORMAT = "public enum SoundNames\n{{\n{0}}}";
        private const string ENUM_FILE_NAME = "SoundNames.cs";
        private const string WHITESPACE_REGEX_PATTERN = "\\s+";
        private const string NON_IDENTIFIER_REGEX_PATTERN = "\\W";
        /// <summary>
        /// The lookahead matches the empty position before a leading digit, so the '_' is inserted
        /// rather than replacing the digit: "1up" becomes "_1up".
        /// </summary>
        private const string LEADING_DIGIT_REGEX_PATTERN = "^(?=\\d)";
        private const string ENUM_VALUE_FORMAT = "\t{0},\n";
        private const string SOUND_FILES_PATH_FORMAT = "{0}{1}";
        private const string SOUND_FILES_PATH = "/TORBENIA/Sounds/";
        private const string ENUM_FILE_PATH = "/TORBENIA/Scripts/Sounds/";

        public static void GenerateEnumFile(string soundFilesAssetPath = SOUND_FILES_PATH, string enumFileDestinationAssetPath = ENUM_FILE_PATH)
        {
            // Application.dataPath is the absolute Assets folder, so the default path ends in
            // Assets/TORBENIA/Sounds/.
            var soundFilesPath = string.Format(SOUND_FILES_PATH_FORMAT, Application.dataPath, soundFilesAssetPath);

            var soundNames = new List<string>();
            // When the folder is missing the list stays empty and an enum with no members is still
            // written.
            if (Directory.Exists(soundFilesPath))
            {
                //Searches the whole directory regardless of extension
                soundNames = Directory.GetFiles(soundFilesPath, "*.*", SearchOption.AllDirectories)
                                      .Where(file => file.ToLower().EndsWith("wav") || file.ToLower().EndsWith("mp3") || file.ToLower().EndsWith("ogg"))
                                      .ToList()
                                      .Select(soundFilePath => Path.GetFileNameWithoutExtension(soundFilePath))
                                      .Select(soundName => Regex.Replace(soundName, WHITESPACE_REGEX_PATTERN, string.Empty))
                                      .Select(soundName => Regex.Replace(soundName, NON_IDENTIFIER_REGEX_PATTERN, "_"))
                                      .Select(soundName => Regex.Replace(soundName, LEADING_DIGIT_REGEX_PATTERN, "_"))
                                      .Distinct()
                                      .ToList();
                // Enum values are implicit, counting from zero in this sorted order, so adding a
                // sound shifts the values of every member after it.
                soundNames.Sort();
            }

            var enumValueStringBuilder = new StringBuilder();
            foreach (var soundName in soundNames)
            {
                // Whitespace was removed, other characters not allowed in an identifier became '_',
                // and a leading digit got a '_' before it; each name is written once.
                enumValueStringBuilder.AppendFormat(ENUM_VALUE_FORMAT, soundName);
            }

            // The doubled braces in the format are escapes for literal braces; no namespace or
            // using lines are emitted.
            var enumStringClass = string.Format(CLASS_ELEM_FORMAT, enumValueStringBuilder.ToString());

            // This path is relative, so it resolves against the process working directory, not
            // Application.dataPath.
            var enumFilePath = string.Format("Assets{0}", enumFileDestinationAssetPath);

            if(!Directory.Exists(enumFilePath))
            {
                Directory.CreateDirectory(enumFilePath);
            }

            var enumFileFullPath = string.Format(SOUND_FILES_PATH_FORMAT, enumFilePath, ENUM_FILE_NAME);

            if (File.Exists(enumFileFullPath))
            {
                var fileInfo = new FileInfo(enumFileFullPath);
                // The read-only flag is cleared so WriteAllText can replace the existing file in
                // full.
                fileInfo.IsReadOnly = false;
            }

            File.WriteAllText(enumFileFullPath, enumStringClass);
        }
    }
}
