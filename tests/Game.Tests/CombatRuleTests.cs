using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Asset;
using Core.MVC;
using UnityEngine;
using Xunit;

/// <summary>
/// One game booted in this process (the engine and the game's statics allow one) and started in
/// level 3, so the battle's controllers, models and HUD are the game's own.
/// </summary>
public sealed class BattleFixture
{
    public readonly GameHost Host;

    public BattleFixture()
    {
        string save = Path.Combine(Path.GetTempPath(), "game-engine-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        File.WriteAllLines(Path.Combine(save, "PlayerPrefs.txt"), new[] { "AC_Small_Level\tint\t3", "55001\tint\t60" });
        Host = new GameHost(Path.Combine(GameRun.Root(), "Assets"), save);
        foreach (string line in new[] { "click Start", "wait 1", "click DragBackground/Level3", "wait 3", "click Military1", "click Military2", "click BottomRight/StartGame", "wait 1" })
        {
            Host.Command(line);
        }
    }
}

[CollectionDefinition("engine")]
public class EngineCollection : ICollectionFixture<BattleFixture>
{
}

/// <summary>
/// The controllers' damage and status rules, raised on their events with real models. Each test
/// builds its own units and rooms right of the castle, in grid columns no other test uses (x = 40 +
/// column); they leave the field when it ends.
/// </summary>
[Collection("engine")]
public class CombatRuleTests : IDisposable
{
    private readonly GameHost host;
    private readonly List<GameObject> made = new List<GameObject>();

    public CombatRuleTests(BattleFixture battle)
    {
        host = battle.Host;
    }

    public void Dispose()
    {
        made.ForEach(go => go.SetActive(false));
    }

    /// <summary>A unit at x, on the ground or dropped from y, at depth z, made as ViewMilitary and ViewCastle make them.</summary>
    private ViewUnit Unit(string id, float x, float y = 0f, float z = 0f)
    {
        ModelUnit unit = new ModelUnit();
        unit.Init(id, new Vector3(x, y, z));
        ViewUnit view = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(unit.PrefabPath).GetComponent<ViewUnit>();
        view.transform.parent = GameObject.Find(ConstantFun.IsDefenseMilitary(int.Parse(id)) ? "Castle" : "Military").transform;
        view.Init(unit);
        made.Add(view.gameObject);
        return view;
    }

    private static ModelUnit Model(ViewUnit view)
    {
        return (ModelUnit)view.MyModel;
    }

    /// <summary>A room (4 x 3 cells) at grid column col on the ground, made as ViewCastle makes them.</summary>
    private ModelRoom Room(string id, int col)
    {
        ModelRoom room = new ModelRoom();
        room.Init(1, id, col, 0);
        GameObject go = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(room.BuildingPrefabName);
        go.GetComponent<ViewRoom>().Init(room);
        made.Add(go);
        return room;
    }

    private static int Hp(ModelRoom room)
    {
        return room.WallTop.HP_Defensive + room.WallBottom.HP_Defensive + room.Core.HP_Defensive + room.Ground.HP_Defensive;
    }

    [Fact]
    public void EveryTroopKindFindsTheRoomBesideItFromEitherSideAndDamagesIt()
    {
        for (int kind = 1; kind <= 8; kind++)
        {
            // Mines, not core rooms: breaking a core room would end the battle.
            Room("10001", 40);                                     // x 80 to 84: what a troop left of the other room has behind it
            ModelRoom room = Room("10001", 50);                    // x 90 to 94
            // The suslik holds its ground: it hits what it lands on.
            float[,] drops = kind == 7 ? new float[,] { { 92f, 5f } } : new float[,] { { 88f, 0f }, { 96f, 0f } };
            for (int i = 0; i < drops.GetLength(0); i++)
            {
                int before = Hp(room);
                ViewUnit troop = Unit("1001000" + kind, drops[i, 0], drops[i, 1]);
                host.Command("wait 6");
                Assert.True(Hp(room) < before, "troop " + kind + " dropped at x " + drops[i, 0]);
                troop.gameObject.SetActive(false);
                host.Command("wait 2");                                 // what it threw lands before the next one comes
            }
            made.ForEach(go => go.SetActive(false));
        }
    }

    [Fact]
    public void TroopsAtEitherEndOfTheDepthTheyAreDroppedOverAndFliesMeetTheGuard()
    {
        Unit("10020001", 100f);
        // ModelMilitary.CreateUnit spreads troops over z -2 to 1.5; the guard stands at 0.
        ViewUnit front = Unit("10010001", 103.5f, 0f, -2f);
        ViewUnit back = Unit("10010001", 103.5f, 0f, 1.5f);
        ViewUnit fly = Unit("10010006", 104f, 3f);
        host.Command("wait 3");
        Assert.IsType<MeleeAttack>(front.UnitFsm.GetCurState());
        Assert.IsType<MeleeAttack>(back.UnitFsm.GetCurState());
        Assert.IsType<FlyAttack>(fly.UnitFsm.GetCurState());
    }

