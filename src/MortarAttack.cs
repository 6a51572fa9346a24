/*
 * Attack state for a mortar tower. The inherited Enter loads the target and config, and this
 * class's Excute skips the game-state, aim and availability checks. Once the cooldown has passed
 * it fires one shell at the target's current position and returns the state machine to its
 * previous state. attach_LastAttackTime lives on this instance, so the cooldown carries over
 * between entries.
 */
using UnityEngine;
using Core.Asset;

public class MortarAttack : TowerAttack
{
    Vector3 mortarEndPos; 

    public MortarAttack(Vector3 towerPos)
    {
        mortarEndPos = towerPos;
    }

    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        GameObject bullet = AssetPrefabFactory.Instance.GetInvisibleAsset(attach_bulletCfg.BulletPath);
        ViewMortarBullet mortarView = bullet.GetComponent<ViewMortarBullet>();
        mortarView.Init(attach_bulletCfg);
        mortarView.transform.position = attach_firePos.position;
        mortarEndPos.x = attach_targetTransform.position.x;
        // The shell gets the target's live position, not attach_targetPos, so the 1.5 raise from
        // TowerAttack does not apply here.
        mortarView.SetTarget(attach_targetTransform.position);
        bullet.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return true;
    }

    public override void Excute(ViewBuilding owner, float time)
    {
        if (Time.time - attach_LastAttackTime > attach_CD)
        {
            AttackTarget();
            attach_LastAttackTime = Time.time;
            // After one shot the machine goes back to its previous state, so each entry fires at
            // most once.
            owner.attach_StateMachine.ChangePreviousState();
        }
    }
}
