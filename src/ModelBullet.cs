/*
 * Bullet data filled from the bullet CSV template. Init copies the template row for the given ID
 * into the public fields, and BulletPath builds the prefab path from the template's resource ID.
 */
using UnityEngine;
using Core.MVC;

public class ModelBullet : Model
{
    string bulletID;
    public float splashRadius;
    public int splashDamage;
    public int promoteAngle;
    public float flyingSpeed;
    public int Damage2;          // attack speed slowed by, in percent
    public float RecoveryTime;   // seconds a slow or a paralysis lasts

    public ModelBullet()
    {

    }

    public string BulletPath
    {
        get
        {
            return "Bullet/Prefab/" + bulletID;
        }
    }

    public void Init(string _bulletID)
    {
        TemplateBullet template = CsvManager.Instance.GetData<TemplateBullet>(_bulletID);
        // An unknown ID leaves every field at its default, so BulletPath yields the bare folder.
        if(template == null)
        {
            return;
        }
        bulletID = template.resID;
        splashRadius = template.RangeBlockCount;
        splashDamage = template.Damage;
        promoteAngle = template.promoteAngle;
        flyingSpeed = template.Speed;
        Damage2 = template.Damage2;
        RecoveryTime = template.RecoveryTime;
    }
}
