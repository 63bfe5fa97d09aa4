/*
 * Holds values shared across windows as static members: constants, the step-mode flag, a set of
 * report strings, and OpenFormNo, which Menu writes and reads to choose its layout. Static fields
 * start as null or false until some code assigns them.
 */
using System.Windows.Forms;


namespace SF20
{
    public static class MyConst
    {//グローバル変数
        #region セットアップ用　グローバル変数　(環境パス)
        public const int MAX_Total_Byte_Count = 120;
        #endregion

        #region // 機能選択と学習モード選択と課題選択画面表示するまでの共通値
        public const bool submenu_Mode = false;
        public static bool Change_Step; // False=スタンダード　True=ステップアップ

        public static string reponen;
        public static string repokumi;
        public static string repoban;
        public static string reponame;
        public static string repotitle;
        public static string repokoso;
        public static string reposiyou;
        public static string repokuhu;
        public static string repokanso;

        // sf13のメニュー画面or sf18のメニュー画面
        public static string OpenFormNo;

        /// <summary>
        /// Four entries, each an empty string at start.
        /// </summary>
        public static string[] SubTitle = new string[] { "", "", "", "" };

        #endregion
    }
}
