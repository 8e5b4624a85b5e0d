/*
 * Checks the framework rules that play rests on: sound channel choice by priority, XML table and
 * data file loading, spline ammo motion and removal, and menu tap routing. Tests that run frames
 * or taps build a Game in a using block, and Recorder turns what the framework hands it into
 * strings whose order the asserts compare.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Records what the game's framework hands to it.</summary>
public class Recorder : UiInterface
{
    public readonly List<string> mEvents = new List<string>();
    void OnSnEvent(SnEvent e) { mEvents.Add(e.mType + " " + e.mClip.name); }
    public override void ProcessClicked(UiItem item) { mEvents.Add("clicked " + item.GetName()); }
}

/// <summary>The rules of the game's own framework that play rests on.</summary>
public class FrameworkTests
{
    [Fact]
    public void PlayTakesAFreeChannelThenOneOfLowerPriorityElseNoneUnlessForcedAndTellsTheOwner()
    {
        using (var game = new Game())
        {
            Recorder owner = new GameObject("Owner").AddComponent<Recorder>();
            SnChannel.StopPool("GameSFX_Pool");
            SnIChannel low = SnChannel.Play(new AudioClip("Low", 1), "GameSFX_Pool", 1, false, owner.gameObject);
            SnIChannel high = SnChannel.Play(new AudioClip("High", 5), "GameSFX_Pool", 3, false, owner.gameObject);
            Assert.NotSame(low, high);
            // After two plays the pool is full, so Middle at priority 2 takes Low's channel, the
            // only lower one, and Low's owner gets a Kill; this holds only if the pool has two
            // channels.
            Assert.Same(low, SnChannel.Play(new AudioClip("Middle", 5), "GameSFX_Pool", 2, false));
            Assert.Equal(new[] { "Kill Low" }, owner.mEvents);
            // Lowest at priority 1 finds no channel below it and is refused; Forced at the same
            // priority still takes the lowest channel, Middle's, which has no owner to tell.
            Assert.Null(SnChannel.Play(new AudioClip("Lowest", 1), "GameSFX_Pool", 1, false));
            Assert.Same(low, SnChannel.Play(new AudioClip("Forced", 1), "GameSFX_Pool", 1, true));
            Assert.Null(SnChannel.Play(new AudioClip("Nowhere", 1), "NoSuch_Pool", 9, false));
            game.Run("frames 160");
            Assert.Equal(new[] { "Kill Low", "Kill High" }, owner.mEvents);
        }
    }

    [Fact]
    public void ATableReadsItsRecordsAndFieldsAndMissingValuesReadEmpty()
    {
        var reader = new UtTableXMLReader();
        reader.LoadString("<Tables><Table Name=\"tnA\"><R tfString=\"x\" tfBold=\"1\"/><R tfString=\"\"/><R tfUnderLine=\"1\"/></Table></Tables>");
        UtTable table = reader["tnA"];
        Assert.Null(reader["tnB"]);
        Assert.Equal(3, table.GetRecordCount());
        // Fields are numbered as first seen: tfString 0, tfBold 1, tfUnderLine 2. GetValue takes
        // the field, then the record, so (1,0) reads tfBold of record 0 as 1, while (1,1) and
        // (0,2) find no attribute and give 0 and empty.
        Assert.Equal(2, table.GetFieldIndex("tfUnderLine"));
        Assert.Equal(-1, table.GetFieldIndex("tfNone"));
        Assert.Equal("x", table.GetValue<string>(0, 0));
        Assert.Equal(1, table.GetValue<int>(1, 0));
        Assert.Equal(0, table.GetValue<int>(1, 1));
        Assert.Equal("", table.GetValue<string>(0, 2));
    }

    [Fact]
    public void ADataFileLoadsCompleteOrReportsAnError()
    {
        var events = new List<string>();
        RsResourceManager.Load("RS_DATA/TbCredits.xml", (url, e, p, file) => events.Add(e + " " + (file != null)));
        RsResourceManager.Load("RS_DATA/Missing.xml", (url, e, p, file) => events.Add(e + " " + (file != null)));
        // Both callbacks have arrived before Load returns, since no frames run before this assert.
        Assert.Equal(new[] { "COMPLETE True", "ERROR False" }, events);
        Assert.Equal("fallback", StringTable.GetStringData(99999, "fallback"));
    }

    [Fact]
    public void ASplineMovesAtItsSpeedAndItsAmmoIsRemovedAtTheEnd()
    {
        using (var game = new Game())
        {
            GameObject path = new GameObject("Path");
            new GameObject("A").transform.parent = path.transform;
            GameObject b = new GameObject("B");
            b.transform.position = new Vector3(3, 0, 0);
            // B is placed before it is parented, so the parent setter keeps it at world x 3.
            b.transform.parent = path.transform;
            AmmoSplineManager ammo = new GameObject("Flying").AddComponent<AmmoSplineManager>();
            ammo.SplineObject = path.transform;
            ammo.ResetSpline();
            ammo.SetPosOnSpline(0);
            ammo.Speed = 3;
            game.Run("frames 15");
            Assert.InRange(ammo.transform.position.x, 1.4f, 1.6f);
            game.Run("frames 16");
            // The destroyed ammo's reference is still live, so Assert.Null would fail; Object's ==
            // treats a destroyed object as null.
            Assert.True(ammo == null);
        }
    }

    [Fact]
    public void AMenuHandsItsClicksToTheInterfaceOnItsObjectAndAnExclusiveInterfaceTakesAllInput()
    {
        using (var game = new Game())
        {
            GameObject go = new GameObject("Menu");
            Recorder parent = go.AddComponent<Recorder>();
            UiMenu menu = go.AddComponent<UiMenu>();
            menu.SetMenuRect(new Rect(100, 100, 300, 300));
            menu._ItemRect = new Rect(0, 0, 150, 100);
            menu.SetRowCol(true, 2);
            menu.AddItem(UiItem.Create(Build.Button("First", 0, 0, 100, 80)));
            menu.AddItem(UiItem.Create(Build.Button("Second", 0, 0, 100, 80)));
            // x 300 lies 200 into the menu, in the second 150-wide cell, so Second is clicked.
            game.Run("tap 300 150");
            Assert.Equal(new[] { "clicked Second" }, parent.mEvents);

            UiInterface.SetExclusive(parent, null);
            game.Run("tap 150 150");
            Assert.Single(parent.mEvents);
            UiInterface.SetExclusive(null, null);
            game.Run("tap 150 150");
            Assert.Equal("clicked First", parent.mEvents[1]);
        }
    }
}
