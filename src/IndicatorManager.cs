/*
 * Shows a range indicator for a selected defense tower and hides it again. SelectTower, called
 * statically through the instance stored in Awake, reads the tower's ModelCoreDefense and creates
 * the prefab for its seek value on first use; the prefab is parented here and reused on later
 * selections. ClearSelectedTower only restamps ctime. Update then hides all indicators and drops
 * the tower once more than one second has passed since that stamp, so an indicator stays up until
 * a clear and vanishes about a second after it.
 */
using UnityEngine;
using Core.Asset;


public class IndicatorManager : MonoBehaviour {

	Transform coneIndicator;//范围choata
	Transform rectangleIndicator;//长
	Transform incator3;//长方形
	Transform mortarIndicator;//牌匾炮
	Transform circleIndicator;
	static IndicatorManager instance;
    ViewBlock machine;
	/// <summary>
	/// Time stamp that Update compares against; ClearSelectedTower sets it to the current time and
	/// a selection pushes it far ahead.
	/// </summary>
	float ctime;

	public static IndicatorManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		// The static helpers forward to this field, so they work only after this component's Awake
		// has run.
		instance = this;
		ClearSelectedTower();
	}

	static public void ClearSelectedTower()
	{
		instance._ClearSelectedTower();
	}

	public void _ClearSelectedTower()
	{
		ctime = Time.time;
	}

	static public void SelectTower(ViewBlock tower)
	{
		instance._SelectTower(tower);
	}	


	public void _SelectTower(ViewBlock machineParam)
	{
		// Restamping first means that even a null tower starts the one-second hide countdown for
		// whatever is shown.
		_ClearSelectedTower();
		if(null==machineParam)
		{return;}
		machine = machineParam;
		// The shape shown for the tower selected before is hidden first.
		HideIndicators();
		// With ctime this large, Time.time - ctime in Update stays at or below 1, so the indicator
		// stays up until ClearSelectedTower sets ctime back to the current time.
		ctime = 1048575f;

        ModelCoreDefense model = machine.MyModel as ModelCoreDefense;
		// The attack range sizes every shape: circle, cone and mortar use 2 * range, e.g. range 3
		// gives scale 6 in x and y.
		float layerScale=model.AttackRange;

        if (model.seek == 1)
		{
						if (null == circleIndicator) {
								circleIndicator = AssetPrefabFactory.Instance.GetAsset ("Indicator/Prefab/RangeIndicator").transform;
								circleIndicator.parent = transform;
						}
						circleIndicator.position = machineParam._creatNode.position;
						circleIndicator.localScale = new Vector3 (2 * layerScale, 2 * layerScale, 1);
						circleIndicator.gameObject.SetActive (true);
		} 
		else if (model.seek == 2)
		{
			if (null == coneIndicator) {
				coneIndicator = AssetPrefabFactory.Instance.GetAsset ("Indicator/Prefab/RangeIndicatorCone").transform;
				coneIndicator.parent = transform;
			}
			coneIndicator.position = machineParam._creatNode.position;
			coneIndicator.localScale = new Vector3 (2 * layerScale, 2 * layerScale, 1);
			coneIndicator.gameObject.SetActive (true);
		} 
		else if (model.seek == 3||model.seek == 4)
		{
			if (null == rectangleIndicator) {
				rectangleIndicator = AssetPrefabFactory.Instance.GetAsset ("Indicator/Prefab/RangeIndicatorRectangle").transform;
				rectangleIndicator.parent = transform;
			}

			// seek 3 gives multiple 1, which puts the rectangle's center range/2 to the left of
			// the spawn node; seek 4 gives -1 and puts it to the right. With range 4 and node x
			// 10, the center is at 8 or 12.
			float multiple;
			if(3==model.seek)
			{
				multiple = 1;
			}
			else
			{
				multiple = -1;
			}

			rectangleIndicator.position = new Vector3 (machineParam._creatNode.position.x - (layerScale/2)*multiple, machineParam.transform.position.y,machineParam.transform.position.z);
			// The width equals the range and the height comes from the model's _height.
			rectangleIndicator.localScale = new Vector3 (layerScale, model._height, 1);
			rectangleIndicator.gameObject.SetActive (true);
		}
		else if (model.seek == 5)
		{
			if (null == mortarIndicator) {
				mortarIndicator = AssetPrefabFactory.Instance.GetAsset ("Indicator/Prefab/PaijipaoIndicator").transform;
				mortarIndicator.parent = transform;
			}
			
			mortarIndicator.position = machineParam._creatNode.position;
			mortarIndicator.localScale = new Vector3 (2 * layerScale, 2 * layerScale, 1);
			mortarIndicator.gameObject.SetActive (true);
		}
	}

	public static void TowerScanAngleChanged(ViewDefense machineParam)
	{
	}


    void Update()
    {
        if (null != machine)
        {
            // Counts from the last clear; after a selection ctime is far ahead, so this stays
            // false until a clear happens.
            if ((Time.time - ctime) > 1)
            {
                machine = null;
                HideIndicators();
            }
        }
    }

    void HideIndicators()
    {
        // !! uses UnityEngine.Object's bool conversion, skipping indicators never created or
        // already destroyed.
        if (!!circleIndicator)
        {
            circleIndicator.gameObject.SetActive(false);
        }
        if (!!coneIndicator)
        {

            coneIndicator.gameObject.SetActive(false);
        }
        if (!!rectangleIndicator)
        {
            rectangleIndicator.gameObject.SetActive(false);
        }
        if (!!mortarIndicator)
        {
            mortarIndicator.gameObject.SetActive(false);
        }
    }
}
