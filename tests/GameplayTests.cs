/*
 * Plays the gameplay scene through typed commands and checks what each game rule leaves behind in
 * it. Each test calls Program.Boot(2), sends hold, wait and press commands through Start.Type, and
 * reads the results back by object name with Find. Helper methods script the shared routes:
 * walking to the fridge, smashing it, and throwing the kitchen pillow at player 2. Later
 * assertions rely on the positions and timings those routes leave. The scene and the GamePad
 * vibration table are static, so the tests must not run at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;
using static Start;

public class GameplayTests
{
    static PlayerController Player(int number) => Find<PlayerController>("Player " + number);
    /// <summary>
    /// The animation state is read as the name of the visual's runtime animator controller.
    /// </summary>
    static string Animation(string name) => Find<Animator>(name).runtimeAnimatorController.name;

    /// <summary>
    /// Player 1 walks from the spawn to the kitchen's fridge, which breaks on its B button.
    /// </summary>
    static void WalkToFridge() => Type("hold Horizontal1 1", "wait 1.2", "hold Horizontal1 0", "wait 0.02");
    /// <summary>
    /// One A press, then ten B presses, is enough to finish the fridge's break meter.
    /// </summary>
    static void SmashFridge() => Type(new[] { "press A1" }.Concat(Enumerable.Repeat("press B1", 10)).ToArray());

    /// <summary>
    /// Player 1 takes the kitchen's pillow, turns right and throws it at player 2.
    /// </summary>
    static void ThrowPillowAtPlayer2() => Type("hold Horizontal1 -1", "wait 0.3", "hold Horizontal1 0", "press X1",
        "hold Horizontal1 1", "wait 0.02", "hold Horizontal1 0", "wait 0.25", "press X1", "wait 0.2");

    [Fact]
    public void StickMovesTurnsAndAnimatesThePlayer()
    {
        Program.Boot(2);
        Type("hold Horizontal1 1", "wait 0.5");
        // The last argument is xUnit's decimal precision, so small frame-timing error still
        // passes.
        Assert.Equal(1.5f, Player(1).transform.position.x, 3);
        Assert.Equal("run", Animation("Player 1 Visual"));
        Type("hold Horizontal1 0", "wait 0.02");
        Assert.Equal("idle", Animation("Player 1 Visual"));
        Type("hold Horizontal1 -1", "wait 0.02");
        // A localScale.x of -1 shows that the visual is mirrored to face left.
        Assert.Equal(-1, Find<Transform>("Player 1 Visual").localScale.x);
    }

    [Fact]
    public void SmashingWithThePiecesButtonBreaksItAndScores()
    {
        Program.Boot(2);
        WalkToFridge();
        Assert.NotNull(Find("Player 1 Smash Marker"));
        var fridge = Find<BreakableObject>("Fridge");
        var meter = fridge.bar.GetComponent<SpriteRenderer>().material;
        // A and Y are not the fridge's button, so these presses leave actualBreak at 0.
        Type("press A1", "press A1", "press Y1");
        Assert.Equal(0, fridge.actualBreak);
        Type("press B1", "press B1", "press B1", "press B1");
        // After four B presses, the meter's shader level has to fall between 0.5 and 0.7.
        Assert.InRange(meter.GetFloat("_Level"), 0.5f, 0.7f);

        // A press hits once, in a frame with two physics steps as in frames with none.
        int Hits() => UnityPlayer.Scene.Count(g => g.name == "Hit Effect");
        UnityPlayer.Press("B1");
        UnityPlayer.Step(0.04f);
        UnityPlayer.Step(0.04f);
        // Four earlier B presses plus this one make 5 hits, so the second physics step added none.
        Assert.Equal(5, Hits());
        UnityPlayer.Press("B1");
        UnityPlayer.Step(0.01f);
        UnityPlayer.Step(0.01f);
        // 5 + 1 = 6, so two short steps after one press also count once.
        Assert.Equal(6, Hits());

        SmashFridge();
        // A destroyed Unity object converts to false, so this shows that the fridge component is
        // gone.
        Assert.False(fridge);
        // The broken version is placed under the kitchen, so it belongs to that room for Mom's
        // repair.
        Assert.Equal(Find<Room>("Kitchen").transform, Find("Broken Fridge").transform.parent);
        Assert.NotNull(Find("Smash Effect"));
        Assert.Equal("1", Find<Text>("Player 1 Score").text);
        Assert.Null(Find("Player 1 Smash Marker"));
    }

    [Fact]
    public void DoorsMoveThePlayerToTheirTargetRoom()
    {
        Program.Boot(2);
        Type("hold Horizontal1 -1", "wait 1.4", "hold Horizontal1 0", "wait 0.02", "press A1");
        var livingRoom = Find<Room>("Living Room");
        Assert.Equal(livingRoom.Door.transform.position, Player(1).transform.position);
        Assert.Equal(livingRoom, Player(1).LastVisitedRoom);
        // The door the player used plays its sound.
        Assert.True(Find<AudioSource>("Kitchen Door").isPlaying);

        Type("hold Horizontal2 1", "wait 1.2", "hold Horizontal2 0", "wait 0.02", "press A2");
        // The random door's target is not fixed, so any room's door position is accepted.
        Assert.Contains(Player(2).transform.position, Object.FindObjectsOfType<Room>().Select(r => r.Door.transform.position));
        Assert.True(Find<AudioSource>("Random Door").isPlaying);
    }

    [Fact]
    public void PickupIsTakenThenUsedAheadOfThePlayer()
    {
        Program.Boot(2);
        var hud = Find<Image>("Player 1 Item");
        Type("hold Horizontal1 -1", "wait 0.3", "hold Horizontal1 0", "press X1");
        // Right after X, the HUD still shows an empty hand, because the pickup lands later.
        Assert.Equal("empty hand", hud.sprite.name);
        Type("wait 0.25");
        Assert.Equal("pillow", hud.sprite.name);
        Type("press X1");
        // The player faces left, so the pillow appears exactly 3 units ahead on that side.
        Assert.Equal(Player(1).transform.position.x - 3, Find<Transform>("Pillow").position.x);
        Type("wait 0.02");
        Assert.Equal("empty hand", hud.sprite.name);
    }

    [Fact]
    public void PillowStunsThePlayerItHitsAndBreaksOnAWall()
    {
        Program.Boot(2);
        // The item is kept before the throw destroys the pillow, so it can be given back directly
        // later.
        var pillow = Object.FindObjectOfType<PickableItemController>().item;
        ThrowPillowAtPlayer2();
        Assert.Null(Find("Pillow"));
        Assert.Equal("stun", Animation("Player 2 Visual"));
        Type("hold Horizontal2 1", "wait 1.8");
        // Holding right for 1.8 s leaves player 2 at x 3, so the stun still blocks movement.
        Assert.Equal(3, Player(2).transform.position.x);
        Type("wait 0.3");
        Assert.True(Player(2).transform.position.x > 3);

        // Putting the item straight into player 1's inventory skips another walk to a pickup.
        Player(1).GetComponent<InventoryController>().actualItem = pillow;
        // Player 1 turns left and throws toward the wall; the pillow is still in flight after 0.1
        // s and gone by 0.5 s.
        Type("hold Horizontal1 -1", "wait 0.02", "hold Horizontal1 0", "press X1", "wait 0.1");
        Assert.NotNull(Find("Pillow"));
        Type("wait 0.4");
        Assert.Null(Find("Pillow"));
    }

    [Fact]
    public void StunAndRespawnRumbleThePadForASecond()
    {
        Program.Boot(2);
        // Spawning rumbles player 1's pad at full strength on both motors, and it stops within 1.1
        // s.
        Assert.Equal((1f, 1f), GamePad.Vibration[PlayerIndex.One]);
        Type("wait 1.1");
        Assert.Equal((0f, 0f), GamePad.Vibration[PlayerIndex.One]);
        ThrowPillowAtPlayer2();
        Assert.Equal((1f, 1f), GamePad.Vibration[PlayerIndex.Two]);
        Type("wait 1.1");
        Assert.Equal((0f, 0f), GamePad.Vibration[PlayerIndex.Two]);
    }

    [Fact]
    public void MomRepairsTheRoomAndPunishesThePlayersInIt()
    {
        Program.Boot(2);
        var kitchen = Find<Room>("Kitchen");
        // With only the kitchen in Mom's room list, her next visit has to be the kitchen.
        var mom = Find<MomController>("Mom").Set("rooms", new List<Room> { kitchen });
        WalkToFridge();
        SmashFridge();
        // The loop steps 0.02 s frames until Mom reaches the kitchen door, capped at 200 frames (4
        // s) so a wrong path cannot hang the test.
        for (int frame = 0; frame < 200 && !mom.transform.position.Equals(kitchen.Door.transform.position); frame++)
        {
            Type("wait 0.02");
        }
        // After the repair, a breakable object is back in the kitchen and no child is tagged
        // broken.
        Assert.Contains(kitchen.transform.Cast<Transform>(), child => child.GetComponent<BreakableObject>());
        Assert.DoesNotContain(kitchen.transform.Cast<Transform>(), child => child.CompareTag("broken"));
        Assert.NotNull(Find("Repair Effect"));
        Assert.Equal("angry", Animation("Mom"));
        Assert.Equal("stun", Animation("Player 1 Visual"));
        Assert.Equal(new Vector3(-5, 0), Find("Mom Warning").transform.position);
        Type("wait 1.1");
        // After 1.1 s the stunned player is back at (-1, 0).
        Assert.Equal(new Vector3(-1, 0), Player(1).transform.position);
        Assert.Equal("calm", Animation("Mom"));

        Type("wait 2");
        WalkToFridge();
        // A single A press at the repaired fridge, with no break, is enough to anger Mom and stun
        // player 1 again.
        Type("press A1");
        Assert.Equal("angry", Animation("Mom"));
        Assert.Equal("stun", Animation("Player 1 Visual"));
    }

    [Fact]
    public void MatchEndsOnTheWinnerScreenThenPlaysAgainOrGoesToTheMenu()
    {
        Program.Boot(2);
        Type("wait 1");
        Assert.Equal("58", Find<Text>("Timer").text);
        // This brings the total wait to 58.8 s, so the stun from the throw is still running when
        // the clock runs out.
        Type("wait 57.8");
        ThrowPillowAtPlayer2();
        Assert.Equal((1f, 1f), GamePad.Vibration[PlayerIndex.Two]);
        Type("wait 0.5");
        Assert.True(Find<Canvas>("Game Over").enabled);
        Assert.Equal(0, Time.timeScale);
        // The end screen stops time and clears the pad rumble that the stun had started.
        Assert.Equal((0f, 0f), GamePad.Vibration[PlayerIndex.Two]);
        // Neither player scored, so the result is a draw.
        Assert.Equal("Draw", Find<Text>("Winner").text);
        Assert.Equal("Play Again", Button.selected.gameObject.name);

        Type("press Y1");
        Assert.Equal("60", Find<Text>("Timer").text);
        WalkToFridge();
        SmashFridge();
        Assert.Equal("1", Find<Text>("Player 1 Score").text);
        // One fridge point against none makes player 1 the winner when the new 60 s run ends.
        Type("wait 60");
        Assert.Equal("Player 1", Find<Text>("Winner").text);
        Type("press X1");
        Assert.Equal("Main Menu", UnityPlayer.SceneName);
    }

    [Fact]
    public void MomSpawnsAPickupOnlyWhereNoneIsLeft()
    {
        Program.Boot(2);
        var kitchen = Find<Room>("Kitchen");
        Find<MomController>("Mom").Set("rooms", new List<Room> { kitchen });
        int Pickups() => kitchen.transform.Cast<Transform>().Count(child => child.CompareTag("pickableItem"));
        // After 4.1 s Mom has put one pickup in the kitchen, making 3 in the whole scene.
        Type("wait 4.1");
        Assert.Equal(1, Pickups());
        Assert.Equal(3, Object.FindObjectsOfType<PickableItemController>().Length);
        Type("hold Horizontal1 -1", "wait 0.3", "hold Horizontal1 0", "press X1");
        Assert.Equal(0, Pickups());
        // Taking the pickup empties the kitchen, and within 1.7 s Mom has placed a new one there.
        Type("wait 1.7");
        Assert.Equal(1, Pickups());
    }

    [Fact]
    public void RandomDoorNeverLandsInTheSameRoomTwiceInARow()
    {
        Program.Boot(2);
        var door = Find("Random Door").transform;
        Room last = null;
        // Each of the 20 rides is compared with the previous one; the first ride is compared with
        // null.
        for (int ride = 0; ride < 20; ride++)
        {
            Player(2).transform.position = door.position;
            Type("wait 0.02", "press A2");
            Assert.NotEqual(last, Player(2).LastVisitedRoom);
            last = Player(2).LastVisitedRoom;
        }
    }
}
