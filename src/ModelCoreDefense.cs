/// <summary>
/// Core of defence and obstacle buildings: adds range, firing interval, a bullet and build costs.
/// </summary>
public class ModelCoreDefense : ModelBlock {

	public float AttackRange { get; set; }
	public float AttackInterval { get; set; }

	public ModelBullet Bullet { get; set; }

	public int NeedMoney { get; set; }
	public int NeedRes { get; set; }

	public ModelCoreDefense () {}
	public void InitDefense (float attackRange, float attackInterval, string bulletName, int needMoney, int needRes) {
		AttackRange = attackRange;
		AttackInterval = attackInterval;
		NeedMoney = needMoney;
		NeedRes = needRes;
		Bullet = new ModelBullet();
		Bullet.Init(bulletName);
	}
	

}
