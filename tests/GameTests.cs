/*
 * Plays the game through the host's frame loop: each test types command lines through Typed.Run,
 * sets a few fields directly with Set, and then checks the text of Host.Screen or the console
 * output captured since construction. The constructor gives every test the same start: an emptied
 * host, a fresh preferences file, a fixed random seed, the scenes registered and one frame
 * stepped. Dispose deletes that file. Parallel runs are turned off because the host, its clock,
 * PlayerPrefs.file and the console are static state shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Controller;
using Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each feature from the example's start, as a player types it, in a reset world; then the rules
/// the features rest on.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Every line the game writes to the console lands here and is never cleared, so a check on it
    /// sees the whole test's output, in order.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    public GameTests()
    {
        // Reset comes before Scenes.Register because Reset empties the scene list; the Step after
        // both runs a first frame, so the map is already on screen when a test begins, as the node
        // test checks before typing anything.
        Host.Reset();
        // GetTempFileName creates the file empty, so PlayerPrefs reads no lines and every value
        // starts at its default.
        PlayerPrefs.file = Path.GetTempFileName();
        // A fixed seed makes every Random.value and Random.Range draw repeat from run to run, so a
        // test's outcome does not change between runs.
        UnityEngine.Random.InitState(1);
        Console.SetOut(printed);
        Scenes.Register();
        Host.Step();
    }

    public void Dispose() => File.Delete(PlayerPrefs.file);

    static string Screen => Host.Screen();

    static void Type(params string[] lines) => Array.ForEach(lines, Typed.Run);

    /// <summary>
    /// Component names are their GameObject's names; First throws if no active object has that
    /// name, so a missing enemy fails the test at once.
    /// </summary>
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>
    /// The tests use a hit chance of 100 for a card that must hit and 0 for one that must miss, so
    /// no check depends on a random roll.
    /// </summary>
    static OffensiveCard Shot(string name, float hitChance) => Scenes.Card<OffensiveCard>(name, 1, "").Set("damage", 8f).Set("hitChance", hitChance);

    static UtilityCard Utility(string name, UtilityEffect effect, float value, int rounds = 1) =>
        Scenes.Card<UtilityCard>(name, 0, "").Set("effect", effect).Set("value", value).Set("rounds", rounds);

    /// <summary>Starts a node's fight and swaps the dealt hand for the given cards.</summary>
    static void FightWith(string node, params GameCard[] cards)
    {
        // The first wait lets the opening deal finish (3 seconds, as the fight-start test shows
        // with 0.5 plus 2.5) before the dealt hand is thrown away.
        Type("click " + node, "wait 3");
        var hand = Object.FindObjectOfType<HandManager>();
        hand.ClearHand();
        Array.ForEach(cards, hand.AddCard);
        Type("wait 3");
    }

    [Fact]
    public void DragAndWheelMoveTheMapViewWithinTheBackgroundAndItIsKeptAfterAFight()
    {
        Camera camera = Camera.main;
        Type("scroll 4", "drag -200 0");
        // One wheel notch changes the view size by 1, as scroll -1 later takes 6 to 7.
        Assert.Equal(6f, camera.orthographicSize);
        Assert.Equal(5f, camera.transform.position.x, 3);
        Type("drag -4000 -4000");
        // The view stays inside the background: its half width is size × 16/9, so at size 6 the
        // centre stops at 20 − 10.67 = 9.33; its half height is the size, so y stops at 10 − 6 =
        // 4.
        Assert.Equal(20 - 6 * 16 / 9f, camera.transform.position.x, 3);
        Assert.Equal(4f, camera.transform.position.y, 3);
        Type("scroll -1", "click Node 1", "wait 3", "click Back", "wait 1");
        // The map keeps size 7 after the fight; the wider view moves the clamp to x = 20 − 12.44 =
        // 7.56 and y = 10 − 7 = 3.
        Assert.Equal(7f, Camera.main.orthographicSize);
        Assert.Equal(20 - 7 * 16 / 9f, Camera.main.transform.position.x, 3);
        Assert.Equal(3f, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void OnlyUnlockedNodesGlowSoundAndStartTheirFight()
    {
        Assert.Contains("Node 1: sprite white", Screen);
        Type("hover Node 2", "click Node 2", "wait 1");
        // A locked node stays black with a clear outline even while hovered, and clicking it plays
        // no sound and loads no fight.
        Assert.Contains("Node 2: sprite black (_OutlineColor clear", Screen);
        Assert.DoesNotContain("sound", printed.ToString());
        Type("hover Node 1");
        Assert.Contains("Node 1: sprite white (_OutlineColor white", Screen);
        Type("click Node 1", "wait 0.1");
        // The node's click sound is printed before GameManager's, and the fight scene has loaded
        // within a tenth of a second.
        Assert.Contains("sound: Node 1\nsound: GameManager", printed.ToString());
        Assert.StartsWith("[Node 1 Fight]", Screen);
    }

    [Fact]
    public void HoldingPAndPressingVCompletesEveryNode()
    {
        // Key order counts: V then P leaves the boss locked, while P then V completes every node
        // and turns three lines green.
        Type("keys V P");
        Assert.Contains("Boss: sprite black", Screen);
        Type("keys P V");
        Assert.DoesNotContain("black", Screen);
        Assert.Equal(3, Regex.Matches(Screen, "line green").Count);
    }

    [Fact]
    public void AFightStartsWithFullEnergyAndFiveCardsFlownOneAtATime()
    {
        Type("click Node 1", "wait 0.5");
        // Half a second in, the deal is still running: End Turn is locked and a card is in flight.
        Assert.Contains("End Turn: button (locked)", Screen);
        Assert.Contains("Flying Card", Screen);
        Assert.Contains("Energy: \"3\"", Screen);
        Type("wait 2.5");
        Assert.Equal(5, Object.FindObjectsOfType<CardUI>().Length);
        Assert.Contains("End Turn: button\n", Screen);
        Assert.DoesNotContain("Flying Card", Screen);
    }

    [Fact]
    public void ASelectedCardHitsOrMissesTheClickedEnemyAndOneTooDearStaysInTheHand()
    {
        // Scenes.Cards().Last() is the Torpedo clicked below; the two shots take energy from 3 to
        // 1, too little for it, so it stays in the hand with a warning.
        FightWith("Node 1", Shot("Sure Shot", 100), Shot("Blank", 0), Scenes.Cards().Last());
        Type("click Sure Shot", "click Crab");
        Assert.Contains("Crab Health: \"6\"", Screen);
        Assert.Contains("sound: Crab Hurt", printed.ToString());
        Type("click Blank", "click Crab");
        Assert.Contains("Damage Number: \"Miss\"", Screen);
        Assert.Contains("Crab Health: \"6\"", Screen);
        Type("click Torpedo", "click Crab");
        Assert.Contains("Status: \"Not enough energy!\"", Screen);
        Assert.Contains("Name: \"Torpedo\"", Screen);
        Assert.Contains("Energy: \"1\"", Screen);
    }

    [Fact]
    public void BuffsLastTheirRoundsAndUtilityCardsDrawAndRepair()
    {
        FightWith("Node 1", Utility("Plating", UtilityEffect.IncreaseArmor, 50, 2), Utility("Overdrive", UtilityEffect.IncreaseAttack, 0.5f),
            Utility("Aim", UtilityEffect.IncreaseAccuracy, 100), Shot("Blank", 0), Utility("Resupply", UtilityEffect.DrawCards, 2));
        Find<Enemy>("Crab").Set("hitChance", 100f).Set("breachChance", 100f).Set("health", 30f);
        Type("click Overdrive", "click Crab", "click Aim", "click Crab", "click Blank", "click Crab");
        Assert.Contains("Crab Health: \"21\"", Screen);
        Type("click Resupply", "click Crab");
        // Four of the five cards have been played, leaving Plating, so Resupply's two draws make 1
        // + 2 = 3.
        Assert.Equal(3, Object.FindObjectsOfType<CardUI>().Length);
        // The Crab always hits and always breaches, so a breach shows from the first strike until
        // Welding repairs it.
        Type("click Plating", "click Crab", "wait 2", "click End Turn", "wait 1.5");
        Assert.Contains("  Health: \"28\"", Screen);
        Assert.Contains("Breach: ", Screen);
        Type("wait 3", "click End Turn", "wait 1.5");
        Assert.Contains("  Health: \"25\"", Screen);
        Type("wait 3", "click End Turn", "wait 1.5");
        Assert.Contains("  Health: \"19\"", Screen);
        Object.FindObjectOfType<HandManager>().AddCard(Utility("Welding", UtilityEffect.RepairBreach, 0));
        Type("click Welding", "click Crab");
        Assert.DoesNotContain("Breach: ", Screen);
    }

    [Fact]
    public void DefensiveCardsHealAndRestoreEnergyUpToTheirMaximum()
    {
        var defensive = Scenes.Cards().OfType<DefensiveCard>().ToArray();
        FightWith("Node 1", defensive.Concat(defensive).ToArray());
        Find<Player>("Player").Set("health", 20f);
        // Energy is already at its maximum of 3, and Battery does not lift it past that.
        Type("click Battery", "click Crab");
        Assert.Contains("Energy: \"3\"", Screen);
        Type("click Patch Up", "click Crab");
        // Patch Up heals 20 to 26, but from 29 only to 30, the maximum.
        Assert.Contains("  Health: \"26\"", Screen);
        Find<Player>("Player").Set("health", 29f);
        Type("click Patch Up", "click Crab");
        Assert.Contains("  Health: \"30\"", Screen);
    }

    [Fact]
    public void EndingTheTurnLetsEachEnemyStrikeASecondApartThenDealsANewHandFromTheGraveyardToo()
    {
        Type("keys P V", "click Node 2", "wait 3");
        Find<Enemy>("Jellyfish").Set("hitChance", 0f);
        Find<Enemy>("Barracuda").Set("hitChance", 100f).Set("breachChance", 0f);
        // Ending the turn takes the hand away at once; the enemies then strike a second apart:
        // Jellyfish, set to always miss, by 1.1 s, and Barracuda, set to always hit without a
        // breach, by 2.1 s.
        Type("click End Turn");
        Assert.Empty(Object.FindObjectsOfType<CardUI>());
        Type("wait 1.1");
        Assert.Contains("sound: Jellyfish Attack", printed.ToString());
        Assert.Contains("Damage Number: \"Miss\"", Screen);
        Assert.DoesNotContain("Barracuda Attack", printed.ToString());
        Type("wait 1");
        Assert.Contains("  Health: \"26\"", Screen);
        for (int turn = 0; turn < 3; turn++)
        {
            Type("wait 3");
            Assert.Equal(5, Object.FindObjectsOfType<CardUI>().Length);
            Assert.DoesNotContain("Torpedo", Screen);
            Assert.Contains("Energy: \"3\"", Screen);
            Type("click End Turn", "wait 2.1");
        }
    }

    [Fact]
    public void WinningReturnsToTheMapWithTheNodeCompletedOnlyOnceTheLastEnemyDies()
    {
        FightWith("Node 1", Shot("Sure Shot", 100));
        Find<Enemy>("Crab").Set("health", 1f);
        Type("click Sure Shot", "click Crab");
        // Victory and the death sound come at once; 2.1 seconds later the map is back with Node 2
        // unlocked, two white lines and one black.
        Assert.Contains("Victory: \"Victory!\"", Screen);
        Assert.Contains("sound: Crab Death", printed.ToString());
        Type("wait 2.1");
        Assert.StartsWith("[Map]", Screen);
        Assert.Contains("Node 2: sprite white", Screen);
        Assert.Equal(2, Regex.Matches(Screen, "line white").Count);
        Assert.Contains("line black from (-1.05", Screen);
        FightWith("Node 2", Shot("Sure Shot", 100), Shot("Sure Shot", 100));
        Find<Enemy>("Jellyfish").Set("health", 1f);
        Find<Enemy>("Barracuda").Set("health", 1f);
        // With one of two enemies dead the fight goes on without a victory; only the second kill
        // completes Node 2 and turns its line green.
        Type("click Sure Shot", "click Jellyfish");
        Assert.DoesNotContain("Jellyfish", Screen);
        Assert.DoesNotContain("Victory", Screen);
        Type("click Sure Shot", "click Barracuda", "wait 2.1");
        Assert.Single(Regex.Matches(Screen, "line green"));
    }

    [Fact]
    public void LosingAnimatesAndSoundsTheDeathAndReturnsToTheMapUncompleted()
    {
        Type("click Node 1", "wait 3");
        Find<Player>("Player").Set("health", 1f);
        Find<Enemy>("Crab").Set("hitChance", 100f);
        // At 1 health against a Crab that always hits, the first strike kills: the death animation
        // is printed before its sound, and the map returns with Node 2 still locked.
        Type("click End Turn", "wait 1.1");
        Assert.Contains("animation: Player Death\nsound: Player Death", printed.ToString());
        Assert.Contains("Defeat: \"Defeat\"", Screen);
        Type("wait 2.1");
        Assert.Contains("Node 2: sprite black", Screen);
    }

    [Fact]
    public void BackReturnsToTheMapAndExitQuits()
    {
        Type("click Node 1", "wait 1", "click Back", "wait 0.1");
        Assert.StartsWith("[Map]", Screen);
        // Exit reaches Application.Quit, which in this host only sets Host.quit.
        Type("click Exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void TheOneMusicManagerFadesToEachScenesTrack()
    {
        Type("wait 1");
        Assert.Contains("Ambient: volume 1\n  Combat: volume 0\n", Screen);
        // The fight swaps the two tracks within a second, and going back leaves a single
        // MusicManager, not a second copy.
        Type("click Node 1", "wait 1");
        Assert.Contains("Ambient: volume 0\n  Combat: volume 1\n", Screen);
        Type("click Back", "wait 1");
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
        Assert.Contains("Ambient: volume 1\n", Screen);
    }

    [Fact]
    public void AVolumeSetsItsMixerGroupInDecibelsAndIsKeptForTheNextRun()
    {
        Type("slide Music Volume 0.5");
        // Half volume is 20 × log10(0.5) ≈ −6.02 dB, printed as -6.
        Assert.Contains("mixer: MusicVolume -6 dB", printed.ToString());
        // Host.Reset leaves PlayerPrefs.file alone, so the reloaded map reads the saved 0.5 back,
        // while the SFX slider, never set, stays at 1.
        Host.Reset();
        Scenes.Register();
        Host.Step();
        Assert.Contains("Music Volume: slider 0.5", Screen);
        Assert.Contains("SFX Volume: slider 1", Screen);
    }
}