    [Fact]
    public void ShootersAndHedgehogsSearchAgainWhileTheyWalkAndAShooterDropsAGoneTarget()
    {
        // Their search reaches 3 here (the prefabs' reach the whole field): the room comes into it on the way.
        foreach (string kind in new[] { "10010002", "10010004" })
        {
            ModelRoom room = Room("10001", 20);                    // x 60 to 64
            int before = Hp(room);
            Unit(kind, 69f).attackRadius = 3;
            host.Command("wait 6");
            Assert.True(Hp(room) < before, kind);
            made.ForEach(go => go.SetActive(false));
        }

        // The guard it walks to is put away on the way; what is left ahead is an air unit, on the
        // layer it probes to 200.
        ViewUnit cat = Unit("10010002", 3f);
        cat.attackRadius = 8;
        ViewUnit guard = Unit("10020001", 10.5f);
        GameObject air = new GameObject("air");
        GameObject body = new GameObject("collider");
        body.layer = LayerMask.NameToLayer("Obstacle");
        body.AddComponent<CapsuleCollider>();
        body.transform.parent = air.transform;
        air.transform.position = new Vector3(12f, 1f, 0f);
        made.Add(air);
        host.Command("wait 0.2");
        guard.gameObject.SetActive(false);
        host.Command("wait 2");
        Assert.Same(air, cat.UnitFsm.GetTarget(0));
    }

    [Fact]
    public void TowersAimAlikeAtAnyDepthAndAReusedBoxerBulletPushesAwayFromWhereItIsFired()
    {
        List<Vector3> aims = new List<Vector3>();
        foreach (float z in new[] { 0f, 2f })
        {
            GameObject tower = new GameObject("hailstone"), target = new GameObject("target");
            made.AddRange(new[] { tower, target });
            tower.transform.position = new Vector3(20f, 2f, z);
            target.transform.position = new Vector3(25f, 2f, z);
            DefenseAIHailstoneAttack ai = tower.AddComponent<DefenseAIHailstoneAttack>();
            ai.pivot_service_1 = tower.transform;
            ai.Init(tower.transform, null, 10f, 1e6f);                 // it turns, but does not fire
            ai.Active(target);
            host.Command("wait 1");
            aims.Add(tower.transform.forward);
        }
        Assert.Equal(aims[0], aims[1]);

        ModelBullet shot = new ModelBullet();
        shot.Init("30001");                                         // 10 damage, 15 a second
        GameObject bullet = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Bullet/Prefab/ViewBoxerBullet");
        made.Add(bullet);
        ViewUnit troop = Unit("10010001", 57f);
        host.Command("wait 0.1");
        foreach (float side in new[] { -1f, 1f })                  // from its left, then the same bullet from its right
        {
            float x = troop.transform.position.x;
            bullet.GetComponent<ViewBoxerBullet>().Init(shot);
            bullet.transform.position = troop.transform.position + new Vector3(2f * side, 0f, 0f);
            bullet.GetComponent<ViewBoxerBullet>().SetTarget(troop.gameObject, 3f);
            bullet.SetActive(true);
            host.Command("wait 0.2");
            Assert.True((troop.transform.position.x - x) * side < -2f, side + " " + troop.transform.position);
            bullet.SetActive(false);                               // as the pool puts it away
        }
    }

    [Fact]
    public void SelectingATowerOfAnotherShapeHidesTheShapeShownBefore()
    {
        ModelDefense cannon = new ModelDefense();
        cannon.Init(1, "20002", 14, 0);                             // a cone; the castle's archer tower shows a circle
        GameObject go = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(cannon.BuildingPrefabName);
        go.GetComponent<ViewBuilding>().Init(cannon);
        made.Add(go);
        IndicatorManager.SelectTower(GameObject.Find("ArcherTower(Clone)/attack").GetComponent<ViewBlock>());
        IndicatorManager.SelectTower(go.GetComponentInChildren<ViewCoreDefense>());
        host.Command("wait 0.1");
        Assert.Null(GameObject.Find("IndicatorManager/RangeIndicator(Clone)"));
        Assert.NotNull(GameObject.Find("IndicatorManager/RangeIndicatorCone(Clone)"));
        IndicatorManager.ClearSelectedTower();
    }

    [Fact]
    public void AnAttackBoostsEffectGoesBackToThePoolOnceWhenTheBoostEndsBeforeTheUnitDies()
    {
        ViewUnit troop = Unit("10010001", 62f);
        Model(troop).AddAttack(30, 0.5f);
        GameObject effect = troop.transform.Find("AddAttackEffect(Clone)").gameObject;
        host.Command("wait 1");
        Raise(EventTypes.UnitBeAttacked, Model(troop), 500);
        AssetPrefabFactory pool = ToolSingleton<AssetPrefabFactory>.Instance;
        Assert.Equal(1, Enumerable.Range(0, 10).Count(i => pool.GetAsset("Magic/prefab/AddAttackEffect") == effect));
    }

