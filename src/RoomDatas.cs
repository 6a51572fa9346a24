/// <summary>
/// Per-room flags and limits; hidden, popUpHint and onlyOne are integer flags.
/// </summary>
public class RoomDatas
{
	
		public int hidden; //隐藏显示控制
		public int popUpHint; //弹出显示控制
		public int onlyOne; //每个基地只有一个（核心建筑）
		public int buildLimit; //上限值
		public int guideLimit; //引导上限值
		public string buildChoose; //类型小类
		public int typeBuild; //类型大类
		public string englishName; //美术资源使用
		public int buildingsLevelLimit; //建造等级限制，对应的大本营等级要求
		public string icon; //图标
		public int hitPoint; //攻击血
		public float volume; //体积
		public int showGuid;
public int attackGtID;
}
