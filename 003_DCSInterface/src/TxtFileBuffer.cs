/*
 * Gathers text in a StringBuilder and writes it to one file, UTF-8 without a BOM, overwriting any
 * earlier content. BeginSave must come before SaveTxt, because Flush writes to the writer
 * BeginSave opens. EndSave writes what is left and closes the file.
 */
using System.IO;
using System.Text;

namespace DCS.Interface
{
    /// <summary>
    /// 带缓冲的文本文件写入：缓冲超过指定大小时写入文件，EndSave时写入剩余部分
    /// </summary>
    public class TxtFileBuffer
    {
        private readonly int _bufferSize;
        private readonly string _path;
        private readonly StringBuilder _buffer = new StringBuilder();
        private StreamWriter _writer;

        public TxtFileBuffer(int bufferSize, string path)
        {
            _bufferSize = bufferSize;
            _path = path;
        }

        public void BeginSave()
        {
            _buffer.Length = 0;
            _writer = new StreamWriter(_path, false, new UTF8Encoding(false));
        }

        public void SaveTxt(string txt)
        {
            _buffer.Append(txt);
            // The flush happens only when the length is strictly greater than the limit. With
            // bufferSize 4, "A1\0" (3 chars) stays in the buffer, and adding "B1\0" makes 6, which
            // flushes.
            if (_buffer.Length > _bufferSize)
                Flush();
        }

        public void EndSave()
        {
            // Calling EndSave without BeginSave, or a second time, does nothing.
            if (_writer == null)
                return;
            Flush();
            _writer.Close();
            _writer = null;
        }

        private void Flush()
        {
            _writer.Write(_buffer.ToString());
            _buffer.Length = 0;
        }
    }
}
