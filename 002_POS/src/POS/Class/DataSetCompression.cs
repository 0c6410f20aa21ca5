/*
 * Turns a DataSet into a Deflate-compressed byte array and back again. CompressionDataSet
 * serializes the DataSet with BinaryFormatter in binary remoting format, then writes those bytes
 * through a DeflateStream into a second memory buffer. DecompressionDataSet reverses this by
 * deserializing directly from a decompressing stream over the given bytes.
 */
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;

namespace POS.Class
{
    class DataSetCompression
    {
        /// <summary>
        /// The private constructor stops instances from being created, so the class is used only
        /// through its static methods.
        /// </summary>
        private DataSetCompression()
        {
        }


        /// <summary>
        /// 压缩 Dataset 对象
        /// </summary>
        /// <param name="dsOriginal">Dataset 对象</param>
        /// <returns>压缩后的byte[]</returns>
        public static byte[] CompressionDataSet(DataSet dsOriginal)
        {
            // Binary remoting format writes table data as binary rather than XML, which shrinks
            // the payload before compression. This also changes the caller's DataSet.
            dsOriginal.RemotingFormat = SerializationFormat.Binary;
            // 创建格式化器
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream oStream = new MemoryStream();
            // 先序列化
            bf.Serialize(oStream, dsOriginal);
            // 转换到byte[]
            byte[] oData = oStream.ToArray();
            MemoryStream oCompStream = new MemoryStream();
            // 进行压缩
            DeflateStream oDeflateStream = new DeflateStream(oCompStream, CompressionMode.Compress);
            oDeflateStream.Write(oData, 0, oData.Length);
            oDeflateStream.Flush();
            // Closing the DeflateStream writes the final compressed block, so reading oCompStream
            // before this would give truncated data. MemoryStream.ToArray still works after the
            // stream is closed.
            oDeflateStream.Close();
            // 返回压缩后的 byte[]
            return oCompStream.ToArray();
        }

        /// <summary>
        /// 解压缩 byte[]
        /// </summary>
        /// <param name="bytes">压缩后的byte[]</param>
        /// <returns>解压缩后的 Dataset 对象</returns>
        public static DataSet DecompressionDataSet(byte[] bytes)
        {
            MemoryStream oDecompStream = new MemoryStream(bytes);
            oDecompStream.Seek(0, SeekOrigin.Begin);
            DeflateStream oDeflateStream = new DeflateStream(oDecompStream, CompressionMode.Decompress, true);
            DataSet dsResult=new DataSet();
            dsResult.RemotingFormat=SerializationFormat.Binary;
            BinaryFormatter bfOther = new BinaryFormatter();
            // Deserialize reads from the decompressing stream as it goes, so no full decompressed
            // buffer is built first.
            dsResult = (DataSet)bfOther.Deserialize(oDeflateStream);
            return dsResult;
        }

    }
}
