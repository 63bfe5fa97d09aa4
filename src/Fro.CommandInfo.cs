/*
 * Defines the record for one command in a flow: its number, name, screen position, string links to
 * the next, previous and branch commands, and its parameters.
 */
using System;
using System.Windows.Forms;

namespace SF20
{
    public partial class Fro : Form
    {
		#region フロー情報構造体
		/// <summary>
		/// As a struct, each copy is independent, so a changed copy does not change the stored
		/// command.
		/// </summary>
		struct Command_Info
        {
            public int No;          // コマンドNo
            public String Command_Name;          // コマンド名
            public int x;          // 位置X
			public int y;          // 位置Y
            public String Next_No;          // 次コマンド
            public String Before_No;          // 戻りコマンド
            public String Next_No2;          // Judge等の分岐があった場合の次コマンド
            public String Para;         // パラメータ
        }
		#endregion
	}
}
