/*
 * Each test builds a fresh game through the example's own entry points: the constructor calls
 * Begin, which loads the title screen, and then clicks PlayGame, so every test starts in mainGame
 * with player 1 at x=-2 and player 2 at x=2, both at size 3. Tests then feed command lines to
 * Program.Run, where a leading number is a count of 0.02 s frames, and read the scene back through
 * FindObjectsOfType. Engine and Input are static and shared by all tests, so tests cannot run in
 * parallel, and each test depends on the constructor's reload to clear the previous test's objects
 * and timers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, each in the example's mainGame scene, played with the start's own commands.
public class GameTests
{
    public GameTests()
    {
        // Begin registers the levels again and loads titleScreen, which replaces every object left
        // over from the previous test.
        Program.Begin();
        Play("PlayGame");
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }
    static player_state Player(int number) => MonoBehaviour.FindObjectsOfType<player_state>().Single(p => p.GetPlayerNumber() == number);
    static Vector2 At(int number) => Player(number).transform.position;
    static Rigidbody2D Body(int number) => Player(number).GetComponent<Rigidbody2D>();
    static fireball_behavior[] Fireballs() => MonoBehaviour.FindObjectsOfType<fireball_behavior>();
    static floor_split Floor() => MonoBehaviour.FindObjectsOfType<floor_split>()[0];
    /// <summary>
    /// SingleOrDefault gives null while the win screen is inactive, because FindObjectsOfType skips
    /// inactive objects.
    /// </summary>
    static Text WinScreen() => MonoBehaviour.FindObjectsOfType<Text>().SingleOrDefault();

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        Play("ShowInstructions");
        Assert.Equal("instructions", Application.loadedLevelName);
        Play("ShowTitleScreen");
        Assert.Equal("titleScreen", Application.loadedLevelName);
        Play("PlayGame");
        Assert.Equal("mainGame", Application.loadedLevelName);
    }

    [Fact]
    public void EachPlayerWalksByItsOwnAxisAndTurnsToIt()
    {
        // Ten frames are 0.2 s. Player 2 has no input, so it stays exactly at its starting x of 2.
        Play("10 Horizontal1=1");
        Assert.True(At(1).x > -1.5f);
        Assert.Equal(2, At(2).x);
        Play("10 Horizontal2=1");
        Assert.True(At(2).x > 2.2f && Player(2).GetFacingRight() && Player(2).transform.localScale.x == 1);
        // At top speed no force is added, so the other way does not turn player 1.
        Play("1 Horizontal1=-1");
        Assert.True(Player(1).GetFacingRight());
    }

    [Fact]
    public void AJumpNeedsGroundUnderTheFeet()
    {
        Play("1 Jump1");
        // The precision of 0 compares after rounding to whole numbers, so any start speed that
        // rounds to 9 passes.
        Assert.Equal(9, Body(1).velocity.y, 0);
        Play("10");
        float rising = Body(1).velocity.y;
        // The second press comes 0.2 s later, in mid-air. The velocity keeps falling under gravity
        // instead of being set back to the jump speed.
        Play("1 Jump1");
        Assert.True(Body(1).velocity.y < rising);
        Play("100");
        // Two more seconds bring the player back to rest on the floor, whose top is at y=0.
        Assert.Equal(0, At(1).y, 2);
        // Player 1 stomps player 2 dead and jumps off it.
        Play("70 Horizontal1=1", "1 Punch1", "15", "1 Punch1", "15", "1 Jump1", "10", "1 Horizontal1=0.5", "120", "1 Jump1");
        Assert.Equal(9, Body(1).velocity.y, 0);
    }

    [Fact]
    public void APunchThatReachesShrinksTheOtherOnceAPunch()
    {
        // The punch plus 9 more frames is 0.2 s, and the arm is still shown. Two frames later, at
        // 0.24 s, it has been hidden.
        Play("1 Punch1", "9");
        Assert.True(Player(1).arm.activeSelf);
        Play("2");
        Assert.False(Player(1).arm.activeSelf);
        // Run presses a button only in the first frame of its line, so "5 Punch1" is a second
        // press followed by four frames. The size drops from 3 to 2 just once.
        Play("70 Horizontal1=1", "1 Punch1", "5 Punch1");
        Assert.Equal(2, Player(2).GetSize());
        Play("10", "1 Punch1");
        Assert.Equal(1, Player(2).GetSize());
    }

    [Fact]
    public void LandingOnTheOtherPlayersHeadShrinksItAndBounces()
    {
        // Player 1 walks right for 1.4 s, jumps, and drifts at half speed until it lands on player
        // 2.
        Play("70 Horizontal1=1", "1 Jump1", "10", "1 Horizontal1=0.5", "70");
        Assert.Equal(3, Player(2).GetSize());
        Play("5");
        Assert.Equal(2, Player(2).GetSize());
        Assert.True(Body(1).velocity.y > 0);
    }

    [Fact]
    public void AFireballIsThrownAtFullSizeAtMostOnceInHalfASecond()
    {
        // The two presses fall in consecutive frames, yet only one fireball appears. It moves
        // toward negative x because player 2 faces left.
        Play("1 Fire2", "1 Fire2");
        Assert.True(Fireballs().Single().GetComponent<Rigidbody2D>().velocity.x < 0);
        // After 40 frames (0.8 s) the fireball has crossed the 4 units to player 1, shrunk it, and
        // been removed.
        Play("40");
        Assert.Equal(2, Player(1).GetSize());
        Assert.Empty(Fireballs());
        // Player 1 is now at size 2, so its press makes no fireball. Player 2 throws the single
        // one.
        Play("1 Fire1 Fire2");
        Assert.Single(Fireballs());
    }

    [Fact]
    public void AFireballIsGoneAfterAnyContact()
    {
        Play("1 Fire1 Fire2");
        Assert.Equal(2, Fireballs().Length);
        Play("30");
        Assert.Empty(Fireballs());
        // The two fireballs meet and remove each other, so neither player is hit and the sizes
        // still add up to 3 + 3.
        Assert.Equal(6, Player(1).GetSize() + Player(2).GetSize());
    }

    [Fact]
    public void ThreeHitsKillAndTheOtherPlayerWins()
    {
        Play("70 Horizontal1=1", "1 Punch1", "1 Jump2");
        Assert.Equal(9, Body(2).velocity.y, 1);
        Play("100", "1 Punch1");
        Assert.Null(WinScreen());
        Play("1 Jump2");
        // The later jump starts at 10.2 rather than 9, checked to one decimal.
        Assert.Equal(10.2, Body(2).velocity.y, 1);
        Play("100", "1 Punch1");
        Assert.True(Player(2).IsDead());
        // The winner's text and colour are compared together as one tuple.
        Assert.Equal(("PLAYER 1 WINS!", new Color(1f, .1f, .1f)), (WinScreen().text, WinScreen().color));
        Play("PlayGame");
        // PlayGame reloads mainGame, which restores player 2 to full size and hides the win screen
        // again.
        Assert.Equal(3, Player(2).GetSize());
        Assert.Null(WinScreen());
    }

    [Fact]
    public void FallingOffKillsAndTheFirstDeathDecides()
    {
        // Player 1 walks left past the floor edge at x=-6 and falls. It is still alive after 2.3 s
        // and dead 0.3 s later.
        Play("5 Horizontal1=-1", "110");
        Assert.False(Player(1).IsDead());
        Play("15");
        Assert.True(Player(1).IsDead());
        // Player 2 also dies, but the text still names player 2 as the winner, so the first death
        // decides.
        Play("5 Horizontal2=1", "125");
        Assert.True(Player(2).IsDead());
        Assert.Equal(("PLAYER 2 WINS!", new Color(.1f, 1f, .1f)), (WinScreen().text, WinScreen().color));
    }

    [Fact]
    public void TheFloorHalvesStayForTenSecondsThenPart()
    {
        // 495 frames are 9.9 s, and both halves are still at x=-3 and 3. By 505 frames (10.1 s)
        // they have moved apart.
        Play("495");
        Assert.Equal(-3, Floor().LeftFloor.transform.position.x);
        Assert.Equal(3, Floor().RightFloor.transform.position.x);
        Play("10");
        Assert.True(Floor().LeftFloor.transform.position.x < -3 && Floor().RightFloor.transform.position.x > 3);
    }

    [Fact]
    public void EachBlockVanishesBetween60And80Seconds()
    {
        // 2995 frames are 59.9 s, and all three blocks remain. After 4005 frames (80.1 s) every
        // block is gone.
        Play("2995");
        Assert.Equal(3, MonoBehaviour.FindObjectsOfType<block_disappear>().Length);
        Play("1010");
        Assert.Empty(MonoBehaviour.FindObjectsOfType<block_disappear>());
    }
}
