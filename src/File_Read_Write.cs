/*
 * Writes a save file as one line per array element in Encoding.Default, the same encoding
 * Read_File reads with.
 */
using System.Text;

namespace File_Read_Write
{
    /// <summary>
    /// 保存ファイルの書き込み
    /// </summary>
    public class File
    {
        /// <summary>1要素1行で書き込む(Check_SaveFile と同じ Encoding.Default)</summary>
        public void File_Save(string[] lines, string path)
        {
            System.IO.File.WriteAllLines(path, lines, Encoding.Default);
        }
    }
}
