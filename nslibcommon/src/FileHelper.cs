/*
 * Moves data between files, streams and byte arrays. The file readers read the whole content into
 * memory, the stream helpers rewind to the start both before and after reading, and each opened
 * file stream is closed in a finally block.
 */
using System;
using System.IO;

namespace ns.lib.common;

public class FileHelper
{
    public static byte[] ReadFile(string path)
    {
        // A missing file gives null instead of an exception.
        if (!File.Exists(path))
        {
            return null;
        }

        FileStream fs = null;

        try
        {
            fs = File.OpenRead(path);
            // Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue bytes,
            // so only files below 2 GB can be read here.
            int fsLen = Convert.ToInt32(fs.Length);

            byte[] buf = new byte[fsLen];
            fs.Read(buf, 0, fsLen);

            return buf;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (null != fs)
            {
                fs.Close();
            }
        }
    }


    /// <summary>
    /// 保存文件
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="fileName"></param>
    public static void SaveStreamToFile(Stream stream, string fileName)
    {
        // The stream must be seekable, since both its Length and Seek are used.
        FileStream fileStream = null;
        BinaryWriter binaryWriter = null;

        try
        {
            byte[] fileBytes = new byte[stream.Length];

            // Reads from the start, then rewinds to the start again so callers can reuse the
            // stream.
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(fileBytes, 0, fileBytes.Length);
            stream.Seek(0, SeekOrigin.Begin);

            // FileMode.Create makes a new file or overwrites an existing one.
            fileStream = new FileStream(fileName, FileMode.Create);
            binaryWriter = new BinaryWriter(fileStream);
            binaryWriter.Write(fileBytes);
            binaryWriter.Close();

            fileStream.Close();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Closing here covers the case where an exception is thrown before the explicit Close
            // calls above run.
            if (fileStream != null)
            {
                fileStream.Close();
            }

            if (binaryWriter != null)
            {
                binaryWriter.Close();
            }
        }
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="fileName"></param>
    public static Stream ReadFileStream(string fileName)
    {
        FileStream fileStream = null;

        try
        {
            fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[fileStream.Length];

            fileStream.Read(buffer, 0, buffer.Length);
            fileStream.Close();
            // Clearing the reference keeps the finally block from closing the stream a second
            // time.
            fileStream = null;

            // The returned MemoryStream holds the file content in memory and starts at position 0,
            // so the file is already closed when the caller gets the stream.
            return new MemoryStream(buffer);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Close();
            }
        }
    }

    /// <summary>
    /// 流转换为字节数组
    /// </summary>
    /// <param name="stream"></param>
    public static byte[] StreamToBytes(Stream stream)
    {
        // Like SaveStreamToFile, reads the whole stream from the start and leaves it rewound to
        // position 0.
        byte[] bytes = new byte[stream.Length];

        stream.Seek(0, SeekOrigin.Begin);
        stream.Read(bytes, 0, bytes.Length);
        stream.Seek(0, SeekOrigin.Begin);

        return bytes;
    }

    /// <summary>
    /// 字节数组转换为流
    /// </summary>
    /// <param name="bytes"></param>
    public static Stream BytesToStream(byte[] bytes)
    {
        return new MemoryStream(bytes);
    }

}
