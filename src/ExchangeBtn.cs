/*
 * Trades a stack of one stored material for gold. Init fixes the gold reward, the required count,
 * the item key and the icon. OnClick checks the PlayerPrefs count under that key and either shows
 * a shortage message or deducts the count, adds the gold and raises GoldUpdate.
 */
using UnityEngine;

public class ExchangeBtn : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _itemCount;
    private int _gold;
    private string _itemId;
    public void Init(string itemCount, int gold, string itemId)
    {
        _gold = gold;
        // The icon row is the item id minus 50001, so item "50003" reads row 2.
        _icon.spriteName = StuffExchange.Instance().get(int.Parse(itemId)-50001, "icon");
        _itemCount.text = itemCount;
        _itemId = itemId;
    }


    public void OnClick()
    {
        int stuffCount = PlayerPrefs.GetInt(_itemId, 0);
        if (int.Parse(_itemCount.text) > stuffCount)
        {
            UIManager.GetInstance().ShowMessageBox(string.Format("可兑换金币:{0},需要消耗材料:{1}", _gold,int.Parse(_itemCount.text))+"\n[ff0000]材料不足", "取消", go => 
            {
                UIManager.GetInstance().CloseMessageBox();
            });
            return;
        }

        stuffCount = stuffCount - int.Parse(_itemCount.text);
        PlayerPrefs.SetInt(_itemId, stuffCount);
        int goldValue = PlayerPrefs.GetInt(50001.ToString(), 0);
        goldValue = goldValue + _gold;
        PlayerPrefs.SetInt(50001.ToString(), goldValue);
        //通知金币改变
        Core.MVC.NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
    } 

    public void UpdateBtnState()
    {

    }
}
