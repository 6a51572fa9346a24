/// <summary>
/// Preview template row: model path, effect path, attach point, animation, voice.
/// </summary>
public class TemplatePreview : Core.CSV.BaseTemplate
{
    public string path;//模型路径
    public string effectPath;//特效路径
    public string effectAttch;//特效挂点
    public int specialAttack;
    public string aniname;
    public string voice;
}
