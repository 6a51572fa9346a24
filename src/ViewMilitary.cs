/*
 * Presents the player's army. Init binds three military events, then spawns the role prefab as a
 * child at (12, 0) with a looping idle animation. CreateUnit gets a unit prefab, parents it here
 * and calls Init on its ViewUnit. CreateMissile and CreateMagic start coroutines that may play the
 * role's attack animation and wait a fixed delay before spawning the missile or magic prefab and
 * initializing its view.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;
using System;
using Core.Asset;

public class ViewMilitary : View
{
    // 骨骼动画
    private SkeletonAnimation myAnimation; //怪物的动画组件
    public override void Init(Model model)
    {
        base.Init(model);
        //通知绑定事件
        BindEventHandler();

        GameObject role;
        // The role is loaded straight from Resources rather than from AssetPrefabFactory.
        role = UnityEngine.Object.Instantiate(Resources.Load("Military/Prefab/zhujue")) as GameObject;
        role.transform.parent = this.transform;
        role.transform.position = new Vector3(12f,0f);
        myAnimation = role.GetComponentInChildren<SkeletonAnimation>();
        // Track 0 starts looping idle with no delay. The attack coroutines later replace it and
        // queue idle again.
        myAnimation.state.AddAnimation(0, "idle", true, 0f);
    }


    // 绑定事件函数
    private void BindEventHandler()
    {
        this.BindModel(MilitaryEvents.CreateUnit, CreateUnit);
        this.BindModel(MilitaryEvents.CreateMissile, CreateMissile);
        this.BindModel(MilitaryEvents.CreateMagic, CreateMagic);
    }

    /// <summary>
    /// 创建战斗单位事件
    /// </summary>
    /// <param name="objs"></param>
    void CreateUnit(params object[] objs)
    {
        // An as-cast is used here, so a first argument that is not a ModelUnit becomes null and
        // reading PrefabPath then throws.
        ModelUnit ins = objs[0] as ModelUnit;
        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(ins.PrefabPath);
        obj.transform.parent = transform;
        ViewUnit unit = obj.GetComponent<ViewUnit>();
        unit.Init(ins);
    }

    /// <summary>
    /// 创建AOE单位事件
    /// </summary>
    /// <param name="objs"></param>
    void CreateMissile(params object[] objs)
    {
        // The direct cast throws if the first event argument is not a ModelMissile.
        StartCoroutine(FireMissile((ModelMissile)objs[0]));
    }


    IEnumerator FireMissile(ModelMissile instance)
    {
        // The attack replaces whatever track 0 is playing, and looping idle is queued after it
        // with a 1-second delay argument.
        myAnimation.state.SetAnimation(0, "attack", false);
        myAnimation.state.AddAnimation(0, "idle", true, 1f);
        // The wait lets the missile appear partway into the attack animation rather than at its
        // first frame.
        yield return new WaitForSeconds(0.2666f);
        // Unlike units, the missile object is not parented under this view.
        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(instance.MissileName);
        obj.GetComponent<ViewMissile>().Init(instance);
    }


    /// <summary>
    /// 单位
    /// </summary>
    /// <param name="instance"></param>
    /// <returns></returns>
    IEnumerator StartCreateUnit(ModelUnit instance)
    {
        // Does the same work as CreateUnit, but as a coroutine that ends after waiting for the end
        // of the frame.
        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(instance.PrefabPath);
        obj.transform.parent = transform;
        ViewUnit unit = obj.GetComponent<ViewUnit>();
        unit.Init(instance);
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 创建魔法事件
    /// </summary>
    /// <param name="objs"></param>
    void CreateMagic(params object[] objs)
    {
        StartCoroutine(FireEffect((ModelMagic)objs[0]));
    }

    IEnumerator FireEffect(ModelMagic instance)
    {
        string[] param;
        // closeEffect is read as a ';'-separated list, and only its first field decides the flow.
        // For "3;…" the attack plays and the spawn waits 0.2666 s; any other number spawns at
        // once. A non-numeric first field makes int.Parse throw.
        param = instance.CastleProp.closeEffect.Split(new char[] { ';' });
        int tempNum = int.Parse(param[0]);
        if (tempNum == 3)
        {
            myAnimation.state.SetAnimation(0, "attack", false);
            myAnimation.state.AddAnimation(0, "idle", true, 1f);
            yield return new WaitForSeconds(0.2666f);
        }

        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(instance.strMagicName);
        obj.GetComponent<ViewMagic>().Init(instance);
    }
}
