/// <summary>
/// Core of defence and obstacle buildings: adds range, firing interval, a bullet and build costs.
/// </summary>
public class ModelCoreDefense : ModelBlock {

	public float AttackRange { get; set; }
	public float AttackInterval { get; set; }

	public ModelBullet Bullet { get; set; }

	public int NeedMoney { get; set; }
	public int NeedRes { get; set; }

	// Range indicator shape (1 circle, 2 cone, 3/4 rectangle left/right, 5 mortar) and the rectangle's height.
	public int seek;
	public float _height;
	// Nearest distance a mortar can reach.
	public int min_distince;
	// Distance from the tower at which a line shot starts.
	public float continueAttackInterval;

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
