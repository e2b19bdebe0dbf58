using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Helper class for serialisation and deserialisation of bytes
/// </summary>
public static class SerializationHelpers {

    #region Serialisation to bytes

    /// <summary>
    /// Converts a Vector3 to bytes
    /// </summary>
    /// <param name="vector3"></param>
    /// <returns></returns>
    public static byte[] Vector3ToBytes(this Vector3 vector3)
    {
        // Each float takes 4 bytes in the machine's byte order, so the result is always 12 bytes
        // in x, y, z order, which BytesToVector3 reads back.
        var xBytes = BitConverter.GetBytes(vector3.x);
        var yBytes = BitConverter.GetBytes(vector3.y);
        var zBytes = BitConverter.GetBytes(vector3.z);

        return xBytes.Concat(yBytes).Concat(zBytes).ToArray();
    }

    /// <summary>
    /// Converts a list of Vector3 to bytes
    /// </summary>
    /// <param name="vector3s"></param>
    /// <returns></returns>
    public static byte[] Vector3ListToBytes(this List<Vector3> vector3s)
    {
        // The list starts with a 4-byte count, so 2 vectors take 4 + 2 * 12 = 28 bytes; an empty
        // list gives just the 4-byte count of zero.
        List<byte> bytes = new List<byte>(BitConverter.GetBytes(vector3s.Count));

        foreach (var vector3 in vector3s)
        {
            bytes.AddRange(vector3.Vector3ToBytes());
        }

        return bytes.ToArray();
    }

    /// <summary>
    /// Converts a Quaternion to bytes
    /// </summary>
    /// <param name="quaternion"></param>
    /// <returns></returns>
    public static byte[] QuaternionToBytes(this Quaternion quaternion)
    {
        // Always 16 bytes in x, y, z, w order, matching the read order in BytesToQuaternion.
        var xBytes = BitConverter.GetBytes(quaternion.x);
        var yBytes = BitConverter.GetBytes(quaternion.y);
        var zBytes = BitConverter.GetBytes(quaternion.z);
        var wBytes = BitConverter.GetBytes(quaternion.w);

        return xBytes.Concat(yBytes)
                     .Concat(zBytes)
                     .Concat(wBytes)
                     .ToArray();
    }

    /// <summary>
    /// Converts a string to bytes, first saving string length and adding it to the array, then adding the actual string as byte array
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static byte[] SerializeToBytes(this string input)
    {
        // The prefix is the UTF-8 byte count, not the character count, so "é" writes a length of 2
        // followed by 2 bytes.
        System.Text.Encoding encoding = System.Text.Encoding.UTF8;

        //Get the length of the encoded string and convert it to bytes.
        byte[] stringLengthBytes = BitConverter.GetBytes(encoding.GetByteCount(input));
        byte[] inputBytes = encoding.GetBytes(input);

        //Need to add stringLengthBytes so that when we deserialize, we know where to start.
        return stringLengthBytes.Concat(inputBytes).ToArray();
    }

    #endregion

    #region Deserialisation from bytes

    /// <summary>
    /// Converts 4 bytes in a byte array into an int value, given starting index. 
    /// Then increments the starting index by 4
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int BytesToInt(byte[] byteArray, ref int index)
    {
        // Throws if fewer than 4 bytes remain after index; index only advances when the read
        // succeeds.
        int value = BitConverter.ToInt32(byteArray, index);

        index += 4;

        return value;
    }

    /// <summary>
    /// Converts 4 bytes in a byte array into a float value, given starting index. 
    /// Then increments the starting index by 4
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static float BytesToFloat(byte[] byteArray, ref int index)
    {
        float value = BitConverter.ToSingle(byteArray, index);

        index += 4;

        return value;
    }

    /// <summary>
    /// Convert 1 byte in a byte array into a bool value, given a starting index.
    /// Then increments the starting index by 1
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static bool BytesToBool(byte[] byteArray, ref int index)
    {
        // Any non-zero byte reads as true.
        bool value = BitConverter.ToBoolean(byteArray, index);

        index += 1;

        return value;
    }

    /// <summary>
    /// Convert 8 bytes in a byte array into a long value, given a starting index.
    /// Then increments the starting index by 8
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static long BytesToLong(byte[] byteArray, ref int index)
    {
        long value = BitConverter.ToInt64(byteArray, index);

        index += 8;

        return value;
    }

