using UnityEngine;

//亚基巴德塔
public class ArchibaldTower : ViewDefense  {

	public ArchibaldTower() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init( _model );
		viewBlock.Init( (_model as ModelDefense).Core);
		// The AI components are taken from the block object. The false argument is passed through
		// to ToolExtensionMethod.Get.
		DefenseAIArchibaldSearch search = ToolExtensionMethod.Get<DefenseAIArchibaldSearch>(viewBlock.gameObject, false);
		DefenseAIArchibaldAttack attack = ToolExtensionMethod.Get<DefenseAIArchibaldAttack>(viewBlock.gameObject, false);
		viewBlock.InitAI( search , attack);
	}
}
