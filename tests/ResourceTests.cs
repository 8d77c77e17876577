/*
 * Checks that game data files are loaded into their runtime objects. The map test writes a
 * temporary map file, loads it by its id and deletes it in a finally block, so no other test ever
 * sees it. The weapon test reads one row of the shipped weapon table itself and compares each
 * column with the matching field of the loaded weapon info.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Game.Map;
using UnityEngine;
using Xunit;

public class ResourceTests : GameTest
{
    [Fact]
    public void MapFileSectionsLandInMapDataAndABrokenLineIsSkipped()
    {
        string[] bots =
        {
            "1,0,1,6.5,-0.5,0,10,0_4_-1_-1_-1_-1,150,0,3,2.5,20,1;1.5;2,0,10,11",
            "2,1,3,7.5,-0.5,0,66,1_5_-1_-1_0_-1,150,3,3,2.5,20,,0,-2,11",
        };
        string[] items = { "2.5,-1,4,2", "2,-1,3,1" };
        string[] resources = { "1,10,11", "Resources,Resources,GameResource/Prefab/ReloadBar" };
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "GameResource", "CSV", "MapLevelData", "map_901.csv");
        // The [Player] line holds "x" in its second column, which makes it the broken line, while
        // the other sections stay well formed.
        File.WriteAllText(file, string.Join("\n", new[] { "# a test map", "[General]", "901,Test map,3,0,Bgm_Test", "[Player]", "1,x,1,4,12,3,66,0,0,500,2,7,5,", "[Bot]" }
            .Concat(bots).Concat(new[] { "[Item]" }).Concat(items).Concat(new[] { "[Resources]" }).Concat(resources)) + "\n");
        try
        {
            MapData map = GameResource.LoadMapData(901);

            Assert.Equal(901, map.MapId);
            Assert.Equal("Test map", map.MapName);
            Assert.Equal(3, map.MapPath);
            Assert.Equal(0, map.MapType);
            Assert.Equal("Bgm_Test", map.MapSound);
            // The broken player line leaves an error mark naming the map in the log, and Maxhp
            // keeps its default of zero instead of a parsed value.
            Assert.Contains("map_901,err", Log);
            Assert.Equal(0f, map.Maxhp);
            // Bot, item and resource lines are kept as raw strings in file order, so the arrays
            // compare equal element by element.
            Assert.Equal(bots, map.BotDataItem);
            Assert.Equal(items, map.ItemData);
            Assert.Equal(resources, map.ResourceData);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void WeaponLineColumnsLandInWeaponInfo()
    {
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "GameResource", "CSV", "weapondata.csv"));
        string[] header = lines[0].Split(',');
        string[] values = lines.Single(l => l.StartsWith("10,DoubleBarrel,")).Split(',');
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture uses a comma as the decimal separator, so loading under it shows whether
        // the parser depends on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameResource.LoadGunCsvdata();
        }
        finally
        {
            // The culture is restored before any assertion runs, so a failing assertion cannot
            // leave other tests running in German culture.
            CultureInfo.CurrentCulture = culture;
        }
        WeapondataInfo info = GameResource.GetWeaponInfo(10);

        Assert.Equal(23, values.Length);
        Assert.Equal(23, typeof(WeapondataInfo).GetFields().Length);
        for (int i = 0; i < values.Length; i++)
        {
            // Column 0 always maps to the field Id, whatever its header says; every other column
            // maps to the field named by its header.
            FieldInfo field = typeof(WeapondataInfo).GetField(i == 0 ? "Id" : header[i]);
            // Expected values are parsed with the invariant culture, and a boolean column is true
            // only when its text is "1".
            object expected = field.FieldType == typeof(bool) ? values[i] == "1" : Convert.ChangeType(values[i], field.FieldType, CultureInfo.InvariantCulture);
            Assert.Equal(expected, field.GetValue(info));
        }
    }
}
