/*
 * Sets up the tower: after base setup it initialises the attack object with the model's Core, then
 * hands that object's own search and attack AI components to InitAI.
 */
using UnityEngine;

//亚基巴德塔
public class ArchibaldTower : ViewDefense  {

	public ArchibaldTower() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init( _model );
		this.attack.Init( (_model as ModelDefense).Core);
		DefenseAIArchibaldSearch search = ToolExtensionMethod.Get<DefenseAIArchibaldSearch>(this.attack.gameObject, false);
		DefenseAIArchibaldAttack attack = ToolExtensionMethod.Get<DefenseAIArchibaldAttack>(this.attack.gameObject, false);
		this.attack.InitAI( search , attack);
	}
}
