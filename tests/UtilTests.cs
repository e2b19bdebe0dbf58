/*
 * Exercises the TORBENIA.Util helpers one area per test: JavaScript time conversion, enum text and
 * flags, formatting, a JSON pretty-printer, component and reference checks on a small Unity
 * hierarchy, byte serialization, listener-free UI value changes, generating a sound-name enum and
 * comparing version strings. The serialization tests concatenate several writers' output into one
 * buffer and read it back with a single shared index, so each reader must advance by exactly what
 * its writer produced. Tests that create GameObjects, change the time zone or the working
 * directory undo it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using TORBENIA.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The current directory, the scene, the logger and the engine's log event are static: no test runs
// beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class UtilTests
    {
        /// <summary>
        /// Banana's description is checked directly, and Apple's is looked up with different
        /// casing.
        /// </summary>
        private enum Fruit
        {
            [Description("Red apple")] Apple,
            [Description("Yellow banana")] Banana
        }

        /// <summary>
        /// ReadWrite is the union of Read and Write, giving a multi-bit flag for the all-bits check
        /// and a value that combines with Execute.
        /// </summary>
        [Flags]
        private enum Access
        {
            None = 0,
            Read = 1,
            Write = 2,
            ReadWrite = 3,
            Execute = 4
        }

        /// <summary>
        /// Minimal MonoBehaviour that hosts the component-check extension calls on the test
        /// hierarchy.
        /// </summary>
        private class Probe : MonoBehaviour { }

        [Fact]
        public void JavaScriptMillisecondsConvertBothWays()
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            Assert.Equal(epoch.AddSeconds(1.5), DateTimeHelpers.JavaScriptMillisecondsToDateTime(1500));
            // 15009999 ticks is 1500.9999 ms, so an expected 1500 shows the conversion truncates
            // instead of rounding.
            Assert.Equal(1500, DateTimeHelpers.DateTimeToJavaScriptMilliseconds(epoch.AddTicks(15009999)));

            string zone = Environment.GetEnvironmentVariable("TZ");
            // In this zone naming the sign is inverted, so Etc/GMT-2 is UTC+2; the local time
            // 02:00:01.500 is therefore 00:00:01.500 UTC, which is 1500 ms.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-2");
            // TimeZoneInfo caches the local zone, so the cache is cleared for the new TZ to take
            // effect and cleared again after restoring it.
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.Equal(1500, DateTimeHelpers.DateTimeToJavaScriptMilliseconds(new DateTime(1970, 1, 1, 2, 0, 1, 500, DateTimeKind.Local)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void EnumTextUsesDescriptionsAndNames()
        {
            Assert.Equal("Yellow banana", Fruit.Banana.Description());
            Assert.Equal("QA", EnvironmentName.QA.Description());
            // A combined flags value is described member by member and joined with ", ".
            Assert.Equal("Read, Execute", (Access.Read | Access.Execute).Description());
            Assert.Equal(EnvironmentName.Staging, EnumHelpers.FromString<EnvironmentName>("Staging"));
            // Description lookup ignores case: "red APPLE" matches "Red apple".
            Assert.Equal(Fruit.Apple, EnumHelpers.FromDescription<Fruit>("red APPLE"));
            // Reads QA's text back through Description, so the check holds whether that text comes
            // from an attribute or the member name.
            Assert.Equal(EnvironmentName.QA, EnumHelpers.FromDescription<EnvironmentName>(EnvironmentName.QA.Description()));
            Assert.Throws<ArgumentException>(() => EnumHelpers.FromDescription<Fruit>("Cherry"));
        }

        [Fact]
        public void HasFlagNeedsEveryBitAndGetLengthCountsMembers()
        {
            // All bits of the flag must be present: 7 & 3 is 3, so true; for Read|Execute, 5 & 3
            // is 1, not 3, so false on the next line.
            Assert.True(EnumHelpers.HasFlag(Access.ReadWrite | Access.Execute, Access.ReadWrite));
            Assert.False(EnumHelpers.HasFlag(Access.Read | Access.Execute, Access.ReadWrite));
            // A null value yields false, whereas a null flag throws; a flag from a different enum
            // type throws ArgumentException.
            Assert.False(EnumHelpers.HasFlag(null, Access.Read));
            Assert.Throws<ArgumentNullException>(() => EnumHelpers.HasFlag(Access.Read, null));
            Assert.Throws<ArgumentException>(() => EnumHelpers.HasFlag(Access.Read, EnvironmentName.Live));

            // Counts declared members of the enum type; a non-enum type throws.
            Assert.Equal(7, typeof(EnvironmentName).GetLength());
            Assert.Throws<ArgumentException>(() => typeof(int).GetLength());
        }

        [Fact]
        public void FormatsBoolsAndHex()
        {
            Assert.Equal("Yes", FormatHelpers.BoolToString(true));
            Assert.Equal("No", FormatHelpers.BoolToString(false));
            Assert.Equal("Off", FormatHelpers.BoolToString(false, "On", "Off"));
            // Each byte becomes two lowercase hex digits, keeping the leading zero of 0x01.
            Assert.Equal("ab01", new byte[] { 0xAB, 0x01 }.ToHex());
        }

        [Fact]
        public void JsonFormatterLaysOutOneLineJson()
        {
            // The input has an empty array, a nested array and a string holding a comma and
            // braces, covering the cases the layout treats differently.
            string formatted = JSONFormatter.Format("{\"a\":1,\"b\":{\"c\":[],\"d\":[1,2]},\"s\":\"x,{y}\"}");

            // Expected layout: two spaces per nesting level, a line break after each comma and
            // after each opening bracket of a non-empty container, no space after colons, "[]"
            // kept on one line and string contents left untouched.
            Assert.Equal(string.Join(Environment.NewLine,
                "{",
                "  \"a\":1,",
                "  \"b\":{",
                "    \"c\":[],",
                "    \"d\":[",
                "      1,",
                "      2",
                "    ]",
                "  },",
                "  \"s\":\"x,{y}\"",
                "}"), formatted);
            // An apostrophe does not open a string, escaped quotes do not close one, and in "c:\\"
            // the quote after an escaped backslash does close the string.
            Assert.Equal(string.Join(Environment.NewLine,
                "{",
                "  \"q\":\"it's\",",
                "  \"r\":\"say \\\"{a,b}\\\"\",",
                "  \"p\":\"c:\\\\\",",
                "  \"t\":1",
                "}"), JSONFormatter.Format("{\"q\":\"it's\",\"r\":\"say \\\"{a,b}\\\"\",\"p\":\"c:\\\\\",\"t\":1}"));
            // Null and empty input both give an empty string.
            Assert.Equal(string.Empty, JSONFormatter.Format(null));
            Assert.Equal(string.Empty, JSONFormatter.Format(string.Empty));
        }

        [Fact]
        public void ComponentChecksFindWhatIsThereAndThrowWhenMissing()
        {
            // Hierarchy is Root > Child > Grand; Probe on Root and Grand, Toggle on Root, Sliders
            // on Child and Grand.
            GameObject root = new GameObject("Root");
            GameObject child = new GameObject("Child");
            GameObject grand = new GameObject("Grand");
            child.transform.SetParent(root.transform);
            grand.transform.SetParent(child.transform);
            Probe probe = root.AddComponent<Probe>();
            Probe grandProbe = grand.AddComponent<Probe>();
            Toggle toggle = root.AddComponent<Toggle>();
            Slider childSlider = child.AddComponent<Slider>();
            Slider grandSlider = grand.AddComponent<Slider>();
            try
            {
                Assert.Same(toggle, probe.CheckComponentExists<Toggle>());
                Assert.Equal("Component of type 'UnityEngine.UI.Slider' is missing", Assert.Throws<Exception>(() => probe.CheckComponentExists<Slider>()).Message);
                Toggle found = null;
                probe.CheckComponentExists(ref found);
                Assert.Same(toggle, found);
                // A reference that is already set is left as is and does not throw, even though
                // Root has no Slider of its own.
                Slider assigned = grandSlider;
                probe.CheckComponentExists(ref assigned);
                Assert.Same(grandSlider, assigned);

                // Child lookups take a path relative to the caller; the bare name "Grand" fails
                // because Grand is not a direct child of Root.
                Assert.Same(grand.transform, probe.CheckChildTransformExists("Child/Grand"));
                Assert.Equal("Child transform 'Grand' not found", Assert.Throws<Exception>(() => probe.CheckChildTransformExists("Grand")).Message);

                // Root has no Slider, and the one found is Child's, the nearer of the two in the
                // hierarchy.
                Assert.Same(childSlider, probe.CheckChildComponentExists<Slider>());
                Slider childFound = null;
                probe.CheckChildComponentExists(ref childFound);
                Assert.Same(childSlider, childFound);
                // All matches are returned, Child's before Grand's.
                Assert.Equal(new[] { childSlider, grandSlider }, probe.CheckChildComponentsExist<Slider>());
                // Grand has no Toggle and no children, so both the single and plural child
                // searches throw, as does the ref form.
                Assert.Throws<Exception>(() => grandProbe.CheckChildComponentExists<Toggle>());
                Assert.Throws<Exception>(() => grandProbe.CheckChildComponentsExist<Toggle>());
                Toggle missing = null;
                Assert.Throws<Exception>(() => grandProbe.CheckChildComponentExists(ref missing));

                // The parent search climbs two levels from Grand to find Root's Toggle, while
                // Root, having no parent with a Slider, throws.
                Assert.Same(toggle, grandProbe.CheckParentComponentExists<Toggle>());
                Assert.Equal("Parent component of type 'UnityEngine.UI.Slider' is missing", Assert.Throws<Exception>(() => probe.CheckParentComponentExists<Slider>()).Message);

                // The test expects a destroyed component to count as missing.
                UnityEngine.Object.Destroy(toggle);
                Assert.Throws<Exception>(() => probe.CheckComponentExists<Toggle>());
            }
            finally
            {
                // Destroying Root also removes Child and Grand with their components.
                UnityEngine.Object.Destroy(root);
            }
        }

        [Fact]
        public void ReferenceChecksThrowForMissingOrEmpty()
        {
            Probe probe = new GameObject("Probe").AddComponent<Probe>();
            try
            {
                // Set references and non-empty arrays or lists pass without throwing; null and
                // empty ones throw.
                probe.CheckReferenceSet("set");
                probe.CheckArrayReferenceSet(new[] { 1 });
                probe.CheckListReferenceSet(new List<int> { 1 });

                Assert.Equal("Reference of type 'System.String' is missing", Assert.Throws<Exception>(() => probe.CheckReferenceSet<string>(null)).Message);
                Assert.Throws<Exception>(() => probe.CheckArrayReferenceSet<int>(null));
                Assert.Throws<Exception>(() => probe.CheckArrayReferenceSet(new int[0]));
                Assert.Throws<Exception>(() => probe.CheckListReferenceSet<int>(null));
                Assert.Throws<Exception>(() => probe.CheckListReferenceSet(new List<int>()));
            }
            finally
            {
                UnityEngine.Object.Destroy(probe.gameObject);
            }
        }

        [Fact]
        public void UnityValuesRoundTripInOneBuffer()
        {
            Vector3 vector = new Vector3(1f, -2.5f, 3f);
            List<Vector3> vectors = new List<Vector3> { new Vector3(4f, 5f, 6f), new Vector3(7f, 8f, 9f) };
            Quaternion rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.4f);
            Color color = new Color(1f, 0.5f, 0.25f, 0f);
            // Layout: Vector3 is three floats (12 bytes), the list is a 4-byte count plus 12 bytes
            // per item (28), and Quaternion and Color are four floats each (16), 72 bytes in all.
            byte[] buffer = vector.Vector3ToBytes().Concat(vectors.Vector3ListToBytes()).Concat(rotation.QuaternionToBytes()).Concat(color.ColorToBytes()).ToArray();

            int index = 0;
            Assert.Equal(vector, SerializationHelpers.BytesToVector3(buffer, ref index));
            Assert.Equal(12, index);
            Assert.Equal(vectors, SerializationHelpers.BytesToVector3List(buffer, ref index));
            // 12 + 4 + 2 × 12 = 40, so the list's count prefix takes 4 bytes.
            Assert.Equal(40, index);
            Assert.Equal(rotation, SerializationHelpers.BytesToQuaternion(buffer, ref index));
            // Exact equality holds because the floats round-trip through their bytes unchanged.
            Assert.Equal(color, SerializationHelpers.BytesToColor(buffer, ref index));
            Assert.Equal(buffer.Length, index);
        }

        [Fact]
        public void StringsNumbersListsDatesAndBytesRoundTripInOneBuffer()
        {
            // The 4-byte prefix holds the UTF-8 byte count, not the character count: "é" is one
            // character but 2 bytes, giving 4 + 2 = 6.
            byte[] accent = "é".SerializeToBytes();
            Assert.Equal(6, accent.Length);
            Assert.Equal(2, BitConverter.ToInt32(accent, 0));

            DateTime date = new DateTime(2026, 12, 13, 11, 48, 0);
            // The list includes an empty string to check that a zero-length entry round-trips.
            byte[] buffer = "héllo".SerializeToBytes()
                .Concat(new List<string> { "a", "é", string.Empty }.StringListToBytes())
                .Concat(SerializationHelpers.IntListToBytes(new List<int> { 1, -2 }))
                .Concat(SerializationHelpers.EnumListToBytes(new List<EnvironmentName> { EnvironmentName.QA, EnvironmentName.Live }))
                .Concat(date.DateTimeToBytes())
                .Concat(SerializationHelpers.SerializeByteArray(new byte[] { 9, 8, 7 }))
                .Concat(BitConverter.GetBytes(42)).Concat(BitConverter.GetBytes(1.5f)).Concat(BitConverter.GetBytes(true)).Concat(BitConverter.GetBytes(-5L))
                .ToArray();

            int index = 0;
            Assert.Equal("héllo", buffer.DeserializeToString(ref index));
            // "héllo" is 5 characters but 6 UTF-8 bytes, so 4 + 6 = 10.
            Assert.Equal(10, index);
            Assert.Equal(new[] { "a", "é", string.Empty }, SerializationHelpers.BytesToStringList(buffer, ref index));
            Assert.Equal(new[] { 1, -2 }, SerializationHelpers.BytesToIntList(buffer, ref index));
            Assert.Equal(new[] { EnvironmentName.QA, EnvironmentName.Live }, SerializationHelpers.BytesToEnumList<EnvironmentName>(buffer, ref index));
            Assert.Equal(date, SerializationHelpers.BytesToDateTime(buffer, ref index));
            Assert.Equal(new byte[] { 9, 8, 7 }, SerializationHelpers.DeserializeByteArray(buffer, ref index));
            Assert.Equal(42, SerializationHelpers.BytesToInt(buffer, ref index));
            Assert.Equal(1.5f, SerializationHelpers.BytesToFloat(buffer, ref index));
            Assert.True(SerializationHelpers.BytesToBool(buffer, ref index));
            Assert.Equal(-5L, SerializationHelpers.BytesToLong(buffer, ref index));
            Assert.Equal(buffer.Length, index);

            // A separate index keeps the main read position out of the failure checks.
            int start = 0;
            // A non-enum element type is rejected when writing with Exception and when reading
            // with ArgumentException.
            Assert.Throws<Exception>(() => SerializationHelpers.EnumListToBytes(new List<int> { 1 }));
            Assert.Throws<ArgumentException>(() => SerializationHelpers.BytesToEnumList<int>(buffer, ref start));
        }

        [Fact]
        public void SilentValueChangesSkipListenersOnce()
        {
            GameObject gameObject = new GameObject("UI");
            Slider slider = gameObject.AddComponent<Slider>();
            Toggle toggle = gameObject.AddComponent<Toggle>();
            List<object> heard = new List<object>();
            slider.onValueChanged.AddListener(value => heard.Add(value));
            toggle.onValueChanged.AddListener(value => heard.Add(value));

            // Both values lie within the Slider's default 0 to 1 range, so they are stored
            // exactly; neither listener is called.
            slider.SilentValueChange(0.5f);
            toggle.SilentValueChange(true);
            Assert.Equal(0.5f, slider.value);
            Assert.True(toggle.isOn);
            Assert.Empty(heard);

            // Normal assignments afterwards reach both listeners in order, so the silent change
            // left them attached.
            slider.value = 0.75f;
            toggle.isOn = false;
            Assert.Equal(new object[] { 0.75f, false }, heard);
            UnityEngine.Object.Destroy(gameObject);
        }

        [Fact]
        public void SoundNamesGeneratorWritesSortedEnum()
        {
            string previous = Directory.GetCurrentDirectory();
            // A random folder under the temp path stands in as the project, and the generator
            // works relative to the current directory.
            string project = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(project, "Assets/TORBENIA/Sounds/Music"));
            try
            {
                Directory.SetCurrentDirectory(project);
                // Notes.txt is left out of the result, and Music/Theme.ogg shows that subfolders
                // are scanned.
                foreach (string name in new[] { "Jump.wav", "Coin.mp3", "Music/Theme.ogg", "Notes.txt" })
                {
                    File.WriteAllText(Path.Combine(project, "Assets/TORBENIA/Sounds", name), string.Empty);
                }

                SoundNamesGenerator.GenerateEnumFile();
                string enumFile = Path.Combine(project, "Assets/TORBENIA/Scripts/Sounds/SoundNames.cs");
                // Extensions are dropped, names are sorted, and each entry is tab-indented with a
                // trailing comma and "\n" line endings.
                Assert.Equal("public enum SoundNames\n{\n\tCoin,\n\tJump,\n\tTheme,\n}", File.ReadAllText(enumFile));

                // Marks the output read-only, and the next run is still expected to rewrite it.
                new FileInfo(enumFile).IsReadOnly = true;
                // These names check the conversion to identifiers: the space is removed, the
                // hyphen becomes an underscore, a leading digit gets an underscore prefix, and
                // Jump, found in two folders, is listed once.
                foreach (string name in new[] { "Alarm.wav", "Big Boom.wav", "laser-2.mp3", "8bit.ogg", "Music/Jump.ogg" })
                {
                    File.WriteAllText(Path.Combine(project, "Assets/TORBENIA/Sounds", name), string.Empty);
                }
                SoundNamesGenerator.GenerateEnumFile();
                // The ordering ignores case, so laser_2 sits between Jump and Theme.
                Assert.Equal("public enum SoundNames\n{\n\t_8bit,\n\tAlarm,\n\tBigBoom,\n\tCoin,\n\tJump,\n\tlaser_2,\n\tTheme,\n}", File.ReadAllText(enumFile));
            }
            finally
            {
                // The working directory is restored before the temp folder is deleted, so that
                // folder is no longer current when it is removed.
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(project, true);
            }
        }

        [Fact]
        public void VersionsParseThreePartsAndComparePartByPart()
        {
            // Valid versions have exactly three numeric parts: "1.2" has two, and "1.a.0" has a
            // non-number.
            Assert.True("1.10.0".IsVersionString());
            Assert.False("1.2".IsVersionString());
            Assert.False("1.a.0".IsVersionString());
            Assert.True("1.10.0".GetVersionNumbers(out int[] newer));
            Assert.Equal(new[] { 1, 10, 0 }, newer);
            "1.9.5".GetVersionNumbers(out int[] older);

            // Parts compare as numbers in order: 10 > 9 makes 1.10.0 newer, although a text
            // comparison would put "1.10" before "1.9".
            Assert.True(newer.IsANewerVersionNumber(older));
            Assert.False(older.IsANewerVersionNumber(newer));
            Assert.True(older.IsAnOlderVersionNumber(newer));
            Assert.False(newer.IsAnOlderVersionNumber(older));
            // Equal versions are neither newer nor older, only the same.
            Assert.False(newer.IsANewerVersionNumber(new[] { 1, 10, 0 }));
            Assert.False(newer.IsAnOlderVersionNumber(new[] { 1, 10, 0 }));
            Assert.True(newer.IsSameVersionNumber(new[] { 1, 10, 0 }));
            Assert.False(newer.IsSameVersionNumber(older));
        }
    }
}
