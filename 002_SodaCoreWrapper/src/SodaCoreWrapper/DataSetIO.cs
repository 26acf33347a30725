namespace SodaCoreWrapper
{
    /// <summary>データセット入出力のクラスです。画面が using static で取り込みますが、今のコードが使う名前はありません。</summary>
    public static class DataSetIO
    {
    }
}
