namespace SF20
{
    /// <summary>
    /// 練習コースの画面
    /// </summary>
    public class Fro_Pra : Fro
    {
    }
}
