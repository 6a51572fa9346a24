/*
 * Reads the booted CSV tables through reflection and checks the rows the game looks up. It also
 * parses a small CSV under a comma-decimal culture and joins int arrays. Row and Field are shared
 * helpers: Row finds a registry's Instance and calls its generic GetData, and Field turns one
 * public field of the row into a string for comparison.
 */
using System;
using Xunit;

public class TableTests
{
    /// <summary>
    /// GetData is closed over the row type found by name, and the keys pass through as they are:
    /// one string id for CsvManager, two ints for CsvDoubleKeyManager.
    /// </summary>
    internal static object Row(GameRun game, string registry, string row, params object[] keys)
    {
        Type type = game.Type(registry);
        object instance = type.GetProperty("Instance").GetValue(null);
        return type.GetMethod("GetData").MakeGenericMethod(game.Type(row)).Invoke(instance, keys);
    }

    /// <summary>
    /// Reads a public instance field by name, so a property or a renamed field makes GetField
    /// return null and the call throw.
    /// </summary>
    private static string Field(object row, string name)
    {
        return row.GetType().GetField(name).GetValue(row).ToString();
    }

    [Fact]
    public void BootedTablesAnswerTheGamesLookups()
    {
        using (GameRun game = new GameRun())
        {
            object level = Row(game, "CsvManager", "TemplateCastleMap", "1000");
            Assert.Equal("10000;20001;10020001", Field(level, "strRoomsId"));
            Assert.Equal("0;4;8", Field(level, "strRoomsPosX"));
            Assert.Equal("3;50001;50", Field(level, "starReward1"));
            Assert.Equal("10010001;5", Field(level, "roomMilitarys"));
            // coreId is stored as text, so it is parsed to int and paired with room id 10000 as
            // the two keys.
            object core = Row(game, "CsvDoubleKeyManager", "RoomDatas", int.Parse(Field(level, "coreId")), 10000);
            Assert.Equal("room_core", Field(core, "IcoName"));
            Assert.Equal("ViewRoom", Field(Row(game, "CsvManager", "TemplateRoom", "10000"), "Path_01"));

            object troop = Row(game, "CsvDoubleKeyManager", "TemplateMilitary", 10010001, 2);
            Assert.Equal("ViewPenguinWarrior", Field(troop, "_modelNamel"));
            Assert.Equal("120", Field(troop, "_maxHp"));
            object prop = Row(game, "CsvDoubleKeyManager", "EffectProp", 60001, 1);
            Assert.Equal("ViewMagic", Field(prop, "propName"));
            Assert.Equal("50;100;200", Field(prop, "goldCount"));
            // An id with no row gives null rather than throwing.
            Assert.Null(Row(game, "CsvManager", "TemplateCastleMap", "999"));
        }
    }

    /// <summary>
    /// Public fields named after the header columns give CSVParser a target for the Id and Speed
    /// cells.
    /// </summary>
    public class Cell
    {
        public int Id;
        public float Speed;
    }

    [Fact]
    public void DecimalCellsReadTheSameUnderACommaLocaleAndCellsPastTheHeaderAreSkipped()
    {
        GameRun.WithDecimalCommas(() =>
        {
            // Data starts at row 3; this row ends in a trailing comma.
            Assert.Equal(1.5f, Core.CSV.CSVParser<Cell>.Parse("Id,Speed\n-\n-\n7,1.5,\n")[7].Speed);
            using (GameRun game = new GameRun())
            {
                object tower = Row(game, "CsvManager", "TemplateDefense", "20001");
                // maxLevel must read as 1.5 and not be misparsed through the comma culture.
                Assert.Equal(1.5f, (float)tower.GetType().GetField("maxLevel").GetValue(tower));
            }
        });
    }

    [Fact]
    public void IntArraysJoinWithSemicolonsAndAnEmptyOneGivesAnEmptyString()
    {
        Assert.Equal("3;5", new[] { 3, 5 }.ArrayToString());
        // An empty array joins to an empty string, not to a lone separator.
        Assert.Equal("", new int[0].ArrayToString());
    }
}
