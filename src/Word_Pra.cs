namespace SF20
{
    /// <summary>
    /// 練習コースの画面
    /// </summary>
    public class Word_Pra : Word
    {
    }
}
