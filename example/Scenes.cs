// The scenes of the game, laid out in code as the editor's scene files would hold them, on the
// stand-in for the Unity engine in stubs/UnityEngine. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using Controller;
using Core;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Shared by both volume groups made in Map, so the Music and SFX sliders reach one mixer; as a
    /// static field it outlives scene loads and each load of the map reuses it.
    /// </summary>
    static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };

    /// <summary>Registers the map as build index 0 and a fight scene for each node, and loads the map.</summary>
    public static void Register()
    {
        // Registration order sets the build index: Map is added first, so LoadScene(0) below picks
        // it. Each fight scene is named after its node plus " Fight", matching the sceneName that
        // Node sets, so "Node 1" leads to "Node 1 Fight" and the node named "Boss" to "Boss
        // Fight".
        Host.AddScene("Map", Map);
        // Each tuple is an enemy's kind, health and armor; the lambda builds the scene only when
        // Host invokes it.
        Host.AddScene("Node 1 Fight", () => Fight(MusicManager.Music.Combat, (EnemyType.Crab, 12f, 25f)));
        // Two enemies here, which Fight places at x 3 and x 7.
        Host.AddScene("Node 2 Fight", () => Fight(MusicManager.Music.Combat, (EnemyType.Jellyfish, 10f, 0f), (EnemyType.Barracuda, 10f, 10f)));
        Host.AddScene("Node 3 Fight", () => Fight(MusicManager.Music.Combat, (EnemyType.Kalmar, 16f, 20f)));
        Host.AddScene("Boss Fight", () => Fight(MusicManager.Music.CombatExtreme, (EnemyType.Larry, 30f, 20f)));
        // This only records the scene as pending; the map is built on the next Host.Step, which
        // Program makes right after Register.
        SceneManager.LoadScene(0);
    }

    /// <summary>A card asset; each kind's own values are set after.</summary>
    public static T Card<T>(string name, int cost, string description) where T : GameCard, new() =>
        new T { name = name }.Set("cost", cost).Set("description", description);

    /// <summary>At least one card of each kind the player plays, and one that costs more than the energy there is.</summary>
    public static List<GameCard> Cards()
    {
        // One Strike asset goes into the list three times, so all three entries are the same
        // object and a change to one shows in all.
        var strike = Card<OffensiveCard>("Strike", 1, "6 damage, 80% hit").Set("damage", 6f).Set("hitChance", 80f);
        // Torpedo's cost of 9 is above the player's maxMana of 3 set in Fight, which exercises the
        // hand's path for a card the player can't pay for; Sonar and Battery cost 0.
        return new List<GameCard>
        {
            strike, strike, strike,
            Card<OffensiveCard>("Harpoon", 2, "10 damage, 60% hit").Set("damage", 10f).Set("hitChance", 60f),
            Card<UtilityCard>("Plating", 1, "+50 armor this and next round").Set("effect", UtilityEffect.IncreaseArmor).Set("value", 50f).Set("rounds", 2),
            Card<UtilityCard>("Overdrive", 1, "+50% damage this round").Set("effect", UtilityEffect.IncreaseAttack).Set("value", 0.5f),
            Card<UtilityCard>("Sonar", 0, "+20 hit chance this round").Set("effect", UtilityEffect.IncreaseAccuracy).Set("value", 20f),
            Card<UtilityCard>("Resupply", 1, "draw 2 cards").Set("effect", UtilityEffect.DrawCards).Set("value", 2f),
            Card<UtilityCard>("Welding", 1, "repairs a breach").Set("effect", UtilityEffect.RepairBreach),
            Card<DefensiveCard>("Patch Up", 1, "heal 6").Set("heal", 6f),
            Card<DefensiveCard>("Battery", 0, "+2 energy").Set("restoreMana", 2),
            Card<OffensiveCard>("Torpedo", 9, "30 damage").Set("damage", 30f),
        };
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets from the parent, or world
    /// coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// Typed.Find matches an object by its name or by this text, so a typed line can name either.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var shown = Make(name, parent).AddComponent<TextMeshProUGUI>();
        shown.text = text;
        return shown;
    }

    static AudioSource Sound(string name, Transform parent) => Make(name, parent).AddComponent<AudioSource>();

    /// <summary>
    /// The listener is wired here, so Typed.Click reaches the action by invoking onClick.
    /// </summary>
    static Button NewButton(string name, Action onClick, Transform parent = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// quit picks the action: the map's Exit button calls ExitButton.Exit and a fight's Back button
    /// calls ReturnToMap; both set excludedPlatforms to the WebGL player.
    /// </summary>
    static void NewExitButton(string name, bool quit)
    {
        var exit = Make(name).AddComponent<ExitButton>().Set("excludedPlatforms", new[] { RuntimePlatform.WebGLPlayer });
        exit.gameObject.AddComponent<Button>().onClick.AddListener(quit ? exit.Exit : exit.ReturnToMap);
    }

    /// <summary>
    /// At z -10 the camera sits in front of the scene, which lies at z 0 and behind, looking along
    /// +z.
    /// </summary>
    static Camera MainCamera() => Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();

    static void Music(MusicManager.Music music) => Make("Music").AddComponent<MusicSelector>().Set("musicType", music);

    /// <summary>
    /// A clickable map node: its 2 by 2 collider is what Typed.Click presses the mouse on, its
    /// sceneName is its name plus " Fight", and its children stay empty until Map links them.
    /// </summary>
    static FightNode Node(string name, float x, float y)
    {
        var node = Make(name, null, x, y);
        node.AddComponent<SpriteRenderer>().sprite = new Sprite();
        node.AddComponent<Glow>();
        node.AddComponent<AudioSource>();
        node.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        return node.AddComponent<FightNode>().Set("sceneName", name + " Fight").Set("children", new FightNode[0]);
    }

    static void Map()
    {
        var camera = MainCamera();
        // The background sits behind the nodes at z 1, and its 40 by 20 collider goes to
        // CameraPan.
        var background = Make("Background", null, 0, 0, 1);
        background.AddComponent<BoxCollider2D>().size = new Vector2(40, 20);
        camera.gameObject.AddComponent<CameraPan>().Set("background", background);
        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<GameManager>();
        var music = Make("MusicManager");
        music.AddComponent<MusicManager>().Set("ambient", Sound("Ambient", music.transform))
            .Set("combat", Sound("Combat", music.transform)).Set("combatExtreme", Sound("CombatExtreme", music.transform));
        Music(MusicManager.Music.Ambient);
        // Node 1, on the left, leads to Nodes 2 and 3; only Node 3 leads on to the Boss, so Node 2
        // keeps no children.
        FightNode first = Node("Node 1", -12, 0), second = Node("Node 2", -2, 5), third = Node("Node 3", -2, -5);
        first.Set("children", new[] { second, third });
        third.Set("children", new[] { Node("Boss", 10, -1) });
        Make("Cheat").AddComponent<Cheat>();
        NewExitButton("Exit", true);
        // Makes "Music Volume" and "SFX Volume"; each Slider's change calls its
        // VolumeSlider.SetVolumeLevel, so a typed slide line reaches that group on the shared
        // mixer.
        foreach (string group in new[] { "Music", "SFX" })
        {
            var slider = Make(group + " Volume");
            var volume = slider.AddComponent<VolumeSlider>().Set("mixerGroup", new AudioMixerGroup { name = group, audioMixer = mixer });
            slider.AddComponent<Slider>().onValueChanged.AddListener(volume.SetVolumeLevel);
        }
    }

    /// <summary>A fight against enemies of the given kinds, each with its health and armor.</summary>
    static void Fight(MusicManager.Music music, params (EnemyType kind, float health, float armor)[] enemies)
    {
        MainCamera();
        Music(music);
        // The Fight object is handed to the Player below; each Enemy finds it itself with
        // FindObjectOfType.
        var fight = Make("Fight").AddComponent<Fight>();
        var damageNumber = Make("Damage Number");
        damageNumber.AddComponent<TextMeshProUGUI>();
        damageNumber.AddComponent<DamageNumber>();
        // The same damage number object is registered with Host.Prefab and given to the Player and
        // to each Enemy as damageTextPrefab, which Enemy instantiates for every hit or miss.
        Host.Prefab(damageNumber);

        var player = Make("Player", null, -5);
        player.AddComponent<Animator>();
        player.AddComponent<PlayerSFX>().Set("deathSFX", Sound("Player Death", player.transform));
        Make("Canvas", player.transform).AddComponent<Canvas>();
        var hand = Make("Hand", null, 0, -400);
        // The player gets Cards() as its deck, maxMana 3, addManaPerRound 2 and maxHealth 30.
        var playerScript = player.AddComponent<Player>().Set("deck", new Deck().Set("cards", Cards())).Set("fight", fight)
            .Set("hand", hand.AddComponent<HandManager>()).Set("damageTextPrefab", damageNumber)
            .Set("maxMana", 3).Set("addManaPerRound", 2).Set("maxHealth", 30f);

        var ui = Make("Player UI");
        var playerUI = ui.AddComponent<PlayerUI>();
        var statusText = Text("Status", ui.transform).gameObject.AddComponent<StatusText>();
        // End Turn calls PlayerUI.EndTurn, and the same button goes to both PlayerUI and the
        // CardDealer.
        var endTurn = NewButton("End Turn", playerUI.EndTurn, ui.transform);
        playerUI.Set("player", playerScript).Set("statusText", statusText).Set("endTurnButton", endTurn)
            .Set("healthText", Text("Health", ui.transform)).Set("healthImage", Make("Health Bar", ui.transform).AddComponent<Image>())
            .Set("manaText", Text("Energy", ui.transform)).Set("manaImage", Make("Energy Bar", ui.transform).AddComponent<Image>())
            .Set("endPopup", Text("Victory", ui.transform, "Victory!").gameObject).Set("DeathPopUp", Text("Defeat", ui.transform, "Defeat").gameObject)
            .Set("breach", Text("Breach", ui.transform, "Breach! 2 damage each turn").gameObject);

        // The card template: its Glow child starts inactive for CardUI.SetGlow to switch on when
        // HandManager selects the card; HandManager makes each card in the hand from it and hooks
        // its Button to selection.
        var card = Make("Card");
        card.AddComponent<Button>();
        var glow = Make("Glow", card.transform);
        glow.SetActive(false);
        card.AddComponent<CardUI>().Set("nameText", Text("Name", card.transform)).Set("costText", Text("Cost", card.transform))
            .Set("descriptionText", Text("Description", card.transform)).Set("image", Make("Image", card.transform).AddComponent<Image>())
            .Set("glow", glow).Set("smoothing", 0.25f);
        // An inactive object whose RectTransform the CardDealer gets as cardTransform, next to its
        // startPos of (-800, -400).
        var flyingCard = new GameObject("Flying Card");
        flyingCard.SetActive(false);
        var dealer = hand.AddComponent<CardDealer>().Set("startPos", new Vector2(-800, -400))
            .Set("cardTransform", flyingCard.AddComponent<RectTransform>()).Set("endTurnButton", endTurn);
        hand.GetComponent<HandManager>().Set("cardPrefab", Host.Prefab(card)).Set("cardDealer", dealer).Set("player", playerScript);

        // Every kind shares attack 4, hit chance 80 and breach chance 25; only health and armor
        // come from the tuple.
        for (int i = 0; i < enemies.Length; i++)
        {
            var (kind, health, armor) = enemies[i];
            // Named by its kind, so "click Crab" finds it; enemies stand 4 apart from x 3, to the
            // right of the player at x -5.
            var enemy = Make(kind.ToString(), null, 3 + 4 * i);
            // The collider lets a click reach Enemy.OnMouseDown, which plays the selected card on
            // this enemy.
            enemy.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            enemy.AddComponent<EnemySFXManager>().Set("attack", Sound(kind + " Attack", enemy.transform));
            enemy.AddComponent<EnemyDamageDeathSFX>().Set("damage", Sound(kind + " Hurt", enemy.transform)).Set("death", Sound(kind + " Death", enemy.transform));
            enemy.AddComponent<Enemy>().Set("healthText", Text(kind + " Health", enemy.transform)).Set("damageTextPrefab", damageNumber)
                .Set("maxHealth", health).Set("armor", armor).Set("attackDamage", 4f).Set("hitChance", 80f).Set("breachChance", 25f);
        }
        NewExitButton("Back", false);
    }
}
