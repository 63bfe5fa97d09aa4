namespace SF20
{
    /// <summary>
    /// 練習コースの画面
    /// </summary>
    public class DD_Pra : DD
    {
    }
}
