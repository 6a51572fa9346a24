/*
 * Drives the tutorial through GameRun sessions and checks the text their commands return and the
 * saved keys read with Pref. The commands are scripted clicks, waits, drags, window lists and tree
 * dumps. Most runs are seeded with a level progress and stamina so that one tutorial step belongs
 * to the newest level. Each using block disposes its run before the next one starts, so the steps
 * of one run never leak into another. Windows are found by their cloned names, such as
 * Guidance1(Clone), and a closed window is shown by its absence from the window list.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tutorial: CtrGuidance's step table and the guidance windows.</summary>
public class GuidanceTests
{

    [Fact]
    public void ANewPlayerIsLedThroughTheFirstLevel()
    {
        // With no seeded keys the run starts as a new player, so entering Level1 opens Guidance1.
        using (GameRun game = new GameRun())
        {
            // The waits give each scene change time to finish before the window list is read.
            Assert.Contains("Guidance1 (WindowID_Guidance1)", game.Do("click Start", "wait 1", "click DragBackground/Level1", "wait 3", "windows"));
            // Greeting, then the copied troop list: its first troop goes to the battle's item table.
            game.Do("click Guidance1(Clone)/Right/First/Button", "click Guidance1(Clone)/MilitoryList(Clone)/Military1");
            // Picking the copied Military1 fills the battle's first item slot, which now shows
            // that troop's icon.
            Assert.Contains("<icon_military_1>", game.Do("tree AttackItem/Table/Item1"));
            // The copied describe label carries the chosen troop's description text.
            Assert.Contains("describe(Clone) \"近战士兵，攻守平衡。\"", game.Do("tree Guidance1(Clone)"));
            // The copied start button starts the battle and hands on to Guidance2.
            string started = game.Do("click Third/Button", "click Guidance1(Clone)/StartGame(Clone)", "wait 1", "windows");
            Assert.Contains("LevelBegin(1)", started);
            Assert.Contains("UIGuidance2 (WindowID_Guidance2)", started);
            // The trailing " (" matches only the window-list entry, because tree paths write the
            // clone as Guidance1(Clone) with no space.
            Assert.DoesNotContain("Guidance1 (", started);
            // Pressing the copied troop shows the drop button; four drops, then the window closes.
            game.Do("click UIGuidance2(Clone)/Item1(Clone)");
            // Each click drops one troop, and the window closes only after the fourth.
            for (int i = 0; i < 4; i++)
            {
                game.Do("click UIGuidance2(Clone)/Center/second/Button");
            }
            string after = game.Do("wait 1", "windows", "tree Military", "tree Table/Item1");
            Assert.DoesNotContain("UIGuidance2", after);
            // One warrior clone per drop. Four clicks give four matches in the Military tree.
            Assert.Equal(4, Regex.Matches(after, @"ViewPenguinWarrior\(Clone\)").Count);
            // Map 1000 grants five of troop 10010001 (roomMilitarys "10010001;5" in TableTests),
            // so four drops leave the slot count at 1.
            Assert.Contains("lblCount \"1\"", after);
        }
    }

    [Fact]
    public void LaterLevelsOpenTheirStepsWindowsOnlyAtTheNewestLevel()
    {
        // A progress of 2 makes Level3 the newest level, and the tutorial opens only there.
        using (GameRun game = new GameRun("AC_Small_Level", 2, "55001", 20))
        {
            // Step 2: Guidance4 has the second troop chosen, then the first; Start opens Guidance6.
            string list = "click UIGuidance4(Clone)/BottomLeft/SelectUI/MilitoryList(Clone)/Military";
            game.Do("click Start", "wait 1", "click DragBackground/Level3", "wait 3", "click UIGuidance4(Clone)/BottomLeft/First/Button");
            Assert.Contains("describe(Clone) \"远程士兵", game.Do(list + "2", "tree UIGuidance4(Clone)"));
            string window = game.Do("click UIGuidance4(Clone)/BottomLeft/Third/Button", list + "1", "wait 1", "windows", "tree SelectUI/MilitoryList");
            Assert.DoesNotContain("UIGuidance4", window);
            // The regex counts "selected" nodes on their own line at four-space indent: one for
            // each chosen troop, two here.
            Assert.Equal(2, Regex.Matches(window, @"\n    selected\n").Count);
            Assert.Contains("UIGuidance6", game.Do("click StartGame", "wait 1", "windows"));
            // Third/Button leads to the copied Item2, and clicking it marks the battle's second
            // slot with selectedFrame.
            game.Do("click UIGuidance6(Clone)/Center/Third/Button", "click UIGuidance6(Clone)/Item2(Clone)");
            Assert.Contains("selectedFrame", game.Do("tree AttackItem/Table/Item2"));
            Assert.DoesNotContain("UIGuidance6", game.Do("click UIGuidance6(Clone)/Center/Second/Button", "wait 1", "windows"));
        }
        // A progress of 3 makes Level4 the newest level, and its step is text only.
        using (GameRun game = new GameRun("AC_Small_Level", 3, "55001", 20))
        {
            // Step 3: a text step on Start.
            string start = game.Do("click Start", "wait 1", "click DragBackground/Level4", "wait 3", "windows", "click MilitoryList/Military1", "click MilitoryList/Military2", "click StartGame", "wait 1", "tree UIGuidance7(Clone)");
            // Everything before the first Device line is the window-list output, and it must list
            // only UIGame. If no Device line appears, IndexOf gives -1 and Substring throws, which
            // fails the test.
            Assert.Equal("UIGame (WindowID_Game)\n", start.Substring(0, start.IndexOf("Device", StringComparison.Ordinal)));
            Assert.Contains("在银矿旁集中释放大量的士兵", start);
            // Replaying the earlier level 3 shows nothing: its steps are below the progress.
            game.Do("click UIGuidance7(Clone)/Center/Second/Button", "click TopLeft/PauseGame", "wait 1", "click Center/Return", "wait 3", "click DragBackground/Level3", "wait 3");
            game.PickThreeAndStart();
            // Only UIGame is listed, so the replay opened no tutorial window.
            Assert.Equal("UIGame (WindowID_Game)\n", game.Do("windows"));
        }
    }

    [Fact]
    public void MissileDragAndNewTroopStepsFollowTheBattle()
    {
        // A progress of 6 makes Level7 the newest level. UIGuidance9 comes first, and Guidance5
        // follows on Start.
        using (GameRun game = new GameRun("AC_Small_Level", 6, "55001", 20))
        {
            // Step 6: the invincible wall, then on Start the missile steps of Guidance5.
            Assert.Contains("<UI_Icon_7>", game.Do("click Start", "wait 1", "click DragBackground/Level7", "wait 3", "tree UIGuidance9(Clone)"));
            game.Do("click UIGuidance9(Clone)/Center/Button", "click StartGame", "wait 1", "click UIGuidance5(Clone)/missile1(Clone)");
            // Four throws through First/Button. Until a missile explodes, the Second node stays
            // inactive.
            for (int i = 0; i < 4; i++)
            {
                game.Do("click UIGuidance5(Clone)/Center/First/Button");
            }
            Assert.Contains("no active object", game.Do("tree UIGuidance5(Clone)/Center/Second"));
            // The missiles land and explode; an explosion shows the next throw.
            Assert.Contains("Button", game.Do("wait 3", "tree UIGuidance5(Clone)/Center/Second"));
            Assert.Contains("no active object", game.Do("click UIGuidance5(Clone)/Center/Second/Button", "tree UIGuidance5(Clone)/Center/Second"));
        }
        // A progress of 8 makes Level9 the newest level, with the drag step Guidance15.
        using (GameRun game = new GameRun("AC_Small_Level", 8, "55001", 20))
        {
            // Step 8: Guidance15 asks for a drag to the left, then one to the right.
            game.Do("click Start", "wait 1", "click DragBackground/Level9", "wait 3");
            game.PickThreeAndStart();
            // The two-space indent matches a direct child of the window. After the first drag only
            // First shows, after the second only Second, and the third drag closes the window.
            Assert.Contains("\n  First", game.Do("drag 600 300 900 300", "tree UIGuidance15(Clone)"));
            Assert.Contains("\n  Second", game.Do("drag 900 300 500 300", "tree UIGuidance15(Clone)"));
            Assert.DoesNotContain("UIGuidance15", game.Do("drag 500 300 900 300", "wait 1", "windows"));
        }
        // A progress of 10 makes Level11 the newest level, whose step points out troop 10010004 as
        // Military4.
        using (GameRun game = new GameRun("AC_Small_Level", 10, "55001", 20))
        {
            // Step 10: the new troop 10010004 is pointed out and chosen; Start shows the red cells
            // around the castle's cells and Guidance12.
            string list = "UIGuidance11(Clone)/BottomLeft/SelectUI/MilitoryList(Clone)/Military";
            game.Do("click Start", "wait 1", "click DragBackground/Level11", "wait 3");
            // The copies of the other troops carry no handler: clicking one changes nothing.
            Assert.DoesNotContain("<icon_military", game.Do("click " + list + "2", "tree AttackItem/Table/Item1"));
            Assert.Contains("\"一次攻击两个目标。\"", game.Do("click " + list + "4", "tree UIGuidance11(Clone)"));
            // Second/Button puts the chosen troop's icon in the battle's first slot.
            Assert.Contains("<icon_military_4>", game.Do("click UIGuidance11(Clone)/BottomLeft/Second/Button", "tree AttackItem/Table/Item1"));
            string start = game.Do("click MilitoryList/Military1", "click MilitoryList/Military2", "click StartGame", "wait 1", "windows", "tree Castle");
            Assert.Contains("UIGridance12 (WindowID_Guidance12)", start);
            // NotEmpty only needs one red cell around the castle. Their number is not fixed here.
            Assert.NotEmpty(Regex.Matches(start, @"NonemptyGridAround\(Clone\)"));
        }
    }

    [Fact]
    public void TheUpgradeTutorialRunsUntilTheFirstTroopIsUpgraded()
    {
        // Progress 7 with 1000 of key 50001 and 10 of key 50002 lets the first upgrade be paid.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50001", 1000, "50002", 10))
        {
            Assert.Contains("UIGuidance10", game.Do("click Start", "wait 1", "click BottomRight/MilitaryBtn", "wait 1", "windows"));
            // The copied upgrade button upgrades troop 10010001; the tutorial moves to its last step.
            game.Do("click UIGuidance10(Clone)/right/first/Button");
            // The copied upgrade button calls the device with troop penguin at level 2, and no
            // Error line may follow.
            string upgraded = game.Do("click UIGuidance10(Clone)/upgradeBtn(Clone)", "wait 1", "tree UIGuidance10(Clone)");
            Assert.Contains("Device: MilitaryLevel(penguin, 2)", upgraded);
            Assert.DoesNotContain("Error", upgraded);
            // After the upgrade, the window's left/third/Button is its last step.
            Assert.Contains("  left\n    third\n      Button", upgraded);
            Assert.Equal(2, game.Pref("10010001level"));
            // The upgrade takes 100 of key 50001: 1000 becomes 900.
            Assert.Equal(900, game.Pref("50001"));
            Assert.DoesNotContain("UIGuidance10", game.Do("click UIGuidance10(Clone)/left/third/Button", "wait 1", "windows"));
            // Once upgraded, the window opens without the tutorial.
            string again = game.Do("click UIMilitaryUpgrade(Clone)/Center/close", "wait 1", "click BottomRight/MilitaryBtn", "wait 1", "windows");
            Assert.Contains("UIMilitaryUpgrade", again);
            Assert.DoesNotContain("UIGuidance10", again);
        }
    }

    [Fact]
    public void TheActivityTutorialFollowsTheTenthLevelOnceAndSetsItsKey()
    {
        // A progress of 9 makes Level10 the newest level, so winning it leads into the activity
        // tutorial.
        using (GameRun game = new GameRun("AC_Small_Level", 9, "55001", 20))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level10", "wait 3", "click UIGuidance9(Clone)/Center/Button");
            game.PickThreeAndStart();
            game.DropFiveTroops();
            // The won result points at its copied return button, the level window at the activity button.
            Assert.Contains("BtnReturn(Clone) [UIEventListener]\n    first", game.Do("wait 60", "click UIUnlock(Clone)/Button", "wait 2", "tree UIGuidance14(Clone)"));
            Assert.Contains("second\n    BtnActivity(Clone)", game.Do("click UIGuidance14(Clone)/BtnReturn(Clone)", "wait 3", "tree UIGuidance14(Clone)"));
            string activity = game.Do("click UIGuidance14(Clone)/bottomRight/BtnActivity(Clone)", "wait 1", "windows");
            Assert.Contains("UIActivity", activity);
            Assert.Contains("UIGuidance13", activity);
            Assert.Contains("DiafficultyItem1(Clone)", game.Do("click UIGuidance13(Clone)/JinZhan(Clone)", "wait 1", "tree UIGuidance13(Clone)"));
            // ActivityGuidance stays 0 while the tutorial is only shown. It becomes 1 only when
            // the difficulty item is chosen.
            Assert.Equal(0, game.Pref("ActivityGuidance"));
            game.Do("click UIGuidance13(Clone)/DiafficultyItem1(Clone)", "wait 1");
            Assert.Equal(1, game.Pref("ActivityGuidance"));
        }
        // With ActivityGuidance already at 1, opening the activity window shows no guidance window
        // at all.
        using (GameRun game = new GameRun("AC_Small_Level", 10, "ActivityGuidance", 1))
        {
            string shown = game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 1", "windows");
            Assert.Contains("UIActivity", shown);
            Assert.DoesNotContain("Guidance", shown);
        }
    }

    [Fact]
    public void LeavingTheBattleBeforeATutorialsFirstStepClosesItCleanly()
    {
        // Progress values 0, 5 and 10 make Level1, Level6 and Level11 the newest levels, each
        // holding a tutorial step that is left before it starts.
        foreach (int level in new[] { 0, 5, 10 })
        {
            using (GameRun game = new GameRun("AC_Small_Level", level, "55001", 20))
            {
                // The level clicked is progress + 1, the newest level for that save.
                string left = game.Do("click Start", "wait 1", "click DragBackground/Level" + (level + 1), "wait 3", "click PauseGame", "wait 1", "click Center/Return", "wait 3", "windows");
                Assert.DoesNotContain("Error", left);
                Assert.Contains("UILevelWindow", left);
                Assert.DoesNotContain("UIGuidance2", left);
            }
        }
    }
}
