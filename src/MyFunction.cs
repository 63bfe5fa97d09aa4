/*
 * Builds a per-user working folder path under the roaming application data directory, creates that
 * folder and its Report and Img sub-folders, and supplies small static helpers: colour lookup by
 * code string, one-based field extraction from delimited text, numeric checks, and reading the
 * START-to-END block of a saved file. Base_Folder_Name is recomputed on every call, so each folder
 * helper rebuilds the same path rather than sharing stored state. Get_Para_Count is the only
 * instance method; it maps a command number and combo box index to a count of extra parameters,
 * returning 0 for any pair it does not list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
/*
 * 汎用関数クラス
 */

namespace SF20 {

    class MyFunction {
        /// <summary>ベースフォルダを取得する</summary>
        public static string Base_Folder_Name()
        {

            // ApplicationData is the user's roaming data folder; the returned path always ends in
            // a backslash so callers can append sub-folder names such as "Report" directly.
            string Base_Folder_Name = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Only the final character is checked, so a path that already ends in a separator does
            // not get a doubled one, e.g. "...\Roaming" becomes "...\Roaming\SF-20Temp\".
            string lastWord = Base_Folder_Name.Substring(Base_Folder_Name.Length - 1, 1);
            if (lastWord == @"\")
            {
                Base_Folder_Name = Base_Folder_Name + @"SF-20Temp" + @"\";
            }
            else
            {
                Base_Folder_Name = Base_Folder_Name + @"\" + @"SF-20Temp" + @"\";
            }

            return Base_Folder_Name;
        }

        /// <summary>
        /// コマンドのパラメータ数を返す
        /// ComNo 命令No
        /// ComboIndex コンボボックスのインデックス
        /// </summary>
        public int Get_Para_Count(int ComNo, int ComboIndex)
        {
            //キータッチ
            if (ComNo == 2)
            {
                // Each branch tests ComNo first and then ComboIndex, so the count depends on both:
                // ComNo 2 gives 4 at index 0 and 3 at every other index, while ComNo 10 and 63
                // ignore the index entirely.
                if (ComboIndex == 0)
                {
                    return 4;
                }
                else
                {
                    return 3;
                }
            }
            //カーソル位置
            else if (ComNo == 3)
            {
                if (ComboIndex == 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            //スクロール
            else if (ComNo == 4)
            {
                if (ComboIndex == 0)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            //文字の塗りつぶし
            else if (ComNo == 5)
            {
                // Only index 3 takes a parameter here; every other index, including negative ones,
                // returns 0.
                if (ComboIndex == 3)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            //文字の大きさ等
            else if (ComNo == 6)
            {
                // Indexes 3 and 4 share the count 2, index 5 gives 3, and every other index falls
                // through to 1.
                if (ComboIndex == 3 || ComboIndex == 4)
                {
                    //文字の太さ、影の位置
                    return 2;
                }
                else if (ComboIndex == 5)
                {
                    //文字色
                    return 3;
                }
                else
                {
                    //文字の高さ
                    return 1;
                }
            }
            //文字表示
            else if (ComNo == 7)
            {
                //文字色
                if (ComboIndex == 2)
                {
                    //文字の色文
                    return 1;
                }
                else if (ComboIndex == 3)
                {
                    //文字の色文
                    return 1;
                }
                else if (ComboIndex == 4)
                {
                    //文字色
                    return 2;
                }
                else
                {
                    //文字色
                    return 0;
                }
            }
            //文字表示（テーブル）
            else if (ComNo == 8)
            {
                //テーブル文字の色
                if (ComboIndex == 2)
                {
                    //文字の色文
                    return 1;
                }
                else if (ComboIndex == 3)
                {
                    //文字の色文
                    return 1;
                }
                else if (ComboIndex == 4)
                {
                    //文字色
                    return 2;
                }
                else if (ComboIndex == 5)
                {
                    //文字色
                    return 2;
                }
                else
                {
                    //文字色
                    return 0;
                }
            }
            //文字色設定(テーブル)
            else if (ComNo == 9)
            {
                // Index 0 is the only case with a parameter; any other value returns 0.
                if (ComboIndex == 0)
                {
                    //文字色
                    return 1;
                }
                else
                {
                    //文字色
                    return 0;
                }
            }
            //塗りつぶし(テーブル)
            else if (ComNo == 10)
            {
                //文字色
                return 1;
            }
            //バーコード（1次元）
            else if (ComNo == 12)
            {
                //可読文字の位置
                if (ComboIndex == 1 || ComboIndex == 4)
                {
                    //文章「Test」
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            //2次元バーコード(QR)
            else if (ComNo == 14)
            {
                //誤り訂正レベル
                if (ComboIndex == 0 || ComboIndex == 3)
                {
                    //文字列
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            //TextOut
            else if (ComNo == 72)
            {
                //テキスト回転
                if (ComboIndex == 1)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            //イメージ
            else if (ComNo == 77)
            {
                //画像
                if (ComboIndex == 1)
                {
                    //ビットマップ画像
                    return 1;
                }
                else
                {
                    //透過指定あり
                    return 2;
                }

            }
            //図形1
            else if (ComNo == 54)
            {
                //線幅、色指定
                if (ComboIndex == 2)
                {
                    //塗りつぶし色、線色
                    return 2;
                }
                else if (ComboIndex == 3)
                {
                    //塗りつぶし色、線色
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            //楕円
            else if (ComNo == 83)
            {
                //塗りつぶし色
                if (ComboIndex <= 3)
                {

                    // The <= test also catches negative indexes, so any index of 3 or below yields
                    // 1, index 4 yields 2 and 5 or above yields 0.
                    return 1;
                }
                else if (ComboIndex == 4)
                {
                    //塗りつぶし色、線色
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            //円弧or扇
            else if (ComNo == 84 || ComNo == 64)
            {
                //塗りつぶし色
                if (ComboIndex <= 4)
                {

                    // Command numbers 84 and 64 share this mapping: indexes up to 4 yield 1, 5 or
                    // 6 yield 2, and 7 or above yield 0.
                    return 1;
                }
                else if (ComboIndex == 5 || ComboIndex == 6)
                {
                    //塗りつぶし色、線色
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            //線分
            else if (ComNo == 62)
            {
                // A line segment takes no extra parameters whatever the index.
                return 0;
            }
            //曲線
            else if (ComNo == 63)
            {
                //線幅、指定色
                return 1;
            }
            //四角形
            else if (ComNo == 65)
            {
                //線幅、指定色
                if (ComboIndex == 1)
                {
                    //色指定なし
                    return 0;
                }
                else
                {
                    //色指定あり
                    return 1;
                }
            }

            //上記以外
            return 0;
        }


        /// <summary>
        /// 色情報を返す
        /// </summary>
        public static System.Drawing.Color Get_ColorName(string No)
        {
            // The code is compared as a string, so only "0" to "5" select the six named colours;
            // anything else, such as "6", "00", " 1" or null, gives White.
            if (No == "0")
            {
                return System.Drawing.Color.Red;
            }
            else if (No == "1")
            {
                return System.Drawing.Color.Lime;
            }
            else if (No == "2")
            {
                return System.Drawing.Color.Blue;
            }
            else if (No == "3")
            {
                return System.Drawing.Color.Yellow;
            }
            else if (No == "4")
            {
                return System.Drawing.Color.Fuchsia;
            }
            else if (No == "5")
            {
                return System.Drawing.Color.Aqua;
            }
            else
            {
                return System.Drawing.Color.White;
            }
        }


        /// <summary>
        /// 指定したキャラクタでカットして、文字列を返す
        /// </summary>
        public static string CutData(string St, int No, char Kugiri)
        {
            // Split always returns at least one element, and No is a one-based field position:
            // "a,b,c" with No 2 and ',' returns "b".
            string[] Data_S = St.Split(Kugiri);

            // Asking past the last field returns an empty string instead of throwing; "a,b,c" with
            // No 4 gives "".
            if (Data_S.Length < No)
            {
                return "";
            }
            else
            {
                return Data_S[No - 1];
            }
        }



        /// <summary>ベースフォルダ以下にReportフォルダを作成する</summary>
        public static void Report_Folder_Create()
        {
            // The base folder is created first so that Report and Img are placed beneath an
            // existing SF-20Temp folder.
            Temp_Folder_Create();     //テンポラリフォルダ作成

            // Each Exists check leaves folders that are already present untouched, so calling this
            // method repeatedly has no further effect.
            if (!Directory.Exists(Base_Folder_Name() + @"Report"))
            {
                //レポートフォルダを作成する
                Directory.CreateDirectory(Base_Folder_Name() + @"Report");
            }
            // Img sits inside Report, so it is handled only after Report has been made.
            if (!Directory.Exists(Base_Folder_Name() + @"Report" + @"\" + @"Img"))
            {
                //画像格納フォルダを作成する
                Directory.CreateDirectory(Base_Folder_Name() + @"Report" + @"\" + @"Img");
            }

        }

        /// <summary>ベースフォルダを作成する</summary>
        public static void Temp_Folder_Create()
        {
            // The path is rebuilt for both the check and the creation call, so it comes from the
            // same ApplicationData lookup each time.
            if (!Directory.Exists(Base_Folder_Name()))
            {
                //テンポラリフォルダを作成する
                Directory.CreateDirectory(Base_Folder_Name());
            }
        }

        /// <summary>オブジェクト(単体のViweの値)が数値か？</summary>
        public static bool IsNumeric(Object oTarget)
        {
            // The object is turned into text with ToString and passed to the string overload, so a
            // value counts as numeric when its text form parses as a double.
            return IsNumeric(oTarget.ToString());
        }

        /// <summary>文字列が数値か？</summary>
        public static bool IsNumeric(string stTarget)
        {
            double dNullable;
            // NumberStyles.Any with a null provider uses the current culture and accepts signs,
            // thousands separators, currency symbols, parentheses and exponents, so text like
            // "1,000" or "(5)" counts as numeric; the parsed value itself is discarded.
            if (double.TryParse(stTarget, NumberStyles.Any, null, out dNullable))
                return true;
            else
                return false;
        }

        /// <summary>保存ファイルの START から END までの行(共有リスト)を返す。ファイルがなければ空</summary>
        public static List<string> Read_Share_List(string path)
        {
            List<string> list = new List<string>();
            // A missing file yields an empty list rather than an exception.
            if (!File.Exists(path)) return list;
            bool inList = false;
            foreach (string line in File.ReadAllLines(path, Encoding.Default))
            {
                // The three checks run in this order so the START and END lines themselves are
                // included; lines before START are skipped, the first END stops reading, and a
                // file with no END is read to its last line. Lines "x", "START", "a", "END", "y"
                // give "START", "a", "END"; if END comes before START, the result is empty.
                if (line == "START") inList = true;
                if (inList) list.Add(line);
                if (line == "END") break;
            }
            return list;
        }

    }
}
