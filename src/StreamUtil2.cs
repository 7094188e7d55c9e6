/*
 * Reads and writes primitives, Vector3 values and strings over BinaryReader and BinaryWriter, plus
 * a whole-file read. Each typed reader pulls a fixed byte count through read(br, size), which pads
 * short reads with zeros instead of failing, and decodes it with BitConverter; writers hand values
 * to BinaryWriter. Strings and sized byte blocks carry a 4-byte length prefix written by writeInt
 * and read by readInt, so each writer pairs with the reader of the same type and calls must come
 * in the same order.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class StreamUtil2
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns null if the file cannot be opened; otherwise reads Length bytes in chunks of at most
    /// 1024, advancing offset by what each Read returns.
    /// </summary>
    public static byte[] readFile(string filePath)
    {
        FileStream dataInputStream;
        try
        {
            dataInputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        }
        catch (Exception)
        {
            return null;
        }

        int readResultSize = (int)dataInputStream.Length;
        byte[] readResult = new byte[readResultSize];
        int readSize;
        int leftSize = readResultSize;
        int offset = 0;
        while (leftSize > 0)
        {
            readSize = dataInputStream.Read(readResult, offset, Math.Min(1024, leftSize));
            offset += readSize;
            leftSize -= readSize;
        }
        dataInputStream.Dispose();

        return readResult;
    }

    // binary

    public static byte[] read(BinaryReader br, bool size)
    {
        // With size true the block is a 4-byte length followed by that many bytes; otherwise
        // everything left in the stream is read.
        if (size)
        {
            return read(br, readInt(br));
        }
        else
        {
            return read(br);
        }
    }

    public static byte[] read(BinaryReader br)
    {
        byte[] buffer = new byte[1000];
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                while (true)
                {
                    // ReadBytes returns fewer bytes only at stream end, and the next request
                    // reuses the returned length, so an empty result ends the loop.
                    buffer = br.ReadBytes(buffer.Length);
                    if (buffer.Length == 0) break;
                    bw.Write(buffer);
                }
                return ms.ToArray();
            }
        }
    }

    public static byte[] read(BinaryReader br, int size)
    {
        byte[] buffer = new byte[size];
        int numBytesRead = 0;
        int totalBytesRead = 0;
        while (totalBytesRead < size)
        {
            numBytesRead = br.Read(buffer, totalBytesRead, size - totalBytesRead);
            // At stream end the loop stops early and the array keeps its full size, so missing
            // trailing bytes read as zero.
            if (numBytesRead <= 0)
            {
                break;
            }
            totalBytesRead += numBytesRead;
        }
        return buffer;
    }

    public static byte readByte(BinaryReader br)
    {
        byte[] data = read(br, 1);
        return data[0];
    }

    public static short readShort(BinaryReader br)
    {
        byte[] data = read(br, 2);
        // BitConverter decodes in the host's byte order while BinaryWriter writes little-endian,
        // so these read and write pairs match on little-endian hosts.
        return System.BitConverter.ToInt16(data, 0);
    }

    public static int readInt(BinaryReader br)
    {
        byte[] data = read(br, 4);
        return System.BitConverter.ToInt32(data, 0);
    }

    public static long readLong(BinaryReader br)
    {
        byte[] data = read(br, 8);
        return System.BitConverter.ToInt64(data, 0);
    }

    public static Vector3 readVector3D(BinaryReader br)
    {
        byte[] data = read(br, 4);
        float x = System.BitConverter.ToSingle(data, 0);
        data = read(br, 4);
        float y = System.BitConverter.ToSingle(data, 0);
        data = read(br, 4);
        float z = System.BitConverter.ToSingle(data, 0);
        return new Vector3(x, y, z);
    }

    public static bool readBoolean(BinaryReader br)
    {
        byte[] data = read(br, 1);
        // BinaryWriter writes true as 1, so only a byte of 1 reads as true.
        return data[0] == 1;
    }

    public static float readFloat(BinaryReader br)
    {
        byte[] data = read(br, 4);
        return System.BitConverter.ToSingle(data, 0);
    }

    public static string readString(BinaryReader br)
    {
        // The length prefix counts UTF-8 bytes, as written by writeString.
        byte[] buffer = read(br, true);
        return System.Text.Encoding.UTF8.GetString(buffer);
    }

    // write

    public static void write(BinaryWriter bw, byte[] data)
    {
        bw.Write(data);
    }

    public static void write(BinaryWriter bw, byte[] data, bool size)
    {
        if (size)
        {
            writeInt(bw, data.GetLength(0));
        }
        // An empty array still gets its zero length prefix, which read(br, true) turns back into
        // an empty array.
        if (data.GetLength(0) > 0)
        {
            bw.Write(data);
        }
    }

    public static void writeByte(BinaryWriter bw, byte data)
    {
        bw.Write(data);
    }

    public static void writeShort(BinaryWriter bw, short data)
    {
        bw.Write(data);
    }

    public static void writeInt(BinaryWriter bw, int data)
    {
        bw.Write(data);
    }

    public static void writeLong(BinaryWriter bw, long data)
    {
        bw.Write(data);
    }

    public static void writeBoolean(BinaryWriter bw, bool data)
    {
        bw.Write(data);
    }

    public static void writeFloat(BinaryWriter bw, float data)
    {
        bw.Write(data);
    }

    public static void writeVector3D(BinaryWriter bw, Vector3 value)
    {
        bw.Write(value.x);
        bw.Write(value.y);
        bw.Write(value.z);
    }

    public static void writeString(BinaryWriter bw, string data)
    {
        // The prefix is the UTF-8 byte count, not the character count: "é" gets prefix 2.
        write(bw, System.Text.Encoding.UTF8.GetBytes(data), true);
    }
}