    /// <summary>
    /// Converts 12 bytes in a byte array into a Vector3 value, given starting index. 
    /// Then increments the starting index by 12
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Vector3 BytesToVector3(byte[] byteArray, ref int index)
    {
        // The order of these three reads must match the x, y, z write order in Vector3ToBytes.
        float x = BytesToFloat(byteArray, ref index);
        float y = BytesToFloat(byteArray, ref index);
        float z = BytesToFloat(byteArray, ref index);

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Converts bytes in a byte array into a list of Vector3, given starting index. 
    /// Then increments the starting index accordingly
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static List<Vector3> BytesToVector3List(byte[] byteArray, ref int index)
    {
        // The count is read from the data as it stands, so a wrong index reads garbage and can
        // throw part way through.
        List<Vector3> vector3s = new List<Vector3>();

        //Deserialise Vector3 count
        int vector3Count = BytesToInt(byteArray, ref index);

        for (int i = 0; i < vector3Count; i++)
        {
            Vector3 vector3 = BytesToVector3(byteArray, ref index);
            vector3s.Add(vector3);
        }

        return vector3s;
    }

    /// <summary>
    /// Converts 16 bytes in a byte array into a Quaternion value, given starting index. 
    /// Then increments the starting index by 16
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Quaternion BytesToQuaternion(byte[] byteArray, ref int index)
    {
        // The read order must match QuaternionToBytes: x, y, z, w.
        float x = BytesToFloat(byteArray, ref index);
        float y = BytesToFloat(byteArray, ref index);
        float z = BytesToFloat(byteArray, ref index);
        float w = BytesToFloat(byteArray, ref index);

        return new Quaternion(x, y, z, w);
    }

    /// <summary>
    /// Takes bytes in a byte array, starting at assigned starting index and parses them into a string.
    /// First gets the string length of the serialised string, then uses it to get the rest of the string
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="bytesIndex"></param>
    /// <returns></returns>
    public static string DeserializeToString(this byte[] bytes, ref int bytesIndex)
    {
        System.Text.Encoding encoding = System.Text.Encoding.UTF8;

        // The 4-byte prefix is a byte count written by SerializeToBytes; a prefix of 0 gives an
        // empty string and moves the index by 4 only.
        var stringLength = BitConverter.ToInt32(bytes, bytesIndex);
        //Add 4 for the next time, since int is 4 bytes
        bytesIndex += 4;

        //Create new byte array of stringLength to process
        byte[] stringBytes = new byte[stringLength];

        //Copy over from bytes array 
        Array.Copy(bytes, bytesIndex, stringBytes, 0, stringLength);
        bytesIndex += stringLength;

        return encoding.GetString(stringBytes);
    }

    /// <summary>
    /// Serializes a Color to a byte array
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static byte[] ColorToBytes(this Color color)
    {
        // Always 16 bytes in r, g, b, a order, matching BytesToColor.
        var colorRBytes = BitConverter.GetBytes(color.r);
        var colorGBytes = BitConverter.GetBytes(color.g);
        var colorBBytes = BitConverter.GetBytes(color.b);
        var colorABytes = BitConverter.GetBytes(color.a);

        return colorRBytes.Concat(colorGBytes)
                     .Concat(colorBBytes)
                     .Concat(colorABytes)
                     .ToArray();
    }

    /// <summary>
    /// Converts 16 bytes in a byte array into a Color value, given starting index. 
    /// Then increments the starting index by 16
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Color BytesToColor(byte[] byteArray, ref int index)
    {
        float r = BytesToFloat(byteArray, ref index);
        float g = BytesToFloat(byteArray, ref index);
        float b = BytesToFloat(byteArray, ref index);
        float a = BytesToFloat(byteArray, ref index);

        return new Color(r, g, b, a);
    }

    #endregion

    #region Helpers to serialise/deserialise number types of lists
    /// <summary>
    /// Converts bytes in a byte array into a list of enum values, given starting index. 
    /// Then increments the starting index accordingly
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static List<T> BytesToEnumList<T>(byte[] byteArray, ref int index)
                            where T : struct, IConvertible
    {
        // The struct and IConvertible constraints still let non-enum types such as int through,
        // hence this runtime check.
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }

        var enumList = new List<T>();

        //Deserialise enum count
        int enumCount = BytesToInt(byteArray, ref index);

        for (int i = 0; i < enumCount; i++)
        {
            // Each value is read as a 4-byte int, so this matches only enums whose underlying type
            // is int.
            T value = (T)(object)BytesToInt(byteArray, ref index);
            enumList.Add(value);
        }

        return enumList;
    }
    /// <summary>
    /// Converts bytes in a byte array into a list of string, given starting index. 
    /// Then increments the starting index accordingly
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static List<string> BytesToStringList(byte[] byteArray, ref int index)
    {
        List<string> stringList = new List<string>();

        //Deserialise string count
        int stringCount = BytesToInt(byteArray, ref index);

        for (int i = 0; i < stringCount; i++)
        {
            string value = DeserializeToString(byteArray, ref index);
            stringList.Add(value);
        }

        return stringList;
    }

