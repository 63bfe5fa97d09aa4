using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// 命令ドロップ時のパラメータ入力フォーム(Fro が生成・配置する)
    /// </summary>
    public class Fro_Para : Form
    {
        public int Drop_Mode;
    }
}