    [Fact]
    public void ThrownBombsLandShakingTheCameraNotTheFieldAndTheAppleBombHitsWhatIsInRange()
    {
        ViewUnit troop = Unit("10010007", 3f);                     // a suslik holding its ground behind the thrower
        host.Command("wait 0.5");
        ModelMissile missile = new ModelMissile();
        missile.Init("40000", new Vector3(40f, 0.5f, 0f));
        ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(missile.MissileName).GetComponent<ViewMissile>().Init(missile);
        Transform camera = Camera.main.transform;
        Vector3 view = camera.position;
        bool shook = false;
        for (int i = 0; i < 60; i++)
        {
            host.Command("wait 0.05");
            shook |= camera.position != view;
            Assert.Equal(Vector3.zero, ManagerBattlefield.Instance.transform.position);
            Assert.True(troop.CController.isGrounded, troop.transform.position.ToString());
        }
        Assert.True(shook);
        Assert.Equal(view, camera.position);

        ModelRoom room = Room("10001", 39);                        // x 79 to 83
        ModelMagic apple = new ModelMagic();
        apple.Init(60003, new Vector3(81f, 3f, 0f));              // 50 damage to the nearest block, radius 3
        ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(apple.strMagicName).GetComponent<ViewMagic>().Init(apple);
        host.Command("wait 4");
        Assert.Equal(10, room.Ground.HP_Defensive);                // the mine's ceiling, 60 HP, where it lands
        Assert.Equal(190, Hp(room));
    }

    [Fact]
    public void UnitAttackHitsABlockAndUnitAttackUnitAUnitByAttackLessDefenceAtLeastOne()
    {
        ModelWall wall = new ModelWall();
        wall.Init(50, 0.5f, 10, "wall_wood", null);
        Raise(EventTypes.UnitAttack, wall, 14);
        Raise(EventTypes.UnitAttack, wall, 3);
        Assert.Equal(45, wall.HP_Defensive);

        ModelUnit troop = Model(Unit("10010001", 62f));          // level 1: 100 HP, defence 2
        Raise(EventTypes.UnitAttackUnit, troop, 12);
        Raise(EventTypes.UnitAttackUnit, troop, 1);
        Assert.Equal(89, troop.HardBlood);
        Assert.Equal(0.89f, GameObject.Find("Top/BossHp/HPBar").GetComponent<UIProgressBar>().value, 3);
    }

    [Fact]
    public void BeAttackedRepelStopMoveSlowAndSplashReachTheUnits()
    {
        ViewUnit troop = Unit("10010001", 100f);                    // far right of everything: it walks left
        host.Command("wait 0.1");
        Raise(EventTypes.UnitBeAttacked, Model(troop), 12);
        Assert.Equal(90, Model(troop).HardBlood);

        float x = troop.transform.position.x;
        Raise(EventTypes.UnitBeRepel, Model(troop), 3f, -1);       // 3 units to the left at 10 a second
        Assert.IsType<RepelState>(troop.UnitFsm.GetCurState());
        host.Command("wait 0.3");
        Assert.True(troop.transform.position.x < x - 2.5f, troop.transform.position.ToString());

        Raise(EventTypes.UnitStopMove, Model(troop), 1f);
        x = troop.transform.position.x;
        host.Command("wait 0.5");
        Assert.IsType<StopMoveState>(troop.UnitFsm.GetCurState());
        Assert.Equal(0f, troop.skeletonAnimation.timeScale);
        Assert.Equal(x, troop.transform.position.x);
        host.Command("wait 0.6");
        Assert.IsType<MoveState>(troop.UnitFsm.GetCurState());

        Raise(EventTypes.UnitSubAttackSpeed, Model(troop), 50, 2f);   // only an attacking unit slows
        Assert.False(troop.isSubAttackSpeed());
        Room("10000", 30);
        ViewUnit attacker = Unit("10010001", 75.5f);                // right of the room (x 70 to 74)
        host.Command("wait 1");
        Assert.IsType<MeleeAttack>(attacker.UnitFsm.GetCurState());
        Raise(EventTypes.UnitSubAttackSpeed, Model(attacker), 50, 2f);
        Assert.True(attacker.isSubAttackSpeed());
        Assert.Equal(0.5f, attacker.skeletonAnimation.timeScale);

        ModelBullet shell = new ModelBullet();
        shell.Init("30002");                                       // splash: radius 1, 20 damage
        ModelUnit near = Model(Unit("10010001", 80.5f));
        ModelUnit far = Model(Unit("10010001", 83f));
        Raise(EventTypes.UnitByRangeDamage, new Vector3(80f, 1f, 0f), shell);
        Assert.Equal(82, near.HardBlood);
        Assert.Equal(100, far.HardBlood);

        UILabel dead = GameObject.Find("GameTarget/UnitLife").GetComponent<UILabel>();
        int before = int.Parse(dead.text);
        Raise(EventTypes.UnitBeAttacked, near, 500);             // its death reaches the HUD's count
        Assert.False(near.IsLife);
        Assert.Equal((before + 1).ToString(), dead.text);
    }