    /// <summary>
    /// Converts a list of enum values to a bytes 
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static byte[] EnumListToBytes<T>(List<T> list)
                            where T : struct, IConvertible
    {
        if (!typeof(T).IsEnum)
        {
            throw new System.Exception(string.Format("Type {0} is not an enum", typeof(T).ToString()));
        }

        List<byte> bytes = new List<byte>();

        // The layout is a 4-byte count followed by one 4-byte int per entry, which BytesToEnumList
        // reads back.
        bytes.AddRange(BitConverter.GetBytes(list.Count));
        for (var i = 0; i < list.Count; i++)
        {
            // GetHashCode on an int-backed enum yields its numeric value, which is what gets
            // stored.
            int enumValue = list[i].GetHashCode();
            bytes.AddRange(BitConverter.GetBytes(enumValue));
        }

        return bytes.ToArray();
    }

    /// <summary>
    /// Converts bytes in a byte array into a list of int, given starting index. 
    /// Then increments the starting index accordingly
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static List<int> BytesToIntList(byte[] byteArray, ref int index)
    {
        List<int> intList = new List<int>();

        //Deserialise int count
        int count = BytesToInt(byteArray, ref index);

        for (int i = 0; i < count; i++)
        {
            intList.Add(BytesToInt(byteArray, ref index));
        }

        return intList;
    }

    /// <summary>
    /// Converts a list of int to a bytes 
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static byte[] IntListToBytes(List<int> list)
    {
        List<byte> bytes = new List<byte>();

        bytes.AddRange(BitConverter.GetBytes(list.Count));
        for (var i = 0; i < list.Count; i++)
        {
            int value = list[i].GetHashCode();
            bytes.AddRange(BitConverter.GetBytes(value));
        }

        return bytes.ToArray();
    }

    /// <summary>
    /// Converts a list of strings to a bytes 
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static byte[] StringListToBytes(this List<string> list)
    {
        List<byte> bytes = new List<byte>();

        // The layout is a 4-byte count followed by each string's own length prefix and UTF-8
        // bytes, as BytesToStringList reads them.
        bytes.AddRange(BitConverter.GetBytes(list.Count));
        foreach (var input in list)
        {
            bytes.AddRange(input.SerializeToBytes());
        }

        return bytes.ToArray();
    }
    #endregion

    #region DateTime to and from bytes
    /// <summary>
    /// Only Ticks are stored, so DateTimeKind is lost and the read value comes back as Unspecified.
    /// </summary>
    public static byte[] DateTimeToBytes(this DateTime dateTime)
    {
        return BitConverter.GetBytes(dateTime.Ticks);
    }

    public static DateTime BytesToDateTime(byte[] byteArray, ref int index)
    {
        var ticks = BytesToLong(byteArray, ref index);

        return new DateTime(ticks);
    }
    #endregion

    #region Byte Array to and From Bytes
    /// <summary>
    /// Takes bytes in a byte array, starting at assigned starting index and parses them into a byte array.
    /// First gets the length of the serialised byte array, then uses it to get the rest of the byte array
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static byte[] DeserializeByteArray(byte[] byteArray, ref int index)
    {
        // Throws if byteCount runs past the end of the array; index moves only after every byte
        // has been copied.
        var byteList = new List<byte>();

        //Deserialise byte count
        int byteCount = BytesToInt(byteArray, ref index);

        for (int i = 0; i < byteCount; i++)
        {
            byteList.Add(byteArray[index + i]);
        }

        index += byteCount;

        return byteList.ToArray();
    }

    /// <summary>
    /// Converts a byte array to bytes, first saving length and adding it to the array, then adding the actual byte array
    /// </summary>
    /// <param name="byteSource"></param>
    /// <returns></returns>
    public static byte[] SerializeByteArray(byte[] byteSource)
    {
        List<byte> bytes = new List<byte>();

        //Need to add length so that when we deserialize, we know where to stop.
        bytes.AddRange(BitConverter.GetBytes(byteSource.Length));
        bytes.AddRange(byteSource);
        return bytes.ToArray();
    }
    #endregion
}
