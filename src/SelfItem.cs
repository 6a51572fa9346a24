using UnityEngine;

/// <summary>
/// The battle's loot counter (TopRight/ItemGold): the gold (or crystal) the record model has taken so
/// far, kept up to date through its SelfGoldChange refresh.
/// </summary>
public class SelfItem : UIView
{
    private UILabel lblCount;
    private SourceTypes sourceType;

    public void Init(ModelRecord record, SourceTypes type)
    {
        base.Init(record);
        sourceType = type;
        if (lblCount == null)
        {
            lblCount = GetComponentInChildren<UILabel>();
        }
        lblCount.text = (type == SourceTypes.Gold ? record.selfCurGold : record.selfCurWater).ToString();
        BindModel(RecordEvents.SelfGoldChange, SelfGoldChangeHandle);
    }

    private void SelfGoldChangeHandle(params object[] args)
    {
        if (sourceType == SourceTypes.Gold)
        {
            lblCount.text = args[0].ToString();
        }
    }
}
