// 协同带参数类
public class CoroutineParam
{
    /// <summary>
    /// Holds one untyped value, so a reader must cast it back to the type that was stored.
    /// </summary>
    public object myParam;
}
