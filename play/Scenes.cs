// The scenes of the build, made as Unity loads them from the editor's scene files: each object with
// its components and its fields set as the inspector would. Art is a blank placeholder: named Sprite
// and RuntimeAnimatorController objects with nothing in them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each public method builds one scene. UnityPlayer.Boot keeps them in build order, runs the chosen
/// one after the old scene is cleared and then sends Awake to what it made.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// An object placed at this offset from its parent.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        // The world position is the parent's position plus the offset. A meter made at (0, 1.5) on
        // a piece at (6, 10) ends up at (6, 11.5) and is stored as local (0, 1.5).
        obj.transform.position = (parent == null ? new Vector3() : parent.transform.position) + new Vector3(x, y);
        return obj;
    }

    static SpriteRenderer Draw(GameObject obj, string sprite)
    {
        var renderer = obj.AddComponent<SpriteRenderer>();
        // A null name gives a renderer with no sprite, and Look then prints no sprite word for it.
        renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
        return renderer;
    }

    static RuntimeAnimatorController Animation(string name) => new RuntimeAnimatorController { name = name };

    static void Animate(GameObject obj, RuntimeAnimatorController controller)
        => obj.AddComponent<Animator>().runtimeAnimatorController = controller;

    static void Box(GameObject obj, float width, float height, bool trigger)
    {
        // The stub's Collider2D is a box centred on the object, and isTrigger chooses trigger
        // messages over collision messages.
        var box = obj.AddComponent<Collider2D>();
        box.size = new Vector3(width, height);
        box.isTrigger = trigger;
    }

    static Text Label(string name, string text, float x, float y, GameObject parent = null)
    {
        var label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, float x, float y, GameObject parent, Action<ChangeScene> click)
    {
        // The name is used both as the object's name and as its text, and Program's click command
        // matches on the object's name.
        var label = Label(name, name, x, y, parent).gameObject;
        var changeScene = label.AddComponent<ChangeScene>();
        var button = label.AddComponent<Button>();
        // The ChangeScene on the same object is captured, so the click delegate passed in decides
        // which of its methods runs.
        button.onClick = () => click(changeScene);
        return button;
    }

    static GameObject Effect(string name, string sprite)
    {
        var effect = Make(name);
        Draw(effect, sprite);
        // The effect is taken out of the scene at once, so only copies made by Instantiate ever
        // appear.
        return UnityPlayer.MakePrefab(effect);
    }

    public static void MainMenu()
    {
        Label("Main Menu", "X: play  Y: credits  B: quit", 0, 2).gameObject.AddComponent<MainMenu>();
        Button("Exit", 0, -2, null, changeScene => changeScene.ExitButton());
    }

    public static void Tutorial()
    {
        // Builds three panels with images "tutorial 1" to "tutorial 3" and passes them as a list
        // into the controller's tutorialPanels field.
        var panels = Enumerable.Range(1, 3).Select(i =>
        {
            var panel = Make("Tutorial " + i);
            panel.AddComponent<Image>().sprite = new Sprite { name = "tutorial " + i };
            return panel;
        }).ToList();
        Make("Tutorial").AddComponent<TutorialPanelController>().Set("tutorialPanels", panels);
    }

    public static void Credits() => Label("Credits", "Credits  B: back", 0, 0).gameObject.AddComponent<Credits>();

    /// <summary>
    /// A furniture prefab with its meter and its broken prefab, which repairs back into it.
    /// </summary>
    static GameObject Furniture(string name, string buttonToSmash, GameObject smashEffect)
    {
        var piece = Make(name);
        piece.tag = "Interactible";
        Draw(piece, name.ToLower());
        Box(piece, 2, 2, true);
        var bar = Make(name + " Meter", 0, 1.5f, piece);
        // Every meter starts at _Level 1. Instantiate gives each copy its own Material, so a
        // change to one piece's meter leaves the other meters unchanged.
        Draw(bar, "meter").material.SetFloat("_Level", 1);

        var broken = Make("Broken " + name);
        broken.tag = "broken";
        // Sprite names come from the lower-cased piece name, such as "fridge" and "broken fridge".
        Draw(broken, "broken " + name.ToLower());
        Box(broken, 2, 2, true);
        broken.AddComponent<BrokenObject>().Set("pristineObject", piece);

        // The piece and its broken form point at each other: BrokenObject keeps the piece prefab
        // and BreakableObject keeps the broken prefab. When the piece is instantiated, bar is
        // remapped to the copy's own meter because the meter is its child, while destroyed still
        // points at the broken prefab.
        var breakable = piece.AddComponent<BreakableObject>().Set("destructionPrefab", smashEffect);
        breakable.totalBreak = 10;
        breakable.destroyed = UnityPlayer.MakePrefab(broken);
        breakable.bar = bar;
        breakable.buttonToSmash = buttonToSmash;
        return UnityPlayer.MakePrefab(piece);
    }

    static GameObject Player(int number, float x, GameObject hitEffect)
    {
        var name = "Player " + number;
        var player = Make(name, x);
        player.AddComponent<Rigidbody2D>();
        // The player's box is solid and 1 by 2, and its Rigidbody2D is what lets it take part in
        // contacts at all.
        Box(player, 1, 2, false);
        player.AddComponent<AudioSource>();
        var visual = Draw(Make(name + " Visual", 0, 0, player), "kid " + number);
        // Player 2's visual is mirrored with an x scale of -1, which Look reports as flipped.
        visual.transform.localScale = new Vector3(number == 1 ? 1 : -1, 1, 1);
        var idle = Animation("idle");
        // The same idle controller object goes on the visual's Animator and into controller.idle.
        Animate(visual.gameObject, idle);
        // Each marker is a child two units above the player, with its own sprite.
        GameObject Marker(string kind, string sprite) => Draw(Make(name + " " + kind, 0, 2, player), sprite).gameObject;
        var smash = Animation("smash");
        var smashMarker = Marker("Smash Marker", "marker");
        // The smash marker's Animator and the controller's private smash field share one
        // controller object.
        Animate(smashMarker, smash);

        // Set reaches private fields by name through the base types and throws ArgumentException
        // when a name is not found. These strings must therefore match PlayerController's fields
        // exactly.
        var controller = player.AddComponent<PlayerController>()
            .Set("spawnPoint", Make(name + " Spawn", x).transform)
            .Set("buttonA", Animation("press A"))
            .Set("buttonB", Animation("press B"))
            .Set("buttonX", Animation("press X"))
            .Set("buttonY", Animation("press Y"))
            .Set("smash", smash);
        controller.run = Animation("run");
        controller.idle = idle;
        controller.breaking = Animation("breaking");
        controller.stunn = Animation("stun");
        controller.visual = visual;
        controller.particlePrefab = hitEffect;
        controller.interactionMarker = smashMarker;
        controller.elevatorMarker = Marker("Elevator Marker", "arrow");
        controller.pickUp = Marker("Pickup Marker", "hand");
        controller.Giocatore = number;
        player.AddComponent<InventoryController>().standardSprite = new Sprite { name = "empty hand" };

        // The held-item image sits at x -4 or 4 and height 35. It is not a child, so it does not
        // move with the player.
        var itemImage = Make(name + " Item", number == 1 ? -4 : 4, 35);
        itemImage.AddComponent<Image>();
        itemImage.AddComponent<InventoryImageController>().player = player;
        // Players stay in the scene and are not made into prefabs.
        return player;
    }

    public static void Gameplay()
    {
        var smashEffect = Effect("Smash Effect", "dust");

        var pillow = Make("Pillow");
        Draw(pillow, "pillow");
        pillow.AddComponent<Rigidbody2D>();
        Box(pillow, 0.5f, 0.5f, true);
        // The pillow has a trigger box and a solid box of the same size. The two never produce
        // contacts with each other, because Physics skips pairs on the same object.
        Box(pillow, 0.5f, 0.5f, false);
        pillow.AddComponent<Pillow>();
        pillow.AddComponent<PlayerStunner>();
        // Making the pillow a prefab removes it from the scene, so only the Item keeps it, ready
        // to be instantiated.
        var pillowItem = new Item { name = "Pillow", prefabToInstatiate = UnityPlayer.MakePrefab(pillow), spriteToDraw = new Sprite { name = "pillow" } };
        var pickup = Make("Pillow Pickup");
        pickup.tag = "pickableItem";
        // The pickup has no sprite and a 1 by 1 trigger. As a prefab it appears only through the
        // rooms' spawn points.
        Draw(pickup, null);
        Box(pickup, 1, 1, true);
        pickup.AddComponent<PickableItemController>().item = pillowItem;
        UnityPlayer.MakePrefab(pickup);

        // Each floor is one room from x -10 to 10, walled at both ends; its door leads one floor up.
        var house = new[]
        {
            ("Kitchen", new[] { ("Fridge", "B", 6f) }),
            ("Living Room", new[] { ("Sofa", "A", 2f), ("Lamp", "Y", 6f) }),
            ("Bedroom", new[] { ("Bed", "X", 2f), ("Wardrobe", "B", 6f) }),
        };
        var rooms = new List<Room>();
        foreach (var (name, pieces) in house)
        {
            // Floors are 10 apart: the Kitchen is at y 0, the Living Room at 10 and the Bedroom at
            // 20.
            var floor = 10 * rooms.Count;
            var room = Make(name, 0, floor);
            Draw(room, name.ToLower());
            // This is a trigger covering x -10 to 10 and y from floor - 4 to floor + 4.
            Box(room, 20, 8, true);
            var door = Make(name + " Door", -8, 0, room);
            door.tag = "Door";
            Draw(door, "elevator");
            Box(door, 1, 2, true);
            door.AddComponent<AudioSource>();
            // Each room's spawnPoint sits at x -3 and is given the pickup prefab.
            Make(name + " Item Spawn", -3, 0, room).AddComponent<spawnPoint>().pickablePrefab = pickup;
            // Select is lazy, so Furniture and Instantiate run only when ToArray below walks it,
            // making one fresh prefab per piece. For example, the Sofa lands at (2, 10) as a child
            // of the Living Room.
            var breakables = pieces.Select(p => Object.Instantiate(Furniture(p.Item1, p.Item2, smashEffect), new Vector3(p.Item3, floor), Quaternion.identity, room.transform).GetComponent<BreakableObject>());
            // The door's DoorController is created here and handed to the Room, and the Room goes
            // into rooms in floor order.
            rooms.Add(room.AddComponent<Room>().Set("door", door.AddComponent<DoorController>()).Set("breakableObjects", breakables.ToArray()));
            foreach (var wallX in new[] { -11, 11 })
            {
                // These are solid walls at x -11 and 11, one unit wide and 8 high. They have no
                // body, so they register contacts only with objects that do.
                Box(Make(name + " Wall", wallX, floor), 1, 8, false);
            }
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            // Each door targets the next floor's door, and the last one wraps around: i = 2
            // (Bedroom) gives (2 + 1) % 3 = 0, the Kitchen.
            rooms[i].Door.teleportDoorTarget = rooms[(i + 1) % rooms.Count].Door;
        }
        // A second Kitchen door sits at (9, 0), with randomDestination set and no
        // teleportDoorTarget.
        var randomDoor = Make("Random Door", 9, 0, rooms[0].gameObject);
        randomDoor.tag = "Door";
        Draw(randomDoor, "elevator");
        Box(randomDoor, 1, 2, true);
        randomDoor.AddComponent<AudioSource>();
        randomDoor.AddComponent<DoorController>().Set("randomDestination", true);

        var hitEffect = Effect("Hit Effect", "stars");
        // Both players start on the Kitchen floor, at x -1 and x 3.
        Player(1, -1, hitEffect);
        Player(2, 3, hitEffect);

        // Mom starts at x 14, beyond the right wall at 11. Her warning sprite is at (14, 2) and is
        // not her child, while the happy and angry visuals are.
        var mom = Make("Mom", 14);
        Draw(mom, "mom");
        var notAngry = Animation("calm");
        Animate(mom, notAngry);
        var warning = Make("Mom Warning", 14, 2);
        Draw(warning, "warning");
        GameObject MomVisual(string name, string sprite) => Draw(Make(name, 0, 2, mom), sprite).gameObject;
        // The rooms list itself is passed, so MomController's field holds the same list that was
        // filled above.
        mom.AddComponent<MomController>()
            .Set("angry", Animation("angry"))
            .Set("notAngry", notAngry)
            .Set("rooms", rooms)
            .Set("happyVisual", MomVisual("Mom Happy", "hearts"))
            .Set("angryVisual", MomVisual("Mom Angry", "steam"))
            .Set("momNextDoorVisual", warning)
            .repairPrefab = Effect("Repair Effect", "sparkles");

        new GameObject("Score Manager").AddComponent<ScoreManager>();
        Text ScoreText(int player)
        {
            // The score labels sit at x -8 and 8, height 35, start at "0" and each get their own
            // "score" animation.
            var text = Label("Player " + player + " Score", "0", player == 1 ? -8 : 8, 35);
            Animate(text.gameObject, Animation("score"));
            return text;
        }
        new GameObject("Score UI").AddComponent<ScoreUI>().Set("textPlayer1", ScoreText(1)).Set("textPlayer2", ScoreText(2));

        // The Game Over canvas sits at (0, 15) with an enabled Canvas. Its labels and buttons
        // therefore count as visible to Program until a script disables the canvas.
        var canvas = Make("Game Over", 0, 15);
        canvas.AddComponent<Canvas>();
        var gameOver = canvas.AddComponent<GameOverController>()
            .Set("winnerText", Label("Winner", "", 0, 2, canvas))
            .Set("playAgainButton", Button("Play Again", -3, -2, canvas, changeScene => changeScene.ChangeSceneButton(2)));
        Button("Menu", 3, -2, canvas, changeScene => changeScene.ChangeSceneButton(0));

        new GameObject("Game Controller").AddComponent<GameController>()
            .Set("matchTime", 60f)
            .Set("timerText", Label("Timer", "60", 0, 35))
            .Set("gameOver", gameOver);
    }
}
