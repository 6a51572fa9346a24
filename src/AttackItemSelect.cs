using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pre-battle troop list (BottomLeft/SelectUI): one AttackSelect per troop the level gives, in
/// MilitoryList. A click puts the troop on the attack-item table or takes it off again, and shows its
/// description. A locked troop cannot be chosen.
/// </summary>
public class AttackItemSelect : MonoBehaviour
{
    public AttackItemTable attackItemTable;
    public GameObject itemPrefab;
    private UIGrid militaryList;
    private UILabel describe;
    private List<AttackSelect> items;

    public void InitOnAwake()
    {
        militaryList = GameUtility.FindDeepChild<UIGrid>(gameObject, "MilitoryList");
        describe = GameUtility.FindDeepChild<UILabel>(gameObject, "describe");
        items = new List<AttackSelect>();
    }

    /// <summary>
    /// Items are reused from one battle to the next; the ones beyond the level's troops are hidden.
    /// </summary>
    public void Init(ModelInventory inventory)
    {
        gameObject.SetActive(true);
        int index = 0;
        foreach (var pair in inventory._inventoryCount)
        {
            if (index == items.Count)
            {
                GameObject go = NGUITools.AddChild(militaryList.gameObject, itemPrefab);
                go.name = "Military" + (index + 1);
                items.Add(go.GetComponent<AttackSelect>());
            }
            AttackSelect item = items[index++];
            TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(pair.Key, 1);
            item.Show(true);
            item.Init(pair.Key, pair.Value, inventory.GetIcon(pair.Key), false, template.UnLockLevel);
            UIBtnListener.Get(item.gameObject).SetClickListener(BtnClick, pair.Key);
        }
        for (; index < items.Count; index++)
        {
            items[index].Show(false);
        }
        militaryList.Reposition();
        describe.text = string.Empty;
    }

    public void BtnClick(GameObject go, int id)
    {
        AttackSelect item = go.GetComponent<AttackSelect>();
        if (item.IsLock())
        {
            return;
        }
        describe.text = ModelBattlefield.Instance.modelInventory.GetDiscription(id);
        if (item.IsSelect())
        {
            item.CancelSelect();
            attackItemTable.DeleteItem(id);
        }
        else
        {
            item.SureSelect();
            attackItemTable.AddItem(item, id);
        }
    }

    /// <summary>
    /// Marks the troop as chosen in the list without touching the table.
    /// </summary>
    public void SelectItem(int id)
    {
        foreach (AttackSelect item in items)
        {
            if (item.GetId() == id)
            {
                item.SureSelect();
            }
        }
    }

    public void CancenlSelect(int id)
    {
        foreach (AttackSelect item in items)
        {
            if (item.GetId() == id)
            {
                item.CancelSelect();
            }
        }
    }

    /// <summary>
    /// VIP changes the number of slots on the table, so the choice starts over.
    /// </summary>
    public void UpdateVip()
    {
        foreach (AttackSelect item in items)
        {
            if (item.IsSelect())
            {
                item.CancelSelect();
                attackItemTable.DeleteItem(item.GetId());
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
