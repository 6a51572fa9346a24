using Xunit;

/// <summary>End of a battle: game over, result, stars and rewards, pause and speed.</summary>
public class BattleResultTests
{
    [Fact]
    public void ABattleLeftToItsTimerEndsLostThenRestartAndReturn()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 5, "55001", 20))
        {
            string start = "click MilitoryList/Military1|click MilitoryList/Military2|click StartGame|wait 1|tap 200 300";
            game.Do("click Start", "wait 1", "click DragBackground/Level4", "wait 3");
            game.Do(start.Split('|'));
            string over = game.Do("wait 185", "windows", "tree UIResult(Clone)");
            Assert.Contains("Device: LevelFail(4, 失败)", over);
            Assert.Contains("UIResult (WindowID_Result)", over);
            Assert.Contains("    Fail", over);
            Assert.DoesNotContain("NextLevel", over);
            Assert.DoesNotContain("Victory", over);
            // A loss saves no stars and no progress; only the start's stamina was taken.
            Assert.DoesNotContain("3", game.Prefs().Keys);
            Assert.Equal(5, game.Pref("AC_Small_Level"));
            Assert.Equal(19, game.Pref("55001"));
            // Map 1003 has a strategy hint.
            Assert.Contains("<strategy_04>", game.Do("click Battle/BtnStrategy", "wait 2", "tree UIStrategy(Clone)"));
            string again = game.Do("click UIStrategy(Clone)/close", "wait 2", "click Battle/Restart", "wait 3", "windows", "tree GameTarget/Time", "tree StartGame");
            Assert.Equal("UIGame (WindowID_Game)", again.Split('\n')[0]);
            Assert.Contains("\"03:00\"", again);
            Assert.Contains("Stamina", again);
            game.Do(start.Split('|'));
            string levels = game.Do("wait 185", "click Battle/BtnReturn", "wait 3", "windows");
            Assert.Contains("UILevelWindow", levels);
            Assert.DoesNotContain("UIGame", levels);
            Assert.Equal(18, game.Pref("55001"));
        }
    }

    [Fact]
    public void AWonBattleSavesStarsAndRewardsThenNextLevel()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 20, "50001", 1000))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level8", "wait 3");
            game.PickThreeAndStart();
            // Five troops dropped over open ground walk to the castle and break it.
            game.DropFiveTroops();
            string result = game.Do("wait 60", "tree UIResult(Clone)");
            Assert.Contains("Device: LevelWin(8)", result);
            // Two targets of map 1007 met: the core, and half of its four buildings (the boss killed by the
            // core's fall counts it again); rewards 50 gold and 2 of material 50002, and the 200 robbed.
            Assert.Contains("StarWin [BattleStatisticStar]\n      Star1\n      Star2\n    ", result);
            Assert.Contains("goldIcon [TweenScale]\n      text \"200\"", result);
            Assert.Contains("stuff1Icon <icon_jinzhan> [TweenScale, UISprite]\n      text \"2\"", result);
            Assert.Equal(2, game.Pref("7"));
            Assert.Equal(1250, game.Pref("50001"));
            Assert.Equal(2, game.Pref("50002"));
            Assert.Equal(8, game.Pref("AC_Small_Level"));
            // Start took 1 stamina, the win the map's Limit of 1.
            Assert.Equal(18, game.Pref("55001"));
            Assert.Contains("第9关", game.Do("click Battle/NextLevel", "wait 3", "click TopLeft/PauseGame", "wait 1", "tree Center/Level"));
        }
    }

    [Fact]
    public void ARestartWhileAShooterAimsSendsNoShotIntoTheNewBattle()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 11, "55001", 20))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level11", "wait 3", "click Military1", "click Military2", "click Military3", "click BottomRight/StartGame", "wait 1");
            // The cat reaches the castle after about 2 s; its shot leaves 0.4 s after it starts to aim.
            game.Do("click Table/Item2", "tap 780 80", "wait 2");
            Assert.DoesNotContain("ViewUnitBullet", game.Do("click PauseGame", "click Center/Restart", "wait 1", "tree"));
        }
    }

    [Fact]
    public void PauseStopsTimeContinueResumesAndSpeedDoublesIt()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 3, "55001", 20))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level2", "wait 3", "click MilitoryList/Military1", "click StartGame", "wait 1", "tap 200 300", "wait 5");
            Assert.Contains("UIPause", game.Do("click TopLeft/PauseGame", "wait 5", "windows"));
            Assert.Contains("\"02:55\"", game.Do("tree GameTarget/Time"));
            game.Do("click Center/BtnMusic", "click Center/BtnSound");
            Assert.Equal(0, game.Pref("MusicSet", 1) + game.Pref("SoundSet", 1));
            Assert.Contains("\"02:50\"", game.Do("click Center/Continue", "wait 5", "tree GameTarget/Time"));
            Assert.Contains("\"02:40\"", game.Do("click TopLeft/SpeedUp", "wait 5", "tree GameTarget/Time"));
            Assert.Contains("\"02:35\"", game.Do("click TopLeft/SpeedUp", "wait 5", "tree GameTarget/Time"));
            string again = game.Do("click TopLeft/PauseGame", "wait 1", "click Center/Restart", "wait 3", "windows", "tree GameTarget/Time");
            Assert.DoesNotContain("UIPause", again);
            Assert.Contains("\"03:00\"", again);
            game.Do("click MilitoryList/Military1", "click StartGame", "wait 1", "tap 200 300", "click TopLeft/PauseGame", "wait 1");
            string left = game.Do("click Center/Return", "wait 3", "windows");
            Assert.Contains("Device: LevelFail(2, 战斗中退出)", left);
            Assert.Contains("UILevelWindow", left);
        }
    }

    [Fact]
    public void StarsAreKeptOnlyIfBetterAndFirstClearsGiveTheirRewards()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 9, "Difficult_Level", 2, "2002", 3, "55001", 20))
        {
            // Difficult level 3 (map 2002), recorded with 3 stars, won with 1: the record stays, the
            // difficult progress passes, the star reward is paid again.
            game.Do("click Start", "wait 1", "click SelModeBtn", "wait 1", "click DragBackground/Level3", "wait 3");
            game.PickThreeAndStart();
            game.Raise("EventTypes.CoreDestory", "10000", 1);
            Assert.Contains("LevelWin(3)", game.Do("wait 4"));
            Assert.Equal(3, game.Pref("2002"));
            Assert.Equal(3, game.Pref("Difficult_Level"));
            Assert.Equal(9, game.Pref("AC_Small_Level"));
            Assert.Equal(50, game.Pref("50001"));
        }
        using (GameRun game = new GameRun("AC_Small_Level", 4, "55001", 20))
        {
            // Level 5 (map 1004) gives 100 gold on its first clear only; a replay passes no progress.
            game.Do("click Start", "wait 1", "click DragBackground/Level5", "wait 3");
            game.PickThreeAndStart();
            game.Raise("EventTypes.CoreDestory", "10000", 1);
            game.Do("wait 4");
            Assert.Equal(2, game.Pref("4"));
            Assert.Equal(150, game.Pref("50001"));
            Assert.Equal(5, game.Pref("AC_Small_Level"));
            game.Do("click Battle/Restart", "wait 3");
            game.PickThreeAndStart();
            game.Raise("EventTypes.CoreDestory", "10000", 1);
            game.Do("wait 4");
            Assert.Equal(200, game.Pref("50001"));
            Assert.Equal(5, game.Pref("AC_Small_Level"));
        }
        using (GameRun game = new GameRun("AC_Small_Level", 9, "55001", 20))
        {
            // The first clear of level 10 (map 1009) unlocks the hedgehog before the result.
            game.Do("click Start", "wait 1", "click DragBackground/Level10", "wait 3");
            game.PickThreeAndStart();
            game.Raise("EventTypes.CoreDestory", "10000", 1);
            Assert.Contains("Label \"刺猬\"", game.Do("wait 4", "tree UIUnlock(Clone)"));
            Assert.Contains("UIResult", game.Do("click UIUnlock(Clone)/Button", "wait 2", "windows"));
            Assert.Equal(10, game.Pref("AC_Small_Level"));
        }
    }

    [Fact]
    public void TheBattleEndsOnlyOnItsGameOverCauses()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 3, "55001", 20))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level2", "wait 3", "click MilitoryList/Military1", "click StartGame", "wait 1");
            // Units alive: neither spent items, nor the inventory exhausted (all five troops placed),
            // nor an ordinary room destroyed ends the battle.
            game.Raise("EventTypes.AttackItemClear");
            game.Do("tap 100 300", "tap 250 300", "tap 400 300", "tap 550 300", "tap 700 300");
            Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(game.Do("tree Military"), @"ViewPenguinWarrior\(Clone\)").Count);
            game.Raise("EventTypes.CoreDestory", "10001", 0);
            Assert.DoesNotContain("UIResult", game.Do("wait 4", "windows"));
            // The last unit gone after the inventory ran out ends it.
            game.Raise("EventTypes.AttackItemClear");
            Assert.Contains("UIResult", game.Do("wait 4", "windows"));
            game.Do("click Battle/Restart", "wait 3", "click MilitoryList/Military1", "click StartGame", "wait 1");
            game.Raise("EventTypes.EndGame");
            Assert.Contains("UIResult", game.Do("wait 4", "windows"));
            // No troop placed: the inventory exhausted with no unit left ends it at once.
            game.Do("click Battle/Restart", "wait 3", "click MilitoryList/Military1", "click StartGame", "wait 1");
            game.Raise("EventTypes.InventoryExhausted");
            Assert.Contains("LevelFail", game.Do("wait 4", "windows"));
        }
    }

    [Fact]
    public void AnEmptyStarTierGivesNothingAndTheOtherRewardsStillCome()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 4, "55001", 20))
        {
            // Level 5 (map 1004) with no second-star reward, won with 2 stars: 50 gold for the
            // first star and 100 for the first clear.
            object map = TableTests.Row(game, "CsvManager", "TemplateCastleMap", "1004");
            map.GetType().GetField("starReward2").SetValue(map, "");
            game.Do("click Start", "wait 1", "click DragBackground/Level5", "wait 3");
            game.PickThreeAndStart();
            game.Raise("EventTypes.CoreDestory", "10000", 1);
            game.Do("wait 4");
            Assert.Equal(2, game.Pref("4"));
            Assert.Equal(150, game.Pref("50001"));
            Assert.Equal(0, game.Pref("50002"));
        }
    }
}