    [Fact]
    public void PunchHitsEachBlockOfThreeByTwoCellsOnce()
    {
        ModelRoom room = Room("10000", 45);                        // walls in columns 45 and 48, core 46-47, ceiling 45-48 above
        Raise(EventTypes.UnitPunchAttack, new Vector3(85.5f, 1.5f, 0f), 30);
        Assert.Equal(30, room.WallTop.HP_Defensive);
        Assert.Equal(70, room.Core.HP_Defensive);
        Assert.Equal(50, room.Ground.HP_Defensive);
        Assert.Equal(60, room.WallBottom.HP_Defensive);
    }

    [Fact]
    public void MissileBlastHitsGuardsAndBlocksInRangeAndTheIceBombFreezes()
    {
        ModelRoom room = Room("10000", 55);                        // x 95 to 99
        ModelUnit guard = Model(Unit("10020001", 97f));           // 150 HP, defence 1
        ModelUnit troop = Model(Unit("10010001", 97.5f));
        ModelMissile bomb = new ModelMissile();
        bomb.Init("40000", Vector3.zero);                          // 60 damage, radius 3
        Raise(EventTypes.MissileExplode, new Vector3(96f, 1f, 0f), bomb);
        Assert.Equal(91, guard.HardBlood);
        Assert.Equal(100, troop.HardBlood);
        Assert.Equal(40, room.Core.HP_Defensive);
        Assert.False(room.WallTop.IAlive);

        ViewUnit frozen = Unit("10020001", 103f);
        ModelRoom iced = Room("10000", 61);
        ModelMissile ice = new ModelMissile();
        ice.Init("40001", Vector3.zero);
        host.Command("wait 0.1");
        Raise(EventTypes.MissileExplode, new Vector3(102f, 1f, 0f), ice);
        Assert.IsType<StopMoveState>(frozen.UnitFsm.GetCurState());
        Assert.Equal(100, iced.Core.HP_Defensive);
    }

    [Fact]
    public void MagicHealsBoostsAndStrikes()
    {
        Room("10000", 25);                                         // the troop stays, hitting its wall at x 69
        ModelUnit troop = Model(Unit("10010001", 70.5f));
        Raise(EventTypes.UnitBeAttacked, troop, 62);                // 100 - 60
        ModelMagic heal = new ModelMagic();
        heal.Init(60001, Vector3.zero);                           // 10 a second for 5 seconds, radius 3
        Raise(EventTypes.MagicAttack, new Vector3(70f, 1f, 0f), heal);
        host.Command("wait 2.5");
        Assert.Equal(60, troop.HardBlood);
        host.Command("wait 3");
        Assert.Equal(90, troop.HardBlood);

        ModelMagic boost = new ModelMagic();
        boost.Init(60002, Vector3.zero);                          // +30% attack
        Raise(EventTypes.MagicAttack, new Vector3(70f, 1f, 0f), boost);
        host.Command("wait 1.5");
        Assert.Equal(15, troop.Atk);

        ModelRoom room = Room("10000", 35);
        ModelUnit guard = Model(Unit("10020001", 77f));
        ModelMagic strike = new ModelMagic();
        strike.Init(60003, Vector3.zero);                         // 50 damage, radius 3
        Raise(EventTypes.MagicAttack, new Vector3(77f, 1f, 0f), strike);
        Assert.Equal(101, guard.HardBlood);
        Assert.Equal(50, room.Core.HP_Defensive);
        Assert.Equal(80, room.Ground.HP_Defensive);
    }

    [Fact]
    public void SpoilsFollowAMineCoresHpIntoTheRecord()
    {
        ModelRoom mine = Room("10001", 40);                        // core 80 HP holding 200 gold
        ModelRecord record = ModelBattlefield.Instance.modelRecord;
        int gold = record.selfCurGold;
        Raise(EventTypes.UnitAttack, mine.Core, 20);
        Assert.Equal(gold + 50, record.selfCurGold);
        Raise(EventTypes.UnitAttack, mine.Core, 100);
        Assert.Equal(gold + 200, record.selfCurGold);
    }

    private static void Raise(EventTypes evt, params object[] args)
    {
        NotifyManager.RaiseEvent(evt, args);
    }
}
